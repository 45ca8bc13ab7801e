#pragma warning disable IDE1006

namespace Solitaire.Core
{
    /// <summary>
    /// Sounds.
    /// </summary>
    /// <remarks>
    /// Numbers from NUM_CARD_DROPS to NUM_DEALS can be played by passing to Play.
    /// </remarks>
    public class SolSound
    {
        /// <summary>
        /// Each group size fixes where the next group starts in the sound table, so changing a
        /// count moves every later index.
        /// </summary>
        public static readonly int NUM_CARD_DROPS = 5;
        public static readonly int NUM_CARD_PICKUPS = 5;
        public static readonly int NUM_DEALS = 5;
        public static readonly int NUM_TURNS = 5;

        /// <summary>
        /// Sound ids are laid out back to back: drops 0-4, pickups 5-9, deals 10-14, turns 15-19,
        /// foundation 20-22, so NUM_SOUNDS is 23.
        /// </summary>
        public static readonly int CARD_DROP = 0;       // 5 sounds
        public static readonly int CARD_PICKUP = CARD_DROP + NUM_CARD_DROPS;     // 5 sounds
        public static readonly int DEAL = CARD_PICKUP + NUM_CARD_PICKUPS; // 5 sounds
        public static readonly int TURN = DEAL + NUM_DEALS; // 5 sounds

        /// <summary>
        /// These readonly fields are set in declaration order, so FOUNDATION must stay below TURN
        /// and NUM_TURNS, and NUM_SOUNDS below NUM_FND_SOUNDS.
        /// </summary>
        public static readonly int FOUNDATION = TURN + NUM_TURNS; // 3 sounds
        public static readonly int NUM_FND_SOUNDS = 3;

        public static readonly int NUM_SOUNDS = FOUNDATION + NUM_FND_SOUNDS;

        #region Private members

        #pragma warning disable CA2211

        static Engine.SoundEngine _soundEngine = null;

        #pragma warning restore CA2211

        SolGame _game = null;
        /// <summary>
        /// Maps each sound id to the handle from the sound set; -1 means not loaded and is skipped
        /// when playing.
        /// </summary>
        int [] _sounds = new int[NUM_SOUNDS];

        /// <summary>
        /// Number of current foundation sound (see current Rank)
        /// </summary>
        int m_curFndSnd = -1;

        /// <summary>
        /// Starts at FOUNDATION, so the first foundation play advances to FOUNDATION + 1 and the
        /// ring goes 21, 22, 20, 21 and so on.
        /// </summary>
        int m_foundationSoundNum = FOUNDATION;

        bool _soundsLoaded;

        bool _gameOverOn;
        bool _checkIfMusicAlreadyPlaying;

        Engine.SoundSet _soundSet = null;

        #endregion

        #region Main

        /// <summary>
        /// Initialize the sound engine.
        /// </summary>
        /// <remarks>
        /// Do this early on, and only once.
        /// Returns false on failure.
        /// </remarks>
        public static bool InitSoundEngine(Program program)
        {
            // A second call keeps the existing engine and still reports success.
            if (_soundEngine != null) {
                Engine.Log.WarningAlreadySetup();
                return true;
            }

            _soundEngine = new Engine.SoundEngine(program, Engine.SoundEngine.SystemType.Main, false, false, false, null);
            return true;
        }

        /// <summary>
        /// Get the sound engine (null if not yet initialized).
        /// </summary>
        public static Engine.SoundEngine GetSoundEngine() { return _soundEngine; }

        /// <summary>
        /// Exit the sound engine.
        /// </summary>
        public static void ExitSoundEngine()
        {
            if (_soundEngine == null) return;

            // Only drops the reference; per-game sound sets are freed by Exit.
            _soundEngine = null;
        }

        /// <summary>
        /// Set up the class.
        /// </summary>
        public SolSound(SolGame gameP)
        {
            _game = gameP;
            Engine.Log.Assert(_game != null, "No gameP.");

            _soundsLoaded = false;
            _gameOverOn = false;
            _checkIfMusicAlreadyPlaying = true;

            // All slots start as -1 so that playing before LoadSounds does nothing.
            for (int a = 0; a < NUM_SOUNDS; a++)
                _sounds[a] = -1;
        }

