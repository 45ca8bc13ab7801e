/*
 * Builds a fixed camera-settings panel inside a GUI collection named "CamerasAlt" and keeps a
 * public reference to each control it creates. The constructors bind the controller to a Screens
 * object and cache the program from its MWin. CreateCollection then calls AddCollectionToDesktop,
 * which adds the collection, creates the single 640x480 window through
 * AddMainWinWindowToCollectionNormal, and fills that window through
 * AddMainWinWindowButtonsToWindowNormal. The tick, render and start callbacks have empty bodies
 * and ButtonsCallback returns false for every button. RemoveVars nulls the stored references so a
 * rebuild never starts from stale controls.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
    /// <summary>
    /// Controller for the "CamerasAlt" collection: the fields are public, each starts as null, and
    /// each is reassigned only by the builder methods below or cleared by RemoveVars.
    /// </summary>
    public class CamerasAltCollectionController : Engine.GUI.CollectionController
    {
        /// <summary>
        /// Copied from the MWin's _program whenever an MWin is known; stays null if neither the
        /// base constructor nor SetScreensVar supplies one.
        /// </summary>
        public Engine.Program _program;



        // Vars for the whole collection
        public Engine.GUI.Collection _collection = null;

        /// <summary>
        /// The only window in the collection, set by AddMainWinWindowToCollectionNormal; null
        /// before it runs or if adding the window failed.
        /// </summary>
        public Engine.GUI.Window _mainWinWindow = null;

        /// <summary>
        /// Text button with texture "Back1" and a single space as text, covering x 15 to 315 and y
        /// 125 to 355, the left column behind the sliders.
        /// </summary>
        public Engine.GUI.Button _mainWinBgText = null; // The coloured part of the window
        public Engine.GUI.Button _mainWinCameraTextText = null;
        /// <summary>
        /// X position slider, 220 wide (x 25 to 245), sharing its row at y 165 with the Center
        /// button stored next to it.
        /// </summary>
        public Engine.GUI.HorzScrollbar _mainWinXPosHScrollbar = null;
        public Engine.GUI.Button _mainWinCenterXPosButton = null;
        public Engine.GUI.HorzScrollbar _mainWinYPosHScrollbar = null;
        public Engine.GUI.Button _mainWinCenterYPosButton = null;
        /// <summary>
        /// Zoom and Angle sliders span the full left column, 280 wide (x 25 to 305), since they
        /// have no companion button.
        /// </summary>
        public Engine.GUI.HorzScrollbar _mainWinZoomHScrollbar = null;
        public Engine.GUI.HorzScrollbar _mainWinAngleHScrollbar = null;
        /// <summary>
        /// Field of view slider; it and the Aspect slider, along with their Default buttons, are
        /// tinted to alpha 0.3 when created.
        /// </summary>
        public Engine.GUI.HorzScrollbar _mainWinFovHScrollbar = null;
        public Engine.GUI.Button _mainWinFovDefaultButton = null;
        public Engine.GUI.HorzScrollbar _mainWinAspectHScrollbar = null;
        public Engine.GUI.Button _mainWinAspectDefaultButton = null;
        public Engine.GUI.Button _mainWinControlsButton = null;
        /// <summary>
        /// Sits in the right column at x 330 to 620 and y 150 to 330, so it stays inside the 640
        /// wide window.
        /// </summary>
        public Engine.GUI.Button _mainWinRenderBgText = null; // The coloured part of the window




        /// <summary>
        /// Builds the controller from an MWin and Screens; the base constructor runs first, then
        /// the fields are reset before any are used.
        /// </summary>
        public CamerasAltCollectionController(Engine.GUI.MWin mwin, Engine.GUI.Screens screens) : base(mwin, screens)
        {
            // Cleared first so _program reflects only the MWin chosen below, never a value left by
            // the base constructor.
            _program = null;

            // Puts every control reference back to null before the collection exists.
            RemoveVars();

            // With screens, the MWin is taken from screens and replaces any MWin the base
            // constructor stored.
            if (screens != null)
            {
                SetScreensVar(screens);
            }

            // Without screens, this falls back to whatever _mwin the base constructor set; if that
            // is null too, _program stays null.
            if (_mwin != null)
            {
                _program = (_mwin._program);
            }
        }

        /// <summary>
        /// Same steps as the other constructor, but the base receives only screens, so _mwin here
        /// depends entirely on that base constructor and on SetScreensVar.
        /// </summary>
        public CamerasAltCollectionController(Engine.GUI.Screens screens) : base(screens)
        {
            _program = null;

            RemoveVars();

            if (screens != null)
            {
                SetScreensVar(screens);
            }

            if (_mwin != null)
            {
                _program = (_mwin._program);
            }
        }

        /// <summary>
        /// Rebinds the controller to screens and caches that screens' MWin and its program; the
        /// assert requires both screens and its MWin to be non-null.
        /// </summary>
        public void SetScreensVar(Engine.GUI.Screens screens)
        {
            Log.Assert((screens != null) && (screens.GetMWin() != null), "");

            SetScreens(screens);

            // _mwin is read from screens after SetScreens, so the two always refer to the same
            // MWin.
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        /// <summary>
        /// Rebinds to screens and then registers this controller under screenId, passing back
        /// AddScreen's result.
        /// </summary>
        public bool AddToScreens(Engine.GUI.Screens screens, Engine.FourCharId screenId)
        {
            Log.Assert(screens != null, "");

            SetScreensVar(screens);

            return screens.AddScreen(screenId, this);
        }

        /// <summary>
        /// Empty: nothing needs to happen when the screen starts.
        /// </summary>
        public override void StartingCB(object extraData)
        {
                
        }

        /// <summary>
        /// Empty: no per-tick work.
        /// </summary>
        public override void TickCB()
        {
             
        }

        /// <summary>
        /// Empty: draws nothing beyond what the collection itself renders.
        /// </summary>
        public override void RenderCB(Engine.GUI.RenderStage renderStage)
        {

        }

        /// <summary>
        /// Returns false for every button; the Center, Default and Controls buttons have no
        /// handling here.
        /// </summary>
        public override bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
        {
             
            return false;
        }


        /// <summary>
        /// Builds the collection on mwinp's own desktop; returns false when mwinp is null or
        /// AddCollectionToDesktop returns null.
        /// </summary>
        public override bool CreateCollection(Engine.GUI.MWin mwinp)
        {
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }

            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                return false;
            }

            return true;
        }

        

        /// <summary>
        /// Adds the "CamerasAlt" collection to desktop, or to mwinp's default desktop when desktop
        /// is null, then builds its window; returns null on any failure before the collection
        /// exists.
        /// </summary>
        public Collection AddCollectionToDesktop(Engine.GUI.MWin mwinp, Engine.GUI.Desktop desktop)
        {
            // Reset first, so after a failed call _collection is null rather than pointing at an
            // earlier collection.
            _collection = null;

            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }

            Desktop desktopToUse = null;

            if (desktop != null)
            {
                desktopToUse = desktop;
            }
            else
            {
                // Use the default desktop
                desktopToUse = mwinp.GetDesktop();

                if (desktopToUse == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            // A null return means the desktop could not create the collection; that case is logged
            // and null is returned below.
            Collection collection = desktopToUse.AddCollection("CamerasAlt");

            if (collection != null)
            {
                bool screenLayoutFound = false;

                // Copies the MWin's layout onto the collection; AddMainWinWindowToCollectionNormal
                // later sets it to Desktop again.
                collection.SetScreenLayout(mwinp.GetScreenLayout());

                // Desktop and every other layout reach the same builder, and the flag ensures it
                // runs exactly once, so one window is added whatever the layout.
                if (mwinp.GetScreenLayout() == Program.Layout.Desktop)
                {
                    AddMainWinWindowToCollectionNormal(collection);
                    screenLayoutFound = true;
                }

                if (screenLayoutFound == false)
                {
                    AddMainWinWindowToCollectionNormal(collection);
                    screenLayoutFound = true;
                }
            }
            else
            {
                Log.Error("Could not create collection 'CamerasAlt'");
                return null;
            }

            // Stored only after the window build step, so callers see the collection once its
            // window has been attempted.
            _collection = collection;

            return collection;
        }

        /// <summary>
        /// Adds the controls for a layout to an existing window; every layout uses the normal set.
        /// It returns true for any non-null window because the flag records that a branch ran, not
        /// whether the controls were created.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if (w == null)
            {
                Log.ErrorDoesNotExist();
                return false;
            }

            bool screenLayoutFound = false;

            if (layout == Program.Layout.Desktop)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                screenLayoutFound = true;
            }

            if (screenLayoutFound == false)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                screenLayoutFound = true;
            }

            return screenLayoutFound;
        }



        /// <summary>
        /// Creates a 640x480 window at the origin with no title bar, hide or extra button, not
        /// moveable and with no back texture, then fills it with controls and attaches this
        /// controller.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Cleared first so a failed AddWindow leaves null instead of an earlier window.
            _mainWinWindow = null;

            Window.CreateInfo ci = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,

                X = 0.0f,
                Y = 0.0f,
                W = 640.0f,
                H = 480.0f,

                Moveable = Window.MoveableType.NotMoveable,

                HasHideButton = false,
                HasExtraButton = false,
                HasTitleBar = false,

                TitleTexbutId = "MWIN_TEXBUT_NONE",
                HideTexbutId = null,
                ExtraTexbutId = null,
                BackTexbutId = "MWIN_TEXBUT_NONE",

                TitleFontId = "MWIN_FONT_DEFAULT",
                TitleStr = null,
                HideButtonStr = null,
                ExtraButtonStr = null,

                TitleLangToken = null,
                HideButtonLangToken = null,
                ExtraButtonLangToken = null,
            };

            // Forces the collection's layout to Desktop, overwriting the layout copied from the
            // MWin in AddCollectionToDesktop.
            c.SetScreenLayout(Program.Layout.Desktop);

            _mainWinWindow = c.AddWindow("MainWin", ci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);

            _mainWinWindow.SetExtraSize(0.0f, 0.0f);

            // Add the buttons
            if (AddMainWinWindowButtonsToWindowNormal(_mainWinWindow) == false)
            {
                // A failure to add controls is only logged: the window is still given its
                // controller and returned.
                Log.Error("Could not add buttons to window");
            }

            // Set the controller
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        /// <summary>
        /// Adds all fourteen controls to the window's first group. Every field is nulled first, and
        /// each control is attempted even after an earlier one fails, so afterwards exactly the
        /// controls that were created are non-null; a single error is logged at the end and false
        /// is returned if any failed.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            _mainWinBgText = null;
            _mainWinCameraTextText = null;
            _mainWinXPosHScrollbar = null;
            _mainWinCenterXPosButton = null;
            _mainWinYPosHScrollbar = null;
            _mainWinCenterYPosButton = null;
            _mainWinZoomHScrollbar = null;
            _mainWinAngleHScrollbar = null;
            _mainWinFovHScrollbar = null;
            _mainWinFovDefaultButton = null;
            _mainWinAspectHScrollbar = null;
            _mainWinAspectDefaultButton = null;
            _mainWinControlsButton = null;
            _mainWinRenderBgText = null;

            // Checked after the reset, so a null window still leaves every control field null.
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool success = true;

            // The blank background goes in first; later controls placed over its area (x 15 to
            // 315, y 125 to 355) are added after it.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", " ", 15.0f, 125.0f, 300.0f, 230.0f);
            if (_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Gets both a literal "Camera" string and the "Cameras_CameraText" language token; the
            // Text type makes it a label, not a push button.
            _mainWinCameraTextText = w.GetFirstGroup().AddButton("CameraText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Camera", 20.0f, 130.0f, 78.0f, 20.0f);
            if (_mainWinCameraTextText != null)
            {
                _mainWinCameraTextText.UseStandardHeight(true);
                _mainWinCameraTextText.SetFont("Main");
                _mainWinCameraTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.75f);
                _mainWinCameraTextText.SetTextScale(1.3f, 1.42f);
                _mainWinCameraTextText.SetTextAlign(Font.TextAlign.Left);

                _mainWinCameraTextText.SetTextLanguageToken("Cameras_CameraText");
            }
            else
            {
                success = false;
            }

            // Each slider row puts the slider at x 25 and, where present, a 50 wide button 10
            // pixels to its right, e.g. 25 + 220 + 10 = 255 for the Center button.
            _mainWinXPosHScrollbar = w.GetFirstGroup().AddHorzScrollbar("XPos", "MWIN_TEXBUT_DEFAULT", "X Position", 25.0f, 165.0f, 220.0f, 25.0f);
            if (_mainWinXPosHScrollbar != null)
            {
                _mainWinXPosHScrollbar.SetFont("Main");
                _mainWinXPosHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinXPosHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinXPosHScrollbar.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Row y 165 to 190, at x 255 to 305, ending at the same right edge as the full-width
            // sliders.
            _mainWinCenterXPosButton = w.GetFirstGroup().AddButton("CenterXPos", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Center", 255.0f, 165.0f, 50.0f, 25.0f);
            if (_mainWinCenterXPosButton != null)
            {
                _mainWinCenterXPosButton.SetFont("Main");
                _mainWinCenterXPosButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCenterXPosButton.SetTextScale(0.9f, 0.9f);
                _mainWinCenterXPosButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinCenterXPosButton.SetTextLanguageToken("Cameras_CenterFromX");
            }
            else
            {
                success = false;
            }

            // Second row, 35 pixels below the first (165 + 35 = 200), using the same 220 wide
            // slider and Center button layout.
            _mainWinYPosHScrollbar = w.GetFirstGroup().AddHorzScrollbar("YPos", "MWIN_TEXBUT_DEFAULT", "Y Postion", 25.0f, 200.0f, 220.0f, 25.0f);
            if (_mainWinYPosHScrollbar != null)
            {
                _mainWinYPosHScrollbar.SetFont("Main");
                _mainWinYPosHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinYPosHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinYPosHScrollbar.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Uses the same "Cameras_CenterFromX" language token as the X Center button.
            _mainWinCenterYPosButton = w.GetFirstGroup().AddButton("CenterYPos", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Center", 255.0f, 200.0f, 50.0f, 25.0f);
            if (_mainWinCenterYPosButton != null)
            {
                _mainWinCenterYPosButton.SetFont("Main");
                _mainWinCenterYPosButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinCenterYPosButton.SetTextScale(0.9f, 0.9f);
                _mainWinCenterYPosButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinCenterYPosButton.SetTextLanguageToken("Cameras_CenterFromX");
            }
            else
            {
                success = false;
            }

            // Rows continue at 35 pixel steps: 165, 200, 235, 270.
            _mainWinZoomHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Zoom", "MWIN_TEXBUT_DEFAULT", "Zoom", 25.0f, 235.0f, 280.0f, 25.0f);
            if (_mainWinZoomHScrollbar != null)
            {
                _mainWinZoomHScrollbar.SetFont("Main");
                _mainWinZoomHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinZoomHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinZoomHScrollbar.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Bottom of this slider block is 270 + 25 = 295, just above the Controls button at y
            // 320.
            _mainWinAngleHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Angle", "MWIN_TEXBUT_DEFAULT", "Angle", 25.0f, 270.0f, 280.0f, 25.0f);
            if (_mainWinAngleHScrollbar != null)
            {
                _mainWinAngleHScrollbar.SetFont("Main");
                _mainWinAngleHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAngleHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinAngleHScrollbar.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }

            // Lower block starts at y 370, below the Controls button; the slider is 210 wide (x 25
            // to 235) to leave room for its Default button at x 240 to 290.
            _mainWinFovHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Fov", "MWIN_TEXBUT_DEFAULT", "Field of View", 25.0f, 370.0f, 210.0f, 25.0f);
            if (_mainWinFovHScrollbar != null)
            {
                _mainWinFovHScrollbar.SetFont("Main");
                _mainWinFovHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFovHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinFovHScrollbar.SetTextAlign(Font.TextAlign.Center);

                _mainWinFovHScrollbar.SetTextLanguageToken("Cameras_Fov");
                // Colour alpha 0.3, applied to this row and the Aspect row, set apart from the
                // upper controls, which keep their default colour.
                _mainWinFovHScrollbar.SetColour(1.0f, 1.0f, 1.0f, 0.3f);
            }
            else
            {
                success = false;
            }

            _mainWinFovDefaultButton = w.GetFirstGroup().AddButton("FovDefault", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Default", 240.0f, 370.0f, 50.0f, 25.0f);
            if (_mainWinFovDefaultButton != null)
            {
                _mainWinFovDefaultButton.SetFont("Main");
                _mainWinFovDefaultButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinFovDefaultButton.SetTextScale(0.9f, 0.9f);
                _mainWinFovDefaultButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinFovDefaultButton.SetColour(1.0f, 1.0f, 1.0f, 0.3f);
            }
            else
            {
                success = false;
            }


            // Row directly under the FOV row (370 + 30 = 400), repeating its 210 wide slider plus
            // Default button layout.
            _mainWinAspectHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Aspect", "MWIN_TEXBUT_DEFAULT", "Aspect", 25.0f, 400.0f, 210.0f, 25.0f);
            if (_mainWinAspectHScrollbar != null)
            {
                _mainWinAspectHScrollbar.SetFont("Main");
                _mainWinAspectHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAspectHScrollbar.SetTextScale(0.9f, 0.9f);
                _mainWinAspectHScrollbar.SetTextAlign(Font.TextAlign.Center);

                _mainWinAspectHScrollbar.SetTextLanguageToken("Cameras_Aspect");
                _mainWinAspectHScrollbar.SetColour(1.0f, 1.0f, 1.0f, 0.3f);
            } 
            else
            {
                success = false;
            }

            _mainWinAspectDefaultButton = w.GetFirstGroup().AddButton("AspectDefault", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Default", 240.0f, 400.0f, 50.0f, 25.0f);
            if (_mainWinAspectDefaultButton != null)
            {
                _mainWinAspectDefaultButton.SetFont("Main");
                _mainWinAspectDefaultButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAspectDefaultButton.SetTextScale(0.9f, 0.9f);
                _mainWinAspectDefaultButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinAspectDefaultButton.SetColour(1.0f, 1.0f, 1.0f, 0.3f);
            }
            else
            {
                success = false;
            }

            // Centred under the upper block: x 112 to 218 has its middle at 165, the middle of the
            // 15 to 315 background.
            _mainWinControlsButton = w.GetFirstGroup().AddButton("Controls", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Controls", 112.0f, 320.0f, 106.0f, 25.0f);
            if (_mainWinControlsButton != null)
            {
                _mainWinControlsButton.SetFont("Main");
                _mainWinControlsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinControlsButton.SetTextScale(0.9f, 0.9f);
                _mainWinControlsButton.SetTextAlign(Font.TextAlign.Center);
            }
            else 
            {
                success = false;
            }


            // Empty text with texture "Back3"; the right-hand area of x 330 to 620 and y 150 to
            // 330.
            _mainWinRenderBgText = w.GetFirstGroup().AddButton("RenderBg", Button.ButtonType.Text, "Back3", "", 330.0f, 150.0f, 290.0f, 180.0f);
            if (_mainWinRenderBgText != null)
            {
                _mainWinRenderBgText.SetFont("Main");
                _mainWinRenderBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinRenderBgText.SetTextScale(1.0f, 1.0f);
                _mainWinRenderBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                success = false;
            }


            // Reported once for the whole set rather than per control; the individual failures are
            // not logged.
            if (success == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Nulls the collection, the window and all fourteen control fields; _program, _mwin and
        /// the screens binding are left as they are.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinBgText = null;
            _mainWinCameraTextText = null;
            _mainWinXPosHScrollbar = null;
            _mainWinCenterXPosButton = null;
            _mainWinYPosHScrollbar = null;
            _mainWinCenterYPosButton = null;
            _mainWinZoomHScrollbar = null;
            _mainWinAngleHScrollbar = null;
            _mainWinFovHScrollbar = null;
            _mainWinFovDefaultButton = null;
            _mainWinAspectHScrollbar = null;
            _mainWinAspectDefaultButton = null;
            _mainWinControlsButton = null;
            _mainWinRenderBgText = null;
        }
    }
}
