/*
 * Runs the end-of-game celebration. Setup picks one of eight card animations with
 * Utilities.RandomNumber and hands that variant's init and tick callbacks, plus Stop, to the card
 * system's custom animation of 52 cards. Each frame, Tick advances the two alternating text
 * effects and the render stage. That stage fades the table out, fades in a scrolling,
 * colour-throbbing background, then cycles a four-second text-blend timer. Render draws the table
 * during the first fade and the animated cards after it, then the text when the user option allows
 * it, and then the darkening overlay. The variant callbacks share _state, which Setup resets to 0
 * so the chosen variant's first tick does its own initialisation, and Stop sets _which to -1 so
 * Tick, Render and IsOn go inert.
 */
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BrasaRix;
using BrasaRix.Cards;
using CardsCore;
using BrasaRix.Cards.GUI;

namespace Solitaire.Core
{
    public class AnimGameOver
    {
        private Program _program;
        private SolGame _game;
        private GenClass _gen;
        private Cards _cards;
        private Anim _anim;
        private ScreenFade _screenFade;

        /// <summary>
        /// Two text objects shown in turn: index 0 holds the congratulations text and index 1 the
        /// game-completed text. _curTextEffect is the one being ticked and drawn, and it is -1
        /// while neither object exists.
        /// </summary>
        private TextEffects[] _textEffects = new TextEffects[2];
        private sbyte _curTextEffect;

        /// <summary>
        /// Step counter shared by whichever variant's tick-all callback is active. Each variant
        /// gives the values its own meaning, so it must be reset to 0 whenever a new variant is
        /// chosen.
        /// </summary>
        private int _state;

        /// <summary>
        /// Working values for variant 1 (Ago2TickAllCB): phase speeds, their drift rates and spin
        /// rates.
        /// </summary>
        private Vector3 _var1;
        private Vector3 _var2;
        private Vector3 _var3;
        private Vector3 _var4;

        private bool _graphicsCreated;
        private Texture _bgTex;
        private TriangleList _triList;

        /// <summary>
        /// Nine background colours used as vertex colours of the background grid. Each channel has
        /// its own throb angle and speed, randomised in Setup and advanced in Render.
        /// </summary>
        private ColourRGBA[] _cols = new ColourRGBA[9];
        private Vector3[] _colAngs = new Vector3[9];
        private Vector3[] _colSpeeds = new Vector3[9];
        /// <summary>
        /// 0 while the table darkens, 1 while the background lightens, then 2 to 19 as four-second
        /// text-blend steps that wrap back to 2.
        /// </summary>
        private sbyte _renderStage;
        private float _dimLevel;
        private const float _dimSpeedMult = 1.0f;
        private float _textBlend;

        /// <summary>
        /// -1 while no game-over sequence is running, otherwise the index of the chosen variant;
        /// Tick, Render and IsOn all test it.
        /// </summary>
        private int _which;
        private float _speed;

        /// <summary>
        /// Shared by every card in variant 0. Each value drifts back and forth between bounds, so
        /// the whole deck's orbit speed and spin swell and reverse together.
        /// </summary>
        private float _a1Adj1 = 1.0f;
        private float _a1Adj2 = 1.0f;
        private float _a1M1 = 1.0f;
        private float _a1M2 = 1.0f;

        private bool _lightsChanged;

        /// <summary>
        /// Set by Tick once the text has run through its first cycle. Render uses it for the
        /// show-text-once option.
        /// </summary>
        private bool _renderedCongratsText;

        /// <summary>
        /// Static, so the background scroll position carries over between runs and between
        /// instances.
        /// </summary>
        private static float _rU1 = 0;
        private static float _rV1 = 0;
        private static float _rU2 = 3.0f;
        private static float _rV2 = 3.0f;
        private static float _rUDir = 1.0f;
        private static float _rVDir = 1.0f;

        private int _congratsTokenNum;
        private string _gameCompletedStr; // Either the game name (if short) or first line (if long name and second part will be second line).
        private string _gameCompletedStr2; // If the game name is too long, this is second line, otherwise null.
        private float _textScaleW;

        private const int NUM_GAME_OVERS = 8;
        private const float BG_GRID = 3.0f;

        /// <summary>
        /// Per-variant state. The AgoTrav fields are sweep timers that variants 5, 6 and 7
        /// initialise.
        /// </summary>
        private Ago4 _ago4;
        private double _ago5NextChangeTime;
        private AgoTrav _flip6;
        private AgoTrav _zrot6;
        private Ago6 _ago6;
        private AgoTrav _flip7;
        private AgoTrav _zrot7;
        private Ago8 ago8;
        private AgoTrav _flip8;
        private AgoTrav _zrot8;
        /// <summary>
        /// Throb angles for variant 7's formula 1; _lastSangx8 holds the previous X angle so a wrap
        /// can be detected.
        /// </summary>
        private float _sangx8;
        private float _sangy8;
        private float _lastSangx8;
        /// <summary>
        /// Time at which the current render stage began, used for the four-second steps.
        /// </summary>
        private double _tick;

        internal AnimGameOver(SolGame game)
        {
            _game = game;
            // Each dependency is asserted present. _which starts at -1, so Tick, Render and IsOn
            // stay off until Setup runs.
            Engine.Log.Assert(_game != null, "No game.");
            _gen = game.GetGen();
            Log.Assert(_gen != null, "No gen.");
            _cards = game.GetCards();
            Log.Assert(_cards != null, "No cards.");
            _anim = game.GetAnim();
            Log.Assert(_anim != null, "No anim.");
            _program = _game.GetProgram();
            _screenFade = new ScreenFade(_program);

            _bgTex = null;
            _triList = null;
            _textEffects[0] = null;
            _textEffects[1] = null;
            _curTextEffect = -1;

            _state = 0;

            _var1 = new Vector3(0, 0, 0);
            _var2 = new Vector3(0, 0, 0);
            _var3 = new Vector3(0, 0, 0);
            _var4 = new Vector3(0, 0, 0);

            _graphicsCreated = false;
            _renderStage = 0;
            _dimLevel = 1.0f;
            _textBlend = 0;

            _which = -1;
            _speed = 0;

            _lightsChanged = false;

            for (int i = 0; i < 9; i++)
                _cols[i] = new ColourRGBA(1, 1, 1, 1);

            _renderedCongratsText = false;

            _congratsTokenNum = -1;
            _gameCompletedStr = null;
            _gameCompletedStr2 = null;
            _textScaleW = 1;
        }

        /***********************************************************************************************************/
        public void Setup(float speed)
        {
            // Background colour phases start anywhere in a full turn, and each channel throbs at a
            // speed between 0.1 and 0.3.
            for (int i = 0; i < 9; i++)
            {
                _colAngs[i].X = Misc.RandFloat(Math.PIF * 2.0f);
                _colAngs[i].Y = Misc.RandFloat(Math.PIF * 2.0f);
                _colAngs[i].Z = Misc.RandFloat(Math.PIF * 2.0f);

                _colSpeeds[i].X = Misc.RandRangeFloat(0.1f, 0.3f);
                _colSpeeds[i].Y = Misc.RandRangeFloat(0.1f, 0.3f);
                _colSpeeds[i].Z = Misc.RandRangeFloat(0.1f, 0.3f);
            }
            // Reset on every run, so each game over starts from the table fade-out with the text
            // hidden.
            _renderStage = 0;
            _dimLevel = 1.0f;
            _textBlend = 0.0f;
            _renderedCongratsText = false;

            // RandomNumber(NUM_GAME_OVERS) picks the variant. The branches below test 0 to 6, and
            // any other value goes to the last variant.
            _which = Utilities.RandomNumber(NUM_GAME_OVERS);
            _speed = speed;

            if (_which == 0)
            {
                // Variant 0 is the only one that registers a per-card tick callback instead of a
                // tick-all callback. Every variant passes 52 cards, the same speed, its own
                // init-card callback, and Stop as the end callback.
                _game.GetCards().SetupCustomAnimation(52, speed,
                                                      null, null,
                                                      Ago1InitCardCB, Ago1TickCardCB,
                                                      Stop, true);
                _anim.ChangeCamera = true;
            }
            else if (_which == 1)
            {
                // Variant 1 leaves _anim.ChangeCamera alone here; Ago2TickAllCB sets it itself
                // once its cards begin growing back.
                _game.GetCards().SetupCustomAnimation(52, speed,
                                                      null, Ago2TickAllCB,
                                                      Ago2InitCardCB, null,
                                                      Stop, true);
            }
            else if (_which == 2)
            {
                _game.GetCards().SetupCustomAnimation(52, speed,
                                                      null, Ago3TickAllCB,
                                                      Ago3InitCardCB, null,
                                                      Stop, true);
                _anim.ChangeCamera = true;
            }
            else if (_which == 3)
            {
                _game.GetCards().SetupCustomAnimation(52, speed,
                                                      null, Ago4TickAllCB,
                                                      Ago4InitCardCB, null,
                                                      Stop, true);
                _anim.ChangeCamera = true;
            }
            else if (_which == 4)
            {
                _game.GetCards().SetupCustomAnimation(52, speed,
                                                      null, Ago5TickAllCB,
                                                      Ago5InitCardCB, null,
                                                      Stop, true);
                _anim.ChangeCamera = true;
            }
            else if (_which == 5)
            {
                _game.GetCards().SetupCustomAnimation(52, speed,
                                                      null, Ago6TickAllCB,
                                                      Ago6InitCardCB, null,
                                                      Stop, true);
                _anim.ChangeCamera = true;
            }
            else if (_which == 6)
            {
                _game.GetCards().SetupCustomAnimation(52, speed,
                                                      null, Ago7TickAllCB,
                                                      Ago7InitCardCB, null,
                                                      Stop, true);
                _anim.ChangeCamera = true;
            }
            else
            {
                _game.GetCards().SetupCustomAnimation(52, speed,
                                                      null, Ago8TickAllCB,
                                                      Ago8InitCardCB, null,
                                                      Stop, true);
                _anim.ChangeCamera = true;
            }

            _state = 0;

            // The congratulations token number is looked up once per run.
            _congratsTokenNum = Languages.GetTokenNumForToken("Game_Congratulations");

            // Must run before CreateGraphics, because CreateGraphics calls SetupTextEffects, which
            // reads _gameCompletedStr, _gameCompletedStr2 and _textScaleW.
            SetGameCompletedTexts();

            // CreateGraphics returns early unless IsOn() is true. IsOn needs _which, set above,
            // and the animation started by SetupCustomAnimation, so this call has to come after
            // both.
            CreateGraphics();

            _game.UpdatePerspectiveNearAndFarPlanes(true);
        }

        /***********************************************************************************************************/
        private void SetGameCompletedTexts(bool useLongNameDebug = false)
        {
            // Cleared first so that a name short enough for one line leaves it null.
            // SetupTextEffects relies on that to choose single-line text.
            _gameCompletedStr2 = null;

            int gameNum = -1;
            if (gameNum < 0)
                gameNum = _gen.CurrentGame;

            _gameCompletedStr = Languages.GetStringFromTokenWithArg("Game_GameCompleted", _gen.GetGameName(gameNum));

            // Both tables are indexed by the current layout value, so each needs an entry for
            // every layout. lenW is the sentence length at or above which the text is split into
            // two lines; maxW is the longest line that still renders at full width.
            int[] lenW = new int[] { 50, 25, 35, 30, 40 };
            int[] maxW = new int[] { 35, 15, 25, 20, 30 };
            int lenMax = lenW[(int)_program.GetCurrentLayout()];
            int maxLen = maxW[(int)_program.GetCurrentLayout()];
            int maxThis;

            // For a long sentence, line one becomes the bare game name and line two the
            // Game_GameCompleted2 string. The longer of the two lines decides the width scale.
            if (_gameCompletedStr.Length >= lenMax)
            {
                _gameCompletedStr = _gen.GetGameName(gameNum);
                _gameCompletedStr2 = Languages.LS("Game_GameCompleted2").Text;
                maxThis = System.Math.Max(_gameCompletedStr.Length, _gameCompletedStr2.Length);
            }
            else
                maxThis = _gameCompletedStr.Length;

            // Equals maxLen / max(maxThis, maxLen), so text up to maxLen characters keeps scale 1
            // and longer text shrinks in proportion. Example for layout 0: maxLen is 35, and a
            // 40-character sentence (under lenMax 50, so not split) gives 35 / 40 = 0.875.
            _textScaleW = 1.0f / ((float)System.Math.Max(maxThis, maxLen) / (float)maxLen);
            Log.DebugShort("L: " + maxThis + ", ML: " + maxLen + " => TW: " + _textScaleW);

            // Upper-casing happens after the lengths are measured. HasContent guards the second
            // line, which is null for short names.
            if (_gameCompletedStr.HasContent())
                _gameCompletedStr = _gameCompletedStr.ToUpper();
            if (_gameCompletedStr2.HasContent())
                _gameCompletedStr2 = _gameCompletedStr2.ToUpper();
        }