        /// <summary>
        /// Load card sounds.
        /// </summary>
        /// <remarks>
        /// Loading sounds should be quick since they are all sfx and not music.
        /// </remarks>
        public bool LoadSounds()
        {
            // A repeated load is logged but treated as success, so the existing handles stay in
            // use.
            if (_soundsLoaded) {
                Engine.Log.Error("Already loaded.");
                return true;
            }

            // With sound off nothing is loaded and _soundsLoaded stays false, which makes every
            // later play call return early.
            if (!_game.GetModules().Resolution.Settings.SoundOn)
                return true;

            if (_soundEngine == null) {
                Engine.Log.Error("Sound engine not setup.");
                return false;
            }

            // sound set

            _soundSet = new Engine.SoundSet(_game.GetProgram(), _soundEngine);

            // before loading - init sounds

            for (int a = 0; a < NUM_SOUNDS; a++)
                _sounds[a] = -1;

            // Clears the set before loading so that a reload never piles up duplicate sounds.
            _soundSet.RemoveAllSounds();

            // load sounds

            _sounds[CARD_DROP] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardDrop1.wav", 1);
            _sounds[CARD_DROP + 1] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardDrop2.wav", 1);
            _sounds[CARD_DROP + 2] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardDrop3.wav", 1);
            _sounds[CARD_DROP + 3] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardDrop4.wav", 1);
            _sounds[CARD_DROP + 4] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardDrop5.wav", 1);

            _sounds[CARD_PICKUP] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardPickup1.wav", 1);
            _sounds[CARD_PICKUP + 1] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardPickup2.wav", 1);
            _sounds[CARD_PICKUP + 2] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardPickup3.wav", 1);
            _sounds[CARD_PICKUP + 3] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardPickup4.wav", 1);
            _sounds[CARD_PICKUP + 4] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardPickup5.wav", 1);

            _sounds[DEAL] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/Deal01.wav", 1);
            _sounds[DEAL + 1] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/Deal02.wav", 1);
            _sounds[DEAL + 2] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/Deal03.wav", 1);
            _sounds[DEAL + 3] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/Deal04.wav", 1);
            _sounds[DEAL + 4] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/Deal05.wav", 1);

            _sounds[TURN] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardTurn1.wav", 1);
            _sounds[TURN + 1] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardTurn2.wav", 1);
            _sounds[TURN + 2] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardTurn3.wav", 1);
            _sounds[TURN + 3] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardTurn4.wav", 1);
            _sounds[TURN + 4] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/CardTurn5.wav", 1);

            // The three foundation loads below are written out by hand, so a different count would
            // leave slots unfilled or overrun the group.
            if (NUM_FND_SOUNDS != 3) {
                Engine.Log.ErrorInternalError();
                return false;
            }

            // The same file is loaded three times, giving three separate handles so consecutive
            // foundation plays can each have their own pitch and overlap.
            _sounds[FOUNDATION] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/Foundation.wav", 1);
            _sounds[FOUNDATION + 1] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/Foundation.wav", 1);
            _sounds[FOUNDATION + 2] = _soundSet.LoadSoundFromContentFile("Cards/Sounds/Foundation.wav", 1);

            // check everything loaded OK

            _soundsLoaded = false;

            // Loading counts as done if any handle is above zero; setting a to NUM_SOUNDS ends the
            // loop at the first hit. A handle of exactly 0 is not counted here.
            for (int a = 0; a < NUM_SOUNDS; a++) {
                if (_sounds[a] > 0) {
                    _soundsLoaded = true;
                    a = NUM_SOUNDS;
                }
            }

            if (!_soundsLoaded)
                Engine.Log.NoteBad("No sounds were loaded");

            // done

            UpdateCardSoundsVolume();
            return true;
        }

