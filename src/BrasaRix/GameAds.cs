/*
 * Chooses which ads for other games to show and for which store, then lets the UI step through
 * them and act on the selected one. Three tables drive it: _vars holds one row per game and store
 * set, _gameAdTexts holds the titles and blurbs for each game, and _gameAdFilenames holds the
 * pictures for each game and set. SetupAdsToBeIncluded must run first; it marks rows included for
 * the current platform and the running game. The Go* methods then move _curGameAd, landing on
 * included rows when there are any, and every Current accessor reads the row at that index.
 * Optional int or short holders are kept equal to the index, and CreateGraphics loads textures for
 * the selected row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using Engine.GUI;
using Engine.Android;
using BrasaRix.RecommendGUI;

namespace BrasaRix
{
    /// <summary>
    /// The tables are instance field initializers, so each GameAds object has its own rows and
    /// included flags, and each SetupAdsToBeIncluded call rebuilds those flags.
    /// </summary>
    public class GameAds
    {
        // NOTE: Don't remove any old game IDs from above or change values of any values that are already used

        public const string ITUNES_AFFILIATE_STRING = "at=AFFILIATE_ID";

        #region GameId Const Strings

        /// <summary>
        /// HomePageCB, TellAFriendCB and the text id methods turn member names into text,
        /// lowercased except in TellAFriendCB, so renaming a member changes those strings as well
        /// as the enum.
        /// </summary>
        public enum GameId
        {
            /// <summary>
            /// No row in _vars uses None, so with None as the caller no row is held back as the
            /// running game's own, and GetGameAdNumberforRunningApp returns null.
            /// </summary>
            None = 0,
            Asteroids = 1,
            Reversi = 2,
            Balls = 3,
            BallsSaga = 4,
            Bugs = 5,
            Cheveree = 6,
            ChevereeDeluxe = 7,
            Cubes = 8,
            Cribbage = 9,
            Hearts = 10,
            Micropul = 11,
            Minesweeper = 12,
            MonoGameTest = 13,
            Solitaire = 14,
            TTPro = 15,
            Vroom = 16,
            EBookReader = 17
        };

        // iphone
        public const string Solitaire3DIPhoneStoreId = "318859869";
        public const string FreeSolitaire3DIPhoneStoreId = "320628389";
        public const string SolitairePlusIPhoneStoreId = "322991671";
        public const string PyramidIPhoneStoreId = "361239359";

        // ipad
        public const string Solitaire3DIPadStoreId = "425666598"; // now 7.
        public const string FreeSolitaire3DIPadStoreId = "425733710";
        public const string FreePyramid3DIPadStoreId = "449273309";
        public const string Klondike3DIPadStoreId = "449329587";
        public const string Hearts2LiteIPadStoreId = "1094989933";
        //
        public const string CribbageFullIPhoneStoreId = "370553799";
        public const string CribbageFullIPadStoreId = "460819574";
        public const string CribbageLiteIPadStoreId = "903462544";
        //
        public const string ComicReaderIPhoneStoreId = "403111382";    // obsolete, I think (9/2018)
        public const string BugDefenderIPadStoreId = "1046006278";
        public const string BallsIPadStoreId = "1052585628";
        // macs
        public const string Solitaire3DMacStoreId = "1474622526";   // 6/2/2018, new, for mac 64 bit, ios/win distribution
        public const string FreeSolitaire3DMacStoreId = "418742976";
        public const string FreePyramid3DMacStoreId = "449161452";
        public const string Klondike3DMacStoreId = "449176837";
        //
        public const string HeartsFullMacStoreId = "427780330";
        public const string HeartsFreeMacStoreId = "427780445";    // obsolete (9/2018)
        public const string CribbageFullMacStoreId = "414738175";
        public const string CribbageLiteMacStoreId = "898556566";   // obsolete (9/2018)
        public const string BallsLiteMacStoreId = "991613444";  // obsolete (5/2018, I think)
        public const string BallsFullMacStoreId = "991608214";
        /// <summary>
        /// GetMacAppStoreIdStrForAd returns this constant for Bugs; BugDefenderMacStoreId below
        /// holds the same digits.
        /// </summary>
        public const string BugDefenederMacStoreId = "1045390804";
        //
        public const string SudokuLiteMacStoreId = "316215661"; // obsolete (9/2018)
        public const string VroomMacStoreId = "413947242";
        //
        public const string BugDefenderMacStoreId = "1045390804";   // 1/17/2017, as appears in all app store receipts

        // android
        public const string FreeSolitaire3DAndroidStoreId = "com.telrilia.FreeSolitaire3D";
        /// <summary>
        /// These package names are what GetAndroidStoreIdForCurrentAd returns and what
        /// OpenAndroidAppOnAppStoreForCurrentAd hands to the market page opener.
        /// </summary>
        public const string HeartsFullAndroidStoreId = "com.telrilia.Hearts";
        public const string CribbageLiteAndroidStoreId = "com.telrilia.CribbageLite";
        public const string BugDefenderAndroidStoreId = "com.telrilia.BugDefender";
        /// <summary>
        /// Returned only for the running game's own Solitaire row when that row is PaidOnly or
        /// Multi; other Solitaire rows get FreeSolitaire3DAndroidStoreId.
        /// </summary>
        public const string Solitaire3D7AndroidStoreId = "com.telrilia.Solitaire3D7";

        #endregion

        /// <summary>
        /// Must equal the number of rows in _vars, which is currently 53, because every navigation
        /// and counting loop indexes _vars from 0 to NUM_GAME_ADS - 1 instead of using the array
        /// length.
        /// </summary>
        public const int NUM_GAME_ADS = 53;

        /// <summary>
        /// Folder prefix for every picture path that GetCurrentAdsPictureFilename builds.
        /// </summary>
        private const string _picturePath = "Content/IGA";
        //
        private string _webPath = "https://www.telrilia.com";
        /// <summary>
        /// These defaults stay until SetInternetLinksPath accepts new values; TellAFriendCB's web
        /// fallback sends both as query values.
        /// </summary>
        private string _fromProg = "Unknown";
        private string _userName = "";
        /// <summary>
        /// Index into _vars of the selected ad. The Current accessors log it and reset it to 0
        /// whenever it is out of range.
        /// </summary>
        private int _curGameAd = 0;  // 0 => num ads - 1
        //
        private Program _program = null;
        /// <summary>
        /// The game running this code. Its rows are handled by their own passes in
        /// SetupAdsToBeIncluded rather than by the rule for other games.
        /// </summary>
        private GameId _callerGameId = GameId.None;
        //
        private bool _canUpgradeToFullVersion;

        /// <summary>
        /// TellAFriendCB opens this screen when the id is set and falls back to a web form when it
        /// is not.
        /// </summary>
        private FourCharId _recommendScreenID;

        /// <summary>
        /// Owned here: CreateGraphics creates both textures and DestroyGraphics destroys them and
        /// sets them back to null.
        /// </summary>
        private Texture _tex1;
        private Texture _tex2;

        private bool _exitGoingOnlineIfWindowed;

        #region Ad Vars

        /// <summary>
        /// The editions a row covers. The paid-upgrade pass only adds PaidOnly or LiteAndPaid rows,
        /// and the desktop and Multi passes only compare rows with equal values.
        /// </summary>
        public enum Versions { OneOnly, LiteAndPaid, LiteOnly, PaidOnly }
        /// <summary>
        /// Multi stands for one ad covering several platforms. DesktopAllForFilenames appears only
        /// in _gameAdFilenames, where it matches PC, Mac, MAS and Linux rows but not WinStore rows.
        /// </summary>
        public enum Set { None, DesktopPC, DesktopMac, DesktopMAS, DesktopLinux, Multi, iPhone, iPad, Android, WinStore, Xbox, DesktopAllForFilenames }
        /// <summary>
        /// Only Ok rows can ever become included. An InReview, NeedsUpdating, NotReleased, Removed
        /// or DoesNotExist row stays in the table but is never shown.
        /// </summary>
        public enum Status { Ok, Removed, InReview, DoesNotExist, NeedsUpdating, NotReleased }

        /// <summary>
        /// One row of _vars: a game on one store set, plus the included flag that
        /// SetupAdsToBeIncluded recomputes. The passes that remove duplicates compare rows by
        /// reference to skip the row being examined.
        /// </summary>
        public class GameAdVars
        {
            /// <summary>
            /// CreateGraphics sets this after loading the first picture. It is true when that
            /// picture came from a png or gif, which is loaded with alpha blending.
            /// </summary>
            public bool HasTransparency;

            private GameId _gameId;
            private Versions _versions;
            private Set _set;
            private Status _status;
            /// <summary>
            /// Starts false; only Include and Remove change it.
            /// </summary>
            private bool _included;

            public GameAdVars(GameId gameId, Versions versions, Set set, Status status)
            {
                _gameId = gameId;
                _versions = versions;
                _set = set;
                _status = status;
                HasTransparency = false;
                _included = false;
            }

            public void Include()
            {
                // A row that is not Ok is skipped without a log, so no later pass can turn it on.
                if (_status != Status.Ok) return;
                _included = true;
            }

            public void Remove()
            {
                _included = false;
            }

            public bool IsIncluded()
            {
                return _included;
            }

            /// <summary>
            /// Compares only the game id, not the set. The selection passes also call it with other
            /// rows' ids to find every row of one game.
            /// </summary>
            public bool MatchesCaller(GameAds.GameId gameId)
            {
                if (_gameId == gameId)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Covers only DesktopPC and DesktopMac; MAS and Linux are not included.
            /// </summary>
            public bool SetIsDesktopPCOrMac()
            {
                if (_set == Set.DesktopPC)
                {
                    return true;
                }
                if (_set == Set.DesktopMac)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// WinStore counts as a desktop set here, so an included WinStore row also goes through
            /// the desktop de-duplication pass. Xbox, Multi and mobile sets do not count.
            /// </summary>
            public bool SetIsDesktopAny()
            {
                if (_set == Set.DesktopPC)
                {
                    return true;
                }
                if (_set == Set.DesktopMac)
                {
                    return true;
                }
                if (_set == Set.DesktopMAS)
                {
                    return true;
                }
                if (_set == Set.DesktopLinux)
                {
                    return true;
                }
                if (_set == Set.WinStore)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// On a Mac the build decides the match: a Mac App Store build matches only DesktopMAS,
            /// and any other Mac build matches only DesktopMac. Platforms that are not desktop
            /// always give false.
            /// </summary>
            public bool SetIsDesktopForCurrentPlatform()
            {
                if (!Platform.IsDesktop())
                {
                    return false;
                }
                // The checks are independent, so a platform that reports both PC and WinStore
                // would match both DesktopPC and WinStore rows.
                if (Platform.IsPC() && _set == Set.DesktopPC)
                {
                    return true;
                }
                if (Platform.IsWinStore() && _set == Set.WinStore)
                {
                    return true;
                }
                if (Platform.IsMac() && !Platform.IsMacAppStore() && _set == Set.DesktopMac)
                {
                    return true;
                }
                if (Platform.IsMac() && Platform.IsMacAppStore() && _set == Set.DesktopMAS)
                {
                    return true;
                }
                if (Platform.IsLinux() && _set == Set.DesktopLinux)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// True for iPhone, iPad and DesktopMAS rows.
            /// </summary>
            public bool SetIsAppleAppStore()
            {
                if (SetIsIPhone() || SetIsIPad() || SetIsDesktopMAS())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public bool SetIsDesktopPC()
            {
                return _set == Set.DesktopPC;
            }
            public bool SetIsDesktopMac()
            {
                return _set == Set.DesktopMac;
            }
            public bool SetIsDesktopMAS()
            {
                return _set == Set.DesktopMAS;
            }
            public bool SetIsDesktopLinux()
            {
                return _set == Set.DesktopLinux;
            }
            public bool SetIsIPhone()
            {
                return _set == Set.iPhone;
            }
            public bool SetIsIPad()
            {
                return _set == Set.iPad;
            }
            public bool SetIsAndroid()
            {
                return _set == Set.Android;
            }
            public bool SetIsWinStore()
            {
                return _set == Set.WinStore;
            }
            public bool SetIsXbox()
            {
                return _set == Set.Xbox;
            }
            public bool SetIsMulti()
            {
                return _set == Set.Multi;
            }

            /// <summary>
            /// The desktop case is tried first, through SetIsDesktopForCurrentPlatform, and then
            /// each device type in turn. Multi and DesktopAllForFilenames rows never match any
            /// platform.
            /// </summary>
            public bool SetIsCurrentPlatform()
            {
                if (Platform.IsDesktop() && SetIsDesktopForCurrentPlatform())
                {
                    return true;
                }
                else if (Platform.IsIPhone() && SetIsIPhone())
                {
                    return true;
                }
                else if (Platform.IsIPad() && SetIsIPad())
                {
                    return true;
                }
                else if (Platform.IsAndroid() && SetIsAndroid())
                {
                    return true;
                }
                else if (Platform.IsWinStore() && SetIsWinStore())
                {
                    return true;
                }
                else if (Platform.IsXbox() && SetIsXbox())
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Matches a _vars row against the set of a _gameAdFilenames entry: either the sets are
            /// equal, or the entry uses DesktopAllForFilenames and the row is PC, Mac, MAS or
            /// Linux. For example, the DesktopMAS Balls row matches the Balls1.jpg and Balls2.jpg
            /// entry.
            /// </summary>
            public bool SetMatchesForFilename(Set set)
            {
                if (set == _set)
                {
                    return true;
                }
                if (set == Set.DesktopAllForFilenames)
                {
                    if (SetIsDesktopPCOrMac() || SetIsDesktopMAS() || SetIsDesktopLinux())
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// True only for PaidOnly; LiteAndPaid rows give false. GetAndroidStoreIdForCurrentAd
            /// uses this to pick the paid package for the running game.
            /// </summary>
            public bool IsPaidVersion()
            {
                if (_versions == Versions.PaidOnly)
                {
                    return true;
                }
                return false;
            }
            public bool IsPaidOrLiteAndPaidVersion()
            {
                if (_versions == Versions.PaidOnly)
                {
                    return true;
                }
                if (_versions == Versions.LiteAndPaid)
                {
                    return true;
                }
                return false;
            }
            /// <summary>
            /// For every row exactly one of this and IsPaidOrLiteAndPaidVersion is true, since the
            /// two split the four Versions values.
            /// </summary>
            public bool IsOneOnlyOrLiteOnlyVersion()
            {
                if (_versions == Versions.OneOnly)
                {
                    return true;
                }
                if (_versions == Versions.LiteOnly)
                {
                    return true;
                }
                return false;
            }

            public GameAds.GameId GetGameId()
            {
                return _gameId;
            }
            public Versions GetVersions()
            {
                return _versions;
            }
            public Set GetSet()
            {
                return _set;
            }
            /// <summary>
            /// One-line dump of a row for logging. It starts with the included flag as produced by
            /// ToYN.
            /// </summary>
            public override string ToString()
            {
                return _included.ToYN() + ": " + _gameId.ToString() + ", " + _versions.ToString() + ", " + _set.ToString() + ", " + _status.ToString();
            }
        }

        /// <summary>
        /// Title and up to three description lines for one game. Desc2 and Desc3 default to null
        /// when a game has fewer lines, so code reading them should expect null.
        /// </summary>
        public class GameAdTexts
        {
            public GameAds.GameId GameId;
            public string TitleCaps;
            public string TitleNorm;
            public string Desc1;
            public string Desc2;
            public string Desc3;

            public GameAdTexts(GameAds.GameId gameId, string titleCaps, string titleNorm, string desc1, string desc2 = null, string desc3 = null)
            {
                GameId = gameId;
                TitleCaps = titleCaps;
                TitleNorm = titleNorm;
                Desc1 = desc1;
                Desc2 = desc2;
                Desc3 = desc3;
            }
        }

        /// <summary>
        /// Picture files for one game on one set. Pic2 may be empty, and then
        /// GetCurrentAdsPictureFilename returns null for picture 1.
        /// </summary>
        public class GameAdFilenames
        {
            public GameAds.GameId GameId;
            public GameAds.Set Set;
            public string Pic1;
            public string Pic2;
            public bool IsGameSpecific;
            public bool HasLowResVersion;
            public float XRatio;
            public float YRatio; // width/height

            /// <summary>
            /// The three flags arrive as sbyte, and any value above 0 counts as true. ratioMobile
            /// switches from a square 1.0 by 1.0 ratio to 1.0 by 0.7, which the iPhone entries use.
            /// </summary>
            public GameAdFilenames(GameAds.GameId gameId, GameAds.Set set, string pic1, string pic2, sbyte isGameSpecific, sbyte hasLowResVersion, sbyte ratioMobile)
            {
                GameId = gameId;
                Set = set;
                Pic1 = pic1;
                Pic2 = pic2;
                IsGameSpecific = isGameSpecific > 0 ? true : false;
                HasLowResVersion = hasLowResVersion > 0 ? true : false;
                if (ratioMobile > 0)
                {
                    XRatio = 1.0f;
                    YRatio = 0.7f;
                }
                else
                {
                    XRatio = 1.0f;
                    YRatio = 1.0f;
                }
            }
        }

        /// <summary>
        /// Ad rows in navigation order. _curGameAd and any stored ad number index this array, so
        /// inserting a row shifts the number of every later ad. The row count must equal
        /// NUM_GAME_ADS.
        /// </summary>
        private GameAdVars[] _vars = new GameAdVars[] 
        {
            new GameAdVars(GameId.Asteroids, Versions.OneOnly, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.Asteroids, Versions.OneOnly, Set.DesktopMac, Status.NeedsUpdating),
            new GameAdVars(GameId.Reversi, Versions.OneOnly, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.Reversi, Versions.OneOnly, Set.DesktopMac, Status.Ok),
            new GameAdVars(GameId.Balls, Versions.LiteAndPaid, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.Balls, Versions.LiteAndPaid, Set.DesktopMac, Status.Ok),
            new GameAdVars(GameId.Balls, Versions.LiteAndPaid, Set.DesktopMAS, Status.Ok),
            new GameAdVars(GameId.Balls, Versions.LiteAndPaid, Set.iPhone, Status.InReview), // ipad only, but keep this for reference.
            new GameAdVars(GameId.Balls, Versions.LiteAndPaid, Set.iPad, Status.Ok),
            new GameAdVars(GameId.BallsSaga, Versions.LiteAndPaid, Set.DesktopPC, Status.NotReleased),
            new GameAdVars(GameId.BallsSaga, Versions.LiteAndPaid, Set.DesktopMac, Status.NotReleased),
            new GameAdVars(GameId.Bugs, Versions.OneOnly, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.Bugs, Versions.OneOnly, Set.DesktopMac, Status.Ok),
            new GameAdVars(GameId.Bugs, Versions.OneOnly, Set.DesktopMAS, Status.Ok),
            new GameAdVars(GameId.Bugs, Versions.OneOnly, Set.WinStore, Status.Ok),
            new GameAdVars(GameId.Bugs, Versions.OneOnly, Set.iPad, Status.Ok),
            new GameAdVars(GameId.Bugs, Versions.OneOnly, Set.Android, Status.Ok),
            new GameAdVars(GameId.Cheveree, Versions.LiteAndPaid, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.Cheveree, Versions.LiteAndPaid, Set.DesktopMac, Status.Ok),
            new GameAdVars(GameId.Cubes, Versions.OneOnly, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.Cubes, Versions.OneOnly, Set.DesktopMac, Status.Ok),
            new GameAdVars(GameId.Cribbage, Versions.LiteAndPaid, Set.DesktopPC, Status.Ok),    
            new GameAdVars(GameId.Cribbage, Versions.LiteAndPaid, Set.DesktopMac, Status.Ok),    
            new GameAdVars(GameId.Cribbage, Versions.LiteAndPaid, Set.DesktopMAS, Status.Ok),    
            new GameAdVars(GameId.Cribbage, Versions.PaidOnly, Set.iPhone, Status.Ok),            
            new GameAdVars(GameId.Cribbage, Versions.LiteAndPaid, Set.iPad, Status.Ok),           
            new GameAdVars(GameId.Cribbage, Versions.LiteAndPaid, Set.Android, Status.Ok),    
            new GameAdVars(GameId.Hearts, Versions.LiteAndPaid, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.Hearts, Versions.LiteAndPaid, Set.DesktopMac, Status.Ok),
            new GameAdVars(GameId.Hearts, Versions.LiteAndPaid, Set.DesktopMAS, Status.Ok),
            new GameAdVars(GameId.Hearts, Versions.LiteAndPaid, Set.iPhone, Status.InReview), // ipad-only, but keep this for reference.
            new GameAdVars(GameId.Hearts, Versions.LiteOnly, Set.iPad, Status.Ok),
            new GameAdVars(GameId.Hearts, Versions.PaidOnly, Set.Android, Status.Ok),
            new GameAdVars(GameId.Hearts, Versions.LiteAndPaid, Set.Multi, Status.Ok),
            new GameAdVars(GameId.Micropul, Versions.OneOnly, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.Micropul, Versions.OneOnly, Set.DesktopMac, Status.Ok),
            new GameAdVars(GameId.Solitaire, Versions.LiteAndPaid, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.Solitaire, Versions.LiteAndPaid, Set.DesktopMac, Status.Ok),
            new GameAdVars(GameId.Solitaire, Versions.LiteAndPaid, Set.DesktopMAS, Status.Ok),
            new GameAdVars(GameId.Solitaire, Versions.LiteAndPaid, Set.DesktopLinux, Status.Ok),
            new GameAdVars(GameId.Solitaire, Versions.LiteAndPaid, Set.iPhone, Status.Ok),
            new GameAdVars(GameId.Solitaire, Versions.LiteAndPaid, Set.iPad, Status.Ok),
            new GameAdVars(GameId.Solitaire, Versions.LiteAndPaid, Set.Android, Status.Ok),
            new GameAdVars(GameId.Solitaire, Versions.LiteAndPaid, Set.Multi, Status.Ok),
            new GameAdVars(GameId.TTPro, Versions.LiteAndPaid, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.TTPro, Versions.LiteAndPaid, Set.DesktopMac, Status.Ok),
            new GameAdVars(GameId.Vroom, Versions.OneOnly, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.Vroom, Versions.OneOnly, Set.DesktopMac, Status.Ok),
            new GameAdVars(GameId.Vroom, Versions.OneOnly, Set.DesktopMAS, Status.Ok),
            new GameAdVars(GameId.EBookReader, Versions.OneOnly, Set.DesktopPC, Status.NeedsUpdating),
            new GameAdVars(GameId.EBookReader, Versions.OneOnly, Set.DesktopMac, Status.NeedsUpdating),
            new GameAdVars(GameId.ChevereeDeluxe, Versions.PaidOnly, Set.DesktopPC, Status.Ok),
            new GameAdVars(GameId.ChevereeDeluxe, Versions.PaidOnly, Set.DesktopMac, Status.Ok),
        };

        /// <summary>
        /// Looked up by game id alone, one entry per game, so the same texts serve every set of
        /// that game.
        /// </summary>
        private GameAdTexts[] _gameAdTexts = new GameAdTexts[] 
        {
            new GameAdTexts(GameId.Asteroids, "3D ASTEROIDS DELUXE", "3D Asteroids Deluxe", 
                "The arcade classic Asteroids gets an extra dimension.",
                "Dodge rocks from all directions as you try to survive in the middle of",
                "a three dimensional asteroid field in this unique and challenging game."),
            new GameAdTexts(GameId.Reversi, "3D REVERSI DELUXE", "3D Reversi Deluxe", 
                "Reversi (also known as Othello) moves to the next level.",
                "Beautiful 3D graphics, a huge rage of computer opponents for all skill levels, ",
                "online network play, replays, league and ladder competitions, and lots more."),
            new GameAdTexts(GameId.Balls, "BALLS!", "Balls!", 
                "A highly addictive and fun ball matching game for all ages.",
                "Comes with three separate game modes - Arcade, Strategic and Puzzle."),
            new GameAdTexts(GameId.BallsSaga, "BALLS! SAGA", "Balls! Saga", 
                "A highly addictive and fun ball matching game for all ages.",
                "Comes with hundreds of different levels to enjoy."),
            new GameAdTexts(GameId.Bugs, "BUG DEFENDER", "Bug Defender", 
                "Protect your home from the onslaught of hordes of nasty bugs",
                "in this addictive turret defence game from TelriLia."),
            new GameAdTexts(GameId.Cheveree, "CHEVEREE", "Cheveree", 
                "Destroy rolling balls before they reach their destination in this frantic",
                "addictive tense action-Packed arcade game that is great fun for all ages.",
                "Comes with a tons of worlds and levels, thumping sound tracks, and much more..."),
            new GameAdTexts(GameId.Cubes, "CUBES", "Cubes",
                "This sleek version of the all time classic arcade game Tetris keeps",
                "all of the greatness of the original arcade hit and then adds some."),
            new GameAdTexts(GameId.Cribbage, "TELRILIA' CRIBBAGE", "TelriLia' Cribbage", 
                "A beautiful adaption of the 400 year old classic card game for two players.",
                "Comes with intelligent computer players and network games support."),
            new GameAdTexts(GameId.Hearts, "TELRILIA' HEARTS", "TelriLia' Hearts", 
                "Enjoy this renowned and popular card game with top quality graphics, ",
                "intelligent computer opponents, and local or online network play.",
                "Supports network games between computers, phones & tablets!"),
            new GameAdTexts(GameId.Micropul, "MICROPUL", "Micropul",
                "TelriLia' version of the great two-player",
                "table board game that requires strategy and",
                "skill, but at a level appealing to all."),
            new GameAdTexts(GameId.Solitaire, "SOLITAIRE 3D", "Solitaire 3D",
                "Play all your favourite solitaire games, including FreeCell, ",
                "Klondike and Spider and many many more.",
                "This popular title is renowned for its beauty and ease of play."),
            new GameAdTexts(GameId.TTPro, "TABLE TENNIS PRO", "Table Tennis Pro",
                "Experience gameplay like no other with Table Tennis Pro - TelriLia'",
                "multi award winning table tennis (ping pong) simulator.",
                "Lob, slam or smash with side, top and back spins all at your disposal."),
            new GameAdTexts(GameId.Vroom, "VROOM VROOM !!!", "Vroom Vroom !!!", 
                "A free, fast, and fun 2D car racing game for all ages."),
            new GameAdTexts(GameId.EBookReader, "TELRILIA' EBOOK READER", "TelriLia' eBook Reader", 
                "TelriLia eBook Reader is a free eBook and Pdf reader that utilizes",
                "the full power of your graphics card for ultimate quality viewing.",
                "Supports font and paper customization, automatic line wrapping and much more."),
            new GameAdTexts(GameId.ChevereeDeluxe, "CHEVEREE DELUXE", "Cheveree Deluxe", 
                "Enlarge your gaming experience with a whole host of",
                "new worlds and levels in the Deluxe Version of Cheveree."),
        };

        /// <summary>
        /// Looked up by game id plus SetMatchesForFilename, and the first match wins. The specific
        /// iPhone, iPad, Android and Multi entries never match desktop rows, so their order after
        /// the desktop entry does not matter.
        /// </summary>
        private GameAdFilenames[] _gameAdFilenames = new GameAdFilenames[] 
        {
            new GameAdFilenames(GameId.Asteroids, Set.DesktopAllForFilenames, "Asteroids1.jpg", "Asteroids2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Reversi, Set.DesktopAllForFilenames, "Reversi1.jpg", "Reversi2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Balls, Set.DesktopAllForFilenames, "Balls1.jpg", "Balls2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Balls, Set.iPad, "BallsIPad.png", "", 0, 0, 0),
            new GameAdFilenames(GameId.BallsSaga, Set.DesktopAllForFilenames, "", "", 0, 0, 0),
            new GameAdFilenames(GameId.Bugs, Set.DesktopAllForFilenames, "Bugs1.jpg", "Bugs2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Bugs, Set.iPad, "BugsIPad.png", "", 0, 0, 0),
            new GameAdFilenames(GameId.Bugs, Set.Android, "BugsAndroid1.png", "", 0, 0, 0),
            new GameAdFilenames(GameId.Cheveree, Set.DesktopAllForFilenames, "Cheveree1.jpg", "Cheveree2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Cubes, Set.DesktopAllForFilenames, "Cubes1.jpg", "Cubes2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Cribbage, Set.DesktopAllForFilenames, "Cribbage1.jpg", "Cribbage2.jpg", 0, 0, 0), 
            new GameAdFilenames(GameId.Cribbage, Set.iPhone, "CribbageIPhone1.png", "", 0, 0, 1),
            new GameAdFilenames(GameId.Cribbage, Set.iPad, "CribbageIPad.png", "", 0, 0, 0),
            new GameAdFilenames(GameId.Cribbage, Set.Android, "CribbageAndroid1.jpg", "CribbageAndroid2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Hearts, Set.DesktopAllForFilenames, "Hearts1.jpg", "Hearts2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Hearts, Set.iPhone, "HeartsIPhone1.png", "", 0, 0, 1),
            new GameAdFilenames(GameId.Hearts, Set.iPad, "HeartsIPad.png", "", 0, 0, 0),
            new GameAdFilenames(GameId.Hearts, Set.Android, "HeartsAndroid1.jpg", "HeartsAndroid2.jpg", 0, 0, 0), 
            new GameAdFilenames(GameId.Hearts, Set.Multi, "HeartsAll.jpg", "", 0, 0, 0), 
            new GameAdFilenames(GameId.Micropul, Set.DesktopAllForFilenames, "Micropul1.jpg", "Micropul2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Solitaire, Set.DesktopAllForFilenames, "Solitaire1.jpg", "Solitaire2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Solitaire, Set.iPhone, "SolitaireIPhone1.png", "", 0, 0, 1),
            new GameAdFilenames(GameId.Solitaire, Set.iPad, "SolitaireIPad.png", "", 0, 0, 0),
            new GameAdFilenames(GameId.Solitaire, Set.Android, "SolitaireAndroid1.jpg", "SolitaireAndroid2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Solitaire, Set.Multi, "SolitaireAll.jpg", "", 0, 0, 0),
            new GameAdFilenames(GameId.TTPro, Set.DesktopAllForFilenames, "TTPro1.jpg", "TTPro2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.Vroom, Set.DesktopAllForFilenames, "Vroom1.jpg", "Vroom2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.EBookReader, Set.DesktopAllForFilenames, "EBook1.jpg", "EBook2.jpg", 0, 0, 0),
            new GameAdFilenames(GameId.ChevereeDeluxe, Set.DesktopAllForFilenames, "ChevereeDel1.jpg", "ChevereeDel2.jpg", 1, 0, 0),
        };

        #endregion

        #region Initialization

        /// <summary>
        /// Only stores the arguments. Until SetupAdsToBeIncluded runs no row is included, so
        /// navigation goes all the way round and leaves _curGameAd where it was.
        /// </summary>
        public GameAds(Program program, GameId callerGameId, bool canUpgradeToFullVersion, FourCharId recommendScreenID)
        {
            _program = program;
            _callerGameId = callerGameId;
            _canUpgradeToFullVersion = canUpgradeToFullVersion;
            _recommendScreenID = recommendScreenID;
            // The default exits when going online; DoGoOnline turns this setting into the
            // AlwaysExceptMobile exit mode.
            _exitGoingOnlineIfWindowed = true;
        }

        /// <summary>
        /// Rebuilds the included flags in a fixed order of passes: other games for this platform,
        /// Windows Store precedence, the running game's other platforms, its paid rows, desktop
        /// de-duplication, Multi collapsing, and finally ChevereeDeluxe removal. Later passes undo
        /// earlier ones, so reordering them changes the result. _curGameAd is not moved, so call
        /// RefreshCurrentGameAd or SetCurGameAd afterwards to land on an included row.
        /// </summary>
        public void SetupAdsToBeIncluded()
        {
            #region Set Up Ads

            foreach (GameAdVars gad in _vars)
            {
                // Every row is cleared first, so repeated calls give the same result instead of
                // piling up flags.
                gad.Remove();

                // For other games, a row is included when its set is the store of this platform;
                // the running game's rows are left to the passes below. Include may run twice for
                // one row, for example on a platform that is both desktop and WinStore, which
                // changes nothing.
                if (Platform.IsDesktop() && gad.SetIsDesktopForCurrentPlatform() && !gad.MatchesCaller(_callerGameId))
                {
                    gad.Include();
                }
                if (Platform.IsIPhone() && gad.SetIsIPhone() && !gad.MatchesCaller(_callerGameId))
                {
                    gad.Include();
                }
                if (Platform.IsIPad() && gad.SetIsIPad() && !gad.MatchesCaller(_callerGameId))
                {
                    gad.Include();
                }
                if (Platform.IsAndroid() && gad.SetIsAndroid() && !gad.MatchesCaller(_callerGameId))
                {
                    gad.Include();
                }
                if (Platform.IsXbox() && gad.SetIsXbox() && !gad.MatchesCaller(_callerGameId))
                {
                    gad.Include();
                }
                if (Platform.IsWinStore() && gad.SetIsWinStore() && !gad.MatchesCaller(_callerGameId))
                {
                    gad.Include();
                }
            }

            // MatchesCaller compares game ids only, so for a game with an included Windows Store
            // row this clears every other row of that game, keeping the Windows Store row itself.
            foreach (GameAdVars matchVar in _vars)
            {
                if (matchVar.IsIncluded() && matchVar.SetIsWinStore())  // win store version takes precendence over all others
                {
                    foreach (GameAdVars removeVar in _vars)
                    {
                        if (removeVar.MatchesCaller(matchVar.GetGameId()) && removeVar != matchVar)
                        {
                            removeVar.Remove();
                        }
                    }
                }
            }

            // The running game's own rows are shown for stores other than the one in use. On
            // desktop its other desktop rows are skipped, so a PC build does not advertise its own
            // Mac version. Mobile builds include every other set of the game, desktop sets too.
            foreach (GameAdVars gad in _vars)
            {
                if (gad.MatchesCaller(_callerGameId) && !gad.SetIsCurrentPlatform())
                {
                    if (!Platform.IsDesktop() || !gad.SetIsDesktopAny())      // I think this works even if it's an xbox.
                    {
                        gad.Include();
                    }
                }
            }
            #endregion
            #region Paid Versions

            // When an upgrade is possible, the running game's row for this platform is added if it
            // covers a paid edition. For example, Cribbage on iPhone is PaidOnly, so an iPhone
            // Cribbage build shows its own iPhone ad, while a OneOnly row such as Vroom's is never
            // added here.
            if (_canUpgradeToFullVersion)
            {
                foreach (GameAdVars gad in _vars)
                {
                    if (gad.MatchesCaller(_callerGameId) && gad.SetIsCurrentPlatform() && gad.IsPaidOrLiteAndPaidVersion())
                    {
                        gad.Include();
                    }
                }
            }
            #endregion

            #region PC/Mac/MAS Ads Only Same Platform Only

            // For each included desktop row, keeps one desktop store per game and edition. On Mac
            // App Store or iOS builds the preference is MAS, then Mac, then PC; on other builds it
            // is PC, then Mac, then MAS. The found flags look at every table row of that game and
            // edition, included or not.
            foreach (GameAdVars gad in _vars)
            {
                if (gad.IsIncluded() &&
                    gad.SetIsDesktopAny())
                {
                    // Example: Hearts has LiteAndPaid rows for PC, Mac and MAS, so all three flags
                    // are true. The Hearts iPad row is LiteOnly and is never compared with them.
                    bool pcFound = _vars.Where(x => x.MatchesCaller(gad.GetGameId()) && x.SetIsDesktopPC() && x.GetVersions() == gad.GetVersions()).FirstOrDefault() != null;
                    bool macFound = _vars.Where(x => x.MatchesCaller(gad.GetGameId()) && x.SetIsDesktopMac() && x.GetVersions() == gad.GetVersions()).FirstOrDefault() != null;
                    bool masFound = _vars.Where(x => x.MatchesCaller(gad.GetGameId()) && x.SetIsDesktopMAS() && x.GetVersions() == gad.GetVersions()).FirstOrDefault() != null;

                    bool removePC = false;
                    bool removeMac = false;
                    bool removeMAS = false;

                    // if mac app store or ios, remove both pc and mac if mac os store entry was found
                    if (Platform.IsMacAppStore() || Platform.IsIOS())
                    {
                        // Example: on an iOS build running Solitaire, a Solitaire MAS row exists,
                        // so the PC and Mac Solitaire rows are dropped, the MAS row stays, and the
                        // Linux row is untouched.
                        if (masFound)
                        {
                            removePC = true;
                            removeMac = true;
                        }
                        else if (macFound)
                        {
                            removePC = true;
                        }
                    }
                    else if (pcFound)
                    {
                        removeMac = true;
                        removeMAS = true;
                    }
                    else if (macFound)
                    {
                        removeMAS = true;
                    }
                    // now remove
                    foreach (GameAdVars removeVar in _vars)
                    {
                        // Only other desktop rows of the same game and edition are touched, so the
                        // examined row never removes itself. DesktopLinux and WinStore rows are
                        // never removed here because no flag targets them.
                        if (removeVar.MatchesCaller(gad.GetGameId()) && 
                            removeVar.SetIsDesktopAny() && 
                            removeVar.GetSet() != gad.GetSet() &&
                            removeVar.GetVersions() == gad.GetVersions())
                        {
                            if (removePC && removeVar.SetIsDesktopPC())
                            {
                                removeVar.Remove();
                            }
                            if (removeMac && removeVar.SetIsDesktopMac())
                            {
                                removeVar.Remove();
                            }
                            if (removeMAS && removeVar.SetIsDesktopMAS())
                            {
                                removeVar.Remove();
                            }
                        }
                    }
                }
            }
            #endregion
            #region Multi Ads

            // An included Multi row removes every other row of the same game and edition, whatever
            // their set. No platform matches Multi and the paid pass needs a current-platform row,
            // so only the running game's pass above can include a Multi row; this pass therefore
            // collapses that game's cross-platform ads into one.
            foreach (GameAdVars gad in _vars)
            {
                if (gad.IsIncluded() && gad.SetIsMulti())
                {
                    foreach (GameAdVars removeVar in _vars)
                    {
                        // Example: Solitaire's LiteAndPaid Multi row removes its PC, Mac, MAS,
                        // Linux, iPhone, iPad and Android rows. A Hearts Multi row leaves the
                        // LiteOnly iPad row and the PaidOnly Android row alone.
                        if (removeVar.MatchesCaller(gad.GetGameId()) && removeVar.GetSet() != gad.GetSet() && removeVar.GetVersions() == gad.GetVersions())
                        {
                            removeVar.Remove();
                        }
                    }
                }
            }
            #endregion
            #region ChevereeDeluxeWhichIsForDD

            // Runs last, so no earlier pass can bring these rows back.
            foreach (GameAdVars gad in _vars.Where(x => x.GetGameId() == GameId.ChevereeDeluxe))
            {
                gad.Remove(); // never show - can only show in Deluxe version build
            }
            #endregion
        }

        #region Public Methods

        /// <summary>
        /// Counts included rows by index, so it only sees the first NUM_GAME_ADS rows of _vars.
        /// </summary>
        public int GetNumAdsIncluded()
        {
            int numIncluded = 0;
            for (int i = 0; i < NUM_GAME_ADS; i++)
            {
                if (_vars[i].IsIncluded())
                {
                    numIncluded++;
                }
            }
            return numIncluded;
        }

        /// <summary>
        /// Index of the first row for the running game on the current store, returned even when
        /// that row is not included. It logs and returns null when the caller is None or has no row
        /// for this platform, for example Vroom on an iPad.
        /// </summary>
        public int? GetGameAdNumberforRunningApp()
        {
            for (int i = 0; i < NUM_GAME_ADS; i++)
            {
                if (_vars[i].MatchesCaller(_callerGameId)  && _vars[i].SetIsCurrentPlatform())
                {
                    return i;
                }
            }
            Log.Error("Not found.");
            return null;
        }

        /// <summary>
        /// Checks the whole table and ignores included flags and status. For example, with a Balls
        /// row selected, asking for Set.iPhone returns true even though that Balls iPhone row is
        /// InReview.
        /// </summary>
        public bool DoesSetExistForCurrentAd(Set set)
        {
            GameAds.GameAdVars vars = GetCurrentGameAdVars();
            return _vars.Where(x => x.MatchesCaller(vars.GetGameId()) && x.GetSet() == set).FirstOrDefault() != null;
        }

        /// <summary>
        /// Rejects the whole call and keeps the earlier values when path is null, shorter than 5 or
        /// longer than 400 characters, or does not end in '/'. It also rejects fromProg outside 5
        /// to 63 characters. A user name is kept only if it has content and is under 80 characters;
        /// anything else clears it.
        /// </summary>
        public void SetInternetLinksPath(string path, string fromProg, string userName)
        {
            if (path == null || path.IsEmpty() || path.Length < 5 || path.Length > 400 || path[path.Length - 1] != '/')
            {
                Log.Error("Invalid path");
                return;
            }
            if (fromProg == null || fromProg.IsEmpty() || fromProg.Length < 5 || fromProg.Length > 63)
            {
                Log.Error("Invalid from prog");
                return;
            }
            // HomePageCB appends text directly to _webPath, so the required trailing '/' separates
            // the base from the page name.
            _webPath = path;
            _fromProg = fromProg;
            if (userName != null && userName.HasContent() && userName.Length < 80)
            {
                _userName = userName;
            }
            else
            {
                _userName = "";
            }
        }

        /// <summary>
        /// Only changes the exit mode that DoGoOnline uses on later calls.
        /// </summary>
        public void ExitGoingOnlineIfWindowed(bool exitGoingOnlineIfWindowed)
        {
            _exitGoingOnlineIfWindowed = exitGoingOnlineIfWindowed;
        }

        /// <summary>
        /// Matches on the selected row's game id alone. It logs and returns null when no texts
        /// entry exists for that game.
        /// </summary>
        public GameAdTexts GetCurrentGameAdTexts()
        {
            GameAdTexts retVal = _gameAdTexts.Where(x => x.GameId == GetCurrentGameId()).FirstOrDefault();
            if (retVal == null)
            {
                Log.Error("Could not get texts for: " + GetCurrentGameAdVars().GetGameId().ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Lowercased enum name of the selected game; for example, TTPro gives ttpro. TellAFriendCB
        /// passes it to the recommend screen as GameAdTextId.
        /// </summary>
        public string GetCurrentGameAdTextId()
        {
            return GetCurrentGameId().ToString().ToLower();
        }

        /// <summary>
        /// Same form as GetCurrentGameAdTextId, but for the running game's row on this platform, or
        /// null when GetGameAdNumberforRunningApp finds no such row.
        /// </summary>
        public string GetGameAdTextIdForRunningApp()
        {
            int? gameAdNumberforRunningApp = GetGameAdNumberforRunningApp();
            if (gameAdNumberforRunningApp == null)
            {
                return null;
            }
            return _vars[gameAdNumberforRunningApp.Value].GetGameId().ToString().ToLower();
        }

        /// <summary>
        /// Picks the first filename entry whose game matches the selected row and whose set passes
        /// SetMatchesForFilename. For example, the Hearts iPhone row gets HeartsIPhone1.png with a
        /// 1.0 by 0.7 ratio. It logs and returns null when no entry fits.
        /// </summary>
        public GameAdFilenames GetCurrentGameAdFilenames()
        {
            GameAdFilenames retVal = _gameAdFilenames.Where(x => GetCurrentGameAdVars().GetGameId() == x.GameId && GetCurrentGameAdVars().SetMatchesForFilename(x.Set)).FirstOrDefault();
            if (retVal == null)
            {
                Log.Error("Could not get filenames for: " + GetCurrentGameAdVars().GetGameId().ToString());
            }
            return retVal;
        }

        /// <summary>
        /// An out-of-range _curGameAd is logged and reset to 0, so this call can change state and
        /// can return a row that is not included.
        /// </summary>
        public GameAdVars GetCurrentGameAdVars()
        {
            if (_curGameAd < 0 || _curGameAd >= NUM_GAME_ADS)
            {
                Log.Error("Bad current ad num: " + _curGameAd.ToString() + ".");
                _curGameAd = 0;
            }
            return _vars[_curGameAd];
        }

        /// <summary>
        /// Same range repair as GetCurrentGameAdVars, returning only the game id.
        /// </summary>
        public GameId GetCurrentGameId()
        {
            if (_curGameAd < 0 || _curGameAd >= NUM_GAME_ADS)
            {
                Log.Error("Bad current ad num: " + _curGameAd.ToString() + ".");
                _curGameAd = 0;
            }
            return _vars[_curGameAd].GetGameId();
        }

        /// <summary>
        /// RefreshCurrentGameAd then moves the stored number to an included ad, so the final
        /// _curGameAd can differ from adNum.
        /// </summary>
        public void SetCurGameAd(int adNum)
        {
            _curGameAd = adNum;
            RefreshCurrentGameAd();
        }

        /// <summary>
        /// Stepping back and then forward leaves an included ad where it is and moves one that is
        /// not included to the next included ad. Example: if rows 3 and 7 are the only included
        /// rows, 7 stays 7 (back to 3, forward to 7), and 5 also becomes 7.
        /// </summary>
        public void RefreshCurrentGameAd()
        {
            if (_curGameAd < 0 || _curGameAd >= NUM_GAME_ADS)
            {
                Log.Error("Invalid ad num " + _curGameAd.ToString());
                _curGameAd = 0;
            }
            GoToPrevAdNum();
            GoToNextAdNum();
            // Keeps both external holders equal to the final index.
            if (_nVar != null) _nVar.Value = _curGameAd;
            if (_n16Var != null) _n16Var.Value = (short)_curGameAd;
        }

        /// <summary>
        /// Optional holders owned by the caller, written on every index change so that an outside
        /// variable reads the current ad number. Either one, both or neither may be set.
        /// </summary>
        IntHolder _nVar = null;
        ShortHolder _n16Var = null;

        /// <summary>
        /// Registers the holder and at once adopts its value as the current ad, moved to an
        /// included row. The holder is then written back with the result.
        /// </summary>
        public void SetGameAdIntVariable(IntHolder adNumVar)
        {
            _nVar = adNumVar;
            if (_nVar != null)
            {
                SetCurGameAd((short)_nVar.Value);
            }
        }

        public void SetGameAdInt16Variable(ShortHolder adNum16Var)
        {
            _n16Var = adNum16Var;
            if (_n16Var != null)
            {
                SetCurGameAd(_n16Var.Value);
            }
        }

        /// <summary>
        /// Always takes at least one step back, wrapping from 0 to NUM_GAME_ADS - 1, until it
        /// reaches an included row. The cycle counter caps the walk at NUM_GAME_ADS steps: with
        /// nothing included, 53 steps round 53 rows bring it back to where it started.
        /// </summary>
        public void GoToPrevAdNum()
        {
            int numCycles = 0;
            do
            {
                _curGameAd--;
                if (_curGameAd < 0) { _curGameAd = NUM_GAME_ADS - 1; }
                numCycles++;
            }
            while (!_vars[_curGameAd].IsIncluded() && numCycles < NUM_GAME_ADS);
            if (_nVar != null) _nVar.Value = _curGameAd;
            if (_n16Var != null) _n16Var.Value = (short)_curGameAd;
        }

        /// <summary>
        /// Forward version of GoToPrevAdNum: at least one step, wrapping from the last row to 0,
        /// and at most NUM_GAME_ADS steps. With a single included ad it goes all the way round and
        /// lands on that same ad.
        /// </summary>
        public void GoToNextAdNum()
        {
            int numCycles = 0;
            do
            {
                _curGameAd++;
                if (_curGameAd >= NUM_GAME_ADS) { _curGameAd = 0; }
                numCycles++;
            }
            while (!_vars[_curGameAd].IsIncluded() && numCycles < NUM_GAME_ADS);
            if (_nVar != null) _nVar.Value = _curGameAd;
            if (_n16Var != null) _n16Var.Value = (short)_curGameAd;
        }

        /// <summary>
        /// Moves forward from adNum when it is given, otherwise from the current index, and returns
        /// the new index; a non-null adNum is also updated in place. A negative start is clamped to
        /// -1 so the first step lands on row 0. Example: adNum 52 with row 0 included gives 0.
        /// </summary>
        public int GoToNextAdNum(ref int? adNum) // output is current on
        {
            int numCycles = 0;
            if (adNum != null)
            {
                _curGameAd = (int)adNum;
            }
            if (_curGameAd < 0)
            {
                _curGameAd = -1;
            }
            do
            {
                _curGameAd++;
                if (_curGameAd >= NUM_GAME_ADS) { _curGameAd = 0; }
                numCycles++;
            }
            while (!_vars[_curGameAd].IsIncluded() && numCycles < NUM_GAME_ADS);
            if (adNum != null)
            {
                adNum = _curGameAd;
            }
            if (_nVar != null) _nVar.Value = _curGameAd;
            if (_n16Var != null) _n16Var.Value = (short)_curGameAd;
            return _curGameAd;
        }

        /// <summary>
        /// Same walk as the int overload, with the result narrowed to short for callers that keep a
        /// 16-bit ad number.
        /// </summary>
        public short GoToNextAdNum(ref short? adNum) // output is current on
        {
            int numCycles = 0;
            if (adNum != null)
            {
                _curGameAd = (int)adNum;
            }
            if (_curGameAd < 0)
            {
                _curGameAd = -1;
            }
            do
            {
                _curGameAd++;
                if (_curGameAd >= NUM_GAME_ADS) { _curGameAd = 0; }
                numCycles++;
            }
            while (!_vars[_curGameAd].IsIncluded() && numCycles < NUM_GAME_ADS);
            if (adNum != null)
            {
                adNum = (short)_curGameAd;
            }
            if (_nVar != null) _nVar.Value = _curGameAd;
            if (_n16Var != null) _n16Var.Value = (short)_curGameAd;
            return (short)_curGameAd;
        }

        #region Graphics stuff.

        /// <summary>
        /// Loads the selected ad's first picture into _tex1 and, on builds that are not mobile, the
        /// second into _tex2. With onlyIfNeeded, a valid _tex1 is kept without reloading, even if
        /// the selection has changed since it was loaded. Only a missing program, a missing first
        /// filename or a failed first load return false.
        /// </summary>
        public bool CreateGraphics(bool onlyIfNeeded)
        {
            if (onlyIfNeeded && _tex1 != null && _tex1.IsOk())
            {
                return true;
            }
            if (_program == null)
            {
                Log.Error("No program");
                return false;
            }
            // Old textures are destroyed before loading, so after a failed load both getters
            // return null.
            DestroyGraphics();
            string fn = GetCurrentAdsPictureFilename(0);
            if (fn.IsEmpty())
            {
                Log.Error("No pic filename for pic " + _curGameAd.ToString() + ":" + 0.ToString());
                return false;
            }
            bool alphaBlending = false;
            Texture.AlphaType alphaT = Texture.AlphaType.AllFull;
            Texture.FileExt fext = Texture.GetFileExt(fn);
            // Only png and gif pictures are loaded with alpha taken from the file; jpg and other
            // formats load fully opaque.
            if (fext == Texture.FileExt.Png || fext == Texture.FileExt.Gif)
            {
                alphaBlending = true;
                alphaT = Texture.AlphaType.FromFileOrFull;
            }
            _tex1 = new Texture(_program);
            if (!_tex1.Load(fn, alphaBlending, alphaT))
            {
                _tex1 = null;
                return false;
            }
            GameAdVars gav = GetCurrentGameAdVars();
            if (gav != null)
            {
                gav.HasTransparency = alphaBlending;
            }
            // Mobile builds use only the first picture.
            if (!Platform.IsMobile())
            {
                string fn2 = GetCurrentAdsPictureFilename(1);
                if (fn2 == null)
                {
                    return true; // return true if we only have one pic.
                }
                // The second picture reuses the alpha settings chosen from the first file's
                // extension.
                _tex2 = new Texture(_program);
                if (!_tex2.Load(fn2, alphaBlending, alphaT))
                {
                    _tex2 = null;
                    return true; // return true even if graphic wasn't created.
                }
            }
            return true;
        }

        /// <summary>
        /// Null until CreateGraphics loads the picture, and null again after DestroyGraphics.
        /// </summary>
        public Texture GetAdTex1()
        {
            return _tex1;
        }

        public Texture GetAdTex2()
        {
            return _tex2;
        }

        /// <summary>
        /// Each texture is destroyed and then set to null, so a second call does nothing.
        /// </summary>
        public void DestroyGraphics()
        {
            if (_tex1 != null)
            {
                _tex1.Destroy();
                _tex1 = null;
            }
            if (_tex2 != null)
            {
                _tex2.Destroy();
                _tex2 = null;
            }
        }

        #endregion

        #region Link stuff.

        /// <summary>
        /// Returns an id only when the selected row itself is a DesktopMAS row. Other rows give
        /// null, which is logged unless showErrorIfNotFound is false.
        /// </summary>
        public string GetMacAppStoreIdStrForCurrentAd(bool showErrorIfNotFound = true)
        {
            if (!GetCurrentGameAdVars().SetIsDesktopMAS())
            {
                if (showErrorIfNotFound) Log.Error("Not a MAS ad.");
                return null;
            }
            return GetMacAppStoreIdStrForAd(GetCurrentGameId(), showErrorIfNotFound);
        }

        /// <summary>
        /// Needs an Android row, or a Multi row when allowMulti is set. For the running game's own
        /// row that is PaidOnly or Multi, Hearts and Solitaire get their paid packages; every other
        /// row goes to the general switch. Example: a LiteAndPaid Solitaire Android row in a build
        /// of another game gives FreeSolitaire3DAndroidStoreId.
        /// </summary>
        public string GetAndroidStoreIdForCurrentAd(bool showErrorsIfNotFound = true, bool allowMulti = false)
        {
            GameAdVars vars = GetCurrentGameAdVars();
            //
            if (!vars.SetIsAndroid())
            {
                if (!allowMulti || !vars.SetIsMulti())
                {
                    if (showErrorsIfNotFound) Log.Error("Not Android.");
                    return null;
                }
            }
            if(vars.MatchesCaller(_callerGameId))
            {
                if(vars.IsPaidVersion() || vars.SetIsMulti())
                {
                    switch (vars.GetGameId())
                    {
                        case GameId.Hearts:
                            return GameAds.HeartsFullAndroidStoreId;
                        case GameId.Solitaire:
                            return GameAds.Solitaire3D7AndroidStoreId;
                    }
                }
            }
            // Games without a case, such as Balls or Vroom, give null, which is logged when
            // showErrorsIfNotFound is true.
            switch (vars.GetGameId())
            {
                default:
                    if (showErrorsIfNotFound) Engine.Log.Error("No store id for: " + GetCurrentGameId().ToString());
                    return null;
                case GameId.Bugs:
                    return GameAds.BugDefenderAndroidStoreId;
                case GameId.Cribbage:
                    return GameAds.CribbageLiteAndroidStoreId;
                case GameId.Hearts:
                    return GameAds.HeartsFullAndroidStoreId;
                case GameId.Solitaire:
                    return GameAds.FreeSolitaire3DAndroidStoreId;
            }
        }

        /// <summary>
        /// Passes the package name from GetAndroidStoreIdForCurrentAd to the Android market page
        /// opener and returns the opener's result.
        /// </summary>
        public bool OpenAndroidAppOnAppStoreForCurrentAd(bool showErrorsIfNotFound = true, bool allowMulti = false)
        {
            string storeId = GetAndroidStoreIdForCurrentAd(showErrorsIfNotFound, allowMulti);
            if (storeId.IsEmpty()) return false;

            return Engine.Android.Utils.OpenMarketPageForApp(storeId);
        }

        /// <summary>
        /// Shows a hint to search the store instead of opening a link. The message names the iPad
        /// when the selected row is an iPad row and the iPhone otherwise. Nothing is shown when
        /// mwin is null, not on, or already showing a popup.
        /// </summary>
        public void ShowIOSAppStorePopupCB(MWin mwin)
        {
            if (mwin == null)
            {
                Log.Error("No mwinp");
                return;
            }
            if (!mwin.IsOn())
            {
                Log.Error("MWin is on");
                return;
            }
            if (mwin.PopupIsOn())
            {
                Log.Error("Popup is already on");
                return;
            }
            if (IsCurrentAdAnIPadApp())
            {
                mwin.PopupMessage("Search the App Store on your iPad for \"TelriLia\" (one word) to get this game.");
                return;
            }
            mwin.PopupMessage("Search the App Store on your iPhone for \"TelriLia\" (one word) to get this game.");
        }

        /// <summary>
        /// Checks that a program exists and passes url on to DoGoOnline.
        /// </summary>
        public void GoOnline(string url)
        {
            if (_program == null)
            {
                Log.Error("No program");
                return;
            }
            if (_program._window._windowed && !_exitGoingOnlineIfWindowed)
            {
                DoGoOnline(url);
            }
            else
            {
                DoGoOnline(url);
            }
        }

        /// <summary>
        /// Various.GoOnline gets the prompt mode Never. The exit mode is AlwaysExceptMobile when
        /// _exitGoingOnlineIfWindowed is set and IfDesktopFullscreenOnly otherwise.
        /// </summary>
        private void DoGoOnline(string url)
        {
            if (_program == null)
            {
                Log.Error("No program");
                return;
            }
            Various.GoOnlineExit exitTypeIfNotOnline = Various.GoOnlineExit.IfDesktopFullscreenOnly;
            if (_exitGoingOnlineIfWindowed)
            {
                exitTypeIfNotOnline = Various.GoOnlineExit.AlwaysExceptMobile;
            }
            Various.GoOnline(_program, null, null, url, Various.GoOnlinePrompt.Never, exitTypeIfNotOnline);
        }

        /// <summary>
        /// picNum 0 is the main picture and 1 the second. Returns a path under Content/IGA, or null
        /// when there is no filename row, picNum is out of range, or the name is empty; an empty
        /// name is logged only for picture 0.
        /// </summary>
        public string GetCurrentAdsPictureFilename(int picNum)
        {
            // Every lookup goes through the selected row, so the result is the picture for
            // whichever ad _curGameAd points at.
            GameAdFilenames gafnsCur = GetCurrentGameAdFilenames();
            if (gafnsCur == null)
            {
                return null;
            }
            string filename = null;
            if (picNum == 0)
            {
                filename = gafnsCur.Pic1;
            }
            else if (picNum == 1)
            {
                filename = gafnsCur.Pic2;
            }
            else
            {
                Log.ErrorBadParameters();
                return null;
            }
            if (filename == null || filename.IsEmpty())
            {
                if (picNum == 0) Log.Error("No filename for pic " + picNum.ToString() + ".");
                return null;    // may not exist, pic 2 case.
            }
            // now which file exists
            string path = "";
            if (path == null)
            {
                return null;
            }
            // The result is a relative path, for example Content/IGA/Cubes1.jpg for the first
            // Cubes picture.
            path = _picturePath;
            path += "/";
            path += filename;
            // techincally we could just swap pc pics for mobile anywhere and nothing else in code would change.
            if (Engine.Platform.IsPhone() && gafnsCur.HasLowResVersion)
            {
                int lowResIndex = -1;
                // Finds the last '.' so the low-res suffix goes before the extension. For example,
                // Content/IGA/Foo.jpg would become Content/IGA/Foo_LR plus ext.
                for (int i = path.Length - 1; i > 0; i--)
                {
                    if (path[i] == '.')
                    {
                        lowResIndex = i;
                        break;
                    }
                }
                // Needs a '.' after the first character and before the last one; without it the
                // path is returned unchanged.
                if (lowResIndex > 0 && lowResIndex < path.Length - 1)
                {
                    string ext = "";
                    if (ext != null)
                    {
                        path = path.Substring(0, lowResIndex);
                        path += "_LR";
                        path += ext;
                        ext = null;
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Builds the page address from _webPath, a platform letter (w for PC or Windows RT, m for
        /// Mac, l for Linux), an underscore, the lowercased game name and .html. Solitaire on a Mac
        /// gives _webPath plus m_solitaire.html. Other platforms log an internal error and open
        /// nothing.
        /// </summary>
        public void HomePageCB()
        {
            string url = _webPath;
            if (Platform.IsPCOrWindowsRT())
            {
                url += "w";
            }
            else if (Platform.IsMac())
            {
                url += "m";                
            }
            else if (Platform.IsLinux())
            {
                url += "l";                
            }
            else
            {
                Log.ErrorInternalError();
                return;
            }
            url += "_";
            string s = GetCurrentGameAdVars().GetGameId().ToString();
            url += s.ToLower();
            url += ".html";
            GoOnline(url);
        }

        /// <summary>
        /// Uses the in-app recommend screen when its id is set and mwin is on, passing the selected
        /// game's text id and its normal-case title. Otherwise it logs and falls back to a web form
        /// that takes fromProg, the game name and the user name as query values.
        /// </summary>
        public void TellAFriendCB(MWin mwin)
        {
            if (_recommendScreenID.IsSet() && mwin != null && mwin.IsOn())
            {
                BrasaRix.RecommendGUI.RecommendCC.StartupCBData data = new RecommendCC.StartupCBData();
                data.GameAdTextId = GetCurrentGameAdTextId();
                data.GameAdDisplayName = GetCurrentGameAdTexts().TitleNorm;
                data.RecommendingRunningProgram = false;
                mwin.GotoScreen(_recommendScreenID, data);
                return;
            }

            Log.Error("Should be using Recommend screen.");

            string s = GetCurrentGameAdVars().GetGameId().ToString();
            string url = "http://www.telrilia.com/cgi-bin/common/friend/ShowTellAFriend.cgi?from_prog=" + _fromProg + "&rec=" + s + "&user_name=" + _userName;
            GoOnline(url);
        }

        #endregion

        /// <summary>
        /// Maps the selected game to the updater's program name. ChevereeDeluxe and None have no
        /// case, so they log, set Unset and return false.
        /// </summary>
        public bool GetUpdaterVarsForCurrentAd(out Updater.ProgramName programName)
        {
            switch (GetCurrentGameAdVars().GetGameId())
            {
                case GameId.Reversi:
                    programName = Updater.ProgramName.Reversi;
                    return true;
                case GameId.Asteroids:
                    programName = Updater.ProgramName.Asteroids;
                    return true;
                case GameId.Balls:
                    programName = Updater.ProgramName.Balls;
                    return true;
                case GameId.BallsSaga:
                    programName = Updater.ProgramName.BallsSaga;
                    return true;
                case GameId.Bugs:
                    programName = Updater.ProgramName.Bugs;
                    return true;
                case GameId.Cheveree:
                    programName = Updater.ProgramName.Cheveree;
                    return true;
                case GameId.Cubes:
                    programName = Updater.ProgramName.Cubes;
                    return true;
                case GameId.Cribbage:
                    programName = Updater.ProgramName.Cribbage;
                    return true;
                case GameId.Hearts:
                    programName = Updater.ProgramName.Hearts;
                    return true;
                case GameId.Micropul:
                    programName = Updater.ProgramName.Micropul;
                    return true;
                case GameId.Solitaire:
                    programName = Updater.ProgramName.Solitaire;
                    return true;
                case GameId.TTPro:
                    programName = Updater.ProgramName.TTPro;
                    return true;
                case GameId.Vroom:
                    programName = Updater.ProgramName.Vroom;
                    return true;
                case GameId.EBookReader:
                    programName = Updater.ProgramName.EbookReader;
                    return true;
            }
            Log.ErrorBadParameters();
            programName = Updater.ProgramName.Unset;
            return false;
        }

        /// <summary>
        /// Ids exist for Balls, Bugs, Cribbage, Hearts, Solitaire and Vroom, using the full-version
        /// constants where both exist. Every other game breaks out of the switch to a null result,
        /// which is logged when asked.
        /// </summary>
        public string GetMacAppStoreIdStrForAd(GameId gameId, bool showErrorIfNotFound)
        {
            switch (gameId)
            {
                case GameId.Balls:
                    return GameAds.BallsFullMacStoreId;
                case GameId.BallsSaga: // not released on mac
                    break;
                case GameId.Bugs:
                    return GameAds.BugDefenederMacStoreId;
                case GameId.Cheveree:
                    break;
                case GameId.Cribbage:
                    return GameAds.CribbageFullMacStoreId;
                case GameId.Cubes:
                    break;
                case GameId.Hearts:
                    return GameAds.HeartsFullMacStoreId;
                case GameId.Micropul:
                    break;
                case GameId.Solitaire:
                    return GameAds.Solitaire3DMacStoreId;
                case GameId.TTPro:
                    break;
                case GameId.Vroom:
                    return GameAds.VroomMacStoreId;
                case GameId.Reversi:
                    break;
                case GameId.EBookReader:
                    break;
                case GameId.Asteroids:
                    break;
            }
            if (showErrorIfNotFound) Engine.Log.Error("No id for " + gameId.ToString() + ".");
            return null;
        }

        /// <summary>
        /// Asks whether the selected game has a Mac App Store id at all, whatever the selected
        /// row's set; a Hearts iPad row therefore also gives true.
        /// </summary>
        public bool IsCurrentAdAMacAppStoreApp()
        {
            if (GetMacAppStoreIdStrForAd(GetCurrentGameId(), false) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for iPhone or iPad rows only; DesktopMAS rows do not count here.
        /// </summary>
        public bool IsCurrentAdAnIOSApp()
        {
            if (IsCurrentAdAnIPhoneApp())
            {
                return true;
            }
            else if (IsCurrentAdAnIPadApp())
            {
                return true;
            }
            return false;
        }

        public bool IsCurrentAdAnIPhoneApp()
        {
            return GetCurrentGameAdVars().SetIsIPhone();
        }

        public bool IsCurrentAdAnIPadApp()
        {
            return GetCurrentGameAdVars().SetIsIPad();
        }

        public bool IsCurrentAdAnAndroidApp()
        {
            return GetCurrentGameAdVars().SetIsAndroid();
        }

        public bool IsCurrentAdAnXboxApp()
        {
            return GetCurrentGameAdVars().SetIsXbox();
        }

        public bool IsCurrentAdAnAllInOneAd()
        {
            return GetCurrentGameAdVars().SetIsMulti();
        }
        #endregion

        #endregion
    }
}
