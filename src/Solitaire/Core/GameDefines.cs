namespace Solitaire.Core
{
    public static class GameDefines
    {
        /// <summary>Misc.FoundationEffects, in the order of the options list.</summary>
        public enum FoundationEffectOptions
        {
            Off,
            SoundsOnly,
            EffectsOnly,
            EffectsAndSoundsTogether
        }

        /// <summary>A card picked up is drawn this much larger; foundation effects use the same size.</summary>
        public const double PICKUP_CARD_SCALE_UP_TOP_MULTIPLIER = 1.1;
    }
}