        /// <summary>
        /// Load sounds that are in the GUI.
        /// </summary>
        public void LoadGUISounds()
        {
            // User options take precedence; resolution settings are used only when no user options
            // exist.
            if (_game.GetUserOptions(true) != null) {
                if (_game.GetUserOptions(false).Sounds.MenuSoundsOn) {
                    _game.GetMWin(false).SetupSounds(_soundEngine, _game.GetUserOptions(false).Sounds.MenuSoundsVol, true);
                } else {
                    if (_game.GetMWin(false).AreSoundsLoaded())
                        _game.GetMWin(false).RemoveSounds();
                }

            } else if (_game.GetResolution(true) != null) {
                // When no menu volume has been stored yet, menu sounds are switched on at 0.1 and
                // that default is written back into the settings.
                if (!_game.GetResolutionSettings().MenuSoundsVolume.HasValue) {
                    _game.GetResolutionSettings().MenuSoundsOn = true;
                    _game.GetResolutionSettings().MenuSoundsVolume = 0.1f;
                }

                if (_game.GetResolutionSettings().MenuSoundsOn) {
                    _game.GetMWin(false).SetupSounds(_soundEngine, _game.GetResolutionSettings().MenuSoundsVolume.Value, true);
                } else {
                    if (_game.GetMWin(false).AreSoundsLoaded())
                        _game.GetMWin(false).RemoveSounds();
                }

            } else {
                Engine.Log.ErrorInternalError();
            }
        }

        /// <summary>
        /// Check if the sounds are currently loaded.
        /// </summary>
        public bool AreSoundsLoaded() { return _soundsLoaded; }

        /// <summary>
        /// Update volume on card sounds.
        /// </summary>
        /// <remarks>
        /// Does nothing if not initialized.
        /// </remarks>
        public void UpdateCardSoundsVolume()
        {
            // Volumes come from user options, so nothing is changed until the user is loaded;
            // LoadSounds calls this, so an early load keeps default volumes until it is called
            // again.
            if (_game.GetUser(true) == null || !_game.GetUser(false).IsLoaded)
                return;

            if (!_game.GetModules().Resolution.Settings.SoundOn)
                return;

            if (!_soundsLoaded)
                return;

            if (_soundSet == null)
                return;

            // Kept at 1; each group's factor scales CardSoundsVol, for example a volume of 1.0
            // gives pickups 0.9, drops 0.5, deals 0.8, turns 0.9 and foundation 0.3.
            float mult = 1f;

            for (int a = 0; a < NUM_CARD_PICKUPS; a++)
                _soundSet.SetSoundVolume(_sounds[CARD_PICKUP + a], _game.GetUserOptions(false).Sounds.CardSoundsVol * 0.9f * mult);

            for (int a = 0; a < NUM_CARD_DROPS; a++)
                _soundSet.SetSoundVolume(_sounds[CARD_DROP + a], _game.GetUserOptions(false).Sounds.CardSoundsVol * 0.50f * mult);

            for (int a = 0; a < NUM_DEALS; a++)
                _soundSet.SetSoundVolume(_sounds[DEAL + a], _game.GetUserOptions(false).Sounds.CardSoundsVol * 0.8f * mult);

            for (int a = 0; a < NUM_TURNS; a++)
                _soundSet.SetSoundVolume(_sounds[TURN + a], _game.GetUserOptions(false).Sounds.CardSoundsVol * 0.9f * mult);

            for (int a = 0; a < NUM_FND_SOUNDS; a++)
                _soundSet.SetSoundVolume(_sounds[FOUNDATION + a], _game.GetUserOptions(false).Sounds.CardSoundsVol * 0.3f * mult);
        }

