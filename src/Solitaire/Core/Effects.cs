/*
 * Runs a fixed pool of thirteen foundation particle effects, keeping each slot's position, scale
 * and elapsed time in parallel arrays that share one index. DoFoundation takes a slot whose system
 * is not created, or else reuses the slot after the last one started, and starts its system there.
 * TickMWinOff advances each live system and destroys it once it reports no particles, while
 * RenderMWinOff draws each live system under its own transform. CreateGraphics loads the shared
 * texture and hands it to live systems, and DestroyGraphics detaches it from them before
 * destroying it.
 */
using Microsoft.Xna.Framework;
using Engine;
using SolProgram = Solitaire.Core.Program;

namespace Solitaire.Core
{
    public class Effects
    {
        public const int MAX_FND_EFFECT_SYSTEMS = 13;
        SolGame _game;

        public Texture NormalEffectTex;
        /// <summary>
        /// Slot i in this array and the three below describe the same effect.
        /// </summary>
        FoundationEffect[] _fndEffects = new FoundationEffect[MAX_FND_EFFECT_SYSTEMS];
        Vector3[] _fndPos = new Vector3[MAX_FND_EFFECT_SYSTEMS];
        Vector3[] _fndScales = new Vector3[MAX_FND_EFFECT_SYSTEMS];
        float[] _fndTimes = new float[MAX_FND_EFFECT_SYSTEMS];
        /// <summary>
        /// Starts at -1 so that the first fallback in DoFoundation picks slot 0.
        /// </summary>
        int _lastFndCreated = -1;

        public Effects(SolGame game)
        {
            _game = game;
            Log.Assert(_game != null, "No game.");

            // The texture is created empty here and only gets its image in CreateGraphics.
            NormalEffectTex = new Texture(_game.GetProgram(), null, false);

            for (int i = 0; i < MAX_FND_EFFECT_SYSTEMS; i++)
            {
                _fndEffects[i] = new FoundationEffect(_game.GetProgram());
            }

            InitVars();
        }

        public void InitVars()
        {
            for (int i = 0; i < MAX_FND_EFFECT_SYSTEMS; i++)
            {
                // Destroys live systems and zeroes scales, whereas StopFoundations resets scales
                // to one.
                if (_fndEffects[i] != null && _fndEffects[i].IsSystemCreated())
                    _fndEffects[i].DestroySystem();

                _fndPos[i] = Vector3.Zero;
                _fndScales[i] = Vector3.Zero;
                _fndTimes[i] = 0;
            }
        }

        public bool CreateGraphics()
        {
            // A failed load is only logged, so the method still returns true and systems get the
            // unloaded texture.
            if (!NormalEffectTex.Load("Content/Solitaire/Misc/NormalEffect.xnb", true, Texture.AlphaType.FromFileOrFull))
            {
                Log.Error("Could not load normal effect texture");
            }

            for (int i = 0; i < MAX_FND_EFFECT_SYSTEMS; i++)
            {
                if (_fndEffects[i] != null && _fndEffects[i].IsSystemCreated())
                    _fndEffects[i].GetParms().Texture = NormalEffectTex;
            }

            return true;
        }

        public void DestroyGraphics()
        {
            for (int i = 0; i < MAX_FND_EFFECT_SYSTEMS; i++)
            {
                if (_fndEffects[i] != null && _fndEffects[i].IsSystemCreated())
                    _fndEffects[i].GetParms().Texture = null;
            }

            NormalEffectTex.Destroy();
        }

        public bool TickMWinOn()
        {
            return true; // We always need to persist
        }

