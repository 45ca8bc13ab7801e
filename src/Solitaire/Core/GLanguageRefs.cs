/*
 * Holds language token keys as constants whose values equal their own names, so callers pass a
 * checked identifier instead of a bare string. Only the string value reaches callers, so renaming
 * a constant changes nothing at run time, while editing its value changes the token that is
 * passed.
 */
namespace Solitaire.Core
{
    /// <summary>Language tokens named in code.</summary>
    public static class GLanguageRefs
    {
        /// <summary>
        /// Awards come as Title and Desc pairs, one pair per award, six awards in all.
        /// </summary>
        public const string Awards_PlayerTitle = "Awards_PlayerTitle";
        public const string Awards_PlayerDesc = "Awards_PlayerDesc";
        public const string Awards_WinnerTitle = "Awards_WinnerTitle";
        public const string Awards_WinnerDesc = "Awards_WinnerDesc";
        public const string Awards_ContenderTitle = "Awards_ContenderTitle";
        public const string Awards_ContenderDesc = "Awards_ContenderDesc";
        public const string Awards_RevealerTitle = "Awards_RevealerTitle";
        public const string Awards_RevealerDesc = "Awards_RevealerDesc";
        public const string Awards_MysticalTitle = "Awards_MysticalTitle";
        public const string Awards_MysticalDesc = "Awards_MysticalDesc";
        public const string Awards_ShareTitle = "Awards_ShareTitle";
        public const string Awards_ShareDesc = "Awards_ShareDesc";
        public const string Common_ButtonMenuCaps = "Common_ButtonMenuCaps";
        public const string Tutorial_ButtonTitleShortCaps = "Tutorial_ButtonTitleShortCaps";
    }
}
