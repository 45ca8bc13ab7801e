/*
 * Builds the Videos screen: a collection named "Videos" on a desktop holding one fixed window
 * called "MainWin", with a tab panel, a type choice, an info text line and a set of push buttons.
 * A caller first binds the controller to a Screens object, through a constructor, SetScreensVar or
 * AddToScreens. CreateCollection or AddCollectionToDesktop then reads the screen layout from the
 * MWin and passes the new collection to one of five window builders. Each window builder fills a
 * Window.CreateInfo, adds the window, styles its title, calls the matching button builder and
 * hands the window this controller. All builders write the same shared fields, so those fields
 * track the most recent build, and RemoveVars clears them; the button and per-frame callbacks do
 * no work here.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Engine;
using Engine.GUI;

namespace Solitaire.GUI
{
	/// <summary>
	/// Derives from Engine.GUI.CollectionController, which supplies the _mwin field, SetScreens and
	/// the callback hooks overridden below; this class adds only the Videos window and the
	/// references to its controls.
	/// </summary>
	public class VideosCollectionController : Engine.GUI.CollectionController
	{
        /// <summary>
        /// The program owned by the bound MWin, copied from _mwin._program. The constructors and
        /// SetScreensVar set it; RemoveVars leaves it alone, so it survives a reset of the control
        /// fields.
        /// </summary>
        public Program _program;

        /// <summary>
        /// The Videos collection from the last successful AddCollectionToDesktop. That method nulls
        /// it on entry, so after any failure there it stays null instead of pointing at an older
        /// collection.
        /// </summary>
        public Collection _collection;
        /// <summary>
        /// The MainWin window made by the most recent window builder. Each builder nulls it before
        /// calling AddWindow, so a failed AddWindow leaves it null rather than holding a window
        /// from an earlier build.
        /// </summary>
        public Window _mainWinWindow;
        /// <summary>
        /// This field and every control field below are filled by whichever button builder ran
        /// last. Each builder clears all eleven before creating anything, so after a partial
        /// failure only the controls actually created are non-null.
        /// </summary>
        public TabPanel _mainWinVideosTabPanel;
        public Button _mainWinViewButton;
        public Button _mainWinDeleteButton;
        public Button _mainWinRenameButton;
        /// <summary>
        /// Held as a Button but created with ButtonType.Choice and empty text in every layout.
        /// </summary>
        public Button _mainWinTypeChoice;

        /// <summary>
        /// Created in every layout, but only the desktop builder leaves this and
        /// _mainWinMakeSampleButton visible; the other four builders call Hide on both.
        /// </summary>
        public Button _mainWinMakeTutButton;
        public Button _mainWinMakeSampleButton;
        /// <summary>
        /// Created as ButtonType.Text with the "Back2" texture id instead of the default button
        /// texture, and starts with the text "Info.".
        /// </summary>
        public Button _mainWinInfoText;
        public Button _mainWinUpgradeButton;
        public Button _mainWinTestAllButton;
        public Button _mainWinTestButton;

        /// <summary>
        /// Clears this class's fields, then binds to screens when it is given. The later _mwin
        /// check only adds something when screens is null: _program is then taken from _mwin if it
        /// is already non-null, and otherwise stays null.
        /// </summary>
        public VideosCollectionController(MWin mwin, Screens screens)
            : base(mwin, screens)
        {
            this._program = null;
            // RemoveVars is the override at the end of this class and only nulls the fields
            // declared here, leaving the base class's state to the base constructor.
            RemoveVars();
            if (screens != null)
            {
                // SetScreensVar assigns _mwin from screens.GetMWin(), so after this call _mwin is
                // the MWin of screens whatever it held before, including any mwin argument.
                SetScreensVar(screens);
            }

            // When screens was given, SetScreensVar has already set _program from the same MWin,
            // so this repeats that assignment; when screens is null this is the only place
            // _program can be set.
            if (this._mwin != null)
            {
                this._program = this._mwin._program;
            }
        }

        /// <summary>
        /// Same steps as the constructor above, without an MWin argument. With a null screens,
        /// _program stays null unless _mwin is already non-null at this point.
        /// </summary>
        public VideosCollectionController(Screens screens)
            : base(screens)
        {
            this._program = null;
            RemoveVars();
            if (screens != null)
            {
                SetScreensVar(screens);
            }

            if (this._mwin != null)
            {
                this._program = this._mwin._program;
            }
        }

        /// <summary>
        /// Binds the controller to screens: hands screens to SetScreens, then takes the MWin and
        /// that MWin's program from it. Precondition: screens and screens.GetMWin() must both be
        /// non-null, because the MWin is dereferenced right after the assert.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            Log.Assert(screens != null && screens.GetMWin() != null, "");
            SetScreens(screens);
            this._mwin = screens.GetMWin();
            // _program follows the MWin, so binding to a different Screens also switches the
            // program this controller holds.
            this._program = this._mwin._program;
        }

        /// <summary>
        /// Binds to screens and then registers this controller in it under screenId, returning what
        /// AddScreen returns. Binding comes first, so _mwin and _program are set even when
        /// AddScreen reports failure.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, "");
            SetScreensVar(screens);
            bool retval = screens.AddScreen(screenId, this);
            return retval;
        }

        /// <summary>
        /// Empty override: starting this screen does no work here and extraData is not read.
        /// </summary>
        public override void StartingCB(object extraData)
        {
        }

        /// <summary>
        /// Empty override: nothing in this controller changes from frame to frame.
        /// </summary>
        public override void TickCB()
        {
        }

        /// <summary>
        /// Empty override for every render stage; the window and its controls are drawn without any
        /// extra step from this class.
        /// </summary>
        public override void RenderCB(RenderStage renderStage)
        {
        }

        /// <summary>
        /// Does not inspect b or ci and returns false for every button event, so no press on the
        /// Videos controls is acted on in this method.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            bool retval = false;
            return retval;
        }

        /// <summary>
        /// Builds the Videos collection for mwinp and turns the result into a bool: true when
        /// AddCollectionToDesktop returned a collection, false otherwise. A null mwinp fails before
        /// any desktop is looked up.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }

            Collection c;
            // mwinp.GetDesktop() may return null here; AddCollectionToDesktop then asks for the
            // default desktop again and fails with its own logged error if that is still null.
            c = AddCollectionToDesktop(mwinp, mwinp.GetDesktop());
            if (c == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the "Videos" collection on desktop, or on the MWin's default desktop when
        /// desktop is null, chooses a window builder from mwinp.GetScreenLayout() and stores the
        /// collection in _collection. It returns null with _collection still null when mwinp is
        /// null, no desktop is available or AddCollection fails.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared first so every early return leaves no stale collection behind.
            _collection = null;

            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }
            Desktop d;
            // An explicit desktop wins; only a null argument falls back to the MWin's default
            // desktop.
            if (desktop != null)
            {
                d = desktop;
            }
            else
            {
                d = mwinp.GetDesktop();
                if (d == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            Collection c;
            // Only AddCollection's result decides success. The window builders' return values are
            // not read, so a collection whose MainWin could not be added is still stored and
            // returned.
            c = d.AddCollection("Videos");
            if (c != null)
            {
                bool added = false;
                // Set here from the MWin, then set again by the chosen builder to the layout that
                // builder serves. For the five named layouts both calls give the same value; for
                // any other layout the desktop fallback sets Desktop.
                c.SetScreenLayout(mwinp.GetScreenLayout());
                // Each of the five layouts is tested on its own, and added records whether a test
                // chose a builder. For example PhonePortrait runs
                // AddMainWinWindowToCollectionIPhonePortrait and sets added.
                if (mwinp.GetScreenLayout() == Program.Layout.Desktop)
                {
					AddMainWinWindowToCollectionNormal(c);
					added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
                {
					AddMainWinWindowToCollectionIPhonePortrait(c);
					added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
                {
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
					AddMainWinWindowToCollectionIPadPortrait(c);
					added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
					AddMainWinWindowToCollectionIPadLandscape(c);
					added = true;
                }

                if (!added && (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait))
                {
					AddMainWinWindowToCollectionIPhonePortrait(c);
					added = true;
                }
                if (!added && (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape))
                {
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					added = true;
                }

                // Any layout value that none of the tests above matched gets the desktop window,
                // so every collection created here goes through exactly one window builder.
                if (!added)
                {
					AddMainWinWindowToCollectionNormal(c);
					added = true;
                }
            }
            else
            {
                Log.Error("Could not create collection 'Videos'");
                return null;
            }
            // Reached only after AddCollection succeeded, whether or not the window builder
            // managed to add its window.
            _collection = c;
            return c;
        }

        /// <summary>
        /// Rebuilds the MainWin controls of an existing window w for a given layout, using the same
        /// layout-to-builder mapping as AddCollectionToDesktop but creating no window. ok records
        /// that a builder ran, not what it returned, so for any non-null w this returns true even
        /// when some controls failed.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if (w == null)
            {
                Log.ErrorDoesNotExist(null);
                return false;
            }

            bool ok = false;

            if (layout == Program.Layout.Desktop)
            {
				AddMainWinWindowButtonsToWindowNormal(w);
				ok = true;
            }
            if (layout == Program.Layout.PhonePortrait)
            {
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				ok = true;
			}
            if (layout == Program.Layout.PhoneLandscape)
            {
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				ok = true;
			}
            if (layout == Program.Layout.TabletPortrait)
            {
				AddMainWinWindowButtonsToWindowIPadPortrait(w);
				ok = true;
			}
            if (layout == Program.Layout.TabletLandscape)
            {
				AddMainWinWindowButtonsToWindowIPadLandscape(w);
				ok = true;
			}

            if ((!ok) && layout == Program.Layout.TabletPortrait)
            {
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				ok = true;
			}
            if ((!ok) && layout == Program.Layout.TabletLandscape)
            {
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				ok = true;
			}
            
            // Layout values not matched above fall back to the desktop controls, the same fallback
            // AddCollectionToDesktop uses for the window.
            if (!ok)
            {
				AddMainWinWindowButtonsToWindowNormal(w);
				ok = true;
			}
            return ok;
        }

        /// <summary>
        /// Adds the desktop-layout MainWin to c and fills it with controls. The window starts 30
        /// down and is 480 - 30 = 450 high, so its bottom edge is at 30 + 450 = 480; every other
        /// builder keeps that same sum with its own offset.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Nulled first so a failed AddWindow leaves no reference to a previous window.
            _mainWinWindow = null;

            // Only this layout gives the title and hide button language tokens and uses
            // "MWIN_TEXBUT_NONE" for the back texture; the phone and tablet builders pass null
            // tokens and "MWIN_TEXBUT_DEFAULT".
            Window.CreateInfo wci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 0 + 30,
                W = 640,
                H = 480 - 30,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "Main",
                TitleStr = "Videos",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = "Main_Videos",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = null
            };
            // Called on c before the window is added. When this builder runs as the fallback for
            // an unmatched layout, it replaces the layout AddCollectionToDesktop set with Desktop.
            c.SetScreenLayout(Program.Layout.Desktop);
            _mainWinWindow = c.AddWindow("MainWin", wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // A failure here is only logged: the window keeps whatever controls were created, is
            // still given this controller and is still returned.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this); // NOTE: overwrite any callback
            return _mainWinWindow;
        }

        /// <summary>
        /// Creates the desktop controls in the first group of w and styles them. Every control
        /// field is cleared first; each control is then created and configured on its own, a failed
        /// one sets ok to false without stopping the rest, and one error at the end covers them
        /// all.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            _mainWinVideosTabPanel = null;
            _mainWinViewButton = null;
            _mainWinDeleteButton = null;
            _mainWinRenameButton = null;
            _mainWinTypeChoice = null;

            _mainWinMakeTutButton = null;
            _mainWinMakeSampleButton = null;
            _mainWinInfoText = null;
            _mainWinUpgradeButton = null;
            _mainWinTestAllButton = null;
            _mainWinTestButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool ok = true;

            // Only the desktop tab panel calls SetFocusButtonForParentWindow; the other four
            // layouts create the panel without it.
            _mainWinVideosTabPanel = w.GetFirstGroup().AddTabPanel("Videos", "MWIN_TEXBUT_DEFAULT", 165, 60, 310, 275);
            if (_mainWinVideosTabPanel != null)
            {
                _mainWinVideosTabPanel.SetFocusButtonForParentWindow();
                _mainWinVideosTabPanel.SetFont("Main");
                _mainWinVideosTabPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinVideosTabPanel.SetTextScale(1f, 1f);
                _mainWinVideosTabPanel.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Only this layout gives Watch a language token and UseStandardWidth; the other
            // layouts pass only the "Watch" text, and those that set a standard size use
            // UseStandardHeight.
            _mainWinViewButton = w.GetFirstGroup().AddButton("View", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Watch", 485, 60, 60, 30);
            if (_mainWinViewButton != null)
            {
                _mainWinViewButton.UseStandardWidth(true);
                _mainWinViewButton.SetFont("Main");
                _mainWinViewButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinViewButton.SetTextScale(1f, 1f);
                _mainWinViewButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinViewButton.SetTextLanguageToken("Videos_View");
            }
            else
            {
                ok = false;
            }

            // Rename, Delete, Test and Test All share first coordinate 100 and size 60 by 25, with
            // second coordinates 65, 95, 125 and 155: steps of 30 that leave 5 between 25-high
            // buttons.
            _mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 100, 95, 60, 25);
            if (_mainWinDeleteButton != null)
            {
                _mainWinDeleteButton.UseStandardWidth(true);
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDeleteButton.SetTextScale(1f, 1f);
                _mainWinDeleteButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Listed after Delete but placed above it, at 65 against Delete's 95.
            _mainWinRenameButton = w.GetFirstGroup().AddButton("Rename", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rename", 100, 65, 60, 25);
            if (_mainWinRenameButton != null)
            {
                _mainWinRenameButton.UseStandardWidth(true);
                _mainWinRenameButton.SetFont("Main");
                _mainWinRenameButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinRenameButton.SetTextScale(1f, 1f);
                _mainWinRenameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The choice spans 305 across from 165, close to the tab panel's 310 from the same
            // 165, so the two line up over each other.
            _mainWinTypeChoice = w.GetFirstGroup().AddButton("Type", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 165, 20, 305, 30);
            if (_mainWinTypeChoice != null)
            {
                _mainWinTypeChoice.SetFont("Main");
                _mainWinTypeChoice.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTypeChoice.SetTextScale(1f, 1f);
                _mainWinTypeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Make Tut and Make Sample use a 0.75 by 0.9 text scale, smaller than any other
            // control here, and stay visible in this layout only.
            _mainWinMakeTutButton = w.GetFirstGroup().AddButton("MakeTut", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Make Tut", 6, 10, 61, 25);
            if (_mainWinMakeTutButton != null)
            {
                _mainWinMakeTutButton.SetFont("Main");
                _mainWinMakeTutButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinMakeTutButton.SetTextScale(0.75f, 0.9f);
                _mainWinMakeTutButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            _mainWinMakeSampleButton = w.GetFirstGroup().AddButton("MakeSample", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Make Sample", 6, 40, 61, 25);
            if (_mainWinMakeSampleButton != null)
            {
                _mainWinMakeSampleButton.SetFont("Main");
                _mainWinMakeSampleButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinMakeSampleButton.SetTextScale(0.75f, 0.9f);
                _mainWinMakeSampleButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            // Info sits at 375 with height 30 and width 430, below the tab panel and above the
            // Upgrade button.
            _mainWinInfoText = w.GetFirstGroup().AddButton("Info", Button.ButtonType.Text, "Back2", "Info.", 105, 375, 430, 30);
            if (_mainWinInfoText != null)
            {
                _mainWinInfoText.SetFont("Main");
                _mainWinInfoText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinInfoText.SetTextScale(1f, 1f);
                _mainWinInfoText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            // The only upgrade button given a language token; the phone and tablet builders set
            // none. Its 240 + 160 / 2 = 320 puts its middle at half of the 640-wide window.
            _mainWinUpgradeButton = w.GetFirstGroup().AddButton("Upgrade", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Upgrade", 240, 410, 160, 30);
            if (_mainWinUpgradeButton != null)
            {
                _mainWinUpgradeButton.SetFont("Main");
                _mainWinUpgradeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinUpgradeButton.SetTextScale(1f, 1f);
                _mainWinUpgradeButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinUpgradeButton.SetTextLanguageToken("Videos_UpgradeButton_Mobile");
			}
            else
            {
                ok = false;
            }
            // Test All and Test use a 0.9 text scale, slightly below the 1.0 of Watch, Delete,
            // Rename and the info line in this layout.
            _mainWinTestAllButton = w.GetFirstGroup().AddButton("TestAll", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Test All", 100, 155, 60, 25);
            if (_mainWinTestAllButton != null)
            {
                _mainWinTestAllButton.UseStandardWidth(true);
                _mainWinTestAllButton.SetFont("Main");
                _mainWinTestAllButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTestAllButton.SetTextScale(0.9f, 0.9f);
                _mainWinTestAllButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            _mainWinTestButton = w.GetFirstGroup().AddButton("Test", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Test", 100, 125, 60, 25);
            if (_mainWinTestButton != null)
            {
                _mainWinTestButton.UseStandardWidth(true);
                _mainWinTestButton.SetFont("Main");
                _mainWinTestButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTestButton.SetTextScale(0.9f, 0.9f);
                _mainWinTestButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Reported once for every control that failed; the controls that were created remain
            // in w and in their fields.
            if (!ok)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the phone-portrait MainWin: offset 50, so H = 480 - 50 = 430 and the window still
        /// ends at 480. Unlike the desktop window it sets no language tokens and uses the default
        /// back texture.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            _mainWinWindow = null;
            Window.CreateInfo wci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 0 + 50,
                W = 640,
                H = 480 - 50,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",
                TitleFontId = "Main",
                TitleStr = "Videos",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = null,
                HideButtonLangToken = null,
                ExtraButtonLangToken = null
            };
            // Records PhonePortrait on c before adding the window, the same order every window
            // builder follows.
            c.SetScreenLayout(Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // As in the desktop builder, a control failure is only logged and the window is
            // returned with this controller set.
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this); // NOTE: overwrite any callback
            return _mainWinWindow;
        }

        /// <summary>
        /// Builds the phone-portrait controls: the tab panel and type choice share first coordinate
        /// 15 and width 435, while Watch, Delete, Rename, Test, Test All and Upgrade use 465 or
        /// 480. Clearing, per-control checks and the accumulated ok flag work as in the desktop
        /// builder.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            _mainWinVideosTabPanel = null;
            _mainWinViewButton = null;
            _mainWinDeleteButton = null;
            _mainWinRenameButton = null;
            _mainWinTypeChoice = null;

            _mainWinMakeTutButton = null;
            _mainWinMakeSampleButton = null;
            _mainWinInfoText = null;
            _mainWinUpgradeButton = null;
            _mainWinTestAllButton = null;
            _mainWinTestButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool ok = true;

            // No SetFocusButtonForParentWindow call here, unlike the desktop tab panel.
            _mainWinVideosTabPanel = w.GetFirstGroup().AddTabPanel("Videos", "MWIN_TEXBUT_DEFAULT", 15, 55, 435, 335);
            if (_mainWinVideosTabPanel != null)
            {
                _mainWinVideosTabPanel.SetFont("Main");
                _mainWinVideosTabPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinVideosTabPanel.SetTextScale(1f, 1f);
                _mainWinVideosTabPanel.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // UseStandardHeight instead of the desktop's UseStandardWidth, and no language token
            // is set on it.
            _mainWinViewButton = w.GetFirstGroup().AddButton("View", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Watch", 465, 55, 165, 45);
            if (_mainWinViewButton != null)
            {
                _mainWinViewButton.UseStandardHeight(true);
                _mainWinViewButton.SetFont("Main");
                _mainWinViewButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinViewButton.SetTextScale(1f, 1f);
                _mainWinViewButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Delete at 120 and Rename at 160 are 40 apart with height 30; Test at 275 and Test
            // All at 310 are 35 apart. All four use a 0.9 text scale, whereas the desktop Delete
            // and Rename use 1.0.
            _mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 480, 120, 130, 30);
            if (_mainWinDeleteButton != null)
            {
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
                _mainWinDeleteButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinRenameButton = w.GetFirstGroup().AddButton("Rename", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rename", 480, 160, 130, 30);
            if (_mainWinRenameButton != null)
            {
                _mainWinRenameButton.SetFont("Main");
                _mainWinRenameButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinRenameButton.SetTextScale(0.9f, 0.9f);
                _mainWinRenameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The type choice sits above the tab panel: 5 + 45 = 50, just short of the panel's 55.
            _mainWinTypeChoice = w.GetFirstGroup().AddButton("Type", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 15, 5, 435, 45);
            if (_mainWinTypeChoice != null)
            {
                _mainWinTypeChoice.UseStandardHeight(true);
                _mainWinTypeChoice.SetFont("Main");
                _mainWinTypeChoice.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTypeChoice.SetTextScale(1f, 1f);
                _mainWinTypeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Make Tut and Make Sample are still created, so their fields are non-null, but Hide
            // is called on both right after styling.
            _mainWinMakeTutButton = w.GetFirstGroup().AddButton("MakeTut", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Make Tut", 560, 0, 61, 25);
            if (_mainWinMakeTutButton != null)
            {
                _mainWinMakeTutButton.SetFont("Main");
                _mainWinMakeTutButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinMakeTutButton.SetTextScale(0.75f, 0.9f);
                _mainWinMakeTutButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinMakeTutButton.Hide();
            }
            else
            {
                ok = false;
            }
            _mainWinMakeSampleButton = w.GetFirstGroup().AddButton("MakeSample", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Make Sample", 560, 30, 61, 25);
            if (_mainWinMakeSampleButton != null)
            {
                _mainWinMakeSampleButton.SetFont("Main");
                _mainWinMakeSampleButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinMakeSampleButton.SetTextScale(0.75f, 0.9f);
                _mainWinMakeSampleButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinMakeSampleButton.Hide();
            }
            else
            {
                ok = false;
            }
            // The info line runs from 0 with width 635, the widest of the five layouts' info lines
            // (430, 635, 630, 620 and 560).
            _mainWinInfoText = w.GetFirstGroup().AddButton("Info", Button.ButtonType.Text, "Back2", "Info.", 0, 395, 635, 30);
            if (_mainWinInfoText != null)
            {
                _mainWinInfoText.SetFont("Main");
                _mainWinInfoText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinInfoText.SetTextScale(1f, 1f);
                _mainWinInfoText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            // Upgrade shares Watch's 165 by 45 size, its 465 position and UseStandardHeight, and
            // sits 155 below it at 210.
            _mainWinUpgradeButton = w.GetFirstGroup().AddButton("Upgrade", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Upgrade", 465, 210, 165, 45);
            if (_mainWinUpgradeButton != null)
            {
                _mainWinUpgradeButton.UseStandardHeight(true);
                _mainWinUpgradeButton.SetFont("Main");
                _mainWinUpgradeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinUpgradeButton.SetTextScale(1f, 1f);
                _mainWinUpgradeButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            _mainWinTestAllButton = w.GetFirstGroup().AddButton("TestAll", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Test All", 480, 310, 130, 30);
            if (_mainWinTestAllButton != null)
            {
                _mainWinTestAllButton.SetFont("Main");
                _mainWinTestAllButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTestAllButton.SetTextScale(0.9f, 0.9f);
                _mainWinTestAllButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            _mainWinTestButton = w.GetFirstGroup().AddButton("Test", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Test", 480, 275, 130, 30);
            if (_mainWinTestButton != null)
            {
                _mainWinTestButton.SetFont("Main");
                _mainWinTestButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTestButton.SetTextScale(0.9f, 0.9f);
                _mainWinTestButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Same single report as the other builders; partial results stay in the fields.
            if (!ok)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the phone-landscape MainWin: offset 55, the largest of the five, so H = 480 - 55 =
        /// 425 and the bottom is again at 480.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            _mainWinWindow = null;
            Window.CreateInfo wci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 0 + 55,
                W = 640,
                H = 480 - 55,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",
                TitleFontId = "Main",
                TitleStr = "Videos",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = null,
                HideButtonLangToken = null,
                ExtraButtonLangToken = null
            };
            // Records PhoneLandscape on c before adding the window.
            c.SetScreenLayout(Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // A control failure is only logged; the window still gets this controller and is
            // returned.
            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this); // NOTE: overwrite any callback
            return _mainWinWindow;
        }

        /// <summary>
        /// Builds the phone-landscape controls: the tab panel and type choice sit at 125 with width
        /// 400, Watch at 535, and Rename, Delete, Test, Test All and Upgrade share first coordinate
        /// 10. Clearing and the ok flag work as in the other builders.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            _mainWinVideosTabPanel = null;
            _mainWinViewButton = null;
            _mainWinDeleteButton = null;
            _mainWinRenameButton = null;
            _mainWinTypeChoice = null;

            _mainWinMakeTutButton = null;
            _mainWinMakeSampleButton = null;
            _mainWinInfoText = null;
            _mainWinUpgradeButton = null;
            _mainWinTestAllButton = null;
            _mainWinTestButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool ok = true;

            // The panel starts at 70, below the type choice, which ends at 0 + 65 = 65.
            _mainWinVideosTabPanel = w.GetFirstGroup().AddTabPanel("Videos", "MWIN_TEXBUT_DEFAULT", 125, 70, 400, 310);
            if (_mainWinVideosTabPanel != null)
            {
                _mainWinVideosTabPanel.SetFont("Main");
                _mainWinVideosTabPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinVideosTabPanel.SetTextScale(1f, 1f);
                _mainWinVideosTabPanel.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Watch is 95 by 65 and sets no standard size, unlike Watch in the other four layouts.
            _mainWinViewButton = w.GetFirstGroup().AddButton("View", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Watch", 535, 70, 95, 65);
            if (_mainWinViewButton != null)
            {
                _mainWinViewButton.SetFont("Main");
                _mainWinViewButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinViewButton.SetTextScale(1f, 1f);
                _mainWinViewButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Rename, Delete, Test and Test All use second coordinates 5, 65, 125 and 185: steps
            // of 60 for 50-high buttons, so each gap is 10. All four call UseStandardHeight.
            _mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 10, 65, 80, 50);
            if (_mainWinDeleteButton != null)
            {
                _mainWinDeleteButton.UseStandardHeight(true);
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
                _mainWinDeleteButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinRenameButton = w.GetFirstGroup().AddButton("Rename", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rename", 10, 5, 80, 50);
            if (_mainWinRenameButton != null)
            {
                _mainWinRenameButton.UseStandardHeight(true);
                _mainWinRenameButton.SetFont("Main");
                _mainWinRenameButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinRenameButton.SetTextScale(0.9f, 0.9f);
                _mainWinRenameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Shares the tab panel's 125 and 400, so the choice spans the same width directly
            // above it.
            _mainWinTypeChoice = w.GetFirstGroup().AddButton("Type", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 125, 0, 400, 65);
            if (_mainWinTypeChoice != null)
            {
                _mainWinTypeChoice.SetFont("Main");
                _mainWinTypeChoice.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTypeChoice.SetTextScale(1f, 1f);
                _mainWinTypeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Hidden right after creation like in the other phone and tablet layouts; placed at 25
            // with second coordinates 255 and 285.
            _mainWinMakeTutButton = w.GetFirstGroup().AddButton("MakeTut", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Make Tut", 25, 255, 61, 25);
            if (_mainWinMakeTutButton != null)
            {
                _mainWinMakeTutButton.SetFont("Main");
                _mainWinMakeTutButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinMakeTutButton.SetTextScale(0.75f, 0.9f);
                _mainWinMakeTutButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinMakeTutButton.Hide();
            }
            else
            {
                ok = false;
            }
            _mainWinMakeSampleButton = w.GetFirstGroup().AddButton("MakeSample", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Make Sample", 25, 285, 61, 25);
            if (_mainWinMakeSampleButton != null)
            {
                _mainWinMakeSampleButton.SetFont("Main");
                _mainWinMakeSampleButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinMakeSampleButton.SetTextScale(0.75f, 0.9f);
                _mainWinMakeSampleButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinMakeSampleButton.Hide();
            }
            else
            {
                ok = false;
            }
            // Info is 34 high at 385, ending at 419 inside the 425-high window, and uses a 0.9
            // text scale where the other layouts' info lines use 1.0.
            _mainWinInfoText = w.GetFirstGroup().AddButton("Info", Button.ButtonType.Text, "Back2", "Info.", 5, 385, 630, 34);
            if (_mainWinInfoText != null)
            {
                _mainWinInfoText.SetFont("Main");
                _mainWinInfoText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinInfoText.SetTextScale(0.9f, 0.9f);
                _mainWinInfoText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Upgrade takes Watch's 95 by 65 size and sits at 325, below Test All, which ends at
            // 185 + 50 = 235.
            _mainWinUpgradeButton = w.GetFirstGroup().AddButton("Upgrade", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Upgrade", 10, 325, 95, 65);
            if (_mainWinUpgradeButton != null)
            {
                _mainWinUpgradeButton.SetFont("Main");
                _mainWinUpgradeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinUpgradeButton.SetTextScale(1f, 1f);
                _mainWinUpgradeButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            // Test All at 185 and Test at 125 continue the 60-step sequence after Rename at 5 and
            // Delete at 65.
            _mainWinTestAllButton = w.GetFirstGroup().AddButton("TestAll", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Test All", 10, 185, 80, 50);
            if (_mainWinTestAllButton != null)
            {
                _mainWinTestAllButton.UseStandardHeight(true);
                _mainWinTestAllButton.SetFont("Main");
                _mainWinTestAllButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTestAllButton.SetTextScale(0.9f, 0.9f);
                _mainWinTestAllButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            _mainWinTestButton = w.GetFirstGroup().AddButton("Test", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Test", 10, 125, 80, 50);
            if (_mainWinTestButton != null)
            {
                _mainWinTestButton.UseStandardHeight(true);
                _mainWinTestButton.SetFont("Main");
                _mainWinTestButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTestButton.SetTextScale(0.9f, 0.9f);
                _mainWinTestButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Reported once; controls created before a failure remain in w and in their fields.
            if (!ok)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the tablet-portrait MainWin: offset 35, so H = 480 - 35 = 445 and the bottom stays
        /// at 480.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            _mainWinWindow = null;
            Window.CreateInfo wci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 0 + 35,
                W = 640,
                H = 480 - 35,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",
                TitleFontId = "Main",
                TitleStr = "Videos",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = null,
                HideButtonLangToken = null,
                ExtraButtonLangToken = null
            };
            // Records TabletPortrait on c before adding the window.
            c.SetScreenLayout(Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // A control failure is only logged; the window is still returned with this controller.
            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this); // NOTE: overwrite any callback
            return _mainWinWindow;
        }

        /// <summary>
        /// Builds the tablet-portrait controls: the tab panel and type choice share 170 and width
        /// 300, Watch sits at 480, and Delete, Rename, Test and Test All are 100 by 20 at first
        /// coordinate 10. Clearing and the ok flag work as in the other builders.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            _mainWinVideosTabPanel = null;
            _mainWinViewButton = null;
            _mainWinDeleteButton = null;
            _mainWinRenameButton = null;
            _mainWinTypeChoice = null;

            _mainWinMakeTutButton = null;
            _mainWinMakeSampleButton = null;
            _mainWinInfoText = null;
            _mainWinUpgradeButton = null;
            _mainWinTestAllButton = null;
            _mainWinTestButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool ok = true;

            // The panel starts at 55, leaving 15 below the type choice, which ends at 10 + 30 =
            // 40.
            _mainWinVideosTabPanel = w.GetFirstGroup().AddTabPanel("Videos", "MWIN_TEXBUT_DEFAULT", 170, 55, 300, 295);
            if (_mainWinVideosTabPanel != null)
            {
                _mainWinVideosTabPanel.SetFont("Main");
                _mainWinVideosTabPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinVideosTabPanel.SetTextScale(1f, 1f);
                _mainWinVideosTabPanel.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Watch starts at 480, 10 past the panel's right edge at 170 + 300 = 470.
            _mainWinViewButton = w.GetFirstGroup().AddButton("View", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Watch", 480, 55, 120, 30);
            if (_mainWinViewButton != null)
            {
                _mainWinViewButton.UseStandardHeight(true);
                _mainWinViewButton.SetFont("Main");
                _mainWinViewButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinViewButton.SetTextScale(1f, 1f);
                _mainWinViewButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Delete 10, Rename 40, Test 70 and Test All 100 step by 30 with height 20, leaving
            // gaps of 10.
            _mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 10, 10, 100, 20);
            if (_mainWinDeleteButton != null)
            {
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
                _mainWinDeleteButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinRenameButton = w.GetFirstGroup().AddButton("Rename", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rename", 10, 40, 100, 20);
            if (_mainWinRenameButton != null)
            {
                _mainWinRenameButton.SetFont("Main");
                _mainWinRenameButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinRenameButton.SetTextScale(0.9f, 0.9f);
                _mainWinRenameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinTypeChoice = w.GetFirstGroup().AddButton("Type", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 170, 10, 300, 30);
            if (_mainWinTypeChoice != null)
            {
                _mainWinTypeChoice.UseStandardHeight(true);
                _mainWinTypeChoice.SetFont("Main");
                _mainWinTypeChoice.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTypeChoice.SetTextScale(1f, 1f);
                _mainWinTypeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // The hidden Make Tut and Make Sample continue the 30 step at 130 and 160, with first
            // coordinate 15.
            _mainWinMakeTutButton = w.GetFirstGroup().AddButton("MakeTut", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Make Tut", 15, 130, 61, 25);
            if (_mainWinMakeTutButton != null)
            {
                _mainWinMakeTutButton.SetFont("Main");
                _mainWinMakeTutButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinMakeTutButton.SetTextScale(0.75f, 0.9f);
                _mainWinMakeTutButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinMakeTutButton.Hide();
            }
            else
            {
                ok = false;
            }
            _mainWinMakeSampleButton = w.GetFirstGroup().AddButton("MakeSample", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Make Sample", 15, 160, 61, 25);
            if (_mainWinMakeSampleButton != null)
            {
                _mainWinMakeSampleButton.SetFont("Main");
                _mainWinMakeSampleButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinMakeSampleButton.SetTextScale(0.75f, 0.9f);
                _mainWinMakeSampleButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinMakeSampleButton.Hide();
            }
            else
            {
                ok = false;
            }
            // Info sits at 370 with height 20 and width 620 from 10, so it ends at 630, 10 short
            // of the 640 width.
            _mainWinInfoText = w.GetFirstGroup().AddButton("Info", Button.ButtonType.Text, "Back2", "Info.", 10, 370, 620, 20);
            if (_mainWinInfoText != null)
            {
                _mainWinInfoText.SetFont("Main");
                _mainWinInfoText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinInfoText.SetTextScale(1f, 1f);
                _mainWinInfoText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            // Centred: 260 + 120 / 2 = 320, half of the 640 width. It ends at 400 + 30 = 430,
            // inside the 445-high window.
            _mainWinUpgradeButton = w.GetFirstGroup().AddButton("Upgrade", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Upgrade", 260, 400, 120, 30);
            if (_mainWinUpgradeButton != null)
            {
                _mainWinUpgradeButton.UseStandardHeight(true);
                _mainWinUpgradeButton.SetFont("Main");
                _mainWinUpgradeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinUpgradeButton.SetTextScale(1f, 1f);
                _mainWinUpgradeButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            _mainWinTestAllButton = w.GetFirstGroup().AddButton("TestAll", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Test All", 10, 100, 100, 20);
            if (_mainWinTestAllButton != null)
            {
                _mainWinTestAllButton.SetFont("Main");
                _mainWinTestAllButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTestAllButton.SetTextScale(0.9f, 0.9f);
                _mainWinTestAllButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            _mainWinTestButton = w.GetFirstGroup().AddButton("Test", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Test", 10, 70, 100, 20);
            if (_mainWinTestButton != null)
            {
                _mainWinTestButton.SetFont("Main");
                _mainWinTestButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTestButton.SetTextScale(0.9f, 0.9f);
                _mainWinTestButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            if (!ok)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the tablet-landscape MainWin: offset 40, so H = 480 - 40 = 440 and the bottom stays
        /// at 480.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            _mainWinWindow = null;
            Window.CreateInfo wci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,
                X = 0,
                Y = 0 + 40,
                W = 640,
                H = 480 - 40,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = true,
                HasExtraButton = false,
                HasTitleBar = true,
                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",
                TitleFontId = "Main",
                TitleStr = "Videos",
                HideButtonStr = "Back",
                ExtraButtonStr = null,
                TitleLangToken = null,
                HideButtonLangToken = null,
                ExtraButtonLangToken = null
            };
            // Records TabletLandscape on c before adding the window.
            c.SetScreenLayout(Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 0.7f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // A control failure is only logged; the window is still returned with this controller.
            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this); // NOTE: overwrite any callback
            return _mainWinWindow;
        }

        /// <summary>
        /// Builds the tablet-landscape controls in the same arrangement as tablet portrait, with a
        /// narrower middle: the tab panel and type choice at 190 with width 260, Watch at 460 sized
        /// 100 by 35, and the same 100 by 20 buttons at first coordinate 10.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            _mainWinVideosTabPanel = null;
            _mainWinViewButton = null;
            _mainWinDeleteButton = null;
            _mainWinRenameButton = null;
            _mainWinTypeChoice = null;

            _mainWinMakeTutButton = null;
            _mainWinMakeSampleButton = null;
            _mainWinInfoText = null;
            _mainWinUpgradeButton = null;
            _mainWinTestAllButton = null;
            _mainWinTestButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }
            bool ok = true;

            // The panel ends at 190 + 260 = 450, leaving 10 before Watch at 460.
            _mainWinVideosTabPanel = w.GetFirstGroup().AddTabPanel("Videos", "MWIN_TEXBUT_DEFAULT", 190, 50, 260, 300);
            if (_mainWinVideosTabPanel != null)
            {
                _mainWinVideosTabPanel.SetFont("Main");
                _mainWinVideosTabPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinVideosTabPanel.SetTextScale(1f, 1f);
                _mainWinVideosTabPanel.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinViewButton = w.GetFirstGroup().AddButton("View", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Watch", 460, 50, 100, 35);
            if (_mainWinViewButton != null)
            {
                _mainWinViewButton.UseStandardHeight(true);
                _mainWinViewButton.SetFont("Main");
                _mainWinViewButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinViewButton.SetTextScale(1f, 1f);
                _mainWinViewButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Delete 10, Rename 40, Test 70 and Test All 100 repeat the tablet-portrait spacing of
            // 30 with height 20.
            _mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 10, 10, 100, 20);
            if (_mainWinDeleteButton != null)
            {
                _mainWinDeleteButton.SetFont("Main");
                _mainWinDeleteButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
                _mainWinDeleteButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            _mainWinRenameButton = w.GetFirstGroup().AddButton("Rename", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rename", 10, 40, 100, 20);
            if (_mainWinRenameButton != null)
            {
                _mainWinRenameButton.SetFont("Main");
                _mainWinRenameButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinRenameButton.SetTextScale(0.9f, 0.9f);
                _mainWinRenameButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            _mainWinTypeChoice = w.GetFirstGroup().AddButton("Type", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 190, 10, 260, 30.3f);
            if (_mainWinTypeChoice != null)
            {
                _mainWinTypeChoice.SetFont("Main");
                _mainWinTypeChoice.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTypeChoice.SetTextScale(1f, 1f);
                _mainWinTypeChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            // Hidden after styling; at 10 with second coordinates 130 and 160, continuing the 30
            // step.
            _mainWinMakeTutButton = w.GetFirstGroup().AddButton("MakeTut", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Make Tut", 10, 130, 61, 25);
            if (_mainWinMakeTutButton != null)
            {
                _mainWinMakeTutButton.SetFont("Main");
                _mainWinMakeTutButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinMakeTutButton.SetTextScale(0.75f, 0.9f);
                _mainWinMakeTutButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinMakeTutButton.Hide();
            }
            else
            {
                ok = false;
            }
            _mainWinMakeSampleButton = w.GetFirstGroup().AddButton("MakeSample", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Make Sample", 10, 160, 61, 25);
            if (_mainWinMakeSampleButton != null)
            {
                _mainWinMakeSampleButton.SetFont("Main");
                _mainWinMakeSampleButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinMakeSampleButton.SetTextScale(0.75f, 0.9f);
                _mainWinMakeSampleButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinMakeSampleButton.Hide();
            }
            else
            {
                ok = false;
            }
            // Info runs from 40 to 40 + 560 = 600, centred on 320 like the Upgrade button.
            _mainWinInfoText = w.GetFirstGroup().AddButton("Info", Button.ButtonType.Text, "Back2", "Info.", 40, 370, 560, 20);
            if (_mainWinInfoText != null)
            {
                _mainWinInfoText.SetFont("Main");
                _mainWinInfoText.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinInfoText.SetTextScale(1f, 1f);
                _mainWinInfoText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            // 270 + 100 / 2 = 320 centres Upgrade in the 640-wide window; it ends at 395 + 35 =
            // 430, inside the 440-high window.
            _mainWinUpgradeButton = w.GetFirstGroup().AddButton("Upgrade", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Upgrade", 270, 395, 100, 35);
            if (_mainWinUpgradeButton != null)
            {
                _mainWinUpgradeButton.UseStandardHeight(true);
                _mainWinUpgradeButton.SetFont("Main");
                _mainWinUpgradeButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinUpgradeButton.SetTextScale(1f, 1f);
                _mainWinUpgradeButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            _mainWinTestAllButton = w.GetFirstGroup().AddButton("TestAll", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Test All", 10, 100, 100, 20);
            if (_mainWinTestAllButton != null)
            {
                _mainWinTestAllButton.SetFont("Main");
                _mainWinTestAllButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTestAllButton.SetTextScale(0.9f, 0.9f);
                _mainWinTestAllButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }
            _mainWinTestButton = w.GetFirstGroup().AddButton("Test", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Test", 10, 70, 100, 20);
            if (_mainWinTestButton != null)
            {
                _mainWinTestButton.SetFont("Main");
                _mainWinTestButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _mainWinTestButton.SetTextScale(0.9f, 0.9f);
                _mainWinTestButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                ok = false;
            }

            if (!ok)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Nulls every field this class declares except _program; the constructors call it before
        /// binding to screens. It only clears references: _mwin is not touched, and no window or
        /// control is removed from its collection.
        /// </summary>
        public override void RemoveVars()
        {
            this._collection = null;
            this._mainWinWindow = null;
            this._mainWinVideosTabPanel = null;
            this._mainWinViewButton = null;
            this._mainWinDeleteButton = null;
            this._mainWinRenameButton = null;
            this._mainWinTypeChoice = null;

            this._mainWinMakeTutButton = null;
            this._mainWinMakeSampleButton = null;
            this._mainWinInfoText = null;
            this._mainWinUpgradeButton = null;
            this._mainWinTestAllButton = null;
            this._mainWinTestButton = null;
        }

    }
}
