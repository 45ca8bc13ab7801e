using Engine;
using static Engine.Font;
using Engine.GUI;
using System;

namespace Solitaire.GUI
{
    public class InGame2CollectionController : CollectionController
    {
        public Program _program;
        public Collection _collection;
        public Window _mainWinWindow;
        public Button _mainWinFrame1Text;
        public Button _mainWinUndoButton;
        public Button _mainWinRedoButton;
        public Button _mainWinPauseButton;
        public Button _mainWinAutoplayButton;
        public Button _mainWinNewButton;
        public Button _mainWinRestartButton;
        public Button _mainWinTutorialButton;
        public Button _mainWinRulesButton;
        public Button _mainWinScoresButton;
        public Button _mainWinOptionsButton;
        public Button _mainWinMainButton;
        public Button _mainWinExitButton;

        public InGame2CollectionController(MWin mwin, Screens screens ) : base(mwin, screens)
        {
            _program = null;
            RemoveVars();

            if (screens != null)
            {
                SetScreensVar(screens);
            }

            if (_mwin != null)
            {
                _program = _mwin._program;
            }
        }

        public InGame2CollectionController(Screens screens) : base(screens)
        {
            _program = null;
            RemoveVars();

            if (screens != null)
            {
                SetScreensVar(screens);
            }

            if (_mwin != null)
            {
                _program = _mwin._program;
            }
        }

