/*
 * Builds and holds the user interface for a collection named "Cameras": one fixed 640 by 480
 * window filled with text panels, a choice control, push buttons and horizontal scrollbars.
 * Construction clears every widget reference and, when a Screens object is given, takes the main
 * window and program from it; AddToScreens does the same before registering the controller under a
 * screen id. CreateCollection leads to AddCollectionToDesktop, which makes the collection and then
 * calls AddMainWinWindowToCollectionNormal, which makes the window and fills it through
 * AddMainWinWindowButtonsToWindowNormal. Every layout value ends on that same normal path. The
 * starting, tick, render and button callbacks do no work here.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
    /// @class CamerasCollectionController
    /// @brief Cameras collection controller
    /// @ingroup modules
    public class CamerasCollectionController : CollectionController
    {
        //Program
        public Program _program;

        //Collection
        public Collection _collection;

        //MainWin
        public Window _mainWinWindow;
        /// <summary>
        /// Widget references for the main window. They are null until
        /// AddMainWinWindowButtonsToWindowNormal fills them, and each stays null if its control
        /// could not be added, so code that reads them must check for null first.
        /// </summary>
        public Button _mainWinBgText;
        public Button _mainWinCameraTextText;
        public Button _mainWinCurrentChoice;
        public Button _mainWinRestoreButton;
        public HorzScrollbar _mainWinFromXHScrollbar;
        public Button _mainWinCenterFromXButton;
        public HorzScrollbar _mainWinFromYHScrollbar;
        public HorzScrollbar _mainWinFromZHScrollbar;
        public HorzScrollbar _mainWinSideHScrollbar;
        public Button _mainWinCenterSideButton;
        public HorzScrollbar _mainWinDistanceHScrollbar;
        public HorzScrollbar _mainWinHeightHScrollbar;
        public HorzScrollbar _mainWinFovHScrollbar;
        public Button _mainWinFovDefaultButton;
        public HorzScrollbar _mainWinAspectHScrollbar;
        public Button _mainWinAspectDefaultButton;
        public Button _mainWinRenderBgText;

        /// <summary>
        /// Clears the program and widget references, then wires the controller to screens when they
        /// are given.
        /// </summary>
        public CamerasCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
            // The program reference is cleared before anything else so that a null screens
            // argument with no main window leaves it null rather than unset.
            _program = null;
            // RemoveVars is the override below; it clears the collection and every widget
            // reference but leaves _mwin and _program alone.
            RemoveVars();

            // SetScreensVar also sets _mwin and _program, so a non-null screens argument overrides
            // whatever main window the base constructor left.
            if (screens != null)
                SetScreensVar(screens);
            // Covers the case with no screens: the program is still taken from whatever _mwin
            // holds after the base constructor ran.
            if (_mwin != null)
                _program = _mwin._program;
        }

        /// <summary>
        /// Same steps as the constructor above, for callers that have only a Screens object.
        /// </summary>
        public CamerasCollectionController(Screens screens) : base(screens)
        {
            _program = null;
            RemoveVars();

            if (screens != null)
                SetScreensVar(screens);
            if (_mwin != null)
                _program = _mwin._program;
        }

        /// <summary>
        /// Points this controller at the given screens and copies their main window and that
        /// window's program, so _mwin and _program always come from the same screens object after
        /// this call.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            // Both the screens object and its main window are expected here; the next lines read
            // _program through the window GetMWin returns.
            Log.Assert(screens != null && screens.GetMWin() != null, "");
            SetScreens(screens);
            // Order matters: _mwin must be set from the screens before _program is read through
            // it.
            _mwin = screens.GetMWin();

            _program = _mwin._program;
        }

        /// <summary>
        /// Wires the controller to the screens and then registers it under screenId, returning
        /// whatever AddScreen reports.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, "");
            // Done before AddScreen so that _mwin and _program are already in place once the
            // controller is registered.
            SetScreensVar(screens);
            return screens.AddScreen(screenId, this);
        }

        /// <summary>
        /// Empty override; the controller needs no setup at the moment it is added to screens.
        /// </summary>
        public override void StartingCB(object extraData)
        {
            //Executes when collection is added to screens
        }

        /// <summary>
        /// Empty override; nothing in this collection changes per tick.
        /// </summary>
        public override void TickCB()
        {
            //Tick collection
        }

        /// <summary>
        /// Empty override; the widgets draw themselves, so no extra rendering happens for any
        /// render stage.
        /// </summary>
        public override void RenderCB(RenderStage renderStage)
        {
            //Render collection
        }

        /// <summary>
        /// Reports false for every button and every callback info, so no button press gets special
        /// handling in this controller.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }

        /// <summary>
        /// Builds the collection on the main window's own desktop and turns the collection result
        /// into a bool: false for a null main window or any failure inside AddCollectionToDesktop,
        /// true otherwise.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            /*
            mwinp points to the main window class holding everything
            */

            if(mwinp == null)
            {
                // A null main window is logged and rejected before any desktop is touched.
                Log.Error("No mwinp");
                return false;
            }

            //Create collection
            if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
                return false;

            // Success only means the collection exists; AddCollectionToDesktop does not check
            // whether its window or buttons were added.
            return true;
        }

        /*!
            @brief Adds Cameras collection to a desktop

            @param mwinp Pointer to MultiWin
            @param desktop Desktop to add collection to
        */
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared first so that every early return leaves _collection null rather than
            // pointing at an older collection.
            _collection = null;

            // Without the main window there is neither a default desktop nor a screen layout to
            // copy, so the method stops here.
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }

            // The given desktop wins; the main window's desktop is only the fallback when the
            // argument is null.
            Desktop d;
            if (desktop != null)
                d = desktop;
            else
            {
                // Fallback desktop; if the main window has none either, the method logs and
                // returns null.
                d = mwinp.GetDesktop();
                if(d == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            // The collection is always named "Cameras", whichever desktop receives it.
            Collection c = d.AddCollection("Cameras");
            if (c != null)
            {
                // Marks whether a layout-specific window was built, so the fallback below runs
                // only when none was.
                bool added = false;

                // The collection first takes the main window's layout;
                // AddMainWinWindowToCollectionNormal later sets it to Desktop before adding the
                // window.
                c.SetScreenLayout(mwinp.GetScreenLayout());

                // Desktop layout gets the normal window directly.
                if (mwinp.GetScreenLayout() == Program.Layout.Desktop)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    added = true;
                }

                // Any other layout falls through to the same normal window, so every layout value
                // yields one window.
                if(!added)
                {
                    // The returned window is not checked, so the collection is still stored and
                    // returned when the window could not be added.
                    AddMainWinWindowToCollectionNormal(c); //Normal layout always supported
                    added = true;
                }
            }
            else
            {
                // Nothing has been stored yet, so _collection stays null from the reset at the
                // top.
                Log.Error("Could not create collection 'Cameras'");
                return null;
            }

            // Stored only on success, after the window has been attempted.
            _collection = c;

            // Callers get the same collection that is kept in _collection.
            return c;
        }

        /*!
            @brief This function uses internal/hardcoded measurements for buttons

            @param layout Layout to use
            @param w Window to add buttons to
        */
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            // A null window is logged and reported as false before any layout choice is made.
            if (w == null)
            {
                Log.ErrorDoesNotExist(null); //Intentional
                return false;
            }

            // Same layout fallback pattern as AddCollectionToDesktop: Desktop and every other
            // layout both use the normal buttons.
            bool added = false;

            //Add window with buttons for layout
            if (layout == Program.Layout.Desktop)
            {
                // The bool from the normal builder is not kept, so this method reports true
                // whenever w is not null, even if some buttons failed.
                AddMainWinWindowButtonsToWindowNormal(w);
                added = true;
            }

            if(!added)
            {
                AddMainWinWindowButtonsToWindowNormal(w); //Normal layout always supported
                added = true;
            }

            return added;
        }

        /*!
            @brief This function uses internal/hardcoded measurements to add a window for the normal layout

            @param c Collection to add window to
        */
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Cleared first so a failed AddWindow leaves the field null and not pointing at an
            // older window.
            _mainWinWindow = null;

            //Initialize create info struct
            Window.CreateInfo info = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0, Y = 0,
                W = 640, H = 480,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = false,
                HasExtraButton = false,
                HasTitleBar = false,
                TitleTexbutId = "MWIN_TEXBUT_NONE",
                HideTexbutId = null, ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",
                TitleFontId = "MWIN_FONT_DEFAULT",
                TitleStr = null, HideButtonStr = null, ExtraButtonStr = null,
                TitleLangToken = null, HideButtonLangToken = null, ExtraButtonLangToken = null
            };

            //Add window to collection
            c.SetScreenLayout(Program.Layout.Desktop);
            // The window is named "MainWin" and is added after the collection's layout has been
            // set to Desktop, regardless of the layout copied earlier.
            _mainWinWindow = c.AddWindow("MainWin", in info);
            // On failure no title settings, buttons or controller are applied and null is
            // returned.
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            //Set colour and scale for title text of main window
            _mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
            // Title text uses white at full alpha, unscaled and left aligned, although the window
            // is created without a title bar.
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);

            _mainWinWindow.SetExtraSize(0, 0); //0 because there is no border for windows in this layout

            //Add buttons to main window
            if(!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
                Log.Error("Could not add buttons to window");

            // The controller is attached even when some buttons failed, since a button failure is
            // only logged.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Resets every widget reference, then adds each control to the window's first group and
        /// styles it; the method returns true only when all of them were created.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // Clearing before the null check means a null window also leaves every widget field
            // null, with no references kept from an earlier window.
            _mainWinBgText = null;
            _mainWinCameraTextText = null;
            _mainWinCurrentChoice = null;
            _mainWinRestoreButton = null;
            _mainWinFromXHScrollbar = null;
            _mainWinCenterFromXButton = null;
            _mainWinFromYHScrollbar = null;
            _mainWinFromZHScrollbar = null;
            _mainWinSideHScrollbar = null;
            _mainWinCenterSideButton = null;
            _mainWinDistanceHScrollbar = null;
            _mainWinHeightHScrollbar = null;
            _mainWinFovHScrollbar = null;
            _mainWinFovDefaultButton = null;
            _mainWinAspectHScrollbar = null;
            _mainWinAspectDefaultButton = null;
            _mainWinRenderBgText = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            //Add buttons to window
            bool b = true;

            // Background panel using the "Back1" texture and a single space as its text.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text,
                                                          "Back1", " ", 15, 105, 300, 305);
            if (_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinBgText.SetTextScale(1, 1);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else { b = false; }

            // The width is written as 75 + 3, so this label gets 78.
            _mainWinCameraTextText = w.GetFirstGroup().AddButton("CameraText", Button.ButtonType.Text,
                                                                "MWIN_TEXBUT_NONE", "Camera", 20, 110, 75 + 3, 20);
            if (_mainWinCameraTextText != null)
            {
                // Unlike the other controls, this label opts into the standard height, and its
                // text scale of 1.3 by 1.42 is the largest here.
                _mainWinCameraTextText.UseStandardHeight(true);
                _mainWinCameraTextText.SetFont("Main");
                _mainWinCameraTextText.SetTextColour(1, 1, 1, 0.75f);
                _mainWinCameraTextText.SetTextScale(1.3f, 1.42f);
                _mainWinCameraTextText.SetTextAlign(Font.TextAlign.Left);
                // The language token is set after the literal text "Camera"; controls given no
                // token keep their literal text.
                _mainWinCameraTextText.SetTextLanguageToken("Cameras_CameraText");
            }
            else { b = false; }

            // Choice control created with empty text and no language token, so it shows nothing
            // until something else fills it.
            _mainWinCurrentChoice = w.GetFirstGroup().AddButton("Current", Button.ButtonType.Choice,
                                                                "MWIN_TEXBUT_DEFAULT", "", 25, 140, 280, 25);
            if (_mainWinCurrentChoice != null)
            {
                _mainWinCurrentChoice.SetFont("Main");
                _mainWinCurrentChoice.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCurrentChoice.SetTextScale(1, 1);
                _mainWinCurrentChoice.SetTextAlign(Font.TextAlign.Center);
            }
            else { b = false; }

            // Push button with the literal text "Default", replaced through the "Cameras_Restore"
            // token.
            _mainWinRestoreButton = w.GetFirstGroup().AddButton("Restore", Button.ButtonType.PushButton,
                                                                "MWIN_TEXBUT_DEFAULT", "Default", 240, 110, 65, 25);
            if (_mainWinRestoreButton != null)
            {
                _mainWinRestoreButton.SetFont("Main");
                _mainWinRestoreButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinRestoreButton.SetTextScale(0.9f, 0.9f);
                _mainWinRestoreButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinRestoreButton.SetTextLanguageToken("Cameras_Restore");
            }
            else { b = false; }

            // The three Look From scrollbars share x 25 and the 210 and 25 sizes, with y 185, 215
            // and 245, so they step down 30 at a time.
            _mainWinFromXHScrollbar = w.GetFirstGroup().AddHorzScrollbar("FromX", "MWIN_TEXBUT_DEFAULT",
                                                                         "Look From X", 25, 185, 210, 25);
            if (_mainWinFromXHScrollbar != null)
            {
                _mainWinFromXHScrollbar.SetFont("Main");
                _mainWinFromXHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinFromXHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinFromXHScrollbar.SetTextAlign(Font.TextAlign.Center);
                _mainWinFromXHScrollbar.SetTextLanguageToken("Cameras_FromX");
            }
            else { b = false; }

            // The Center button reuses the Restore button's 240, 65 and 25 values, at the FromX
            // scrollbar's y of 185.
            _mainWinCenterFromXButton = w.GetFirstGroup().AddButton("CenterFromX", Button.ButtonType.PushButton,
                                                                    "MWIN_TEXBUT_DEFAULT", "Center", 240, 185, 65, 25);
            if (_mainWinCenterFromXButton != null)
            {
                _mainWinCenterFromXButton.SetFont("Main");
                _mainWinCenterFromXButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCenterFromXButton.SetTextScale(0.9f, 0.9f);
                _mainWinCenterFromXButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinCenterFromXButton.SetTextLanguageToken("Cameras_CenterFromX");
            }
            else { b = false; }

            _mainWinFromYHScrollbar = w.GetFirstGroup().AddHorzScrollbar("FromY", "MWIN_TEXBUT_DEFAULT",
                                                                         "Look From Y", 25, 215, 210, 25);
            if (_mainWinFromYHScrollbar != null)
            {
                _mainWinFromYHScrollbar.SetFont("Main");
                _mainWinFromYHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinFromYHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinFromYHScrollbar.SetTextAlign(Font.TextAlign.Center);
                _mainWinFromYHScrollbar.SetTextLanguageToken("Cameras_FromY");
            }
            else { b = false; }

            _mainWinFromZHScrollbar = w.GetFirstGroup().AddHorzScrollbar("FromZ", "MWIN_TEXBUT_DEFAULT",
                                                                         "Look From Z", 25, 245, 210, 25);
            if (_mainWinFromZHScrollbar != null)
            {
                _mainWinFromZHScrollbar.SetFont("Main");
                _mainWinFromZHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinFromZHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinFromZHScrollbar.SetTextAlign(Font.TextAlign.Center);
                _mainWinFromZHScrollbar.SetTextLanguageToken("Cameras_FromZ");
            }
            else { b = false; }

            // Unlike the other scrollbars, this one uses fractional values, a y of 0, a text scale
            // of 1 and no language token, so it keeps the literal text "Side".
            _mainWinSideHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Side", "MWIN_TEXBUT_DEFAULT", "Side", 318.45f, 0, 91.51f, 25);
            if (_mainWinSideHScrollbar != null)
            {
                _mainWinSideHScrollbar.SetFont("Main");
                _mainWinSideHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinSideHScrollbar.SetTextScale(1, 1);
                _mainWinSideHScrollbar.SetTextAlign(Font.TextAlign.Center);
            }
            else { b = false; }

            // Paired with the Side scrollbar at y 0 and, like it, given no language token.
            _mainWinCenterSideButton = w.GetFirstGroup().AddButton("CenterSide", Button.ButtonType.PushButton,
                                                                    "MWIN_TEXBUT_DEFAULT", "Center", 412.41f, 0, 40.99f, 25);
            if (_mainWinCenterSideButton != null)
            {
                _mainWinCenterSideButton.SetFont("Main");
                _mainWinCenterSideButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCenterSideButton.SetTextScale(1, 1);
                _mainWinCenterSideButton.SetTextAlign(Font.TextAlign.Center);
            }
            else { b = false; }

            // Distance and Height continue the scrollbar column at y 280 and 310, again 30 apart.
            _mainWinDistanceHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Distance", "MWIN_TEXBUT_DEFAULT",
                                                                            "Distance", 25, 280, 210, 25);
            if (_mainWinDistanceHScrollbar != null)
            {
                _mainWinDistanceHScrollbar.SetFont("Main");
                _mainWinDistanceHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinDistanceHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinDistanceHScrollbar.SetTextAlign(Font.TextAlign.Center);
                _mainWinDistanceHScrollbar.SetTextLanguageToken("Cameras_Distance");
            }
            else { b = false; }

            _mainWinHeightHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Height", "MWIN_TEXBUT_DEFAULT",
                                                                          "Height", 25, 310, 210, 25);
            if (_mainWinHeightHScrollbar != null)
            {
                _mainWinHeightHScrollbar.SetFont("Main");
                _mainWinHeightHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinHeightHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinHeightHScrollbar.SetTextAlign(Font.TextAlign.Center);
                _mainWinHeightHScrollbar.SetTextLanguageToken("Cameras_Height");
            }
            else { b = false; }

            // Field of view and Aspect sit at y 345 and 375, each with a "Default" push button at
            // 240 on the same y.
            _mainWinFovHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Fov", "MWIN_TEXBUT_DEFAULT",
                                                                       "Field of View", 25, 345, 210, 25);
            if (_mainWinFovHScrollbar != null)
            {
                _mainWinFovHScrollbar.SetFont("Main");
                _mainWinFovHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinFovHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinFovHScrollbar.SetTextAlign(Font.TextAlign.Center);
                _mainWinFovHScrollbar.SetTextLanguageToken("Cameras_Fov");
            }
            else { b = false; }

            _mainWinFovDefaultButton = w.GetFirstGroup().AddButton("FovDefault", Button.ButtonType.PushButton,
                                                                    "MWIN_TEXBUT_DEFAULT", "Default", 240, 345, 65, 25);
            if (_mainWinFovDefaultButton != null)
            {
                _mainWinFovDefaultButton.SetFont("Main");
                _mainWinFovDefaultButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinFovDefaultButton.SetTextScale(0.9f, 0.9f);
                _mainWinFovDefaultButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinFovDefaultButton.SetTextLanguageToken("Cameras_FovDefault");
            }
            else { b = false; }

            _mainWinAspectHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Aspect", "MWIN_TEXBUT_DEFAULT",
                                                                           "Aspect", 25, 375, 210, 25);
            if (_mainWinAspectHScrollbar != null)
            {
                _mainWinAspectHScrollbar.SetFont("Main");
                _mainWinAspectHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinAspectHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinAspectHScrollbar.SetTextAlign(Font.TextAlign.Center);
                _mainWinAspectHScrollbar.SetTextLanguageToken("Cameras_Aspect");
            }
            else { b = false; }

            _mainWinAspectDefaultButton = w.GetFirstGroup().AddButton("AspectDefault", Button.ButtonType.PushButton,
                                                                       "MWIN_TEXBUT_DEFAULT", "Default", 240, 375, 65, 25);
            if (_mainWinAspectDefaultButton != null)
            {
                _mainWinAspectDefaultButton.SetFont("Main");
                _mainWinAspectDefaultButton.SetTextColour(1, 1, 1, 0.7f);
                _mainWinAspectDefaultButton.SetTextScale(0.9f, 0.9f);
                _mainWinAspectDefaultButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinAspectDefaultButton.SetTextLanguageToken("Cameras_AspectDefault");
            }
            else { b = false; }

            // Second background panel using the "Back3" texture with empty text; it is added last.
            _mainWinRenderBgText = w.GetFirstGroup().AddButton("RenderBg", Button.ButtonType.Text,
                                                                "Back3", "", 330, 105, 290, 270);
            if (_mainWinRenderBgText != null)
            {
                _mainWinRenderBgText.SetFont("Main");
                _mainWinRenderBgText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinRenderBgText.SetTextScale(1, 1);
                _mainWinRenderBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else { b = false; }

            // A single failure anywhere makes the whole call report false, but every control that
            // was created stays in the window and in its field.
            if (!b)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Drops the collection, the window and every widget reference so none of them points at an
        /// older collection; _mwin and _program are kept.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;

            _mainWinWindow = null;
            _mainWinBgText = null;
            _mainWinCameraTextText = null;
            _mainWinCurrentChoice = null;
            _mainWinRestoreButton = null;
            _mainWinFromXHScrollbar = null;
            _mainWinCenterFromXButton = null;
            _mainWinFromYHScrollbar = null;
            _mainWinFromZHScrollbar = null;
            _mainWinSideHScrollbar = null;
            _mainWinCenterSideButton = null;
            _mainWinDistanceHScrollbar = null;
            _mainWinHeightHScrollbar = null;
            _mainWinFovHScrollbar = null;
            _mainWinFovDefaultButton = null;
            _mainWinAspectHScrollbar = null;
            _mainWinAspectDefaultButton = null;
            _mainWinRenderBgText = null;
        }
    }
}
