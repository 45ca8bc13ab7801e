/*
 * Loads per-game layout numbers from text files and serves them to game code.
 * GameLayoutsLoadFromFile clears all state and picks a file by the current layout. It reads the
 * matching line for the standard layout plus lines for numbered variations, then on tablets lays a
 * second file over the first. GGLX, GGLY and their card-size forms read the results back, logging
 * an error and returning 0 for anything not loaded.
 */
using System.Collections.Generic;
using System.Globalization;
using Engine;

namespace Solitaire.Core
{
    public partial class GenClass
    {
        // X and Y variables of the variations other than GV_STANDARD, by variation number
        private readonly Dictionary<int, float[]> _gglVariationXVars = new Dictionary<int, float[]>();
        private readonly Dictionary<int, float[]> _gglVariationYVars = new Dictionary<int, float[]>();

        /// <summary>
        /// Runs at the start of every load so nothing from the previous game's layout survives; the
        /// scale falls back to 1.
        /// </summary>
        public void GameLayoutsInitVars()
        {
            gglCardScale = 1;
            gglCardScaleSet = false;
            gglNumXVars = 0;
            gglNumYVars = 0;
            gglNumIpadXVars = 0;
            gglNumIpadYVars = 0;
            for (int i = 0; i < GGL_MAX_XVARS; i++)
            {
                gglXVars[i] = 0;
                gglHasIpadXVar[i] = false;
            }
            for (int i = 0; i < GGL_MAX_YVARS; i++)
            {
                gglYVars[i] = 0;
                gglHasIpadYVar[i] = false;
            }
            _gglVariationXVars.Clear();
            _gglVariationYVars.Clear();
        }

        /// <summary>
        /// Loads the card scale and the X and Y layout variables of a game for the current layout.
        /// Each line of a layout file is "CODE scale | x0 x1 .. | y0 y1 ..", or "CODE.n ..." for
        /// variation n. Tablets then take the values of the matching iPad extra file, where "-"
        /// keeps the value already loaded.
        /// </summary>
        public void GameLayoutsLoadFromFile(GameCode gameCode)
        {
            GameLayoutsInitVars();

            string file = DataFiles.LAYOUT_FILE_NORMAL;
            string extraFile = null;
            // Desktop reads only the normal file. Mobile picks the portrait or landscape file, and
            // only tablets add the overlay file.
            if (IsMobileLayout())
            {
                file = IsPortraitLayout() ? DataFiles.LAYOUT_FILE_MOBILE_PORTRAIT : DataFiles.LAYOUT_FILE_MOBILE_LANDSCAPE;
                if (IsTabletLayout())
                {
                    extraFile = IsPortraitLayout() ? DataFiles.LAYOUT_FILE_IPAD_PORTRAIT : DataFiles.LAYOUT_FILE_IPAD_LANDSCAPE;
                }
            }

            // Only a missing standard line for this code counts as failure, so a code with
            // variation lines alone still logs this error.
            if (!GameLayoutsReadFile(file, gameCode, false))
            {
                Log.Error("No layout for " + gameCode + " in " + file);
            }
            if (extraFile != null)
            {
                // The overlay's result is ignored, so a tablet with no entry for the code keeps
                // the mobile values.
                GameLayoutsReadFile(extraFile, gameCode, true);
            }
        }

        private bool GameLayoutsReadFile(string file, GameCode gameCode, bool extra)
        {
            string[] lines = Engine.File.ReadAllLines(DataFiles.LAYOUTS_PATH + "/" + file);
            if (lines == null)
            {
                return false;
            }

            bool found = false;
            foreach (string line in lines)
            {
                string[] parts = line.Split('|');
                // A null separator splits on any whitespace and empty entries are dropped, so
                // spacing in the file does not matter.
                string[] head = parts[0].Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
                // A head needs both a code and a scale token; shorter heads, including blank
                // lines, are skipped.
                string[] code = head.Length < 2 ? null : head[0].Split('.');
                if (code == null || code[0] != gameCode.ToString())
                {
                    continue;
                }

                // "KLON.2 ..." gives variation 2. A non-number after the dot makes int.Parse
                // throw.
                int variation = code.Length > 1 ? int.Parse(code[1], CultureInfo.InvariantCulture) : GV_STANDARD;
                if (variation != GV_STANDARD)
                {
                    // Variation arrays are created once per load and start zeroed, so any value a
                    // variation line leaves out reads as 0. An overlay line for the same variation
                    // writes into these arrays.
                    if (!_gglVariationXVars.ContainsKey(variation))
                    {
                        _gglVariationXVars[variation] = new float[GGL_MAX_XVARS];
                        _gglVariationYVars[variation] = new float[GGL_MAX_YVARS];
                    }
                    // A fresh flag array is passed in and then dropped, so variations keep no
                    // record of which values came from the overlay.
                    GameLayoutsReadVars(parts.Length > 1 ? parts[1] : "", _gglVariationXVars[variation], new bool[GGL_MAX_XVARS], extra);
                    GameLayoutsReadVars(parts.Length > 2 ? parts[2] : "", _gglVariationYVars[variation], new bool[GGL_MAX_YVARS], extra);
                    continue;
                }

                // found becomes true only on a standard line. When several standard lines share
                // the code, later lines overwrite earlier values.
                found = true;
                // "-" as the scale keeps the one already loaded, which lets an overlay line change
                // only the X or Y values.
                if (head[1] != "-")
                {
                    gglCardScale = float.Parse(head[1], CultureInfo.InvariantCulture);
                    gglCardScaleSet = true;
                }
                if (parts.Length > 1)
                {
                    int num = GameLayoutsReadVars(parts[1], gglXVars, gglHasIpadXVar, extra);
                    // Standard and overlay counts are kept separately, and readers use whichever
                    // is larger.
                    if (extra) gglNumIpadXVars = num; else gglNumXVars = num;
                }
                if (parts.Length > 2)
                {
                    int num = GameLayoutsReadVars(parts[2], gglYVars, gglHasIpadYVar, extra);
                    if (extra) gglNumIpadYVars = num; else gglNumYVars = num;
                }
            }

            return found;
        }