        public void SetScreensVar(Screens screens)
        {
            Log.Assert(screens != null && screens.GetMWin() != null, "");

            SetScreens(screens);
            _mwin = screens.GetMWin();

            _program = _mwin._program;
        }

        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, "");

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

        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            return false;
        }

        public override bool CreateCollection(MWin mwinp)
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

        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            _collection = null;
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }

            Desktop d;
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

            //
            // Add 'InGame2'.
            //
            Collection c = d.AddCollection("InGame2");
            if (c != null)
            {
                bool added = false;

                c.CollectionSetAutoResizeFlag(false);

                c.SetScreenLayout((Program.Layout)mwinp.GetScreenLayout());
                //
                // Add 'MainWin'.
                //
                if ((Program.Layout)mwinp.GetScreenLayout() == Program.Layout.Normal)
                {
                    AddMainWinWindowToCollectionNormal(c); // desktop                    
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
                if (!added && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    added = true;
                }
                if (!added && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    added = true;
                }
                if (!added)
                {
                    AddMainWinWindowToCollectionNormal(c); // desktop                    
                    added = true;
                }
            }
            else
            {
                Log.Error("Could not create collection 'InGame2'");
                return null;
            }

            _collection = c;
            return c;
        }

        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            if (w == null)
            {
                Log.ErrorDoesNotExist(null);
                return false;
            }

            bool added = false;
            // Add buttons according to layout
            if ((Program.Layout)layout == Program.Layout.Normal)
            {
                AddMainWinWindowButtonsToWindowNormal(w); // Add any buttons for 'desktop' layout
                added = true;
            }
            if (layout == Program.Layout.PhonePortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w); // Add any buttons for 'iphone_portrait' layout
                added = true;
            }
            if (layout == Program.Layout.PhoneLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w); // Add any buttons for 'iphone_landscape' layout
                added = true;
            }
            if (layout == Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPadPortrait(w); // Add any buttons for 'ipad_portrait' layout
                added = true;
            }
            if (layout == Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPadLandscape(w); // Add any buttons for 'ipad_landscape' layout
                added = true;
            }
            if (!added && layout == Program.Layout.TabletPortrait) {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                added = true;
            }
            if (!added && layout == Program.Layout.TabletLandscape) {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                added = true;
            }
            if (!added)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                added = true;
            }
            return added;
        }

        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo wci = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0F,
                Y = 0F,
                W = 640F,
                H = 480F,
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
            c.SetScreenLayout(Program.Layout.Desktop);
            _mainWinWindow = c.AddWindow("MainWin", wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1F, 1F, 1F, 1F);
            _mainWinWindow.SetTitleTextScale(1F, 1F);
            _mainWinWindow.SetTitleTextAlign(TextAlign.Left);
            _mainWinWindow.SetExtraSize(0F, 0F);

            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            _mainWinFrame1Text = null;
            _mainWinUndoButton = null;
            _mainWinRedoButton = null;
            _mainWinPauseButton = null;
            _mainWinAutoplayButton = null;
            _mainWinNewButton = null;
            _mainWinRestartButton = null;
            _mainWinTutorialButton = null;
            _mainWinRulesButton = null;
            _mainWinScoresButton = null;
            _mainWinOptionsButton = null;
            _mainWinMainButton = null;
            _mainWinExitButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool done = true;

            _mainWinFrame1Text = w.GetFirstGroup().AddButton("Frame1", Button.ButtonType.Text, "Back3", "", 564F, 0F, 76F, 366F);
            if (_mainWinFrame1Text != null)
            {
                _mainWinFrame1Text.SetFont("Main");
                _mainWinFrame1Text.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinFrame1Text.SetTextScale(0.75F, 0.9F);
                _mainWinFrame1Text.SetTextAlign(TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinUndoButton = w.GetFirstGroup().AddButton("Undo", Button.ButtonType.PushButton, "Main", "Undo", 571F, 7F, 62.00F, 25.00F);
            if (_mainWinUndoButton != null)
            {
                _mainWinUndoButton.SetFont("Main");
                _mainWinUndoButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinUndoButton.SetTextScale(0.75F, 0.9F);
                _mainWinUndoButton.SetTextAlign(TextAlign.Center);
                _mainWinUndoButton.SetTextLanguageToken("InGame_Undo");
            }
            else
            {
                done = false;
            }
            _mainWinRedoButton = w.GetFirstGroup().AddButton("Redo", Button.ButtonType.PushButton, "Main", "Redo", 571F, 36.64F, 62.00F, 25.00F);
            if (_mainWinRedoButton != null)
            {
                _mainWinRedoButton.SetFont("Main");
                _mainWinRedoButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRedoButton.SetTextScale(0.75F, 0.9F);
                _mainWinRedoButton.SetTextAlign(TextAlign.Center);
                _mainWinRedoButton.SetTextLanguageToken("InGame_Redo");
            }
            else
            {
                done = false;
            }
            _mainWinPauseButton = w.GetFirstGroup().AddButton("Pause", Button.ButtonType.PushButton, "Main", "Pause", 571F, 66.27F, 62.00F, 25.00F);
            if (_mainWinPauseButton != null)
            {
                _mainWinPauseButton.SetFont("Main");
                _mainWinPauseButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinPauseButton.SetTextScale(0.75F, 0.9F);
                _mainWinPauseButton.SetTextAlign(TextAlign.Center);
                _mainWinPauseButton.SetTextLanguageToken("Misc_MediaPause");
            }
            else
            {
                done = false;
            }
            _mainWinAutoplayButton = w.GetFirstGroup().AddButton("Autoplay", Button.ButtonType.PushButton, "Main", "Autoplay", 571F, 95.91F, 62.00F, 25.00F);
            if (_mainWinAutoplayButton != null)
            {
                _mainWinAutoplayButton.SetFont("Main");
                _mainWinAutoplayButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinAutoplayButton.SetTextScale(0.75F, 0.9F);
                _mainWinAutoplayButton.SetTextAlign(TextAlign.Center);
                _mainWinAutoplayButton.SetTextLanguageToken("InGame_Autoplay");
            }
            else
            {
                done = false;
            }
            _mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "Main", "New", 571F, 125.55F, 62.00F, 25.00F);
            if (_mainWinNewButton != null)
            {
                _mainWinNewButton.SetFont("Main");
                _mainWinNewButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinNewButton.SetTextScale(0.75F, 0.9F);
                _mainWinNewButton.SetTextAlign(TextAlign.Center);
                _mainWinNewButton.SetTextLanguageToken("InGame_New");
            }
            else
            {
                done = false;
            }
            _mainWinRestartButton = w.GetFirstGroup().AddButton("Restart", Button.ButtonType.PushButton, "Main", "Restart", 571F, 155.18F, 62.00F, 25.00F);
            if (_mainWinRestartButton != null)
            {
                _mainWinRestartButton.SetFont("Main");
                _mainWinRestartButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRestartButton.SetTextScale(0.75F, 0.9F);
                _mainWinRestartButton.SetTextAlign(TextAlign.Center);
                _mainWinRestartButton.SetTextLanguageToken("Misc_MediaRestart");
            }
            else
            {
                done = false;
            }
            _mainWinTutorialButton = w.GetFirstGroup().AddButton("Tutorial", Button.ButtonType.PushButton, "Main", "Tutorial", 571F, 214.45F, 62.00F, 25.00F);
            if (_mainWinTutorialButton != null)
            {
                _mainWinTutorialButton.SetFont("Main");
                _mainWinTutorialButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinTutorialButton.SetTextScale(0.75F, 0.9F);
                _mainWinTutorialButton.SetTextAlign(TextAlign.Center);
                _mainWinTutorialButton.SetTextLanguageToken("Help_Tutorial");
            }
            else
            {
                done = false;
            }
            _mainWinRulesButton = w.GetFirstGroup().AddButton("Rules", Button.ButtonType.PushButton, "Main", "Rules", 571F, 184.82F, 62.00F, 25.00F);
            if (_mainWinRulesButton != null)
            {
                _mainWinRulesButton.SetFont("Main");
                _mainWinRulesButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRulesButton.SetTextScale(0.75F, 0.9F);
                _mainWinRulesButton.SetTextAlign(TextAlign.Center);
                _mainWinRulesButton.SetTextLanguageToken("InGame_Rules");
            }
            else
            {
                done = false;
            }
            _mainWinScoresButton = w.GetFirstGroup().AddButton("Scores", Button.ButtonType.PushButton, "Main", "Scores", 571F, 244.09F, 62.00F, 25.00F);
            if (_mainWinScoresButton != null)
            {
                _mainWinScoresButton.SetFont("Main");
                _mainWinScoresButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinScoresButton.SetTextScale(0.75F, 0.9F);
                _mainWinScoresButton.SetTextAlign(TextAlign.Center);
                _mainWinScoresButton.SetTextLanguageToken("Scores_GameText");
            }
            else
            {
                done = false;
            }
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "Main", "Options", 571F, 273.73F, 62.00F, 25.00F);
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinOptionsButton.SetTextScale(0.75F, 0.9F);
                _mainWinOptionsButton.SetTextAlign(TextAlign.Center);
                _mainWinOptionsButton.SetTextLanguageToken("InGame_Options");
            }
            else
            {
                done = false;
            }
            _mainWinMainButton = w.GetFirstGroup().AddButton("Main", Button.ButtonType.PushButton, "Main", "Main", 571F, 303.36F, 62.00F, 25.00F);
            if (_mainWinMainButton != null)
            {
                _mainWinMainButton.SetFont("Main");
                _mainWinMainButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinMainButton.SetTextScale(0.75F, 0.9F);
                _mainWinMainButton.SetTextAlign(TextAlign.Center);
                _mainWinMainButton.SetTextLanguageToken("InGame_Main");
            }
            else
            {
                done = false;
            }
            _mainWinExitButton = w.GetFirstGroup().AddButton("Exit", Button.ButtonType.PushButton, "Main", "Exit", 571F, 333.00F, 62.00F, 25.00F);
            if (_mainWinExitButton != null)
            {
                _mainWinExitButton.SetFont("Main");
                _mainWinExitButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinExitButton.SetTextScale(0.75F, 0.9F);
                _mainWinExitButton.SetTextAlign(TextAlign.Center);
                _mainWinExitButton.SetTextLanguageToken("InGame_Exit");
            }
            else
            {
                done = false;
            }
            if (!done)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo wci = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0F,
                Y = 0F,
                W = 640F,
                H = 480F,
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
            c.SetScreenLayout(Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1F, 1F, 1F, 1F);
            _mainWinWindow.SetTitleTextScale(1F, 1F);
            _mainWinWindow.SetTitleTextAlign(TextAlign.Left);
            _mainWinWindow.SetExtraSize(0F, 0F);

            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            _mainWinFrame1Text = null;
            _mainWinUndoButton = null;
            _mainWinRedoButton = null;
            _mainWinPauseButton = null;
            _mainWinAutoplayButton = null;
            _mainWinRulesButton = null;
            _mainWinScoresButton = null;
            _mainWinOptionsButton = null;
            _mainWinRestartButton = null;
            _mainWinNewButton = null;
            _mainWinMainButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool done = true;

            _mainWinFrame1Text = w.GetFirstGroup().AddButton("Frame1", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 0F, 0F, 630.00F, 39.71F);
            if (_mainWinFrame1Text != null)
            {
                _mainWinFrame1Text.SetFont("Main");
                _mainWinFrame1Text.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinFrame1Text.SetTextScale(0.75F, 0.9F);
                _mainWinFrame1Text.SetTextAlign(TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinUndoButton = w.GetFirstGroup().AddButton("Undo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Undo", 0F, 4.33F, 60.00F, 31.59F);
            if (_mainWinUndoButton != null)
            {
                _mainWinUndoButton.UseStandardWidth(true);
                _mainWinUndoButton.SetFont("Main");
                _mainWinUndoButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinUndoButton.SetTextScale(0.75F, 0.9F);
                _mainWinUndoButton.SetTextAlign(TextAlign.Center);
                _mainWinUndoButton.SetTextLanguageToken("InGame_Undo");
            }
            else
            {
                done = false;
            }
            _mainWinRedoButton = w.GetFirstGroup().AddButton("Redo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Redo", 64.44F, 4.33F, 60.00F, 31.59F);
            if (_mainWinRedoButton != null)
            {
                _mainWinRedoButton.UseStandardWidth(true);
                _mainWinRedoButton.SetFont("Main");
                _mainWinRedoButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRedoButton.SetTextScale(0.75F, 0.9F);
                _mainWinRedoButton.SetTextAlign(TextAlign.Center);
                _mainWinRedoButton.SetTextLanguageToken("InGame_Redo");
            }
            else
            {
                done = false;
            }
            _mainWinPauseButton = w.GetFirstGroup().AddButton("Pause", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Pause", 128.89F, 4.33F, 60.00F, 31.59F);
            if (_mainWinPauseButton != null)
            {
                _mainWinPauseButton.UseStandardWidth(true);
                _mainWinPauseButton.SetFont("Main");
                _mainWinPauseButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinPauseButton.SetTextScale(0.75F, 0.9F);
                _mainWinPauseButton.SetTextAlign(TextAlign.Center);
                _mainWinPauseButton.SetTextLanguageToken("Misc_MediaPause");
            }
            else
            {
                done = false;
            }
            _mainWinAutoplayButton = w.GetFirstGroup().AddButton("Autoplay", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Autoplay", 193.33F, 4.33F, 60.00F, 31.59F);
            if (_mainWinAutoplayButton != null)
            {
                _mainWinAutoplayButton.UseStandardWidth(true);
                _mainWinAutoplayButton.SetFont("Main");
                _mainWinAutoplayButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinAutoplayButton.SetTextScale(0.75F, 0.9F);
                _mainWinAutoplayButton.SetTextAlign(TextAlign.Center);
                _mainWinAutoplayButton.SetTextLanguageToken("Game_AutoplayText");
            }
            else
            {
                done = false;
            }
            _mainWinRulesButton = w.GetFirstGroup().AddButton("Rules", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rules", 257.78F, 4.33F, 60.00F, 31.59F);
            if (_mainWinRulesButton != null)
            {
                _mainWinRulesButton.UseStandardWidth(true);
                _mainWinRulesButton.SetFont("Main");
                _mainWinRulesButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRulesButton.SetTextScale(0.75F, 0.9F);
                _mainWinRulesButton.SetTextAlign(TextAlign.Center);
                _mainWinRulesButton.SetTextLanguageToken("InGame_Rules");
            }
            else
            {
                done = false;
            }
            _mainWinScoresButton = w.GetFirstGroup().AddButton("Scores", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Scores", 322.22F, 4.33F, 60.00F, 31.59F);
            if (_mainWinScoresButton != null)
            {
                _mainWinScoresButton.UseStandardWidth(true);
                _mainWinScoresButton.SetFont("Main");
                _mainWinScoresButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinScoresButton.SetTextScale(0.75F, 0.9F);
                _mainWinScoresButton.SetTextAlign(TextAlign.Center);
                _mainWinScoresButton.SetTextLanguageToken("Scores_GameText");
            }
            else
            {
                done = false;
            }
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Options", 386.67F, 4.33F, 60.00F, 31.59F);
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.UseStandardWidth(true);
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinOptionsButton.SetTextScale(0.75F, 0.9F);
                _mainWinOptionsButton.SetTextAlign(TextAlign.Center);
                _mainWinOptionsButton.SetTextLanguageToken("Main_Options");
            }
            else
            {
                done = false;
            }
            _mainWinRestartButton = w.GetFirstGroup().AddButton("Restart", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Restart", 451.11F, 4.33F, 60.00F, 31.59F);
            if (_mainWinRestartButton != null)
            {
                _mainWinRestartButton.UseStandardWidth(true);
                _mainWinRestartButton.SetFont("Main");
                _mainWinRestartButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRestartButton.SetTextScale(0.75F, 0.9F);
                _mainWinRestartButton.SetTextAlign(TextAlign.Center);
                _mainWinRestartButton.SetTextLanguageToken("Misc_MediaRestart");
            }
            else
            {
                done = false;
            }
            _mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 515.56F, 4.33F, 60.00F, 31.59F);
            if (_mainWinNewButton != null)
            {
                _mainWinNewButton.UseStandardWidth(true);
                _mainWinNewButton.SetFont("Main");
                _mainWinNewButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinNewButton.SetTextScale(0.75F, 0.9F);
                _mainWinNewButton.SetTextAlign(TextAlign.Center);
                _mainWinNewButton.SetTextLanguageToken("Main_NewGame");
            }
            else
            {
                done = false;
            }
            _mainWinMainButton = w.GetFirstGroup().AddButton("Main", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Menu", 580.00F, 4.33F, 60.00F, 31.59F);
            if (_mainWinMainButton != null)
            {
                _mainWinMainButton.UseStandardWidth(true);
                _mainWinMainButton.SetFont("Main");
                _mainWinMainButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinMainButton.SetTextScale(0.75F, 0.9F);
                _mainWinMainButton.SetTextAlign(TextAlign.Center);
                _mainWinMainButton.SetTextLanguageToken("Common_ButtonMenu");
            }
            else
            {
                done = false;
            }
            if (!done)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo wci = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0F,
                Y = 0F,
                W = 640F,
                H = 45.31F,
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
            c.SetScreenLayout(Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1F, 1F, 1F, 1F);
            _mainWinWindow.SetTitleTextScale(1F, 1F);
            _mainWinWindow.SetTitleTextAlign(TextAlign.Left);
            _mainWinWindow.SetExtraSize(0F, 0F);

            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            _mainWinUndoButton = null;
            _mainWinRedoButton = null;
            _mainWinPauseButton = null;
            _mainWinAutoplayButton = null;
            _mainWinRulesButton = null;
            _mainWinScoresButton = null;
            _mainWinOptionsButton = null;
            _mainWinRestartButton = null;
            _mainWinNewButton = null;
            _mainWinMainButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool done = true;

            _mainWinUndoButton = w.GetFirstGroup().AddButton("Undo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Undo", 0F, 3.33F, 58.00F, 36.70F);
            if (_mainWinUndoButton != null)
            {
                _mainWinUndoButton.SetFont("Main");
                _mainWinUndoButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinUndoButton.SetTextScale(0.75F, 0.9F);
                _mainWinUndoButton.SetTextAlign(TextAlign.Center);
                _mainWinUndoButton.SetTextLanguageToken("InGame_Undo");
            }
            else
            {
                done = false;
            }
            _mainWinRedoButton = w.GetFirstGroup().AddButton("Redo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Redo", 64.67F, 3.33F, 58.00F, 36.70F);
            if (_mainWinRedoButton != null)
            {
                _mainWinRedoButton.SetFont("Main");
                _mainWinRedoButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRedoButton.SetTextScale(0.75F, 0.9F);
                _mainWinRedoButton.SetTextAlign(TextAlign.Center);
                _mainWinRedoButton.SetTextLanguageToken("InGame_Redo");
            }
            else
            {
                done = false;
            }
            _mainWinPauseButton = w.GetFirstGroup().AddButton("Pause", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Pause", 129.33F, 3.33F, 58.00F, 36.70F);
            if (_mainWinPauseButton != null)
            {
                _mainWinPauseButton.SetFont("Main");
                _mainWinPauseButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinPauseButton.SetTextScale(0.75F, 0.9F);
                _mainWinPauseButton.SetTextAlign(TextAlign.Center);
                _mainWinPauseButton.SetTextLanguageToken("Misc_MediaPause");
            }
            else
            {
                done = false;
            }
            _mainWinAutoplayButton = w.GetFirstGroup().AddButton("Autoplay", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Autoplay", 194.00F, 3.33F, 58.00F, 36.70F);
            if (_mainWinAutoplayButton != null)
            {
                _mainWinAutoplayButton.SetFont("Main");
                _mainWinAutoplayButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinAutoplayButton.SetTextScale(0.75F, 0.9F);
                _mainWinAutoplayButton.SetTextAlign(TextAlign.Center);
                _mainWinAutoplayButton.SetTextLanguageToken("Game_AutoplayText");
            }
            else
            {
                done = false;
            }
            _mainWinRulesButton = w.GetFirstGroup().AddButton("Rules", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rules", 258.67F, 3.33F, 58.00F, 36.70F);
            if (_mainWinRulesButton != null)
            {
                _mainWinRulesButton.SetFont("Main");
                _mainWinRulesButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRulesButton.SetTextScale(0.75F, 0.9F);
                _mainWinRulesButton.SetTextAlign(TextAlign.Center);
                _mainWinRulesButton.SetTextLanguageToken("InGame_Rules");
            }
            else
            {
                done = false;
            }
            _mainWinScoresButton = w.GetFirstGroup().AddButton("Scores", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Scores", 323.33F, 3.33F, 58.00F, 36.70F);
            if (_mainWinScoresButton != null)
            {
                _mainWinScoresButton.SetFont("Main");
                _mainWinScoresButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinScoresButton.SetTextScale(0.75F, 0.9F);
                _mainWinScoresButton.SetTextAlign(TextAlign.Center);
                _mainWinScoresButton.SetTextLanguageToken("Scores_GameText");
            }
            else
            {
                done = false;
            }
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Options", 388.00F, 3.33F, 58.00F, 36.70F);
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinOptionsButton.SetTextScale(0.75F, 0.9F);
                _mainWinOptionsButton.SetTextAlign(TextAlign.Center);
                _mainWinOptionsButton.SetTextLanguageToken("Main_Options");
            }
            else
            {
                done = false;
            }
            _mainWinRestartButton = w.GetFirstGroup().AddButton("Restart", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Restart", 452.67F, 3.33F, 58.00F, 36.70F);
            if (_mainWinRestartButton != null)
            {
                _mainWinRestartButton.SetFont("Main");
                _mainWinRestartButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRestartButton.SetTextScale(0.75F, 0.9F);
                _mainWinRestartButton.SetTextAlign(TextAlign.Center);
                _mainWinRestartButton.SetTextLanguageToken("Misc_MediaRestart");
            }
            else
            {
                done = false;
            }
            _mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 517.33F, 3.33F, 58.00F, 36.70F);
            if (_mainWinNewButton != null)
            {
                _mainWinNewButton.SetFont("Main");
                _mainWinNewButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinNewButton.SetTextScale(0.75F, 0.9F);
                _mainWinNewButton.SetTextAlign(TextAlign.Center);
                _mainWinNewButton.SetTextLanguageToken("Main_NewGame");
            }
            else
            {
                done = false;
            }
            _mainWinMainButton = w.GetFirstGroup().AddButton("Main", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Menu", 582.00F, 3.33F, 58.00F, 36.70F);
            if (_mainWinMainButton != null)
            {
                _mainWinMainButton.SetFont("Main");
                _mainWinMainButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinMainButton.SetTextScale(0.75F, 0.9F);
                _mainWinMainButton.SetTextAlign(TextAlign.Center);
                _mainWinMainButton.SetTextLanguageToken("Common_ButtonMenu");
            }
            else
            {
                done = false;
            }
            if (!done)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo wci = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0F,
                Y = 0F,
                W = 640F,
                H = 480F,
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
            c.SetScreenLayout(Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1F, 1F, 1F, 1F);
            _mainWinWindow.SetTitleTextScale(1F, 1F);
            _mainWinWindow.SetTitleTextAlign(TextAlign.Left);
            _mainWinWindow.SetExtraSize(0F, 0F);

            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            _mainWinFrame1Text = null;
            _mainWinUndoButton = null;
            _mainWinRedoButton = null;
            _mainWinPauseButton = null;
            _mainWinAutoplayButton = null;
            _mainWinRulesButton = null;
            _mainWinScoresButton = null;
            _mainWinOptionsButton = null;
            _mainWinRestartButton = null;
            _mainWinNewButton = null;
            _mainWinMainButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool done = true;

            _mainWinFrame1Text = w.GetFirstGroup().AddButton("Frame1", Button.ButtonType.Text, "Black2", "", 0.00F, 0.00F, 639.76F, 39.71F);
            if (_mainWinFrame1Text != null)
            {
                _mainWinFrame1Text.SetFont("Main");
                _mainWinFrame1Text.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinFrame1Text.SetTextScale(0.9F, 0.9F);
                _mainWinFrame1Text.SetTextAlign(TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinUndoButton = w.GetFirstGroup().AddButton("Undo", Button.ButtonType.PushButton, "Main", "Undo", 0.00F, 5.00F, 60.00F, 31.59F);
            if (_mainWinUndoButton != null)
            {
                _mainWinUndoButton.SetFont("Main");
                _mainWinUndoButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinUndoButton.SetTextScale(0.9F, 0.9F);
                _mainWinUndoButton.SetTextAlign(TextAlign.Center);
                _mainWinUndoButton.SetTextLanguageToken("InGame_Undo");
            }
            else
            {
                done = false;
            }
            _mainWinRedoButton = w.GetFirstGroup().AddButton("Redo", Button.ButtonType.PushButton, "Main", "Redo", 65.22F, 5.00F, 60.00F, 31.59F);
            if (_mainWinRedoButton != null)
            {
                _mainWinRedoButton.SetFont("Main");
                _mainWinRedoButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRedoButton.SetTextScale(0.9F, 0.9F);
                _mainWinRedoButton.SetTextAlign(TextAlign.Center);
                _mainWinRedoButton.SetTextLanguageToken("InGame_Redo");
            }
            else
            {
                done = false;
            }
            _mainWinPauseButton = w.GetFirstGroup().AddButton("Pause", Button.ButtonType.PushButton, "Main", "Pause", 130.44F, 5.00F, 53.00F, 31.59F);
            if (_mainWinPauseButton != null)
            {
                _mainWinPauseButton.SetFont("Main");
                _mainWinPauseButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinPauseButton.SetTextScale(0.9F, 0.9F);
                _mainWinPauseButton.SetTextAlign(TextAlign.Center);
                _mainWinPauseButton.SetTextLanguageToken("Misc_MediaPause");
            }
            else
            {
                done = false;
            }
            _mainWinAutoplayButton = w.GetFirstGroup().AddButton("Autoplay", Button.ButtonType.PushButton, "Main", "Autoplay", 188.67F, 5.00F, 60.00F, 31.59F);
            if (_mainWinAutoplayButton != null)
            {
                _mainWinAutoplayButton.SetFont("Main");
                _mainWinAutoplayButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinAutoplayButton.SetTextScale(0.9F, 0.9F);
                _mainWinAutoplayButton.SetTextAlign(TextAlign.Center);
                _mainWinAutoplayButton.SetTextLanguageToken("Game_AutoplayText");
            }
            else
            {
                done = false;
            }
            _mainWinRulesButton = w.GetFirstGroup().AddButton("Rules", Button.ButtonType.PushButton, "Main", "Rules", 253.89F, 5.00F, 60.00F, 31.59F);
            if (_mainWinRulesButton != null)
            {
                _mainWinRulesButton.SetFont("Main");
                _mainWinRulesButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRulesButton.SetTextScale(0.9F, 0.9F);
                _mainWinRulesButton.SetTextAlign(TextAlign.Center);
                _mainWinRulesButton.SetTextLanguageToken("InGame_Rules");
            }
            else
            {
                done = false;
            }
            _mainWinScoresButton = w.GetFirstGroup().AddButton("Scores", Button.ButtonType.PushButton, "Main", "Scores", 319.11F, 5.00F, 60.00F, 31.59F);
            if (_mainWinScoresButton != null)
            {
                _mainWinScoresButton.SetFont("Main");
                _mainWinScoresButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinScoresButton.SetTextScale(0.9F, 0.9F);
                _mainWinScoresButton.SetTextAlign(TextAlign.Center);
                _mainWinScoresButton.SetTextLanguageToken("Scores_GameText");
            }
            else
            {
                done = false;
            }
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "Main", "Options", 384.33F, 5.00F, 60.00F, 31.59F);
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinOptionsButton.SetTextScale(0.9F, 0.9F);
                _mainWinOptionsButton.SetTextAlign(TextAlign.Center);
                _mainWinOptionsButton.SetTextLanguageToken("Main_Options");
            }
            else
            {
                done = false;
            }
            _mainWinRestartButton = w.GetFirstGroup().AddButton("Restart", Button.ButtonType.PushButton, "Main", "Restart", 449.56F, 5.00F, 60.00F, 31.59F);
            if (_mainWinRestartButton != null)
            {
                _mainWinRestartButton.SetFont("Main");
                _mainWinRestartButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRestartButton.SetTextScale(0.9F, 0.9F);
                _mainWinRestartButton.SetTextAlign(TextAlign.Center);
                _mainWinRestartButton.SetTextLanguageToken("Misc_MediaRestart");
            }
            else
            {
                done = false;
            }
            _mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "Main", "New", 514.78F, 5.00F, 60.00F, 31.59F);
            if (_mainWinNewButton != null)
            {
                _mainWinNewButton.SetFont("Main");
                _mainWinNewButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinNewButton.SetTextScale(0.9F, 0.9F);
                _mainWinNewButton.SetTextAlign(TextAlign.Center);
                _mainWinNewButton.SetTextLanguageToken("Main_NewGame");
            }
            else
            {
                done = false;
            }
            _mainWinMainButton = w.GetFirstGroup().AddButton("Main", Button.ButtonType.PushButton, "Main", "Menu", 580.00F, 5.00F, 60.00F, 31.59F);
            if (_mainWinMainButton != null)
            {
                _mainWinMainButton.SetFont("Main");
                _mainWinMainButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinMainButton.SetTextScale(0.9F, 0.9F);
                _mainWinMainButton.SetTextAlign(TextAlign.Center);
                _mainWinMainButton.SetTextLanguageToken("Common_ButtonMenu");
            }
            else
            {
                done = false;
            }
            if (!done)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            _mainWinWindow = null;

            Window.CreateInfo wci = new Window.CreateInfo()
            {
                Type = Window.WindowType.Normal,
                X = 0F,
                Y = 0F,
                W = 640F,
                H = 25.18F,
                Moveable = Window.MoveableType.NotMoveable,
                HasHideButton = false,
                HasExtraButton = false,
                HasTitleBar = false,
                TitleTexbutId = "MWIN_TEXBUT_NONE",
                HideTexbutId = null,
                ExtraTexbutId = null,
                BackTexbutId = "Back4",
                TitleFontId = "MWIN_FONT_DEFAULT",
                TitleStr = null,
                HideButtonStr = null,
                ExtraButtonStr = null,
                TitleLangToken = null,
                HideButtonLangToken = null,
                ExtraButtonLangToken = null
            };
            c.SetScreenLayout(Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", wci);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1F, 1F, 1F, 1F);
            _mainWinWindow.SetTitleTextScale(1F, 1F);
            _mainWinWindow.SetTitleTextAlign(TextAlign.Left);
            _mainWinWindow.SetExtraSize(0F, 0F);

            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }

        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            _mainWinFrame1Text = null;
            _mainWinUndoButton = null;
            _mainWinRedoButton = null;
            _mainWinPauseButton = null;
            _mainWinAutoplayButton = null;
            _mainWinRulesButton = null;
            _mainWinScoresButton = null;
            _mainWinOptionsButton = null;
            _mainWinRestartButton = null;
            _mainWinNewButton = null;
            _mainWinMainButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool done = true;

            _mainWinFrame1Text = w.GetFirstGroup().AddButton("Frame1", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 0.24F, 0F, 639.76F, 25.18F);
            if (_mainWinFrame1Text != null)
            {
                _mainWinFrame1Text.SetFont("Main");
                _mainWinFrame1Text.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinFrame1Text.SetTextScale(0.9F, 0.9F);
                _mainWinFrame1Text.SetTextAlign(TextAlign.Center);
            }
            else
            {
                done = false;
            }
            _mainWinUndoButton = w.GetFirstGroup().AddButton("Undo", Button.ButtonType.PushButton, "Main", "Undo", 2.00F, 2.00F, 58.00F, 21.18F);
            if (_mainWinUndoButton != null)
            {
                _mainWinUndoButton.SetFont("Main");
                _mainWinUndoButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinUndoButton.SetTextScale(0.9F, 0.9F);
                _mainWinUndoButton.SetTextAlign(TextAlign.Center);
                _mainWinUndoButton.SetTextLanguageToken("InGame_Undo");
            }
            else
            {
                done = false;
            }
            _mainWinRedoButton = w.GetFirstGroup().AddButton("Redo", Button.ButtonType.PushButton, "Main", "Redo", 66.44F, 2.00F, 58.00F, 21.18F);
            if (_mainWinRedoButton != null)
            {
                _mainWinRedoButton.SetFont("Main");
                _mainWinRedoButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRedoButton.SetTextScale(0.9F, 0.9F);
                _mainWinRedoButton.SetTextAlign(TextAlign.Center);
                _mainWinRedoButton.SetTextLanguageToken("InGame_Redo");
            }
            else
            {
                done = false;
            }
            _mainWinPauseButton = w.GetFirstGroup().AddButton("Pause", Button.ButtonType.PushButton, "Main", "Pause", 130.89F, 2.00F, 58.00F, 21.18F);
            if (_mainWinPauseButton != null)
            {
                _mainWinPauseButton.SetFont("Main");
                _mainWinPauseButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinPauseButton.SetTextScale(0.9F, 0.9F);
                _mainWinPauseButton.SetTextAlign(TextAlign.Center);
                _mainWinPauseButton.SetTextLanguageToken("Misc_MediaPause");
            }
            else
            {
                done = false;
            }
            _mainWinAutoplayButton = w.GetFirstGroup().AddButton("Autoplay", Button.ButtonType.PushButton, "Main", "Autoplay", 195.33F, 2.00F, 58.00F, 21.18F);
            if (_mainWinAutoplayButton != null)
            {
                _mainWinAutoplayButton.SetFont("Main");
                _mainWinAutoplayButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinAutoplayButton.SetTextScale(0.9F, 0.9F);
                _mainWinAutoplayButton.SetTextAlign(TextAlign.Center);
                _mainWinAutoplayButton.SetTextLanguageToken("Game_AutoplayText");
            }
            else
            {
                done = false;
            }
            _mainWinRulesButton = w.GetFirstGroup().AddButton("Rules", Button.ButtonType.PushButton, "Main", "Rules", 259.78F, 2.00F, 58.00F, 21.18F);
            if (_mainWinRulesButton != null)
            {
                _mainWinRulesButton.SetFont("Main");
                _mainWinRulesButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRulesButton.SetTextScale(0.9F, 0.9F);
                _mainWinRulesButton.SetTextAlign(TextAlign.Center);
                _mainWinRulesButton.SetTextLanguageToken("InGame_Rules");
            }
            else
            {
                done = false;
            }
            _mainWinScoresButton = w.GetFirstGroup().AddButton("Scores", Button.ButtonType.PushButton, "Main", "Scores", 324.22F, 2.00F, 58.00F, 21.18F);
            if (_mainWinScoresButton != null)
            {
                _mainWinScoresButton.SetFont("Main");
                _mainWinScoresButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinScoresButton.SetTextScale(0.9F, 0.9F);
                _mainWinScoresButton.SetTextAlign(TextAlign.Center);
                _mainWinScoresButton.SetTextLanguageToken("Scores_GameText");
            }
            else
            {
                done = false;
            }
            _mainWinOptionsButton = w.GetFirstGroup().AddButton("Options", Button.ButtonType.PushButton, "Main", "Options", 388.67F, 2.00F, 58.00F, 21.18F);
            if (_mainWinOptionsButton != null)
            {
                _mainWinOptionsButton.SetFont("Main");
                _mainWinOptionsButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinOptionsButton.SetTextScale(0.9F, 0.9F);
                _mainWinOptionsButton.SetTextAlign(TextAlign.Center);
                _mainWinOptionsButton.SetTextLanguageToken("Main_Options");
            }
            else
            {
                done = false;
            }
            _mainWinRestartButton = w.GetFirstGroup().AddButton("Restart", Button.ButtonType.PushButton, "Main", "Restart", 453.11F, 2.00F, 58.00F, 21.18F);
            if (_mainWinRestartButton != null)
            {
                _mainWinRestartButton.SetFont("Main");
                _mainWinRestartButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinRestartButton.SetTextScale(0.9F, 0.9F);
                _mainWinRestartButton.SetTextAlign(TextAlign.Center);
                _mainWinRestartButton.SetTextLanguageToken("Misc_MediaRestart");
            }
            else
            {
                done = false;
            }
            _mainWinNewButton = w.GetFirstGroup().AddButton("New", Button.ButtonType.PushButton, "Main", "New", 517.56F, 2.00F, 58.00F, 21.18F);
            if (_mainWinNewButton != null)
            {
                _mainWinNewButton.SetFont("Main");
                _mainWinNewButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinNewButton.SetTextScale(0.9F, 0.9F);
                _mainWinNewButton.SetTextAlign(TextAlign.Center);
                _mainWinNewButton.SetTextLanguageToken("Main_NewGame");
            }
            else
            {
                done = false;
            }
            _mainWinMainButton = w.GetFirstGroup().AddButton("Main", Button.ButtonType.PushButton, "Main", "Menu", 582.00F, 2.00F, 58.00F, 21.18F);
            if (_mainWinMainButton != null)
            {
                _mainWinMainButton.SetFont("Main");
                _mainWinMainButton.SetTextColour(1F, 1F, 1F, 0.7F);
                _mainWinMainButton.SetTextScale(0.9F, 0.9F);
                _mainWinMainButton.SetTextAlign(TextAlign.Center);
                _mainWinMainButton.SetTextLanguageToken("Common_ButtonMenu");
            }
            else
            {
                done = false;
            }
            if (!done)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }
            return true;
        }

        public override void RemoveVars()
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinFrame1Text = null;
            _mainWinUndoButton = null;
            _mainWinRedoButton = null;
            _mainWinPauseButton = null;
            _mainWinAutoplayButton = null;
            _mainWinNewButton = null;
            _mainWinRestartButton = null;
            _mainWinTutorialButton = null;
            _mainWinRulesButton = null;
            _mainWinScoresButton = null;
            _mainWinOptionsButton = null;
            _mainWinMainButton = null;
            _mainWinExitButton = null;

        }

    }
}
