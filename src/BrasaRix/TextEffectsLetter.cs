using System;
using System.Linq;
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrasaRix
{
	/// <summary>
	/// Letter for "text effects" generator.
	/// </summary>
	public class TextEffectsLetter
	{
		//Is set when constructed.
		private Program _program;
		private TextEffectsLine _parent;
		private TextEffects _texts;

		//Set/reset.
		private char _letter;
		private TextContainer _letterStr;

		int _index;
		float _distFromStringCenter, _distFromStringStart;
		float _width;
		internal float _percXposInString;
		internal float _stringXpos;
		float _alpha;
		bool _hasCol;
		ColourRGBA _col;
		TexCoords _tcs;
		Dimension _texPos;
		bool _posSet, _rotSet, _scaleSet;
		Vector3 _pos, _rot, _scale;
		Matrix _mat, _incParentMat;

		//
		//General.
		//

		/// <summary>
		/// Constructor.
		/// </summary>
		internal TextEffectsLetter(Program program, TextEffectsLine parent, TextEffects grandParent)
		{
			//If are passed null then someone made a mistake.
			//Not going to have lots of errors in the constructor, so just assuming they are correct.
			//Also have parents under two conditions. One is that they dynamically make letters.
			//They'd have an error already by that time in most cases. The other is within "SetLine()" in "TextEffects". If parents are set then _texts._line[n] needs to already be set.
			_program = program;
			_parent = parent;
			_texts = grandParent;

			// Every member is set here so a letter is drawable before SetLetter, SetWidth or
			// SetIndex are called.
			this._letter = '\0';
			this._letterStr = new TextContainer();

			this._index = -1;
			this._distFromStringCenter = 0.0f;
			this._distFromStringStart = 0.0f;
			this._width = 0.0f;
			this._percXposInString = 0.0f;
			this._stringXpos = 0.0f;
			// -99 is the sentinel for "no fade this tick"; Tick and Render compare against this
			// exact value, so a real fade of -99 would be ignored.
			this._alpha = -99.0f;
			this._hasCol = false;
			this._col = new ColourRGBA(1.0f, 1.0f, 1.0f, 1.0f);
			this._tcs = new TexCoords(0.0f, 0.0f, 1.0f, 1.0f);
			this._texPos = new Dimension(-0.5f, -0.5f, 1.0f, 1.0f);
			this._pos = new Vector3(0.0f, 0.0f, 0.0f);
			this._posSet = false;
			this._rot = new Vector3(0.0f, 0.0f, 0.0f);
			this._rotSet = false;
			this._scale = new Vector3(1.0f, 1.0f, 1.0f);
			this._scaleSet = false;
			// CalcMatrix reads _parent._texts, so the parent passed in must be non-null or
			// construction throws.
			this.CalcMatrix();
		}

		/// <summary>
		/// Sets parents.
		/// </summary>
		public void SetParents(TextEffectsLine parent, TextEffects grandParent)
		{
			if(parent == null || grandParent == null)
			{
				Log.ErrorInternalError();
				return;
			}

			// A line and its letters must share the same TextEffects; a mismatched pair is
			// rejected and the old parents are kept.
			if(parent._texts != grandParent)
			{
				Log.ErrorInternalError();
				return;
			}

			this._parent = parent;
			this._texts = grandParent;
		}

		/// <summary>
		/// Sets index.
		/// </summary>
		public void SetIndex(int index, int totalStringLen)
		{
			//This should be excessive because called in strings when they are made.
			this._index = index;
			// Maps the index onto [-0.5, 0.5] around the centre. With 5 letters, index 0 gives
			// -2/4 = -0.5 and index 4 gives 0.5.
			this._distFromStringCenter = index - ((totalStringLen-1)/2.0f);
			// A single letter keeps 0 here instead of dividing by zero, so it sits at the centre
			// and its start distance is 0.5.
			if(totalStringLen > 1)
				this._distFromStringCenter /= (totalStringLen-1);
			// Shifts the range to [0, 1] from the first letter to the last, which is the scale
			// effects use for _stringTravVal.
			this._distFromStringStart = this._distFromStringCenter + 0.5f;
		}

		/// <summary>
		/// Sets width of character.
		/// </summary>
		public void SetWidth(float width)
		{
			this._width = width;

			//This should also be excessive because it can be reset in the lines.
			float x = this._texts._fontScale.X * this._program._window._xWidescreenRatioForTexts * this._width,
				y = this._texts._fontScale.Y * this._program._window._yNarrowscreenRatioForGUI * this._texts._fontH;
			//Maybe not always needed. Could change when rendering mode changes.
			this._texPos = new Dimension(-x/2, -y/2, x, y);
		}

		/// <summary>
		/// Sets percentage x position in string.
		/// </summary>
		public void SetPercXPosInString(float percXpos)
		{
			this._percXposInString = percXpos;
		}

		/// <summary>
		/// Sets texture coordinates, if this is doing a texture render.
		/// </summary>
		public void SetTextureCoordinates(float tu1, float tv1, float tu2, float tv2)
		{
			this._tcs.SetFrom(tu1, tv1, tu2, tv2);
		}

		/// <summary>
		/// Sets letter.
		/// </summary>
		public void SetLetter(char letter)
		{
			this._letter = letter;
			this._letterStr.SetText(letter.ToString());
		}

		//
		//Matrix functions.
		//

		/// <summary>
		/// Calculates matrix for just letter, not from string center.
		/// </summary>
		public void CalcMatrix()
		{
			// A letter whose parent belongs to another TextEffects keeps its previous matrix
			// instead of mixing transforms.
			if(this._parent._texts != this._texts)
			{
				Log.ErrorInternalError();
				return;
			}

			if(this._posSet)
			{
				// _stringXpos is always applied, and the bounce or effect offset is added on top
				// of it.
				this._mat = Matrix.CreateTranslation(this._stringXpos + this._pos.X, this._pos.Y, this._pos.Z);
			}
			else
			{
				this._mat = Matrix.CreateTranslation(this._stringXpos, 0.0f, 0.0f);
			}

			if(this._rotSet)
			{
				Matrix rot = _rot.CreateRotationXYZ();
				// Multiply(rot, mat) applies the rotation before the translation, so the letter
				// turns about its own centre, not the line origin.
				this._mat = Matrix.Multiply(rot, this._mat);
			}
			if(this._scaleSet)
			{
				Matrix scale = Matrix.CreateScale(this._scale);
				// Scale is multiplied in last, so it is applied first: scale, then rotate, then
				// translate.
				this._mat = Matrix.Multiply(scale, this._mat);
			}

			// Line transform is applied after the letter's own, so line rotation and scale act on
			// the whole line.
			this._incParentMat = Matrix.Multiply(this._mat, this._parent._stringMat);
		}

		//
		//Functions.
		//

		/// <summary>
		/// Tick function.
		/// </summary>
		public void Tick()
		{
			bool calcMatrixNeeded = false;

			//Reset some variables.
			if(this._posSet == true)
				this._posSet = false;
			// Position, rotation and scale flags are cleared every tick, so a transform lasts only
			// while an effect keeps setting it.
			if(this._rotSet == true)
				this._rotSet = false;
			if(this._scaleSet == true)
				this._scaleSet = false;

			if(this._hasCol == true)
				this._hasCol = false;
			// Fade is re-applied each tick; with no active fade effect, Render uses the plain
			// colour.
			if(this._alpha != -99.0f)
				this._alpha = -99.0f;

			//Effects are based on `_distFromStringStart`, which is the relative position of the letter within a string [0.0f, 1.0f].
			//(0.0f is at the start of the string and 1.0f is at the end of the string.)
			//An effect on a particular letter will be strongest when it's `_stringTravVal` matches that value.
			//This value is calculated by first working out the raw difference between the `_distFromStringStart` value and the `_stringTravVal`.
			//This raw value is subtracted from 1.0f and then made modified so that:
			//  If it is negative, it is reset to 0.0f.
			//  If it is above 1.0f, it is reset to 1.0f.
			//  Then `_stringPulseVal` is used in combination to either leave the value the way it is (_stringPulseVal is 1.0f) or effectively make the pulse "speed up" (_stringPulseVal is greater than 1.0f).
			for(int i = this._texts._startEffectNum; i <= this._texts._endEffectNum; i++)
			{
				// Effects run in index order; a later effect overwrites alpha, colour and the same
				// axes set by an earlier one.
				TextEffectsEffect effect = this._texts._effects[i];

				//Work out the strength of the effect if it were a string effect.
				float strength = 1.0f - Engine.Math.Fabs(effect._stringTravVal - this._distFromStringStart);
				if(strength < 0.0f)
					strength = 0.0f;
				if(strength > 1.0f)
					strength = 1.0f;
				if(effect._stringPulseVal > 0.0f)
					strength = (float)System.Math.Pow(strength, effect._stringPulseVal);

				//Do effects.
				
				//Fade.
				if(effect._fadeVal != 0.0f)
					this._alpha = effect._fadeVal;
				
				//Set colour.
				if(effect._setColourActive == true)
				{
					this._col.CopyFrom(effect._setCol);
					this._hasCol = true;
				}
				//Change colours.
				if(effect._changeColoursActive == true)
				{
					// Changing colours wins over a set colour in the same effect because it is
					// copied second.
					this._col.CopyFrom(effect._curChangeCol);
					this._hasCol = true;
				}

				//Rotate.
				if(effect._rotateActive == true)
				{
					float r = 0.0f;

					//Work out rotational strength.
					if(effect._rotateUsesStringTrav == true)
					{
						r = strength * effect._rotateStringTravMult + effect._rotateStringTravBase;
						if(effect._rotateUsesThrob == true)
							r *= effect._throbVal;
					}
					if(effect._rotateUsesTrav == true)
					{
						//Work out the strength of the effect if it were a rotational (as opposed to string) effect.
						float rotStrength = 1.0f - Engine.Math.Fabs(effect._travVal - this._distFromStringStart);
						r += rotStrength * effect._travMult + effect._travBase;
					}
					// When both string travel and throb are used, throb is multiplied in twice,
					// here and in the string-travel branch.
					if(effect._rotateUsesThrob == true)
						r *= effect._throbVal;

					//Apply it individually to rotation axis.
					if(effect._rotate.X == true)
						this._rot.X = r;
					if(effect._rotate.Y == true)
						this._rot.Y = r;
					if(effect._rotate.Z == true)
						this._rot.Z = r;

					//Flag need to calculate matrix.
					this._rotSet = true;
					calcMatrixNeeded = true;
				}

				//Scale.
				if(effect._scaleActive == true)
				{
					float s = 1.0f;

					//Work out scale strength.
					if(effect._scaleUsesStringTrav == true)
					{
						s = strength * effect._scaleStringTravMult + effect._scaleStringTravBase;
					}
					if(effect._scaleUsesTrav == true)
					{
						//Work out the strength of the effect if it were a travelling (as opposed to string) effect.
						float scaleStrength = 1.0f - Engine.Math.Fabs(effect._travVal - this._distFromStringStart);
						// Unlike rotation, which adds, the travelling term multiplies the
						// string-travel scale, starting from 1 if string travel is off.
						s *= scaleStrength * effect._travMult + effect._travBase;
					}
					//Apply throb.
					if(effect._scaleUsesThrob == true)
						s *= effect._throbVal;

					//Apply it individually to scale axis.
					if(effect._scale.X == true)
						this._scale.X = s;
					if(effect._scale.Y == true)
						this._scale.Y = s;
					if(effect._scale.Z == true)
						this._scale.Z = s;

					//Flag need to calculate matrix.
					this._scaleSet = true;
					calcMatrixNeeded = true;
				}

				//Bounce.
				if(effect._bounceActive == true)
				{
					switch(effect._bounceType)
					{
					case 0:
						// Bounce height is in font-height units, so it grows with the font size.
						this._pos.Y = strength * this._texts._fontH * effect._bounceHeightMult;
						break;
					case 1:
						this._pos.Y = (float)System.Math.Sin(strength * (float)(System.Math.PI / 2.0)) * this._texts._fontH * effect._bounceHeightMult;
						break;
					case 2:
						this._pos.Y = ((float)System.Math.Exp(strength) - 1.0f) * this._texts._fontH * effect._bounceHeightMult;
						break;
					case 3:
						// Exp(strength) is at least 1 for strength of 0 or more, so this type
						// moves letters down or not at all.
						this._pos.Y = (1.0f - (float)System.Math.Exp(strength)) * this._texts._fontH * effect._bounceHeightMult;
						break;
					default:
						break;
					}

					this._posSet = true;
					// Any unknown bounce type still sets _posSet, so the last Y value is reused.
					calcMatrixNeeded = true;
				}
			}

			//Calc matrix if it was needed.
			if(calcMatrixNeeded == true)
				this.CalcMatrix();
		}

		/// <summary>
		/// Render function.
		/// </summary>
		public void Render()
		{
			//Handle transform.
			this._program._graphics.SetTransformMatrix(ref this._incParentMat);

			// The texture path takes priority; the font is not drawn at all when a texture is set.
			if(this._texts._tex != null)
			{
				if(this._texts._drawShadow == true)
				{
					Log.ErrorNotImplemented();
				}
				if(this._alpha != -99.0f)
				{
					if(this._hasCol == true)
						this._texts._tex.SetColour(this._col.R, this._col.G, this._col.B, this._col.A * this._alpha);
					else
						this._texts._tex.SetColour(this._texts._textColour.R, this._texts._textColour.G, this._texts._textColour.B, this._texts._textColour.A * this._alpha);
				}
				else
				{
					if(this._hasCol == true)
						this._texts._tex.SetColour(this._col);
				}
				this._texts._tex.SetTexCoords(this._tcs);
				this._texts._tex.SetPositionPure(this._texPos);

				//The letter should effectively be scaled and positioned to its position.
				this._texts._tex.Draw();
				// The texture path returns early; shadows are not drawn for textures.
				return;
			}
			
			if(this._texts._font != null)
			{
				//Update transform.
				this._texts._font.UpdateTransformMatrixPure2();

				//Handle shadow.
				if(this._texts._drawShadow == true)
				{
					float textA = this._texts._shadowColour.A;
					// Shadow alpha follows the letter's fade and colour alpha, so a faded letter's
					// shadow fades with it.
					if(this._alpha != -99.0f)
					{
						if(this._hasCol == true)
							textA *= this._alpha * this._col.A;
						else
							textA *= this._alpha;
					}
					else
					{
						if(this._hasCol == true)
							textA *= this._col.A;
					}

					//Set colour.
					this._texts._font.SetColour(this._texts._shadowColour.R, this._texts._shadowColour.G, this._texts._shadowColour.B, textA);
					this._texts._font.DrawStringAlign(0.0f + this._texts._shadowOffset.X, 0.0f + this._texts._shadowOffset.Y, this._letterStr, false);
				
					//Set text colour.
					if(!this._hasCol && this._alpha == -99.0f)
						this._texts._font.SetColour(this._texts._textColour);
				}
				//Handle actual font colour.
				if(this._alpha != -99.0f)
				{
					if(this._hasCol == true)
						this._texts._font.SetColour(this._col.R, this._col.G, this._col.B, this._col.A * this._alpha);
					else
						this._texts._font.SetColour(this._texts._textColour.R, this._texts._textColour.G, this._texts._textColour.B, this._texts._textColour.A * this._alpha);
				}
				else
				{
					if(this._hasCol == true)
						this._texts._font.SetColour(this._col);
				}
				//Draw letter.
				//The letter should effectively be scaled and positioned to its position.
				this._texts._font.DrawStringAlign(0.0f, 0.0f, this._letterStr, false);
			}
		}
	}
}