        /// <summary>
        /// Play a particular card sound ( NUM_CARDPICKUPS, NUM_CARDDROPS, NUM_DEALS ).
        /// </summary>
        /// <param name="num">The sound number - see class description.</param>
        /// <remarks>
        /// Don't call more than once per frame.
        /// The None sound will have no effect.
        /// </remarks>
        public void Play(int num)
        {
            if (!_soundsLoaded)
                return;

            if (!_game.GetModules().Resolution.Settings.SoundOn)
                return;

            if (_soundSet == null)
                return;

            // don't playe sounds when going backwards in GameCC UL (undo) or when animations are being played

            if (_game.GetScreens(false).GetGameCC()._updatingLayout)
                return;

            // Sounds are muted while the animation player is traversing and while the layout is
            // updating, such as during undo.
            if (_game.GetAnimPlayer().IsTraversing())
                return;

            if (num < 0)
                return;

            // A bare FOUNDATION id is turned into the next slot in the 0-2 ring of m_curFndSnd so
            // that repeated plays rotate through the copies.
            if (num == FOUNDATION) {
                Engine.Log.Error("Sould not be called.");
                m_curFndSnd++;
                if (m_curFndSnd >= NUM_FND_SOUNDS)
                    m_curFndSnd = 0;

                num = FOUNDATION + m_curFndSnd;
            }

            if (num < 0 || num >= NUM_SOUNDS) {
                Engine.Log.Error("Bad sound num " + num.ToString() + ".");
                return;
            }

            if (_sounds[num] >= 0)
                _soundSet.PlaySound(_sounds[num], false);
        }

        /// <summary>
        /// Play the foundation sound.
        /// </summary>
        /// <param name="rank">The rank of cards put on the foundation.</param>
        /// <remarks>
        /// Don't call more than once per frame.
        /// The None sound will have no effect.
        /// </remarks>
        public void PlayFoundationSound(CardsCore.Cards.Rank rank)
        {
            if (!_game.GetModules().Resolution.Settings.SoundOn)
                return;

            if (!_soundsLoaded)
                return;

            // don't playe sounds when going backwards in GameCC UL (undo) or when animations are being played

            if (_game.GetScreens(false).GetGameCC()._updatingLayout)
                return;

            if (_game.GetAnimPlayer().IsTraversing())
                return;

            // Ranks of 14 and above are folded to AceLow before the pitch is worked out.
            if ((int)rank >= 14)
                rank = CardsCore.Cards.Rank.AceLow;

            // Rotates through the three foundation copies so that a new pitch never cuts off a
            // copy that is still sounding.
            m_foundationSoundNum++;
            if (m_foundationSoundNum >= (FOUNDATION + NUM_FND_SOUNDS))
                m_foundationSoundNum = FOUNDATION;

            if (m_foundationSoundNum < 0 || m_foundationSoundNum >= NUM_SOUNDS) {
                Engine.Log.Error("Bad foundation sound num " + m_foundationSoundNum.ToString() + ".");
                return;
            }

            if (_sounds[m_foundationSoundNum] >= 0) {
                // Pitch rises 0.062 per rank from 0.7: rank 1 gives 0.7, and rank 13 gives 0.7 +
                // 12 * 0.062 = 1.444.
                _soundSet.SetSoundPitch(_sounds[m_foundationSoundNum], ((int)rank - 1) * 0.062f + 0.7f);

                _soundSet.PlaySound(_sounds[m_foundationSoundNum], false);
            }
        }

        /// <summary>
        /// Challenge sound - not played on this platform.
        /// </summary>
        /// <param name="chalSoundType">True is better, false is worse.</param>
        public void PlayChallengeSound(bool chalSoundType)
        {
        }

        /// <summary>
        /// Play a particular card sound repeatedly, until a different sound is played or the sound is stopped.
        /// </summary>
        /// <param name="num">The sound number to play (any loaded value but cst.None).</param>
        /// <remarks>
        /// Don't call more than once per frame.
        /// The None sound will have no effect.
        /// </remarks>
        public void PlayLooped(int num)
        {
            if (!_game.GetModules().Resolution.Settings.SoundOn)
                return;

            if (!_soundsLoaded)
                return;

            if (_soundSet == null)
                return;

            // don't playe sounds when going backwards in GameCC UL (undo) or when animations are being played

            if (_game.GetScreens(false).GetGameCC()._updatingLayout)
                return;

            if (_game.GetAnimPlayer().IsTraversing())
                return;

            if (num < 0 || num >= NUM_SOUNDS) {
                Engine.Log.Error("Bad sound num " + num.ToString() + ".");
                return;
            }

            if (_sounds[num] >= 0)
                _soundSet.PlaySound(_sounds[num], true);
        }

