/*
 * Draws one full-screen coloured quad over the scene to fade or tint it. The level in [0,1] scales
 * the quad's alpha, the colour defaults to black, and the optional blend type sets how the quad
 * mixes with what is already drawn. SetLevel and SetColour rebuild the quad colour at once through
 * Update, but the blend type is read only when Render runs. Render draws nothing until SetLevel
 * has turned the fade on. It saves and restores the graphics state it changes, so it can be called
 * in the middle of a frame.
 */
using System;
using Engine.GUI;

namespace Engine
{
    public class ScreenFade
    {
        private Program _program;

        private bool _on;

        private float _level;

        private QuadList _quadList;

        private ColourRGBA? _colour;
        private Graphics.BlendStateType? _blendType;

        public ScreenFade(Program program)
        {
            _program = program;

            _quadList = new QuadList(_program, QuadList.Type.PosCol, 1);

            _quadList.SetQuadPositionRatioed(0, new Dimension(0.0f, 0.0f, 640.0f, 480.0f));

            // SetLevel turns the fade on, so _on is cleared afterwards: a new fade starts at full
            // level but hidden.
            SetLevel(1.0f);
            _on = false;
        }

        public void SetLevel(float level)
        {
            if (level > 1.0f)
            {
                level = 1.0f;
            }
            if (level < 0.0f)
            {
                level = 0.0f;
            }

            _level = level;

            _on = true;

            Update();
        }

        public void SetColour(ColourRGBA? colour)
        {
            _colour = colour;

            Update();
        }

        public void SetColour(ColourRGB colour)
        {
            _colour = new ColourRGBA(colour, 1.0f);

            Update();
        }
        public void SetColour(ColourRGB colour, float alpha)
        {
            _colour = new ColourRGBA(colour, alpha);

            Update();
        }

        public void SetBlendType(Graphics.BlendStateType? blendType)
        {
            _blendType = blendType;
        }

        public void SetBlendOverlay()
        {
            _blendType = Graphics.BlendStateType.SourceAlpha_One;
        }

        private void Update()
        {
            if (_colour == null)
            {
                // With no colour set the quad is black with alpha equal to the level, so level 0
                // is invisible and level 1 is opaque.
                _quadList.SetQuadColour(0, new ColourRGBA(0.0f, 0.0f, 0.0f, _level));
            }
            else
            {
                // The colour's own alpha is multiplied by the level; alpha 0.5 at level 0.4 gives
                // 0.2.
                _quadList.SetQuadColour(0, new ColourRGBA(_colour.Value.R, _colour.Value.G, _colour.Value.B, _colour.Value.A * _level));
            }
        }

        public float GetLevel()
        {
            return _level;
        }

        public void TurnOff()
        {
            _on = false;
        }

        public bool IsOn()
        {
            return _on;
        }

        public void DarkenScreen(float level)
        {
            float origLevel = _level;

            // The argument is the amount of darkening, so 0.3 draws at level 0.7. Only _level is
            // put back afterwards; the quad colour and _on keep what SetLevel gave them.
            SetLevel(1.0f - level);
            Render();

            _level = origLevel;
        }

        public void Render()
        {
            if (!_on)
            {
                return;
            }

            if ((_program._graphics == null) || !_program._graphics.IsGraphicsDeviceReady())
            {
                return;
            }

            // Each helper reports whether it changed state. The matching restores at the end run
            // only for those helpers, in reverse order.
            bool restoreEndRendering = _program._graphics.EndRenderingIfNeeded();
            bool restoreTurnOffLighting = _program._graphics.TurnOffLightingIfNeeded();
            bool restorePrepareFor2D = _program._graphics.PrepareFor2DIfNeeded(false);

            bool blendingOn;
            Graphics.BlendStateType blendType;
            // Saved here and put back after the quad is drawn, so the fade's blend setting does
            // not carry into later rendering.
            _program._graphics.GetBlendingState(out blendingOn, out blendType);

            if (_blendType != null)
            {
                _program._graphics.EnableBlendingType(_blendType.Value);
            }
            else
            {
                // With no blend type set, blending is off while the quad is drawn.
                _program._graphics.DisableBlending();
            }

            _program._graphics.BeginRendering(false, false);

            _quadList.Render();

            _program._graphics.EndRendering();

            _program._graphics.SetBlendingState(blendingOn, blendType);

            if (restorePrepareFor2D)
            {
                _program._graphics.RestoreAfter2D();
            }

            if (restoreTurnOffLighting)
            {
                _program._graphics.TurnOnLighting();
            }

            if (restoreEndRendering)
            {
                _program._graphics.BeginRendering(false, false);
            }
        }
    }
}
