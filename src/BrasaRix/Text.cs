/*
 * Draws one or more lines of text with a font or a texture through its own camera, and animates
 * them with a queue of effects. TextEffects owns the TextEffectsLine objects and an ordered list
 * of TextEffectsEffect. Its setters push each change into the existing lines by having them
 * rebuild their strings, their letter distances or their matrices. Each frame, Tick advances the
 * camera, steps the effects from _startEffectNum onward and then ticks every line. Rendering must
 * run SetupForRendering, Render, RestoreAfterRendering in that order, and _renderOn guards that
 * sequence. Each effect runs a start-wait, run, end-wait timer and keeps its animated values in
 * internal fields; move effects shift the shared main position in place.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Engine;
using static Engine.Misc;
using BrasaRix.Modules;


namespace BrasaRix
{
    /// <summary>
    /// Holds the lines, the font or texture settings and the effect queue for one block of text;
    /// the internal fields are left open so the line and effect classes can read them directly.
    /// </summary>
    public class TextEffects : Object
    {
        /// <summary>
        /// These three defaults have the same values as the arguments DrawUpperLeftShadow uses when
        /// none are given.
        /// </summary>
        public const float TE_DEFAULT_SHADOW_OFFSET_X = 0.6f;
        public const float TE_DEFAULT_SHADOW_OFFSET_Y = 0.8f;
        public const float TE_DEFAULT_SHADOW_ALPHA = 0.7f;

        private Program _program;
        private Camera _camera;
        internal Font _font;
        internal Texture _tex;
        /// <summary>
        /// Font height as returned by the font when SetFont is called; it is not recomputed when
        /// only the scale changes.
        /// </summary>
        internal float _fontH;
        /// <summary>
        /// Scales the spacing between lines; changing it through SetLineDistanceMultiplier only
        /// recomputes each line's matrix, not its letters.
        /// </summary>
        internal float _lineDistMult;
        List<TextEffectsLine> _lines;
        /// <summary>
        /// True only while _lines holds lines that were set up successfully; IsSetup, Tick, Render
        /// and GetLine all test it instead of the list count.
        /// </summary>
        private bool _hasLines;

        private bool _renderLettersIndividually;
        /// <summary>
        /// Set by SetupForRendering and cleared by RestoreAfterRendering, so Render can refuse to
        /// run outside a matching setup and restore pair.
        /// </summary>
        private bool _renderOn;

        internal Vector2 _fontScale;
        /// <summary>
        /// Multiplier on the gap between letters; SetFontScale sets it, and ResetVars does not
        /// touch it.
        /// </summary>
        internal float _lettersDistanceMult;
        internal ColourRGBA _textColour;
        internal bool _drawShadow;
        internal ColourRGBA _shadowColour;
        internal Vector2 _shadowOffset;

        /// <summary>
        /// Shared anchor for all lines. Move effects change it through the reference that
        /// GetMainPos returns, so each line matrix must be recomputed after any change.
        /// </summary>
        internal Vector3 _mainPos;

        /// <summary>
        /// Effects are kept in the order they were added; the order matters because an effect can
        /// be told to wait for the one before it.
        /// </summary>
        internal List<TextEffectsEffect> _effects;
        /// <summary>
        /// Index of the first effect still in progress. Effects before it have finished and are no
        /// longer ticked.
        /// </summary>
        internal int _startEffectNum;
        /// <summary>
        /// Index of the last effect allowed to run so far, with -1 meaning none. AddEffect moves it
        /// to the newest effect, and Tick pulls it back to the effect before the first one still
        /// waiting on its predecessor.
        /// </summary>
        internal int _endEffectNum;


        // Returns true if the text is initialised.
        public bool IsSetup()
        {
            // A font and at least one line are both required; setting only a texture is not enough
            // for this check.
            if (_font == null || !_hasLines)
                return false;
            return true;
        }

        // If you need to do the rendering of each letter yourself, you can set this flag and then use
        // TextEffects.Text.GetLine(lineNum).GetLetterPos(letterNum) and TextEffects.Text.GetLine(lineNum).GetLetterRot(letterNum)
        // to find out the positions and wtachamacallits.
        public void RenderLettersIndividually(bool flag = true)
            { _renderLettersIndividually = flag; }

        // The camera used to render this text, for changing between perspective/orthogonal effects.
        public Camera GetCamera()
            { return _camera; }
        // Get the main position of the text overall.
        public ref Vector3 GetMainPos()
            { return ref _mainPos; }




        //! ----------------
        //! class interface

        // Constructor for class.
        public TextEffects(Program program)
        {
            // The camera is created once here and kept for the life of the object; ResetVars only
            // reconfigures it.
            _program = program;
            _camera = new Camera(_program);
            _effects = new List<TextEffectsEffect>();
            _lines = new List<TextEffectsLine>();
            // ResetVars clears the lists and sets the camera, so it has to run after both lists
            // and the camera exist.
            ResetVars();
        }
        // Destructor for class.
        ~TextEffects()
        {
            // Call Exit function, just in case it was missed.
            Exit();
        }

        // Returns class to a freshly initialised state.
        public void ResetVars()
        {
            _font = null;
            _tex = null;
            _fontH = 0f;
            _lineDistMult = 1f;
            // Clearing the list drops every line object, so any line handed out earlier by GetLine
            // is no longer part of this text.
            _lines.Clear();
            _hasLines = false;

            _effects.Clear();
            _startEffectNum = 0;
            // -1 marks that no effect has been allowed to run yet, matching the empty list.
            _endEffectNum = -1;

            _renderLettersIndividually = false;
            _renderOn = false;

            _fontScale = new Vector2(1f, 1f);
            _textColour = new ColourRGBA(1f, 1f, 1f, 1f);
            _drawShadow = false;
            _shadowColour = new ColourRGBA(0.1f, 0.1f, 0.1f, TE_DEFAULT_SHADOW_OFFSET_Y);
            // The shadow offset starts at (-2, -2) but is only drawn once _drawShadow is turned on
            // by DrawShadow.
            _shadowOffset = new Vector2(-2f, -2f);

            _mainPos = Vector3.Zero;

            _camera.SetNearAndFarPlanes(0.01f, 1000.0f);
            _camera.SetAspect(1.0f);
            // The camera sits 100 units along Z, looking at the origin, with a tiny negative Y
            // offset on the eye position.
            _camera.SetLookFrom(0.0f, -0.01f, 100.0f);
            _camera.SetLookAt(0.0f, 0.0f, 0.0f);
        }


        //! ---------------
        //! initialisation

        // Set the font used for text.
        public bool SetFont(Font font)
        {
            // A null font is rejected with no state change, so any previous font stays in use.
            if (font == null)
            { Log.ErrorBadParameters(); return false; }

            // Set font.
            _font = font;
            // The height is read here and stored in _fontH for later use, so a font change also
            // refreshes it.
            _fontH = _font.GetFontHeight(true, false);

            // Update any existing lines.
            for (int i = 0; i < _lines.Count; ++i)
                _lines[i].UpdateString();

            return true;
        }

        // Set the scale of the font, from 0.0 to 1.0, and how close the spacing between letters is.
        public void SetFontScale(float sx, float sy, float lettersDistanceMult=1.0f)
        {
            // The scale is stored even for zero or negative values; no range is enforced here,
            // despite the comment above.
            _fontScale = new Vector2(sx, sy);
            _lettersDistanceMult = lettersDistanceMult;

            // Update any existing lines.
            for (int i = 0; i < _lines.Count; ++i)
                _lines[i].UpdateLetterDistances();
        }
        /// <summary>
        /// Forwards to the float overload, so both forms update existing lines the same way.
        /// </summary>
        public void SetFontScale(in Vector2 scale, float lettersDistanceMult=1.0f)
            { SetFontScale(scale.X, scale.Y, lettersDistanceMult); }

        // Set the texture for text (only for image-based fonts).
        public bool SetTexture(Texture tex)
        {
            if (tex == null)
            { Log.ErrorBadParameters(); return false; }

            // The texture is stored alongside any font rather than replacing it; Render sets
            // colour on both when both are present.
            _tex = tex;

            // Lines are rebuilt so that they pick up the new texture.
            for (int i = 0; i < _lines.Count; ++i)
                _lines[i].UpdateString();

            return true;
        }

        /// <summary>
        /// Sets the line spacing multiplier and refreshes line placement.
        /// </summary>
        public void SetLineDistanceMultiplier(float lineDistMult)
        {
            _lineDistMult = lineDistMult;

            // Only the line matrices depend on line spacing, so nothing else is rebuilt.
            for (int i = 0; i < _lines.Count; ++i)
                _lines[i].CalcStringMatrix();
        }

        /// <summary>
        /// Alpha is carried over from the current colour, so only RGB changes; e.g. alpha 0.5 stays
        /// 0.5 after SetTextColour(1, 0, 0).
        /// </summary>
        public void SetTextColour(float r, float g, float b)
            { _textColour.SetFrom(r, g, b, _textColour.A); }
        /// <summary>
        /// Same as the float overload: the existing alpha is kept.
        /// </summary>
        public void SetTextColour(ColourRGB col)
            { _textColour.SetFrom(col, _textColour.A); }

        /// <summary>
        /// Splits the string on newlines and builds one line object per piece. Any earlier lines
        /// are dropped first, so a failure always leaves the text with no lines.
        /// </summary>
        public bool SetMultilineString(string str, bool justifyParagraphs=false)
        {
            // Cleared before validation, so even a rejected null or empty string removes the old
            // text.
            _lines.Clear();
            _hasLines = false;

            if (str == null || str.IsEmpty())
            { Log.ErrorBadParameters(); return false; }

            // Split the input string into separate lines.
            string[] lines = str.Split('\n');
            if (lines == null || lines.Length == 0)
            { Log.Error("No lines."); return false; }

            // Evaluate how to justify the lines, if using justify.
            List<float> stringWidths = new List<float>();
            List<int> stringLengths = new List<int>();
            float maxWidth = 0.0f;
            int maxLength = 0;
            // Widths are measured at scale 1 and only when a font is set and justification is
            // requested, so they are independent of the current font scale.
            if (_font != null && justifyParagraphs)
            {
                // This resets the font's own scale to 1; Render sets the scale again from
                // _fontScale before drawing.
                _font.SetScale(1.0f, 1.0f);
                for (int i = 0; i < lines.Length; ++i)
                {
                    stringWidths.Add(_font.GetStringWidth(lines[i]));
                    stringLengths.Add(lines[i].Length);
                }
                for (int i = 0; i < stringWidths.Count; ++i)
                    if (stringWidths[i] > maxWidth) maxWidth = stringWidths[i];
                for (int i = 0; i < stringLengths.Count; ++i)
                    if (stringLengths[i] > maxLength) maxLength = stringLengths[i];
            }

            for (int i = 0; i < lines.Length; ++i)
            {
                // Create the new line object.
                _lines.Add(new TextEffectsLine(_program, this, i));

                // Every existing line is pointed back at this object again each time a line is
                // added.
                for (int j = 0; j < _lines.Count; ++j)
                    _lines[j].SetParent(this);
                // The index of the line just added, which equals i because the list was cleared at
                // the start.
                int num = _lines.Count - 1;
                // Marked as having lines before the string is set; if setting it fails, the block
                // below clears everything again.
                _hasLines = true;
                float scaleX = 0.0f;
                float scaleY = 0.0f;
                if (_font != null && justifyParagraphs)
                {
                    Log.ErrorNotImplemented();
                }

                // Set the string of the new line.
                if (!_lines[num].SetLineString(lines[i], scaleX, scaleY))
                {
                    _lines.Clear();
                    _hasLines = false;
                    return false;
                }
            }

            return true;
        }

        // Convenience function, just sets text to one line.
        public bool SetString(string str)
        {
            // Old lines are dropped before the new one is built, so failure leaves the text empty.
            _lines.Clear();

            // Create the new line.
            TextEffectsLine line = new TextEffectsLine(_program, this, 0);
            _lines.Add(line);
            // The flag is raised before the string is set and lowered again below if that fails.
            _hasLines = true;
            // Set the string of the new line.
            if (!_lines[0].SetLineString(str, 1.0f, 0f))
            {
                _lines.Clear();
                _hasLines = false;
                return false;
            }

            return true;
        }


        // Change the main position of the text overall.
        public void SetMainPos(float x, float y, float z=0.0f)
        {
            // Replaces the position outright, then recomputes every line matrix.
            _mainPos = new Vector3(x, y, z);
            MainPosChanged();
        }
        /// <summary>
        /// Adds to the position instead of replacing it; e.g. (10, 5, 0) plus IncMainPos(2, 0, 0)
        /// gives (12, 5, 0).
        /// </summary>
        public void IncMainPos(float x, float y, float z)
        {
            // Zero components are skipped, which leaves the result unchanged but avoids writing
            // them.
            if (x != 0.0f) _mainPos.X += x;
            if (y != 0.0f) _mainPos.Y += y;
            if (z != 0.0f) _mainPos.Z += z;
            MainPosChanged();
        }
        /// <summary>
        /// Public so that code changing the position through GetMainPos, such as the move effect,
        /// can bring the lines up to date afterwards.
        /// </summary>
        public void MainPosChanged()
        {
            // Each line recomputes its own matrix from the main position and line spacing.
            for (int i = 0; i < _lines.Count; ++i)
                _lines[i].CalcStringMatrix();
        }


        // Turn on drawing a shadow.
        public void DrawShadow(float r, float g, float b, float a, float sx, float sy)
        {
            // Once on, the shadow stays on; nothing in this class turns _drawShadow off except
            // ResetVars.
            _drawShadow = true;
            // The offset is scaled by the current font scale, and Y is also divided by the window
            // ratio's X. E.g. sx -0.6, sy -0.8, scale (2, 2), ratio.X 1.5 give (-1.2, -1.0667). A
            // later SetFontScale does not refresh this.
            _shadowOffset.SetFrom(sx*_fontScale.X, sy*_fontScale.Y/_program._window._ratio.X);
            _shadowColour = new ColourRGBA(r, g, b, a);
        }
        // Useful specialisation for the most common shadow type.
        public void DrawUpperLeftShadow(float r=0.0f, float g=0.0f, float b=0.0f, float a=0.7f, float sx=-0.6f, float sy=-0.8f)
            { DrawShadow(r, g, b, a, sx, sy); }


        // Returns a line for direct access.
        public TextEffectsLine GetLine(int lineNum)
        {
            // Returns null, with an error logged, when no lines are set or the index is outside 0
            // to Count-1.
            if (!_hasLines || lineNum < 0 || lineNum >= _lines.Count)
            { Log.Error("Bad line num "+lineNum+"."); return null; }
            return _lines[lineNum];
        }


        /// <summary>
        /// Every Add helper starts here. The new effect is appended and _endEffectNum is moved to
        /// it, so it may start on the next Tick unless told to wait for its predecessor.
        /// </summary>
        public TextEffectsEffect AddEffect()
        {
            TextEffectsEffect effect = new TextEffectsEffect(_program, this);
            _effects.Add(effect);
            _endEffectNum = _effects.Count - 1;
            return effect;
        }
        /// <summary>
        /// A wait does nothing visible. It finishes its run on its first tick and then holds for
        /// timeToWait as end wait time, which delays any later effect set to wait for it.
        /// </summary>
        public TextEffectsEffect AddWaitEffect(double timeToWait)
        {
            TextEffectsEffect effect = AddEffect();
            if (effect == null)
                return null;
            effect.SetupWait();
            // Start wait and run time are 0, so all of the wait comes from the end wait timer.
            effect.SetTimes(0.0, 0.0, timeToWait);
            return effect;
        }
        /// <summary>
        /// Speeds are units per second; Tick multiplies them by _program._fpsInverse, so speed 10
        /// at 60 fps moves about 0.167 per frame.
        /// </summary>
        public TextEffectsEffect AddMoveEffect(float sx, float sy, float sz, float speedMult)
        {
            TextEffectsEffect effect = AddEffect();
            if (effect == null)
                return null;
            // The multiplier is applied once here; SetupMove marks the effect inactive if all
            // three products are zero.
            effect.SetupMove(sx*speedMult, sy*speedMult, sz*speedMult);
            return effect;
        }
        /// <summary>
        /// Same as the float overload; s is read but not changed.
        /// </summary>
        public TextEffectsEffect AddMoveEffect(ref Vector3 s, float speedMult)
        {
            TextEffectsEffect effect = AddEffect();
            if (effect == null)
                return null;
            effect.SetupMove(s.X * speedMult, s.Y * speedMult, s.Z * speedMult);
            return effect;
        }
        /// <summary>
        /// The fade value starts at the traverse's current position plus base 0 and moves upward at
        /// speedMult; throb selects a half sine wave run instead of a straight run.
        /// </summary>
        public TextEffectsEffect AddFadeInEffect(float speedMult=1.0f, bool throb=false)
        {
            TextEffectsEffect effect = AddEffect();
            if (effect == null)
                return null;
            TraverseVar.TraverseType type;
            if (throb) type = TraverseVar.TraverseType.HalfSineWaveRun;
            else       type = TraverseVar.TraverseType.StraightRun;
            effect.SetupFade(type,    1.0f*speedMult,   1.0f,     0.0f);
            return effect;
        }
        /// <summary>
        /// Fades the other way: negative speed with base 1. Once the fade value reaches 0 or below,
        /// Tick forces a fully transparent set colour and ends the effect.
        /// </summary>
        public TextEffectsEffect AddFadeOutEffect(float speedMult=1.0f, bool throb=false)
        {
            TextEffectsEffect effect = AddEffect();
            if (effect == null)
                return null;
            TraverseVar.TraverseType type;
            if (throb) type = TraverseVar.TraverseType.HalfSineWaveRun;
            else       type = TraverseVar.TraverseType.StraightRun;
            effect.SetupFade(type,  -1.0f*speedMult,    1.0f,    1.0f);
            return effect;
        }
        /// <summary>
        /// The colour is stored and marked active; its use is left to whoever reads _setCol.
        /// </summary>
        public TextEffectsEffect AddSetColourEffect(ColourRGBA col)
        {
            TextEffectsEffect effect = AddEffect();
            if (effect == null)
                return null;
            effect.SetupSetColour(col);
            return effect;
        }
        /// <summary>
        /// Colours drift towards random blends of fromCol and toCol, with a new target picked after
        /// a random delay between the two times; changeSpeed is scaled by frame time in Tick.
        /// </summary>
        public TextEffectsEffect AddChangeColoursEffect(ColourRGBA fromCol, ColourRGBA toCol, double minTimeBetweenChanges, double maxTimeBetweenChanges, float changeSpeed)
        {
            TextEffectsEffect effect = AddEffect();
            if (effect == null)
                return null;
            effect.SetupChangeColours(fromCol, toCol, minTimeBetweenChanges, maxTimeBetweenChanges, changeSpeed);
            return effect;
        }
        /// <summary>
        /// Each letter is scaled on all three axes by a half sine wave traverse, with multiplier
        /// 0.4*amountMult and base 1.0, alongside a slow throb.
        /// </summary>
        public TextEffectsEffect AddPulseLettersEffect(float speedMult=1.0f, float amountMult=1.0f)
        {
            TextEffectsEffect effect = AddEffect();
            if (effect == null)
                return null;
            effect.SetupStringTraverse(TraverseVar.TraverseType.HalfSineWave, 1.0f*speedMult, 2.0f, -0.5f, 10.0f);
            effect.SetupThrob(0.2f, 0.9f, 0.1f);
            effect.SetupScale(true, true, true, true, 0.4f*amountMult, 1.0f, false, false);
            return effect;
        }
        /// <summary>
        /// Rotates letters around Y from a sine wave string traverse that runs backwards at half
        /// speed, with rotation amounts 16 and 8 scaled by sizeMult and driven by throb as well.
        /// </summary>
        public TextEffectsEffect AddLettersInWindEffect(float speedMult=1.0f, float sizeMult=1.0f)
        {
            TextEffectsEffect effect = AddEffect();
            if (effect == null)
                return null;
            effect.SetupStringTraverse(TraverseVar.TraverseType.SineWave, -0.5f*speedMult, 1.0f, 0.0f, 0.0f);
            effect.SetupThrob(0.2f, 1.0f, 0.1f);
            effect.SetupRotate(false,true,false, true, 16.0f*sizeMult,8.0f*sizeMult, false, true);
            return effect;
        }
        /// <summary>
        /// Builds the wind effect and then swaps its rotation from the Y axis to the X axis, so the
        /// letters rock the other way.
        /// </summary>
        public TextEffectsEffect AddLettersOnStickEffect(float speedMult=1.0f, float sizeMult=1.0f)
        {
            TextEffectsEffect effect = AddLettersInWindEffect(speedMult, sizeMult);
            if (effect == null)
                return null;
            effect._rotate.Y = false;
            effect._rotate.X = true;
            return effect;
        }
        /// <summary>
        /// mainType 0 and 1 use half sine waves, and 2 and 3 use full sine waves, with different
        /// multipliers, bases and pulse values. Any other value leaves the string traverse unset
        /// from the constructor while still setting the bounce.
        /// </summary>
        public TextEffectsEffect AddBounceLettersEffect(sbyte mainType, sbyte bounceType, float speedMult=1.0f, float heightMult=1.0f)
        {
            TextEffectsEffect effect = AddEffect();
            if (effect == null)
                return null;
            if (mainType == 0)
                effect.SetupStringTraverse(TraverseVar.TraverseType.HalfSineWave, (1.0f*speedMult), 2.6f, -0.8f, 3.0f);
            else if (mainType == 1)
                effect.SetupStringTraverse(TraverseVar.TraverseType.HalfSineWave, (1.0f*speedMult), 3.0f, -1.0f, 1.0f);
            else if (mainType == 2)
                effect.SetupStringTraverse(TraverseVar.TraverseType.SineWave, (1.0f*speedMult), 2.6f, -0.8f, 3.0f);
            else if (mainType == 3)
                effect.SetupStringTraverse(TraverseVar.TraverseType.SineWave, (1.0f*speedMult), 3.02f, -1.01f, 1.0f);
            // The bounce only counts as active when heightMult is non-zero.
            effect.SetupBounce(bounceType, heightMult);
            return effect;
        }
        /// <summary>
        /// Drops every effect and returns the queue indices to their empty values; the main
        /// position and colours already changed by effects are not restored.
        /// </summary>
        public void RemoveAllEffects()
        {
            _effects.Clear();
            _startEffectNum = 0;
            _endEffectNum = -1;
        }


        // The logical update part of the routine goes here...
        public bool Tick()
        {
            // Without lines nothing is ticked, not even the camera or the effects.
            if (!_hasLines)
                return false;

            _camera.Tick();


            // Walks from the first unfinished effect to the end of the list, so effects added at
            // any time join the walk straight away.
            for (int i = _startEffectNum; i < _effects.Count; ++i)
            {
                // An effect flagged to wait stops the walk while the one before it is unfinished,
                // and every effect after it waits too. E.g. with effects 0 to 3, where 2 waits on
                // 1 and 1 is running, only 0 and 1 are ticked and _endEffectNum becomes 1.
                if (i > 0 && _effects[i].WantsPreviousToFinishFirstBeforeStarting() && !_effects[i-1].IsDone())
                {
                    _endEffectNum = i - 1;
                    break;
                }

                // _endEffectNum only grows here, recording the furthest effect reached so far.
                if (_endEffectNum < i)
                    _endEffectNum = i;

                _effects[i].Tick();

                // Only the first unfinished effect can move the start forward. Because the start
                // then equals the next index, a run of effects finishing in the same tick advances
                // it several steps at once.
                if (i == _startEffectNum && _effects[i].IsDone())
                    ++_startEffectNum;
            }

            // Do ticks for each line.
            for (int i = 0; i < _lines.Count; ++i)
                _lines[i].Tick();


            return true;
        }

        /// <summary>
        /// Reports whether the effect queue has completed.
        /// </summary>
        public bool IsFinished()
        {
            if (!_hasLines)
                return true;

            // Only the last effect is checked, so earlier effects may still be running, or
            // waiting, when this returns true.
            if (_effects.Count <= 0)
                return true;
            if (_effects[_effects.Count-1].IsDone())
                return true;

            return false;
        }


        // The rendering part of the class goes here...
        public bool SetupForRendering()
        {
            // A second setup call is logged but counts as success, so RenderWithSetup still goes
            // on to draw.
            if (_renderOn) { Log.ErrorAlreadySetup(); return true; }

            // Setup needs a font, even though Render itself also accepts a texture alone.
            if (_font == null)
                return false;
            
            if (!_camera.SetupView())
                return false;

            // The transform is reset to identity before drawing and again in
            // RestoreAfterRendering.
            _program._graphics.SetTransformMatrixIdentity();

            _font.PrepareForDrawingPure2();

            // Set last, so a failed camera setup leaves _renderOn false and Render will refuse to
            // draw.
            _renderOn = true;

            return true;
        }
        /// <summary>
        /// Draws all lines; it must be called between SetupForRendering and RestoreAfterRendering.
        /// </summary>
        public bool Render()
        {
            if ((_font == null && _tex == null) || !_hasLines)
                return false;

            if (!_renderOn) { Log.ErrorNotSetup(); return false; }

            if (_program._graphics == null) { Log.ErrorInternalError(); return false; }

            if (_font != null)
            {
                // Scale and colour are applied to the font on each Render call, because other code
                // may have changed the shared font since the last frame.
                _font.SetScaleIncWidescreen(_fontScale);
                _font.SetColour(_textColour);
            }
            if (_tex != null)
            {
                _tex.SetColour(_textColour);
            }
            
            // Lines draw in list order, top line first.
            for (int i = 0; i < _lines.Count; ++i)
                _lines[i].Render();

            return true;
        }
        /// <summary>
        /// Undoes SetupForRendering in reverse order: font, transform, then camera view.
        /// </summary>
        public void RestoreAfterRendering()
        {
            if (_program._graphics == null)
            {
                // With no graphics object there is nothing to restore, but the flag is still
                // cleared so the next setup can run.
                if (_renderOn) { Log.ErrorInternalError(); _renderOn = false; }
                return;
            }

            // Restoring without a matching setup is refused, so the camera view is never restored
            // twice.
            if (_renderOn == false || _font == null) { Log.ErrorNotSetup(); return; }

            _font.RestoreAfterDrawing();

            _program._graphics.SetTransformMatrixIdentity();

            _camera.RestoreView();

            _renderOn = false;
        }
        /// <summary>
        /// One call for a full setup, draw and restore.
        /// </summary>
        public bool RenderWithSetup()
        {
            if (!SetupForRendering())
                return false;
            // Render's result is not checked, so true here only means the setup succeeded.
            Render();
            RestoreAfterRendering();
            return true;
        }
        /// <summary>
        /// Rebuilds every line after a change of screen size. It requires both a font and lines,
        /// and logs and returns otherwise.
        /// </summary>
        public void ResolutionChanged()
        {
            if (!IsSetup())
                { Log.ErrorNotSetup(); return; }

            // Matrices are recomputed both before and after the strings are rebuilt.
            MainPosChanged();

            // Update any existing lines.
            for (int i = 0; i < _lines.Count; ++i)
                _lines[i].UpdateString();

            MainPosChanged();
        }


        // Exit the class, dump a lot of memory, and effectively revert the class to a fresh state.
        public void Exit()
        {
            // Same as ResetVars: lines, effects, font and texture references are dropped and the
            // camera is reconfigured; the object can be set up again afterwards.
            ResetVars();
        }
    }

    /// <summary>
    /// One queued effect. It moves through a start wait, a run phase and an end wait, updating the
    /// values that make up its effect on each tick in the run phase.
    /// </summary>
    public class TextEffectsEffect
    {
        private Program _program;
        private TextEffects _texts;
        private bool _started;
        /// <summary>
        /// 0 means not finished, 1 means the run is over and the end wait is in progress, and 2
        /// means done; only 2 counts for IsDone.
        /// </summary>
        private sbyte _done;
        /// <summary>
        /// Each *Time field is a duration; the matching *TimeVar holds the absolute deadline in
        /// _program._currentTime, where 0.0 means not yet armed.
        /// </summary>
        private double _startWaitTime;
        private double _startWaitTimeVar;
        private double _runTime;
        private double _runTimeVar;
        private double _endWaitTime;
        private double _endWaitTimeVar;
        private bool _repeatWhenDone;
        private TraverseVar _stringTravVar;
        internal float _stringTravMult;
        internal float _stringTravBase;
        internal float _stringPulseVal;
        internal float _stringTravVal;
        /// <summary>
        /// Set by the traverse's Tick when it wraps. The run time limit waits for this, so the
        /// effect ends on a cycle boundary.
        /// </summary>
        private bool _stringTravValLooped;
        private TraverseVar _travVar;
        internal float _travMult;
        internal float _travBase;
        internal float _travVal;
        private bool _travValLooped;
        
        private bool _waitActive;

        private Vector3 _moveSpeed;
        private bool _moveActive;

        private TraverseVar _fadeVar;
        /// <summary>
        /// Fade value is the fade traverse position times _fadeMult plus _fadeBase, recomputed
        /// every running tick.
        /// </summary>
        private float _fadeMult;
        private float _fadeBase;
        internal float _fadeVal;

        internal bool _setColourActive;
        internal ColourRGBA _setCol;

        internal bool _changeColoursActive;
        internal ColourRGBA _changeCol_1;
        internal ColourRGBA _changeCol_2;
        /// <summary>
        /// _nextChangeCol is the colour being moved towards and _curChangeCol the colour reached so
        /// far.
        /// </summary>
        internal ColourRGBA _nextChangeCol;
        internal ColourRGBA _curChangeCol;
        private double _colChangeMinTime;
        private double _colChangeMaxTime;
        /// <summary>
        /// Absolute time at which to pick the next target colour, where 0.0 means the delay has not
        /// been armed.
        /// </summary>
        private double _colChangeNextTime;
        private float _colChangeSpeed;

        private bool _throbActive;
        private float _throbBase;
        private float _throbMult;
        private float _throbSpeed;
        internal float _throbVal;
        /// <summary>
        /// Angle kept between ticks for the sine wave that produces _throbVal.
        /// </summary>
        internal float _throbAng;

        internal bool _rotateActive;
        internal BVector3d _rotate;
        internal float _rotateStringTravMult;
        internal float _rotateStringTravBase;
        internal bool _rotateUsesStringTrav;
        internal bool _rotateUsesTrav;
        internal bool _rotateUsesThrob;

        internal bool _scaleActive;
        internal BVector3d _scale;
        internal bool _scaleUsesStringTrav;
        internal float _scaleStringTravMult;
        internal float _scaleStringTravBase;
        internal bool _scaleUsesTrav;
        internal bool _scaleUsesThrob;

        internal float _bounceHeightMult;
        internal bool _bounceActive;
        internal sbyte _bounceType;

        /// <summary>
        /// When true, the queue in TextEffects.Tick holds this effect, and all later ones, until
        /// the effect before it is done.
        /// </summary>
        private bool _wantsPrevToFinishBeforeStarting;


        public void SetParent(TextEffects parent)
            { _texts = parent; }


        // Get the current trav val.
        public float GetTrav()
            { return _travVal; }
        // Get the current throb val.
        public float GetThrob()
            { return _throbVal; }


        // Ignore start time, and wait for the previous effect to finish before starting this one.
        public void WaitForPreviousToFinishBeforeStarting(bool flag=true)
            { _wantsPrevToFinishBeforeStarting = flag; }
        public bool WantsPreviousToFinishFirstBeforeStarting()
            { return _wantsPrevToFinishBeforeStarting; }


        // The amount of time to wait before the effect stats, from the time it is queued.
        public void SetTimeToWaitBeforeStarting(double t)
            { _startWaitTime = t; _startWaitTimeVar = 0.0;}
        // The amount of time the effect runs for before finishing.
        public void SetTimeToRun(double t)
            { _runTime = t; _runTimeVar = 0.0; }
        // The amount of time after the effect has run to wait until finishing.
        public void SetTimeToWaitBeforeEnding(double t)
            { _endWaitTime = t; _endWaitTimeVar = 0.0; }
        // Set whether to repeat the effect when finished.
        public void RepeatWhenDone(bool repeat=true)
            { _repeatWhenDone = repeat; }

        // Returns whether the effect has finished.
        public bool IsDone()
        {
            // Only state 2 counts; an effect in its end wait (state 1) is not yet done.
            if (_done == 2) return true;
            return false;
        }


        /// <summary>
        /// SetupStringTraverse must come first, because SetupTraverse reads
        /// _stringTravVar. The Setup calls mark features active, so those flags are cleared again
        /// afterwards.
        /// </summary>
        internal TextEffectsEffect(Program program, TextEffects parent)
        {
            _program = program;
            _texts = parent;

            // Clear out any old vars first.
            SetupStringTraverse(TraverseVar.TraverseType.Unset, 0.0f, 1.0f, 0.0f, 0.0f);
            SetupTraverse(TraverseVar.TraverseType.Unset, 0.0f, 0.0f, 0.0f);
            // SetupWait has no way to switch off, so the flag is cleared directly.
            _waitActive = false;
            SetupMove(0.0f, 0.0f, 0.0f);
            SetupFade(TraverseVar.TraverseType.Unset, 0.0f, 0.0f, 0.0f);
            SetupSetColour(new ColourRGBA(1.0f, 1.0f, 1.0f, 1.0f));
            _setColourActive = false;
            SetupChangeColours(new ColourRGBA(1.0f, 1.0f, 1.0f, 1.0f), new ColourRGBA(1.0f, 1.0f, 1.0f, 1.0f), 0.0f, 0.0f, 0.0f);
            _changeColoursActive = false;
            SetupThrob(0.0f, 0.0f, 0.0f);
            SetupRotate(false,false,false, false, 0.0f,0.0f, false,false);
            SetupScale(false,false,false, false,0.0f,0.0f, false,false);
            SetupBounce(0,0.0f);
            WaitForPreviousToFinishBeforeStarting(false);
            SetTimes(0.0, 0.0, 0.0);
            RepeatWhenDone(false);
            _throbVal = 0.0f;
            _throbAng = 0.0f;
            _started = false;
            // Every Setup call above leaves timers unarmed; the effect is not started and not
            // finished.
            _done = 0;
        }

        // Set the three timers all at once.
        public void SetTimes(double startWaitTime, double runTime, double endWaitTime)
        {
            // The three setters each clear their deadline, so calling this mid-effect restarts
            // timing for any phase not yet reached.
            SetTimeToWaitBeforeStarting(startWaitTime);
            SetTimeToRun(runTime);
            SetTimeToWaitBeforeEnding(endWaitTime);
        }

        public void SetupStringTraverse(TraverseVar.TraverseType travType, float travSpeed=1.0f, float travMult=1.0f, float travBase=0.0f, float pulseVal=0.0f)
        {
            // The string traverse value starts at the traverse's current position times travMult
            // plus travBase; e.g. a position of 0 with base -0.5 gives -0.5.
            _stringTravMult = travMult;
            _stringTravBase = travBase;
            _stringTravVar = new TraverseVar(_program, travType, travSpeed);
            _stringTravVal = _stringTravVar.CurrentPos;
            _stringTravVal *= _stringTravMult;
            _stringTravVal += _stringTravBase;
            _stringPulseVal = pulseVal;
            _stringTravValLooped = false;
        }
        public void SetupTraverse(TraverseVar.TraverseType travType, float travSpeed, float travMult, float travBase)
        {
            _travVar = new TraverseVar(_program, travType, travSpeed);
            // The initial value comes from the string traverse's position, not from the new
            // _travVar, which is why the string traverse must already exist.
            _travVal = _stringTravVar.CurrentPos;
            _travMult = travMult;
            _travBase = travBase;
            _travValLooped = false;
        }
        /// <summary>
        /// Marks this as a wait effect, which Tick ends on its first run tick.
        /// </summary>
        public void SetupWait()
        {
            _waitActive = true;
        }
        public void SetupMove(float sx, float sy, float sz)
        {
            _moveSpeed = new Vector3(sx, sy, sz);
            // Any non-zero component turns moving on; all zeros turn it off.
            if (sx != 0.0f || sy != 0.0f || sz != 0.0f)
                _moveActive = true;
            else
                _moveActive = false;
        }
        public void SetupFade(TraverseVar.TraverseType fadeType, float fadeSpeed, float fadeMult, float fadeBase)
        {
            _fadeVar = new TraverseVar(_program, fadeType, fadeSpeed);
            // For a fade-out with mult 1 and base 1, a traverse position of 0 gives a starting
            // value of 1.
            _fadeVal = _fadeVar.CurrentPos*fadeMult + fadeBase;
            _fadeMult = fadeMult;
            _fadeBase = fadeBase;
        }
        public void SetupSetColour(ColourRGBA col)
        {
            _setCol = col;
            // Calling this always marks the set colour active; the constructor clears it again
            // afterwards.
            _setColourActive = true;
        }
        public void SetupChangeColours(ColourRGBA fromCol, ColourRGBA toCol, double minTimeBetweenChanges, double maxTimeBetweenChanges, float changeSpeed)
        {
            _changeCol_1 = fromCol;
            _changeCol_2 = toCol;
            // Both current and target start at fromCol, so drifting only begins once the first
            // random target is picked.
            _curChangeCol = fromCol;
            _nextChangeCol = fromCol;
            _colChangeMinTime = minTimeBetweenChanges;
            _colChangeMaxTime = maxTimeBetweenChanges;
            _colChangeSpeed = changeSpeed;
            // 0.0 means no delay is armed yet.
            _colChangeNextTime = 0.0;
            _changeColoursActive = true;
        }
        public void SetupThrob(float throbSpeed, float throbMult, float throbBase)
        {
            _throbSpeed = throbSpeed;
            _throbMult = throbMult;
            _throbBase = throbBase;
            // The throb value starts at its base until the first tick runs the sine wave.
            _throbVal = throbBase;
            // Throb only runs with a non-zero speed; multiplier and base alone do not switch it
            // on.
            if (throbSpeed != 0.0f)
                _throbActive = true;
            else
                _throbActive = false;
        }
        public void SetupRotate(bool rx, bool ry, bool rz, bool useStringTrav, float stringTravMult, float stringTravBase, bool useTrav, bool useThrob)
        {
            _rotate = new BVector3d(rx, ry, rz);
            _rotateUsesStringTrav = useStringTrav;
            _rotateStringTravMult = stringTravMult;
            _rotateStringTravBase = stringTravBase;
            _rotateUsesTrav = useTrav;
            _rotateUsesThrob = useThrob;
            // Rotation is active only when at least one axis is selected; the traverse and throb
            // flags are stored either way.
            if (rx || ry || rz)
                _rotateActive = true;
            else
                _rotateActive = false;
        }
        public void SetupScale(bool sx, bool sy, bool sz, bool useStringTrav, float stringTravMult, float stringTravBase, bool useTrav, bool useThrob)
        {
            _scale = new BVector3d(sx, sy, sz);
            _scaleUsesStringTrav = useStringTrav;
            _scaleStringTravMult = stringTravMult;
            _scaleStringTravBase = stringTravBase;
            _scaleUsesTrav = useTrav;
            _scaleUsesThrob = useThrob;
            // Scaling is active only when at least one axis is selected, as for rotation.
            if (sx || sy || sz)
                _scaleActive = true;
            else
                _scaleActive = false;
        }
        public void SetupBounce(sbyte type, float heightMult)
        {
            _bounceType = type;
            _bounceHeightMult = heightMult;
            // Bounce is active only when heightMult is non-zero, whatever the type.
            if (heightMult != 0.0f)
                _bounceActive = true;
            else
                _bounceActive = false;
        }

        /// <summary>
        /// Advances the effect one frame. A finished run handles the end wait and repeats, the
        /// start wait can hold the effect back, and otherwise each active part updates its value.
        /// </summary>
        public void Tick()
        {
            // Once the run is over, no effect values change; they keep their last values.
            if (_done != 0)
            {
                if (_done == 1)
                {
                    if (_endWaitTime > 0.0)
                    {
                        // The end wait deadline is armed on the first tick after the run ends, so
                        // it counts from then; e.g. end wait 2.0 at time 10.0 finishes at or after
                        // 12.0.
                        if (_endWaitTimeVar == 0.0)
                            _endWaitTimeVar = _program._currentTime + _endWaitTime;
                        if (_program._currentTime >= _endWaitTimeVar)
                        {
                            _endWaitTimeVar = 0.0;
                            _done = 2;
                        }
                    }
                    else
                        _done = 2;
                }

                // A repeating effect is reset in the same tick it reaches state 2, so IsDone never
                // sees it done and the queue never advances past it. Traverses, fade and colours
                // are not reset.
                if (_done == 2 && _repeatWhenDone)
                {
                    _startWaitTimeVar = 0.0;
                    _runTimeVar = 0.0;
                    _endWaitTimeVar = 0.0;
                    _started = false;
                    _done = 0;
                }

                return;
            }

            // Start delay.
            if (!_started)
            {
                if (_startWaitTime > 0.0)
                {
                    // Armed on the first tick, so a start wait of 1.5 first seen at time 4.0 lets
                    // the effect run from 5.5 on.
                    if (_startWaitTimeVar == 0.0)
                        _startWaitTimeVar = _program._currentTime + _startWaitTime;
                    if (_program._currentTime >= _startWaitTimeVar)
                    {
                        _startWaitTimeVar = 0.0;
                        _started = true;
                    }
                    else
                        return;
                }
                else
                    _started = true;
            }

            // Limit on run time.
            if (_runTime > 0.0)
            {
                // The run deadline is armed on the first running tick, after any start wait.
                if (_runTimeVar == 0.0)
                    _runTimeVar = _program._currentTime + _runTime;
                // Past the deadline, the run only ends once each set traverse has looped on its
                // last tick, so the effect may run over until a cycle finishes.
                if (_program._currentTime >= _runTimeVar)
                    if (_stringTravVar.Type == TraverseVar.TraverseType.Unset || _stringTravValLooped)
                        if (_travVar.Type == TraverseVar.TraverseType.Unset || _travValLooped)
                        {
                            _runTimeVar = 0.0;
                            _done = 1;
                            return;
                        }
            }

            // Move effect.
            if (_moveActive)
            {
                // Works on the shared main position by reference, so several move effects running
                // together add up.
                ref Vector3 lettersPos = ref _texts.GetMainPos();

                if (_moveSpeed.X != 0.0f)
                    lettersPos.X += _program._fpsInverse*_moveSpeed.X;
                if (_moveSpeed.Y != 0.0f)
                    lettersPos.Y += _program._fpsInverse*_moveSpeed.Y;
                if (_moveSpeed.Z != 0.0f)
                    lettersPos.Z += _program._fpsInverse*_moveSpeed.Z;

                // The lines' matrices are recomputed right after the position changes.
                _texts.MainPosChanged();
            }

            // A wait effect ends its run on its first running tick, and its end wait then provides
            // the delay.
            if (_waitActive)
                _done = 1;


            bool looped;
            if (_throbActive)
                _throbVal = Misc.SineWaveEffect(ref _throbAng, _program._fpsInverse*_throbSpeed, out looped)*_throbMult + _throbBase;

            if (_stringTravVar != null && _stringTravVar.Type != TraverseVar.TraverseType.Unset)
                _stringTravVal = _stringTravVar.Tick(out _stringTravValLooped)*_stringTravMult + _stringTravBase;
            if (_travVar != null && _travVar.Type != TraverseVar.TraverseType.Unset)
                _travVal = _travVar.Tick(out _travValLooped);

            if (_fadeVar != null && _fadeVar.Type != TraverseVar.TraverseType.Unset)
            {
                _fadeVal = _fadeVar.Tick(out bool looped2)*_fadeMult + _fadeBase;
                // A fade ends its run when its traverse loops, whatever the run time is set to.
                if (looped2)
                    _done = 1;

                // A fade-out (negative speed) that reaches zero or below forces a transparent
                // black set colour, so the text stays hidden once the fade ends.
                if (_fadeVar.Speed < 0.0f && _fadeVal <= 0.0f)
                {
                    _setColourActive = true;
                    _setCol = new ColourRGBA(0.0f, 0.0f, 0.0f, 0.0f);
                    _done = 1;
                }
            }

            if (_changeColoursActive)
            {
                // The current colour moves towards the target at changeSpeed per second, scaled by
                // frame time; the random delay below is only handled while this call returns true.
                if (Misc.MoveColourRGBAAtSpeed(ref _curChangeCol, _nextChangeCol, _colChangeSpeed*_program._fpsInverse, out float hasChanged))
                {
                    if (_colChangeNextTime == 0.0)
                        _colChangeNextTime = _program._currentTime + Misc.RandRangeDouble(_colChangeMinTime, _colChangeMaxTime);
                    if (_program._currentTime >= _colChangeNextTime)
                    {
                        _colChangeNextTime = 0.0;
                        // A random t in 0 to 1 blends the two end colours, so each new target lies
                        // between them; e.g. t 0.25 is a quarter of the way from fromCol to toCol.
                        float t = Misc.RandRangeFloat(0.0f, 1.0f);
                        _nextChangeCol = Engine.Math.InterpolateTwoColourRGBAs(_changeCol_1, _changeCol_2, t);
                    }
                }
            }
        }
    }
}
