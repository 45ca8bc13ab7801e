/*
 * Builds a fixed "Lights" screen: a desktop collection with one 640 by 480 window whose first
 * group holds a left settings panel and an empty right panel. The left panel stacks a light-system
 * choice, an ambient-level scrollbar, a colour-set choice with a colour picker below it, and three
 * labelled scrollbars for intensity, position and height. The constructors and SetScreensVar bind
 * the controller to a Screens object and its MWin. CreateCollection leads through
 * AddCollectionToDesktop and AddMainWinWindowToCollectionNormal to
 * AddMainWinWindowButtonsToWindowNormal, which fills the public widget fields that RemoveVars
 * clears. The frame callbacks are empty and ButtonsCallback returns false, so nothing in this
 * class reads or changes the widgets after they are built.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
    public class LightsCollectionController : CollectionController
    {
        /// <summary>
        /// Copied from _mwin._program; it stays null when no MWin is known by the end of the
        /// constructor.
        /// </summary>
        public Program _program;
        /// <summary>
        /// Cleared at the start of each AddCollectionToDesktop call and set only when that call
        /// succeeds.
        /// </summary>
        public Collection _collection;
        /// <summary>
        /// The window and widget fields are null until AddMainWinWindowToCollectionNormal and the
        /// button builder fill them, and each stays null if its element could not be created.
        /// </summary>
        public Window _mainWinWindow;
        /// <summary>
        /// Each caption field (…TextText) pairs with the control below or beside it: system choice,
        /// ambient scrollbar, colour-set choice plus picker, and the intensity, Y position and
        /// height scrollbars. RenderBg is the separate right-hand panel.
        /// </summary>
        public Button _mainWinBgText;
        public Button _mainWinSystemTextText;
        public Button _mainWinSystemChoice;
        public Button _mainWinAmbientLevelTextText;
        public HorzScrollbar _mainWinAmbientLevelHScrollbar;
        public Button _mainWinColourSetTextText;
        public Button _mainWinColourSetChoice;
        public ColourPicker _mainWinCustomColourColour;
        public Button _mainWinIntensityTextText;
        public HorzScrollbar _mainWinIntensityHScrollbar;
        public Button _mainWinYPosTextText;
        public HorzScrollbar _mainWinYPosHScrollbar;
        public Button _mainWinHeightTextText;
        public HorzScrollbar _mainWinHeightHScrollbar;
        public Button _mainWinRenderBgText;
        /// <summary>
        /// RemoveVars first nulls all fields, then a non-null screens supplies _mwin and _program
        /// through SetScreensVar. The closing check copies _program from _mwin whenever _mwin is
        /// non-null at that point, including when screens was null.
        /// </summary>
        public LightsCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
        _program = null;
            
            RemoveVars();
            
            if(screens != null)
            {
            SetScreensVar(screens);
            }
            
            if(_mwin != null)
            {
            _program = _mwin._program;
            }
        }
        /// <summary>
        /// Same steps as the other constructor, for callers with only a Screens object. With null
        /// screens, _program stays null unless _mwin is already set.
        /// </summary>
        public LightsCollectionController(Screens screens) : base(screens)
        {
        _program = null;
            
            RemoveVars();
            
            if(screens != null)
            {
            SetScreensVar(screens);
            }
            
            if(_mwin != null)
            {
            _program = _mwin._program;
            }
        }
        /// <summary>
        /// The assertion records the precondition that screens and its MWin are non-null, since
        /// both are dereferenced next. The MWin from screens replaces any earlier _mwin, and
        /// _program follows it.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            Engine.Log.Assert((screens != null && screens.GetMWin() != null), "");
            SetScreens(screens);
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }
        /// <summary>
        /// SetScreensVar runs before registration, so _mwin and _program are set by the time
        /// AddScreen stores this controller under screenId. Its result is returned unchanged.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Engine.Log.Assert((screens != null), "");
            
            SetScreensVar(screens);
            return screens.AddScreen(screenId, this);
        }
        /// <summary>
        /// The starting, tick and render hooks are empty for this screen.
        /// </summary>
        public override void StartingCB(Object extraData)
        {
        }
        public override void TickCB()
        {
        }
        public override void RenderCB(RenderStage renderStage)
        {
        }
        /// <summary>
        /// Returns false for every button and callback info.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }
        /// <summary>
        /// Uses the MWin's own desktop and turns the builder's result into true for a non-null
        /// collection. A null mwinp is logged and returns false.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            if(mwinp == null) {
            Log.Error("No mwinp");
            return false;
            }
            if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null) {
            return false;
            }
            return true;
        }
        /// <summary>
        /// A null desktop falls back to the MWin's default desktop; a null fallback is logged and
        /// returns null. A null from AddCollection("Lights") is also logged and returns null, and
        /// only a created collection is stored in _collection.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            _collection = null;
            if(mwinp == null) {
            Log.Error("No mwinp");
            return null;
            }
            Desktop desktop2;
            if(desktop != null)
            {
            desktop2 = desktop;
            }
            else
            {
            desktop2 = mwinp.GetDesktop();
            if(desktop2 == null) {
            Log.Error("Could not get default desktop");
            return null;
            }
            }
            Collection collection;
            collection = desktop2.AddCollection("Lights");
            if(collection != null)
            {
                {
                bool added;
                added = false;
                // This layout is later replaced by Desktop inside
                // AddMainWinWindowToCollectionNormal.
                collection.SetScreenLayout(mwinp.GetScreenLayout());
                // Both branches call the same Normal builder, and added lets the second run only
                // for a non-Normal layout, so one window is built whatever the layout. The window
                // builder's return value is not checked, so the collection is kept even if the
                // window was not added.
                if(mwinp.GetScreenLayout() == Program.Layout.Normal)
                {
                    {
                    {
                    AddMainWinWindowToCollectionNormal(collection);
                    added = true;
                    }
                    }
                }
                if(!added)
                {
                    {
                    {
                    AddMainWinWindowToCollectionNormal(collection);
                    added = true;
                    }
                    }
                }

                }
            }
            else {
            Log.Error("Could not create collection 'Lights'");
            return null;
            }
            
            _collection = collection;
            return collection;
        }
        /// <summary>
        /// A null window is the only false result. Any other call runs the Normal button builder
        /// and returns true regardless of what that builder reports.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if(w == null)
            {
            Log.ErrorDoesNotExist();
            return false;
            }
            bool added;
            added = false;
            if(layout == Program.Layout.Normal)
            {
                {
                {
                AddMainWinWindowButtonsToWindowNormal(w);
                added = true;
                }
                }
            }
            if(!added)
            {
                {
                {
                AddMainWinWindowButtonsToWindowNormal(w);
                added = true;
                }
                }
            }

            return added;
        }
        /// <summary>
        /// Creates a fixed 640 by 480 "MainWin" window at 0,0 with no title bar, no hide or extra
        /// button and no movement. A null window is logged and returned as null. A failed button
        /// build is logged, but the window still receives this controller and is returned.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            _mainWinWindow = null;
            Window.CreateInfo wci = new Window.CreateInfo();
            wci.Type = Window.WindowType.Normal;
            wci.X = 0;
            wci.Y = 0;
            wci.W = 640;
            wci.H = 480;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;
            // Replaces the layout that AddCollectionToDesktop set on this collection.
            c.SetScreenLayout(Program.Layout.Desktop);
            _mainWinWindow = c.AddWindow("MainWin", wci);

            if(_mainWinWindow == null)
            {
            Log.Error("Could not add window");
            return null;
            }
            _mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);
            if(!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
            Log.Error("Could not add buttons to window");
            }
            // Attached after the widget build, whether or not every widget was created.
            _mainWinWindow.SetController(this);
            return _mainWinWindow;
        }
        /// <summary>
        /// Nulls every widget field before building, so a failed rebuild leaves no stale
        /// references. Each element goes into the window's first group and, if non-null, gets the
        /// "Main" font, white text at alpha 0.7, and a scale and alignment. A null element clears
        /// added, but the following elements are still created.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            _mainWinBgText = null;
            _mainWinSystemTextText = null;
            _mainWinSystemChoice = null;
            _mainWinAmbientLevelTextText = null;
            _mainWinAmbientLevelHScrollbar = null;
            _mainWinColourSetTextText = null;
            _mainWinColourSetChoice = null;
            _mainWinCustomColourColour = null;
            _mainWinIntensityTextText = null;
            _mainWinIntensityHScrollbar = null;
            _mainWinYPosTextText = null;
            _mainWinYPosHScrollbar = null;
            _mainWinHeightTextText = null;
            _mainWinHeightHScrollbar = null;
            _mainWinRenderBgText = null;
            if(w == null)
            {
            Log.Error("No window");
            return false;
            }
            bool added;
            added = true;
            {
            // Reading the last four numbers as x, y, width and height, the left panel spans x 20
            // to 310 and y 105 to 375. Every caption and control that follows sits inside that
            // span.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 20, 105, 290, 270);
            {
                {
                {
                if (_mainWinBgText != null)
                {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1, 1, 1, 0.7F);
                _mainWinBgText.SetTextScale(1, 1);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
                }
                else added = false;
                }
                }
            }
            }
            {
            // The caption, x 55 with width 219, is centred at 164.5. The choice below it, 30 with
            // width 270, is centred at 165, matching the panel centre 20 + 290 / 2 = 165. The
            // caption starts at the panel's top edge, y 105.
            _mainWinSystemTextText = w.GetFirstGroup().AddButton("SystemText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Light System", 55, 105, 219, 18);
            {
                {
                {
                if (_mainWinSystemTextText != null)
                {
                _mainWinSystemTextText.SetFont("Main");
                _mainWinSystemTextText.SetTextColour(1, 1, 1, 0.7F);
                _mainWinSystemTextText.SetTextScale(1, 1);
                _mainWinSystemTextText.SetTextAlign(Font.TextAlign.Center);
                _mainWinSystemTextText.SetTextLanguageToken("Lights_SystemText");
                }
                else added = false;
                }
                }
            }
            }
            {
            // Choice controls start with a single space as text, and nothing in this class adds
            // options to them.
            _mainWinSystemChoice = w.GetFirstGroup().AddButton("System", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 30, 125, 270, 21);
            {
                {
                {
                if (_mainWinSystemChoice != null)
                {
                _mainWinSystemChoice.SetFont("Main");
                _mainWinSystemChoice.SetTextColour(1, 1, 1, 0.7F);
                _mainWinSystemChoice.SetTextScale(1, 1);
                _mainWinSystemChoice.SetTextAlign(Font.TextAlign.Center);
                }
                else added = false;
                }
                }
            }
            }
            {
            // Captions sit just above their controls: ambient caption at y 150 and scrollbar at
            // 165; colour caption at 188 and choice at 207.
            _mainWinAmbientLevelTextText = w.GetFirstGroup().AddButton("AmbientLevelText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Ambient Light Level", 55, 150, 219, 18);
            {
                {
                {
                if (_mainWinAmbientLevelTextText != null)
                {
                _mainWinAmbientLevelTextText.SetFont("Main");
                _mainWinAmbientLevelTextText.SetTextColour(1, 1, 1, 0.7F);
                _mainWinAmbientLevelTextText.SetTextScale(1, 1);
                _mainWinAmbientLevelTextText.SetTextAlign(Font.TextAlign.Center);
                _mainWinAmbientLevelTextText.SetTextLanguageToken("Lights_AmbientLevelText");
                }
                else added = false;
                }
                }
            }
            }
            {
            // Only text and layout are set on scrollbars here; no range or value is given in this
            // class.
            _mainWinAmbientLevelHScrollbar = w.GetFirstGroup().AddHorzScrollbar("AmbientLevel", "MWIN_TEXBUT_DEFAULT", " ", 30, 165, 270, 21);
            {
                {
                {
                if (_mainWinAmbientLevelHScrollbar != null)
                {
                _mainWinAmbientLevelHScrollbar.SetFont("Main");
                _mainWinAmbientLevelHScrollbar.SetTextColour(1, 1, 1, 0.7F);
                _mainWinAmbientLevelHScrollbar.SetTextScale(1, 1);
                _mainWinAmbientLevelHScrollbar.SetTextAlign(Font.TextAlign.Center);
                }
                else added = false;
                }
                }
            }
            }
            {
            _mainWinColourSetTextText = w.GetFirstGroup().AddButton("ColourSetText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Light Colour", 55, 188, 219, 18);
            {
                {
                {
                if (_mainWinColourSetTextText != null)
                {
                _mainWinColourSetTextText.SetFont("Main");
                _mainWinColourSetTextText.SetTextColour(1, 1, 1, 0.7F);
                _mainWinColourSetTextText.SetTextScale(1, 1);
                _mainWinColourSetTextText.SetTextAlign(Font.TextAlign.Center);
                _mainWinColourSetTextText.SetTextLanguageToken("Lights_ColourSetText");
                }
                else added = false;
                }
                }
            }
            }
            {
            _mainWinColourSetChoice = w.GetFirstGroup().AddButton("ColourSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", " ", 30, 207, 270, 21);
            {
                {
                {
                if (_mainWinColourSetChoice != null)
                {
                _mainWinColourSetChoice.SetFont("Main");
                _mainWinColourSetChoice.SetTextColour(1, 1, 1, 0.7F);
                _mainWinColourSetChoice.SetTextScale(1, 1);
                _mainWinColourSetChoice.SetTextAlign(Font.TextAlign.Center);
                }
                else added = false;
                }
                }
            }
            }
            {
            // The picker spans y 230.37 to 283.37, about 12 units above the intensity row at 295,
            // and shares the 30 to 300 x span of the choices.
            _mainWinCustomColourColour = w.GetFirstGroup().AddColourPicker("CustomColour", "MWIN_TEXBUT_NONE", " ", 30, 230.37f, 270, 53);
            {
                {
                {
                if (_mainWinCustomColourColour != null)
                {
                _mainWinCustomColourColour.SetFont("Main");
                _mainWinCustomColourColour.SetTextColour(1, 1, 1, 0.7F);
                _mainWinCustomColourColour.SetTextScale(1, 1);
                _mainWinCustomColourColour.SetTextAlign(Font.TextAlign.Center);
                }
                else added = false;
                }
                }
            }
            }
            {
            // The last three rows pair a right-aligned caption (x 30, width 65, ending at 95) with
            // a scrollbar from x 100 to 300, so each label ends 5 units before its bar. The rows
            // are 25 apart, at y 295, 320 and 345.
            _mainWinIntensityTextText = w.GetFirstGroup().AddButton("IntensityText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Intensity", 30, 295, 65, 21);
            {
                {
                {
                if (_mainWinIntensityTextText != null)
                {
                _mainWinIntensityTextText.SetFont("Main");
                _mainWinIntensityTextText.SetTextColour(1, 1, 1, 0.7F);
                _mainWinIntensityTextText.SetTextScale(1, 1);
                _mainWinIntensityTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinIntensityTextText.SetTextLanguageToken("Lights_Intensity");
                }
                else added = false;
                }
                }
            }
            }
            {
            _mainWinIntensityHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Intensity", "MWIN_TEXBUT_DEFAULT", " ", 100, 295, 200, 21);
            {
                {
                {
                if (_mainWinIntensityHScrollbar != null)
                {
                _mainWinIntensityHScrollbar.SetFont("Main");
                _mainWinIntensityHScrollbar.SetTextColour(1, 1, 1, 0.7F);
                _mainWinIntensityHScrollbar.SetTextScale(1, 1);
                _mainWinIntensityHScrollbar.SetTextAlign(Font.TextAlign.Center);
                }
                else added = false;
                }
                }
            }
            }
            {
            // The caption reads "Position" and uses the token Lights_PosSetText, while the field
            // and its scrollbar are named YPos.
            _mainWinYPosTextText = w.GetFirstGroup().AddButton("YPosText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Position", 30, 320, 65, 21);
            {
                {
                {
                if (_mainWinYPosTextText != null)
                {
                _mainWinYPosTextText.SetFont("Main");
                _mainWinYPosTextText.SetTextColour(1, 1, 1, 0.7F);
                _mainWinYPosTextText.SetTextScale(1, 1);
                _mainWinYPosTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinYPosTextText.SetTextLanguageToken("Lights_PosSetText");
                }
                else added = false;
                }
                }
            }
            }
            {
            _mainWinYPosHScrollbar = w.GetFirstGroup().AddHorzScrollbar("YPos", "MWIN_TEXBUT_DEFAULT", " ", 100, 320, 200, 21);
            {
                {
                {
                if (_mainWinYPosHScrollbar != null)
                {
                _mainWinYPosHScrollbar.SetFont("Main");
                _mainWinYPosHScrollbar.SetTextColour(1, 1, 1, 0.7F);
                _mainWinYPosHScrollbar.SetTextScale(1, 1);
                _mainWinYPosHScrollbar.SetTextAlign(Font.TextAlign.Center);
                }
                else added = false;
                }
                }
            }
            }
            {
            _mainWinHeightTextText = w.GetFirstGroup().AddButton("HeightText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Height", 30, 345, 65, 21);
            {
                {
                {
                if (_mainWinHeightTextText != null)
                {
                _mainWinHeightTextText.SetFont("Main");
                _mainWinHeightTextText.SetTextColour(1, 1, 1, 0.7F);
                _mainWinHeightTextText.SetTextScale(1, 1);
                _mainWinHeightTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinHeightTextText.SetTextLanguageToken("Lights_HeightText");
                }
                else added = false;
                }
                }
            }
            }
            {
            // The height bar ends at y 345 + 21 = 366, inside the panel's bottom edge at 375.
            _mainWinHeightHScrollbar = w.GetFirstGroup().AddHorzScrollbar("Height", "MWIN_TEXBUT_DEFAULT", " ", 100, 345, 200, 21);
            {
                {
                {
                if (_mainWinHeightHScrollbar != null)
                {
                _mainWinHeightHScrollbar.SetFont("Main");
                _mainWinHeightHScrollbar.SetTextColour(1, 1, 1, 0.7F);
                _mainWinHeightHScrollbar.SetTextScale(1, 1);
                _mainWinHeightHScrollbar.SetTextAlign(Font.TextAlign.Center);
                }
                else added = false;
                }
                }
            }
            }
            {
            // The right panel is added last and spans x 330 to 620 and y 105 to 375, the same size
            // as the left one. This leaves 20 units to each window edge (20 on the left, 640 − 620
            // on the right). It has empty text, and no controls are placed on it here.
            _mainWinRenderBgText = w.GetFirstGroup().AddButton("RenderBg", Button.ButtonType.Text, "Back3", "", 330, 105, 290, 270);
            {
                {
                {
                if (_mainWinRenderBgText != null)
                {
                _mainWinRenderBgText.SetFont("Main");
                _mainWinRenderBgText.SetTextColour(1, 1, 1, 0.7F);
                _mainWinRenderBgText.SetTextScale(1, 1);
                _mainWinRenderBgText.SetTextAlign(Font.TextAlign.Center);
                }
                else added = false;
                }
                }
            }
            }
            // Reached when any element above was null. One error is logged for the whole set and
            // false is returned, while the created elements stay in the window and in their
            // fields.
            if(!added)
            {
            Log.Error("Could not add button(s) to window");
            return false;
            }
            return added;
        }
        /// <summary>
        /// Nulls the collection, the window and all fifteen widget references. The constructors
        /// call it first, so every field starts null.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinBgText = null;
            _mainWinSystemTextText = null;
            _mainWinSystemChoice = null;
            _mainWinAmbientLevelTextText = null;
            _mainWinAmbientLevelHScrollbar = null;
            _mainWinColourSetTextText = null;
            _mainWinColourSetChoice = null;
            _mainWinCustomColourColour = null;
            _mainWinIntensityTextText = null;
            _mainWinIntensityHScrollbar = null;
            _mainWinYPosTextText = null;
            _mainWinYPosHScrollbar = null;
            _mainWinHeightTextText = null;
            _mainWinHeightHScrollbar = null;
            _mainWinRenderBgText = null;
        }
    }
}
