namespace Engine
{
    /// <summary>
    /// Bools as one-byte values and as short log text.
    /// </summary>
    public static class BoolExtensions
    {
        public static sbyte ToSByte(this bool b) { return (sbyte)(b ? 1 : 0); }

        public static bool ToBool(this sbyte b) { return b != 0; }

        public static string ToYN(this bool b) { return b ? "Y" : "N"; }

        public static string ToYesNo(this bool b) { return b ? "Yes" : "No"; }

        public static string ToDownUp(this bool b) { return b ? "Down" : "Up"; }
    }
}