        /// <summary>
        /// Example: "1 - 2.5" read over {4,5,6} gives {1,5,2.5} and returns 3. Only slots 0 and 2
        /// get their flag set to extra, and values past the array size are ignored.
        /// </summary>
        private static int GameLayoutsReadVars(string text, float[] vars, bool[] hasIpadVar, bool extra)
        {
            string[] values = text.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
            int num = System.Math.Min(values.Length, vars.Length);
            for (int i = 0; i < num; i++)
            {
                if (values[i] != "-")
                {
                    vars[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
                    hasIpadVar[i] = extra;
                }
            }
            return num;
        }

        public float GGLSX()
        {
            return gglCardScaleSet ? gglCardScale : 1;
        }

        public float GGLSY()
        {
            return GGLSX();
        }

        public float GGLX(int num, int variation = GV_STANDARD)
        {
            // With an overlay row of two X values over a standard row of three, the count stays at
            // 3, so index 2 keeps its standard value.
            return GameLayoutsGetVar(num, variation, gglXVars, System.Math.Max(gglNumXVars, gglNumIpadXVars), _gglVariationXVars, "X");
        }

        public float GGLY(int num, int variation = GV_STANDARD)
        {
            return GameLayoutsGetVar(num, variation, gglYVars, System.Math.Max(gglNumYVars, gglNumIpadYVars), _gglVariationYVars, "Y");
        }

        private static float GameLayoutsGetVar(int num, int variation, float[] vars, int numVars, Dictionary<int, float[]> variations, string axis)
        {
            if (variation != GV_STANDARD)
            {
                if (!variations.TryGetValue(variation, out vars))
                {
                    Log.Error("No layout variation " + variation);
                    return 0;
                }
                // For a variation the whole array is readable, so any index below its size
                // succeeds.
                numVars = vars.Length;
            }
            if (num < 0 || num >= numVars)
            {
                Log.Error("No layout " + axis + " var " + num);
                return 0;
            }
            return vars[num];
        }

        /// <summary>Layout X variable in card widths.</summary>
        public float GGLX_CW(int num, int variation = GV_STANDARD)
        {
            // Example: an X variable of 1.5 with a CardWidth of 80 gives 120.
            return GGLX(num, variation) * _loadCards.CardWidth;
        }

        /// <summary>Layout Y variable in card heights.</summary>
        public float GGLY_CH(int num, int variation = GV_STANDARD)
        {
            return GGLY(num, variation) * _loadCards.CardHeight;
        }

        public Engine.Program.Layout GetLayout()
        {
            return _program.GetCurrentLayout();
        }

        /// <summary>
        /// These layout queries pass straight through to the program's current layout. Values
        /// loaded by GameLayoutsLoadFromFile stay as loaded until it runs again.
        /// </summary>
        public bool IsMobileLayout()
        {
            return _program.IsLayoutMobile();
        }

        public bool IsDesktopLayout()
        {
            return !_program.IsLayoutMobile();
        }

        public bool IsTabletLayout()
        {
            return _program.IsLayoutTablet();
        }

        public bool IsPortraitLayout()
        {
            return _program.IsLayoutPortrait();
        }

        public bool IsLandscapeLayout()
        {
            return _program.IsLayoutLandscape();
        }

        public bool IsPhonePortraitLayout()
        {
            return _program.IsLayoutPhonePotrait();
        }
    }
}
