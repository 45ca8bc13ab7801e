using System;

#if WINDOWS_UAP
#elif NETFX_CORE
#else
using XnaGuide = Microsoft.Xna.Framework.GamerServices.Guide;
#endif

namespace Engine.GamerServices
{
    public static class Keyboard
    {
        public delegate void DoneCB(String text, Boolean cancelled, bool notAvailabe);
        private static Boolean _notAvailable = false;

        private static DoneCB _doneCB;
#if WINDOWS_UAP
#elif NETFX_CORE
#else
        private static IAsyncResult _keyboardResult;
#endif
        private static Boolean _keyboardShown;

        private static Boolean _checkedAvailability;

        public static Boolean IsAvailable()
        {
            if (!_checkedAvailability)
            {
                if (!_notAvailable)
                {
                    String sdkName;
                    var sdk = Android.Utils.GetBuildSdkVersion(out sdkName);
                    if (sdk != null)
                    {
                        if (sdk.Value < 21)
                        {
                            Log.Warning("Not using soft keyboard for earlier version (" + sdk.Value + ") of Android.");
                            _notAvailable = true;
                        }
                    }
                }

                _checkedAvailability = true;
            }

            return !_notAvailable;
        }

        public static Boolean Show(String title, String description, String defaultText, Boolean usePasswordMode, DoneCB doneCB)
        {
#if WINDOWS_UAP
            return false;
#elif NETFX_CORE
            return false;
#else
            if (IsOn())
            {
                Log.ErrorAlreadyExists();
                if (doneCB != null)
                {
                    doneCB(null, true, false);
                }
                return false;
            }

            _doneCB = doneCB;

            try
            {
                _keyboardResult = XnaGuide.BeginShowKeyboardInput(Microsoft.Xna.Framework.PlayerIndex.One, title, description, defaultText, KeyboardCallback, null, usePasswordMode);
                _keyboardShown = true;
                return true;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                _keyboardShown = false;
                return false;
            }
#endif
        }

#if WINDOWS_UAP
#elif NETFX_CORE
#else
        private static void KeyboardCallback(IAsyncResult ar)
        {
            try
            {
                String gotText = XnaGuide.EndShowKeyboardInput(ar);
                _keyboardResult = null;
                _keyboardShown = false;

                if (gotText == null)
                {
                    if (_doneCB != null)
                    {
                        _doneCB(null, true, false);
                    }
                    return;
                }
                else
                {
                    if (gotText.Contains("\n"))
                    {
                        // Alert a little odd, if it is meant to be multi-line then \n's should be okay, otherwise they can give bad results when doing a .EndsWith("&")
                        gotText = gotText.TrimEnd('\n');
                        gotText = gotText.Replace("\n", " ");
                    }
                }

                if (_doneCB != null)
                {
                    _doneCB(gotText, false, false);
                }
            }
            catch (NotImplementedException)
            {
                Log.Warning("Soft keyboards are not implemented.");

                try
                {
                    XnaGuide.EndShowKeyboardInput(ar);
                }
                catch (Exception)
                {
                }

                _keyboardResult = null;
                _keyboardShown = false;

                if (_doneCB != null)
                {
                    _doneCB(null, false, true);
                }

                _notAvailable = true;

                return;
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }
#endif
        private static Boolean IsOn()
        {
#if WINDOWS_UAP
            return false;
#elif NETFX_CORE
            return false;
#else
            if (!_keyboardShown || _keyboardResult == null || _keyboardResult.IsCompleted)
            {
                if (_keyboardResult != null)
                {
                    Log.Debug("Ending keyboard input.");

                    try
                    {
                        XnaGuide.EndShowKeyboardInput(_keyboardResult);
                    }
                    catch (Exception e)
                    {
                        Log.Exception(e);
                    }
                    _keyboardResult = null;
                }

                if (_keyboardShown)
                {
                    Log.Warning("Keyboard shown flag incorrect");
                    _keyboardShown = false;
                }

                return false;
            }
            return true;
#endif
        }
    }
}