        /***********************************************************************************************************/
        public void SetupTextEffects(bool fromTick)
        {
            // A call from Tick reuses the two existing objects and only rebuilds their effect
            // lists. Calls from CreateGraphics and ResolutionChanged create fresh objects and
            // restart the cycle at the congratulations text.
            if (!fromTick)
            {
                _curTextEffect = 0;
                _textEffects[0] = new TextEffects(_program);
                _textEffects[1] = new TextEffects(_program);
            }

            // Base font width and height for each layout, picked by the current layout value. The
            // array must have one entry per layout value.
            Vector2 tws = new Vector2[]
            {
                // FontScale_Elegant
                new Vector2(0.18f, 0.36f),
                // FontScale_Casino
                new Vector2(0.33f, 0.25f),
                // FontScale_Standard
                new Vector2(0.22f, 0.35f),
                // FontScale_Textured
                new Vector2(0.30f, 0.28f),
                // FontScale_Bowler
                new Vector2(0.17f, 0.31f),
            }[(int)_program.GetCurrentLayout()];

            Vector2 sc = new Vector2(1, 1);
            const float zDepth = 1;
            // Text 0 uses the base scale. Text 1 is 10% larger and then multiplied by _textScaleW
            // so that long game names fit. Both texts share the same main position.
            for (int i = 0; i < 2; i++)
            {
                _textEffects[i].SetFont(_game.GetFont());
                if (i == 0)
                    _textEffects[i].SetFontScale(tws.X * sc.X, tws.Y * sc.Y, zDepth);
                else
                    _textEffects[i].SetFontScale(tws.X * 1.1f * _textScaleW * sc.X, tws.Y * 1.1f * _textScaleW * sc.Y, zDepth);
                _textEffects[i].SetMainPos(0, 21, 0);
            }

            // Because of the null-conditional, a missing token hands null to SetString instead of
            // throwing here.
            _textEffects[0].SetString(Languages.LS("Game_Congratulations")?.Text);
            // A null or empty second line means the name fitted on one line. Otherwise the two
            // parts are joined with a newline and set as multiline text.
            if (_gameCompletedStr2.IsEmpty())
                _textEffects[1].SetString(_gameCompletedStr);
            else
            {
                string s = _gameCompletedStr;
                s += "\n";
                s += _gameCompletedStr2;
                _textEffects[1].SetMultilineString(s);
            }

            Vector3 rot = new Vector3(0, 1.2f, -5);

            // One random tint is shared by both texts, so the pair shifts to the same colour. It
            // is rolled again whenever Tick rebuilds the effects.
            float[] col = new float[3];
            for (int i = 0; i < 3; i++)
                col[i] = Misc.RandRangeFloat(0.6f, 1, false);

            // On mobile the tint is scaled by the display's overall brightness value, the same
            // adjustment Render applies to the background colours.
            if (Platform.IsMobile())
            {
                for (int i = 0; i < 3; i++)
                    col[i] *= _game.GetScreens().GetDisplayCC().GetOverallBrightnessVarMobile();
            }

            // pop scales the hold times and len scales the lead-in and tail waits; both are 1
            // here.
            double pop = 1;
            double len = 1;

            // Setup nice eye-catching fonts.

            TextEffects te;
            // Each effect list is cleared before effects are added, so repeated rebuilds from Tick
            // do not stack effects. Tick moves to the other text once IsFinished reports true, so
            // the trailing wait sets the gap before the next text appears.
            te = _textEffects[0];
            te.RemoveAllEffects();
            te.AddSetColourEffect(new ColourRGBA(Colour.White, 0)).SetTimes(0, 3 * len, 0);
            // A step marked WaitForPreviousToFinishBeforeStarting queues behind the step before
            // it; unmarked steps start alongside the step before them.
            te.AddFadeInEffect(0.2f).WaitForPreviousToFinishBeforeStarting();
            te.AddChangeColoursEffect(new ColourRGBA(Colour.White, 1), new ColourRGBA(col[0], col[1], col[2], 1), 0.1f, 0.1f, 0.1f);
            te.AddPulseLettersEffect(0.2f, 0.5f).SetTimes(0, 1, 0);
            te.AddWaitEffect(8 * pop);
            te.AddFadeOutEffect(0.5f).WaitForPreviousToFinishBeforeStarting();
            te.AddWaitEffect(5 * len).WaitForPreviousToFinishBeforeStarting();

            // The completed text fades in, bounces its letters twice with a hold in between, fades
            // out, and then waits 15 * len. That leaves a long pause before the cycle returns to
            // the congratulations text.
            te = _textEffects[1];
            te.RemoveAllEffects();
            te.AddChangeColoursEffect(new ColourRGBA(Colour.White, 1), new ColourRGBA(col[0], col[1], col[2], 1), 0.1f, 0.1f, 0.1f);
            te.AddFadeInEffect(0.2f);
            te.AddWaitEffect(3 * len);
            var teffect = te.AddBounceLettersEffect(0, 1, 0.7f, 0.2f);
            teffect.SetTimes(0, 1, 0);
            teffect.WaitForPreviousToFinishBeforeStarting();
            te.AddWaitEffect(6 * pop).WaitForPreviousToFinishBeforeStarting();
            teffect = te.AddBounceLettersEffect(0, 1, 0.4f, 0.2f);
            teffect.SetTimes(0, 1, 0);
            teffect.WaitForPreviousToFinishBeforeStarting();
            te.AddWaitEffect(5 * pop);
            te.AddFadeOutEffect(0.5f).WaitForPreviousToFinishBeforeStarting();
            te.AddWaitEffect(15 * len).WaitForPreviousToFinishBeforeStarting();
        }

        /***********************************************************************************************************/
        public void ResolutionChanged()
        {
            // Rebuilds both text objects from scratch so the font scales match the new layout.
            // This also restarts the text cycle at the congratulations text.
            SetupTextEffects(false);
        }

        /***********************************************************************************************************/
        public void AgoAllInitCardCB(int cardNum, ref Cards.AnimCard ac)
        {
            // Common start for every variant: each card begins at (0, 80, -100), unrotated and
            // visible, at the setup speed and the loaded card scale. Variants with their own
            // initialisation overwrite these values.
            ac.RenderPos.X = 0;
            ac.RenderPos.Y = 80;
            ac.RenderPos.Z = -100;

            ac.RenderRot.X = 0;
            ac.RenderRot.Y = 0;
            ac.RenderRot.Z = 0;

            ac.Show = true;
            ac.Speed = _speed;

            ac.RenderScale = _game.GetLoadCards().CardScale;

            // Maps the index to a suit. Cards 0-12 get suit 0, 13-25 suit 3, 26-38 suit 2 and
            // 39-51 suit 1. Example: cardNum 13 gives 3 - 1 = 2, then 3; cardNum 0 gives 3, then
            // 4, which wraps to 0.
            int cs = 3 - cardNum / 13;
            cs++;
            if (cs == 4)
                cs = 0;
            // Rank runs downward within each suit: index 0 gives 14 - 1 = 13, and index 12 gives
            // 14 - 13 = 1.
            int cr = 14 - ((cardNum % 13) + 1);

            ac.RenderCard.SetSuitAndRank(cs, cr);
            // Both faces are drawn because several variants turn cards over.
            ac.RenderCard._renderBothSides = true;
        }

        /***********************************************************************************************************/
        public void Ago1InitCardCB(int cardNum, ref Cards.AnimCard ac)
        {
            AgoAllInitCardCB(cardNum, ref ac);
        }

