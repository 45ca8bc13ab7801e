using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using Microsoft.Xna.Framework;

namespace BrasaRix
{
	/// <summary>
	/// String line for generator.
	/// </summary>
	public class TextEffectsLine
	{
		//Is set when constructed.
		Program _program;
		/// <summary>
		/// Letters reach this through their parent and compare it with their own copy before
		/// building matrices.
		/// </summary>
		internal TextEffects _texts;
		int _lineNum;

		//Set or reset in `ResetVars()`.
		string _str;
		int _strLen;
		float _strLen2;
		float _totalStringWidth;
		float _letterDistance;
		float _justifyXAdd;
		float _xposAdj;
		List<TextEffectsLetter> _letters;
		bool _stringPosSet, _stringRotSet, _stringScaleSet;
		Vector3 _stringPos, _stringRot, _stringScale;
		internal Matrix _stringMat;

		//
		//General.
		//

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="program">Program pointer.</param>
		/// <param name="parent">Pointer to `TextEffects` parent.</param>
		/// <param name="lineNum">Constant line number.</param>
		internal TextEffectsLine(Program program, TextEffects parent, int lineNum)
		{
			//Main variables.
			_program = program;
			_texts = parent;
			_lineNum = lineNum;

			//Other variables that should be reset.
			_letters = new List<TextEffectsLetter>();
			// _letters must exist first because ResetVars calls CalcStringMatrix, which walks the
			// letters.
			ResetVars();
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~TextEffectsLine()
		{
			Exit();
		}

		/// <summary>
		/// Sets temporary parent.
		/// </summary>
		public void SetParent(TextEffects parent)
		{
			_texts = parent;

			//Set parent on letters.
			for(int i = 0; i < _strLen; i++)
				_letters[i].SetParents(this, parent);
		}

		//
		//General functions.
		//

		/// <summary>
		/// Resets all of the variables.
		/// </summary>
		public void ResetVars()
		{
			_strLen = 0;
			_strLen2 = 0.0f;
			_totalStringWidth = 0.0f;
			_letterDistance = 0.0f;
			_justifyXAdd = 0.0f;
			_xposAdj = 0.0f;
			//No letters in this line. They are usually deleted on string length change.

			_stringPos = Vector3.Zero;
			_stringPosSet = false;
			_stringRot = Vector3.Zero;
			_stringRotSet = false;
			_stringScale = new Vector3(1.0f, 1.0f, 1.0f);
			_stringScaleSet = false;
			// _strLen is already 0 here, so no letters are touched; only _stringMat is rebuilt.
			CalcStringMatrix();
		}

		/// <summary>
		/// Returns whether has a string or not.
		/// </summary>
		public bool IsSetup()
		{
			if(this._str.IsEmpty())
				return false;
			return true;
		}

		/// <summary>
		/// Sets a string for the line.
		/// </summary>
		/// <param name="str">String. Can be empty too.</param>
		/// <param name="justifyXAdd">[Optional] Amount to add to string if italics, to make it the same world x as if were not in italics.</param>
		/// <param name="xposAdj">[Optional] Amount to adjust x position, left or right.</param>
		public bool SetLineString(string str, float justifyXAdd, float xposAdj)
		{
			//Handle empty string.
			this._str = null;
			this._letters.Clear();
			this._strLen = 0;

			//Set variables.
			this._justifyXAdd = justifyXAdd;
			this._xposAdj = xposAdj;

			//Handle an empty string quickly.
			if(str == null || str.IsEmpty())
				return true;
			int strLength = str.Length;

			//Is a a valid string.
			this._str = str;

			//Get its number of letters in the string.
			if(this._str.Length == 0)
				return false;
			this._strLen = this._str.Length;
			this._strLen2 = (this._strLen-1) / 2.0f;

			//Get number of spaces in the string.
			int numSpaces = 0;
			for(int i = 0; i < this._strLen; i++)
			{
				//Create letter.
				TextEffectsLetter e = new TextEffectsLetter(this._program, this, this._texts);
				e.SetIndex(i, this._strLen);
				e.SetLetter(str[i]);

				//Insert letter.
				this._letters.Add(e);

				//Set parents from letters. Should be error if the parent is not set, but not bothering checking that as is unlikely. We also know that the grandparent is parent of the parent and the parent is set.
				for(int j = 0; j < this._letters.Count; j++)
					this._letters[j].SetParents(this, this._texts);

				//Check number of spaces.
				if(str[i] == ' ')
					numSpaces++;
			}

			//Set the individual letter widths and percentage positions.
			if(this._texts._font != null || this._texts._tex != null)
			{
				//Handle letter distance and total string width.
				this._totalStringWidth = 0.0f;
				this._letterDistance = 1.0f;
				if(this._texts._font != null)
					this._texts._font.SetScale(1.0f, 1.0f);

				//Get additional width for spaces if needed.
				float spaceWidthAdj = 0.0f;
				if(this._justifyXAdd > 0.0f && numSpaces > 0)
				{
					// Justification width is spread evenly over spaces; with no spaces it is
					// dropped.
					spaceWidthAdj = this._justifyXAdd / numSpaces;
				}

				//Get total string width.
				for(int i = 0; i < strLength; i++)
				{
					float xWidth;
					if(this._texts._font != null)
					{
						xWidth = this._texts._font.GetCharWidth(str[i]);
					}
					else
					{
						//In this case we are not doing letter distance overriding and string length is thus 1. (We will only have one character.)
						xWidth = 1.0f;
					}
					if(spaceWidthAdj > 0.0f && str[i] == ' ')
						xWidth += spaceWidthAdj;

					this._totalStringWidth += xWidth;
				}
				if(this._totalStringWidth <= 0.0f)
				{
					Log.ErrorInternalError();
					// Keeps the percentage division below from producing infinity or NaN.
					this._totalStringWidth = 0.01f;
				}
				//Adjust the width slightly. That determines where the first letter begins, which can be adjusted like this.
				this._totalStringWidth += this._xposAdj;

				//Set percentages for positions within string.
				float curCharTotal = this._xposAdj;
				for(int i = 0; i < strLength; i++)
				{
					float xWidth;
					if(this._texts._font != null)
					{
						xWidth = this._texts._font.GetCharWidth(str[i]);
					}
					else
					{
						//In this case we are not doing letter distance overriding and string length is thus 1. (We will only have one character.)
						xWidth = 1.0f;
					}
					//Set width.
					this._letters[i].SetWidth(xWidth);

					if(spaceWidthAdj > 0.0f && str[i] == ' ')
						xWidth += spaceWidthAdj;

					// Example: widths 2, 2, 4 with total 8 place centres at 0.125, 0.375 and 0.75.
					this._letters[i].SetPercXPosInString((curCharTotal + xWidth/2) / this._totalStringWidth);

					//Increment.
					curCharTotal += xWidth;
				}
			}
			else
			{
				Log.NoteBad("Should set the font or texture first");
			}
			if(this._strLen > 0.0f)
			{
				// Average width per letter; UpdateLetterDistances multiplies by _strLen, so
				// together they give the total width.
				this._letterDistance = this._totalStringWidth / this._strLen;
			}
			else
			{
				Log.ErrorInternalError();

				//Make distance whatever.
				this._letterDistance = 1.0f;
			}

			//Update letter distances.
			UpdateLetterDistances();

			return true;
		}

		/// <summary>
		/// Updates the string.
		/// </summary>
		/// <returns>Whether successful or not.</returns>
		public bool UpdateString()
		{
			//Forward to function that makes a new string.
			return SetLineString(this._str, this._justifyXAdd, this._xposAdj);
		}

		/// <summary>
		/// Updates letter distances.
		/// </summary>
		public void UpdateLetterDistances()
		{
			//Go through every letter and update it's letter distances.
			for(int i = 0; i < this._strLen; i++)
			{
				TextEffectsLetter e = this._letters[i];
				// (perc - 0.5) * total width centres the line on x = 0, with letters to the left
				// negative.
				e._stringXpos = (-0.5f + e._percXposInString) * this._strLen * this._letterDistance * this._texts._lettersDistanceMult * this._texts._fontScale.X * this._program._window._xWidescreenRatioForTexts;
				e.CalcMatrix();
			}
		}

		/// <summary>
		/// Calcs string matrix.
		/// </summary>
		public void CalcStringMatrix()
		{
			// Each later line sits one scaled line height lower than the one before.
			float plusY = -_lineNum * this._texts._fontH * this._texts._lineDistMult * this._texts._fontScale.Y;	//Line one should be at the top (moving down means moving negative).

			if(this._stringPosSet == true)
				this._stringMat = Matrix.CreateTranslation(this._texts._mainPos.X + this._stringPos.X, this._texts._mainPos.Y + this._stringPos.Y + plusY, this._texts._mainPos.Z + this._stringPos.Z);
			else
				this._stringMat = Matrix.CreateTranslation(this._texts._mainPos.X, this._texts._mainPos.Y + plusY, this._texts._mainPos.Z);

			//Apply rot.
			if(this._stringRotSet == true)
			{
				Matrix rot = this._stringRot.CreateRotationXYZ();
				this._stringMat = Matrix.Multiply(rot, this._stringMat);
			}
			//Apply scale.
			if(this._stringScaleSet == true)
			{
				Matrix scale = Matrix.CreateScale(this._stringScale);
				this._stringMat = Matrix.Multiply(scale, this._stringMat);
			}

			//Flag need to call `CalcMatrix()` on all letters.
			for(int i = 0; i < this._strLen; i++)
				this._letters[i].CalcMatrix();
		}

		//
		//Set/get functions.
		//
		
		/// <summary>
		/// Gets a letter.
		/// </summary>
		public TextEffectsLetter GetLetter(int letterNum)
		{
			// Checks against the list count as well as _strLen, so a cleared list cannot be
			// indexed.
			if(this._strLen == 0 || letterNum < 0 || letterNum >= this._letters.Count)
			{
				Log.Error("Bad letter num " + letterNum.ToString() + ".");
				return null;
			}
			return this._letters[letterNum];
		}

		//
		//Functions.
		//

		/// <summary>
		/// Tick function.
		/// </summary>
		public bool Tick()
		{
			//No need to do anything if there is no letters.
			if(this._strLen == 0)
				return false;

			//Tick all of the letters.
			for(int l = 0; l < this._strLen; l++)
				this._letters[l].Tick();

			return true;
		}

		/// <summary>
		/// Render function.
		/// </summary>
		public void Render()
		{
			//No need to do anything if there is no letters.
			if(this._strLen == 0)
				return;

			//Render all of the letters.
			for(int l = 0; l < this._strLen; l++)
				this._letters[l].Render();
		}
		
		/// <summary>
		/// Destructor `-` cleanup function.
		/// </summary>
		public void Exit()
		{
			//Clear letters.
			_letters.Clear();

			//Reset variables.
			this._str = null;
			this._strLen = 0;
			// ResetVars does not clear _justifyXAdd or _xposAdj the way SetLineString uses them;
			// it zeroes them directly.
			this.ResetVars();
		}
	}
}
