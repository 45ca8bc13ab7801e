/*
 * Builds a fixed "Keys" screen: a desktop collection holding one 640 by 480 window. The window's
 * first group gets a background panel, a note line, a black text backdrop, a "Mappings" tab panel
 * and a "Mouse Controls" push button. The constructors and SetScreensVar tie the controller to a
 * Screens object and copy the program reference from its MWin, and AddToScreens registers it under
 * a screen id. CreateCollection leads through AddCollectionToDesktop and
 * AddMainWinWindowToCollectionNormal to AddMainWinWindowButtonsToWindowNormal, which fills the
 * public widget fields that RemoveVars clears. The frame callbacks are empty and ButtonsCallback
 * returns false for every button.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
    public class KeysCollectionController : CollectionController
    {
        /// <summary>
        /// Copied from _mwin._program; it stays null when no MWin is known by the end of the
        /// constructor.
        /// </summary>
        public Program _program;
        /// <summary>
        /// Cleared at the start of each AddCollectionToDesktop call and set only at its successful
        /// end, so a failed call leaves it null.
        /// </summary>
        public Collection _collection;
        /// <summary>
        /// The window and the widget fields below are filled by the builders. Each is null until
        /// its builder runs, or if creating that element failed.
        /// </summary>
        public Window _mainWinWindow;
        public Button _mainWinBgText;
        public Button _mainWinNoteText;
        public Button _mainWinTextBgText;
        public TabPanel _mainWinMappingsTabPanel;
        public Button _mainWinMouseControlsButton;
        /// <summary>
        /// Order matters here. RemoveVars first nulls every widget field, then a non-null screens
        /// supplies _mwin and _program. The last check copies _program from whatever _mwin holds at
        /// that point, which covers a null screens with an _mwin already set.
        /// </summary>
        public KeysCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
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
        /// Same sequence as the other constructor, for callers holding only a Screens object. With
        /// null screens, _program stays null unless _mwin is already non-null.
        /// </summary>
        public KeysCollectionController(Screens screens) : base(screens)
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
        /// The assertion states the precondition that screens and its MWin are non-null, because
        /// the lines after it dereference both. The MWin read from screens replaces any _mwin set
        /// earlier.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            Engine.Log.Assert((screens != null && screens.GetMWin() != null), "");
            SetScreens(screens);
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }
        /// <summary>
        /// Binds the controller to screens first, so _mwin and _program are set, then returns
        /// AddScreen's result for registering this controller under screenId.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Engine.Log.Assert((screens != null), "");
            
            SetScreensVar(screens);
            return screens.AddScreen(screenId, this);
        }
        /// <summary>
        /// The starting, tick and render hooks do nothing for this screen.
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
        /// Returns false whatever the button and callback info.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }
        /// <summary>
        /// Passes the MWin's own desktop and reduces the result to true for a non-null collection.
        /// A null mwinp is logged and fails.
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
        /// A null desktop falls back to the MWin's default desktop; if that is also null, the call
        /// logs and returns null. On success the collection is stored in _collection and returned.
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
            collection = desktop2.AddCollection("Keys");
            if(collection != null)
            {
                {
                bool added;
                added = false;
                // The collection first takes the MWin's layout, but
                // AddMainWinWindowToCollectionNormal later sets it to Desktop.
                collection.SetScreenLayout(mwinp.GetScreenLayout());
                // Both branches call the same Normal builder, and the added flag lets the second
                // run only when the layout is not Normal, so exactly one window is built for any
                // layout. That builder's return value is not checked, so the collection is stored
                // and returned whether or not the window was added.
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
            Log.Error("Could not create collection 'Keys'");
            return null;
            }
            
            _collection = collection;
            return collection;
        }
        /// <summary>
        /// Returns false only for a null window. Otherwise it runs the Normal button builder for
        /// any layout and returns true, without looking at that builder's result.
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
        /// Creates a window named "MainWin": 640 by 480 at 0,0, not moveable, and with no title
        /// bar, hide button or extra button. A null result from AddWindow is logged and returned. A
        /// failure to add buttons is only logged, and the window still gets this controller and is
        /// returned.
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
            // This replaces the layout that AddCollectionToDesktop set on the same collection.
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
            _mainWinWindow.SetController(this);
            return _mainWinWindow;
        }
        /// <summary>
        /// Nulls every widget field first, so no reference from an earlier build survives a failed
        /// one. Each element goes into the window's first group and, when non-null, gets the "Main"
        /// font, white text at alpha 0.7, and a scale and alignment. A null element sets added to
        /// false, but the remaining elements are still tried.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            _mainWinBgText = null;
            _mainWinNoteText = null;
            _mainWinTextBgText = null;
            _mainWinMappingsTabPanel = null;
            _mainWinMouseControlsButton = null;
            if(w == null)
            {
            Log.Error("No window");
            return false;
            }
            bool added;
            added = true;
            {
            // Reading the last four numbers as x, y, width and height, the background spans x 90.5
            // to 549.5 and y 87 to 387. The note, the black backdrop (x 96 to 544, y 110 to 382)
            // and the tab panel all sit inside it.
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 90.5f, 87, 459, 300);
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
            // The literal text is given at creation, and the Keys_Note language token is also set
            // on the element.
            _mainWinNoteText = w.GetFirstGroup().AddButton("Note", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "The following keys can be used while playing a game:", 95.5f, 93, 449, 16);
            {
                {
                {
                if (_mainWinNoteText != null)
                {
                _mainWinNoteText.SetFont("Main");
                _mainWinNoteText.SetTextColour(1, 1, 1, 0.7F);
                _mainWinNoteText.SetTextScale(1, 1);
                _mainWinNoteText.SetTextAlign(Font.TextAlign.Center);
                _mainWinNoteText.SetTextLanguageToken("Keys_Note");
                }
                else added = false;
                }
                }
            }
            }
            {
            _mainWinTextBgText = w.GetFirstGroup().AddButton("TextBg", Button.ButtonType.Text, "Black", "", 96, 110, 448, 272);
            {
                {
                {
                if (_mainWinTextBgText != null)
                {
                _mainWinTextBgText.SetFont("Main");
                _mainWinTextBgText.SetTextColour(1, 1, 1, 0.7F);
                _mainWinTextBgText.SetTextScale(1, 1);
                _mainWinTextBgText.SetTextAlign(Font.TextAlign.Center);
                }
                else added = false;
                }
                }
            }
            }
            {
            // The tab panel's right edge, 108.49 + 423.03 = 531.52, lines up with the Mouse
            // Controls button's right edge, 396.24 + 135.27 = 531.51.
            _mainWinMappingsTabPanel = w.GetFirstGroup().AddTabPanel("Mappings", "MWIN_TEXBUT_DEFAULT", 108.49f, 117.64f, 423.03f, 227.66f);
            {
                {
                {
                if (_mainWinMappingsTabPanel != null)
                {
                _mainWinMappingsTabPanel.SetFont("Main");
                _mainWinMappingsTabPanel.SetTextColour(1, 1, 1, 0.7F);
                _mainWinMappingsTabPanel.SetTextScale(1, 1);
                _mainWinMappingsTabPanel.SetTextAlign(Font.TextAlign.Left);
                }
                else added = false;
                }
                }
            }
            }
            {
            // Unlike the text elements, this button asks for the standard height, uses a 0.9 text
            // scale and sets its own colour with alpha 0.907.
            _mainWinMouseControlsButton = w.GetFirstGroup().AddButton("MouseControls", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Mouse Controls", 396.24f, 354.49f, 135.27f, 20);
            {
                {
                {
                if (_mainWinMouseControlsButton != null)
                {
                _mainWinMouseControlsButton.UseStandardHeight(true);
                _mainWinMouseControlsButton.SetFont("Main");
                _mainWinMouseControlsButton.SetTextColour(1, 1, 1, 0.7F);
                _mainWinMouseControlsButton.SetTextScale(0.9F, 0.9F);
                _mainWinMouseControlsButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinMouseControlsButton.SetTextLanguageToken("Keys_ExtraMouseControls");
                _mainWinMouseControlsButton.SetColour(1, 1, 1, 0.907F);
                }
                else added = false;
                }
                }
            }
            }
            // Any null element leads here. One error covers the whole set and the method returns
            // false, while the elements that were created stay in the window and in their fields.
            if(!added)
            {
            Log.Error("Could not add button(s) to window");
            return false;
            }
            return added;
        }
        /// <summary>
        /// Nulls the collection, the window and every widget reference. Both constructors call it
        /// first, so all fields start null.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinBgText = null;
            _mainWinNoteText = null;
            _mainWinTextBgText = null;
            _mainWinMappingsTabPanel = null;
            _mainWinMouseControlsButton = null;
        }
    }
}
