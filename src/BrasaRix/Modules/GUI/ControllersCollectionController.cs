/*------------------------------------
    ControllersCollectionController.cs
    - GUIController class for the Controllers GUI Collection
*/

using System;
using Engine;
using Engine.GUI;


namespace BrasaRix.Modules.GUI
{
    /// <summary>
    /// Controller for the "Controllers" collection: it builds one non-moveable 640x480 window of
    /// paired labels and setting controls and keeps a public reference to each widget, but its
    /// per-frame, render and button callbacks do nothing.
    /// </summary>
    public class ControllersCollectionController : CollectionController
    {
        /// <summary>
        /// The order of steps matters here: widget fields are cleared first, then the screens are
        /// bound, which sets _mwin and _program. The last check copies _program from whatever _mwin
        /// the base constructor left when screens is null.
        /// </summary>
        public ControllersCollectionController(MWin mwin, Screens screens)
            : base(mwin, screens)
        {
            // RemoveVars does not touch _program, so it is reset here on its own.
            _program = null;
            // This runs the override below, which clears the collection, window and widget
            // references but leaves _program and _mwin alone.
            RemoveVars();
            if (screens != null)
                SetScreensVar(screens);
            if (_mwin != null)
                _program = _mwin._program;
         }
        
        
        /// <summary>
        /// Same sequence as the other constructor, for callers without an MWin. Here _mwin can only
        /// come from the base constructor or from screens.
        /// </summary>
        public ControllersCollectionController(Screens screens)
            : base(screens)
        {
            _program = null;
            RemoveVars();
            if (screens != null)
                SetScreensVar(screens);
            if (_mwin != null)
                _program = _mwin._program;
        }
        
        
        /// <summary>
        /// Binds this controller to a Screens object and takes the MWin and the program from it.
        /// Both screens and its MWin are asserted to be non-null, because _program is read straight
        /// from that MWin.
        /// </summary>
        public void      SetScreensVar(Screens screens)
        {
            Log.Assert(screens != null && screens.GetMWin() != null, "");
            // The base class is given the screens before _mwin is replaced, so both sides end up
            // referring to the same Screens and MWin.
            SetScreens(screens);
            _mwin    = screens.GetMWin();
            _program = _mwin._program;
        }
        
        
        /// <summary>
        /// First binds screens so that _mwin and _program are current, then registers this
        /// controller under screenId. The result of AddScreen is passed straight back to the
        /// caller.
        /// </summary>
        public bool      AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, "");
            SetScreensVar(screens);
            return screens.AddScreen(screenId, this);
        }
        
        
        /// <summary>
        /// Starting hook; it ignores extraData and does nothing.
        /// </summary>
        public override void StartingCB(Object extraData)
        {
        }
        
        
        /// <summary>
        /// Per-tick hook; it is empty, so no widget state is refreshed from here.
        /// </summary>
        public override void TickCB()
        {
        }
        
        
        /// <summary>
        /// Render hook; it draws nothing at any render stage.
        /// </summary>
        public override void RenderCB(Engine.GUI.RenderStage renderStage)
        {
        }
        
        
        /// <summary>
        /// Returns false for every button and callback info it receives, and no widget event is
        /// acted on here.
        /// </summary>
        public override bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
        {
            return false;
        }


        /// <summary>
        /// Returns true only when AddCollectionToDesktop yields a collection, which is built on
        /// mwinp's own desktop. A null mwinp is logged and gives false.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            if (mwinp == null)
            	{ Log.Error("No mwinp"); return false; }
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            	return false;
            return true;
        }


        /// <summary>
        /// Creates the "Controllers" collection on a desktop and fills it with the main window. On
        /// success the collection is stored in _collection and returned; every failure path returns
        /// null and leaves _collection null.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared up front so a failed call never leaves a previous collection in place.
            _collection = null;
            if (mwinp == null)
            	{ Log.Error("No mwinp"); return null; }
            
            Desktop d;
            // A desktop passed in by the caller wins; only when it is null does the code fall back
            // to mwinp's default desktop, and a missing default desktop is an error.
            if (desktop != null)
                d = desktop;
            else
            {
                d = mwinp.GetDesktop();
                if (d == null) 
                	{ Log.Error("Could not get default desktop"); return null; }
            }
            
            Collection collection = d.AddCollection("Controllers");
            if (collection != null)
            {
                bool success = false;
                // The collection first takes mwinp's current screen layout.
                // AddMainWinWindowToCollectionNormal later sets it to Desktop.
                collection.SetScreenLayout(mwinp.GetScreenLayout());

                // Both branches build the same window. The Desktop layout takes this branch, and
                // any other layout falls through to the !success branch below, so every layout
                // gets the normal window.
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.Desktop)
                    { AddMainWinWindowToCollectionNormal(collection);   success = true; }                
                
				// Fallback for every layout other than Desktop. The window's return value is not
				// checked, so the collection is still stored and returned even if adding the
				// window failed.
				if (!success)
                    { AddMainWinWindowToCollectionNormal(collection);   success = true; }            
            }
            else
            	{ Log.Error("Could not create collection 'Controllers'"); return null; }

            _collection = collection;
            return collection;
        }
        
        
        /// <summary>
        /// Picks the button set for a layout, with the same Desktop-or-fallback pattern as
        /// AddCollectionToDesktop. It returns false only for a null window; otherwise it returns
        /// true whatever AddMainWinWindowButtonsToWindowNormal reports.
        /// </summary>
        public bool      AddMainWinWindowButtonsToWindowForLayout(Engine.Program.Layout layout, Window w)
        {
            if (w == null)
            	{ Log.ErrorDoesNotExist(null); return false; }

            bool success = false;

            if (layout == Engine.Program.Layout.Desktop)
                { AddMainWinWindowButtonsToWindowNormal(w);   success = true; }

            if (!success)
                { AddMainWinWindowButtonsToWindowNormal(w);   success = true; }            

            return success;
        }


        /// <summary>
        /// Adds the full-size main window to collection c and fills it with the settings widgets.
        /// It returns the window, or null if the collection refused it; the result is also kept in
        /// _mainWinWindow.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Reset first so that a failed AddWindow leaves no stale window reference.
            _mainWinWindow = null;

            // Window at (0,0) sized 640x480, fixed in place, with no title bar and no hide or
            // extra buttons. The null hide and extra texbut ids and strings go with those disabled
            // buttons.
            var windowCreateInfo = new Window.CreateInfo
            { Type = Window.WindowType.Normal, X = 0, Y = 0, W = 640, H = 480, Moveable = 
            Window.MoveableType.NotMoveable, HasHideButton = false, HasExtraButton = false, 
            HasTitleBar = false, TitleTexbutId = "MWIN_TEXBUT_NONE", HideTexbutId = null, 
            ExtraTexbutId = null, BackTexbutId = "MWIN_TEXBUT_NONE", TitleFontId = 
            "MWIN_FONT_DEFAULT", TitleStr = null, HideButtonStr = null, ExtraButtonStr = null, 
            TitleLangToken = null, HideButtonLangToken = null, ExtraButtonLangToken = null };
            
            // The layout is forced to Desktop here, which overrides the layout that
            // AddCollectionToDesktop copied from the MWin just before.
            c.SetScreenLayout(Engine.Program.Layout.Desktop);
            _mainWinWindow = c.AddWindow("MainWin", in windowCreateInfo);
            if (_mainWinWindow == null)
            	{ Log.Error("Could not add window"); return null; }
            
            // The title text is styled even though HasTitleBar is false, so it is in place if a
            // title bar is ever turned on.
            _mainWinWindow.SetTitleTextColour(1, 1, 1, 1);           
            _mainWinWindow.SetTitleTextScale(1, 1); 
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);   
            _mainWinWindow.SetExtraSize(0, 0);
            // A partial failure is only logged; the window is still kept, attached and returned
            // with whatever widgets were created.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            	{ Log.Error("Could not add buttons to window"); }
            
            // Attached last, after all widgets exist, so the window's callbacks reach this
            // controller. This also happens when some buttons failed.
            _mainWinWindow.SetController(this);
            return _mainWinWindow;
        }


        /// <summary>
        /// Creates the background and the label/control pairs in the window's first group. It
        /// returns false if any single widget could not be added.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // Every widget field is cleared before the null-window check. A null window therefore
            // leaves all of them null, and none still points into an earlier window.
            _mainWinBgText = null;
            _mainWinCursorShowTextText = null;
            _mainWinCursorShowChoice = null;
            _mainWinCursorTypeTextText = null;
            _mainWinCursorTypeList = null;
            _mainWinCursorSizeTextText = null;
            _mainWinCursorSizeChoice = null;
            _mainWinCursorAlphaTextText = null;
            _mainWinCursorAlphaHScrollbar = null;
            _mainWinCursorDirTextText = null;
            _mainWinCursorDirChoice = null;
            _mainWinUseControllersTextText = null;
            _mainWinUseControllersChoice = null;
            _mainWinSticksEnabledTextText = null;
            _mainWinSticksEnabledChoice = null;
            _mainWinStickSensitivityTextText = null;
            _mainWinStickSensitivityHScrollbar = null;
            _mainWinRepeatSpeedTextText = null;
            _mainWinRepeatSpeedHScrollbar = null;
            
            if (w == null)
            	{ Log.Error("No window"); return false; }

            // success only ever goes from true to false. A failed widget does not stop the later
            // ones from being created, so the window gets as many widgets as possible.
            bool success = true;
            // The background panel spans x 92.5 to 547.5 and y 90 to 390, which encloses every row
            // below. For example, the last row starts at y 360 and is 22 high, so it ends at 382,
            // inside 390.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 92.500f, 90.000f, 455.000f, 300.000f);
            if (_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinBgText.SetTextScale(1, 1);
                _mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center); 
            }
            else
                success = false;            
            
            // Each row pairs a right-aligned label at x 100, 220 wide and ending at 320, with a
            // centred control at x 325, 210 wide and ending at 535. That leaves a 5-unit gap
            // between label and control.
            _mainWinCursorShowTextText = w.GetFirstGroup().AddButton("CursorShowText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Show Cursor", 100.000f, 100.000f, 220.000f, 22.000f);
            if (_mainWinCursorShowTextText != null)
            {
                _mainWinCursorShowTextText.SetFont("Main");
                _mainWinCursorShowTextText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCursorShowTextText.SetTextScale(1, 1);
                _mainWinCursorShowTextText.SetTextAlign(Engine.Font.TextAlign.Right); 

                // The literal "Show Cursor" is only the text given at creation. The language token
                // is set afterwards for the same label.
                _mainWinCursorShowTextText.SetTextLanguageToken("Controllers_CursorShow");                
            }
            else
                success = false;            
            
            // The first three controls start with the text "Row 1"; the controls further down
            // start empty.
            _mainWinCursorShowChoice = w.GetFirstGroup().AddButton("CursorShow", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Row 1", 325.000f, 100.000f, 210.000f, 22.000f);
            if (_mainWinCursorShowChoice != null)
            {
                _mainWinCursorShowChoice.SetFont("Main");
                _mainWinCursorShowChoice.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCursorShowChoice.SetTextScale(1, 1);
                _mainWinCursorShowChoice.SetTextAlign(Engine.Font.TextAlign.Center); 
            }
            else
                success = false;            
            
            // Rows are 30 apart: 100, 130, 160, 190 and 220 for the cursor settings.
            _mainWinCursorTypeTextText = w.GetFirstGroup().AddButton("CursorTypeText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Cursor Type", 100.000f, 130.000f, 220.000f, 22.000f);
            if (_mainWinCursorTypeTextText != null)
            {
                _mainWinCursorTypeTextText.SetFont("Main");
                _mainWinCursorTypeTextText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCursorTypeTextText.SetTextScale(1, 1);
                _mainWinCursorTypeTextText.SetTextAlign(Engine.Font.TextAlign.Right); 

                _mainWinCursorTypeTextText.SetTextLanguageToken("Startup_CursorType");                
            }
            else
                success = false;            
            
            // This control is a List button rather than a Choice, unlike the other button-type
            // controls in this window.
            _mainWinCursorTypeList = w.GetFirstGroup().AddButton("CursorType", Button.ButtonType.List, "MWIN_TEXBUT_DEFAULT", "Row 1", 325.000f, 130.000f, 210.000f, 22.000f);
            if (_mainWinCursorTypeList != null)
            {
                _mainWinCursorTypeList.SetFont("Main");
                _mainWinCursorTypeList.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCursorTypeList.SetTextScale(1, 1);
                _mainWinCursorTypeList.SetTextAlign(Engine.Font.TextAlign.Center); 
            }
            else
                success = false;            
            
            _mainWinCursorSizeTextText = w.GetFirstGroup().AddButton("CursorSizeText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Cursor Size", 100.000f, 160.000f, 220.000f, 22.000f);
            if (_mainWinCursorSizeTextText != null)
            {
                _mainWinCursorSizeTextText.SetFont("Main");
                _mainWinCursorSizeTextText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCursorSizeTextText.SetTextScale(1, 1);
                _mainWinCursorSizeTextText.SetTextAlign(Engine.Font.TextAlign.Right); 

                _mainWinCursorSizeTextText.SetTextLanguageToken("Controllers_CursorSize");                
            }
            else
                success = false;            
            
            _mainWinCursorSizeChoice = w.GetFirstGroup().AddButton("CursorSize", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Row 1", 325.000f, 160.000f, 210.000f, 22.000f);
            if (_mainWinCursorSizeChoice != null)
            {
                _mainWinCursorSizeChoice.SetFont("Main");
                _mainWinCursorSizeChoice.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCursorSizeChoice.SetTextScale(1, 1);
                _mainWinCursorSizeChoice.SetTextAlign(Engine.Font.TextAlign.Center); 
            }
            else
                success = false;            
            
            _mainWinCursorAlphaTextText = w.GetFirstGroup().AddButton("CursorAlphaText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Cursor Transparency", 100.000f, 190.000f, 220.000f, 22.000f);
            if (_mainWinCursorAlphaTextText != null)
            {
                _mainWinCursorAlphaTextText.SetFont("Main");
                _mainWinCursorAlphaTextText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCursorAlphaTextText.SetTextScale(1, 1);
                _mainWinCursorAlphaTextText.SetTextAlign(Engine.Font.TextAlign.Right); 

                _mainWinCursorAlphaTextText.SetTextLanguageToken("Controllers_CursorAlpha");                
            }
            else
                success = false;            
            
            // The transparency setting is a horizontal scrollbar created with empty text. It gets
            // the same font and centred styling as the buttons.
            _mainWinCursorAlphaHScrollbar = w.GetFirstGroup().AddHorzScrollbar("CursorAlpha", "MWIN_TEXBUT_DEFAULT", "", 325.000f, 190.000f, 210.000f, 22.000f);
            if (_mainWinCursorAlphaHScrollbar != null)
            {
                _mainWinCursorAlphaHScrollbar.SetFont("Main");
                _mainWinCursorAlphaHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCursorAlphaHScrollbar.SetTextScale(1, 1);
                _mainWinCursorAlphaHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center); 
            }
            else
                success = false;            
            
            _mainWinCursorDirTextText = w.GetFirstGroup().AddButton("CursorDirText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Cursor Direction", 100.000f, 220.000f, 220.000f, 22.000f);
            if (_mainWinCursorDirTextText != null)
            {
                _mainWinCursorDirTextText.SetFont("Main");
                _mainWinCursorDirTextText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCursorDirTextText.SetTextScale(1, 1);
                _mainWinCursorDirTextText.SetTextAlign(Engine.Font.TextAlign.Right); 

                _mainWinCursorDirTextText.SetTextLanguageToken("Controllers_CursorDir");                
            }
            else
                success = false;            
            
            _mainWinCursorDirChoice = w.GetFirstGroup().AddButton("CursorDir", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 325.000f, 220.000f, 210.000f, 22.000f);
            if (_mainWinCursorDirChoice != null)
            {
                _mainWinCursorDirChoice.SetFont("Main");
                _mainWinCursorDirChoice.SetTextColour(1, 1, 1, 0.7f);
                _mainWinCursorDirChoice.SetTextScale(1, 1);
                _mainWinCursorDirChoice.SetTextAlign(Engine.Font.TextAlign.Center); 
            }
            else
                success = false;            
            
            // The gap widens to 50 here, from 220 to 270, which separates the cursor rows from the
            // game-pad rows. Those then continue 30 apart at 300, 330 and 360.
            _mainWinUseControllersTextText = w.GetFirstGroup().AddButton("UseControllersText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Enable Game Pad", 100.000f, 270.000f, 220.000f, 22.000f);
            if (_mainWinUseControllersTextText != null)
            {
                _mainWinUseControllersTextText.SetFont("Main");
                _mainWinUseControllersTextText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinUseControllersTextText.SetTextScale(1, 1);
                _mainWinUseControllersTextText.SetTextAlign(Engine.Font.TextAlign.Right); 

                _mainWinUseControllersTextText.SetTextLanguageToken("Controllers_UseControllers");                
            }
            else
                success = false;            
            
            _mainWinUseControllersChoice = w.GetFirstGroup().AddButton("UseControllers", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 325.000f, 270.000f, 210.000f, 22.000f);
            if (_mainWinUseControllersChoice != null)
            {
                _mainWinUseControllersChoice.SetFont("Main");
                _mainWinUseControllersChoice.SetTextColour(1, 1, 1, 0.7f);
                _mainWinUseControllersChoice.SetTextScale(1, 1);
                _mainWinUseControllersChoice.SetTextAlign(Engine.Font.TextAlign.Center); 
            }
            else
                success = false;            
            
            _mainWinSticksEnabledTextText = w.GetFirstGroup().AddButton("SticksEnabledText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Move Cursor with Left Stick", 100.000f, 300.000f, 220.000f, 22.000f);
            if (_mainWinSticksEnabledTextText != null)
            {
                _mainWinSticksEnabledTextText.SetFont("Main");
                _mainWinSticksEnabledTextText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinSticksEnabledTextText.SetTextScale(1, 1);
                _mainWinSticksEnabledTextText.SetTextAlign(Engine.Font.TextAlign.Right); 

                _mainWinSticksEnabledTextText.SetTextLanguageToken("Controllers_SticksEnabled");                
            }
            else
                success = false;            
            
            _mainWinSticksEnabledChoice = w.GetFirstGroup().AddButton("SticksEnabled", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 325.000f, 300.000f, 210.000f, 22.000f);
            if (_mainWinSticksEnabledChoice != null)
            {
                _mainWinSticksEnabledChoice.SetFont("Main");
                _mainWinSticksEnabledChoice.SetTextColour(1, 1, 1, 0.7f);
                _mainWinSticksEnabledChoice.SetTextScale(1, 1);
                _mainWinSticksEnabledChoice.SetTextAlign(Engine.Font.TextAlign.Center); 
            }
            else
                success = false;            
            
            _mainWinStickSensitivityTextText = w.GetFirstGroup().AddButton("StickSensitivityText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Stick Movement Sensitivity", 100.000f, 330.000f, 220.000f, 22.000f);
            if (_mainWinStickSensitivityTextText != null)
            {
                _mainWinStickSensitivityTextText.SetFont("Main");
                _mainWinStickSensitivityTextText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinStickSensitivityTextText.SetTextScale(1, 1);
                _mainWinStickSensitivityTextText.SetTextAlign(Engine.Font.TextAlign.Right); 

                _mainWinStickSensitivityTextText.SetTextLanguageToken("Controllers_StickSensitivity");                
            }
            else
                success = false;            
            
            // Second scrollbar; it sits on the same x and width as every other control so that the
            // column stays aligned.
            _mainWinStickSensitivityHScrollbar = w.GetFirstGroup().AddHorzScrollbar("StickSensitivity", "MWIN_TEXBUT_DEFAULT", "", 325.000f, 330.000f, 210.000f, 22.000f);
            if (_mainWinStickSensitivityHScrollbar != null)
            {
                _mainWinStickSensitivityHScrollbar.SetFont("Main");
                _mainWinStickSensitivityHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinStickSensitivityHScrollbar.SetTextScale(1, 1);
                _mainWinStickSensitivityHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center); 
            }
            else
                success = false;            
            
            _mainWinRepeatSpeedTextText = w.GetFirstGroup().AddButton("RepeatSpeedText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Button Repeat Speed", 100.000f, 360.000f, 220.000f, 22.000f);
            if (_mainWinRepeatSpeedTextText != null)
            {
                _mainWinRepeatSpeedTextText.SetFont("Main");
                _mainWinRepeatSpeedTextText.SetTextColour(1, 1, 1, 0.7f);
                _mainWinRepeatSpeedTextText.SetTextScale(1, 1);
                _mainWinRepeatSpeedTextText.SetTextAlign(Engine.Font.TextAlign.Right); 

                _mainWinRepeatSpeedTextText.SetTextLanguageToken("Controllers_RepeatSpeed");                
            }
            else
                success = false;            
            
            _mainWinRepeatSpeedHScrollbar = w.GetFirstGroup().AddHorzScrollbar("RepeatSpeed", "MWIN_TEXBUT_DEFAULT", "", 325.000f, 360.000f, 210.000f, 22.000f);
            if (_mainWinRepeatSpeedHScrollbar != null)
            {
                _mainWinRepeatSpeedHScrollbar.SetFont("Main");
                _mainWinRepeatSpeedHScrollbar.SetTextColour(1, 1, 1, 0.7f);
                _mainWinRepeatSpeedHScrollbar.SetTextScale(1, 1);
                _mainWinRepeatSpeedHScrollbar.SetTextAlign(Engine.Font.TextAlign.Center); 
            }
            else
                success = false;            
            
            // One combined error is logged, whichever widgets failed. Those that succeeded stay in
            // the window and in their fields.
            if (!success)
            	{ Log.Error("Could not add button(s) to window"); return false; }
    
            return true;
        }
        
            
        /// <summary>
        /// Clears the collection, the window and every widget reference. It leaves _program and the
        /// base's _mwin untouched, and the constructors rely on that when they call it before
        /// binding screens.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinBgText = null;
            _mainWinCursorShowTextText = null;
            _mainWinCursorShowChoice = null;
            _mainWinCursorTypeTextText = null;
            _mainWinCursorTypeList = null;
            _mainWinCursorSizeTextText = null;
            _mainWinCursorSizeChoice = null;
            _mainWinCursorAlphaTextText = null;
            _mainWinCursorAlphaHScrollbar = null;
            _mainWinCursorDirTextText = null;
            _mainWinCursorDirChoice = null;
            _mainWinUseControllersTextText = null;
            _mainWinUseControllersChoice = null;
            _mainWinSticksEnabledTextText = null;
            _mainWinSticksEnabledChoice = null;
            _mainWinStickSensitivityTextText = null;
            _mainWinStickSensitivityHScrollbar = null;
            _mainWinRepeatSpeedTextText = null;
            _mainWinRepeatSpeedHScrollbar = null;
        }


        /// <summary>
        /// Copied from _mwin each time screens are bound. It is null until an MWin is known.
        /// </summary>
        public  Engine.Program      _program;
        /// <summary>
        /// Set only by a successful AddCollectionToDesktop; every failure path leaves it null.
        /// </summary>
        public Collection   _collection;
        /// <summary>
        /// The single window this controller builds; it has the controller attached as its
        /// controller.
        /// </summary>
        public          Window      _mainWinWindow;
        /// <summary>
        /// Background panel behind all the rows; it uses the "Back1" texbut with empty text.
        /// </summary>
        public              Button          _mainWinBgText;
        public              Button          _mainWinCursorShowTextText;
        public              Button          _mainWinCursorShowChoice;
        public              Button          _mainWinCursorTypeTextText;
        public              Button          _mainWinCursorTypeList;
        public              Button          _mainWinCursorSizeTextText;
        public              Button          _mainWinCursorSizeChoice;
        public              Button          _mainWinCursorAlphaTextText;
        /// <summary>
        /// The three HorzScrollbar fields hold the slider-style settings; every other control field
        /// is a Button.
        /// </summary>
        public              HorzScrollbar   _mainWinCursorAlphaHScrollbar;
        public              Button          _mainWinCursorDirTextText;
        public              Button          _mainWinCursorDirChoice;
        public              Button          _mainWinUseControllersTextText;
        public              Button          _mainWinUseControllersChoice;
        public              Button          _mainWinSticksEnabledTextText;
        public              Button          _mainWinSticksEnabledChoice;
        public              Button          _mainWinStickSensitivityTextText;
        public              HorzScrollbar   _mainWinStickSensitivityHScrollbar;
        public              Button          _mainWinRepeatSpeedTextText;
        public              HorzScrollbar   _mainWinRepeatSpeedHScrollbar;
    }   // End of class
}   // End of namespace
