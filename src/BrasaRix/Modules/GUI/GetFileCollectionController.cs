/*
 * Builds the full-screen file chooser: a 640x480 window inside a collection named GetFile, holding
 * a frame, a title, drives and files panels, directory and preview texts, and OK and Cancel
 * buttons. CreateCollection or AddCollectionToDesktop creates the collection.
 * AddGetFileWindowToCollectionNormal adds the window and registers this controller on it, and
 * AddGetFileWindowButtonsToWindowNormal fills the window and keeps each widget in a public field.
 * The per-frame callbacks are empty and ButtonsCallback returns false for every button, so this
 * class acts on no input. RemoveVars clears every stored reference, and both constructors call it
 * before binding to the screens.
 */
using System;

using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
    /// <summary>
    /// Keeps references to the widgets it creates so other code can fill the panels and texts. Each
    /// reference stays null until the matching Add call succeeds.
    /// </summary>
    public class GetFileCollectionController : CollectionController
    {
        /// <summary>
        /// Taken from the MWin's program, either in a constructor or in SetScreensVar. It stays
        /// null until a MWin is known.
        /// </summary>
        public Program _program;

        /// <summary>
        /// Set only by AddCollectionToDesktop, and only when the GetFile collection was created.
        /// </summary>
        public Collection _collection;

        public Window _getFileWindow;
        public FrameButton _getFileFrame1Frame;
        public Button _getFileTitleText;
        public Button _getFileDrivesPanel;
        public Button _getFileFilesPanel;
        public Button _getFileOkButton;
        public Button _getFileDirText;
        public Button _getFilePreviewText;
        public Button _getFileCancelButton;

        /// <summary>
        /// RemoveVars runs first so every widget field starts null. When screens are given,
        /// SetScreensVar takes the MWin and program from them. Otherwise the program is picked up
        /// only if _mwin is already non-null at that point.
        /// </summary>
        public GetFileCollectionController(MWin mwin, Engine.GUI.Screens screens) :
        base(mwin, screens)
        {
            _program = null;
            RemoveVars();
            if (screens != null) {
                SetScreensVar(screens);
            }
            if (_mwin != null) {
                _program = _mwin._program;
            }
        }
        /// <summary>
        /// Same steps as the other constructor but with no MWin argument. _program therefore stays
        /// null unless screens are given or _mwin is already set.
        /// </summary>
        public GetFileCollectionController(Engine.GUI.Screens screens) :
        base(screens)
        {
            _program = null;
            RemoveVars();
            if (screens != null) {
                SetScreensVar(screens);
            }
            if (_mwin != null) {
                _program = _mwin._program;
            }
        }

        /// <summary>
        /// Asserts that the screens have a MWin, then binds to them. It refreshes both _mwin and
        /// _program from the screens, overwriting anything a constructor set.
        /// </summary>
        public void SetScreensVar(Engine.GUI.Screens screens)
        {
            Log.Assert(screens != null && screens.GetMWin() != null);
            SetScreens(screens);
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        /// <summary>
        /// Binds to the screens first, so _mwin and _program are set before the screen is
        /// registered under screenId. Returns the result of AddScreen.
        /// </summary>
        public bool AddToScreens(Engine.GUI.Screens screens, Engine.FourCharId screenId)
        {
            Log.Assert(screens != null);
            SetScreensVar(screens);
            return screens.AddScreen(screenId, this);
        }

        public override void StartingCB(object extraData)
        {
        }

        public override void TickCB()
        {
        }

        public override void RenderCB(RenderStage renderStage)
        {
        }

        /// <summary>
        /// Returns false for every button and callback info, so this controller handles no button
        /// event itself.
        /// </summary>
        public override bool ButtonsCallback(Engine.GUI.Button b, Button.CallbackInfo ci)
        {
            return false;
        }

        /// <summary>
        /// Uses the MWin's default desktop. Succeeds whenever the GetFile collection was created,
        /// whether or not its window and buttons were added.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            if (mwinp == null) {
                Log.Error("No mwinp");
                return false;
            }
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears _collection first, so it is null after any failure. A null desktop falls back to
        /// the MWin's default desktop.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            _collection = null;
            if (mwinp == null) {
                Log.Error("No mwinp");
                return null;
            }
            Desktop dt;
            //
            if (desktop != null) {
                dt = desktop;
            } else {
                dt = mwinp.GetDesktop();
                if (dt == null) {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }
            //
            Collection c = dt.AddCollection("GetFile");
            if (c != null) {
                bool layoutOk = false;
                // Every layout, Normal or any other, ends up with the same Normal window, because
                // the second branch catches whatever the first did not handle.
                c.SetScreenLayout(mwinp.GetScreenLayout());
                if (mwinp.GetScreenLayout() == Program.Layout.Normal) {
                    AddGetFileWindowToCollectionNormal(c);
                    layoutOk = true;
                }
                if (!layoutOk) {
                    AddGetFileWindowToCollectionNormal(c);
                    layoutOk = true;
                }
            } else {
                Log.Error("Could not create collection 'GetFile'");
                return null;
            }
            // The window's result is not checked here, so the collection is stored and returned
            // even when adding the window failed.
            _collection = c;
            return c;
        }

        /// <summary>
        /// Returns true for any non-null window, because the result of adding the buttons is not
        /// checked. Every layout gets the Normal arrangement.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if (w == null) {
                Log.ErrorDoesNotExist();
                return false;
            }
            bool layoutOk = false;
            if (layout == Program.Layout.Normal) {
                AddGetFileWindowButtonsToWindowNormal(w);
                layoutOk = true;
            }
            if (!layoutOk) {
                AddGetFileWindowButtonsToWindowNormal(w);
                layoutOk = true;
            }
            return layoutOk;
        }

        /// <summary>
        /// Creates a fixed 640x480 window at the origin. It cannot be moved and has no title bar,
        /// no hide or extra button, and no background texture.
        /// </summary>
        public Window AddGetFileWindowToCollectionNormal(Collection c)
        {
            _getFileWindow = null;
            Window.CreateInfo createInfo = new Window.CreateInfo() {
                Type = Window.WindowType.Normal,
                X = 0f,
                Y = 0f,
                W = 640f,
                H = 480f,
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
                ExtraButtonLangToken = null
            };
            // Sets the collection's layout to Desktop before the window is added, replacing the
            // layout AddCollectionToDesktop copied from the MWin.
            c.SetScreenLayout(Program.Layout.Desktop);
            _getFileWindow = c.AddWindow("GetFile", createInfo);
            if (_getFileWindow == null) {
                Log.Error("Could not add window");
                return null;
            }
            _getFileWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
            _getFileWindow.SetTitleTextScale(1f, 1f);
            _getFileWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _getFileWindow.SetExtraSize(0f, 0f);
            // A failed button add is only logged. The window is still linked to this controller
            // and returned.
            if (!AddGetFileWindowButtonsToWindowNormal(_getFileWindow)) {
                Log.Error("Could not add buttons to window");
            }
            // Registers this controller on the window so its callbacks receive that window's
            // events.
            _getFileWindow.SetController(this);
            return _getFileWindow;
        }

        /// <summary>
        /// Resets all widget fields first, so after a failure each widget that was not created has
        /// a null field. Each widget goes into the window's first group at fixed coordinates. A
        /// failed add clears bOk but the remaining widgets are still tried, and the method returns
        /// false if any one failed.
        /// </summary>
        public bool AddGetFileWindowButtonsToWindowNormal(Window w)
        {
            _getFileFrame1Frame = null;
            _getFileTitleText = null;
            _getFileDrivesPanel = null;
            _getFileFilesPanel = null;
            _getFileOkButton = null;
            _getFileDirText = null;
            _getFilePreviewText = null;
            _getFileCancelButton = null;
            if (w == null) {
                Log.Error("No window");
                return false;
            }
            bool bOk = true;
            // The frame spans 40..600 horizontally and 30..450 vertically, enclosing every other
            // widget. For example, the OK button occupies 235..305 by 410..435.
            _getFileFrame1Frame = w.GetFirstGroup().AddFrameButton("Frame1", "MWIN_TEXBUT_DEFAULT", "", 40f, 30f, 560f, 420f);
            if (_getFileFrame1Frame != null) {
                _getFileFrame1Frame.SetFont("Main");
                _getFileFrame1Frame.SetTextColour(1f, 1f, 1f, 0.7f);
                _getFileFrame1Frame.SetTextScale(1f, 1f);
                _getFileFrame1Frame.SetTextAlign(Font.TextAlign.Center);
            } else {
                bOk = false;
            }
            // The 300-wide title starts at x 170, which centres it in the 640-wide window: (640 -
            // 300) / 2 = 170.
            _getFileTitleText = w.GetFirstGroup().AddButton("Title", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Choose File", 170f, 40f, 300f, 20f);
            if (_getFileTitleText != null) {
                _getFileTitleText.UseStandardHeight(true);
                _getFileTitleText.SetFont("Main");
                _getFileTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _getFileTitleText.SetTextScale(1.3f, 1.42f);
                _getFileTitleText.SetTextAlign(Font.TextAlign.Center);
                _getFileTitleText.SetTextLanguageToken("GetFile_Title");
            } else {
                bOk = false;
            }
            // The drives panel (x 55..140) and files panel (x 145..450) sit side by side with a
            // 5-unit gap. Both run from y 105 to 400, just below the directory text at y 75..100.
            _getFileDrivesPanel = w.GetFirstGroup().AddButton("Drives", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 55f, 105f, 85f, 295f);
            if (_getFileDrivesPanel != null) {
                _getFileDrivesPanel.SetFont("Main");
                _getFileDrivesPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _getFileDrivesPanel.SetTextScale(1f, 1f);
                _getFileDrivesPanel.SetTextAlign(Font.TextAlign.Left);
            } else {
                bOk = false;
            }
            _getFileFilesPanel = w.GetFirstGroup().AddButton("Files", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 145f, 105f, 305f, 295f);
            if (_getFileFilesPanel != null) {
                _getFileFilesPanel.SetFont("Main");
                _getFileFilesPanel.SetTextColour(1f, 1f, 1f, 0.7f);
                _getFileFilesPanel.SetTextScale(1f, 1f);
                _getFileFilesPanel.SetTextAlign(Font.TextAlign.Left);
            } else {
                bOk = false;
            }
            // OK at x 235..305 and Cancel at x 335..405 share y 410..435, with a 30-unit gap
            // between them.
            _getFileOkButton = w.GetFirstGroup().AddButton("Ok", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK", 235f, 410f, 70f, 25f);
            if (_getFileOkButton != null) {
                _getFileOkButton.SetFont("Main");
                _getFileOkButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _getFileOkButton.SetTextScale(1f, 1f);
                _getFileOkButton.SetTextAlign(Font.TextAlign.Center);
                _getFileOkButton.SetTextLanguageToken("Common_ButtonOk");
            } else {
                bOk = false;
            }
            // Starts with the text "unset"; nothing in this class changes it.
            _getFileDirText = w.GetFirstGroup().AddButton("Dir", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "unset", 55f, 75f, 400f, 25f);
            if (_getFileDirText != null) {
                _getFileDirText.SetFont("Main");
                _getFileDirText.SetTextColour(1f, 1f, 1f, 0.7f);
                _getFileDirText.SetTextScale(1f, 1f);
                _getFileDirText.SetTextAlign(Font.TextAlign.Left);
            } else {
                bOk = false;
            }
            // The preview box at x 460..585 sits to the right of the files panel, which ends at
            // 450.
            _getFilePreviewText = w.GetFirstGroup().AddButton("Preview", Button.ButtonType.Text, "Black", "", 460f, 170f, 125f, 140f);
            if (_getFilePreviewText != null) {
                _getFilePreviewText.SetFont("Main");
                _getFilePreviewText.SetTextColour(1f, 1f, 1f, 0.7f);
                _getFilePreviewText.SetTextScale(1f, 1f);
                _getFilePreviewText.SetTextAlign(Font.TextAlign.Center);
            } else {
                bOk = false;
            }
            _getFileCancelButton = w.GetFirstGroup().AddButton("Cancel", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Cancel", 335f, 410f, 70f, 25f);
            if (_getFileCancelButton != null) {
                _getFileCancelButton.SetFont("Main");
                _getFileCancelButton.SetTextColour(1f, 1f, 1f, 0.7f);
                _getFileCancelButton.SetTextScale(1f, 1f);
                _getFileCancelButton.SetTextAlign(Font.TextAlign.Center);
                _getFileCancelButton.SetTextLanguageToken("Popup_Cancel");
            } else {
                bOk = false;
            }
            if (!bOk) {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Drops every reference this controller holds to its collection, window and widgets. Both
        /// constructors call it before binding to the screens.
        /// </summary>
        public override void RemoveVars()
        {
            _collection = null;
            _getFileWindow = null;
            _getFileFrame1Frame = null;
            _getFileTitleText = null;
            _getFileDrivesPanel = null;
            _getFileFilesPanel = null;
            _getFileOkButton = null;
            _getFileDirText = null;
            _getFilePreviewText = null;
            _getFileCancelButton = null;
        }
    }
}
