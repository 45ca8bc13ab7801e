namespace Engine.GUI
{
    internal static class MonoGameGlobal
    {
        /// <summary>
        /// Shown for an entry that has no text; it has no content, so searches skip it.
        /// </summary>
        public const string SHOW_NO_TEXT_STRING = "";
    }
}
