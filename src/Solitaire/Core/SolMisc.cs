/*
 * Provides HUD helpers for the solitaire screen. It lays out button sizes and positions in a
 * 640×480 virtual space, choosing between the _M constants on mobile and the _D constants
 * elsewhere. It also draws a two-stage text banner along the bottom, caches a clock string rebuilt
 * at most once a minute, and checks the battery at most every 30.0 time units from Tick. Setup
 * must run after construction so that the language strings and layout exist, and NewLanguageSet
 * and ResolutionChanged run again when those change. Several button and score methods only return
 * early on mobile.
 */
namespace Solitaire.Core
{
	using Engine;

	//=========================================================================

	public class SolMisc
	{
		//---------------------------------------------------------------------

		Program							_program;
		/// <summary>
		/// Source of the font, textures, scores, timer, battery and user that the methods here
		/// read.
		/// </summary>
		SolGame							_game;

		ColourRGBA						_blendCol = new ColourRGBA(1.0f,1.0f,1.0f,0.0f);

		/// <summary>
		/// The _D set is used by ResolutionChanged on non-mobile platforms and the _M set on
		/// mobile; the widths are scaled and the other values are copied.
		/// </summary>
		const float						BUT_W_D = 70;
		const float						BUT_H_D = 20;
		const float						BUT_X1_D = 0;
		const float						BUT_Y1_D = 0;

		static readonly ColourRGB		TEXT_COLOUR_D = new ColourRGB(0.7f,0.6f,0.4f);
		const float						BUT_SX_D = 0.9f;
		const float						BUT_SY_D = 1.0f;

		const float						BUT_W_M = 100;
		const float						BUT_H_M = 40;
		const float						BUT_X1_M = 0;
		const float						BUT_Y1_M = 0;
		static readonly ColourRGB		TEXT_COLOUR_M = new ColourRGB(0.7f,0.65f,0.5f);
		const float						BUT_SX_M = 1.8f;
		const float						BUT_SY_M = 2.0f;

		TextContainer					_menuButtonText;
		TextContainer					_tutButtonText;

		TextContainer					_clockText;

		float							_butH;
		float							_butW;
		float							_butX1;
		float							_butX1Cen;
		float							_butX2;
		float							_butX2Cen;

		float							_butW3;
		float							_butX3;
		float							_butX3Cen;

		float							_butY1;
		float							_butY1Cen;
		float							_butY2;
		float							_butY2Cen;
		ColourRGB						_textCol;
		Microsoft.Xna.Framework.Vector2
										_butTextScale;

		/// <summary>
		/// Starts at 0, so the first Tick with a battery present checks at once;
		/// CheckBatteryTimeNow resets it to 0 for the same effect.
		/// </summary>
		double							_nextBatteryCheckTime;

		/// <summary>
		/// Null until the first GetTimeStr call, so that first call always builds the text.
		/// </summary>
		double?							_lastCheckTime;

		//=====================================================================

		public SolMisc(SolGame game)
		{
			_game = game;
			if (_game == null)
			{
				Log.Assert(false,"No game.");
			}
			_program = game.GetProgram();
			if (_program == null)
			{
				Log.Assert(false,"No program.");
			}

			// Placeholder values until ResolutionChanged sets the platform-specific ones.
			_textCol = Colour.White;
			_butTextScale = Microsoft.Xna.Framework.Vector2.Zero;
		}

		//---------------------------------------------------------------------

		public void Setup()
		{
			// Language strings are loaded before layout is computed.
			NewLanguageSet();
			ResolutionChanged();
		}

		//---------------------------------------------------------------------

		public void NewLanguageSet()
		{
			_menuButtonText = null;
			_tutButtonText = null;
			_menuButtonText = Engine.Languages.LS(GLanguageRefs.Common_ButtonMenuCaps);
			_tutButtonText = Engine.Languages.LS(GLanguageRefs.Tutorial_ButtonTitleShortCaps);
		}

		//---------------------------------------------------------------------

