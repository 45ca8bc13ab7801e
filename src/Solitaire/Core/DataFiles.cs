/*
 * Gathers the names and paths of the solitaire game's assets in one place: text tables, textures,
 * sounds, tutorial and sample videos, and layout data files. Most entries are compile-time
 * constants. The video and layout folder paths are built when the type initialises, by prefixing
 * Engine.Platform.AssetsFolderName. The class has no methods and no changing state, so callers
 * only read these values.
 */
using Engine;

namespace Solitaire.Core
{
    //Static class for holding the data files.
    public static class DataFiles
    {
        //Text Paths:
        public const string COMMON_TEXTS_PATH = "CommonTexts";
        /// <summary>
        /// The three text entries are bare names with no folder or extension, unlike the texture
        /// and sound entries below.
        /// </summary>
        public const string CARDS_TEXTS_PATH = "CardsTexts";
        public const string APP_TEXTS_PATH = "Texts";

        //Tex Paths:
        public const string FALLBACK_CARD_BACK_TEX = "Back Blue.jpg";
        /// <summary>
        /// This and the fallback card back above are bare file names, while every later texture
        /// entry carries a path that starts at a Content folder.
        /// </summary>
        public const string CARD_SHADOW_TEX = "CardShadow.tga";
        public const string NORMAL_EFFECT_TEX = "Content/Solitaire/Misc/NormalEffect.xnb";
        public const string MISC_NEW_EPIC = "Content/Common/Misc/New.ttx";
        public const string MISC_MISC_PIC = "Content/Common/Misc/Misc.png";
        public const string MISC_ME_MISC_PIC = "Content/Common/Misc/ME_Misc.png";
        public const string WIN_PIC = "Content/Solitaire/Misc/Win.jpg";
        public const string SCORE_BG_PIC = "Content/Solitaire/Misc/ScoreBg.jpg";
        public const string MAIN_SOL_TEXT_PIC = "Content/Solitaire/MainSolText.png";
        public const string TUTORIALS_TEX = "Content/Solitaire/Misc/Tutorials.png";
        public const string MENU_BAR_N_TEX = "Content/Solitaire/Menus/MenuBar2_N.jpg";
        public const string MENU_BAR_T1_TEX = "Content/Solitaire/Menus/MenuBar2_T1.jpg";
        public const string MENU_BAR_T2_TEX = "Content/Solitaire/Menus/MenuBar2_T2.jpg";
        public const string MENU_HIGHLIGHT_TEX = "Content/Solitaire/Menus/Highlight.png";
        public const string MENU_HIGHLIGHT_HD_TEX = "Content/Solitaire/Menus/Highlight_HD.png";

        //Sound Paths:
        public const string SOUND_GAME_OVER_MUSIC = "Solitaire/Sounds/GameOverRed.ogg";
        /// <summary>
        /// Sound paths omit the Content prefix used by the textures and start at a Solitaire or
        /// Cards folder instead.
        /// </summary>
        public const string SOUND_CHAL_WINNING = "Solitaire/Sounds/ChalWinning.wav";
        public const string SOUND_CHAL_LOSING = "Solitaire/Sounds/ChalLosing.wav";

        /// <summary>
        /// Each card action (deal, drop, pick-up, turn) has five numbered variants. The deal files
        /// are zero-padded (Deal01) while the others are not (CardDrop1), so a name built from an
        /// index must follow its own group's pattern.
        /// </summary>
        public const string SOUND_CARD_DEAL1 = "Cards/Sounds/Deal01.wav";
        public const string SOUND_CARD_DEAL2 = "Cards/Sounds/Deal02.wav";
        public const string SOUND_CARD_DEAL3 = "Cards/Sounds/Deal03.wav";
        public const string SOUND_CARD_DEAL4 = "Cards/Sounds/Deal04.wav";
        public const string SOUND_CARD_DEAL5 = "Cards/Sounds/Deal05.wav";

        public const string SOUND_CARD_DROP1 = "Cards/Sounds/CardDrop1.wav";
        public const string SOUND_CARD_DROP2 = "Cards/Sounds/CardDrop2.wav";
        public const string SOUND_CARD_DROP3 = "Cards/Sounds/CardDrop3.wav";
        public const string SOUND_CARD_DROP4 = "Cards/Sounds/CardDrop4.wav";
        public const string SOUND_CARD_DROP5 = "Cards/Sounds/CardDrop5.wav";

        public const string SOUND_CARD_PICKUP1 = "Cards/Sounds/CardPickup1.wav";
        public const string SOUND_CARD_PICKUP2 = "Cards/Sounds/CardPickup2.wav";
        public const string SOUND_CARD_PICKUP3 = "Cards/Sounds/CardPickup3.wav";
        public const string SOUND_CARD_PICKUP4 = "Cards/Sounds/CardPickup4.wav";
        public const string SOUND_CARD_PICKUP5 = "Cards/Sounds/CardPickup5.wav";

        public const string SOUND_CARD_TURN1 = "Cards/Sounds/CardTurn1.wav";
        public const string SOUND_CARD_TURN2 = "Cards/Sounds/CardTurn2.wav";
        public const string SOUND_CARD_TURN3 = "Cards/Sounds/CardTurn3.wav";
        public const string SOUND_CARD_TURN4 = "Cards/Sounds/CardTurn4.wav";
        public const string SOUND_CARD_TURN5 = "Cards/Sounds/CardTurn5.wav";

        public const string SOUND_CARD_FOUNDATION = "Cards/Sounds/Foundation.wav";

        //Video Paths:
        public static readonly string TUTORIAL_VIDEOS_PATH = Engine.Platform.AssetsFolderName + "/Solitaire/Videos/Tutorials";
        /// <summary>
        /// Like the tutorial path above, these must be static readonly rather than const, because
        /// AssetsFolderName is only read at runtime and a const needs a value known at compile
        /// time.
        /// </summary>
        public static readonly string SAMPLE_VIDEOS_PATH = Engine.Platform.AssetsFolderName + "/Solitaire/Videos/Samples";
        /// <summary>
        /// The mobile samples folder sits inside the normal samples folder rather than beside it.
        /// </summary>
        public static readonly string SAMPLE_VIDEOS_PATH_MOBILE = Engine.Platform.AssetsFolderName + "/Solitaire/Videos/Samples/Mobile";

        //Layout Paths:
        public static readonly string LAYOUTS_PATH = Engine.Platform.AssetsFolderName + "/Solitaire/Layouts";
        /// <summary>
        /// Layout entries hold only a file name with no folder, unlike LAYOUTS_PATH, and are static
        /// readonly even though their values are plain literals.
        /// </summary>
        public static readonly string LAYOUT_FILE_NORMAL = "LayoutsNormal.dat";
        public static readonly string LAYOUT_FILE_MOBILE_PORTRAIT = "LayoutsMobilePortrait.dat";
        public static readonly string LAYOUT_FILE_MOBILE_LANDSCAPE = "LayoutsMobileLandscape.dat";
        public static readonly string LAYOUT_FILE_IPAD_PORTRAIT = "LayoutsIPadPortraitExtra.dat";
        public static readonly string LAYOUT_FILE_IPAD_LANDSCAPE = "LayoutsIPadLandscapeExtra.dat";
    }
}
