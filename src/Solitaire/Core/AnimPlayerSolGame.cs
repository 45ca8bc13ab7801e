namespace Solitaire.Core
{
    /// <summary>Versions of the .rec files the player reads.</summary>
    public static class AnimPlayerSolGame
    {
        public const float FILE_VERSION_5_FIXEDPOS_ANIM_REC = 5.0f;
        public const float FILE_VERSION_7_MOBILE_ANIMREC = 7.0f;
    }
}