		public void ResolutionChanged()
		{
			if (Platform.IsMobile() == true)
			{
				// Only the width scales with the widescreen ratio, while height and origin stay
				// fixed.
				_butW = BUT_W_M * _program._window._xWidescreenRatio;
				_butH = BUT_H_M;
				_butX1 = BUT_X1_M;
				_butY1 = BUT_Y1_M;
				_butTextScale.X = BUT_SX_M * _program._window._xWidescreenRatioForTexts;
				_butTextScale.Y = BUT_SY_M * _program._window._yNarrowscreenRatioForGUI;
				_textCol = TEXT_COLOUR_M;
			}
			else
			{
				_butW = BUT_W_D * _program._window._xWidescreenRatio;
				_butH = BUT_H_D;
				_butX1 = BUT_X1_D;
				_butY1 = BUT_Y1_D;
				_butTextScale.X = BUT_SX_D * _program._window._xWidescreenRatioForTexts;
				_butTextScale.Y = BUT_SY_D * _program._window._yNarrowscreenRatioForGUI;
				_textCol = TEXT_COLOUR_D;
			}

			// Button 1 sits at the top-left, button 2 is flush with the right edge at x 640,
			// button 3 is 1.5 times as wide and also flush right, and row 2 sits against the
			// bottom edge at y 480.
			_butX1Cen = _butX1 + (_butW / 2);

			// Desktop with ratio 1.2 gives _butW = 84, _butX2 = 556 and _butX2Cen = 598.
			_butX2 = 640.0f - _butW;
			_butX2Cen = _butX2 + (_butW / 2);

			// Desktop with ratio 1 gives _butW3 = 105, _butX3 = 535 and _butX3Cen = 587.5.
			_butW3 = _butW * 1.5f;
			_butX3 = 640.0f - _butW3;
			_butX3Cen = _butX3 + (_butW3 / 2);

			_butY1Cen = _butY1 + (_butH / 2);

			// Desktop gives _butY2 = 460 and _butY2Cen = 470; mobile gives 440 and 460.
			_butY2 = 480.0f - _butH;
			_butY2Cen = _butY2 + (_butH / 2);
		}

		//---------------------------------------------------------------------

		public float GetMenuButtonWidth()
		{
			return _butW;
		}

		//---------------------------------------------------------------------

		public void RenderPreCards(bool renderBoard = true) // Screen only.
		{
			// Resets the transform so the board draws in screen space.
			_program._graphics.SetTransformMatrixIdentity();
			
			if (renderBoard == true)
			{
				// The board is skipped when GetSets returns null.
				_game.GetSets()?.BoardRender();
			}
		}

		//---------------------------------------------------------------------

		public void RenderPostCards() // Screen only.
		{
		}

		//---------------------------------------------------------------------

		public void RenderScoreAndTime()
		{
			if (Platform.IsMobile() == true)
			{
				// Calling GetTimeStr refreshes the cached clock and, on mobile, pushes it to the
				// status bar.
				TextContainer tc = GetTimeStr();
				return;
			}
		}

		//---------------------------------------------------------------------

		public void RenderMenuButton()
		{
			if (Platform.IsMobile() == true)
			{
				return;
			}
		}

		//---------------------------------------------------------------------

