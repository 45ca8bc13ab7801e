/*
 * Drives the in-game tutorial overlay for the solitaire game. A state machine held in Stage and
 * _on moves forward through Tick and through button presses, and decides whether to ask the
 * player, wait for the deal, hand control to the interactive tutorial player (GetTutPlay), or step
 * through a list of staged hint boxes. SetupBackBox measures the message text and lays out a
 * nine-slice background box and up to three buttons in a 640x480 layout space. RenderPostCards,
 * MouseButtonPressed and HandleDPadControl all read the same _butDims rectangles, so layout must
 * run before drawing or input. Screens pass request codes through Requested, which Tick and
 * AskIfWishToStart consume, while the Video methods separately pick and start a tutorial video
 * from the main menu.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Engine;
using Engine.GUI;

namespace Solitaire.Core
{
    public class Tutorials
    {
        /// <summary>
        /// Texture-coordinate extent of the frame image read by RenderBox: the box art comes from 0
        /// to 0.5 of the texture in each axis.
        /// </summary>
        private const float TUT_FRAME_BLEND_FACT_1 = 0.5f;
        private const float TUT_FRAME_BLEND_FACT_2 = 0.5f;
        /// <summary>
        /// Size of _butTexts and the largest value _numButtons takes; only the TutPlayNoMoves
        /// layout (game not over) uses all three.
        /// </summary>
        public const int TUT_MAX_BUTTONS = 3;

        // ========================================================
        // privates:-

        private Program _program;
        private SolGame _game;
        private GenClass _gen;

        // Positions and sizes:- 
        float TUT_BACK_MAX_WIDTH;
        /// <summary>
        /// Layout metrics in the 640x480 layout space; Init zeroes them and then UpdateTextScales
        /// fills them for the current platform.
        /// </summary>
        float TUT_BUTTON_YGAP;
        float TUT_TEXT_X_MARGIN;
        float TUT_TEXT_Y_MARGIN;
        /// <summary>
        /// P and L are the portrait and landscape values used on mobile; desktop uses
        /// TUT_BUTTON_W/H and TUT_TEXT_SCALE_D instead.
        /// </summary>
        float TUT_BUTTON_P_W;
        float TUT_BUTTON_P_H;
        float TUT_BUTTON_L_W;
        float TUT_BUTTON_L_H;
        Vector2 TUT_TEXT_SCALE_P;
        Vector2 TUT_TEXT_SCALE_L;
        float TUT_BUTTON_W;
        float TUT_BUTTON_H;
        Vector2 TUT_TEXT_SCALE_D;

        /// <summary>
        /// One rectangle per visible button, filled by SetupBackBox; only the first _numButtons
        /// entries are drawn or hit-tested.
        /// </summary>
        Dimension[] _butDims = new Dimension[3];
        /// <summary>
        /// The stage entry currently shown, set by ApplyStage from _stages[_curStage].
        /// </summary>
        TutStage2 _curStage2;

        TextContainer[] _butTexts = new TextContainer[TUT_MAX_BUTTONS];
        /// <summary>
        /// Staged hints stepped through by GoToNextStage; Init replaces it with a new empty list.
        /// </summary>
        List<TutStage2> _stages;
        /// <summary>
        /// Index into _stages; GoToNextStage increments it before applying, so a value equal to the
        /// count means the closing message is showing.
        /// </summary>
        int _curStage;

        /// <summary>
        /// Shared opaque white tint, so RenderBox allocates a new colour only when alpha is below
        /// 1.
        /// </summary>
        readonly ColourRGBA _whiteCol = new ColourRGBA(1, 1, 1, 1);

        // Back box
        Dimension _backDim;
        /// <summary>
        /// Rectangle set by SetupFramePure around the piles a stage points at; _frameOn records
        /// whether it is wanted.
        /// </summary>
        Dimension _frameDim;

        /// <summary>
        /// _backOn gates drawing of the box and its text, and IsBoxOn reports it.
        /// </summary>
        bool _backOn;
        bool _frameOn;
        /// <summary>
        /// How many of _butTexts and _butDims are live; zero hides every button and disables hit
        /// testing.
        /// </summary>
        int _numButtons;

        bool _on;       // Tutorials in operation
        /// <summary>
        /// Pending request code: 0 none, 1 handled by AskIfWishToStart, 2 and 3 handled by Tick, 4
        /// checked when button 0 is pressed in AskToStart.
        /// </summary>
        sbyte _requested;
        /// <summary>
        /// Time of entering WaitForDeal, in _program._currentTime units; Tick waits 500/1000 past
        /// it before starting.
        /// </summary>
        double _time;
        /// <summary>
        /// Full-list game number of the video to play; VideoShowVideo sets it before
        /// VideoStartAnimPlayback reads it, and it is -1 until then.
        /// </summary>
        int _vidFullGameNum;

        // ========================================================
        // publics:-

        public enum TutStage
        {
            Unset = 0,
            AskToStart = 1,
            WaitForDeal,
            Doing,
            TutPlay,            // Part of the tutorial where they part play the game
            TutPlayNoMoves,     // No more moves part of the subtutorial
            Done
        };
        /// <summary>
        /// Current tutorial phase; it is only acted on while _on is true, and most input and render
        /// handlers branch on it.
        /// </summary>
        public TutStage Stage;

        public TextContainer BackText;
        public Texture Tex;

        // ========================================================
        // Structures:-

        public enum TutBoxPos
        {
            Center,
            Left,
            Right
        };

        /// <summary>
        /// One hint step. CardsWhich uses the pile codes tested in SetupFrameFromCards (10
        /// foundations, 600 reserves, 400 deck, 500 waste); Token is the language key of the
        /// message and BoxPos places the box horizontally.
        /// </summary>
        class TutStage2
        {
            public int CardsWhich;      // 10 = Foundation, 600 = reserve, 400 = deck, 500 = waste
            /// <summary>
            /// A NumCards of zero or less makes SetupFrameFromCards span every group of that pile
            /// type from CardStart onward.
            /// </summary>
            public int CardStart;
            public int NumCards;

            public string Token;
            public TutBoxPos BoxPos;
            public float BoxPosX;       // If not TUT_BOX_POS_CENTER
            public float BoxPosY;
        };

        /// <summary>
        /// Asserts that the game and its gen object exist, creates an unloaded texture that
        /// CreateGraphics loads on demand, then resets all state through Init.
        /// </summary>
        public Tutorials(SolGame game)
        {
            _game = game;

            Log.Assert((_game != null), "No game.");

            _gen = game.GetGen();
            Log.Assert((_gen != null), "No gen.");

            // _program must be set before Init, because Init calls UpdateTextScales, which reads
            // _program._window.
            _program = _game.GetProgram();
            Tex = new Texture(_program, null, false);

            Init();
        }

        /// <summary>
        /// Resets everything to the off state with no request, no box and no buttons, and
        /// re-derives the platform layout metrics.
        /// </summary>
        public void Init()
        {
            Stage = TutStage.Unset;
            BackText = null;

            _on = false;
            _requested = 0;
            _time = 0;

            _backOn = false;
            _frameOn = false;
            _numButtons = 0;

            for (int t = 0; t < TUT_MAX_BUTTONS; t++)
            {
                _butTexts[t] = null;
            }

            TUT_BACK_MAX_WIDTH = 0;
            TUT_BUTTON_YGAP = 0;
            TUT_TEXT_X_MARGIN = 0;
            TUT_TEXT_Y_MARGIN = 0;
            TUT_BUTTON_P_W = 0.0f;
            TUT_BUTTON_P_H = 0.0f;
            TUT_BUTTON_L_W = 0.0f;
            TUT_BUTTON_L_H = 0.0f;
            TUT_TEXT_SCALE_P = Vector2.Zero;
            TUT_TEXT_SCALE_L = Vector2.Zero;
            TUT_BUTTON_W = 0.0f;
            TUT_BUTTON_H = 0.0f;
            TUT_TEXT_SCALE_D = Vector2.Zero;
            // Must follow the zeroing above; in the other order the platform values would be
            // wiped.
            UpdateTextScales();

            _curStage2 = null;
            _stages = new List<TutStage2>();
            _curStage = 0;

            _vidFullGameNum = -1;
        }

        /// <summary>
        /// Tablet, phone and desktop each get their own metrics: mobile fills the portrait and
        /// landscape sets, desktop fills only the D scale and base button size. The window then
        /// adjusts each text scale for wide or narrow screens. SetupBackBox and the renderer read
        /// these fields directly, so they always use whatever this call last set.
        /// </summary>
        public void UpdateTextScales()
        {
            if (Platform.IsMobile())
            {
                if (Platform.IsTablet())
                {
                    TUT_TEXT_SCALE_P.SetFrom(1.6f, 1.2f);
                    TUT_TEXT_SCALE_L.SetFrom(1.4f, 1.6f);
                    TUT_BACK_MAX_WIDTH = 320;
                    TUT_BUTTON_P_W = 110;
                    TUT_BUTTON_P_H = 30;
                    TUT_BUTTON_L_W = 120;
                    TUT_BUTTON_L_H = 40;
                    TUT_BUTTON_YGAP = 10;
                    TUT_TEXT_X_MARGIN = 14;
                    TUT_TEXT_Y_MARGIN = 14;
                }
                else
                {
                    TUT_TEXT_SCALE_P.SetFrom(2.5f, 1.7f);
                    TUT_TEXT_SCALE_L.SetFrom(1.7f, 2.1f);
                    TUT_BACK_MAX_WIDTH = 400;
                    TUT_BUTTON_P_W = 160;
                    TUT_BUTTON_P_H = 40;
                    TUT_BUTTON_L_W = 130;
                    TUT_BUTTON_L_H = 50;
                    TUT_BUTTON_YGAP = 10;
                    TUT_TEXT_X_MARGIN = 14;
                    TUT_TEXT_Y_MARGIN = 14;
                }

                _program._window.AdjustTextScaleForWideAndNarrowScreens(ref TUT_TEXT_SCALE_P);
                _program._window.AdjustTextScaleForWideAndNarrowScreens(ref TUT_TEXT_SCALE_L);
            }
            else
            {
                TUT_TEXT_SCALE_D.SetFrom(1.1f, 1.1f);
                TUT_BACK_MAX_WIDTH = 260;
                TUT_BUTTON_W = 110;
                TUT_BUTTON_H = 30;
                TUT_BUTTON_YGAP = 10;
                TUT_TEXT_X_MARGIN = 10;
                TUT_TEXT_Y_MARGIN = 10;

                _program._window.AdjustTextScaleForWideAndNarrowScreens(ref TUT_TEXT_SCALE_D);
            }
        }


        /// <summary>
        /// Returns true only when it switched the tutorial on. It refuses while a window screen
        /// other than the in-game one is open, while a popup is up, or if the current game has no
        /// interactive tutorial (videos are not counted here). With no request pending it asks only
        /// on a game whose play count is zero. Request code 1 skips the question and goes straight
        /// to WaitForDeal; otherwise, if not already on, it shows the first-game question with OK
        /// and Cancel.
        /// </summary>
        public bool AskIfWishToStart()
        {
            if ((_game.GetMWin(false).IsOn()) &&
                (_game.GetMWin(false).GetCurrentScreen() != SolScreens.InGameScreenId))
            {
                return false;
            }

            if (_game.GetMWin(false).PopupIsOn())
            {
                return false;
            }

            if (DoesCurrentGameHaveATutorial(false) == false)
            {
                return false;
            }

            // So it is OK to ask the user if they need the tutorials or not.
            if (_requested == 0 && _game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions.NumPlays != 0)
            {
                return false;
            }

            // Just to be sure:-
            if (_game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions.NumPlays <= 0)
            {
                _game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions.NumPlays = 1;
            }

            if (_requested == 1)
            {
                _on = true;
                Stage = TutStage.WaitForDeal;
                _time = _program._currentTime;
                _requested = 0;
            }
            else if (_requested == 0 && !_on)
            {
                _on = true;
                Stage = TutStage.AskToStart;

                // _on is already true here, so CreateGraphics loads the frame texture instead of
                // returning early.
                CreateGraphics();
                BackText = new TextContainer(Engine.Languages.GetStringFromTokenWithArg("Tutorials_FirstGameMessage", _gen.GetCurrentGameName()));
                // OK and Cancel: in AskToStart, button 0 moves on to WaitForDeal and button 1
                // switches the tutorial off (see ButtonsCB).
                SetupBackBox(BackText, 1, 1, TutBoxPos.Center, -1);
                CreateGraphics();
            }
            else
            {
                return false;
            }

            _requested = 0;
            return true;
        }

        /// <summary>Request codes given to Requested by the screens.</summary>
        public static class TutorialType
        {
            /// <summary>Goes straight to WaitForDeal from Tick, as the player asked for it.</summary>
            public const sbyte FromHelpWindow = 2;
        }

        /// <summary>
        /// Stores a request code for Tick or AskIfWishToStart to act on; a later call overwrites a
        /// code that has not been handled yet.
        /// </summary>
        public void Requested(sbyte val)
        {
            _requested = val;
        }

        /// <summary>
        /// True if the tutorial player has an interactive tutorial for the current game or, when
        /// includeVideoTutorials is set, if the game's Tutorials object reports a nonzero video
        /// code.
        /// </summary>
        public bool DoesCurrentGameHaveATutorial(bool includeVideoTutorials)
        {
            if (_game.GetTutPlay().DoesCurrentGameHaveTutorial() == true)
            {
                return true;
            }

            if (includeVideoTutorials && _game.GetTutorials().VideoDoesCurrentGameHaveTutorial() > 0)
            {
                return true;
            }

            return false;
        }

        public bool AreOn() { return _on; }
        /// <summary>
        /// Switches off without touching Stage or the box state; DestroyGraphics releases both this
        /// texture and the tutorial player's graphics.
        /// </summary>
        public void TurnOff()
        {
            _on = false;
            DestroyGraphics();
        }

        /// <summary>
        /// On a new deal while active, restarts the wait so Tick begins the tutorial 0.5 time units
        /// after it; does nothing when off.
        /// </summary>
        public void NewGame()
        {
            if (!_on)
            {
                return;
            }

            Stage = TutStage.WaitForDeal;
            _time = _program._currentTime;

            _requested = 0;             // Just started anyway.
        }

        /// <summary>
        /// Game over goes to the tutorial player only during the two interactive phases; true means
        /// the tutorial player took it.
        /// </summary>
        public bool ProcessGameOver() // Return true if we've processed a "game over"
        {
            if (!_on)
            {
                return false;
            }

            if (Stage == TutStage.TutPlay || Stage == TutStage.TutPlayNoMoves)
            {
                _game.GetTutPlay().GameOver();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true with nothing loaded when the tutorial is off and no video is playing.
        /// Otherwise it loads the frame texture if it is not loaded yet, then the tutorial player's
        /// graphics, and returns false if either load fails.
        /// </summary>
        public bool CreateGraphics()
        {
            if (!_on && !_game.GetAnimPlayer().IsPlaying())
            {
                return true;        // No need
            }

            if (!Tex.IsOk())
            {
                if (!Tex.Load("Content/Solitaire/Misc/Tutorials.png", true, Texture.AlphaType.FromFile))
                {
                    return false;
                }
            }

            if (!_game.GetTutPlay().CreateGraphics())
            {
                return false;
            }

            return true;
        }

        public void DestroyGraphics()
        {
            _game.GetTutPlay().DestroyGraphics();
            Tex.Destroy();
        }

        /// <summary>
        /// Per-frame driver. It first turns pending requests into state: code 2 goes to
        /// WaitForDeal, and code 3 enters AskToStart and leaves code 2 pending, so the next Tick
        /// moves on to WaitForDeal. Then, in WaitForDeal, it waits for the delay and for animations
        /// to finish, picks the interactive tutorial if there is one and the staged hints
        /// otherwise, and marks the deal as a tutorial game. In TutPlay it forwards the tick.
        /// </summary>
        public void Tick()
        {
            if (_requested == 0 && !_on)
            {
                return;
            }

            if (_requested == 2)
            {
                _on = true;
                Stage = TutStage.WaitForDeal;
                _time = _program._currentTime;

                _requested = 0;
            }
            else if (_requested == 3)
            {
                _on = true;
                Stage = TutStage.AskToStart;

                CreateGraphics();
                _requested = 2;
            }

            if (!_on)
            {
                return;
            }

            switch (Stage)
            {
                case TutStage.WaitForDeal:
                {
                    // Example: entering WaitForDeal at time 10.0 starts the tutorial on the first
                    // tick after 10.5 in which no card animation is on.
                    if ((_program._currentTime > _time + 500.0 / 1000.0) &&
                        !_game.GetAnim().IsOn())
                    {
                        CreateGraphics();

                        // An interactive tutorial takes priority; staged hints are used only for
                        // games without one.
                        if (_game.GetTutPlay().DoesCurrentGameHaveTutorial())
                        {
                            Stage = TutStage.TutPlay;
                            _game.GetTutPlay().NewGame();
                        }
                        else
                        {
                            Start();        // For this game
                            Stage = TutStage.Doing;
                        }

                        // Flags the current deal as a tutorial game on each transition out of
                        // WaitForDeal.
                        _gen.GenCurrent.Vars.TutorialGame = true;
                    }
                    break;
                }

                case TutStage.TutPlay:
                {
                    _game.GetTutPlay().Tick();
                    break;
                }
            }
        }

        /// <summary>
        /// Handles a press on button buttonNum of the current box. TutPlayNoMoves has its own
        /// choice buttons; in the other stages button 0 advances and button 1 cancels.
        /// </summary>
        public void ButtonsCB(int buttonNum)
        {
            // Button mapping: with the game over, the two buttons are normal game (action 1) and
            // menu (action 2); otherwise the three are assisted game (0), normal game (1) and menu
            // (2). Any other index falls through to the menu action.
            if (Stage == TutStage.TutPlayNoMoves)
            {
                sbyte action;
                if (_gen.GenCurrent.GameOver)
                {
                    if (buttonNum == 0)
                    {
                        action = 1;
                    }
                    else if (buttonNum == 1)
                    {
                        action = 2;
                    }
                    else
                    {
                        action = 2;
                    }
                }
                else
                {
                    if (buttonNum == 0)
                    {
                        action = 0;
                    }
                    else if (buttonNum == 1)
                    {
                        action = 1;
                    }
                    else if (buttonNum == 2)
                    {
                        action = 2;
                    }
                    else
                    {
                        action = 2;
                    }
                }

                // Actions 0 and 1 both quit the current game, shut the tutorial down and deal a
                // new game through the game menu.
                if (action == 0 || action == 1)
                {
                    _game.GetScreens(false).GetMainCC().QuitGame(0);

                    Stage = TutStage.Done;
                    _on = false;

                    TurnOffBackBox(); DestroyGraphics();

                    _game.GetGameMenu().NewCB(null);

                    TurnOffBackBox();
                }

                // Assisted game then turns the tutorial back on in WaitForDeal, so Tick restarts
                // it on the new deal; request code 1 is also left pending.
                if (action == 0)
                {
                    Stage = TutStage.WaitForDeal;
                    _time = _program._currentTime;
                    _on = true;
                    _requested = 1;
                }

                // Menu action: returns to the main menu, quits the game, switches the tutorial off
                // and tells the player with a popup.
                if (action == 2)
                {
                    TurnOffBackBox();

                    _game.GetGameMenu().ReturnToMainMenu(SolGameMenu.GameMenuRmmType.TutorialsEnding);

                    _game.GetScreens(false).GetMainCC().QuitGameCB();

                    _on = false;
                    TurnOffBackBox(); DestroyGraphics();

                    _game.GetMWin(false).PopupMessage(Engine.Languages.LS("Tutorials_ReturnMenu"));
                }

                return;
            }

            // Outside TutPlayNoMoves only buttons 0 and 1 do anything, and button 0 acts only in
            // AskToStart and Doing.
            if (buttonNum == 0)
            {
                switch (Stage)
                {
                    case TutStage.AskToStart:
                    {
                        // With request code 4, OK only switches off and leaves code 2 pending,
                        // which Tick turns into a fresh WaitForDeal start on its next call.
                        if (_requested == 4)
                        {
                            _requested = 2;
                            _on = false;
                            return;
                        }

                        TurnOffBackBox();

                        Stage = TutStage.WaitForDeal;
                        _time = _program._currentTime;

                        break;
                    }

                    case TutStage.Doing:
                    {
                        // GoToNextStage returns false once it has moved past the closing message,
                        // which ends the staged tutorial.
                        if (!GoToNextStage())
                        {
                            Stage = TutStage.Done;
                            _on = false;

                            TurnOffBackBox();
                            DestroyGraphics();
                            break;
                        }

                        break;
                    }
                }
            }
            else if (buttonNum == 1)
            {
                // Button 1 (Cancel) switches off from any stage other than TutPlayNoMoves and
                // leaves Stage as it was.
                _on = false;

                TurnOffBackBox(); DestroyGraphics();
            }
        }

        /// <summary>
        /// True only while the tutorial is on and a box is set up.
        /// </summary>
        public bool IsBoxOn()
        {
            if (!AreOn())
            {
                return false;
            }

            return (_backOn);
        }

        /// <summary>
        /// Hides the box and buttons; _butDims keeps its old values, but _numButtons of 0 stops
        /// them being drawn or hit-tested.
        /// </summary>
        public void TurnOffBackBox()
        {
            _backOn = false;
            _numButtons = 0;

            for (int t = 0; t < TUT_MAX_BUTTONS; t++)
            {
                _butTexts[t] = null;
            }

            BackText = null;
        }

        /// <summary>
        /// Stores corners (x1,y1)-(x2,y2) as position and size; for example (10,20)-(50,80) gives X
        /// 10, Y 20, W 40 and H 60.
        /// </summary>
        public void SetupFramePure(bool on, float x1, float y1, float x2, float y2)
        {
            _frameOn = on;
            _frameDim.X = x1; _frameDim.Y = y1;
            _frameDim.W = x2 - x1; _frameDim.H = y2 - y1;
        }

        /// <summary>
        /// Lays out the message box and its buttons; null or empty text hides the box instead.
        /// okButton 0 means no buttons, 1 an OK button and 2 an End button; a nonzero cancelButton
        /// adds Cancel only when okButton is nonzero. In TutPlayNoMoves both flags are ignored, and
        /// the game-over state picks two or three choice buttons.
        /// </summary>
        public void SetupBackBox(TextContainer text, sbyte okButton, sbyte cancelButton, TutBoxPos pos, int which = -1)
        {
            // Text size
            if (text == null || text.IsEmpty())
            {
                TurnOffBackBox();
                return;
            }

            // A new container holding the same text is made unless the caller passed BackText
            // itself.
            if (text != BackText)
            {
                BackText = new TextContainer(text.Text);
            }

            _backOn = true;
            _numButtons = 0;

            if (Stage == TutStage.TutPlayNoMoves)
            {
                if (_gen.GenCurrent.GameOver)
                {
                    _butTexts[0] = Engine.Languages.LS("Tutorials_ButtonNormalGame");
                    _butTexts[1] = Engine.Languages.LS("Tutorials_ButtonMenu");
                    _numButtons = 2;
                }
                else
                {
                    _butTexts[0] = Engine.Languages.LS("Tutorials_ButtonAssistedGame");
                    _butTexts[1] = Engine.Languages.LS("Tutorials_ButtonNormalGame");
                    _butTexts[2] = Engine.Languages.LS("Tutorials_ButtonMenu");
                    _numButtons = 3;
                }
            }
            else
            {
                if (okButton != 0 && cancelButton != 0)
                {
                    _numButtons = 2;
                }
                else if (okButton != 0)
                {
                    _numButtons = 1;
                }
                else
                {
                    _numButtons = 0;
                }

                if (okButton == 2)
                {
                    _butTexts[0] = Engine.Languages.LS("Tutorials_ButtonEnd");
                }
                else
                {
                    _butTexts[0] = Engine.Languages.LS("Common_ButtonOk");
                }

                _butTexts[1] = Engine.Languages.LS("Popup_Cancel");
            }

            // Work out size:-

            _game.GetFont().SetColour(1.0f, 1.0f, 1.0f);
            // Measures with the same platform and orientation scale that RenderPostCards draws
            // with, so the measured size matches the drawn text.
            SetFontScale();

            // Called with false where RenderPostCards passes true; here it only supplies the text
            // size, wrapped at TUT_BACK_MAX_WIDTH, as boxw and boxh.
            _game.GetFont().DrawMultilineText(0, 0,
                TUT_BACK_MAX_WIDTH, 480,
                Font.TextAlign.Left, Font.VertTextAlign.Top,
                BackText, false, 0,
                null,
                out var boxw, out var boxh,
                out _, out _);

            // Calc button size:-

            float buttonW;
            float buttonH;

            if (Platform.IsMobile())
            {
                if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                {
                    buttonW = TUT_BUTTON_P_W;
                    buttonH = TUT_BUTTON_P_H;
                }
                else
                {
                    buttonW = TUT_BUTTON_L_W;
                    buttonH = TUT_BUTTON_L_H;
                }
            }
            else
            {
                // Desktop buttons grow with the window's widescreen ratio; their height stays
                // fixed.
                buttonW = TUT_BUTTON_W * _program._window._xWidescreenRatio;
                buttonH = TUT_BUTTON_H;
            }

            if (Platform.IsMobile())
            {
                if (Stage == TutStage.TutPlayNoMoves)
                {
                    // The mobile choice buttons are made 1.5 times wider.
                    buttonW *= 1.5f;
                }
            }

            // Widens the box so the buttons fit side by side with spare room. Example: two desktop
            // buttons 110 wide at ratio 1 need a boxw of at least 231 (2.1 x 110), so a 200-wide
            // text becomes 242 (2.2 x 110).
            if (_numButtons == 3)   // The wider ones
            {
                if (boxw < buttonW * 3.1f)
                {
                    boxw = buttonW * 3.3f;
                }
            }
            else if (_numButtons == 2)
            {
                if (boxw < buttonW * 2.1f)
                {
                    boxw = buttonW * 2.2f;
                }
            }
            else if (_numButtons == 1)
            {
                if (boxw < buttonW * 1.1f)
                {
                    boxw = buttonW * 1.1f;
                }
            }

            // Adds three margins to the text size, plus one button row and a gap below. Example on
            // desktop: 242x60 text gives a box of 272 by 60+30+30+10 = 130.
            _backDim.W = boxw + TUT_TEXT_X_MARGIN * 3;
            _backDim.H = boxh + TUT_TEXT_Y_MARGIN * 3 + buttonH + TUT_BUTTON_YGAP;

            if (_numButtons == 3 && Platform.IsMobile())
            {
                // Mobile stacks the three buttons vertically, so it adds two more rows, each a
                // button height plus half a gap.
                _backDim.H += (buttonH + TUT_BUTTON_YGAP / 2.0f) * 2.0f;
            }

            // Centres the box vertically on 240, the middle of the 480-high layout.
            _backDim.Y = 240 - _backDim.H / 2;

            Vector3 pos3 = Vector3.Zero;

            if (which == 500)
            {
                pos3 = _gen.GenCurrent.Waste._vars.Pos;
            }
            else if (which == 400)
            {
                pos3 = _gen.GenCurrent.Deck._vars.Pos;
            }
            else if (which == 600)
            {
                if (_gen.GenCurrent.Reserves.NumGroups > 0)
                {
                    for (int t = 0; t < _gen.GenCurrent.Reserves.NumGroups; t++)
                    {
                        pos3 += _gen.GenCurrent.Reserves[t]._vars.Pos;
                    }
                    pos3.X /= _gen.GenCurrent.Reserves.NumGroups;
                    pos3.Y /= _gen.GenCurrent.Reserves.NumGroups;
                    pos3.Z /= _gen.GenCurrent.Reserves.NumGroups;
                }
            }

            // Center puts the box's middle at 320, Left starts it at 80 and Right ends it at 560.
            if (pos == TutBoxPos.Center)
            {
                _backDim.X = 320 - _backDim.W / 2;
            }
            else if (pos == TutBoxPos.Left)
            {
                _backDim.X = 80;
            }
            else if (pos == TutBoxPos.Right)
            {
                _backDim.X = 560 - _backDim.W;
            }

            // Don't go off top or right
            if (_backDim.X + _backDim.W > 640)
            {
                _backDim.X = 640 - _backDim.W;
            }
            if (_backDim.X < 0)
            {
                _backDim.X = 0;
            }
            if (_backDim.Y + _backDim.H > 480)
            {
                _backDim.Y = 480 - _backDim.H;
            }
            if (_backDim.Y < 0)
            {
                _backDim.Y = 0;
            }

            // Default row: every button gets the same size and sits one gap above the box's bottom
            // edge.
            for (int k = 0; k < _numButtons; k++)
            {
                _butDims[k].W = buttonW;

                _butDims[k].H = buttonH;
                _butDims[k].Y = _backDim.Y + _backDim.H - buttonH - TUT_BUTTON_YGAP;
            }

            float xx = _backDim.X + _backDim.W / 2;

            if (_numButtons == 3)
            {
                if (Platform.IsMobile())
                {
                    for (int k = 0; k < _numButtons; k++)
                    {
                        if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                        {
                            // Stacked mobile buttons use a fixed width for each orientation and
                            // are centred on 320, not on the box.
                            _butDims[k].W = 300;
                        }
                        else
                        {
                            _butDims[k].W = 220;
                        }

                        _butDims[k].H = buttonH;

                        _butDims[k].X = 320 - _butDims[k].W / 2;
                        // Rows stack upward from the bottom, with k=0 highest. Example with
                        // buttonH 40 and gap 10: k=2 sits at bottom-50, k=1 at bottom-95 and k=0
                        // at bottom-140.
                        _butDims[k].Y = _backDim.Y + _backDim.H - (buttonH + TUT_BUTTON_YGAP / 2) * (3 - k) - TUT_BUTTON_YGAP / 2;
                    }
                }
                else
                {
                    // Desktop: the middle button is centred on the box, and the other two sit one
                    // button width plus 10 to either side.
                    _butDims[1].X = xx - _butDims[0].W / 2;
                    _butDims[0].X = _butDims[1].X - _butDims[0].W - 10;
                    _butDims[2].X = _butDims[1].X + _butDims[0].W + 10;
                }
            }
            else if (_numButtons == 2)
            {
                // Two buttons straddle the centre with a 20 gap: button 0 ends 10 left of centre
                // and button 1 starts 10 right of it.
                _butDims[0].X = xx - _butDims[0].W / 2 - _butDims[0].W / 2 - 10;
                _butDims[1].X = xx + _butDims[0].W / 2 - _butDims[0].W / 2 + 10;
            }
            else if (_numButtons == 1)
            {
                _butDims[0].X = xx - _butDims[0].W / 2;
            }
        }

        /// <summary>
        /// Sets the text scale for the platform and orientation. Given text and a positive
        /// maxWidth, it also shrinks only the horizontal scale so the string fits. Example: a
        /// 300-wide string with maxWidth 240 gives s = 0.8, so a desktop X scale of 1.1 would
        /// become 0.88.
        /// </summary>
        public void SetFontScale(TextContainer text = null, float maxWidth = 0.0f)
        {
            if (Platform.IsMobile())
            {
                if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                {
                    _game.GetFont().SetScale(TUT_TEXT_SCALE_P);
                }
                else
                {
                    _game.GetFont().SetScale(TUT_TEXT_SCALE_L);
                }
            }
            else
            {
                _game.GetFont().SetScale(TUT_TEXT_SCALE_D);
            }

            if (text != null && maxWidth > 0)
            {
                // The width is measured at the base scale set just above, so s is relative to that
                // scale.
                float stringWidth = _game.GetFont().GetStringWidth(text?.Text, true);
                if (stringWidth > maxWidth)
                {
                    float s = maxWidth / stringWidth;

                    if (Platform.IsMobile())
                    {
                        if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                        {
                            _game.GetFont().SetScale(TUT_TEXT_SCALE_P.X * s, TUT_TEXT_SCALE_P.Y);
                        }
                        else
                        {
                            _game.GetFont().SetScale(TUT_TEXT_SCALE_L.X * s, TUT_TEXT_SCALE_L.Y);
                        }
                    }
                    else
                    {
                        _game.GetFont().SetScale(TUT_TEXT_SCALE_D.X * s, TUT_TEXT_SCALE_D.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Draws nothing in any stage; it only returns early when off or in TutPlay.
        /// </summary>
        public void RenderPreCards()
        {
            if (!_on)
            {
                return;
            }

            if (Stage == TutStage.TutPlay)
            {
                return;
            }
        }

        /// <summary>
        /// Texture-coordinate size of each corner slice used by RenderBox.
        /// </summary>
        const float TUT_FL = 0.1f;

        /// <summary>
        /// Draws over the cards. In TutPlay the tutorial player does all the drawing. Otherwise the
        /// boxes are drawn first with blending and the text on top, using the same scale choice as
        /// SetupFontScale's base case so layout and drawing agree. The 2D state is restored only if
        /// the prepare call reported that it changed it.
        /// </summary>
        public void RenderPostCards()
        {
            if (!_on)
            {
                return;
            }

            if (Stage == TutStage.TutPlay)
            {
                _game.GetTutPlay().Render();
                return;
            }

            bool needRestore = _program._graphics.PrepareFor2DWithOrientationIfNeeded(true);
            _program._graphics.EnableDefaultBlendingType();

            if (_backOn)
            {
                RenderBox(_backDim);
            }

            for (int k = 0; k < _numButtons; k++)
            {
                RenderBox(_butDims[k]);
            }

            _program._graphics.DisableBlending();

            _game.GetFont().PrepareForDrawingWithOrientation();
            _game.GetFont().SetColour(1.0f, 1.0f, 1.0f);

            if (Platform.IsMobile())
            {
                if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                {
                    _game.GetFont().SetScale(TUT_TEXT_SCALE_P);
                }
                else
                {
                    _game.GetFont().SetScale(TUT_TEXT_SCALE_L);
                }
            }
            else
            {
                _game.GetFont().SetScale(TUT_TEXT_SCALE_D);
            }

            if (_backOn)
            {
                _game.GetFont().DrawMultilineText(_backDim.X + TUT_TEXT_X_MARGIN, _backDim.Y + TUT_TEXT_Y_MARGIN,
                    _backDim.W - TUT_TEXT_X_MARGIN - TUT_TEXT_X_MARGIN, _backDim.H - TUT_TEXT_Y_MARGIN - TUT_TEXT_Y_MARGIN,
                    Font.TextAlign.Left, Font.VertTextAlign.Top,
                    BackText, true, 0);
            }

            for (int k = 0; k < _numButtons; k++)
            {
                // Each label is drawn at the centre of its button rectangle.
                float xx = _butDims[k].X + _butDims[k].W / 2;
                float yy = _butDims[k].Y + _butDims[k].H / 2;

                _game.GetFont().DrawStringAlign(xx, yy, _butTexts[k]);
            }

            _game.GetFont().RestoreAfterDrawing();

            if (needRestore)
            {
                _program._graphics.RestoreAfter2D();
            }
        }

        /// <summary>
        /// Draws a nine-slice frame for the given rectangle from the 0 to 0.5 region of Tex, with
        /// 8-unit corners; an alpha below 1 fades the whole box.
        /// </summary>
        public void RenderBox(in Dimension dim, float alpha = 1.0f)
        {
            Texture tex = Tex;
            ref readonly Dimension dimBack = ref dim;

            float tu1 = 0.0f;
            float tv1 = 0.0f;
            float tu2 = TUT_FRAME_BLEND_FACT_1;
            float tv2 = TUT_FRAME_BLEND_FACT_2;
            float minx = 8;
            float miny = 8;
            float xdiv = TUT_FL;
            float ydiv = TUT_FL;

            ColourRGBA col = alpha == 1.0f ? _whiteCol : new ColourRGBA(1, 1, 1, alpha);

            RenderTextureInPartsRatioed(tex, dimBack, tu1, tv1, tu2, tv2, minx, miny, xdiv, ydiv, col);
        }

        /// <summary>
        /// Nine-slice: the corners are drawn at a fixed minx by miny size, the edges stretch in one
        /// direction and the centre in both, so the border keeps its shape as the box resizes.
        /// Texture columns are split at tu1+xdiv and tu2-xdiv, and rows at tv1+ydiv and tv2-ydiv.
        /// With RenderBox's values, the corners use 0 to 0.1 and 0.4 to 0.5, and the centre uses
        /// 0.1 to 0.4.
        /// </summary>
        public void RenderTextureInPartsRatioed(Texture tex, in Dimension dim,
            float tu1, float tv1, float tu2, float tv2, float minx, float miny, float xdiv,
            float ydiv, in ColourRGBA col)
        {
            float xxx = minx;
            float yyy = miny;

            tex.SetColour(col);

            // Top left
            tex.SetPosition(dim.X, dim.Y, xxx, yyy);
            tex.DrawPart(tu1, tv1, tu1 + xdiv, tv1 + ydiv);

            // Top middle
            tex.SetPosition(dim.X + xxx, dim.Y, dim.W - xxx - xxx, yyy);
            tex.DrawPart(tu1 + xdiv, tv1, tu2 - xdiv, tv1 + ydiv);

            // Top right
            tex.SetPosition(dim.X + dim.W - xxx, dim.Y, xxx, yyy);
            tex.DrawPart(tu2 - xdiv, tv1, tu2, tv1 + ydiv);

            // Middle left
            tex.SetPosition(dim.X, dim.Y + yyy, xxx, dim.H - yyy - yyy);
            tex.DrawPart(tu1, tv1 + ydiv, tu1 + xdiv, tv2 - ydiv);

            // Middle middle
            tex.SetPosition(dim.X + xxx, dim.Y + yyy, dim.W - xxx - xxx, dim.H - yyy - yyy);
            tex.DrawPart(tu1 + xdiv, tv1 + ydiv, tu2 - xdiv, tv2 - ydiv);

            // Middle right
            tex.SetPosition(dim.X + dim.W - xxx, dim.Y + yyy, xxx, dim.H - yyy - yyy);
            tex.DrawPart(tu2 - xdiv, tv1 + ydiv, tu2, tv2 - ydiv);

            // Bottom left
            tex.SetPosition(dim.X, dim.Y + dim.H - yyy, xxx, yyy);
            tex.DrawPart(tu1, tv2 - ydiv, tu1 + xdiv, tv2);

            // Bottom middle
            tex.SetPosition(dim.X + xxx, dim.Y + dim.H - yyy, dim.W - xxx - xxx, yyy);
            tex.DrawPart(tu1 + xdiv, tv2 - ydiv, tu2 - xdiv, tv2);

            // Bottom right
            tex.SetPosition(dim.X + dim.W - xxx, dim.Y + dim.H - yyy, xxx, yyy);
            tex.DrawPart(tu2 - xdiv, tv2 - ydiv, tu2, tv2);

            // Resets the texture coordinates after the partial draws.
            tex.RestoreTexCoordinates();
        }

        /// <summary>
        /// While active, mouse moves are claimed on desktop and never on mobile.
        /// </summary>
        public bool MoveMouse()
        {
            if (!_on)
            {
                return false;
            }

            if (Platform.IsMobile())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the tutorial took the click. During TutPlay input passes through to
        /// the game. Over a button, only a release of mouse button 0 calls ButtonsCB, but presses
        /// are still swallowed. Away from the buttons, desktop swallows every click while the
        /// tutorial is on and mobile lets them through.
        /// </summary>
        public bool MouseButtonPressed(sbyte button, bool down)
        {
            if (!_on)
            {
                return false;
            }

            if (Stage == TutStage.TutPlay)
            {
                return false;
            }

            int? overButtonNum = GetMouseButtonUnderCursor();
            if (overButtonNum != null)
            {
                if (button != 0 || down)
                {
                    return true;
                }

                ButtonsCB(overButtonNum.Value);
                return true;
            }

            if (Platform.IsMobile())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Half-open hit test against the first _numButtons rectangles; the lowest index wins where
        /// they overlap, and null means the cursor is over none.
        /// </summary>
        private int? GetMouseButtonUnderCursor()
        {
            ref Vector2 v = ref _game.GetMousePos();

            for (int t = 0; t < _numButtons; t++)
            {
                ref Dimension dim = ref _butDims[t];
                if (v.X >= dim.X && v.X < dim.X + dim.W)
                {
                    if (v.Y >= dim.Y && v.Y < dim.Y + dim.H)
                    {
                        return t;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Moves the cursor onto a button. With the cursor over no button it goes to button 0, or
        /// to button 1 when pushing right and there are two or more. Over a button, left and right
        /// step one along and stop at the ends. Returns true while active outside TutPlay, whether
        /// or not the cursor moved.
        /// </summary>
        public bool HandleDPadControl(sbyte xDir, sbyte a)
        {
            if (!_on)
            {
                return false;
            }

            if (Stage == TutStage.TutPlay)
            {
                return false;
            }

            int? sel = null;
            int? overButtonNum = GetMouseButtonUnderCursor();

            if (overButtonNum == null)
            {
                if (_numButtons > 0)
                {
                    sel = 0;
                    if (_numButtons > 1 && xDir > 0)
                    {
                        sel = 1;
                    }
                }
            }
            else
            {
                if (xDir < 0 && overButtonNum.Value > 0)
                {
                    sel = overButtonNum.Value - 1;
                }
                else if (xDir > 0 && overButtonNum.Value < _numButtons - 1)
                {
                    sel = overButtonNum.Value + 1;
                }
            }

            if (sel != null)
            {
                ref Dimension dim = ref _butDims[sel.Value];
                // The cursor goes to the chosen button's centre through the window's ratioed
                // setter.
                Vector2 v = new Vector2(dim.XCenter, dim.YCenter);
                _program._window.SetCursorPosRatioed(v);
            }

            return true;
        }

        /// <summary>
        /// Blocks the game menu only while the start question or the no-moves choice is on screen.
        /// </summary>
        public bool AllowGameMenuToOperate()
        {
            if (!_on)
            {
                return true;
            }

            if (Stage == TutStage.AskToStart)
            {
                return false;
            }

            if (Stage == TutStage.TutPlayNoMoves)
            {
                return false;
            }

            return true;
        }

        // ===========
        // VFUNCS:-
        // ===========

        public bool Start()
        {
            Log.Error("No tutorials set for game " + _game.GetGen().CurrentGame);
            return false;
        }

        /// <summary>
        /// Returns true while there is still a box to show. It steps _curStage forward: inside the
        /// list it applies that stage, exactly at the count it clears the frame and shows the
        /// closing message with a single End button, and past that it returns false. Example with 3
        /// stages: stepping to 1 and 2 applies those stages, to 3 shows the closing box, and to 4
        /// returns false.
        /// </summary>
        public bool GoToNextStage()  // 0 = is over
        {
            _curStage++;
            if (_curStage >= _stages.Count)
            {
                if (_curStage == _stages.Count)
                {
                    SetupFramePure(false, 0.0f, 0.0f, 0.0f, 0.0f);

                    string msgRules;

                    // Mobile and desktop get different rules wording, which is inserted into the
                    // closing message.
                    if (Platform.IsMobile())
                    {
                        msgRules = Languages.LS("Tutorias_TheRulesButton")?.Text;
                    }
                    else
                    {
                        msgRules = Languages.LS("Tutorias_TheRulesKey")?.Text;
                    }

                    string msg = Languages.GetStringFromTokenWithArg("Tutorias_EngGameMsg", msgRules);

                    SetupBackBox(new TextContainer(msg),
                        2, 0, TutBoxPos.Center);

                    return true;
                }
                return false;
            }

            ApplyStage();

            return true;
        }

        /// <summary>
        /// Shows the current stage: it frames the stage's piles and opens its message box with one
        /// button at the stage's position. Returns false when the list is missing, the index is out
        /// of range or the entry is null.
        /// </summary>
        public bool ApplyStage()
        {
            if (_stages == null)
            {
                return false;
            }

            if (_curStage < 0 || _curStage >= _stages.Count)
            {
                return false;
            }

            _curStage2 = _stages[_curStage];

            if (_curStage2 == null)
            {
                return false;
            }

            SetupFrameFromCards(_curStage2.CardsWhich, _curStage2.CardStart, _curStage2.NumCards);

            sbyte done;

            if (_curStage >= _stages.Count)
            {
                done = 2;
            }
            else
            {
                done = 1;
            }

            SetupBackBox(Languages.LS(_curStage2.Token), done, 0, _curStage2.BoxPos, _curStage2.CardsWhich);

            return true;
        }

        /// <summary>
        /// Computes the bounding box of pile positions and stores it as the frame. which picks the
        /// pile type (10 foundations, 600 reserves, 400 deck, 500 waste). A num above zero covers
        /// groups start to start+num-1; otherwise every group of that type from start is used, and
        /// deck and waste count as one group. Unknown codes leave the frame unchanged.
        /// </summary>
        public void SetupFrameFromCards(int which, int start, int num)
        {
            int stop = 0;
            if (num > 0)
            {
                stop = start + num;
            }
            else if (which == 10)
            {
                stop = _game.GetGen().GenCurrent.Foundations.NumGroups;
            }
            else if (which == 600)
            {
                stop = _game.GetGen().GenCurrent.Reserves.NumGroups;
            }
            else if (which == 400)
            {
                stop = 1;
            }
            else if (which == 500)
            {
                stop = 1;
            }
            else
            {
                return;
            }

            float xmin = 0.0f;
            float ymin = 0.0f;
            float xmax = 0.0f;
            float ymax = 0.0f;

            for (int t = start; t < stop; t++)
            {
                Vector3? posIn = null;

                if (which == 10)
                {
                    posIn = _game.GetGen().GenCurrent.Foundations[t]._vars.Pos;
                }
                else if (which == 600)
                {
                    posIn = _game.GetGen().GenCurrent.Reserves[t]._vars.Pos;
                }
                else if (which == 400)
                {
                    posIn = _game.GetGen().GenCurrent.Deck._vars.Pos;
                }
                else if (which == 500)
                {
                    posIn = _game.GetGen().GenCurrent.Waste._vars.Pos;
                }
                else
                {
                    return;
                }

                if (posIn == null)
                {
                    return;
                }

                // The first visited pile seeds all four bounds, so no sentinel values are needed.
                if (t == start)
                {
                    xmin = posIn.Value.X;
                    xmax = posIn.Value.X;
                    ymin = posIn.Value.Y;
                    ymax = posIn.Value.Y;
                }
                else
                {
                    if (posIn.Value.X < xmin)
                    {
                        xmin = posIn.Value.X;
                    }
                    if (posIn.Value.X > xmax)
                    {
                        xmax = posIn.Value.X;
                    }
                    if (posIn.Value.Y < ymin)
                    {
                        ymin = posIn.Value.Y;
                    }
                    if (posIn.Value.Y > ymax)
                    {
                        ymax = posIn.Value.Y;
                    }
                }
            }

            // Pads the box around the pile positions by CardWidth2 and CardHeight2, plus a border
            // of 1 horizontally and 1.5 vertically.
            float bwidth = 1.0f;
            float tdepth = 1.5f;

            xmin -= _game.GetLoadCards().CardWidth2 + bwidth;
            xmax += _game.GetLoadCards().CardWidth2 + bwidth;
            ymin -= _game.GetLoadCards().CardHeight2 + tdepth;
            ymax += _game.GetLoadCards().CardHeight2 + tdepth;

            // Y is negated and its ends swapped; for example padded bounds of Y 10 to 30 give a
            // frame from -30 to -10.
            SetupFramePure(true, xmin, -ymax, xmax, -ymin);
        }

        /// <summary>
        /// Returns 0 for no video, 1 when the game has its own video, and 2 for the spider games
        /// that play another game's video, chosen by VideoGetVideoGameCodeForCurrentGame.
        /// </summary>
        public sbyte VideoDoesCurrentGameHaveTutorial()
        {
            // Spider 3 suits is same as spider

            if (_gen.CurrentGame == _gen.GG_ALGERIAN_PATIENCE)
                return 1;
            if (_gen.CurrentGame == _gen.GG_CLOCK)
                return 1;
            if (_gen.CurrentGame == _gen.GG_FREECELL)
                return 1;
            if (_gen.CurrentGame == _gen.GG_SIMPLE_SIMON)
                return 1;

            if (_gen.CurrentGame == _gen.GG_SPIDER || _gen.CurrentGame == _gen.GG_SPIDER_3_SUITS)    // Also 3 suit spider
                return 2;

            if (_gen.CurrentGame == _gen.GG_SPIDER_2_SUITS)
                return 1;
            if (_gen.CurrentGame == _gen.GG_SPIDER_1_SUIT)
                return 1;
            if (_gen.CurrentGame == _gen.GG_SPIDERETTE_1_SUIT)
                return 1;
            if (_gen.CurrentGame == _gen.GG_TRI_PEAKS)
                return 1;

            return 0;
        }

        /// <summary>
        /// Defined only for the games that return code 2; any other game logs an internal error and
        /// returns null.
        /// </summary>
        public string VideoGetVideoGameCodeForCurrentGame()
        {
            if (_gen.CurrentGame == _gen.GG_SPIDER || _gen.CurrentGame == _gen.GG_SPIDER_3_SUITS)
            {
                return "SP2S";
            }

            Log.ErrorInternalError();
            return null;
        }

        /// <summary>
        /// Runs only from the main menu screen. Code-1 games play straight away. Code-2 games look
        /// up the other game by its code, store its number and ask with an OK/Cancel popup whose
        /// result goes to VideoStartAnimPlayback; a lookup result of zero or less is treated as
        /// failure.
        /// </summary>
        public void VideoShowVideo()
        {
            if (_game.GetGameState() != SolGame.GameState.MainMenu || !_game.GetMWin(false).IsOn() ||
                    _game.GetMWin(false).GetCurrentScreen() != SolScreens.MainScreenId)
            {
                Log.Error("Not in main menu");
                return;
            }

            if (VideoDoesCurrentGameHaveTutorial() == 1)
            {
                // _vidFullGameNum must be set before playback starts, because
                // VideoStartAnimPlayback reads it.
                _vidFullGameNum = _gen.GetFullListGameNumForCurrentGamesGameNum(_gen.CurrentGame);
                VideoStartAnimPlayback(MWin.PopupResult.Ok);
                return;
            }

            string strVideoGameCode = VideoGetVideoGameCodeForCurrentGame();
            if (strVideoGameCode == null)
            {
                Log.ErrorInternalError();
                return;
            }

            int num = _gen.GetFullListGameNumFromGameCode(strVideoGameCode);
            if (num <= 0)
            {
                Log.ErrorInternalError();
                return;
            }
            _vidFullGameNum = num;

            string msg = Languages.GetStringFromTokenWith2Args("Tutorials_ViewOtherMsg", _gen.GetFullListGameName(num), _gen.GetCurrentGameName());

            if (msg != null)
            {
                _game.GetMWin(false).PopupOkCancel(null, msg, VideoStartAnimPlayback);
            }
        }

        /// <summary>
        /// Runs either directly or as the popup callback, and any result other than OK cancels. It
        /// builds the file info from _vidFullGameNum, passes VideoSetupPlayerCB to the player, and
        /// shows a popup if playback cannot start.
        /// </summary>
        public void VideoStartAnimPlayback(MWin.PopupResult popupResult)
        {
            if (popupResult != MWin.PopupResult.Ok)
            {
                return;
            }

            AnimPlayer.VideoFileInfo vid = new AnimPlayer.VideoFileInfo
            {
                Filename = _gen.GetFullListGameFilenameFromNum(_vidFullGameNum),
                DirType = AnimPlayer.DirType.Tutorials,
                GameCode = _gen.GetFullListGameCodeFromNum(_vidFullGameNum)?.ToString()
            };

            if (!_game.GetAnimPlayer().PlaybackVideoFromFile(
                    vid,
                    AnimPlayer.FromWhere.Tutorials,
                    VideoSetupPlayerCB))
            {
                _game.GetMWin(false).PopupMessage("Sorry", "Could not show tutorials.");
                return;
            }
        }

        /// <summary>
        /// Switches the window to the player screen when the animation player calls back.
        /// </summary>
        public void VideoSetupPlayerCB()
        {
            _game.GetMWin(false).GotoScreen(SolScreens.PlayerScreenId);
        }
    }
}