        /// <summary>
        /// Per-card state machine for variant 0, called for each card every frame. State 0 sets
        /// orbit parameters, 1 waits for the previous card and flips, 2 bounces, 3 eases into the
        /// orbit and 4 locks to it. The block after the states keeps every card's orbit target
        /// moving in all states.
        /// </summary>
        public void Ago1TickCardCB(int cardNum, ref Cards.AnimCard ac)
        {
            // Frame step scaled by the card's speed; the per-state rates below multiply it.
            float fpsInvMult = ac.Speed * _program._fpsInverse * 3;

            Vector3 scale = new Vector3(0.8f, 0.8f, 0.8f);
            // Half the card height at scale 0.8. It is the resting height, and four times it is
            // the bounce peak.
            float nudgeZ = LoadCards.CARD_ORIG_HEIGHT * 0.5f * scale.Y;

            if (ac.TraverseState == 0)
            {
                // Diffs. First run.

                float perc = (float)(cardNum % 26) / (float)_game.GetCards()._anims[0].NumCards;

                // Orbit radii are 16 in X and Y, and MoveLen.Z serves as the orbit angle. perc
                // uses cardNum % 26, so with 52 cards, card 13 and card 39 share perc 0.25. Their
                // starting angle is then 0.25 * 2 * (Math.PIF * 2), and their Z rotation target is
                // 0.25 * Math.PIF * 4.
                ac.MoveLen.X = 16;
                ac.MoveLen.Y = 16;
                ac.MoveLen.Z = perc * 2 * (Math.PIF * 2);

                ac.E1 = 0.8f;
                ac.E2 = 1.2f;

                ac.MoveStart.Z = nudgeZ;

                ac.MoveEnd.Y = 0;
                ac.MoveEnd.Z = perc * Math.PIF * 4;

                // Now setup the diffs to take into account first-run adds.
                if (cardNum < 26)
                {
                    // The first half of the deck is turned half over on Y and gets a wider,
                    // mirrored orbit (X radius -24, Y radius 24) with faster angle and spin rates.
                    // This separates it from the second half, which shares the same perc values.
                    ac.MoveEnd.Y += Math.PIF;
                    ac.MoveLen.X = -ac.MoveLen.X * 1.5f;
                    ac.MoveLen.Y = ac.MoveLen.Y * 1.5f;
                    ac.E1 = 0.5f;
                    ac.E2 = 2.5f;
                }
                // The first suit also gets an extra Math.PIF of Z rotation, wrapped back below
                // Math.PIF * 2.
                if (cardNum < 13)
                {
                    ac.MoveEnd.Z += Math.PIF;
                    if (ac.MoveEnd.Z > Math.PIF * 2)
                        ac.MoveEnd.Z -= Math.PIF * 2;
                }

                ac.TraverseState = 1;
            }
            else if (ac.TraverseState == 1)
            {
                // Card "flipping".

                if (cardNum == 0 || _game.GetCards()._anims[0].Cards[cardNum - 1].TraverseState >= 2)
                {
                    // A card starts flipping only once the card before it has reached state 2, so
                    // the flips run down the deck one after another.
                    ac.TraverseAmount += 3 * fpsInvMult;
                    // Card 0 finishes its flip at once; every other card needs TraverseAmount to
                    // reach 1 first.
                    if (cardNum == 0 || ac.TraverseAmount >= 1)
                    {
                        ac.TraverseState = 2;
                        ac.TraverseAmount = 1;

                        if (_game.GetUserOptions().Sounds.CardSoundsOn)
                        {
                            // EndSoundNum is stored one above the sound index, so 0 means the card
                            // plays no sound.
                            if (ac.EndSoundNum != 0)
                                _game.GetSound().Play(ac.EndSoundNum - 1);
                        }
                    }
                }
            }
            else if (ac.TraverseState == 2)
            {
                // Bounce

                ac.MoveStart.Z = (nudgeZ * 4 - ac.MoveStart.Z) * (ac.TraverseAmount - 1) + ac.MoveStart.Z;

                // The line above moves MoveStart.Z toward four times nudgeZ by the fraction
                // TraverseAmount - 1, which grows from 0 to 1 during this state. The card's height
                // follows MoveStart.Z.
                ac.RenderPos.Z = ac.MoveStart.Z;

                ac.TraverseAmount += 4 * fpsInvMult;
                if (ac.TraverseAmount >= 2)
                {
                    // At the end the height snaps back to nudgeZ, and state 3 eases toward it from
                    // there.
                    ac.MoveStart.Z = nudgeZ;
                    ac.TraverseState = 3;
                }
            }
            else if (ac.TraverseState == 3)
            {
                // Walk to diffs.

                if (Math.Fabs(ac.RenderRot.X - Math.PIF * 2 - ac.MoveEnd.X) < Math.Fabs(ac.RenderRot.X - ac.MoveEnd.X))
                    ac.RenderRot.X -= Math.PIF * 2;
                // On each axis, a full turn is subtracted from the rotation when that gives a
                // shorter path to the target, so cards do not spin the long way round. The X axis
                // gets the same check just above.
                if (Math.Fabs(ac.RenderRot.Y - Math.PIF * 2 - ac.MoveEnd.Y) < Math.Fabs(ac.RenderRot.Y - ac.MoveEnd.Y))
                    ac.RenderRot.Y -= Math.PIF * 2;
                if (Math.Fabs(ac.RenderRot.Z - Math.PIF * 2 - ac.MoveEnd.Z) < Math.Fabs(ac.RenderRot.Z - ac.MoveEnd.Z))
                    ac.RenderRot.Z -= Math.PIF * 2;

                // Eases position toward the moving orbit point MoveStart, and rotation toward
                // MoveEnd, by TraverseAmount - 2. That factor starts at 0 and climbs slowly, so
                // the pull grows from nothing to a full snap at 1.
                ac.RenderPos.X = (ac.MoveStart.X - ac.RenderPos.X) * (ac.TraverseAmount - 2) + ac.RenderPos.X;
                ac.RenderPos.Y = (ac.MoveStart.Y - ac.RenderPos.Y) * (ac.TraverseAmount - 2) + ac.RenderPos.Y;
                ac.RenderPos.Z = (ac.MoveStart.Z - ac.RenderPos.Z) * (ac.TraverseAmount - 2) + ac.RenderPos.Z;

                ac.RenderRot.X = (ac.MoveEnd.X - ac.RenderRot.X) * (ac.TraverseAmount - 2) + ac.RenderRot.X;
                ac.RenderRot.Y = (ac.MoveEnd.Y - ac.RenderRot.Y) * (ac.TraverseAmount - 2) + ac.RenderRot.Y;
                ac.RenderRot.Z = (ac.MoveEnd.Z - ac.RenderRot.Z) * (ac.TraverseAmount - 2) + ac.RenderRot.Z;

                ac.TraverseAmount += 0.01f * fpsInvMult;

                // At TraverseAmount 3 the factor reaches 1, and state 4 takes over by copying the
                // targets directly.
                if (ac.TraverseAmount >= 3)
                    ac.TraverseState = 4;

                // Each scale axis steps toward 0.8 by 1.1 * fpsInvMult per call and is clamped, so
                // it cannot overshoot.
                if (ac.RenderScale.X < scale.X)
                {
                    ac.RenderScale.X += fpsInvMult * 1.1f;
                    if (ac.RenderScale.X > scale.X)
                        ac.RenderScale.X = scale.X;
                }
                else if (ac.RenderScale.X > scale.X)
                {
                    ac.RenderScale.X -= fpsInvMult * 1.1f;
                    if (ac.RenderScale.X < scale.X)
                        ac.RenderScale.X = scale.X;
                }

                if (ac.RenderScale.Y < scale.Y)
                {
                    ac.RenderScale.Y += fpsInvMult * 1.1f;
                    if (ac.RenderScale.Y > scale.Y)
                        ac.RenderScale.Y = scale.Y;
                }
                else if (ac.RenderScale.Y > scale.Y)
                {
                    ac.RenderScale.Y -= fpsInvMult * 1.1f;
                    if (ac.RenderScale.Y < scale.Y)
                        ac.RenderScale.Y = scale.Y;
                }

                if (ac.RenderScale.Z < scale.Z)
                {
                    ac.RenderScale.Z += fpsInvMult * 1.1f;
                    if (ac.RenderScale.Z > scale.Z)
                        ac.RenderScale.Z = scale.Z;
                }
                else if (ac.RenderScale.Z > scale.Z)
                {
                    ac.RenderScale.Z -= fpsInvMult * 1.1f;
                    if (ac.RenderScale.Z < scale.Z)
                        ac.RenderScale.Z = scale.Z;
                }
            }
            else
            {
                // Stop.

                if (ac.RenderScale.X < scale.X)
                {
                    ac.RenderScale.X += fpsInvMult * 1.1f;
                    if (ac.RenderScale.X > scale.X)
                        ac.RenderScale.X = scale.X;
                }
                else if (ac.RenderScale.X > scale.X)
                {
                    ac.RenderScale.X -= fpsInvMult * 1.1f;
                    if (ac.RenderScale.X < scale.X)
                        ac.RenderScale.X = scale.X;
                }

                if (ac.RenderScale.Y < scale.Y)
                {
                    ac.RenderScale.Y += fpsInvMult * 1.1f;
                    if (ac.RenderScale.Y > scale.Y)
                        ac.RenderScale.Y = scale.Y;
                }
                else if (ac.RenderScale.Y > scale.Y)
                {
                    ac.RenderScale.Y -= fpsInvMult * 1.1f;
                    if (ac.RenderScale.Y < scale.Y)
                        ac.RenderScale.Y = scale.Y;
                }

                if (ac.RenderScale.Z < scale.Z)
                {
                    ac.RenderScale.Z += fpsInvMult * 1.1f;
                    if (ac.RenderScale.Z > scale.Z)
                        ac.RenderScale.Z = scale.Z;
                }
                else if (ac.RenderScale.Z > scale.Z)
                {
                    ac.RenderScale.Z -= fpsInvMult * 1.1f;
                    if (ac.RenderScale.Z < scale.Z)
                        ac.RenderScale.Z = scale.Z;
                }

                // State 4 pins the card to its orbit point and target rotation, which the block
                // below keeps moving.
                ac.RenderPos = ac.MoveStart;
                ac.RenderRot = ac.MoveEnd;
            }

            // These lines keep the cards going somewhat randomly... always moving.
            ac.MoveStart.X = ac.MoveLen.X * (float)(System.Math.Sin(ac.MoveLen.Z));
            // With the line above, this places the orbit point on an ellipse with radii MoveLen.X
            // and MoveLen.Y, at angle MoveLen.Z.
            ac.MoveStart.Y = ac.MoveLen.Y * (float)(System.Math.Cos(ac.MoveLen.Z));

            // Each shared adjuster reverses direction past its bounds: about -10 to 10 for _a1Adj1
            // and 0.1 to 2 for _a1Adj2.
            if (_a1M1 > 0 && _a1Adj1 > 10.0f)
                _a1M1 = -_a1M1;
            else if (_a1M1 < 0 && _a1Adj1 < -10.0f)
                _a1M1 = -_a1M1;
            if (_a1M2 > 0 && _a1Adj2 > 2)
                _a1M2 = -_a1M2;
            else if (_a1M2 < 0 && _a1Adj2 < 0.1f)
                _a1M2 = -_a1M2;
            _a1Adj1 += 0.02f * _a1M1 * _program._fpsInverse;
            _a1Adj2 += 0.007f * _a1M2 * _program._fpsInverse;

            // Advances the orbit angle and keeps it within 0 to Math.PIF * 2. _a1Adj1 can be
            // negative, so the lower wrap is needed as well.
            ac.MoveLen.Z += ac.E1 * 0.2f * fpsInvMult * _a1Adj1;
            if (ac.MoveLen.Z >= Math.PIF * 2)
                ac.MoveLen.Z -= Math.PIF * 2;
            else if (ac.MoveLen.Z < 0)
                ac.MoveLen.Z += Math.PIF * 2;

            // The Y spin target grows by the same kind of step, scaled by E2 and _a1Adj2, and
            // wraps into 0 to Math.PIF * 2.
            ac.MoveEnd.Y += ac.E2 * 15.0f * fpsInvMult * _a1Adj2 * Math.PIFBY180;
            if (ac.MoveEnd.Y >= Math.PIF * 2)
                ac.MoveEnd.Y -= Math.PIF * 2;
            else if (ac.MoveEnd.Y < 0)
                ac.MoveEnd.Y += Math.PIF * 2;
        }

        /***********************************************************************************************************/
        public void Ago2InitCardCB(int cardNum, ref Cards.AnimCard ac)
        {
            AgoAllInitCardCB(cardNum, ref ac);
        }