        /// <summary>
        /// Play game over music.
        /// </summary>
        /// <remarks>
        /// Does nothing if called twice.
        /// </remarks>
        public void PlayGameOverMusic()
        {
            if (!_game.GetModules().Resolution.Settings.SoundOn)
                return;

            if (!_game.GetUserOptions(false).Sounds.GameMusicOn)
                return;

            if (_soundEngine == null)
                return;

            if (IsMusicAlreadyPlayingOnDevice())
                return;

            // _gameOverOn is set only after the music has started, so a failed start can be tried
            // again later.
            if (_gameOverOn)
                return;

            if (_game.GetAnimPlayer().IsTraversing())
                return;

            if (!_soundEngine.LoadMusicFromContentFile("Solitaire/Sounds/GameOverRed.ogg"))
                return;

            UpdateGameOverMusicVolume(true);

            // When the start fails the loaded music is unloaded so that it is not left in memory.
            if (!_soundEngine.StartMusic(false)) {
                _soundEngine.UnloadMusic();
                return;
            }

            _gameOverOn = true;
        }

        /// <summary>
        /// Returns true if the game over music is playing.
        /// </summary>
        public bool IsGameOverMusicPlaying() { return _gameOverOn; }

        /// <summary>
        /// Update the volume of the game over music.
        /// </summary>
        /// <param name="force">True if we want to force the volume onto the device (to overcome an engine problem).</param>
        public void UpdateGameOverMusicVolume(bool force = false)
        {
            if (!force && !_gameOverOn)
                return;

            if (_soundEngine == null)
                return;

            // Switching music off in the options stops music that is playing; if nothing is
            // playing, the volume is still applied.
            if (!_game.GetUserOptions(false).Sounds.GameMusicOn)
                if (_gameOverOn) {
                    StopGameOverMusic(false);
                    return;
                }

            // The setting is on a 0-100 scale; the engine takes 0-1, so 50 becomes 0.5.
            _soundEngine.SetMusicVolume(_game.GetUserOptions(false).Sounds.GameMusicVol100 / 100.0f);
        }

        /// <summary>
        /// Stop the game over music.
        /// </summary>
        public void StopGameOverMusic(bool exiting = false)
        {
            // With sound off the music is not stopped and _gameOverOn stays as it was.
            if (!_game.GetModules().Resolution.Settings.SoundOn)
                return;

            if (!_gameOverOn)
                return;

            // The flag is cleared before the engine check so that the state is reset even when
            // there is no engine.
            _gameOverOn = false;

            if (_soundEngine == null)
                return;

            _soundEngine.UnloadMusic();
        }

        /// <summary>
        /// Tick the class.
        /// </summary>
        /// <remarks>
        /// Currently does nothing and returns false.
        /// </remarks>
        public bool Tick()
        {
            return false;
        }

        /// <summary>
        /// Call this before calling IsMusicAlreadyPlayingOnDevice().
        /// </summary>
        public void NeedToCheckIfMusicIsAlreadyPlayingOnDevice()
        {
            _checkIfMusicAlreadyPlaying = true;
        }

        /// <summary>
        /// Check if music is already playing on the device.
        /// </summary>
        /// <remarks>
        /// Always returns false; clears the pending check.
        /// </remarks>
        public bool IsMusicAlreadyPlayingOnDevice()
        {
            // Only the first call after a request does the check; both paths return false.
            if (!_checkIfMusicAlreadyPlaying)
                return false;

            _checkIfMusicAlreadyPlaying = false;

            return false;
        }

        /// <summary>
        /// Exit the whole sound module.
        /// </summary>
        /// <remarks>
        /// This call quickly exits, but will eventually unload all sounds.
        /// </remarks>
        public void Exit(bool removeGuiSoundsAlso)
        {
            // Without an engine nothing is released and _soundsLoaded is left unchanged.
            if (_soundEngine == null)
                return;

            // stop game over music

            StopGameOverMusic(true);

            // remove sound set

            if (_soundSet != null) {
                _soundSet.RemoveAllSounds();
                _soundSet = null;
            }

            // remove GUI sounds

            if (removeGuiSoundsAlso)
                _game.GetMWin(false).RemoveSounds();

            _soundsLoaded = false;
        }
        #endregion
    }
}