        public bool TickMWinOff(float speedMult = 1.0f)
        {
            bool haveSystems = false;
            float addedTime;
            // Mobile advances three frames' worth of time per tick and other platforms two; with
            // _fpsInverse of 1/60 and speedMult 1 that is 0.05 or about 0.033.
            if (Platform.IsMobile())
                addedTime = ((SolProgram)_game.GetProgram())._fpsInverse * 3 * speedMult;
            else
                addedTime = ((SolProgram)_game.GetProgram())._fpsInverse * 2 * speedMult;

            for (int i = 0; i < MAX_FND_EFFECT_SYSTEMS; i++)
            {
                if (_fndEffects[i] != null && _fndEffects[i].IsSystemCreated())
                {
                    // The accumulated time, not the step, is passed to TickUpdate, starting from
                    // the 0.1 set in DoFoundation.
                    _fndTimes[i] += addedTime;
                    if (_fndEffects[i].GetSystem().TickUpdate(_fndTimes[i], 0) == 0)
                    {
                        // no particles left
                        _fndEffects[i].DestroySystem();
                    }
                    // Set even when the system was destroyed on this tick, so the caller sees true
                    // until a tick finds no live systems.
                    haveSystems = true;
                }
            }

            return haveSystems;
        }

        public void RenderMWinOn()
        {
        }

        public void RenderMWinOff()
        {
            for (int i = 0; i < MAX_FND_EFFECT_SYSTEMS; i++)
            {
                if (_fndEffects[i] != null && _fndEffects[i].IsSystemCreated())
                {
                    SetupTextureBlending(true);

                    bool pushed = false;
                    if (!pushed)
                    {
                        _game.GetProgram()._graphics.PushTransformMatrix();
                        pushed = true;
                    }

                    // DoFoundation stored Y negated, so negating again passes the caller's
                    // original Y, e.g. 40 stored as -40 is drawn at 40.
                    _game.GetProgram()._graphics.SetTransformMatrixPosScale(_fndPos[i].X, -_fndPos[i].Y, 0, _fndScales[i].X, _fndScales[i].Y, 1);

                    _fndEffects[i].Render(false, false, false, false);

                    if (pushed)
                        _game.GetProgram()._graphics.PopTransformMatrix();

                    SetupTextureBlending(false);
                }
            }
        }

        public void StartMenuEffects()
        {
        }

        public void StopMenuEffects()
        {
        }

        public void DoFoundation(in Vector3 pos, in Vector3? scale)
        {
            if (_game.GetAnimPlayer().IsTraversing())
                return; // Never do effects when traversing during a gen reset

            int which = -1;
            // Finds the first slot with no live system; setting i to the limit ends the loop.
            for (int i = 0; i < MAX_FND_EFFECT_SYSTEMS; i++)
            {
                if (_fndEffects[i] != null && !_fndEffects[i].IsSystemCreated())
                {
                    which = i;
                    i = MAX_FND_EFFECT_SYSTEMS; // break out
                }
            }

            // With all thirteen slots live, the slot after the last one started is overwritten,
            // e.g. after slot 12 comes slot 0.
            if (which < 0)
            {
                // No slot found, use next in line...
                which = _lastFndCreated + 1;
                if (which >= MAX_FND_EFFECT_SYSTEMS)
                    which = 0;
            }

            // Also updated when a free slot was found, so the round-robin follows the most recent
            // start.
            _lastFndCreated = which;

            if (_fndEffects[which] == null)
            {
                Log.ErrorNotSetup();
                return;
            }

            _fndPos[which].SetFrom(pos.X, -pos.Y, pos.Z);

            // A null scale means unit scale.
            if (scale.HasValue)
                _fndScales[which] = scale.Value;
            else
                _fndScales[which] = Vector3.One;

            _fndEffects[which].SetupParameters(100, 1.0f, NormalEffectTex);
            _fndEffects[which].CreateSystem(true, true);

            // Time starts at 0.1 rather than zero before the first TickUpdate.
            _fndTimes[which] = 0.1f;
        }

        public void StopFoundations()
        {
            for (int i = 0; i < MAX_FND_EFFECT_SYSTEMS; i++)
            {
                _fndPos[i] = Vector3.Zero;
                // Scales go back to one here, unlike InitVars, which zeroes them.
                _fndScales[i] = Vector3.One;

                if (_fndEffects[i] != null && _fndEffects[i].IsSystemCreated())
                    _fndEffects[i].DestroySystem();
            }
        }

        public void DoCompleted(float x, float y, float z)
        {
        }

        public void StopCompleted()
        {
        }

        public void SetupTextureBlending(bool turnOn)
        {
        }
    }
}