        /// <summary>
        /// Tick-all callback for variant 1. State 0 stacks the cards on the deck position, state 1
        /// shrinks them, and state 2 grows them back while holding them at the centre. From state 2
        /// on, each card runs its own TraverseState steps to leave the pile one by one and then
        /// move on sine paths.
        /// </summary>
        public void Ago2TickAllCB(int animNum)
        {
            int i, j;

            // Deck multiplier from the game's total card count, never below 1.
            int totCards = _gen.GenCurrent.Vars.TotalCards / 52; if (totCards < 1) totCards = 1;

            if (_state == 0)
            {
                // _var1 holds the X, Y and Z phase speeds, _var2 the rate at which those speeds
                // drift, and _var3 the Y and Z spin rates used by per-card state 4.
                _var1.SetFrom(Misc.RandRangeFloat(0.2f, 2), Misc.RandRangeFloat(0.2f, 2), Misc.RandRangeFloat(2.5f, 4));
                _var2.SetFrom(Misc.RandRangeFloat(0.03f, 0.2f), Misc.RandRangeFloat(0.03f, 0.2f), Misc.RandRangeFloat(0.03f, 0.2f));
                _var3.SetFrom(0, Misc.RandRangeFloat(30, 70) * Math.PIFBY180, Misc.RandRangeFloat(90, 160) * Math.PIFBY180);
                _var4.SetFrom(Misc.RandRangeFloat(4, 20) * Math.PIFBY180, Misc.RandRangeFloat(4, 20) * Math.PIFBY180, Misc.RandRangeFloat(4, 20) * Math.PIFBY180);
                float angMax = Misc.RandRangeFloat(15, 80);
                float angMove2 = Misc.RandRangeFloat(30, 180);
                // Every card starts at the deck's position, lifted by the thickness of the whole
                // pile. Time1 marks when its release countdown began.
                for (i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                    ac.RenderPos.X = _gen.GenCurrent.Deck._vars.Pos.X;
                    ac.RenderPos.Y = _gen.GenCurrent.Deck._vars.Pos.Y;
                    ac.RenderPos.Z = _gen.GenCurrent.Deck._vars.Pos.Z + _game.GetLoadCards().CardThickness * _gen.GenCurrent.Vars.TotalCards;

                    ac.Time1 = _program._currentTime;
                }

                _state = 1;
                return;
            }
            else if (_state == 1)
            {
                // Cards shrink.
                for (i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                    // Scale falls by 1000 * _fpsInverse per tick. The state moves on as soon as
                    // any card's X scale goes below zero, and the other cards are clamped in the
                    // same pass.
                    ac.RenderScale.X -= 10 * 100 * _program._fpsInverse;
                    ac.RenderScale.Y -= 10 * 100 * _program._fpsInverse;
                    ac.RenderScale.Z -= 10 * 100 * _program._fpsInverse;
                    if (ac.RenderScale.X < 0)
                    {
                        ac.RenderScale.X = 0;
                        _state = 2;
                    }
                    if (ac.RenderScale.Y < 0)
                        ac.RenderScale.Y = 0;
                    if (ac.RenderScale.Z < 0)
                        ac.RenderScale.Z = 0;
                }
                return;
            }
            else if (_state == 2)
            {
                // Cards grow.
                for (i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                    // Growth is 0.1 per second, so going from 0 to 1 takes ten seconds. The state
                    // moves to 3 once X scale passes 1.
                    ac.RenderScale.X += 10 * 0.01f * _program._fpsInverse;
                    ac.RenderScale.Y += 10 * 0.01f * _program._fpsInverse;
                    ac.RenderScale.Z += 10 * 0.01f * _program._fpsInverse;
                    if (ac.RenderScale.X > 1)
                    {
                        ac.RenderScale.X = 1;
                        _state = 3;
                    }
                    if (ac.RenderScale.Y > 1)
                        ac.RenderScale.Y = 1;
                    if (ac.RenderScale.Z > 1)
                        ac.RenderScale.Z = 1;
                    // While growing, each card is held at the centre at height CardHeight2, the
                    // same point that per-card state 1 targets.
                    ac.RenderPos = new Vector3(0, 0, _game.GetLoadCards().CardHeight2);
                }
                _anim.ChangeCamera = true;
            }
            else
                _anim.ChangeCamera = true;

            // These per-card steps are reached only from state 2 on, because states 0 and 1 return
            // early.
            for (i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
            {
                Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                if (ac.TraverseState == 0)
                {
                    // The release delay grows as the index falls. Card 51 waits 0.09 s after Time1
                    // and card 0 waits 52 * 0.09 = 4.68 s, so the top of the pile leaves first.
                    if (_program._currentTime > ac.Time1 + (52 - i) * 0.090)
                    {
                        ac.TraverseState = 1;
                        ac.Time1 = _program._currentTime;
                        // When a card leaves, every card below it drops to the height of a pile of
                        // i cards, times the deck multiplier.
                        for (j = i - 1; j >= 0; j--)
                            _game.GetCards()._anims[0].Cards[j].RenderPos.Z = _gen.GenCurrent.Deck._vars.Pos.Z + _game.GetLoadCards().CardThickness * i * totCards;
                    }
                }
                else if (ac.TraverseState == 1)
                {
                    ac.TraverseState = 2;
                    ac.MoveEnd = new Vector3(0, 0, _game.GetLoadCards().CardHeight2);
                }
                else if (ac.TraverseState == 2)
                {
                    // Each tick moves a tenth of the remaining distance, so the number of steps
                    // does not depend on frame time. Arrival is judged on X and Y only, within
                    // 0.2.
                    float dx = ac.MoveEnd.X - ac.RenderPos.X;
                    float dy = ac.MoveEnd.Y - ac.RenderPos.Y;
                    float dz = ac.MoveEnd.Z - ac.RenderPos.Z;

                    dx /= 10;
                    ac.RenderPos.X += dx;
                    dy /= 10;
                    ac.RenderPos.Y += dy;
                    dz /= 10;
                    ac.RenderPos.Z += dz;

                    if (Math.Fabs(dx) < 0.2f && Math.Fabs(dy) < 0.2f)
                        ac.TraverseState = 3;
                }
                else if (ac.TraverseState == 3)
                {
                    // E1 and E2 start at phase 0 and E3 at Math.PIF * 1.5, where its sine is -1.
                    // The state 4 formulas therefore begin exactly at MoveStart (Z = -16 +
                    // MoveStart.Z + 16), and the card does not jump.
                    ac.E1 = 0;
                    ac.E2 = 0;
                    ac.E3 = Math.PIF * 1.5f;
                    ac.TraverseState = 4;
                    ac.MoveStart = ac.RenderPos;
                }
                else if (ac.TraverseState == 4)
                {
                    ac.E1 += _var1.X * _program._fpsInverse;
                    ac.E2 += _var1.Y * _program._fpsInverse;
                    ac.E3 += _var1.Z * _program._fpsInverse;
                    // The sines sweep around the arrival point: X by up to half the table
                    // half-width either side, Y by 0.525 of the half-height, and Z up to 32 above
                    // the start.
                    ac.RenderPos.X = (float)(System.Math.Sin(ac.E1)) * _gen.TableWidth2 * 0.5f + ac.MoveStart.X;
                    ac.RenderPos.Y = (float)(System.Math.Sin(ac.E2)) * _gen.TableHeight2 * 0.525f + ac.MoveStart.Y;
                    ac.RenderPos.Z = (float)(System.Math.Sin(ac.E3)) * 16 + ac.MoveStart.Z + 16;
                    ac.RenderRot.Y += _var3.Y * _program._fpsInverse;
                    ac.RenderRot.Z += _var3.Z * _program._fpsInverse;
                }
            }

            // The shared phase speeds drift by _var2, and the drift reverses past 1.5 on X and Y
            // and past 2.0 on Z. The speeds can therefore turn negative and run the paths
            // backwards.
            _var1.X += _var2.X * _program._fpsInverse;
            _var1.Y += _var2.Y * _program._fpsInverse;
            _var1.Z += _var2.Z * _program._fpsInverse;

            if ((_var2.X > 0 && _var1.X > 1.5f) || (_var2.X < 0 && _var1.X < -1.5f))
                _var2.X = -_var2.X;
            if ((_var2.Y > 0 && _var1.Y > 1.5f) || (_var2.Y < 0 && _var1.Y < -1.5f))
                _var2.Y = -_var2.Y;
            if ((_var2.Z > 0 && _var1.Z > 2.0f) || (_var2.Z < 0 && _var1.Z < -2.0f))
                _var2.Z = -_var2.Z;
        }

        /***********************************************************************************************************/
        public void Ago3InitCardCB(int cardNum, ref Cards.AnimCard ac)
        {
            AgoAllInitCardCB(cardNum, ref ac);
        }

        /// <summary>
        /// Tick-all callback for variant 2. Each card's Z falls at 10 per second, and its scale is
        /// tied to Z. The card that reaches 0 is sent 300 higher and moved to the end of the array,
        /// so the cards keep cycling.
        /// </summary>
        public void Ago3TickAllCB(int animNum)
        {
            Cards.Anim an = _game.GetCards()._anims[0];

            for (int i = 0; i < an.NumCards; i++)
            {
                Cards.AnimCard ac = an.Cards[i];
                if (ac.TraverseState == 0)
                {
                    // Cards are spaced 300 / NumCards apart starting at Z 150, so with 52 cards
                    // card 0 is at 150 and card 51 at about 444. No else follows, so state 1 also
                    // runs in this pass.
                    ac.RenderPos.Z = 150 + i * (300.0f / an.NumCards);
                    ac.MoveEnd = new Vector3(0, 0, 0);
                    ac.TraverseState = 1;
                }
                if (ac.TraverseState == 1)
                {
                    // Each pass through state 1 rolls a small offset of 2-3% of the table size, a
                    // spin rate of 0-30 times Math.PIFBY180, and a starting Z rotation.
                    ac.RenderPos.X = Misc.RandRangeFloat(_gen.TableWidth * 0.02f, _gen.TableWidth * 0.03f);
                    ac.RenderPos.Y = Misc.RandRangeFloat(_gen.TableHeight * 0.02f, _gen.TableHeight * 0.03f);
                    ac.E1 = Misc.RandRangeFloat(0, 30) * Math.PIFBY180;
                    ac.RenderRot.Z = Misc.RandFloat(360) * Math.PIFBY180;
                    ac.TraverseState = 2;
                }
                else if (ac.TraverseState == 2)
                {
                    // Scale follows height: Z 300 gives 0.9, Z 150 gives 0.45, and Z 0 gives 0.
                    float per = 0.9f * ac.RenderPos.Z / 300;
                    ac.RenderScale = new Vector3(per, per, per);

                    ac.RenderPos.Z -= 10 * _program._fpsInverse;
                    ac.RenderRot.Z += ac.E1 * _program._fpsInverse;
                    // Index order matches Z order, so only card 0 is expected to reach MoveEnd.Z.
                    // Example with 52 cards: card 0 takes 15 s to fall 150, card 51 is near 294 by
                    // then, and card 0 comes back at about 300, just above it.
                    if (ac.RenderPos.Z <= ac.MoveEnd.Z)
                    {
                        ac.RenderPos.Z += 300;
                        // The arrived card is put back in state 1 before the copy. Once it sits at
                        // the end, its next pass rolls a new offset, spin and rotation.
                        if (i == 0)
                        {
                            ac.TraverseState = 1;
                            // Rotates the array: the arrived card's fields go to a temporary,
                            // every other card shifts down one slot, and the temporary is copied
                            // into the last slot. Index order keeps matching Z order.
                            Cards.AnimCard temp = new Cards.AnimCard();
                            Utilities.DuckCopyShallowSlow(temp, an.Cards[0]);
                            for (int j = 1; j < an.NumCards; j++)
                                Utilities.DuckCopyShallowSlow(an.Cards[j - 1], an.Cards[j]);
                            Utilities.DuckCopyShallowSlow(an.Cards[an.NumCards - 1], temp);
                            // i = -1 restarts the loop at the new card 0 within the same tick.
                            i = -1;
                        }
                        else
                        {
                            // Any card other than card 0 reaching the bottom breaks the ordering
                            // rule above and is logged.
                            Log.ErrorInternalError();
                        }
                    }
                }
            }
        }

        /***********************************************************************************************************/
        public void Ago4InitCardCB(int cardNum, ref Cards.AnimCard ac)
        {
            AgoAllInitCardCB(cardNum, ref ac);
        }

        /// <summary>
        /// Tick-all callback for variant 3. Cards sit on a spiral around the centre, and the
        /// spiral's spread pulses with a throb value. Each time the throb angle completes a turn, a
        /// new walk re-deals the faces in one of two orders and rolls new throb and turn rates.
        /// </summary>
        public void Ago4TickAllCB(int animNum)
        {
            // Returns before touching any card or _ago4 when the animation has no cards.
            if (_game.GetCards()._anims[0].NumCards < 1)
                return;

            bool retFlag;

            if (_state == 0)
            {
                // Init.
                _ago4 = new Ago4();

                for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                    ac.RenderPos.X = 0;
                    ac.RenderPos.Y = 0;
                    ac.RenderPos.Z = 0;
                    ac.RenderRot.X = 0;
                    _ago4.Rot.X = 0;
                    // E1 spreads the cards evenly between 0 and 1 without reaching either end:
                    // with 52 cards, card 0 gets 1/54 and card 51 gets 52/54.
                    ac.E1 = (float)(i + 1) / (float)(_game.GetCards()._anims[0].NumCards + 2);
                }

                _anim.ChangeCamera = true;
            }

            // Ang turns the whole spiral. Throb comes from Misc.ThrobEffect, which advances
            // ThrobAng by reference, multiplied by ThrobMult.
            _ago4.Ang += _ago4.AngInc * _program._fpsInverse;
            _ago4.Throb = Misc.ThrobEffect(ref _ago4.ThrobAng, _ago4.ThrobSpeed * _program._fpsInverse, out retFlag) * _ago4.ThrobMult;

            // A new walk starts on the first tick and whenever ThrobAng passes Math.PIF * 2.
            if (_state == 0 || _ago4.ThrobAng >= Math.PIF * 2)
            {
                // New walk
                bool rc = Utilities.RandomBool();
                for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                    // Two face orders are possible: suit-major as in AgoAllInitCardCB, or
                    // rank-major, where four consecutive cards share a rank.
                    if (rc)
                    {
                        int cs = 3 - (i / 13);
                        cs++;
                        if (cs == 4)
                            cs = 0;
                        int cr = 14 - ((i % 13) + 1);
                        ac.RenderCard.SetSuitAndRank(cs, cr);
                    }
                    else
                    {
                        // In rank-major order, i % 4 values 0, 1, 2, 3 give suits 2, 3, 0, 1, and
                        // the rank is 13 - i / 4. Cards 0-3 are therefore rank 13 and cards 48-51
                        // rank 1.
                        int cs = (i % 4) + 2;
                        if (cs >= 4)
                            cs -= 4;
                        int cr = 13 - (i / 4);
                        ac.RenderCard.SetSuitAndRank(cs, cr);
                    }
                }

                // ThrobAng is wrapped back by a full turn rather than set to zero, which keeps any
                // overshoot.
                if (_ago4.ThrobAng >= Math.PIF * 2)
                    _ago4.ThrobAng -= Math.PIF * 2;
                // ThrobMult, between 3 and 9, scales both the spiral's radius and how far it winds
                // along the deck.
                _ago4.ThrobSpeed = Misc.RandRangeFloat(0.1f, 0.2f, false);
                _ago4.ThrobMult = Misc.RandRangeFloat(3, 9, false);
                _ago4.Throb = Misc.ThrobEffect(ref _ago4.ThrobAng, _ago4.ThrobSpeed * _program._fpsInverse) * _ago4.ThrobMult;
                _ago4.AngInc = Misc.RandRangeFloat(0, 2) * Math.PIFBY180;

                // The first walk always uses ChangeRot 0. Later walks choose it with
                // Utilities.RandomChance(2).
                if (_state == 0)
                    _ago4.ChangeRot = 0;
                else if (Utilities.RandomChance(2))
                    _ago4.ChangeRot = 0;
                else
                    _ago4.ChangeRot = 1;

                _state = 1;
            }

            // While ChangeRot is set, Rot.X turns toward Math.PIF; otherwise it turns back toward
            // 0. It moves at 20 * Math.PIFBY180 per second and is clamped at each end, so the deck
            // turns over gradually.
            if (_ago4.ChangeRot != 0 && _ago4.Rot.X < Math.PIF)
            {
                _ago4.Rot.X += 20 * Math.PIFBY180 * _program._fpsInverse;
                if (_ago4.Rot.X > Math.PIF)
                    _ago4.Rot.X = Math.PIF;
            }
            if (_ago4.ChangeRot == 0 && _ago4.Rot.X > 0)
            {
                _ago4.Rot.X -= 20 * Math.PIFBY180 * _program._fpsInverse;
                if (_ago4.Rot.X < 0)
                    _ago4.Rot.X = 0;
            }

            for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
            {
                Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                // The radius grows with E1 + 0.5, so later cards sit farther out, and it is
                // bounded by the table half-size less one card. The phase offset E1 * Math.PIF * 2
                // * Throb winds the spiral.
                ac.RenderPos.X = (float)(System.Math.Sin(_ago4.Ang + ac.E1 * Math.PIF * 2 * _ago4.Throb)) * (_gen.TableWidth2 - _game.GetLoadCards().CardWidth) * _ago4.Throb * 0.1f * (ac.E1 + 0.5f);
                ac.RenderPos.Y = (float)(System.Math.Cos(_ago4.Ang + ac.E1 * Math.PIF * 2 * _ago4.Throb)) * (_gen.TableHeight2 - _game.GetLoadCards().CardHeight) * _ago4.Throb * 0.1f * (ac.E1 + 0.5f);
                // ChangeRot chooses the sign of the Z twist along the spiral.
                if (_ago4.ChangeRot != 0)
                    ac.RenderRot.Z = _ago4.Rot.Z + Math.PIF * 2 * ac.E1 * _ago4.Throb;
                else
                    ac.RenderRot.Z = _ago4.Rot.Z - Math.PIF * 2 * ac.E1 * _ago4.Throb;
                ac.RenderRot.X = _ago4.Rot.X;
            }
        }

        /***********************************************************************************************************/
        public void Ago5InitCardCB(int cardNum, ref Cards.AnimCard ac)
        {
            AgoAllInitCardCB(cardNum, ref ac);
        }

