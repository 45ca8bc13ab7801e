namespace Solitaire.GUI
{
    /// <summary>
    /// Values of the mobile display options that the user options keep as sbytes, in the order of
    /// the choices on the display options screen.
    /// </summary>
    public static class GuiVarsPrefs
    {
        /// <summary>Misc.MenuPosMobile.</summary>
        public enum EMobMenuPosType { Top, Bottom }

        /// <summary>Misc.HideTypeMobile: hidden bars slide away or fade out.</summary>
        public enum EMobHideBarsType { Slide, Fade }
    }
}
