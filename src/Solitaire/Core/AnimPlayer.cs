/*
 * Loads recorded solitaire playback files and replays them through the live game. A file is a
 * fixed 320-byte header followed by NumStates records, each a 4-byte state header (type, padding,
 * time) and, for some types, a payload whose size comes from _structSizes. IsFileOk walks the
 * whole file to check its layout before Load parses it into one ordered state list and per-type
 * payload lists, which each state reaches through its Index. PlaybackVideoFromFile swaps in the
 * recording's game, seed and display settings, starts the game and calls Play; Tick is then called
 * each frame, fades captions and calls DoTick, which applies the next state once its delay has
 * passed, and EndVideoPlayback puts the user's settings back. Seeking restarts playback and ticks
 * it forward at top speed until the target state is reached; _playing is 0 when stopped, 1 while
 * playing and 2 once playback has run out.
 */
using CardsCore;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrasaRix.Cards.GUI;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Solitaire.Core
{
    public class AnimPlayer
    {
        /// <summary>
        /// Describes a video to open: PlaybackVideoFromFile builds the file path from Filename and
        /// DirType, and compares GameCode with the code stored in the file header, logging an error
        /// but carrying on if they differ.
        /// </summary>
        public class VideoFileInfo
        {
            public string Filename;
            public DirType DirType;
            public string GameCode;
            public string GameName;
            public long? PossibleFileSize;
        }
        public static readonly bool RECORD_GAMES = false;
        public static readonly bool RECORD_ALL_GAMES = false;
        public const int MAX_FILENAME_LEN = 128;
        public const int MAX_PATH_LEN = 512;
        public const int MAX_PATH_AND_FILENAME_LEN = 640;
        /// <summary>
        /// Byte lengths of fixed-size string fields in the file structures; ReadFromFile, the
        /// ApText reader and the marshaled structure sizes all use them, so changing one moves
        /// every later field and breaks the 320-byte header check.
        /// </summary>
        public const int TITLE_LEN = 64;
        public const int DESC_LEN = 128;
        public const int TEXT_LEN = 128;
        /// <summary>
        /// Seconds a caption stays fully shown before it fades, scaled down by Tick at playback
        /// speeds 3 and up; the quick value is used when _textSpeed is set.
        /// </summary>
        public const double TEXT_SHOW_TIME = 5.0;
        public const double TEXT_SHOW_QUICK_TIME = 2.0;
        /// <summary>
        /// Seconds after playback finishes before a looping playback restarts; DoTick sets
        /// _restartTime from it and Tick compares the clock against that.
        /// </summary>
        public const double RESTART_TIME = 3.0;
        /// <summary>
        /// Group codes stored in MousePos.ClosestGroup. SetMousePos treats a code in [base, base +
        /// NumGroups) as group number code - base, so with 8 tableaus code 62 is Tableaus[2], while
        /// 1 and 2 name the single deck and waste groups.
        /// </summary>
        private const int GP_DECK = 1;
        private const int GP_WASTE = 2;
        // CardGroupTypes 10, 40, 60, 150, 200 (old), 220
        private const int GP_FOUNDATION = 10;
        private const int GP_CELL = 40;
        private const int GP_TABLEAU = 60;
        private const int GP_FAN = 150;
        /// <summary>
        /// Older recordings used 200 for reserves; SetMousePos still accepts 200 to 227 and logs a
        /// note when it does.
        /// </summary>
        private const int GP_RESERVE_OLD = 200;
        private const int GP_RESERVE = 220;
        //
        private readonly Dimension[] _textBackDims = { new Dimension(100, 360, 440, 30), new Dimension(0, 360, 640, 40), new Dimension(0, 355, 640, 50), new Dimension(70, 360, 500, 30), new Dimension(100, 355, 440, 40) };
        //
        public const int VIDEO_FRAME_RATE = 30;
        public const float VIDEO_SPEED_MULT = 2.0f;
        /// <summary>
        /// Recorded distances are in thousandths of a card: SetMousePos computes DistX * CardWidth
        /// / 1000, so DistX 500 with a card width of 80 gives 40 pixels.
        /// </summary>
        public const float MOUSE_POS_MULT = 1000.0f;
        //
        public const int MaxDirTypesDesktopNormal = 2; // dirTypes includes Unset
        public const int MaxDirTypesDesktopForRecordings = 3; // dirTypes includes Unset
        public const int NumDirTypesMobileNormal = 1; // dirTypes excludes Unset
        public const int NumDirTypesMobileForRecordings = 2; // dirTypes excludes Unset
        public const int MaxNumDirTypes = 4; // dirTypes excludes Unset
        //
        private const int AP_PLAY_ANIM_JUMP_AMOUNT = 200;
        private const int AP_PLAY_ANIM_JUMP_FAST_AMOUNT = AP_PLAY_ANIM_JUMP_AMOUNT * 5;
        private const int AP_PLAY_ANIM_JUMP_VERY_FAST_AMOUNT = AP_PLAY_ANIM_JUMP_AMOUNT * 25;
        //
        private const int NUM_AP_TYPES = 7;
        /// <summary>
        /// Payload size in bytes that follows each state header, indexed by ApType. Entries left at
        /// zero (Unset, NewGame, Deal) mean the state has no payload.
        /// </summary>
        private readonly short[] _structSizes;
        //
        public enum FromWhere
        {
            Unset,
            VideosScreen,
            Tutorials,
            FullInfo,
            Upgrades,
        }
        public enum DirType
        {
            Unset = -1,
            Tutorials = 0,
            SampleGames = 1,
            SampleGamesMobile,
            Local,
        }
        /// <summary>
        /// Six packed bytes giving the cursor as the nearest group and card plus an offset from it.
        /// ClosestCard 0xff means the offset is from the group itself, which SetMousePos accepts
        /// only for an empty group.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MousePos
        {
            public byte ClosestGroup;
            public byte ClosestCard;
            public short DistX;
            public short DistY;
            public override string ToString()
            {
                return ClosestGroup + ":" + ClosestCard + " (" + DistX + ", " + DistY + ")";
            }
            /// <summary>
            /// Reads the fields in declaration order; the order has to match the packed layout,
            /// because the payload size is taken from the marshaled size of the struct.
            /// </summary>
            public static bool ReadFromByteArray(ByteArrays.Reader br, ref MousePos mp)
            {
                mp.ClosestGroup = br.ReadByte();
                mp.ClosestCard = br.ReadByte();
                mp.DistX = br.ReadInt16();
                mp.DistY = br.ReadInt16();
                return true; // No error.
            }
        }
        /// <summary>
        /// Mouse move payload: only a position, applied by PlaybackMouseMove.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MouseMove
        {
            public MousePos MousePos;
            public static bool ReadFromByteArray(ByteArrays.Reader br, ref MouseMove mm)
            {
                MousePos.ReadFromByteArray(br, ref mm.MousePos);
                return true; // No error.
            }
        }
        /// <summary>
        /// Mouse press payload. Padding1 is read like the other fields so that the rest of the
        /// bytes line up. SelectionOffX and SelectionOffY are stored in hundredths of a card size,
        /// and PlaybackMousePress scales them back.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MousePress
        {
            public sbyte Button;
            public BoolOneByte Down;
            public BoolOneByte FromQuick;
            public BoolOneByte FromTapEnd;
            public BoolOneByte FromQueue;
            public sbyte Padding1;
            public MousePos MousePos;
            public short SelectedPlace;
            public short SelectedCardNum;
            public short SelectionOffX;
            public short SelectionOffY;
            public static bool ReadFromByteArray(ByteArrays.Reader br, ref MousePress mp)
            {
                mp.Button = br.ReadSByte();
                mp.Down = (BoolOneByte)br.ReadByte();
                mp.FromQuick = (BoolOneByte)br.ReadByte();
                mp.FromTapEnd = (BoolOneByte)br.ReadByte();
                mp.FromQueue = (BoolOneByte)br.ReadByte();
                mp.Padding1 = br.ReadSByte();
                MousePos.ReadFromByteArray(br, ref mp.MousePos);
                mp.SelectedPlace = br.ReadInt16();
                mp.SelectedCardNum = br.ReadInt16();
                mp.SelectionOffX = br.ReadInt16();
                mp.SelectionOffY = br.ReadInt16();
                return true; // No error.
            }
        }
        /// <summary>
        /// Selection payload, read in declaration order like the others and stored in
        /// _recSelections by Load.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ApSelection
        {
            public sbyte Button;
            public BoolOneByte Down;
            public BoolOneByte FromQuick;
            public byte OrigNumCards;
            public short SelectedPlace;
            public short SelectedCardNum;
            public static bool ReadFromByteArray(ByteArrays.Reader br, ref ApSelection s)
            {
                s.Button = br.ReadSByte();
                s.Down = (BoolOneByte)br.ReadByte();
                s.FromQuick = (BoolOneByte)br.ReadByte();
                s.OrigNumCards = br.ReadByte();
                s.SelectedPlace = br.ReadInt16();
                s.SelectedCardNum = br.ReadInt16();
                return true; // No error.
            }
        }
        /// <summary>
        /// Caption payload: a TITLE_LEN-byte language token rather than display text. PlaybackText
        /// looks it up through Languages.LS when the state is played.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ApText
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = TITLE_LEN)]
            public byte[] TokenBytes;
            public string GetToken() { return Utilities.FixedByteArrayToString(TokenBytes); }
            public void SetToken(string token) { TokenBytes = Utilities.StringToFixedByteArray(token, TITLE_LEN); }
            public static bool ReadFromByteArray(ByteArrays.Reader br, ref ApText t)
            {
                t.TokenBytes = br.ReadBytes(TITLE_LEN);
                return true; // No error.
            }
        }
        /// <summary>
        /// Four-byte header that comes before every state in the file. Type is read as a signed
        /// byte, so the loaders reject negative values as well as values of NUM_AP_TYPES and above.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AplFileState
        {
            public sbyte Type;
            public sbyte Padding1;
            public ushort Time;          // Time since last move in 1/100 of a second.
            public static bool ReadFromByteArray(ByteArrays.Reader br, ref AplFileState fs)
            {
                fs.Type = br.ReadSByte();
                fs.Padding1 = br.ReadSByte();
                fs.Time = br.ReadUInt16();
                return true; // No error.
            }
        }
        /// <summary>
        /// The numeric values are the Type codes stored in the file and the indexes into
        /// _structSizes, so existing members must keep their order.
        /// </summary>
        public enum ApType
        {
            Unset = 0,
            NewGame,
            Deal,
            MouseMove,
            MousePress,
            Selection,
            Text,
        }
        /// <summary>
        /// File header. It must marshal to exactly SizeOfAnimPlayerRecording bytes, which IsFileOk
        /// checks. With the three padding bytes after GameCodeBytes, GameSeed starts at byte 244,
        /// and after Padding4 to Padding6 NumStates starts at 252. Throughout the class UserId 0 is
        /// read as no recording loaded.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AnimPlayerRecording
        {
            public float Version;
            public uint UserId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] UserNameBytes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] UserCountryCodeBytes;
            public byte Platform;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = TITLE_LEN)]
            public byte[] TitleBytes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DESC_LEN)]
            public byte[] DescBytes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] GameCodeBytes;
            public sbyte Padding1;
            public sbyte Padding2; // To keep the next varibles pleasingly located.
            public sbyte Padding3; // To keep the next varibles pleasingly located.
            public uint GameSeed;
            public sbyte AutoplayLevel;
            public sbyte Padding4; // To keep the next varibles pleasingly located.
            public sbyte Padding5; // To keep the next varibles pleasingly located.
            public sbyte Padding6; // To keep the next varibles pleasingly located.
            public int NumStates;
            public sbyte CardAlign;
            public sbyte CardSpacing;
            public BoolOneByte UseFourColours;
            /// <summary>
            /// Brings the header total to 320: the fields before it add up to 259 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
            public byte[] FillerBytes;
            //
            public string GetUserName() { return Utilities.FixedByteArrayToString(UserNameBytes); }
            public void SetUserName(string userName) { UserNameBytes = Utilities.StringToFixedByteArray(userName, 32); }
            public string GetUserCountryCode() { return Utilities.FixedByteArrayToString(UserCountryCodeBytes); }
            public void SetUserCountryCode(string userCountryCode) { UserCountryCodeBytes = Utilities.StringToFixedByteArray(userCountryCode, 3); }
            public string GetTitle() { return Utilities.FixedByteArrayToString(TitleBytes); }
            public void SetTitle(string title) { TitleBytes = Utilities.StringToFixedByteArray(title, TITLE_LEN); }
            public string GetDesc() { return Utilities.FixedByteArrayToString(DescBytes); }
            public void SetDesc(string desc) { DescBytes = Utilities.StringToFixedByteArray(desc, DESC_LEN); }
            public string GetGameCode() { return Utilities.FixedByteArrayToString(GameCodeBytes); }
            public void SetGameCode(string gameCode) { GameCodeBytes = Utilities.StringToFixedByteArray(gameCode, 5); }
            public string GetFiller() { return Utilities.FixedByteArrayToString(FillerBytes); }
            public void SetFiller(string filler) { FillerBytes = Utilities.StringToFixedByteArray(filler, 61); }
            /// <summary>
            /// Reads every field in declaration order, padding included; skipping or reordering a
            /// read would shift all later fields.
            /// </summary>
            public static bool ReadFromFile(ByteArrays.Reader br, ref AnimPlayerRecording r)
            {
                r.Version = br.ReadSingle();
                r.UserId = br.ReadUInt32();
                r.UserNameBytes = br.ReadBytes(32);
                r.UserCountryCodeBytes = br.ReadBytes(3);
                r.Platform = br.ReadByte();
                r.TitleBytes = br.ReadBytes(TITLE_LEN);
                r.DescBytes = br.ReadBytes(DESC_LEN);
                r.GameCodeBytes = br.ReadBytes(5);
                r.Padding1 = br.ReadSByte();
                r.Padding2 = br.ReadSByte();
                r.Padding3 = br.ReadSByte();
                r.GameSeed = br.ReadUInt32();
                r.AutoplayLevel = br.ReadSByte();
                r.Padding4 = br.ReadSByte();
                r.Padding5 = br.ReadSByte();
                r.Padding6 = br.ReadSByte();
                r.NumStates = br.ReadInt32();
                r.CardAlign = br.ReadSByte();
                r.CardSpacing = br.ReadSByte();
                r.UseFourColours = (BoolOneByte)br.ReadByte();
                r.FillerBytes = br.ReadBytes(61);
                return true; // No error.
            }
        }
        /// <summary>
        /// Holds the user's card display settings while a recording's own settings are in force;
        /// PlaybackVideoFromFile fills it and EndVideoPlayback restores from it.
        /// </summary>
        public struct AnimPlayerSaveUserSettings
        {
            public bool UseFourColours;
            public sbyte CardAlign;
            public sbyte CardSpacing;
        }
        /// <summary>
        /// One in-memory state. Index is its position in the per-type list that matches Type, and
        /// stays 0 for types that have no payload.
        /// </summary>
        public struct AplState
        {
            public ApType Type;
            public ushort Time;
            public int Index;
        }
        /// <summary>
        /// Must equal the marshaled size of AnimPlayerRecording; IsFileOk compares the two before
        /// it reads any state.
        /// </summary>
        public const int SizeOfAnimPlayerRecording = 320;
        public delegate void SETUP_CB();
        public delegate void ON_FINISHED_CB();
        //
        private Program _program;
        private SolGame _game;
        private GenClass _gen;
        private Cards _cards;
        private LoadCards _loadCards;
        //
        private AnimPlayerRecording _rec;
        private List<AplState> _recStates;
        private List<MouseMove> _recMouseMoves;
        private List<MousePress> _recMousePresses;
        private List<ApSelection> _recSelections;
        private List<ApText> _recTexts;
        //
        private sbyte _playing;
        private bool _playbackPaused;
        private bool _loopPlayback;
        private double _restartTime;
        //
        private int _playbackSpeed;
        private int _maxPlaybackSpeed;
        //
        private double _playStartTime;
        /// <summary>
        /// Clock time when the last state was applied; DoTick measures each next delay from it.
        /// </summary>
        private double _playLastTime;
        /// <summary>
        /// Sum of the recorded state times in seconds, shown by GetTimeStr.
        /// </summary>
        private double _playTotalTime;
        private bool _playNow;     // If false, then we should do normal deals by the dealing animation in a long game.
        /// <summary>
        /// Index of the last applied state, or -1 before the first; DoTick applies state
        /// _playCurAnim + 1.
        /// </summary>
        private int _playCurAnim;
        //
        private TextContainer _text;
        /// <summary>
        /// 0 means the caption timer has not started yet; Tick sets it on the caption's first tick.
        /// </summary>
        private double _textEndTime;
        /// <summary>
        /// Caption alpha from 0 to 1, raised and lowered by Tick and used by RenderPostCards.
        /// </summary>
        private float _textBlend;
        private bool _textSpeed;
        //
        private bool _setupForPlayback;
        private FromWhere _playbackFromWhere;
        //
        private bool _traversing;
        /// <summary>
        /// -1 means there was no autoplay level to save, and EndVideoPlayback then leaves it
        /// unchanged.
        /// </summary>
        private sbyte _saveAutoplayLevel;
        /// <summary>
        /// Registered with the cards as the overall animation speed during playback;
        /// UpdateAnimationSpeed sets its value.
        /// </summary>
        private FloatHolder _animSpeed;
        private string _lastLoadedFilename;
        private DirType _lastLoadedDirType;
        /// <summary>
        /// Screen area the playback is drawn into; SetViewport applies it.
        /// </summary>
        private Viewport _deviceViewport;
        private ON_FINISHED_CB _onFinishedCb;
        private Button _titleButton;
        private Button _areaButton;
        private Vector2 _areaBorder;
        private AnimPlayerSaveUserSettings _saveUserSettings;
        //
        private readonly sbyte _debugOn;
        //
        internal AnimPlayer(SolGame game)
        {
            _game = game;
            Log.Assert(_game != null, "No game.");
            //
            _program = game.GetProgram();
            Log.Assert(_program != null, "No program.");
            //
            _gen = game.GetGen();
            Log.Assert(_gen != null, "No gen.");
            //
            _cards = game.GetCards();
            Log.Assert(_cards != null, "No cards.");
            //
            _loadCards = game.GetLoadCards();
            Log.Assert(_loadCards != null, "No load cards.");
            //
            _structSizes = new short[NUM_AP_TYPES];
            _structSizes[(int)ApType.MouseMove] = (short)Utilities.GetStructureSizeOrZero(new MouseMove());
            _structSizes[(int)ApType.MousePress] = (short)Utilities.GetStructureSizeOrZero(new MousePress());
            _structSizes[(int)ApType.Selection] = (short)Utilities.GetStructureSizeOrZero(new ApSelection());
            _structSizes[(int)ApType.Text] = (short)Utilities.GetStructureSizeOrZero(new ApText());
            //
            _rec = new AnimPlayerRecording();
            _recStates = new List<AplState>();
            _recMouseMoves = new List<MouseMove>();
            _recMousePresses = new List<MousePress>();
            _recSelections = new List<ApSelection>();
            _recTexts = new List<ApText>();
            //
            _playbackSpeed = 2;     // Normal.
            _maxPlaybackSpeed = 4;  // Normal.
            _playCurAnim = -1;      // Unset/
            //
            _playbackFromWhere = FromWhere.Unset;
            //
            _animSpeed = new FloatHolder(1.0f);
            //
            _lastLoadedDirType = DirType.Unset;
            // Starts as a 640 by 480 area at the origin until SetViewArea computes one from a
            // button.
            _deviceViewport = new Viewport(0, 0, MAX_PATH_AND_FILENAME_LEN, 480);
            _areaBorder = Vector2.Zero;
        }
        /// <summary>
        /// Builds the playback viewport from the area button: the button's area goes through
        /// AddInnerMargin with the border, then its width is divided by the widescreen ratio around
        /// the same centre. For example X 100 and W 400 with ratio 1.25 gives W 320 and X 300 - 160
        /// = 140. Keeps the buttons and border so UpdateViewport can recompute later; with no area
        /// button the viewport is left as it was.
        /// </summary>
        public void SetViewArea(Button titleButton, Button areaButton, float borderX = 0, float borderY = 0)
        {
            if (areaButton != null)
            {
                Dimension areaDim = areaButton.GetActualAreaCopy();
                areaDim = areaDim.AddInnerMargin(borderX, borderY);
                float xCenter = areaDim.XCenter;
                {
                    areaDim.W /= _program._window._xWidescreenRatio;
                }
                areaDim.X = xCenter - areaDim.W / 2;
                _deviceViewport = Graphics.ViewportFromSize(areaDim);
            }
            _titleButton = titleButton;
            _areaButton = areaButton;
            _areaBorder.X = borderX;
            _areaBorder.Y = borderY;
        }
        public void SetOnPlaybackFinishedCB(ON_FINISHED_CB cb)
        {
            _onFinishedCb = cb;
        }
        /// <summary>
        /// Starts a video: loads the file, selects the recording's game, saves the user's autoplay
        /// and card display settings and applies the recording's own, starts the game with the
        /// recorded seed, runs the setup callback, then begins playback. Returns false if the main
        /// window is not showing a screen or the load fails.
        /// </summary>
        public bool PlaybackVideoFromFile(VideoFileInfo vf, FromWhere fromWhere, SETUP_CB setupCb)
        {
            // A second setup is only logged; the method carries on.
            if (_setupForPlayback)
            {
                Log.Error("Already setup");
            }
            if (_game.GetMWin(false).IsOn() == false ||
                _game.GetMWin(false).GetCurrentScreen().IsSet() == false)
            {
                Log.Error("Unexpected call");
                return false;
            }
            if (Load(GetFilenameWithPath(vf.Filename, vf.DirType, 0, true)) == false)
            {
                Log.Error("Load failed.");
                return false;
            }
            // A game code mismatch is logged but does not stop playback, because Play later checks
            // the code against the game that was actually selected.
            if (_rec.GetGameCode().Is(vf.GameCode) == false)
            {
                Log.Error("Game codes not ok ( " + _rec.GetGameCode() + " != " + vf.GameCode + " )");
            }
            //
            _lastLoadedFilename = GetFilenameWithPath(vf.Filename, vf.DirType, 0, true);
            _lastLoadedDirType = vf.DirType;
            //
            _gen.GamesSetupAllGamesAsCurrentGames(true);
            _gen.SetGame(_gen.GamesGetGameNumFromNameCode(GetGameCodeOfCurrentRecording(), true));
            //
            Options.GameOptions gOpts = _game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions;
            if (gOpts != null)
            {
                _saveAutoplayLevel = gOpts.AutoplayLevel;
            }
            else
            {
                _saveAutoplayLevel = -1;
            }
            // An autoplay level below zero in the file means the user's level stays in effect.
            if (_rec.AutoplayLevel >= 0)
            {
                gOpts.AutoplayLevel = _rec.AutoplayLevel;
            }
            _saveUserSettings.UseFourColours = _game.GetDecks().Options.LockFourCols;
            _saveUserSettings.CardAlign = _game.GetUserOptions(false).Misc.CardAlign;
            _saveUserSettings.CardSpacing = _game.GetUserOptions(false).Misc.CardSpacing;
            _game.GetDecks().Options.LockFourCols = _rec.UseFourColours;
            _game.GetUserOptions(false).Misc.CardAlign = _rec.CardAlign;
            _game.GetUserOptions(false).Misc.CardSpacing = _rec.CardSpacing;
            //
            _game.GetScreens(false).GetMainCC().StartGame(false, GetSeedOfCurrentRecording(), false, _gen.CurrentGame);
            if (setupCb != null)
            {
                setupCb();
            }
            Play(GetSeedOfCurrentRecording(), false, true);
            // The flag is set before ChangePlaybackSpeed(0) because SetPlaybackSpeed only updates
            // the card animation speed once playback is set up.
            _setupForPlayback = true;
            _playbackFromWhere = fromWhere;
            ChangePlaybackSpeed(0);
            return true;
        }
        /// <summary>
        /// Reports which screen started the playback, or Unset when nothing is playing. An
        /// inconsistent state (playing but not set up, or set up without an origin) is logged as an
        /// error.
        /// </summary>
        public FromWhere PlayingBackFromWhere(bool showErrorIfNotPlaying)
        {
            if (_playing == 0)
            {
                if (showErrorIfNotPlaying)
                {
                    Log.Error("Not playing");
                }
                return FromWhere.Unset;
            }
            if (_setupForPlayback == false)
            {
                Log.Error("Not setup for playback");
                return FromWhere.Unset;
            }
            if (_playbackFromWhere == FromWhere.Unset)
            {
                Log.Error("From where not set");
                return FromWhere.Unset;
            }
            return _playbackFromWhere;
        }
        /// <summary>
        /// Undoes PlaybackVideoFromFile: returns to the main menu, clears the view buttons,
        /// restores autoplay and card display settings, registers the options' own animation speed
        /// in place of _animSpeed, and reselects the game list and the game chosen in the options.
        /// It does not change _playing or the loaded recording; Exit clears those.
        /// </summary>
        public void EndVideoPlayback()
        {
            if (_setupForPlayback == false)
            {
                Log.Error("Not setup for playback");
                return;
            }
            if (_playbackFromWhere != FromWhere.VideosScreen &&
                _playbackFromWhere != FromWhere.Tutorials &&
                _playbackFromWhere != FromWhere.FullInfo &&
                _playbackFromWhere != FromWhere.Upgrades)
            {
                Log.Error("Unknown from where " + _playbackFromWhere);
            }
            _game.SetGameState(SolGame.GameState.MainMenu);
            _game.SetClearColour(false);
            _titleButton = null;
            _areaButton = null;
            _areaBorder.SetFrom(0, 0);
            //
            Options.GameOptions gOpts = _game.GetOptions(false).GetGameOptionsForCurrentGame().GameOptions;
            // The autoplay level is restored only if one was saved.
            if (gOpts != null && _saveAutoplayLevel >= 0)
            {
                gOpts.AutoplayLevel = _saveAutoplayLevel;
            }
            //
            _game.GetDecks().Options.LockFourCols = _saveUserSettings.UseFourColours;
            _game.GetUserOptions(false).Misc.CardAlign = _saveUserSettings.CardAlign;
            _game.GetUserOptions(false).Misc.CardSpacing = _saveUserSettings.CardSpacing;
            //
            _game.GetOptions(false).SetDefaultAnimationSpeed();
            _game.GetCards().AnimRegisterOverallSpeedVariable(_game.GetOptions(false).AnimSpeed);
            _lastLoadedFilename = null;
            _lastLoadedDirType = DirType.Unset;
            _gen.GamesSetupCurrentGames();
            _gen.SetGame(_game.GetScreens(false).GetMainCC().GetCurGameFromOptions());
            _onFinishedCb = null;
            _setupForPlayback = false;
            _playbackFromWhere = FromWhere.Unset;
        }
        public bool NewGameStarted(uint newSeed)
        {
            Log.ErrorNotValid();
            return (false);
        }
        public string GetGameCodeOfCurrentRecording()
        {
            // Free resets the header to its default, so a UserId of 0 is taken to mean no
            // recording is loaded.
            if (_rec.UserId == 0)
            {
                Log.Error("No recording");
                return null;
            }
            return _rec.GetGameCode();
        }
        public uint GetSeedOfCurrentRecording()
        {
            if (_rec.UserId == 0)
            {
                Log.Error("No recording");
                return 0;
            }
            return _rec.GameSeed;
        }
        public bool RecordNewDeal(bool newGame)
        {
            Log.ErrorNotValid();
            return (false);
        }
        /// <summary>
        /// Turns a recorded MousePos into _gen.CursorPos. It maps the group code to a card group,
        /// checks the card index against that group, converts the thousandths-of-a-card offsets to
        /// pixels and adds the group and card positions. Returns false for an unknown group or a
        /// bad card; with checkOnly it stops after the checks and leaves the cursor alone.
        /// </summary>
        public bool SetMousePos(in MousePos pos, bool fromMove, bool checkOnly = false)
        {
            CardGroup cg = null;
            if (pos.ClosestGroup == GP_DECK)
            {
                cg = _gen.GenCurrent.Deck;
            }
            else if (pos.ClosestGroup == GP_WASTE)
            {
                cg = _gen.GenCurrent.Waste;
            }
            else if (pos.ClosestGroup >= GP_CELL && pos.ClosestGroup < GP_CELL + _gen.GenCurrent.Cells.NumGroups)
            {
                cg = _gen.GenCurrent.Cells[pos.ClosestGroup - GP_CELL];
            }
            else if (pos.ClosestGroup >= GP_FOUNDATION && pos.ClosestGroup < GP_FOUNDATION + _gen.GenCurrent.Foundations.NumGroups)
            {
                cg = _gen.GenCurrent.Foundations[pos.ClosestGroup - GP_FOUNDATION];
            }
            else if (pos.ClosestGroup >= GP_TABLEAU && pos.ClosestGroup < GP_TABLEAU + _gen.GenCurrent.Tableaus.NumGroups)
            {
                cg = _gen.GenCurrent.Tableaus[pos.ClosestGroup - GP_TABLEAU];
            }
            else if (pos.ClosestGroup >= GP_FAN && pos.ClosestGroup < GP_FAN + _gen.GenCurrent.Fans.NumGroups)
            {
                cg = _gen.GenCurrent.Fans[pos.ClosestGroup - GP_FAN];
            }
            else if (pos.ClosestGroup >= GP_RESERVE && pos.ClosestGroup < GP_RESERVE + _gen.GenCurrent.Reserves.NumGroups)
            {
                cg = _gen.GenCurrent.Reserves[pos.ClosestGroup - GP_RESERVE];
            }
            else if (pos.ClosestGroup >= GP_RESERVE_OLD && pos.ClosestGroup < GP_RESERVE_OLD + 28)
            {
                Log.NoteBad("Got old reserve value: " + pos.ClosestGroup + ", " + _rec.GetGameCode());
                if (pos.ClosestGroup - GP_RESERVE_OLD < _gen.GenCurrent.Reserves.NumGroups)
                {
                    cg = _gen.GenCurrent.Reserves[pos.ClosestGroup - GP_RESERVE_OLD];
                }
            }
            if (cg == null)
            {
                Log.Error("Unknown group type " + pos.ClosestGroup);
                return false;
            }
            // The card index must fit the group: a group with 3 cards accepts 0 to 2 and rejects
            // 0xff, while an empty group accepts only 0xff.
            if (((pos.ClosestCard == 0xff) && (cg._vars.NumCards != 0)) ||
                ((pos.ClosestCard < 0xff) && (pos.ClosestCard >= cg._vars.NumCards)))
            {
                // A bad position from a mouse move fails quietly; one from a press is logged with
                // how far playback has got.
                if (fromMove == false)
                {
                    if (_debugOn >= 1)
                    {
                        Log.Error("!!!");
                    }
                    Log.Error("Invalid group card (" + pos.ClosestCard + ", " + cg._vars.NumCards + ", " + _playCurAnim + " , " + (((_playCurAnim + 1) * 100) / _rec.NumStates) + "%).");
                    if (_debugOn >= 1)
                    {
                        Log.Error("!!!");
                    }
                }
                return false;
            }
            if (checkOnly)
            {
                return true;
            }
            float distX = pos.DistX;
            float distY = pos.DistY;
            // Offsets scale with the current card size, so playback matches any layout: DistY -250
            // with card height 120 gives -30 pixels.
            distX = (distX * _loadCards.CardWidth) / MOUSE_POS_MULT;
            distY = (distY * _loadCards.CardHeight) / MOUSE_POS_MULT;
            // Version 5 files store offsets from a point moved by CardWidth2 and CardHeight2, so
            // those amounts are removed and added back here; other versions add the group and card
            // positions directly.
            if (_rec.Version == AnimPlayerSolGame.FILE_VERSION_5_FIXEDPOS_ANIM_REC)
            {
                if (pos.ClosestCard == 0xff)
                {
                    _gen.CursorPos.X = distX + cg._vars.Pos.X - _loadCards.CardWidth2;
                    _gen.CursorPos.Y = distY + cg._vars.Pos.Y + _loadCards.CardHeight2;
                }
                else
                {
                    Card card = cg.GetCard(pos.ClosestCard);
                    _gen.CursorPos.X = distX + cg._vars.Pos.X + card._fixedPos.X - _loadCards.CardWidth2;
                    _gen.CursorPos.Y = distY + cg._vars.Pos.Y + card._fixedPos.Y + _loadCards.CardHeight2;
                }
            }
            else
            {
                if (pos.ClosestCard == 0xff)
                {
                    _gen.CursorPos.X = distX + cg._vars.Pos.X;
                    _gen.CursorPos.Y = distY + cg._vars.Pos.Y;
                }
                else
                {
                    Card card = cg.GetCard(pos.ClosestCard);
                    _gen.CursorPos.X = distX + cg._vars.Pos.X + card._fixedPos.X;
                    _gen.CursorPos.Y = distY + cg._vars.Pos.Y + card._fixedPos.Y;
                }
            }
            if (_debugOn >= 2)
            {
                Log.DebugShort("Set: Closest [move:" + fromMove.ToYN() + "]: " + pos.ClosestGroup + ", " + pos.ClosestCard + ", " + pos.DistX + ", " + pos.DistY + " => " + _gen.CursorPos);
            }
            return true;
        }
        public bool RecordMouseMove(bool fromQueue)
        {
            Log.ErrorNotValid();
            return (false);
        }
        /// <summary>
        /// The result of SetMousePos is not checked; if the position is invalid the cursor stays
        /// where it was and is moved there again.
        /// </summary>
        public void PlaybackMouseMove(MouseMove mpos)
        {
            SetMousePos(mpos.MousePos, true);
            _gen.CursorPos.Z = 0;
            _gen.DoMoveMouse(false);
        }
        public bool RecordMousePress(sbyte button, bool down, bool fromQuick, bool fromTapEnd, bool fromQueue)
        {
            Log.ErrorNotValid();
            return (false);
        }
        public void PlaybackMousePress(in MousePress mpress)
        {
            // A queued release keeps the current cursor; every other press first moves the cursor
            // to the recorded position.
            if (mpress.FromQueue == false || mpress.Down)
            {
                SetMousePos(mpress.MousePos, false);
                _gen.CursorPos.Z = 0;
                _gen.DoMoveMouse(false);
            }
            _gen.SelectedPlace = mpress.SelectedPlace;
            _gen.SelectedCardNum = mpress.SelectedCardNum;
            // Offsets are stored in hundredths of a card: SelectionOffX 50 with card width 80
            // gives 40.
            _gen.SelectionOffX = (mpress.SelectionOffX * _loadCards.CardWidth) / 100;
            _gen.SelectionOffY = (mpress.SelectionOffY * _loadCards.CardHeight) / 100;
            _gen.MouseButtonPressed(mpress.Button, mpress.Down, mpress.FromQuick, mpress.FromTapEnd, false, mpress);
        }
        /// <summary>
        /// Applies a recorded selection straight to the game's selection state, with no cursor
        /// movement.
        /// </summary>
        public void PlaybackSelection(in ApSelection sel)
        {
            _gen.SelectedPlace = sel.SelectedPlace;
            _gen.SelectedCardNum = sel.SelectedCardNum;
            _gen.CurrentUpdateSelectionFromMousePress(sel.Button, sel.Down, sel.FromQuick, sel.OrigNumCards);
        }
        /// <summary>
        /// Sets the current caption from a language token and writes the token into apText. A null
        /// or empty token clears both. An unknown token returns false and leaves apText and the
        /// current caption unchanged. A new caption restarts the timer and fade.
        /// </summary>
        public bool FillText(ref ApText apText, string token)
        {
            if (token == null || token.IsEmpty())
            {
                apText.SetToken(null);
                _text = null;
                return true;
            }
            string text = Languages.LS(token)?.Text;
            if (text == null)
            {
                return false;
            }
            _text = new TextContainer(text);
            _textEndTime = 0;
            _textBlend = 0;
            _textSpeed = false;
            apText.SetToken(token);
            return true;
        }
        /// <summary>
        /// Shows a recorded caption. Captions are skipped while seeking, and a token with no
        /// translation leaves any caption already on screen in place.
        /// </summary>
        public void PlaybackText(in ApText tt)
        {
            string token = tt.GetToken();
            if (token.IsEmpty())
            {
                Log.Error("No text");
                _text = null;
            }
            else
            {
                if (_traversing)
                {
                    // Show no text.
                }
                else
                {
                    string text = Languages.LS(token)?.Text;
                    if (text == null)
                    {
                        // Tries again with the misspelt foundation token corrected before giving
                        // up.
                        if (token.Contains("oudation"))
                        {
                            Log.Warning("Got misspelt foundation text in video: " + token);
                            token = token.Replace("oudation", "oundation");
                            text = Languages.LS(token)?.Text;
                        }
                        if (text == null)
                        {
                            // Just don't display it.
                            return;
                        }
                    }
                    _text = new TextContainer(text);
                    _textEndTime = 0;
                    _textBlend = 0;
                    _textSpeed = false;
                }
            }
        }
        public bool InsertTextAtCurrentPlaybackPosition(string tokenStr)
        {
            Log.ErrorNotValid();
            return (false);
        }
        public bool DeleteCurrentlyShownText()
        {
            Log.ErrorNotValid();
            return (false);
        }
        public bool SetSelectionStartPos()
        {
            Log.ErrorNotValid();
            return (false);
        }
        public bool SetSelectionEndPos()
        {
            Log.ErrorNotValid();
            return (false);
        }
        public bool DeleteSelection()
        {
            Log.ErrorNotValid();
            return (false);
        }
        public bool SaveRecording(bool showErrorIfCannot)
        {
            Log.ErrorNotValid();
            return (false);
        }
        /// <summary>
        /// Checks a file without keeping anything. It reads the header, checks its marshaled size,
        /// game code and version, then walks every state, reading its header and skipping its
        /// payload. The expected length it adds up must equal the file size whenever that is known.
        /// For example, a header plus 10 mouse moves comes to 320 + 10 × (4 + 6) = 420 bytes.
        /// Returns the file's game code through gameCodeInFile.
        /// </summary>
        public bool IsFileOk(string fileName, out string gameCodeInFile)
        {
            long len = 0;
            gameCodeInFile = null;
            File file = new File();
            if (file.OpenForReading(fileName) == false)
            {
                return false;
            }
            AnimPlayerRecording r = new AnimPlayerRecording();
            if (ByteArrays.ReadStructFromFile(file, ref r, AnimPlayerRecording.ReadFromFile) == false)
            {
                Log.Error("Could not read data.");
                file.Close();
                return false;
            }
            // len grows by the marshaled sizes of the structures, not by bytes counted from the
            // file, so it is the length a well-formed file must have.
            len += Utilities.GetStructureSizeOrZero(r);
            if (len != SizeOfAnimPlayerRecording)
            {
                Log.Error("Struct size problem (" + len + " !=  " + SizeOfAnimPlayerRecording + ").");
                file.Close();
                return false;
            }
            gameCodeInFile = r.GetGameCode();
            if (gameCodeInFile.IsEmpty())
            {
                Log.Error("No game code in file");
                file.Close();
                return false;
            }
            // Only the two listed file versions are accepted; SetMousePos handles the
            // fixed-position one differently.
            if ((r.Version != AnimPlayerSolGame.FILE_VERSION_5_FIXEDPOS_ANIM_REC) &&
                (r.Version != AnimPlayerSolGame.FILE_VERSION_7_MOBILE_ANIMREC))
            {
                Log.Error("Invalid version " + r.Version + " in file");
                file.Close();
                return false;
            }
            for (int ns = 0; ns < r.NumStates; ns++)
            {
                AplFileState fs = new AplFileState();
                if (ByteArrays.ReadStructFromFile(file, ref fs, AplFileState.ReadFromByteArray) == false)
                {
                    Log.Error("Could not read state data.");
                    file.Close();
                    return (false);
                }
                if (fs.Type < 0 || fs.Type >= NUM_AP_TYPES)
                {
                    file.Close();
                    Log.Error("Bad fileState type " + fs.Type + ".");
                    return (false);
                }
                int fsSize = Utilities.GetStructureSizeOrZero(fs);
                if (fsSize != 4)
                {
                    file.Close();
                    Log.Error("Bad fileState size " + fsSize + ".");
                    return (false);
                }
                len += fsSize;
                // Types with a zero size have no payload, so only the header is counted.
                short gpSize = _structSizes[fs.Type];
                if (gpSize > 0)
                {
                    byte[] b = file.ReadBytes(gpSize);
                    if (b == null)
                    {
                        Log.Error("Could not read bytes for state: " + fs.ToString());
                        file.Close();
                        return (false);
                    }
                    len += gpSize;
                }
            }
            file.Close();
            long? fileSize = File.GetFileSize(fileName, false);
            // The size check is skipped when GetFileSize returns no value.
            if (fileSize.HasValue && len != fileSize.Value)
            {
                Log.Error("Invalid size in file (" + len + " != " + File.GetFileSize(fileName, true) + " <" + fileName + ">");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Replaces the loaded recording with the one in fileName. IsFileOk runs first, so a file
        /// that fails it leaves the current recording untouched. The file is then read again: each
        /// payload is parsed into its per-type list, and an AplState pointing at it is added in
        /// file order. Returns false and frees everything if the header or a state is bad.
        /// </summary>
        public bool Load(string fileName)
        {
            string loadCode;
            if (IsFileOk(fileName, out loadCode) == false)
            {
                return false;
            }
            Free();
            //
            File file = new File();
            if (file.OpenForReading(fileName) == false)
            {
                return false;
            }
            _rec = new AnimPlayerRecording();
            if (ByteArrays.ReadStructFromFile(file, ref _rec, AnimPlayerRecording.ReadFromFile) == false)
            {
                Log.Error("Could not read data.");
                Free();
                return false;
            }
            // A header with no game code, version 0 or no states is rejected even though it passed
            // IsFileOk.
            if (_rec.GetGameCode().IsEmpty() || _rec.Version == 0 || _rec.NumStates == 0)
            {
                Log.Error("Problem with data in file.");
                file.Close();
                Free();
                return false;
            }
            bool problem;
            for (int ns = 0; ns < _rec.NumStates; ns++)
            {
                AplFileState fs = new AplFileState();
                if (ByteArrays.ReadStructFromFile(file, ref fs, AplFileState.ReadFromByteArray) == false)
                {
                    Log.Error("Could not read state data.");
                    file.Close();
                    Free();
                    return false;
                }
                if (fs.Type < 0 || fs.Type >= NUM_AP_TYPES)
                {
                    file.Close();
                    Log.Error("Bad fileState type " + fs.Type + ".");
                    Free();
                    return false;
                }
                AplState aps = new AplState { Type = (ApType)fs.Type, Time = fs.Time };
                short gpSize = _structSizes[fs.Type];
                if (gpSize > 0)
                {
                    byte[] b = file.ReadBytes(gpSize);
                    if (b == null)
                    {
                        Log.Error("Could not read bytes for state: " + fs.ToString());
                        file.Close();
                        return (false);
                    }
                    problem = false;
                    if (aps.Type == ApType.MouseMove)
                    {
                        _recMouseMoves.Add(ByteArrays.ReadStructFromByteArray<MouseMove>(b, MouseMove.ReadFromByteArray, out problem));
                        // Index is set to the position just added, so DoTick can find this payload
                        // later.
                        aps.Index = _recMouseMoves.Count - 1;
                    }
                    else  if (aps.Type == ApType.MousePress)
                    {
                        _recMousePresses.Add(ByteArrays.ReadStructFromByteArray<MousePress>(b, MousePress.ReadFromByteArray, out problem));
                        aps.Index = _recMousePresses.Count - 1;
                    }
                    else  if (aps.Type == ApType.Selection)
                    {
                        _recSelections.Add(ByteArrays.ReadStructFromByteArray<ApSelection>(b, ApSelection.ReadFromByteArray, out problem));
                        aps.Index = _recSelections.Count - 1;
                    }
                    else if (aps.Type == ApType.Text)
                    {
                        _recTexts.Add(ByteArrays.ReadStructFromByteArray<ApText>(b, ApText.ReadFromByteArray, out problem));
                        aps.Index = _recTexts.Count - 1;
                    }
                    else
                    {
                        Log.Error("Unsupported type: " + aps.Type);
                        file.Close();
                        Free();
                        return false;
                    }
                    if (problem)
                    {
                        Log.Error("Problem reading data (T: " + aps.Type + ").");
                        file.Close();
                        Free();
                        return false;
                    }
                }
                // States without a payload are added too, so _recStates keeps one entry per file
                // state in order.
                _recStates.Add(aps);
            }
            file.Close();
            if (_debugOn >= 1)
            {
                Log.DebugShort("Player > Loaded [" + fileName + "] [" + _rec.GetGameCode() + ", " + _rec.GameSeed + ", " + _rec.Platform + "].");
            }
            return (true);
        }
        /// <summary>
        /// When loading, Tutorials and SampleGames use their bundled paths, and SampleGamesMobile
        /// uses its own only on mobile. Local, Unset, SampleGamesMobile on desktop and any call for
        /// saving all fall through to the Recordings folder under the documents directory.
        /// </summary>
        public string GetRecordingsDirectory(DirType dirType, sbyte forSaving)
        {
            if (forSaving == 0)
            {
                if (dirType == DirType.Tutorials)
                {
                    return DataFiles.TUTORIAL_VIDEOS_PATH;
                }
                else if (dirType == DirType.SampleGames)
                {
                    return DataFiles.SAMPLE_VIDEOS_PATH;
                }
                else if (Platform.IsMobile() && dirType == DirType.SampleGamesMobile)
                {
                    return DataFiles.SAMPLE_VIDEOS_PATH_MOBILE;
                }
            }
            return SystemFolders.GetDocumentsSubSubDirectory("Solitaire 3D", "Recordings");
        }
        /// <summary>
        /// Builds the documents Recordings path followed by the current game's file name, an
        /// underscore, the seed and ".rec", e.g. name_1234.rec for seed 1234.
        /// </summary>
        public string GetFilename(uint seed, sbyte forSaving)
        {
            if (forSaving != 0)
            {
                Log.ErrorNotValid();
            }
            string retVal = SystemFolders.GetDocumentsSubSubDirectory("Solitaire 3D", "Recordings");
            retVal += "/" + _gen.GamesGetGameFilename(_gen.CurrentGame);
            retVal += "_" + seed;
            retVal += ".rec";
            return (retVal);
        }
        /// <summary>
        /// Builds the full path for a video, or null if the name is empty or names no known game.
        /// For Local files the text before the first underscore must be a game file name, so
        /// name_42 is checked as name. For every other directory, or a Local name without an
        /// underscore, the whole name is checked. The match ignores case.
        /// </summary>
        public string GetFilenameWithPath(string fileName, DirType type, sbyte forSaving, bool addExtension)
        {
            if (fileName == null || fileName.IsEmpty())
            {
                Log.Error("No fileName");
                return null;
            }
            int index = -1;
            if (type == DirType.Local)
            {
                index = fileName.IndexOf('_');
                if (index >= 0)
                {
                    string gameFilename = fileName.Substring(0, index);
                    if (_game.GetGen().GamesGetFullListGameNumFromFilenameCaseInsensitive(gameFilename) < 0)
                    {
                        return null;
                    }
                }
            }
            if (index < 0 && _game.GetGen().GamesGetFullListGameNumFromFilenameCaseInsensitive(fileName) < 0)
            {
                return null;
            }
            string videoDir = GetRecordingsDirectory(type, forSaving);
            if (videoDir == null)
            {
                return null;
            }
            string filePath = videoDir + "/" + fileName;
            if (addExtension)
            {
                filePath += ".rec";
            }
            return filePath;
        }
        /// <summary>
        /// Starts replaying the loaded recording from the beginning. It is refused if nothing is
        /// loaded, if playback is already running (state 2 may restart), or if the current game's
        /// code or shuffle seed differs from the recording's. All timing and caption state is reset
        /// and the tutorial graphics are created for the cursor and caption box; with now set, any
        /// running card animation is cancelled.
        /// </summary>
        public bool Play(uint seed, bool fromFile, bool now)
        {
            if (fromFile)
            {
                Free();
            }
            if (_rec.UserId == 0)
            {
                Log.Error("Nothing recorded.");
                return (false);
            }
            if (_playing == 1)
            {
                Log.Error("Already playing.");
                return (false);
            }
            if (_rec.GetGameCode().Is(_gen.GamesGetGameCodeAsString(_gen.CurrentGame)) == false)
            {
                Log.Error("Not correct _game. [" + _rec.GetGameCode() + " not " + _gen.GamesGetGameCodeAsString(_gen.CurrentGame) + "]");
                return (false);
            }
            if (_rec.GameSeed != seed ||
                _gen.GenCurrent.Vars.ShuffleSeed != seed)
            {
                Log.Error("Not correct seed [" + seed + ", " + _rec.GameSeed + ", " + _gen.GenCurrent.Vars.ShuffleSeed + "].");
                return (false);
            }
            _playing = 1;
            _playbackPaused = false;
            _playStartTime = _program._currentTime;
            _playLastTime = _program._currentTime;
            _playTotalTime = 0;
            _restartTime = 0;
            _playNow = now;
            _playCurAnim = -1;
            _text = null;
            _textEndTime = 0;
            _textBlend = 0;
            _textSpeed = false;
            _game.GetTutorials().CreateGraphics();
            if (now)
            {
                _game.GetAnim().Cancel(); // Not AnimQueue.
            }
            if (_debugOn >= 1)
            {
                Log.DebugShort("Player > Playing.");
            }
            return true;
        }
        /// <summary>
        /// Also stops a finished playback, since IsPlaying is true for state 2 as well as 1.
        /// </summary>
        public bool Stop()
        {
            if (IsPlaying() == false)
            {
                Log.Error("Not playing");
                return false;
            }
            _playing = 0;
            return true;
        }
        /// <summary>
        /// Clears GameOver first, otherwise the first DoTick would end playback at once. Stop and
        /// Play set the position back to -1; one Tick then runs straight away and the speed is
        /// applied again.
        /// </summary>
        public void RestartPlayback()
        {
            _gen.GenCurrent.GameOver = false;
            uint seed = GetSeedOfCurrentRecording();
            Stop();
            Play(seed, false, true);
            Tick();
            ChangePlaybackSpeed(0);
        }
        /// <summary>
        /// Per-frame driver. Returns 0 when idle, paused or unable to continue, 1 while playback or
        /// a finished callback or loop is active, and 2 from DoTick on the tick playback ends.
        /// Captions fade even while paused.
        /// </summary>
        public sbyte Tick(bool waitForMoves = true)
        {
            if (_rec.UserId == 0)
            {
                return (0);
            }
            if (_text.HasContent())
            {
                // Faster speeds shorten captions: at speed 4 a normal caption stays for 5 × 0.75 =
                // 3.75 seconds.
                float speedMult = 1.0f;
                if (_playbackSpeed == 3)
                {
                    speedMult = 0.85f;
                }
                else if (_playbackSpeed == 4)
                {
                    speedMult = 0.75f;
                }
                else if (_playbackSpeed == 5)
                {
                    speedMult = 0.5f;
                }
                else if (_playbackSpeed >= 6)
                {
                    speedMult = 0.2f;
                }
                if (_textEndTime == 0)
                {
                    if (_textSpeed == false)
                    {
                        _textEndTime = _program._currentTime + TEXT_SHOW_TIME * speedMult;
                    }
                    else
                    {
                        _textEndTime = _program._currentTime + TEXT_SHOW_QUICK_TIME * speedMult;
                    }
                }
                else if (_program._currentTime >= _textEndTime)
                {
                    // Fades move 2 × _fpsInverse per tick, so with _fpsInverse at 1/60 a full fade
                    // in or out takes 30 ticks.
                    _textBlend -= 2.0f * _program._fpsInverse;
                    if (_textBlend <= 0)
                    {
                        _textBlend = 0;
                        _text = null;
                        // The tutorial graphics are released only once playback is no longer
                        // running, because the cursor drawing still needs them while it is.
                        if (_playing != 1)
                        {
                            _game.GetTutorials().DestroyGraphics();
                        }
                    }
                }
                else if (_textBlend < 1)
                {
                    _textBlend += 2.0f * _program._fpsInverse;
                    if (_textBlend > 1)
                    {
                        _textBlend = 1;
                    }
                }
            }
            // Once playback is no longer running, a finished callback takes priority and is called
            // on every tick. Otherwise a finished playback that loops restarts once _restartTime
            // has passed.
            if (_rec.UserId == 0 || _playing != 1)
            {
                if (_onFinishedCb != null)
                {
                    _onFinishedCb();
                    return (1);
                }
                if (_loopPlayback && _playing == 2)
                {
                    if (_program._currentTime > _restartTime)
                    {
                        RestartPlayback();
                    }
                    return (1);
                }
                return (0);
            }
            if (_playbackPaused)
            {
                return (0);
            }
            // Speed 4 applies up to two states per frame; DoTick still waits for animations, so
            // some frames apply fewer.
            int times = 1;
            if (_playbackSpeed == 4)
            {
                times = 2;
            }
            for (int i = 0; i < times; i++)
            {
                sbyte retVal = DoTick(waitForMoves);
                if (retVal != 1)
                {
                    return (retVal);
                }
            }
            return (1);
        }
        /// <summary>
        /// Applies at most one state. Returns 1 when it applied one or is still waiting for a delay
        /// or animation, 2 when playback has just finished, and 0 if the state list runs out before
        /// NumStates.
        /// </summary>
        public sbyte DoTick(bool waitForMoves)
        {
            int curAnim = _playCurAnim + 1;
            // At the end, or on game over, it waits for the last animation before marking playback
            // finished and setting when a loop restart may happen.
            if (curAnim < 0 || curAnim >= _rec.NumStates || _gen.GenCurrent.GameOver)
            {
                if (_game.GetAnim().IsOn())
                {
                    return (1);
                }
                if (_gen.GenCurrent.GameOver)
                {
                    Log.DebugShort("AnimPlayer::DoTick: SolGame is over");
                }
                if (_debugOn >= 1)
                {
                    Log.DebugShort("Player > Playback finished.");
                }
                // The tutorial graphics are kept while a caption is still showing; Tick releases
                // them after the caption fades.
                if (_text.IsEmpty())
                {
                    _game.GetTutorials().DestroyGraphics();
                }
                _restartTime = _program._currentTime + RESTART_TIME;
                _playing = 2;
                return (2);
            }
            // Guards the list index if fewer states were loaded than the header declares.
            if (curAnim >= _recStates.Count)
            {
                _restartTime = _program._currentTime + RESTART_TIME;
                _playing = 2;
                return (0);
            }
            // While a card animation runs, only deals, mouse moves and captions go ahead; presses
            // and other states wait for it to finish.
            if (_game.GetAnim().IsOn() && _recStates[curAnim].Type != ApType.Deal && _recStates[curAnim].Type != ApType.MouseMove && _recStates[curAnim].Type != ApType.Text)
            {
                return (1);
            }
            // Elapsed hundredths of a second since the last state: 0.45 s gives 45.
            int msSinceLast = (int)((_program._currentTime - _playLastTime) * 100); // in 1/100.
            // Check the next time.
            ushort nextTime = _recStates[curAnim].Time;
            // After the first 11 states, long gaps are shortened: a gap over 60 is capped at 300,
            // then (t - 60) / 3 + 60, so 240 becomes 120 and 900 becomes 140.
            if (nextTime > 60 && curAnim > 10)
            {
                if (nextTime > 300)
                {
                    nextTime = 300;
                }
                nextTime -= 60;
                nextTime /= 3;
                nextTime += 60;
            }
            // Speed 1 waits the full delay, speed 2 two thirds of it, speed 3 a third, and speeds
            // 4 and up do not wait; with a delay of 120, speed 2 waits 80 hundredths. With
            // waitForMoves false, no state waits.
            if (waitForMoves)
            {
                if (_playbackSpeed == 1 && msSinceLast < nextTime)
                {
                    return (1);
                }
                if (_playbackSpeed == 2 && msSinceLast < nextTime * 2 / 3)
                {
                    return (1);
                }
                if (_playbackSpeed == 3 && msSinceLast < nextTime / 3)
                {
                    return (1);
                }
            }
            switch (_recStates[curAnim].Type)
            {
                // Restarts the recording's game with its seed, then applies the speed and title
                // again.
                case ApType.NewGame:
                    {
                        if (_debugOn >= 1)
                        {
                            Log.DebugShort("Player > Playing back game [" + _rec.GetGameCode() + ", " + _rec.GameSeed + "].");
                        }
                        int gameNum = _gen.GamesGetGameNumFromNameCode(_rec.GetGameCode(), true);
                        _game.GetScreens(false).GetMainCC().DoStartGame(gameNum, false, _rec.GameSeed);
                        ChangePlaybackSpeed(0);
                        UpdateTitleButtonText();
                        break;
                    }
                case ApType.MouseMove:
                    {
                        if (_recStates[curAnim].Index >= 0 && _recStates[curAnim].Index < _recMouseMoves.Count)
                        {
                            PlaybackMouseMove(_recMouseMoves[_recStates[curAnim].Index]);
                        }
                        else
                        {
                            Log.Error("Bad mouse move index " + _recStates[curAnim].Index + " (" + _recMouseMoves.Count + ")");
                        }
                        break;
                    }
                case ApType.MousePress:
                    {
                        if (_recStates[curAnim].Index >= 0 && _recStates[curAnim].Index < _recMousePresses.Count)
                        {
                            MousePress mpress = _recMousePresses[_recStates[curAnim].Index];
                            PlaybackMousePress(mpress);
                        }
                        else
                        {
                            Log.Error("Bad mouse press index " + _recStates[curAnim].Index + " (" + _recMousePresses.Count + ")");
                        }
                        break;
                    }
                case ApType.Text:
                    {
                        if (_recStates[curAnim].Index >= 0 && _recStates[curAnim].Index < _recTexts.Count)
                        {
                            ApText at = _recTexts[_recStates[curAnim].Index];
                            PlaybackText(at);
                        }
                        else
                        {
                            Log.Error("Bad text index " + _recStates[curAnim].Index + " (" + _recTexts.Count + ")");
                        }
                        break;
                    }

                // Deal and Selection states only move the position and clock on here.
                case ApType.Deal:
                    {
                        break;
                    }
                case ApType.Selection:
                    {
                        break;
                    }
                default:
                    {
                        Log.Error("Unknown type " + _recStates[curAnim].Type);
                        break;
                    }
            }
            // The clock adds the recorded time, not the shortened wait, so GetTimeStr shows game
            // time.
            _playTotalTime += _recStates[curAnim].Time / 100.0;
            _playCurAnim++;
            _playLastTime = _program._currentTime;
            return (1);
        }
        /// <summary>
        /// Desktop uses the plain ratioed viewport and other platforms the orientation-aware one;
        /// RestoreViewport returns to full screen afterwards.
        /// </summary>
        public void SetViewport()
        {
            if (Platform.IsDesktop())
            {
                _program._graphics.SetViewportToViewportStructRatioed(_deviceViewport);
            }
            else
            {
                _program._graphics.SetViewportToViewportStructWithOrientationRatioed(_deviceViewport);
            }
        }
        public void RestoreViewport()
        {
            _program._graphics.SetViewportFullScreen();
        }
        /// <summary>
        /// Recomputes the viewport from the stored buttons after a layout change; it does nothing
        /// when no area button is set.
        /// </summary>
        public void UpdateViewport()
        {
            if (_areaButton != null)
            {
                SetViewArea(_titleButton, _areaButton, _areaBorder.X, _areaBorder.Y);
            }
        }
        /// <summary>
        /// Tutorials show the localized tutorial-for-game text with the game name as its argument;
        /// other videos show only the game name.
        /// </summary>
        public void UpdateTitleButtonText()
        {
            if (_titleButton == null)
            {
                return;
            }
            if (_rec.UserId == 0)
            {
                return;
            }
            int number = _gen.GamesGetGameNumFromNameCode(_rec.GetGameCode(), true);
            if (_lastLoadedDirType == DirType.Tutorials)
            {
                string name = Languages.GetStringFromTokenWithArg("Tutorials_TutorialForGame", _gen.GetGameName(number));
                _titleButton.SetText(name);
            }
            else
            {
                _titleButton.Text = _gen.GetGameName(number);
            }
        }
        /// <summary>
        /// While playing, draws a cursor image from the tutorial texture at the cursor position,
        /// turned by a fixed angle about Z. This is done only when the recording's Platform byte is
        /// one of the two listed codes and the texture loaded. The transform is reset afterwards so
        /// later drawing is unaffected.
        /// </summary>
        public void Render()
        {
            if (_rec.UserId == 0)
            {
                return;
            }
            if (_playing == 1) // Playing back.
            {
                if (_rec.Platform == 87 || _rec.Platform == 77)
                {
                    if (_game.GetTutorials().Tex.IsOk())
                    {
                        _program._graphics.EnableDefaultBlendingType();
                        float width = 2.5f;
                        float height = 1.7f;
                        _program._graphics.SetTransformMatrixPosRot(_gen.CursorPos, new Vector3(0, 0, 1.8849558f));
                        _game.GetTutorials().Tex.SetColour(1, 1, 1, 1);
                        _game.GetTutorials().Tex.SetPositionPure(-width, -height / 2, width, height);
                        _game.GetTutorials().Tex.DrawPartPure(0, 0.5f, 0.5f, 0.75f);
                        _program._graphics.SetTransformMatrixIdentity();
                    }
                }
            }
        }
        /// <summary>
        /// Draws the current caption over the cards: the box for the current screen layout at the
        /// fade alpha, then the text at 0.8 of that alpha, scaled to the box width less 10 and
        /// centred at x 320 and the box's vertical middle. The 2D state is undone only if preparing
        /// it changed anything.
        /// </summary>
        public void RenderPostCards()
        {
            if (_rec.UserId == 0)
            {
                return;
            }
            if (_text.HasContent())
            {
                _program._graphics.DisableBlending();
                bool needToResetOut = _program._graphics.PrepareFor2DWithOrientationIfNeeded();
                ref Dimension dim = ref _textBackDims[(int)_game.GetMWin(false).GetScreenLayout()];
                _program._graphics.EnableDefaultBlendingType();
                _game.GetTutorials().RenderBox(dim, _textBlend);
                _program._graphics.DisableBlending();
                _game.GetFont().PrepareForDrawingWithOrientation(1);
                _game.GetFont().SetColour(1, 1, 1, _textBlend * 0.8f);
                _game.GetTutorials().SetFontScale(_text, dim.W - 10);
                _game.GetFont().DrawStringAlign(320, dim.Y + dim.H / 2, _text);
                _game.GetFont().RestoreAfterDrawing();
                if (needToResetOut)
                {
                    _program._graphics.RestoreAfter2D();
                }
                _program._graphics.EnableDefaultBlendingType();
            }
        }
        public bool IsRecording()
        {
            Log.ErrorNotValid();
            return (false);
        }
        public bool IsPlaying()
        {
            return _playing != 0;
        }
        public sbyte GetPlayingValue()
        {
            return (_playing);
        }
        /// <summary>
        /// Toggles pause and returns false when nothing is playing; Tick skips DoTick while paused.
        /// </summary>
        public bool PlaybackPlayOrPause()
        {
            if (_playing == 0)
            {
                return (false);
            }
            _playbackPaused = !_playbackPaused;
            return (true);
        }
        public bool IsPlaybackPaused()
        {
            return _playbackPaused;
        }
        public void LoopPlayback(bool loop)
        {
            _loopPlayback = loop;
        }
        public bool DoesPlaybackLoop()
        {
            return _loopPlayback;
        }
        public int GetPlaybackSpeed()
        {
            return _playbackSpeed;
        }
        public int GetMaxPlaybackSpeedSetting()
        {
            return _maxPlaybackSpeed;
        }
        /// <summary>
        /// A direction of 0 applies the current speed again, which also updates the card animation
        /// speed during playback.
        /// </summary>
        public int ChangePlaybackSpeed(sbyte dir)
        {
            return SetPlaybackSpeed(_playbackSpeed + dir);
        }
        /// <summary>
        /// A negative value selects the default 2; the result is then clamped to 1 to
        /// _maxPlaybackSpeed, so 0 becomes 1 and 7 becomes 4.
        /// </summary>
        public int SetPlaybackSpeed(int newVal)
        {
            if (newVal < 0) // Default.
            {
                newVal = 2;
            }
            _playbackSpeed = newVal;
            if (_playbackSpeed < 1)
            {
                _playbackSpeed = 1;
            }
            if (_playbackSpeed > _maxPlaybackSpeed)
            {
                _playbackSpeed = _maxPlaybackSpeed;
            }
            if (_setupForPlayback)
            {
                UpdateAnimationSpeed();
            }
            return _playbackSpeed;
        }
        /// <summary>
        /// Starts from the default animation speed and, at speed 4, makes card animations 1.5 times
        /// faster.
        /// </summary>
        private void UpdateAnimationSpeed()
        {
            _game.GetOptions(false).SetDefaultAnimationSpeed();
            _animSpeed.Value = _game.GetOptions(false).AnimSpeed.Value;
            if (_playbackSpeed == 4)
            {
                _animSpeed.Value *= 1.5f;
            }
            _game.GetCards().AnimRegisterOverallSpeedVariable(_animSpeed);
        }
        /// <summary>
        /// The clock is passed in tenths of a second: 12.34 seconds becomes 123.
        /// </summary>
        public TextContainer GetTimeStr()
        {
            if (IsPlaying() == false)
            {
                return null;
            }
            return _game.GetGameTime().GetTimeString((int)(_playTotalTime * 10));
        }
        /// <summary>
        /// Seeks by replaying: at top speed it restarts and runs the game loop for up to 15 seconds
        /// of real time until state animNum has been applied. When updateCurrentTimeNum is given,
        /// the program clock is advanced each pass so recorded delays can elapse. The user's speed
        /// is restored afterwards, and a failure to reach the state is only logged.
        /// </summary>
        public void RestartPlaybackAtAnimNumber(int animNum, int? updateCurrentTimeNum)
        {
            int saveSpeed = _playbackSpeed;
            SetPlaybackSpeed(_maxPlaybackSpeed);
            RestartPlayback();
            DateTime maxTime = DateTime.Now.AddSeconds(15);
            while (DateTime.Now < maxTime)
            {
                if (_playCurAnim >= animNum)
                {
                    break;
                }
                if (updateCurrentTimeNum != null)
                {
                    _program.UpdateCurrentTime(updateCurrentTimeNum.Value);
                }
                _gen.Tick();
                continue;
            }
            SetPlaybackSpeed(saveSpeed);
            if (_playCurAnim < animNum)
            {
                Log.Error("Could not get to anim num: " + animNum);
            }
        }
        /// <summary>
        /// Jumps backward or forward by 200, 1000 or 5000 states for directions ±1, ±2 and ±3, and
        /// to the last state for 4. A backward jump past the start restarts, so -1 from 350 lands
        /// on 150 but from 150 restarts. A forward jump near the end goes to the last state: with
        /// 1000 states, +1 from 850 goes to 999. Refused while stopped or already seeking.
        /// </summary>
        public bool PlaybackRewindOrForward(int dir, int? updateCurrentTimeNum = null)
        {
            if (_playing == 0)
            {
                return false;
            }
            if (_traversing)
            {
                return false;
            }
            _traversing = true;
            if (dir == -3)
            {
                if (_playCurAnim < AP_PLAY_ANIM_JUMP_VERY_FAST_AMOUNT)
                {
                    RestartPlayback();
                }
                else
                {
                    RestartPlaybackAtAnimNumber(_playCurAnim - AP_PLAY_ANIM_JUMP_VERY_FAST_AMOUNT, updateCurrentTimeNum);
                }
            }
            else if (dir == -2)
            {
                if (_playCurAnim < AP_PLAY_ANIM_JUMP_FAST_AMOUNT)
                {
                    RestartPlayback();
                }
                else
                {
                    RestartPlaybackAtAnimNumber(_playCurAnim - AP_PLAY_ANIM_JUMP_FAST_AMOUNT, updateCurrentTimeNum);
                }
            }
            else if (dir == -1)
            {
                if (_playCurAnim < AP_PLAY_ANIM_JUMP_AMOUNT)
                {
                    RestartPlayback();
                }
                else
                {
                    RestartPlaybackAtAnimNumber(_playCurAnim - AP_PLAY_ANIM_JUMP_AMOUNT, updateCurrentTimeNum);
                }
            }
            else if (dir == 1)
            {
                if (_playCurAnim >= GetNumStates() - AP_PLAY_ANIM_JUMP_AMOUNT)
                {
                    RestartPlaybackAtAnimNumber(GetNumStates() - 1, updateCurrentTimeNum);
                }
                else
                {
                    RestartPlaybackAtAnimNumber(_playCurAnim + AP_PLAY_ANIM_JUMP_AMOUNT, updateCurrentTimeNum);
                }
            }
            else if (dir == 2)
            {
                if (_playCurAnim >= GetNumStates() - AP_PLAY_ANIM_JUMP_FAST_AMOUNT)
                {
                    RestartPlaybackAtAnimNumber(GetNumStates() - 1, updateCurrentTimeNum);
                }
                else
                {
                    RestartPlaybackAtAnimNumber(_playCurAnim + AP_PLAY_ANIM_JUMP_FAST_AMOUNT, updateCurrentTimeNum);
                }
            }
            else if (dir == 3)
            {
                if (_playCurAnim >= GetNumStates() - AP_PLAY_ANIM_JUMP_VERY_FAST_AMOUNT)
                {
                    RestartPlaybackAtAnimNumber(GetNumStates() - 1, updateCurrentTimeNum);
                }
                else
                {
                    RestartPlaybackAtAnimNumber(_playCurAnim + AP_PLAY_ANIM_JUMP_VERY_FAST_AMOUNT, updateCurrentTimeNum);
                }
            }
            else if (dir == 4)
            {
                RestartPlaybackAtAnimNumber(GetNumStates() - 1, updateCurrentTimeNum);
            }
            _traversing = false;
            return true;
        }
        public bool IsTraversing()
        {
            return _traversing;
        }
        /// <summary>
        /// On mobile, replays to the current state after a rotation so that the cards are laid out
        /// again for the new orientation.
        /// </summary>
        public void UpdateAfterOrientationChange()
        {
            if (Platform.IsMobile() == false)
            {
                return;
            }
            if (_playing == 0)
            {
                return;
            }
            if (_traversing)
            {
                return;
            }
            _traversing = true;
            RestartPlaybackAtAnimNumber(_playCurAnim, null);
            _traversing = false;
        }
        public void MoveMouse(float xpos, float ypos, bool fromTapEnd)
        {
            if (IsPlaying())
            {
            }
        }
        public void MouseButtonPressed(sbyte button, bool down, bool fromTapEnd)
        {
            if (IsPlaying())
            {
            }
        }
        public int GetCurAnimNum()
        {
            return (_playCurAnim);
        }
        /// <summary>
        /// Returns the state count from the header, which Load has checked matches the parsed list.
        /// </summary>
        public int GetNumStates()
        {
            if (_rec.UserId == 0)
            {
                Log.Error("No states");
                return (0);
            }
            return (_rec.NumStates);
        }
        /// <summary>
        /// Resetting the header sets UserId back to 0, which the rest of the class reads as no
        /// recording.
        /// </summary>
        public void Free()
        {
            _recStates.Clear();
            _recMouseMoves.Clear();
            _recMousePresses.Clear();
            _recSelections.Clear();
            _recTexts.Clear();
            _rec = new AnimPlayerRecording();
        }
        public bool IsCreatingVideo()
        {
            Log.ErrorNotValid();
            return (false);
        }
        /// <summary>
        /// Clears the finished callback before stopping, so Tick cannot call it after exit, then
        /// exits the player screen and frees the recording.
        /// </summary>
        public void Exit(bool finalExit)
        {
            _onFinishedCb = null;
            _game.GetScreens(false).GetPlayerCC().Exit();
            if (_debugOn >= 1)
            {
                Log.DebugShort("Player > Exit(" + finalExit + ").");
            }
            _playing = 0;
            Free();
        }
    }
}