        /// <summary>
        /// Tick-all callback for variant 4, looping through four states. The cards gather at the
        /// centre, drift and spin while bouncing off the table half-size for 15 + RandomNumber(30)
        /// seconds, then are drawn back to zero position and rotation, and the loop starts again
        /// with new values.
        /// </summary>
        public void Ago5TickAllCB(int animNum)
        {
            int i;
            Vector3 sZero = Vector3.Zero;

            switch (_state)
            {
                case 0:
                    // init.
                    for (i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                    {
                        Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                        ac.RenderPos.X = 0;
                        ac.RenderPos.Y = 0;
                        ac.RenderPos.Z = 0;

                        // E1 and E2 are X and Y drift speeds; E4 and E5 are Z and Y spin rates,
                        // applied times Math.PIFBY180.
                        ac.E1 = Misc.RandRangeFloat(2, 10);
                        ac.E2 = Misc.RandRangeFloat(2, 10);
                        ac.E3 = Misc.RandRangeFloat(2, 10);
                        ac.E4 = Misc.RandRangeFloat(10, 100);
                        ac.E5 = Misc.RandRangeFloat(10, 100);
                    }

                    _anim.ChangeCamera = true;
                    _state = 1;
                    // Setting the change time to now lets state 1 pass on its next tick.
                    _ago5NextChangeTime = _program._currentTime;
                    break;
                case 1:
                    // wait before changing.
                    if (_program._currentTime >= _ago5NextChangeTime)
                    {
                        _state = 2;
                        // The same field now holds the end time of the drift.
                        _ago5NextChangeTime = _program._currentTime + 15 + Utilities.RandomNumber(30);
                    }
                    break;
                case 2:
                    // random move.
                    for (i = _game.GetCards()._anims[0].NumCards - 1; i >= 0; i--)
                    {
                        Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                        // The speeds are subtracted, so a positive E1 moves the card toward
                        // negative X. The sign flips on each tick that the card is at or beyond
                        // the table half-width or half-height on either side.
                        ac.RenderPos.X -= ac.E1 * _program._fpsInverse;
                        ac.RenderPos.Y -= ac.E2 * _program._fpsInverse;
                        if ((ac.RenderPos.X > 0 && ac.RenderPos.X >= _gen.TableWidth2) || (ac.RenderPos.X < 0 && ac.RenderPos.X <= -_gen.TableWidth2))
                            ac.E1 = -ac.E1;
                        if ((ac.RenderPos.Y > 0 && ac.RenderPos.Y >= _gen.TableHeight2) || (ac.RenderPos.Y < 0 && ac.RenderPos.Y <= -_gen.TableHeight2))
                            ac.E2 = -ac.E2;
                        ac.RenderRot.Z += ac.E4 * Math.PIFBY180 * _program._fpsInverse;
                        ac.RenderRot.Y += ac.E5 * Math.PIFBY180 * _program._fpsInverse;
                        // Y and Z rotation are kept wrapped by Math.KeepAngleBetweenMinusPiAndPi,
                        // which keeps the angles that state 3 must undo small.
                        Math.KeepAngleBetweenMinusPiAndPi(ref ac.RenderRot.Y);
                        Math.KeepAngleBetweenMinusPiAndPi(ref ac.RenderRot.Z);
                    }

                    if (_program._currentTime >= _ago5NextChangeTime)
                        _state = 3;
                    break;
                case 3:
                    // move all back then wait before changing.
                    bool any = true;
                    for (i = _game.GetCards()._anims[0].NumCards - 1; i >= 0; i--)
                    {
                        Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                        // any starts true and becomes false whenever either Misc.MoveVectorAtSpeed
                        // call returns false. The variant restarts only after a pass in which
                        // every call returns true. Position returns at 15 units per second and
                        // rotation at PI / 2 per second.
                        if (!Misc.MoveVectorAtSpeed(ref ac.RenderPos, sZero, 15.0f * _program._fpsInverse, out _))
                            any = false;
                        if (!Misc.MoveVectorAtSpeed(ref ac.RenderRot, sZero, (float)(System.Math.PI / 2) * _program._fpsInverse, out _))
                            any = false;
                    }
                    if (any)
                        _state = 0;
                    break;
            }
        }

        /***********************************************************************************************************/
        public void Ago6InitCardCB(int cardNum, ref Cards.AnimCard ac)
        {
            AgoAllInitCardCB(cardNum, ref ac);
        }

        /// <summary>
        /// Tick-all callback for variant 5. Cards chase targets (MoveEnd) that circle or decay
        /// under one of five formulas. Two timed sweeps (AgoTrav) roll a flip wave through the deck
        /// in E1 order and swing the Z rotation.
        /// </summary>
        public void Ago6TickAllCB(int animNum)
        {
            const float TravelRange = 3.1415927f; // 180 degs.

            if (_game.GetCards()._anims[0].NumCards < 1)
                return;

            if (_state == 0)
            {
                // Original init.
                _ago6 = new Ago6();
                for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                    ac.RenderPos.X = 0;
                    ac.RenderPos.Y = 0;
                    ac.RenderPos.Z = 0;
                    ac.MoveEnd.X = 0;
                    ac.MoveEnd.Y = 0;
                    ac.MoveEnd.Z = 0;
                    // Cards start with X rotation Math.PIF, which is where flip direction 0 begins
                    // its sweep.
                    ac.RenderRot.X = Math.PIF;
                    ac.RenderRot.Y = 0;
                    ac.RenderRot.Z = 0;
                    ac.MoveLen.X = Math.PIF;
                    ac.MoveLen.Y = 0;
                    ac.MoveLen.Z = 0;
                    // E1 runs from (N - 1) / N for card 0 down to 0 for the last card, which
                    // places each card in the sweep; with 52 cards the range is 51/52 to 0.
                    ac.E1 = (float)(_game.GetCards()._anims[0].NumCards - 1 - i) / (float)_game.GetCards()._anims[0].NumCards;
                }

                // The flip sweep waits a delay from Misc.RandDouble(2.5) and the Z sweep a delay
                // from Misc.RandDouble(5), both counted from now.
                AgoInitTrav(ref _flip6, Misc.RandDouble(2.5), 0);
                AgoInitTrav(ref _zrot6, Misc.RandDouble(5), 0);

                _anim.ChangeCamera = true;
            }

            // The circle's throb speed, turn rate and formula are re-rolled on the first tick and
            // each time ThrobAng1 passes TravelRange.
            if (_state == 0 || _ago6.ThrobAng1 >= TravelRange)
            {
                // On the first tick the fresh struct's angle is 0, so this leaves it at
                // -TravelRange.
                _ago6.ThrobAng1 -= TravelRange;
                _ago6.ThrobSpeed1 = Misc.RandRangeFloat(0.2f, 0.5f, false);
                _ago6.NextAngInc = Misc.RandRangeFloat(0.1f, 1.0f) * Math.PIFBY180;
                // Formulas 0-3 move the targets along circle-based paths; formula 4 decays them
                // back to the centre.
                _ago6.Formula = (sbyte)(Utilities.RandomNumber(4));
                // Decay is forced when the first or last card's target has left the table
                // half-size, or when Misc.RandChance(8) is false. Forcing decay also fixes the
                // throb speed at 0.4.
                if (Math.Fabs(_game.GetCards()._anims[0].Cards[0].MoveEnd.X) > _gen.TableWidth2 ||
                    Math.Fabs(_game.GetCards()._anims[0].Cards[0].MoveEnd.Y) > _gen.TableHeight2 ||
                    Math.Fabs(_game.GetCards()._anims[0].Cards[_game.GetCards()._anims[0].NumCards - 1].MoveEnd.X) > _gen.TableWidth2 ||
                    Math.Fabs(_game.GetCards()._anims[0].Cards[_game.GetCards()._anims[0].NumCards - 1].MoveEnd.Y) > _gen.TableHeight2 ||
                    !Misc.RandChance(8))
                {
                    _ago6.Formula = 4;
                    _ago6.ThrobSpeed1 = 0.4f;
                }
                _ago6.ThrobMult1 = Misc.RandRangeFloat(0.003f, 0.006f);
                _ago6.ThrobMultTot1 += _ago6.ThrobMult1;
            }

            // The Z swing amplitude is re-rolled on its own cycle; its throb value is multiplied
            // by 100 to 1000.
            if (_state == 0 || _ago6.ThrobAng3 >= TravelRange)
            {
                _ago6.ThrobAng3 -= TravelRange;
                _ago6.ThrobSpeed3 = Misc.RandRangeFloat(0.03f, 0.5f, false);
                _ago6.ThrobMult3 = Misc.RandRangeFloat(100, 1000, false);
            }

            if (AgoTravIsOn(_flip6))
            {
                AgoTravMove(ref _flip6);
                for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                    // dist runs from -1 to 1 as the sweep position passes the card's E1, so cards
                    // flip in E1 order.
                    float dist = AgoTravGetDistToFlip(_flip6, ac.E1);
                    // Data picks the axis and the half-turn. Direction 0 sweeps X from 180 to 360
                    // degrees and 1 from 0 to 180; direction 2 sweeps Y from 0 to 180 and 3 from
                    // 180 to 360. Each sweep ends where the next one begins, so cycling 0, 1, 2, 3
                    // causes no jumps.
                    if (_flip6.Data == 0)
                        ac.MoveLen.X = (270 + (dist * 90)) * Math.PIFBY180; // Backwards.
                    else if (_flip6.Data == 1)
                        ac.MoveLen.X = (90 + (dist * 90)) * Math.PIFBY180;
                    else if (_flip6.Data == 2)
                        ac.MoveLen.Y = (90 + (dist * 90)) * Math.PIFBY180;
                    else
                        ac.MoveLen.Y = (270 + (dist * 90)) * Math.PIFBY180; // Backwards;
                }
                // Starting at -2.1 and ending past 2.1 lets every E1 between 0 and 1 see dist go
                // all the way from -1 to 1. The sweep then takes the next direction and waits a
                // delay from Misc.RandDouble(25).
                if (_flip6.Pos > 2.1f)
                {
                    _flip6.Data++; if (_flip6.Data >= 4) _flip6.Data = 0;
                    AgoInitTrav(ref _flip6, Misc.RandDouble(25), _flip6.Data);
                }
            }
            else if (AgoTravIsReadyToStart(_flip6))
                AgoTravStartMoving(ref _flip6, -2.1f, Misc.RandRangeFloat(0.02f, 0.3f, false));

            // The Z sweep runs from -2 to past 2, toggles Data between 0 and 1, and restarts after
            // a delay from Misc.RandDouble(1).
            if (AgoTravIsOn(_zrot6))
            {
                AgoTravMove(ref _zrot6);

                if (_zrot6.Pos > 2)
                {
                    _zrot6.Data++; if (_zrot6.Data >= 2) _zrot6.Data = 0;
                    AgoInitTrav(ref _zrot6, Misc.RandDouble(1), _zrot6.Data);
                }
            }
            else if (AgoTravIsReadyToStart(_zrot6)) // This is the main off-state.
                AgoTravStartMoving(ref _zrot6, -2.0f, Misc.RandRangeFloat(0.1f, 0.3f, false));

            // This runs on every tick, even while the Z sweep is off. dist is then -1 and
            // -cos(-PI) = 1, so each card holds Throb3 times Math.PIFBY180 of Z rotation. During a
            // sweep the value passes through the opposite sign at dist 0 and back.
            for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
            {
                Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                float dist = AgoTravGetDistToFlip(_zrot6, ac.E1);
                ac.MoveLen.Z = -(float)System.Math.Cos(dist * Math.PIF) * _ago6.Throb3 * Math.PIFBY180;
            }

            if (_state == 0)
                _state = 1;

            // The Next values follow their throbs. AngInc and Throb1 close a per-frame fraction of
            // the gap to theirs, and Throb3 moves at a fixed 30 per second, which smooths out the
            // re-rolls.
            _ago6.NextThrob1 = Misc.ThrobEffect(ref _ago6.ThrobAng1, _ago6.ThrobSpeed1 * _program._fpsInverse) * _ago6.ThrobMult1;
            _ago6.NextThrob3 = Misc.ThrobEffect(ref _ago6.ThrobAng3, _ago6.ThrobSpeed3 * _program._fpsInverse) * _ago6.ThrobMult3;
            AgoMoveFloatGradually(ref _ago6.AngInc, _ago6.NextAngInc, (10 * Math.PIFBY180) * _program._fpsInverse);
            AgoMoveFloatGradually(ref _ago6.Throb1, _ago6.NextThrob1, (10 * Math.PIFBY180) * _program._fpsInverse);
            AgoMoveFloatGraduallyAtSpeed(ref _ago6.Throb3, _ago6.NextThrob3, 30 * _program._fpsInverse);

            // Ang is wrapped into 0 to Math.PIF * 2.
            _ago6.Ang += _ago6.AngInc * _program._fpsInverse;
            if (_ago6.Ang < 0)
                _ago6.Ang += Math.PIF * 2;
            if (_ago6.Ang >= Math.PIF * 2)
                _ago6.Ang -= Math.PIF * 2;

            for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
            {
                Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                // Each card's phase is offset by E1 * Math.PIF, spreading the deck over half a
                // turn.
                float func = _ago6.Ang + ac.E1 * Math.PIF;

                float x = (float)System.Math.Sin(func) * _ago6.Throb1;
                float y = (float)System.Math.Cos(func) * _ago6.Throb1;

                // The per-tick step is 100 * _fpsInverse, so target motion follows elapsed time
                // rather than frame count.
                float throb = 100 * _program._fpsInverse;

                switch (_ago6.Formula)
                {
                    case 0:
                        // Circle
                        ac.MoveEnd.X += x * _game.GetLoadCards().CardWidth * throb;
                        ac.MoveEnd.Y += y * _game.GetLoadCards().CardHeight * throb;
                        break;
                    case 1:
                        // Backwards Circle
                        ac.MoveEnd.X += y * _game.GetLoadCards().CardWidth * throb;
                        ac.MoveEnd.Y += x * _game.GetLoadCards().CardHeight * throb;
                        break;
                    case 2:
                        // Shifting Sphere
                        ac.MoveEnd.X += x * y * 1000 * _game.GetLoadCards().CardWidth * throb;
                        ac.MoveEnd.Y += y * _game.GetLoadCards().CardHeight * throb;
                        break;
                    case 3:
                        // Ellipse
                        ac.MoveEnd.X += (x + y) / 2.0f * _game.GetLoadCards().CardWidth * throb;
                        ac.MoveEnd.Y += y * _game.GetLoadCards().CardHeight * throb;
                        break;
                    // Decay moves each target toward 0 at a speed proportional to its own
                    // distance, so it slows as it nears the centre.
                    case 4:
                        // Decay
                        AgoMoveFloatGraduallyAtSpeed(ref ac.MoveEnd.X, 0, 1 * _program._fpsInverse * Math.Fabs(ac.MoveEnd.X));
                        AgoMoveFloatGraduallyAtSpeed(ref ac.MoveEnd.Y, 0, 1 * _program._fpsInverse * Math.Fabs(ac.MoveEnd.Y));
                        break;
                }
            }

