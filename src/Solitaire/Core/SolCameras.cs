/*
 * Fills in built-in defaults for twelve camera presets held in a CameraOptions object, setting
 * position, side, distance, height, field of view and aspect for each one. One callback serves
 * both a full reset and a single-preset reset: the index argument picks one slot, and a negative
 * index runs every block in order from 0 to 11. The values are fixed literals, and nothing is kept
 * between calls.
 */
using static BrasaRix.Modules.Cameras;
using System.Runtime.CompilerServices;

namespace Solitaire.Core
{
    public static class SolCameras
    {
        /// <summary>
        /// Writes defaults into co.Cams at index num, or into all slots 0 to 11 when num is
        /// negative. For example, num = 3 passes only the fourth test, while num = -1 passes all
        /// twelve. A num above 11 matches no block and leaves co unchanged. With a negative num,
        /// co.Cams must hold at least twelve entries or the indexing fails.
        /// </summary>
        public static bool SetDefaultOptionsCB(CameraOptions co, int num)
        {
            // Each block repeats the num < 0 test so that a negative value selects every preset;
            // for slot 0 this reads the same as num <= 0.
            if (num < 0 || num == 0)
            {
                // Presets 0, 5 and 11 share one form: From sits at z = -100, Distance is 0.0001
                // and Height is above 200. In the other presets Distance runs from about 17 to 59.
                CameraSetting cs = co.Cams[0];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, -0.05981f, -100);
                cs.Side = 0;
                cs.Distance = 0.0001f;
                cs.Height = 215.16994f;
                // Side is 0 in every preset, and FOV is 30 in all but preset 11.
                cs.FOV = 30;
                cs.Aspect = 1.2304f;
            }
            if (num < 0 || num == 1)
            {
                CameraSetting cs = co.Cams[1];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, 3.38411f, 12.14954f);
                cs.Side = 0;
                cs.Distance = 16.82251f;
                cs.Height = 100.23923f;
                cs.FOV = 30;
                cs.Aspect = 1.25997f;
            }
            if (num < 0 || num == 2)
            {
                CameraSetting cs = co.Cams[2];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, 3.90467f, 6.36364f);
                cs.Side = 0;
                cs.Distance = 27.10287f;
                cs.Height = 100.7944f;
                cs.FOV = 30;
                cs.Aspect = 1.2998f;
            }
            if (num < 0 || num == 3)
            {
                CameraSetting cs = co.Cams[3];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, 8.11026f, 11.78246f);
                cs.Side = 0;
                cs.Distance = 35.06892f;
                cs.Height = 85.51874f;
                cs.FOV = 30;
                cs.Aspect = 1.3504f;
            }
            if (num < 0 || num == 4)
            {
                CameraSetting cs = co.Cams[4];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, 14.41869f, 14.95327f);
                cs.Side = 0;
                cs.Distance = 42.05613f;
                cs.Height = 66.91589f;
                cs.FOV = 30;
                cs.Aspect = 1.38498f;
            }
            if (num < 0 || num == 5)
            {
                CameraSetting cs = co.Cams[5];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, 0.03869f, -100);
                cs.Side = 0;
                cs.Distance = 0.0001f;
                cs.Height = 207.25922f;
                cs.FOV = 30;
                cs.Aspect = 1.24897f;
            }
            if (num < 0 || num == 6)
            {
                CameraSetting cs = co.Cams[6];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, -5.19167f, -27.10281f);
                cs.Side = 0;
                cs.Distance = 34.57951f;
                cs.Height = 127.24423f;
                cs.FOV = 30;
                cs.Aspect = 1.28534f;
            }
            if (num < 0 || num == 7)
            {
                CameraSetting cs = co.Cams[7];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, 6.37531f, 5.34909f);
                cs.Side = 0;
                cs.Distance = 39.63995f;
                cs.Height = 79.50245f;
                cs.FOV = 30;
                cs.Aspect = 1.406f;
            }
            if (num < 0 || num == 8)
            {
                CameraSetting cs = co.Cams[8];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, 8.57492f, 12.14954f);
                cs.Side = 0;
                cs.Distance = 38.31782f;
                cs.Height = 88.97268f;
                cs.FOV = 30;
                cs.Aspect = 1.27651f;
            }
            if (num < 0 || num == 9)
            {
                CameraSetting cs = co.Cams[9];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, 2.16355f, -4.6729f);
                cs.Side = 0;
                cs.Distance = 58.87854f;
                cs.Height = 81.85175f;
                cs.FOV = 30;
                cs.Aspect = 1.38855f;
            }
            if (num < 0 || num == 10)
            {
                CameraSetting cs = co.Cams[10];
                // Preset 10 reuses the From.z and Distance of preset 8 and differs only in From.y,
                // Height and Aspect.
                cs.From = new Microsoft.Xna.Framework.Vector3(0, 9.00000f, 12.14954f);
                cs.Side = 0;
                cs.Distance = 38.31782f;
                cs.Height = 85.30841f;
                cs.FOV = 30;
                cs.Aspect = 1.21f;
            }
            if (num < 0 || num == 11)
            {
                CameraSetting cs = co.Cams[11];
                cs.From = new Microsoft.Xna.Framework.Vector3(0, 0.00000f, -100);
                cs.Side = 0;
                cs.Distance = 0.0001f;
                cs.Height = 204.16672f;
                // Preset 11 is the only one with a FOV other than 30 and an Aspect below 1
                // (0.98331). The other Aspects run from 1.21 to 1.406.
                cs.FOV = 31.1f;
                cs.Aspect = 0.98331f;
            }
            // The result is true on every path, including a num that matched no block, so a caller
            // cannot use it to detect an unknown index.
            return true;
        }
    }
}
