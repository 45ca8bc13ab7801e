/*
 * Lets the user pick a country from a scrolling panel and draws a flag beside each visible row.
 * StartingCB connects the panel to CountryFillCountryPanel, which supplies names by index,
 * preselects the local country, creates the flag graphics and sets the note text. RenderCB draws
 * the flags after the main window, briefly widening the panel's area to the left so the crop
 * includes them. Continuing stores the chosen code, destroys the flag graphics unless asked to
 * keep them, and then either calls the continue callback or goes back.
 */
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
	public class CountryCC : CountryCollectionController
	{
		public delegate void ON_CONTINUE_CB(string countryCodeSelected);

		/// <summary>
		/// Holds the chosen code once the user continues with a selection.
		/// </summary>
		public string CountryCodeSelected = "";
		private Countries? _countries;
		private string? _noteText;
		private bool _keepCountryGraphicsCreated;
		private ON_CONTINUE_CB? _onContinueCB;

		/// <summary>
		/// Flag sizes are indexed by the program's current layout value, so layouts 0 to 4 map
		/// here; layout 1, for example, gives 70 by 35.
		/// </summary>
		private readonly float[] _flagWidths = new float[] { 20.0f, 70.0f, 40.0f, 45.0f, 30.0f };
		private readonly float[] _flagHeights = new float[] { 20.0f, 35.0f, 40.0f, 22.0f, 30.0f };

		public CountryCC(MWin mwin, Screens screens, Countries countries, string? noteText, bool keepCountryGraphicsCreated) : base(mwin, screens)
		{
			_countries = countries;
			_noteText = noteText;
			_keepCountryGraphicsCreated = keepCountryGraphicsCreated;
		}

		public void SetOnContinueCB(ON_CONTINUE_CB onContinueCB)
		{
			_onContinueCB = onContinueCB;
		}

		private Dimension[]? _saveAreas;

		public override void StartingCB(object extraData)
		{
			if (_mainWinCountryPanel == null)
			{
				Log.ErrorDoesNotExist();
				return;
			}

			// The panel is set up with 222 items, and the same bound guards
			// CountryFillCountryPanel and the flag loop in RenderCB.
			_mainWinCountryPanel.PanelSetStringsCallback(222, -1, CountryFillCountryPanel);

			int pos = _countries!.GetLocalCountryPos();

			if (pos >= 0)
			{
				_mainWinCountryPanel.PanelSetPos(pos);
				_mainWinCountryPanel.PanelCenterToPosIfPossible();
			}

			// The original areas are captured only on the first start, since the array stays
			// non-null afterwards.
			if (_saveAreas == null)
			{
				_saveAreas = new Dimension[4];

				if (_mainWinTitleText != null)
				{
					_saveAreas[0] = _mainWinTitleText.GetOrigAreaCopy();
				}

				if (_mainWinCountryPanel != null)
				{
					_saveAreas[1] = _mainWinCountryPanel.GetOrigAreaCopy();
				}

				if (_mainWinNoteText != null)
				{
					_saveAreas[2] = _mainWinNoteText.GetOrigAreaCopy();
				}

				if (_mainWinContinueButton != null)
				{
					_saveAreas[3] = _mainWinContinueButton.GetOrigAreaCopy();
				}
			}

			// Graphics are created on every start and destroyed on continue unless
			// _keepCountryGraphicsCreated is set.
			_countries!.CreateGraphics();

			if (_mainWinNoteText != null)
			{
				// A null note shows the default localized note, a note equal to "" hides the note,
				// and any other text is shown as given.
				if (_noteText == null)
				{
					_mainWinNoteText.Text = Languages.LSE("Country_Note", "Your country is used for the game's online features.")?.Text;
					_mainWinNoteText.Show();
				}
				else if (_noteText.Is(""))
				{
					_mainWinNoteText.Hide();
				}
				else
				{
					_mainWinNoteText.Text = _noteText;
					_mainWinNoteText.Show();
				}
			}

		}

		public override void TickCB()
		{
		}

		/// <summary>
		/// Returns a country name for a panel index, or an empty string for an index outside 0 to
		/// 221.
		/// </summary>
		private string CountryFillCountryPanel(int num, Button? unusedParameter1)
		{
			if (num < 0 || num >= 222)
			{
				return "";
			}

			return _countries!.CountryInfos[num].Name!;
		}

		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			if (ci.Button == _mainWinCountryPanel)
			{
				// Panel events other than value 1 are still reported as handled, but do nothing.
				if (ci != null && ci.PanelVal == 1)
				{
					CountryControlContinueCB(_mwin, this);
				}
			}
			else if (ci.Button == _mainWinContinueButton)
			{
				CountryControlContinueCB(_mwin, this);
			}
			else
			{
				return false;
			}

			return true;
		}

		private void CountryControlContinueCB(MWin mwinp, CountryCC cc)
		{
			Log.Assert(mwinp != null, "No mwin");
			Log.Assert(cc != null, "No controller");

			if (cc._mainWinCountryPanel == null)
			{
				Log.ErrorInternalError();
			}
			else
			{
				int selPos = cc._mainWinCountryPanel.PanelGetPos();

				// A position of -1 counts as no selection, so every index of CountryInfos can be
				// picked.
				if (selPos < 0)
				{
					mwinp.PopupMessage((TextContainer?)null, Languages.LSE("Country_PleaseSelectACountryFirst", "Please select a country first"));
				}
				else
				{
					// Records the selection before graphics are destroyed and before the callback
					// runs, so the callback receives the code in its argument and in
					// CountryCodeSelected.
					CountryCodeSelected = _countries!.CountryInfos[selPos].Code!;

					if (!_keepCountryGraphicsCreated)
					{
						_countries!.DestroyGraphics();
					}

					if (_onContinueCB != null)
					{
						_onContinueCB(CountryCodeSelected);
					}
					else
					{
						mwinp.GoBackToPreviousScreen();
					}
				}
			}
		}

		public override void RenderCB(RenderStage renderStage)
		{
			if (renderStage != RenderStage.PostMWin)
			{
				return;
			}

			if (_mainWinCountryPanel == null)
			{
				return;
			}

			if (!_mainWinCountryPanel.PanelGetStartAndEndDisplayPos(out int startPos, out int endPos))
			{
				return;
			}

			// RestoreAfter2D runs at the end only if this call reports that it switched into 2D.
			bool preparedFor2D = _program._graphics!.PrepareFor2DWithOrientationIfNeeded();
			_program._graphics.EnableDefaultBlendingType();

			float flagWidth = _flagWidths[(int)_program.GetCurrentLayout()];
			float flagHeight = _flagHeights[(int)_program.GetCurrentLayout()];

			// Widens the panel's area to the left by 1.5 flag widths just while the crop is set
			// up, then restores it. A flag sits flagWidth + 1 left of its row, so with a width of
			// 70 it needs 71 units of the 105 added.
			float extraCropX = flagWidth * 1.5f;

			Dimension localRect = _mainWinCountryPanel.GetOrigAreaCopy();
			localRect.X -= extraCropX;
			localRect.W += extraCropX;
			_mainWinCountryPanel.SetOrigArea(localRect);
				
			bool canCropPanel = false;

			if (_mainWinCountryPanel.CropRenderAreaToButton())
			{
				canCropPanel = true;
			}

			localRect.X += extraCropX;
			localRect.W -= extraCropX;
			_mainWinCountryPanel.SetOrigArea(localRect);

			if (canCropPanel)
			{
				Dimension? rc4 = _mainWinCountryPanel.PanelGetNthItemsDimension(startPos);
				if (rc4 != null)
				{
					// Flags are never taller than a row: a 35-high flag on 30-high rows is drawn
					// 30 high.
					if (rc4.Value.H < flagHeight)
					{
						flagHeight = rc4.Value.H;
					}
				}
				else
				{
					canCropPanel = false;
				}
			}

			if (canCropPanel)
			{
				_program._graphics.BeginRendering();

				for (int pos = startPos; pos <= endPos; pos++)
				{
					if (pos >= 0 && pos < 222)
					{
						Dimension? rc4 = _mainWinCountryPanel.PanelGetNthItemsDimension(pos);
						if (rc4 != null)
						{
							Dimension cr = new Dimension();
							cr.X = rc4.Value.X - flagWidth - 1.0f;
							// Centers the flag vertically on its row.
							cr.Y = rc4.Value.YCenter - flagHeight / 2.0f;
							cr.W = flagWidth;
							cr.H = flagHeight;
							_countries!.DrawFlag(pos, cr);
						}
					}
				}

				_program._graphics.EndRendering();
				// The crop is undone only on this path, because it was applied only when
				// canCropPanel was set.
				_mainWinCountryPanel.RestoreAfterRenderAreaCrop();
			}

			_program._graphics.DisableBlending();

			if (preparedFor2D)
			{
				_program._graphics.RestoreAfter2D();
			}
		}
	}
}