            for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
            {
                Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                // Position closes 30% of the gap to its target on each tick. Rotation is copied
                // straight from MoveLen, which the sweeps above set.
                AgoMoveVectorGradually(ref ac.RenderPos, ac.MoveEnd, 0.3f);
                ac.RenderRot = ac.MoveLen;
            }
        }

        /***********************************************************************************************************/
        public void Ago7InitCardCB(int cardNum, ref Cards.AnimCard ac)
        {
            AgoAllInitCardCB(cardNum, ref ac);
        }

        /// <summary>
        /// Tick-all callback for variant 6. Cards 12 and 51 roam the table as leaders, bouncing off
        /// its half-size. Every other card's target is pushed away from the leaders and pulled back
        /// toward the centre, and the card spins according to how close a leader is.
        /// </summary>
        public void Ago7TickAllCB(int animNum)
        {
            if (_game.GetCards()._anims[0].NumCards < 1)
                return;

            if (_state == 0)
            {
                for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                    ac.RenderPos.X = 0;
                    ac.RenderPos.Y = 0;
                    ac.RenderPos.Z = 0;
                    ac.MoveEnd.X = 0;
                    ac.MoveEnd.Y = 0;
                    ac.MoveEnd.Z = 0;
                    ac.RenderRot.X = 0;
                    ac.RenderRot.Y = 0;
                    ac.RenderRot.Z = 0;
                    ac.MoveLen.X = 0;
                    ac.MoveLen.Y = 0;
                    ac.MoveLen.Z = 0;
                    // E1 and E2 are used as velocities only by the leaders; E3 is a per-card
                    // strength. Example: card 0 gets 0 + 0.2 + 26 * 0.2 = 5.4, card 26 gets 0.2,
                    // and card 12 gets 12/13 + 0.2 + 2.8, about 3.92.
                    ac.E1 = Misc.RandRangeFloat(4, 10);
                    ac.E2 = Misc.RandRangeFloat(4, 10);
                    ac.E3 = (i % 13) / 13.0f;
                    ac.E3 += 0.2f + (Math.Abs(i - 26) * 0.2f);
                }
                AgoInitTrav(ref _flip7, Misc.RandDouble(2.5), 0);
                AgoInitTrav(ref _zrot7, Misc.RandDouble(5), 0);

                _anim.ChangeCamera = true;
                _state = 1;
            }
            else if (_state == 1)
            {
                for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];

                    // A leader moves its own target. Past the table half-width or half-height, it
                    // takes a new speed of 4-10 in the opposite direction.
                    if (i == 12 || i == 51)
                    {
                        ac.MoveEnd.X += ac.E1 * _program._fpsInverse;
                        ac.MoveEnd.Y += ac.E2 * _program._fpsInverse;
                        if (ac.E1 > 0 && ac.MoveEnd.X > _gen.TableWidth2)
                        {
                            ac.E1 = -Misc.RandRangeFloat(4, 10, false);
                        }
                        else if (ac.E1 < 0 && ac.MoveEnd.X < -_gen.TableWidth2)
                        {
                            ac.E1 = Misc.RandRangeFloat(4, 10, false);
                        }

                        if (ac.E2 > 0 && ac.MoveEnd.Y > _gen.TableHeight2)
                        {
                            ac.E2 = -Misc.RandRangeFloat(4, 10, false);
                        }
                        else if (ac.E2 < 0 && ac.MoveEnd.Y < -_gen.TableHeight2)
                        {
                            ac.E2 = Misc.RandRangeFloat(4, 10, false);
                        }
                    }

                    float[] dist = new float[3];
                    for (int j = 0; j < 3; j++)
                    {
                        float x, y, val, df, throb;

                        // Passes j 0 and 1 measure against leaders 12 and 51; pass j 2 measures
                        // against the centre.
                        if (j < 2)
                        {
                            int[] topOrBot = new int[] { 12, 51 };
                            Cards.AnimCard ac2 = _game.GetCards()._anims[0].Cards[topOrBot[j]];
                            // The offset runs from this card's target to the leader's rendered
                            // position, so a positive throb pushes the target away from the
                            // leader.
                            x = ac.MoveEnd.X - ac2.RenderPos.X;
                            y = ac.MoveEnd.Y - ac2.RenderPos.Y;
                            throb = 0.3f / 10.0f * ac.E3;
                            val = (float)System.Math.Sqrt(x * x + y * y);

                            // Distance is turned into closeness: TableHeight2 minus the distance,
                            // clamped at 0. Only leaders within TableHeight2 push, and nearer
                            // leaders push harder.
                            val = _gen.TableHeight2 - val;
                            dist[j] = val;
                            if (val < 0)
                                val = 0;

                            // Cards 0-12 and 26-38 mostly ignore leader 12 (throb times 0.01), and
                            // the rest mostly ignore leader 51. This splits the deck into two
                            // groups, each driven by one leader.
                            bool match = false;
                            if ((i <= 12) || (i > 25 && i <= 38))
                                match = true;
                            if ((j == 0 && match) || (j == 1 && !match))
                                throb *= 0.01f;

                            if (i == 12 || i == 51)
                                throb *= 0.1f;
                        }
                        else
                        {
                            // The centre term uses the rendered position and a negative throb, so
                            // the target is pulled back toward the origin, harder the farther out
                            // the card is.
                            x = ac.RenderPos.X;
                            y = ac.RenderPos.Y;
                            throb = -0.0004f * ac.E3;
                            val = (float)System.Math.Sqrt(x * x + y * y);
                        }
                        dist[j] = val;

                        // Leaders get no push or pull here; their targets move only by their own
                        // velocity.
                        if (i == 12 || i == 51)
                            throb = 0;
                        // The step is 22 * _fpsInverse times the closeness for the leader terms,
                        // or times the distance for the centre term.
                        df = 22 * _program._fpsInverse * val;
                        if (x != 0)
                            ac.MoveEnd.X += x * df * throb;
                        if (y != 0)
                            ac.MoveEnd.Y += y * df * throb;
                    }

                    switch (i)
                    {
                        case 12:
                            break;
                        case 51:
                            break;
                        default:
                            // Card spinning based on distance

                            float maybeThrb = 0;
                            float goOne;
                            // The nearer leader decides the spin. Closeness above 10 spins Z at
                            // closeness * 0.1 (times 180 / Math.PIF) per second: positive for
                            // leader 51, negative for leader 12. A tie counts as leader 51.
                            if (dist[1] > dist[0])
                                goOne = dist[1];
                            else
                                goOne = dist[0];

                            maybeThrb = goOne * 0.1f;

                            if (goOne > 10)
                            {
                                if (goOne == dist[1])
                                    ac.MoveLen.Z += maybeThrb * (180.0f / Math.PIF) * _program._fpsInverse;
                                else
                                    ac.MoveLen.Z -= maybeThrb * (180.0f / Math.PIF) * _program._fpsInverse;
                            }
                            else
                            {
                                // With neither leader close, Z rotation moves back toward 0 at 100
                                // times Math.PIFBY180 per second and stops exactly at 0.
                                float newd = Math.PIFBY180 * 100 * _program._fpsInverse;
                                if (ac.MoveLen.Z > 0)
                                {
                                    ac.MoveLen.Z -= newd;
                                    if (ac.MoveLen.Z < 0)
                                        ac.MoveLen.Z = 0;
                                }
                                if (ac.MoveLen.Z < 0)
                                {
                                    ac.MoveLen.Z += newd;
                                    if (ac.MoveLen.Z > 0)
                                        ac.MoveLen.Z = 0;
                                }
                            }

                            break;
                    }

                    // Targets stay on the table plane.
                    ac.MoveEnd.Z = 0;
                }
            }

            // This runs in every state. Position closes _fpsInverse of the gap on each tick, and
            // rotation a much smaller fraction, so turns lag well behind their spin targets.
            for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
            {
                Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                AgoMoveVectorGradually(ref ac.RenderPos, ac.MoveEnd, 1 * _program._fpsInverse);
                AgoMoveVectorGradually(ref ac.RenderRot, ac.MoveLen, (1.0f / 1800) * 2 * Math.PIF * _program._fpsInverse);
            }
        }

        /***********************************************************************************************************/
        public void Ago8InitCardCB(int cardNum, ref Cards.AnimCard ac)
        {
            AgoAllInitCardCB(cardNum, ref ac);
        }

        /// <summary>
        /// Tick-all callback for variant 7. The last card leads and every other card follows the
        /// card after it, forming a trailing chain. States 0 and 2 roll new per-run values, and
        /// state 1 moves the leader until its Tick count passes EndTick.
        /// </summary>
        public void Ago8TickAllCB(int animNum)
        {
            if (_game.GetCards()._anims[0].NumCards < 1)
                return;

            if (_state == 0 || _state == 2)
            {
                ago8 = new Ago8();
                // Formula 0 bounces the leader at constant speed; formula 1 drives it from two
                // throb angles. EndTick is RandomNumber(30) + 10.
                ago8.Formula = (sbyte)Utilities.RandomNumber(2);
                ago8.Tick = 0;
                ago8.EndTick = Utilities.RandomNumber(30) + 10;

                for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];

                    // Positions, targets, rotations and direction signs are reset only in state 0.
                    // State 2 keeps them, so the chain carries on without a jump.
                    if (_state == 0)
                    {
                        ac.RenderPos.X = 0;
                        ac.RenderPos.Y = 0;
                        ac.RenderPos.Z = 0;
                        ac.MoveEnd.X = 0;
                        ac.MoveEnd.Y = 0;
                        ac.MoveEnd.Z = 0;
                        ac.RenderRot.X = 0;
                        ac.RenderRot.Y = 0;
                        ac.RenderRot.Z = 0;
                        ac.MoveLen.X = 0;
                        ac.MoveLen.Y = 0;
                        ac.MoveLen.Z = 0;

                        // RandomNumber(2) * 2 - 1 turns a 0 or 1 result into -1 or +1. C1 and C2
                        // are the X and Y directions; C3 and C4 are the signs of the X and Z spin.
                        ac.C1 = (sbyte)((Utilities.RandomNumber(2)) * 2 - 1);
                        ac.C2 = (sbyte)((Utilities.RandomNumber(2)) * 2 - 1);
                        ac.C3 = (sbyte)((Utilities.RandomNumber(2)) * 2 - 1);
                        ac.C4 = (sbyte)((Utilities.RandomNumber(2)) * 2 - 1);
                    }

                    // E1 and E2 are the formula 0 speeds, E3 and E4 the formula 1 throb speeds,
                    // and E9 the follow factor.
                    ac.E1 = Misc.RandRangeFloat(12, 30, false);
                    ac.E2 = Misc.RandRangeFloat(10, 20, false);
                    ac.E3 = Misc.RandRangeFloat(0.05f, 0.8f, false);
                    ac.E4 = Misc.RandRangeFloat(0.02f, 0.5f, false);
                    ac.E9 = 0.9f;
                }
                AgoInitTrav(ref _flip8, Misc.RandDouble(2.5), 0);
                AgoInitTrav(ref _zrot8, Misc.RandDouble(5), 0);

                _anim.ChangeCamera = true;
                _state = 1;
            }
            else if (_state == 1)
            {
                for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
                {
                    Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                    // Only the last card is the leader.
                    if (i == _game.GetCards()._anims[0].NumCards - 1)
                    {
                        // Leader card.
                        if (ago8.Formula == 0)
                        {
                            ac.MoveEnd.X += ac.E1 * ac.C1 * _program._fpsInverse;
                            // Both X and Y bounce against TableWidth / 2. Each bounce rolls new
                            // spin choices and adds 1 to Tick.
                            if ((ac.C1 > 0 && ac.RenderPos.X > _gen.TableWidth / 2) || (ac.C1 < 0 && ac.RenderPos.X < -_gen.TableWidth / 2))
                            {
                                ac.C1 = (sbyte)-ac.C1;
                                // One is subtracted from the random result, so a result of 1 gives
                                // 0, which stops that axis's spin.
                                ac.C3 = (sbyte)(Utilities.RandomNumber(2) - 1);
                                ac.C4 = (sbyte)(Utilities.RandomNumber(3) - 1);
                                ago8.Tick += 1;
                            }
                            ac.MoveEnd.Y += ac.E2 * ac.C2 * _program._fpsInverse;
                            if ((ac.C2 > 0 && ac.RenderPos.Y > _gen.TableWidth / 2) || (ac.C2 < 0 && ac.RenderPos.Y < -_gen.TableWidth / 2))
                            {
                                ac.C2 = (sbyte)-ac.C2;
                                ac.C3 = (sbyte)(Utilities.RandomNumber(2) - 1);
                                ac.C4 = (sbyte)(Utilities.RandomNumber(3) - 1);
                                ago8.Tick += 1;
                            }
                        }
                        else
                        {
                            // Formula 1 maps the throb value onto the table size, centres it by
                            // subtracting half, and sets the leader's position directly instead of
                            // easing it.
                            ac.MoveEnd.X = Misc.ThrobEffect(ref _sangx8, ac.E3 * _program._fpsInverse) * _gen.TableWidth - _gen.TableWidth * 0.5f;
                            ac.RenderPos.X = ac.MoveEnd.X;
                            ac.MoveEnd.Y = Misc.ThrobEffect(ref _sangy8, ac.E4 * _program._fpsInverse) * _gen.TableHeight - _gen.TableHeight * 0.5f;
                            ac.RenderPos.Y = ac.MoveEnd.Y;
                            // A drop in _sangx8 from one tick to the next counts as a completed X
                            // cycle. It rolls new spin choices and adds 4 toward EndTick.
                            if (_sangx8 < _lastSangx8)
                            {
                                ac.C3 = (sbyte)(Utilities.RandomNumber(2) - 1);
                                ac.C4 = (sbyte)(Utilities.RandomNumber(3) - 1);
                                ago8.Tick += 4;
                            }
                            _lastSangx8 = _sangx8;
                        }

                        // Passing EndTick leads to state 2, which re-rolls the formula and speeds
                        // on the next tick.
                        if (ago8.Tick > ago8.EndTick)
                            _state = 2;

                        // The leader spins at 30 times Math.PIFBY180 per second for each unit of
                        // C3 and C4, wrapped into 0 to Math.PIF * 2.
                        ac.RenderRot.X += 30 * ac.C3 * _program._fpsInverse * Math.PIFBY180;
                        if (ac.RenderRot.X > Math.PIF * 2)
                            ac.RenderRot.X -= Math.PIF * 2;
                        if (ac.RenderRot.X < 0)
                            ac.RenderRot.X += Math.PIF * 2;

                        ac.RenderRot.Z += 30 * ac.C4 * _program._fpsInverse * Math.PIFBY180;
                        if (ac.RenderRot.Z > Math.PIF * 2)
                            ac.RenderRot.Z -= Math.PIF * 2;
                        if (ac.RenderRot.Z < 0)
                            ac.RenderRot.Z += Math.PIF * 2;
                    }
                    else
                    {
                        // Follower cards.
                        Cards.AnimCard ac2 = _game.GetCards()._anims[0].Cards[i + 1];
                        // The follower targets a point just behind the card ahead: that card's
                        // position minus 0.9 of the gap times _fpsInverse * 0.1. Example at
                        // _fpsInverse 1/60 with a gap of 10: 10 * 0.9 / 60 * 0.1 = 0.015 behind.
                        float x = ac2.RenderPos.X - ac.RenderPos.X;
                        x *= ac.E9;
                        float renderposx = ac2.RenderPos.X - x * _program._fpsInverse * 0.100f;
                        float y = ac2.RenderPos.Y - ac.RenderPos.Y;
                        y *= ac.E9;
                        float renderposy = ac2.RenderPos.Y - y * _program._fpsInverse * 0.100f;
                        ac.MoveEnd.X = renderposx;
                        ac.MoveEnd.Y = renderposy;

                        // Rotation targets follow the same rule, for X and Z only.
                        float xx = ac2.RenderRot.X - ac.RenderRot.X;
                        xx *= ac.E9;
                        float renderrotx = ac2.RenderRot.X - xx * _program._fpsInverse * 0.100f;
                        float zz = ac2.RenderRot.Z - ac.RenderRot.Z;
                        zz *= ac.E9;
                        float renderrotz = ac2.RenderRot.Z - zz * _program._fpsInverse * 0.100f;
                        ac.MoveLen.X = renderrotx;
                        ac.MoveLen.Z = renderrotz;
                    }
                }
            }

            for (int i = 0; i < _game.GetCards()._anims[0].NumCards; i++)
            {
                Cards.AnimCard ac = _game.GetCards()._anims[0].Cards[i];
                AgoMoveVectorGradually(ref ac.RenderPos, ac.MoveEnd, 10.0f * _program._fpsInverse);
                // Every card eases its position by 10 * _fpsInverse of the gap on each tick, which
                // produces the trailing lag. The leader's rotation is excluded because state 1
                // sets it directly.
                if (i != _game.GetCards()._anims[0].NumCards - 1)
                {
                    AgoMoveVectorGradually(ref ac.RenderRot, ac.MoveLen, 5.0f * _program._fpsInverse);
                }
            }
        }

        /***********************************************************************************************************/
        public bool Tick()
        {
            // Returns false before Setup and after Stop has cleared _which, telling the caller
            // that no game-over sequence is running.
            if (_which < 0)
                return false;

            // Update the text effects.
            if (_curTextEffect >= 0 && _textEffects[_curTextEffect] != null)
            {
                _textEffects[_curTextEffect].Tick();

                // When the current text finishes, the index moves to the other text. Wrapping back
                // to 0 rebuilds both effect lists with a fresh tint, and the new text is ticked at
                // once so it starts this frame.
                if (_textEffects[_curTextEffect].IsFinished())
                {
                    _curTextEffect++;
                    if (_curTextEffect >= 2)
                        _curTextEffect = 0;
                    if (_curTextEffect == 0)
                        SetupTextEffects(true);
                    _textEffects[_curTextEffect].Tick();
                }
            }

            // Stage 0 darkens from 1 to 0 at 0.6 per second, about 1.7 s. It then switches the
            // card dimensions and moves to stage 1.
            if (_renderStage == 0)
            {
                _dimLevel -= 0.6f * _program._fpsInverse;
                if (_dimLevel <= 0)
                {
                    _dimLevel = 0;
                    _renderStage = 1;
                    _game.GetSolCards().SetupDimensions(1, 1, Program.Layout.Unset);
                }
            }
            else if (_renderStage == 1)
            {
                // Stage 1 lightens back at 0.3 per second, about 3.3 s, and then stamps _tick for
                // the blend timer.
                _dimLevel += 0.3f * _program._fpsInverse;
                if (_dimLevel >= 1)
                {
                    _dimLevel = 1;
                    _renderStage = 2;
                    _tick = _program._currentTime;
                }
            }
            else if (_renderStage >= 2)
            {
                // From stage 2 on, the stage counts up every 4 seconds and wraps from 20 back to
                // 2. _textBlend ramps from 0 to 1 over each 4-second step.
                if (_program._currentTime > _tick + 4.0)
                {
                    _tick = _program._currentTime;
                    _renderStage++;
                    if (_renderStage >= 20)
                        _renderStage = 2;
                }

                _textBlend = (float)(_program._currentTime - _tick) / 4.0f;
                if (_textBlend > 1)
                    _textBlend = 1;
                // _textBlend is 0 on the tick the stage advances, and doing so at a stage above 5
                // marks the text as shown. Example: stage 2 starts at _tick, stage 6 comes 16
                // seconds later, and from then on a GameOverShowText of 2 stops drawing the text.
                if (_textBlend <= 0)
                {
                    if (_renderStage > 5)
                        _renderedCongratsText = true;
                    _textBlend = 0;
                }
            }

            return true;
        }

        /***********************************************************************************************************/
        public void CreateGraphics()
        {
            // Builds the background once per run, and only while the game-over animation is
            // active.
            if (_graphicsCreated)
                return;

            if (!IsOn())
                return;

            _bgTex = new Texture(_program, null);
            // If the load fails, _graphicsCreated stays false and _triList stays null, so Render
            // draws nothing and a later call tries again.
            if (!_bgTex.Load("Content/Solitaire/Misc/Win.jpg", false, Texture.AlphaType.FromFileOrFull))
            {
                Log.Error("Could not load <Content/Solitaire/Misc/Win.jpg>");
                return;
            }
            _bgTex.SetPosition(0, 0, 640, 480); // A Pos/Col/Uv tri list.
            // The eight triangles set below form a 2x2 grid of quads with two triangles each,
            // covering -1 to 1 on X and Y.
            _triList = new TriangleList(_program, TriangleList.Type.PosColTex, 9, _bgTex);
            // Each call takes a triangle index and then three x, y, z vertices. Triangles 0-1
            // cover x -1..0, y 0..1; 2-3 cover x 0..1, y 0..1; 4-5 cover x -1..0, y -1..0; 6-7
            // cover x 0..1, y -1..0.
            _triList.SetTrianglePositionPure(0, -1, 0, 0, -1, 1, 0, 0, 1, 0);
            _triList.SetTrianglePositionPure(1, -1, 0, 0, 0, 1, 0, 0, 0, 0);
            _triList.SetTrianglePositionPure(2, 0, 0, 0, 0, 1, 0, 1, 1, 0);
            _triList.SetTrianglePositionPure(3, 0, 0, 0, 1, 1, 0, 1, 0, 0);
            _triList.SetTrianglePositionPure(4, -1, -1, 0, -1, 0, 0, 0, 0, 0);
            _triList.SetTrianglePositionPure(5, -1, -1, 0, 0, 0, 0, 0, -1, 0);
            _triList.SetTrianglePositionPure(6, 0, -1, 0, 0, 0, 0, 1, 0, 0);
            _triList.SetTrianglePositionPure(7, 0, -1, 0, 1, 0, 0, 1, -1, 0);
            // These are only starting coordinates; Render replaces them every frame with the
            // scrolling offsets.
            _triList.SetTriangleTextureCoordinates(0, 0, 0, 0, 1, 1, 1);
            _triList.SetTriangleTextureCoordinates(1, 0, 0, 1, 1, 1, 0);
            _triList.SetTriangleTextureCoordinates(2, 0, 0, 0, 1, 1, 1);
            _triList.SetTriangleTextureCoordinates(3, 0, 0, 1, 1, 1, 0);
            _triList.SetTriangleTextureCoordinates(4, 0, 0, 0, 1, 1, 1);
            _triList.SetTriangleTextureCoordinates(5, 0, 0, 1, 1, 1, 0);
            _triList.SetTriangleTextureCoordinates(6, 0, 0, 0, 1, 1, 1);
            _triList.SetTriangleTextureCoordinates(7, 0, 0, 1, 1, 1, 0);

            // Text effects are built here with fresh objects, after Setup has set the
            // game-completed strings.
            SetupTextEffects(false);

            _graphicsCreated = true;
        }

        /***********************************************************************************************************/
        public void DestroyGraphics()
        {
            if (!_graphicsCreated)
                return;

            _triList = null;
            if (_bgTex != null)
            {
                _bgTex.Destroy();
                _bgTex = null;
            }
            // Clearing the text objects and setting the index to -1 makes Tick and Render skip the
            // text until CreateGraphics runs again.
            _textEffects[0] = null;
            _textEffects[1] = null;
            _curTextEffect = -1;

            _graphicsCreated = false;
        }

        /***********************************************************************************************************/
        public void Render()
        {
            // Nothing is drawn before Setup, after Stop, or when the background failed to build.
            if (_which < 0)
                return;

            if (_triList == null)
                return;

            // On mobile the normal game viewport is kept while the table is still fading out; the
            // game-over viewport is used after that.
            if (Platform.IsMobile())
            {
                if (_renderStage == 0)
                    _game.GetViewport().SetGameViewport();
                else
                    _game.GetViewport().SetGameOverViewport();
            }

            // The static offsets scroll at 0.06 and 0.07 per second and wrap at 1. The far corner
            // sits 3 further on, so the texture repeats three times across each quad.
            _rU1 += _rUDir * 0.06f * _program._fpsInverse;
            _rV1 += _rVDir * 0.07f * _program._fpsInverse;
            if (_rU1 > 1) _rU1 -= 1;
            if (_rV1 > 1) _rV1 -= 1;
            _rU2 = _rU1 + 3;
            _rV2 = _rV1 + 3;
            // On mobile all four coordinates are mirrored.
            if (Platform.IsMobile())
            {
                _rV1 = 1.0f - _rV1;
                _rV2 = 1.0f - _rV2;
                _rU1 = 1.0f - _rU1;
                _rU2 = 1.0f - _rU2;
            }

            // Each channel of the nine colours throbs on its own angle and speed from Setup, is
            // halved and lifted by 0.2, and is dimmed on mobile by the same brightness value used
            // for the text.
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    float val;
                    if (j == 0)
                    {
                        val = Misc.ThrobEffect(ref _colAngs[i].X, _program._fpsInverse * _colSpeeds[i].X) * 0.5f + 0.2f;
                    }
                    else if (j == 1)
                    {
                        val = Misc.ThrobEffect(ref _colAngs[i].Y, _program._fpsInverse * _colSpeeds[i].Y) * 0.5f + 0.2f;
                    }
                    else
                    {
                        val = Misc.ThrobEffect(ref _colAngs[i].Z, _program._fpsInverse * _colSpeeds[i].Z) * 0.5f + 0.2f;
                    }

                    if (Platform.IsMobile())
                        val *= _game.GetScreens().GetDisplayCC().GetOverallBrightnessVarMobile();

                    if (j == 0)
                        _cols[i].R = val;
                    else if (j == 1)
                        _cols[i].G = val;
                    else
                        _cols[i].B = val;
                }
            }

            // The background is drawn in 2D from stage 1 on, before the cards.
            if (_renderStage >= 1)
            {
                _program._graphics.PrepareFor2D();

                _triList.SetTriangleTextureCoordinates(0, _rU1, _rV1, _rU1, _rV2, _rU2, _rV2);
                _triList.SetTriangleTextureCoordinates(1, _rU1, _rV1, _rU2, _rV2, _rU2, _rV1);
                _triList.SetTriangleTextureCoordinates(2, _rU1, _rV1, _rU1, _rV2, _rU2, _rV2);
                _triList.SetTriangleTextureCoordinates(3, _rU1, _rV1, _rU2, _rV2, _rU2, _rV1);
                _triList.SetTriangleTextureCoordinates(4, _rU1, _rV1, _rU1, _rV2, _rU2, _rV2);
                _triList.SetTriangleTextureCoordinates(5, _rU1, _rV1, _rU2, _rV2, _rU2, _rV1);
                _triList.SetTriangleTextureCoordinates(6, _rU1, _rV1, _rU1, _rV2, _rU2, _rV2);
                _triList.SetTriangleTextureCoordinates(7, _rU1, _rV1, _rU2, _rV2, _rU2, _rV1);

                // Each vertex takes one of the nine colours by a fixed index; the arguments are
                // triangle, vertex and colour.
                _triList.SetTriangleVertexColour(0, 0, _cols[7]);
                _triList.SetTriangleVertexColour(0, 2, _cols[0]);
                _triList.SetTriangleVertexColour(0, 1, _cols[1]);
                _triList.SetTriangleVertexColour(1, 0, _cols[7]);
                _triList.SetTriangleVertexColour(1, 2, _cols[1]);
                _triList.SetTriangleVertexColour(1, 1, _cols[8]);
                _triList.SetTriangleVertexColour(2, 0, _cols[8]);
                _triList.SetTriangleVertexColour(2, 2, _cols[1]);
                _triList.SetTriangleVertexColour(2, 1, _cols[2]);
                _triList.SetTriangleVertexColour(3, 0, _cols[8]);
                _triList.SetTriangleVertexColour(3, 2, _cols[2]);
                _triList.SetTriangleVertexColour(3, 1, _cols[3]);
                _triList.SetTriangleVertexColour(4, 0, _cols[6]);
                _triList.SetTriangleVertexColour(4, 2, _cols[7]);
                _triList.SetTriangleVertexColour(4, 1, _cols[8]);
                _triList.SetTriangleVertexColour(5, 0, _cols[6]);
                _triList.SetTriangleVertexColour(5, 2, _cols[8]);
                _triList.SetTriangleVertexColour(5, 1, _cols[5]);
                _triList.SetTriangleVertexColour(6, 0, _cols[5]);
                _triList.SetTriangleVertexColour(6, 2, _cols[8]);
                _triList.SetTriangleVertexColour(6, 1, _cols[3]);
                _triList.SetTriangleVertexColour(7, 0, _cols[5]);
                _triList.SetTriangleVertexColour(7, 2, _cols[3]);
                _triList.SetTriangleVertexColour(7, 1, _cols[4]);

                _triList.Render();

                _program._graphics.RestoreAfter2D();
            }

            // During the first fade the normal table and its cards are drawn through the game's
            // own renderer. After that only the animated cards are drawn.
            if (_renderStage == 0)
            {
                _game.GetMisc().RenderPreCards(true);
                _game.GetCards().PrepareToRender(); // Does all the camera stuffs.
                _gen.Render();
                _game.GetCards().RestoreAfterRendering();
                _game.GetMisc().RenderPostCards();
                // On mobile the viewport bars are drawn with blending on. The 2D orientation is
                // undone only if it was applied, and the viewport then returns to full screen.
                if (Platform.IsMobile())
                {
                    bool need = _program._graphics.PrepareFor2DWithOrientationIfNeeded();
                    _program._graphics.EnableDefaultBlendingType();
                    _game.GetViewport().RenderBarsAndSetupRenderViewport();
                    _program._graphics.DisableBlending();
                    if (need)
                    {
                        _program._graphics.RestoreAfter2D();
                    }
                    _program._graphics.SetViewportFullScreen();
                }
            }
            else
            {
                _game.GetCards().PrepareToRender(); // Does all the camera stuffs.
                _game.GetAnim().Render();
                _game.GetCards().RestoreAfterRendering();
            }

            // A GameOverShowText of 1 always shows the text; 2 shows it only until Tick sets
            // _renderedCongratsText.
            if (_game.GetUserOptions().Misc.GameOverShowText == 1 ||
                (_game.GetUserOptions().Misc.GameOverShowText == 2 && !_renderedCongratsText))
            {
                if (_renderStage >= 1 && _curTextEffect >= 0)
                {
                    if (_textEffects[_curTextEffect] != null)
                        _textEffects[_curTextEffect].RenderWithSetup();

                    _game.CameraChanged();
                }
            }

            // The darkening overlay is applied only during the fades. _dimLevel goes from 1 to 0
            // in stage 0 and back up to 1 in stage 1.
            if (_renderStage <= 1)
                _screenFade.DarkenScreen(_dimLevel);
        }

        /***********************************************************************************************************/
        public bool IsOn()
        {
            // Active only while the card animation runs and a variant is selected.
            if (_game.GetCards().AnimIsOn() && _which >= 0)
                return true;
            return false;
        }

        /***********************************************************************************************************/
        public bool IsOnAfterFade()
        {
            // Also requires both fades to be over, that is stage 2 or later.
            if (_game.GetCards().AnimIsOn() && _which >= 0 && _renderStage >= 2)
                return true;
            return false;
        }

        /***********************************************************************************************************/
        public bool IsGenBeingRendered()
        {
            // The regular game keeps being drawn while play continues and during the fade-out
            // stage of the sequence, which is when Render draws it as well.
            if (!_gen.GenCurrent.GameOver)
                return true;
            else if (_renderStage == 0)
                return true;
            return false;
        }

        /***********************************************************************************************************/
        public void DoHumanShuffle(int numTimes)
        {
            // At least two cards are needed, since start is drawn from NumCards - 1.
            if (_game.GetCards()._anims[0].NumCards < 2)
                return;

            for (int i = 0; i < numTimes; i++)
            {
                // Each round swaps the block that begins at start with the block that begins at 0,
                // pair by pair. Example with 52 cards and start 10: max is 42, and the pairs
                // (10,0), (11,1) through (51,41) are swapped in order, so later swaps move cards
                // that earlier swaps had placed.
                int start = Utilities.RandomNumber(_game.GetCards()._anims[0].NumCards - 1);
                int max = _game.GetCards()._anims[0].NumCards - start;
                if (max == 0)
                    max = 1;
                int j;
                for (j = 0; j < max; j++)
                {
                    if (j + start >= _game.GetCards()._anims[0].NumCards)
                    {
                        Log.ErrorInternalError();
                        return;
                    }
                    // The swaps go through each slot's RenderCard; the animation slots themselves
                    // keep their positions and motion.
                    Cards.SwapCards(_game.GetCards()._anims[0].Cards[j + start].RenderCard, _game.GetCards()._anims[0].Cards[j].RenderCard);
                }
            }
        }

        /***********************************************************************************************************/
        public void Stop(int animNum)
        {
            // Stop is also registered as the end callback in Setup, so the card system can call
            // it. Ending the animation first makes IsOn report false.
            if (_game.GetCards().AnimIsOn())
                _game.GetCards().AnimEnd();

            _anim.ChangeCamera = false;

            // Lights are restored only if this run changed them.
            if (_lightsChanged)
            {
                _gen.UpdateLights();
                _lightsChanged = false;
            }

            // -1 is the off marker that Tick, Render and IsOn check.
            _which = -1;

            _game.GetSound().StopGameOverMusic();

            // Graphics are released here; the next Setup rebuilds them through CreateGraphics.
            DestroyGraphics();

            _game.UpdatePerspectiveNearAndFarPlanes(false);

            // The perspective planes and the mouse cursor go back to their normal game state.
            _program.ShowMouseCursor();
        }


        /******************************************************************************************/
        private struct Ago4
        {
            /// <summary>
            /// Spiral state for variant 3, created afresh on that variant's first tick.
            /// </summary>
            public float Ang;
            public float AngInc;
            public Vector3 Rot;
            public float Throb;
            public float ThrobAng;
            public float ThrobSpeed;
            public float ThrobMult;
            public sbyte ChangeRot;
        }

        /******************************************************************************************/
        private struct Ago6
        {
            /// <summary>
            /// Variant 5 state. Group 1 drives the circle size and group 3 the Z swing, and each
            /// Next value is a target that the current value eases toward.
            /// </summary>
            public float Throb1;
            public float NextThrob1;
            public float ThrobAng1;
            public float ThrobSpeed1;
            public float ThrobMult1;
            public float ThrobMultTot1;

            public float Throb3;
            public float NextThrob3;
            public float ThrobAng3;
            public float ThrobSpeed3;
            public float ThrobMult3;

            public float Ang;
            public float AngInc;
            public float NextAngInc;

            /// <summary>
            /// 0-3 choose a circle-based path; 4 decays the targets toward the centre.
            /// </summary>
            public sbyte Formula;
        }

        /******************************************************************************************/
        private struct Ago8
        {
            /// <summary>
            /// Variant 7 state: Formula picks the leader's motion, and Tick counts bounces or
            /// cycles until it passes EndTick.
            /// </summary>
            public sbyte Formula;
            public int Tick;
            public int EndTick;
        }

        /// <summary>
        /// Timed one-dimensional sweep. It waits until NextTime, then Pos runs from a start value
        /// at Speed per second. Data is a tag the caller uses, such as the flip direction in
        /// variant 5.
        /// </summary>
        public struct AgoTrav
        {
            public bool On;
            public float Pos;
            public float Speed;
            public double NextTime;
            public int Data;
        }

        /// <summary>
        /// Turns the sweep off and schedules its start nextTime seconds from now. A null nextTime
        /// stores 0, which AgoTravIsReadyToStart treats as never ready.
        /// </summary>
        private void AgoInitTrav(ref AgoTrav trav, double? nextTime, int data)
        {
            trav.On = false;
            trav.Speed = 0;
            trav.Pos = 0;
            trav.Data = data;
            if (nextTime.HasValue)
                trav.NextTime = _program._currentTime + nextTime.Value;
            else
                trav.NextTime = 0.0; // Doing this so we never have to worry that this is set but never read.
        }

        /// <summary>
        /// Ready when the sweep is already on, or once the current time passes a non-zero NextTime.
        /// </summary>
        private bool AgoTravIsReadyToStart(AgoTrav trav)
        {
            // Before being turned on, just checks the timer, never affects other variables.

            if (trav.NextTime == 0)
                return false;
            if (trav.On)
                return true;
            if (_program._currentTime > trav.NextTime)
                return true;
            return false;
        }

        private bool AgoTravIsOn(AgoTrav trav)
        {
            if (trav.On)
                return true;
            return false;
        }

        private void AgoTravStartMoving(ref AgoTrav trav, float startPos, float speed)
        {
            trav.Pos = startPos;
            trav.Speed = speed;
            trav.On = true;
        }

        /// <summary>
        /// Advances only while on, at Speed per second.
        /// </summary>
        private void AgoTravMove(ref AgoTrav trav)
        {
            if (!trav.On)
                return;
            trav.Pos += trav.Speed * _program._fpsInverse;
        }

        /// <summary>
        /// Gives the card's place in the sweep: Pos minus the card's fraction, clamped to -1..1, or
        /// -1 while the sweep is off. Example: Pos 0.3 and cardDiv 0.5 give -0.2.
        /// </summary>
        private float AgoTravGetDistToFlip(AgoTrav trav, float cardDiv)
        {
            if (!trav.On)
                return -1;
            float v = trav.Pos - cardDiv;
            if (v < -1)
                v = -1; if (v > 1)
                v = 1;
            return v;
        }

        /// <summary>
        /// Moves cur by the fraction rate of the gap to dest. With rate 0.3 and a gap of 10 it
        /// closes 3, and a rate above 1 would overshoot.
        /// </summary>
        private void AgoMoveFloatGradually(ref float cur, float dest, float rate)
        {
            float diff = dest - cur;
            diff *= rate;
            cur = cur + diff;
        }

        /// <summary>
        /// Steps cur by a fixed amount toward dest and stops exactly on it; when cur equals dest it
        /// is left alone.
        /// </summary>
        private void AgoMoveFloatGraduallyAtSpeed(ref float cur, float dest, float speed)
        {
            if (cur < dest)
            {
                cur += speed;
                if (cur > dest)
                    cur = dest;
            }
            else if (cur > dest)
            {
                cur -= speed;
                if (cur < dest)
                    cur = dest;
            }
        }

        /// <summary>
        /// Vector form of AgoMoveFloatGradually, applying the same fraction on all three axes.
        /// </summary>
        private void AgoMoveVectorGradually(ref Vector3 cur, Vector3 dest, float rate)
        {
            Vector3 diff = dest - cur;
            diff *= rate;
            cur = cur + diff;
        }
    }
}