		public void RenderVideoText(float ypos,
									float textScaleMult,
									sbyte stage)
		{
			bool prepared2D = _program._graphics.PrepareFor2DWithOrientationIfNeeded(true);

			// The band runs from ypos down to the bottom of the 480-high space; for example, ypos
			// 440 gives a height of 40 and midY 460.
			float height = 480.0f - ypos;
			float midY = ypos + (height / 2);

			_program._graphics.EnableDefaultBlendingType();

			// Stage 0 uses a fainter background (alpha 0.2) than the other stage (alpha 0.4).
			if (stage == 0)
			{
				_game._scoreBgTex.SetColour(1.0f, 1.0f, 1.0f, 0.2f);
			}
			else
			{
				_game._scoreBgTex.SetColour(1.0f, 1.0f, 1.0f, 0.4f);
			}

			Dimension dim = new Dimension(0,
										  ypos,
										  640.0f,
										  height);
			// Fills the whole 640-wide band at the chosen alpha.
			_game._scoreBgTex.DrawInPartsHorz(dim,
											  15.0f,
											  0.25f,
											  true,
											  true);

			// Blending is switched off before the font prepares its own drawing state.
			_program._graphics.DisableBlending();

			_game.GetFont().SetScale(_butTextScale.X * textScaleMult,
									 _butTextScale.Y * textScaleMult);
			_game.GetFont().PrepareForDrawingWithOrientation(1,
															 true);
			// Stage 0 draws five strings across the band: title at x 10, time at 160, game name at
			// 320, score at 480 and right-aligned text at 630, with the first two at lower alpha.
			if (stage == 0)
			{
				_game.GetFont().SetColour(_textCol.R, _textCol.G, _textCol.B, 0.35f);
				_game.GetFont().DrawStringAlign(160.0f,
												midY,
												_game.GetGameTime().GetTimeStr(),
												false);
				_game.GetFont().DrawStringAlign(480.0f,
												midY,
												_game.GetScores().GetGameScoreStr(),
												false);

				_game.GetFont().SetColour(_textCol.R, _textCol.G, _textCol.B, 0.7f);
				_game.GetFont().DrawStringAlign(10.0f,
												midY,
												Font.TextAlign.Left,
												Font.VertTextAlign.Center,
												new TextContainer("Solitaire 3D"),
												false);
				_game.GetFont().DrawStringAlign(320.0f,
												midY,
												new TextContainer(_game.GetGen().GetCurrentGameName()),
												false);
				_game.GetFont().DrawStringAlign(630.0f,
												midY,
												Font.TextAlign.Right,
												Font.VertTextAlign.Center,
												new TextContainer("TelriLia.com"),
												false);
			}
			else
			{
				_game.GetFont().SetColour(_textCol.R, _textCol.G, _textCol.B, 1.0f);
				_game.GetFont().DrawStringAlign(10.0f,
												midY,
												Font.TextAlign.Left,
												Font.VertTextAlign.Center,
												new TextContainer("For Macs, PCs, iPhones, iPads & Android"),
												false);
				_game.GetFont().DrawStringAlign(630.0f,
												midY,
												Font.TextAlign.Right,
												Font.VertTextAlign.Center,
												new TextContainer("TelriLia.com"),
												false);
			}
			_game.GetFont().RestoreAfterDrawing();

			// Restores 2D state only if the prepare call reported that it changed it.
			if (prepared2D == true)
			{
				_program._graphics.RestoreAfter2D();
			}
		}

		//---------------------------------------------------------------------

		public TextContainer GetTimeStr()
		{
			// Returns the cached text while less than 60.0 units of _currentTime have passed since
			// it was built, the same clock the 30.0 battery interval uses.
			if ((_lastCheckTime.HasValue == true) &&
				(_program._currentTime - _lastCheckTime < 60.0))
			{
				return _clockText;
			}
			Time time = Time.CurrentTimeLocal;
			// Hours above 12 drop by 12, so 15:07 becomes "3:07"; minutes are always two digits
			// via "D2".
			if (time.Hour > 12)
			{
				time.Hour -= 12;
			}

			// The same container is reused, so holders of an earlier return value see the new
			// text.
			if (_clockText == null)
			{
				_clockText = new TextContainer("");
			}
			_clockText.SetText(time.Hour.ToString() + ":" +
							   time.Minute.ToString("D2"));

			_lastCheckTime = _program._currentTime;

			if (Platform.IsMobile() == true)
			{
				_game.GetScreens(false).GetStatbarCC().UpdateClock(_clockText);
			}

			return _clockText;
		}

		//---------------------------------------------------------------------

		public void TurnOnMenuButton(bool now)
		{
			if (Platform.IsMobile() == true)
			{
				return;
			}
		}

		//---------------------------------------------------------------------

		public void TurnOffMenuButton()
		{
			if (Platform.IsMobile() == true)
			{
				return;
			}
		}

		//---------------------------------------------------------------------

		public void CheckBatteryTimeNow()
		{
			_nextBatteryCheckTime = 0;
		}

		//---------------------------------------------------------------------

		public bool Tick(bool mwinOn)
		{
			// Returns false when there is no user, before any battery check, and every path
			// returns false.
			if (_game.GetUser(true) == null)
			{
				return false;
			}

			if (_game.GetBattery() != null &&
				_program._currentTime >= _nextBatteryCheckTime)
			{
				_game.GetBattery().UpdateDetails();
				// Schedules the next battery update 30.0 after the current time.
				_nextBatteryCheckTime = _program._currentTime + 30.0;
			}

			return false;
		}

		//---------------------------------------------------------------------
	}
}
