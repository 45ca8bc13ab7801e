/*
 * Defines light settings: which lighting system to use, a colour preset and the colour it resolves
 * to, plus ambient, intensity, position and height values. Options fills itself with defaults on
 * construction, and SetDefaultIfNotOk resets everything when the stored values look unusable.
 * SetColourForSet turns a preset into an RGB colour; for Custom it leaves the caller's colour
 * unchanged.
 */
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Reflection;

namespace BrasaRix.Modules
{
    public static class Lights
    {
        /// <summary>
        /// Lighting model choice; MAX equals the count of real systems, 2.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public enum System
        {
            Directional = 0,
            Point = 1,
            MAX
        }

        /// <summary>
        /// Mutable settings holder; every numeric value is a float that SetDefault sets.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = false)]
        public class Options
        {
            [Obfuscation(Exclude = true)] public System System;
            [Obfuscation(Exclude = true)] public ColourSet ColourSet;
            [Obfuscation(Exclude = true)] public ColourRGB MainColour;

            [Obfuscation(Exclude = true)] public float DirectionalAmbientLevel; 
            [Obfuscation(Exclude = true)] public float PointAmbientLevel;         
            [Obfuscation(Exclude = true)] public float PointIntensity;            
            [Obfuscation(Exclude = true)] public float PointYPos;                 
            [Obfuscation(Exclude = true)] public float PointHeight;              

            /// <summary>
            /// A new instance is always fully populated, with MainColour already derived from the
            /// default preset.
            /// </summary>
            public Options()
            {
                SetDefault();
            }

            /// <summary>
            /// ColourSet is assigned before SetColourForSet runs, and that call writes the matching
            /// colour straight into the MainColour field through ref.
            /// </summary>
            public void SetDefault()
            {
                this.System = System.Point;
                this.ColourSet = ColourSet.Yellow;
                DirectionalAmbientLevel = 0.2f;
                PointAmbientLevel = 0.6f;
                PointIntensity = 1.2f;
                PointYPos = 0;
                PointHeight = 30;
                SetColourForSet(ColourSet, ref MainColour);
            }
            /// <summary>
            /// Resets every field, not just the bad one, when the colour is black or the intensity
            /// is below 0.1; otherwise nothing changes.
            /// </summary>
            public void SetDefaultIfNotOk()
            {
                if (MainColour.Is(Colour.Black) || PointIntensity < 0.1f)
                {
                    Log.Error("Light options are not ok.");
                    SetDefault();
                    return;
                }
            }
            /// <summary>
            /// Compact one-line summary using short labels for each field.
            /// </summary>
            public override string ToString()
            {
                return
                    "Sys: " + this.System.ToString() +
                    ", Col: " + this.ColourSet.ToString() +
                    ", DA: " + DirectionalAmbientLevel.ToString() +
                    ", PA: " + PointAmbientLevel.ToString() +
                    ", PI: " + PointIntensity.ToString() +
                    ", PY: " + PointYPos.ToString() +
                    ", PH: " + PointHeight.ToString();
            }
        }
        /// <summary>
        /// Colour presets; MAX equals the count of real presets, 5.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public enum ColourSet
        {
            White = 0,
            Yellow = 1,
            Blue = 2,
            Red = 3,
            Custom = 4,
            MAX
        }
        /// <summary>
        /// Writes the preset's colour into the ref argument. Yellow is a warm tint scaled by
        /// Multiply(0.95f), Blue and Red are light tints, and White is Colour.White.
        /// </summary>
        public static void SetColourForSet(ColourSet setting, ref ColourRGB colour)
        {
            switch (setting)
            {
                case ColourSet.White:
                    {
                        colour = Colour.White;
                    }
                    break;
                case ColourSet.Yellow:
                    {
                        colour = new ColourRGB(1, 0.996f, 0.910f).Multiply(0.95f);
                    }
                    break;
                case ColourSet.Blue:
                    {
                        colour = new ColourRGB(0.85f, 0.89f, 1);
                    }
                    break;
                case ColourSet.Red:
                    {
                        colour = new ColourRGB(1, 0.92f, 0.90f);
                    }
                    break;
                // Custom keeps whatever colour the caller already holds, so a user-chosen colour
                // survives.
                case ColourSet.Custom:
                    break;
                // Unknown values, MAX included, only log an error and leave the colour as it was.
                default:
                    {
                        Log.Error("Unexpected setting " + setting.ToString());
                    }
                    break;
            }
        }
    }
}
