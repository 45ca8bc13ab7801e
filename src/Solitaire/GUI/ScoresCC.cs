/*
 * Shows the scores screen: a table of either this device's scores or world scores for the current
 * game, filtered by date range and, for world lists, by device type. StartingCB loads the scores
 * object and lays out the controls for the platform and orientation. SetupList rebuilds the table
 * from _scoresList through the _scoresShown row map. GetTabPanelCellText and RenderCB read the
 * column indexes that SetupList last chose. TickCB polls world updates and the timers behind
 * highlights and the Failed label, and the other callbacks change options, run confirmation popups
 * and call SetupList again. StartingCB must run before anything that reads _scores.
 */
using System;
using System.Collections.Generic;

using Engine;
using Engine.GUI;
using Solitaire.Core;
using BrasaRix;

namespace Solitaire.GUI
{
	/// <summary>
	/// Works on the screen's _mainWin* controls, _mwin and _program, none of which are declared in
	/// this class; buttons that ButtonsCallback does not handle are reported back with false.
	/// </summary>
	public class ScoresCC: ScoresCollectionController
	{
		private		SolGame							_game;
		private		GenClass						_gen;
		private		SolScores						_scores;
		private		Scores							_scoresWorld;
		/// <summary>
		/// Index of the first table row to display. UpdateButtonsCB clamps it to
		/// 0.._numScoresShown-1, and FindMeCB moves it so the user's row is visible.
		/// </summary>
		private		int								_viewPos;
		/// <summary>
		/// Count of the unfiltered list. It is reset to 0 together with _scoresList when two or
		/// more entries fail validation.
		/// </summary>
		private		int								_numScores;
		private		List<Scores.Score>				_scoresList;
		/// <summary>
		/// Rows visible at once (10, 15 or 20), chosen by SetupList from the device type and
		/// orientation; FindMeCB uses it to centre the user's row.
		/// </summary>
		private		int								_drawnNum;
		/// <summary>
		/// Index into the shown rows, not into _scoresList, of the first entry with the user's id,
		/// display name and country; -1 when there is none.
		/// </summary>
		private		int								_userFindScoreNum;
		/// <summary>
		/// Index in GameScoresSubset of the user's entry from the last two days; Submit is enabled
		/// only when this is 0 or more.
		/// </summary>
		private		int								_userLocalScoreNum;
		/// <summary>
		/// Row chosen by FindMeCB. While it is -1, TickCB may highlight the most recent local entry
		/// instead.
		/// </summary>
		private		int								_highlightPos;
		/// <summary>
		/// Column indexes into the table; -1 means the column is not shown. SetupList reassigns
		/// them for each list type and layout.
		/// </summary>
		private		int								_colPos;
		private		int								_colDate;
		private		int								_colName;
		private		int								_colCountry;
		private		int								_colDevice;
		private		int								_colTime;
		private		int								_colScore;
		private		int								_numCols;
		/// <summary>
		/// Names longer than this are shortened with "..." in the name column; values of 4 or less
		/// turn shortening off.
		/// </summary>
		private		int								_cutNameAtLen;
		/// <summary>
		/// 0 when idle. UpdateForNewGame sets 1 so TickCB may fetch world scores; the submit paths
		/// set 2 so TickCB rebuilds the local list once _newGameSelectedTime has passed.
		/// </summary>
		private		sbyte							_newGameSelected;
		private		DateTime?						_newGameSelectedTime;
		/// <summary>
		/// Set when the update button shows Failed; TickCB restores the button 3 seconds later and
		/// clears it.
		/// </summary>
		private		DateTime?						_updateFailedTime;
		/// <summary>
		/// Time the newest local entry was first highlighted; TickCB stops re-highlighting it after
		/// one second.
		/// </summary>
		private		DateTime?						_scoreEntryTime;
		/// <summary>
		/// Maps each table row to an index in _scoresList. It has room for 201 rows.
		/// </summary>
		private		int[]							_scoresShown;
		private		int								_numScoresShown;
		/// <summary>
		/// Set after the game speed was changed, so DoneCB can start a new game if play is in
		/// progress.
		/// </summary>
		private		bool							_changedGameSpeed;
		/// <summary>
		/// Passed by ref to Misc.HasTimeRepeated with 0.1f, which decides whether TickCB's body
		/// runs on a given call.
		/// </summary>
		private		double							_repeatTimeVar;


		/// <summary>
		/// Fetches the gen object from the game and asserts that it exists. Sets the -1 "none"
		/// markers and a default column order; SetupList replaces the column order before any table
		/// is built.
		/// </summary>
		public ScoresCC(SolGame game, Screens screens): base(screens)
		{
			_game = game;
			_gen = _game.GetGen();
			Log.Assert(_gen != null, "No gen.");

			_userFindScoreNum = -1;
			_userLocalScoreNum = -1;
			_highlightPos = -1;

			_colPos = 0;
			_colDate = 1;
			_colName = 2;
			_colCountry = 3;
			_colDevice = 4;
			_colTime = 5;
			_colScore = 6;
			_numCols = 7;

			_scoresShown = new int[200 + 1];
		}

		/// <summary>
		/// Prepares the screen each time it is started. AfterResetPopupCB, AfterResetPopup2CB and
		/// AfterSpeedPopup3 also call it to rebuild after scores or the speed change. _scores is
		/// assigned here, so this must run before SetupList or TickCB use it.
		/// </summary>
		public override void StartingCB(object extraData = null)
		{
			if(Platform.IsAndroid() ||
				(Platform.IsDesktop() && _game.GetGameState() == SolGame.GameState.Playing))
			{
				// On Android, or on desktop during play, the escape/back key acts as the Done
				// button.
				_mainWinDoneButton.SetEscapeButtonForParentWindow();
			}

			_scores = _game.GetScores();
			_scoresWorld = _scores.GetScores();
			// The current game's scores are read before any list is built below.
			_scores.ReadCurrentGameScores();

			if(_mainWinWhichChoice != null)
			{
				_mainWinWhichChoice.ChoiceSetStringsLanguageToken(2, "Scores_WhichList");
				// The selection comes from the stored option, and the callback writes the new
				// choice straight back to the options, so WhichCB and SetupList read the option
				// rather than the button.
				_mainWinWhichChoice.ChoiceSetSelAndUpdateCallback((sbyte)_game.GetUserOptions().Scores.Which,
					delegate(Button b)
					{
						_game.GetUserOptions().Scores.Which = (Options.ScoresWhich)(b.ChoiceGetSelSByte());
					});
			}
			if(_mainWinRangeChoice != null)
			{
				// The choice gets NUM_RANGES - 1 entries, and entry i stands for Range i+1, so
				// range 0 is never offered. For example, with NUM_RANGES 5, entries 0..3 map to
				// ranges 1..4.
				_mainWinRangeChoice.ChoiceSetStringsCallback(_scoresWorld.NUM_RANGES - 1, GetRangeStringCB);
				// A stored range of 0 or below, or of NUM_RANGES and above, has no entry, so it
				// falls back to Year before the selection is set.
				if(_game.GetUserOptions().Scores.Range <= 0 ||
					(int)_game.GetUserOptions().Scores.Range >= _scoresWorld.NUM_RANGES)
				{
					_game.GetUserOptions().Scores.Range = BrasaRix.Scores.Range.Year;
				}
				_mainWinRangeChoice.ChoiceSetSel((int)_game.GetUserOptions().Scores.Range - 1, 0);
				// With more than four ranges on desktop, the selected entry is given extra width;
				// GetRangeStringCB gives only that entry the longer text.
				if(_scoresWorld.NUM_RANGES > 4 && Platform.IsDesktop())
				{
					_mainWinRangeChoice.ChoiceSetSelectionExtraWidthMultiplier(2.0f);
				}
			}
			// Keeps the stored device filter inside the entries that exist. There is 1 entry off
			// console and desktop, so there it always becomes 0.
			if(_game.GetUserOptions().Scores.Devices < 0 ||
				_game.GetUserOptions().Scores.Devices >= GetNumDevicesEntries())
			{
				_game.GetUserOptions().Scores.Devices = 0;
			}
			if(_mainWinDevicesChoice != null)
			{
				_mainWinDevicesChoice.ChoiceSetStringsCallback(GetNumDevicesEntries(), GetDevicesStringCB);
				_mainWinDevicesChoice.ChoiceSetSel(_game.GetUserOptions().Scores.Devices, 0);
			}

			if(_mainWinSFriendsChoice != null)
			{
				// The friends choice is hidden; on desktop only its right edge is still used
				// below, to place the devices choice.
				_mainWinSFriendsChoice.Hide();

				// Portrait phone: the which choice shrinks to 3/4 width, and the range choice
				// fills the gap up to Find me with 10-unit margins. For example, which at X 0 and
				// W 200 becomes W 150, and range starts at X 160 with width findMe.X - 170.
				if(Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown() &&
					_mainWinWhichChoice != null && _mainWinRangeChoice != null && _mainWinFindMeButton != null && _mainWinScoresTabPanel != null)
				{
					Dimension d = _mainWinWhichChoice.GetOrigAreaCopy();
					d.W *= 3.0f / 4.0f;
					_mainWinWhichChoice.SetOrigArea(d);
					Dimension c = _mainWinFindMeButton.GetOrigAreaCopy();
					d.X += d.W + 10.0f;
					d.W = c.X - d.X - 10.0f;
					_mainWinRangeChoice.SetOrigArea(d);
					Dimension e = _mainWinScoresTabPanel.GetOrigAreaCopy();
					float y2 = d.Y + d.H + 10.0f;
					// The panel's bottom edge stays put while its top moves to 10 units under the
					// choices, so the height shrinks by the same amount.
					e.H = e.Y + e.H - y2;
					e.Y = y2;
					_mainWinScoresTabPanel.SetOrigArea(e);
				}
				// Tablets and landscape phones do the opposite: the which choice widens by 4/3,
				// with 30-unit gaps around the range choice.
				if(Platform.IsTablet() ||
					(Platform.IsPhone() && _program.IsOrientationLandscapeLeftOrLandscapeRight()))
				{
					if(_mainWinWhichChoice != null && _mainWinRangeChoice != null && _mainWinFindMeButton != null)
					{
						Dimension d = _mainWinWhichChoice.GetOrigAreaCopy();
						d.W *= 4.0f / 3.0f;
						_mainWinWhichChoice.SetOrigArea(d);
						Dimension c = _mainWinFindMeButton.GetOrigAreaCopy();
						d.X += d.W + 30.0f;
						d.W = c.X - d.X - 30.0f;
						_mainWinRangeChoice.SetOrigArea(d);
					}
				}

				if(Platform.IsDesktop())
				{
					// The devices choice is stretched to the friends choice's right edge. The two
					// gaps between the three choices, less 20, are then shared equally as extra
					// width; for example, gaps of 40 and 40 give dist (80 - 20) / 3 = 20.
					_mainWinDevicesChoice.X2 = _mainWinSFriendsChoice.X2;
					float dist = ((_mainWinRangeChoice.X1 - _mainWinWhichChoice.X2) +
							(_mainWinDevicesChoice.X1 - _mainWinRangeChoice.X2) - 20.0f) / 3.0f;
					_mainWinWhichChoice.W += dist;
					_mainWinRangeChoice.W += dist;
					_mainWinDevicesChoice.W += dist;
					// Moving the devices choice left by the width it gained keeps its right edge
					// in place before the group is respaced.
					_mainWinDevicesChoice.X -= dist;
					List<Button> l = new List<Button>();
					l.Add(_mainWinWhichChoice);
					l.Add(_mainWinRangeChoice);
					l.Add(_mainWinDevicesChoice);
					_mainWinWhichChoice.GetWindow().SpaceGroupOfButtons(l,
						horz: true, vert: false);
				}
			}
			if(_mainWinInfoText != null)
			{
				_mainWinInfoText.SetText("");
				_mainWinInfoText.Hide();
			}
			// The New game button is only used on mobile; ButtonsCallback forwards it to the main
			// controller.
			if(!Platform.IsMobile())
			{
				_mainWinNewGameButton.Hide();
			}

			string title = Languages.GetStringFromTokenWithArg("Scores_GamesScores", _gen.GetCurrentGameName());
			_mainWinTitleText.SetText(title);
			if(_mainWinTitleText.GetWindow() != null)
			{
				_mainWinTitleText.GetWindow().SetTitleText(title);
			}

			title = null;
			if(_mainWinTitleText.GetWindow() != null)
			{
				_mainWinTitleText.GetWindow().CenterAllShownButtons(true, true);
			}

			if(Platform.IsMobile() && _game.GetGameState() == SolGame.GameState.MainMenu)
			{
				if(_mainWinBgText != null)
				{
					_mainWinBgText.Hide();
				}
			}

			if(_mainWinSpeedButton != null)
			{
				// Only speeds 0 and 1 exist; any other value is reset to 0 because the value
				// indexes General_GameSpeedList.
				if(_game.GetUserOptions().GameSpeed < 0 || _game.GetUserOptions().GameSpeed >= 2)
				{
					_game.GetUserOptions().GameSpeed = 0;
				}
				_mainWinSpeedButton.SetText(Languages.LS("General_GameSpeedList", _game.GetUserOptions().GameSpeed));
			}

			if(Platform.IsMobile())
			{
				if(_mainWinSpeedButton.GetWindow().GetExtraButton() != null)
				{
					_mainWinSpeedButton.GetWindow().MakeExtraButtonSmaller(2);
					_mainWinSpeedButton.GetWindow().GetExtraButton().SetTransparency(0.75f);
				}
			}

			if(Platform.IsDesktop())
			{
				// Desktop lays out six bottom buttons and phones five, with widths sized from
				// their texts; tablets keep their layout.
				List<Button> l = new List<Button>(new Button [] {
					_mainWinSubmitButton, _mainWinUpdateButton, _mainWinFindMeButton, _mainWinSpeedButton,
					_mainWinSystemButton, _mainWinResetButton });
				Button.DistributeWidthsUsingTextWidths(l);
				_mainWinSpeedButton.GetWindow().SpaceGroupOfButtons(l,
						horz: true, vert: false);
			}
			else if(Platform.IsPhone())
			{
				List<Button> l = new List<Button>(new Button [] {
					_mainWinSubmitButton, _mainWinUpdateButton, _mainWinSpeedButton,
					_mainWinSystemButton, _mainWinNewGameButton });
				Button.DistributeWidthsUsingTextWidths(l);
				_mainWinSpeedButton.GetWindow().SpaceGroupOfButtons(l,
						horz: true, vert: false);
			}

			// WhichCB and RangeCB each clear the list state and call UpdateForNewGame, which
			// rebuilds the table only when ViewingScoresScreen is true. The last call resets the
			// view to the top.
			WhichCB();
			RangeCB(null, null, 0, 0);
			UpdateForNewGame();

			_game.GetScreens().GetMainCC().SetupButtonsForConsoleLayout();

			// On mobile, the first time auto-update is found off and never asked about, it is
			// switched on and marked as asked, without a popup.
			if(Platform.IsMobile() && !_mwin.PopupIsOn() &&
				!_game.GetUserOptions().Scores.UpdateAutomatically &&
				!_game.GetUserOptions().Scores.AskedForAutoUpdate)
			{
				_game.GetUserOptions().Scores.AskedForAutoUpdate = true;
				_game.GetUserOptions().Scores.UpdateAutomatically = true;
			}
		}

		/// <summary>
		/// Moves the scores controls inside bgButton with yMargin above and below. The three
		/// margins are measured before anything moves so the tab panel, bottom buttons and info
		/// text keep their original gaps.
		/// </summary>
		internal void UpdateForConsoleLayout(Button bgButton, float yMargin)
		{
			float scrollMargin = _mainWinSubmitButton.Y1 - _mainWinScoresTabPanel.Y2;
			float infoMargin = _mainWinInfoText.Y2 - _mainWinScoresTabPanel.Y2;
			float topMove = _mainWinWhichChoice.Y1 - (bgButton.Y1 + yMargin);

			// Without this function decreasing the bgButton height could be done by changing it's Y2, but this can't
			// be done since some buttons are embedded in the bgButton height, causing problems.
			// For example the spinner button is one of these. By decreasing y2 of the spinner button and bgButton
			// the spinner button gets Y2>Y1.

			for(Button b = _mainWinScoresTabPanel; b != null && b != _mainWinDoneButton; b = b.GetNextButton())
			{
				// This relies on the button chain running from the tab panel to the Done button;
				// every button in between moves up by the same amount, so the which choice's top
				// lands at bgButton.Y1 + yMargin.
				b.Y -= topMove;
			}

			float y2 = bgButton.Y2 - yMargin;
			// The bottom row's bottom edge is set to yMargin above the background's bottom. The
			// Find me button sits in that row only on desktop.
			_mainWinSubmitButton.Y2 = y2;
			_mainWinUpdateButton.Y2 = y2;
			_mainWinSpeedButton.Y2 = y2;
			_mainWinSystemButton.Y2 = y2;
			_mainWinResetButton.Y2 = y2;
			if(Platform.IsDesktop())
			{
				_mainWinFindMeButton.Y2 = y2;
			}
			y2 = _mainWinSubmitButton.Y1 - scrollMargin;
			// The panel keeps its measured gap above Submit, and the info text keeps its offset
			// from the panel's new bottom.
			_mainWinScoresTabPanel.StretchButtonY2(_mainWinSubmitButton.Y1 - scrollMargin);
			_mainWinInfoText.Y2 = _mainWinScoresTabPanel.Y2 + infoMargin;
		}

		/// <summary>
		/// item is the choice index, which is Range - 1. On mobile, or with exactly four ranges,
		/// every entry uses the short text; otherwise only the selected range uses it and the
		/// others use the very short text.
		/// </summary>
		public string GetRangeStringCB(int item, Button b)
		{
			if(Platform.IsMobile() || _scoresWorld.NUM_RANGES == 4)
			{
				return Languages.LS("Scores_RangeListShort", item + 1)?.Text;
			}
			else
			{
				if(item == (int)_game.GetUserOptions().Scores.Range - 1)
				{
					return Languages.LS("Scores_RangeListShort", item + 1)?.Text;
				}
				else
				{
					return Languages.LS("Scores_RangeListVeryShort", item + 1)?.Text;
				}
			}
		}

		/// <summary>
		/// Three entries on console and desktop (index 0 with text, 1 and 2 drawn as icons); one
		/// elsewhere. GetDeviceEntry and IncludeScoreForDeviceSelection use the same numbering.
		/// </summary>
		private int GetNumDevicesEntries()
		{
			if(Platform.IsConsole())
			{
				return 3;
			}
			else if(Platform.IsDesktop())
			{
				return 3;
			}
			return 1;
		}

		/// <summary>
		/// Picks the icon for a devices-choice entry: 1 is Desktop, 2 is the running device's own
		/// type, and 0 or any other index gives Unknown.
		/// </summary>
		private Platform.DeviceChar GetDeviceEntry(int item)
		{
			if(item <= 0)
			{
				return Platform.DeviceChar.Unknown;
			}
			if(Platform.IsConsole())
			{
				if(item == 1)
				{
					return Platform.DeviceChar.Desktop;
				}
				else if(item == 2)
				{
					return Platform.GetCurrentDeviceChar(false, false, false, false);
				}
			}
			else if(Platform.IsDesktop())
			{
				if(item == 1)
				{
					return Platform.DeviceChar.Desktop;
				}
				else if(item == 2)
				{
					return Platform.GetCurrentDeviceChar(false, false, false, false);
				}
			}
			return Platform.DeviceChar.Unknown;
		}

		/// <summary>
		/// Filters only world lists, and only when Devices is not 0. Devices 1 keeps desktop or
		/// console scores on both platforms. Devices 2 keeps the exact current device type on
		/// console, or the same OS family (Windows, Mac or Linux) on desktop; anything else is
		/// dropped.
		/// </summary>
		private bool IncludeScoreForDeviceSelection(Platform.DeviceChar dc)
		{
			if(_game.GetUserOptions().Scores.Which != Options.ScoresWhich.World)
			{
				return true;
			}
			if(_game.GetUserOptions().Scores.Devices == 0)
			{
				return true;
			}
			if(Platform.IsConsole())
			{
				if(_game.GetUserOptions().Scores.Devices == 1)
				{
					if(Platform.IsDeviceCharDesktop(dc))
					{
						return true;
					}
					else if(Platform.IsDeviceCharConsole(dc))
					{
						return true;
					}
				}
				else if(_game.GetUserOptions().Scores.Devices == 2)
				{
					if(dc == Platform.GetCurrentDeviceChar(false, false, false, false))
					{
						return true;
					}
				}
			}
			else if(Platform.IsDesktop())
			{
				if(_game.GetUserOptions().Scores.Devices == 1)
				{
					if(Platform.IsDeviceCharDesktop(dc))
					{
						return true;
					}
					else if(Platform.IsDeviceCharConsole(dc))
					{
						return true;
					}
				}
				else if(_game.GetUserOptions().Scores.Devices == 2)
				{
					if(Platform.IsPCOrWindowsRT() && Platform.IsDeviceCharWindows(dc))
					{
						return true;
					}
					else if(Platform.IsMac() && Platform.IsDeviceCharMac(dc))
					{
						return true;
					}
					else if(Platform.IsLinux() && dc == Platform.DeviceChar.Linux)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Only entry 0 has text; entries 1 and up return null and are drawn as icons by RenderCB.
		/// </summary>
		private string GetDevicesStringCB(int item, Button b)
		{
			if(item == 0)
			{
				return Languages.LS("Scores_RangeListShort", 0)?.Text;
			}
			return null;
		}

		/// <summary>
		/// False until StartingCB has loaded _scores; afterwards true only while the main window is
		/// on and showing the scores screen.
		/// </summary>
		public bool ViewingScoresScreen()
		{
			if(_scores == null)
			{
				return false;
			}

			if(_mwin.IsOn() && _mwin.GetCurrentScreen() == SolScreens.ScoresScreenId)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets _newGameSelected to 1 so TickCB may request a world update, and tells the scores
		/// object a new game or range was selected. LastEntryPos is dropped when it belongs to
		/// another game, so a stale entry is not highlighted. The view returns to the top before
		/// any rebuild.
		/// </summary>
		public void UpdateForNewGame()
		{
			_newGameSelected = 1;
			_newGameSelectedTime = DateTime.Now;
			if(_scores != null)
			{
				_scores.WorldNewGameOrRangeSelected();
				if(_gen.CurrentGame != _scores.LastEntryGameNum)
				{
					_scores.LastEntryPos = -1;
				}
			}
			_viewPos = 0;

			if(ViewingScoresScreen())
			{
				SetupList(-1);
			}
		}

		/// <summary>
		/// row is a shown-row index, mapped through _scoresShown. Out-of-range rows, or no list,
		/// give null. Country and device cells return "" because RenderCB draws them as icons.
		/// </summary>
		public string GetTabPanelCellText(int row, int col)
		{
			if(row < 0 || row >= _numScoresShown || _scoresList == null)
			{
				return null;
			}

			Scores.Score ss = _scoresList[_scoresShown[row]];
			if(col == _colPos)
			{
				return (row + 1).ToString() + ".";
			}
			else if(col == _colDate)
			{
				// World lists limited to a range show only day and month, because the range need
				// not end this year.
				if(_game.GetUserOptions().Scores.Which != Options.ScoresWhich.GameInDevice &&
					(int)_game.GetUserOptions().Scores.Range > 0)
				{
					if(_game.GetModulesOptions().DateFormat == BrasaRix.Modules.Modules.DateFormat.RestOfWorld)
					{
						return ss.DateAddedUTC.Day.ToString("D2") + "/" + ss.DateAddedUTC.Month.ToString("D2");
					}
					else
					{
						return ss.DateAddedUTC.Month.ToString("D2") + "/" + ss.DateAddedUTC.Day.ToString("D2");
					}
				}
				// Years 2000-2999 use two digits. For example, 7 March 2024 gives "07/03/24" in
				// RestOfWorld order and "03/07/24" otherwise; other years print all four digits.
				if(ss.DateAddedUTC.Year >= 2000 && ss.DateAddedUTC.Year < 3000)
				{
					int year = ss.DateAddedUTC.Year - 2000;
					if(_game.GetModulesOptions().DateFormat == BrasaRix.Modules.Modules.DateFormat.RestOfWorld)
					{
						return ss.DateAddedUTC.Day.ToString("D2") + "/" + ss.DateAddedUTC.Month.ToString("D2")
							+ "/" + year.ToString("D2");
					}
					else
					{
						return ss.DateAddedUTC.Month.ToString("D2") + "/" + ss.DateAddedUTC.Day.ToString("D2")
							+ "/" + year.ToString("D2");
					}
				}
				else
				{
					if(_game.GetModulesOptions().DateFormat == BrasaRix.Modules.Modules.DateFormat.RestOfWorld)
					{
						return ss.DateAddedUTC.Day.ToString("D2") + "/" + ss.DateAddedUTC.Month.ToString("D2")
							+ "/" + ss.DateAddedUTC.Year.ToString("D4");
					}
					else
					{
						return ss.DateAddedUTC.Month.ToString("D2") + "/" + ss.DateAddedUTC.Day.ToString("D2")
							+ "/" + ss.DateAddedUTC.Year.ToString("D4");
					}
				}
			}
			else if(col == _colName)
			{
				string s;
				// A limit of 4 or less leaves names whole, which keeps the Substring length
				// positive. For example, a limit of 15 and a 20-character name give 11 characters
				// plus "...".
				if(_cutNameAtLen <= 4)
				{
					s = ss.Name;
				}
				else if(ss.Name.Length > _cutNameAtLen)
				{
					s = ss.Name.Substring(0, _cutNameAtLen - 4) + "...";
				}
				else
				{
					s = ss.Name;
				}
				// Characters the font cannot draw are replaced before display.
				return _game.GetFont().ReplaceUnsupporterCharactersInString(s);
			}
			else if(col == _colTime)
			{
				// The time comes from the entry's tenths of a second, formatted by the game time
				// object.
				return _game.GetGameTime().GetTimeString(ss.GameTimeDeciSecs(), true).Text;
			}
			else if(col == _colScore)
			{
				return ss.Score().ToString();
			}
			return "";
		}

		/// <summary>
		/// An entry is rejected when it is null, its date fails IsValid(2000, true), or its name is
		/// empty; each rejection is logged with num.
		/// </summary>
		private bool IsScoreEntryValid(int num, Scores.Score ss)
		{
			if(ss == null)
			{
				Log.Error(num.ToString() + ": No _ore.");
				return false;
			}
			if(!ss.DateAddedUTC.IsValid(2000, true))
			{
				Log.Error(num.ToString() + ": Bad date [" + ss.DateAddedUTC.ToString() + "]");
				return false;
			}
			if(ss.Name.IsEmpty())
			{
				Log.Error(num.ToString() + ": No user name.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rebuilds the whole table from the current options. showNum is a row to select and
		/// centre, or -1 to pick the selection automatically. It also sets the Submit and Find me
		/// states, the column layout, name length, text styles and view position, and returns at
		/// once if there is no tab panel.
		/// </summary>
		public void SetupList(int showNum)
		{
			if(_mainWinScoresTabPanel == null)
			{
				return;
			}

			_numScores = 0;
			_scoresList = null;
			_numScoresShown = 0;

			// Fills GameScoresSubset for the chosen range, friends setting and speed. That subset
			// is both the local list and the source for the Submit check below.
			_scores.GetSubsetForRange(_game.GetUserOptions().Scores.Range,
				_game.GetUserOptions().Scores.Friends,
				_game.GetUserOptions().GameSpeed, true);
			if(_game.GetUserOptions().Scores.Which == Options.ScoresWhich.GameInDevice)
			{
				_numScores = _scores.GameScoresSubset.Count;
				_scoresList = _scores.GameScoresSubset;
			}
			else if(_game.GetUserOptions().Scores.Which == Options.ScoresWhich.World)
			{
				_numScores = _scores.WorldGetNumScores();
				_scoresList = _scores.WorldGetScores();
			}

			if(_scoresList != null)
			{
				int bad = 0;
				for(int i = 0; i < _numScores; i++)
				{
					if(!IsScoreEntryValid(i, _scoresList[i]))
					{
						bad++;
					}
				}
				// A single bad entry is only logged and still shown, while two or more empty the
				// list.
				if(bad != 0)
				{
					Log.Error(bad.ToString() + " bad scores.");
					if(bad >= 2)
					{
						_numScores = 0;
						_scoresList = null;
					}
				}
			}

			_userLocalScoreNum = -1;
			if(_mainWinSubmitButton != null)
			{
				if(_scores.GameScoresSubset != null)
				{
					// Only an entry of this user, with the current display name and country and
					// dated within the last two days, enables Submit; setting i to Count ends the
					// loop at the first match.
					Date recent = Date.CurrentDateUtc.AddDays(-2);
					for(int i = 0; i < _scores.GameScoresSubset.Count; i++)
					{
						Scores.Score ss = _scores.GameScoresSubset[i];
						if(ss.UserId == _game.GetUser().UserId &&
							ss.Name.Is(_game.GetUser().GetNameForDisplay(true)) &&
							ss.CountryCode.Is(_game.GetUser().CountryCode) &&
							ss.DateAddedUTC >= recent)
						{
							_userLocalScoreNum = i;
							i = _scores.GameScoresSubset.Count;
						}
					}
				}
				_mainWinSubmitButton.Enable(!(_userLocalScoreNum < 0));
			}

			if(_game.GetUserOptions().Scores.Which == Options.ScoresWhich.World &&
				_game.GetUserOptions().Scores.Devices > 0)
			{
				_numScoresShown = 0;
				for(int i = 0; i < _numScores; i++)
				{
					if(IncludeScoreForDeviceSelection(Platform.GetDeviceCharForChar(_scoresList[i].Platform, true)))
					{
						_scoresShown[_numScoresShown] = i;
						_numScoresShown++;
					}
				}
			}
			else
			{
				// Without a filter, the row map is the identity.
				for(int i = 0; i < _numScores; i++)
				{
					_scoresShown[i] = i;
				}
				_numScoresShown = _numScores;
			}

			_userFindScoreNum = -1;
			if(_mainWinFindMeButton != null)
			{
				if(_game.GetUserOptions().Scores.Which != Options.ScoresWhich.GameInDevice)
				{
					// Find me searches only world-type lists, and only shown rows. Setting i to
					// _numScores ends the loop, since _numScores is never below _numScoresShown.
					for(int i = 0; i < _numScoresShown; i++)
					{
						Scores.Score ss = _scoresList[_scoresShown[i]];
						if(ss.UserId == _game.GetUser().UserId &&
							ss.Name.Is(_game.GetUser().GetNameForDisplay(true)) &&
							ss.CountryCode.Is(_game.GetUser().CountryCode))
						{
							_userFindScoreNum = i;
							i = _numScores;
						}
					}
				}
				_mainWinFindMeButton.Enable(!(_userFindScoreNum < 0));
			}

			// DrawnNum (updateList)
			if(Platform.IsMobile())
			{
				// Rows visible at once: tablets 20 portrait and 15 landscape, phones 15 and 10,
				// other platforms 15.
				if(Platform.IsTablet())
				{
					if(_program.IsOrientationPortraitOrPortraitUpsideDown())
					{
						_drawnNum = 20;
					}
					else
					{
						_drawnNum = 15;
					}
				}
				else
				{
					if(_program.IsOrientationPortraitOrPortraitUpsideDown())
					{
						_drawnNum = 15;
					}
					else
					{
						_drawnNum = 10;
					}
				}
			}
			else
			{
				_drawnNum = 15;
			}

			// _viewPos is clamped to the new row count here, before SetFirstRowDisplayed applies
			// it.
			UpdateButtonsCB();

			// updateList
			int[] colWidths = new int [] { -1, -1, -1, -1, -1, -1, -1 };
			// The device column is dropped only for world lists filtered to Devices 2 on console
			// or desktop.
			bool showedDevicesColumn = true;
			if(_game.GetUserOptions().Scores.Which == Options.ScoresWhich.World &&
				_game.GetUserOptions().Scores.Devices > 0)
			{
				if(Platform.IsConsole() || Platform.IsDesktop())
				{
					if(_game.GetUserOptions().Scores.Devices == 2)
					{
						showedDevicesColumn = false; // Don't show it if all devices are the same.
					}
				}
			}
			// colWidths is indexed by column number; -1 means SetupList never sets that column's
			// width. The local list has no device column, so _colDevice is -1 and RenderCB draws
			// no device icons.
			if(_game.GetUserOptions().Scores.Which == Options.ScoresWhich.GameInDevice)
			{
				_colPos = 0;
				_colName = 1;
				_colCountry = 2;
				_colDate = 3;
				_colDevice = -1;
				_colTime = 4;
				_colScore = 5;
				_numCols = 6;
				if(Platform.IsPhone() &&
					_program.IsOrientationPortraitOrPortraitUpsideDown())
				{
					colWidths[_colName] = 18;
					colWidths[_colDate] = 24;
					colWidths[_colTime] = 19;
					colWidths[_colScore] = 16;
				}
				else
				{
					colWidths[_colDate] = 20;
					colWidths[_colTime] = 16;
					colWidths[_colScore] = 13;
				}
			}
			else
			{
				if(Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown())
				{
					// Portrait phones drop the date column from world lists and set _colDate to
					// -1, so the range check below skips it.
					_colPos = 0;
					_colName = 1;
					_colCountry = 2;
					_colDate = -1;
					_colTime = 3;
					_colDevice = 4;
					_colScore = 5;
					_numCols = 6;
					colWidths[_colDevice] = 10;
					colWidths[_colTime] = 16;
					colWidths[_colScore] = 13;
				}
				else
				{
					if(showedDevicesColumn)
					{
						_colPos = 0;
						_colName = 1;
						_colDate = 2;
						_colCountry = 3;
						_colTime = 4;
						_colDevice = 5;
						_colScore = 6;
						_numCols = 7;
						colWidths[_colDate] = 20;
						colWidths[_colTime] = 16;
						colWidths[_colDevice] = 10;
						colWidths[_colScore] = 13;
					}
					else
					{
						_colPos = 0;
						_colName = 1;
						_colDate = 2;
						_colCountry = 3;
						_colTime = 4;
						_colScore = 5;
						_numCols = 6;
						colWidths[_colDate] = 20;
						colWidths[_colTime] = 16;
						colWidths[_colScore] = 13;
						_colDevice = -1;
					}
				}

				if(_colDate >= 0 && (int)_game.GetUserOptions().Scores.Range > 0)
				{
					colWidths[_colDate] = 15; // Don't show year, since the range may not end today.
				}
			}

			if(Platform.IsMobile())
			{
				// Name cut length: tablets 17 portrait and 22 landscape, phones 15 and 18.
				if(Platform.IsTablet())
				{
					if(_program.IsOrientationPortraitOrPortraitUpsideDown())
					{
						_cutNameAtLen = 17;
					}
					else
					{
						_cutNameAtLen = 22;
					}
				}
				else
				{
					if(_program.IsOrientationPortraitOrPortraitUpsideDown())
					{
						_cutNameAtLen = 15;
					}
					else
					{
						_cutNameAtLen = 18;
					}
				}
			}
			else
			{
				// Default. Use all which does not mess up.
				_cutNameAtLen = 22;
			}

			// Headings are set only for columns whose index lies inside _numCols, so columns
			// marked -1 are skipped.
			_mainWinScoresTabPanel.ShowHeading(true);
			_mainWinScoresTabPanel.SetNumberOfColumns(_numCols);
			_mainWinScoresTabPanel.SetNumberOfRowsToShow(TabPanel.RowsShownType.Manual, _drawnNum);
			if(_colPos >= 0 && _colPos < _numCols)
			{
				_mainWinScoresTabPanel.SetHeadingText(_colPos, Languages.LS("Scores_PosTitle"));
			}
			if(_colDate >= 0 && _colDate < _numCols)
			{
				_mainWinScoresTabPanel.SetHeadingText(_colDate, Languages.LS("Scores_DateTitle"));
			}
			if(_colName >= 0 && _colName < _numCols)
			{
				_mainWinScoresTabPanel.SetHeadingText(_colName, Languages.LS("Scores_NameTitle"));
			}
			if(_colCountry >= 0 && _colCountry < _numCols)
			{
				if(Platform.IsPhone())
				{
					_mainWinScoresTabPanel.SetHeadingText(_colCountry, Languages.LS("Scores_CountryTitleShort"));
				}
				else
				{
					_mainWinScoresTabPanel.SetHeadingText(_colCountry, Languages.LS("Scores_CountryTitle"));
				}
			}
			if(_colDevice >= 0 && _colDevice < _numCols)
			{
				if(Platform.IsPhone())
				{
					_mainWinScoresTabPanel.SetHeadingText(_colDevice, Languages.LS("Scores_DeviceTitleShort"));
				}
				else
				{
					_mainWinScoresTabPanel.SetHeadingText(_colDevice, Languages.LS("Scores_DeviceTitle"));
				}
			}
			if(_colTime >= 0 && _colTime < _numCols)
			{
				_mainWinScoresTabPanel.SetHeadingText(_colTime, Languages.LS("Scores_TimeTitle"));
			}
			if(_colScore >= 0 && _colScore < _numCols)
			{
				_mainWinScoresTabPanel.SetHeadingText(_colScore, Languages.LS("Scores_ScoreTitle"));
			}
			if(_colPos >= 0 && _colPos < _numCols)
			{
				_mainWinScoresTabPanel.SetHeadingText(_colPos, Languages.LS("Scores_PosTitle"));
			}
			// Rows are rebuilt from scratch; each cell comes from GetTabPanelCellText, and entries
			// for which GameStartedWithSeed() returns 1 are drawn in a lighter dim grey.
			_mainWinScoresTabPanel.RemoveAllRows();
			for(int i = 0; i < _numScoresShown; i++)
			{
				_mainWinScoresTabPanel.AddRow();
				for(int j = 0; j < _numCols; j++)
				{
					_mainWinScoresTabPanel.SetCellText(i, j, GetTabPanelCellText(i, j));
				}

				if(_scoresList != null &&
					_scoresList[_scoresShown[i]].GameStartedWithSeed() == 1)
				{
					_mainWinScoresTabPanel.SetRowTextsColour(i, Colour.DimGray.Lighten(0.1f));
				}
			}

			// Position always takes 10, name 28 unless a layout set it, and country 15 on portrait
			// tablets or 12 elsewhere. Only non-negative widths are applied as percentages.
			colWidths[_colPos] = 10;
			if(colWidths[_colName] < 0)
			{
				colWidths[_colName] = 28;
			}
			if(Platform.IsTablet() &&
				_program.IsOrientationPortraitOrPortraitUpsideDown())
			{
				colWidths[_colCountry] = 15;
			}
			else
			{
				colWidths[_colCountry] = 12;
			}

			for(int i = 0; i < 7; i++)
			{
				if(colWidths[i] >= 0)
				{
					_mainWinScoresTabPanel.SetColumnWidthPercentage(i, colWidths[i], true);
				}
			}
			_mainWinScoresTabPanel.SetColumnTextAlign(_colPos, Font.TextAlign.Right);
			_mainWinScoresTabPanel.SetColumnTextAlign(_colName, Font.TextAlign.Left);
			_mainWinScoresTabPanel.SetColumnTextAlign(_colTime, Font.TextAlign.Center);
			_mainWinScoresTabPanel.SetColumnTextAlign(_colScore, Font.TextAlign.Right);

			// v holds the horizontal and vertical text scales; the heading is 10% taller than
			// rows, and row styles 0 and 1 get different colours.
			float rowSpace = 0.0f;

			Microsoft.Xna.Framework.Vector2 v;
			if(Platform.IsMobile())
			{
				if(Platform.IsTablet())
				{
					if(_program.IsOrientationPortraitOrPortraitUpsideDown())
					{
						v = new Microsoft.Xna.Framework.Vector2(1.0f, 0.9f);
					}
					else
					{
						v = new Microsoft.Xna.Framework.Vector2(1.0f, 0.9f);
					}
				}
				else
				{
					if(_program.IsOrientationPortraitOrPortraitUpsideDown())
					{
						v = new Microsoft.Xna.Framework.Vector2(0.9f, 0.9f);
					}
					else
					{
						v = new Microsoft.Xna.Framework.Vector2(1.0f, 0.9f);
						// Landscape phones also get 40 units of row spacing.
						rowSpace = 40.0f;
					}
				}
			}
			else
			{
				v = new Microsoft.Xna.Framework.Vector2(0.9f, 0.9f);
			}

			_mainWinScoresTabPanel.SetTitleTextStyle(v.X, 1.1f * v.Y, 1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinScoresTabPanel.SetRowTextStyle(0, v.X, 1.0f * v.Y, 1.0f, 0.812f, 0.361f, 1.0f);
			_mainWinScoresTabPanel.SetRowTextStyle(1, v.X, 1.0f * v.Y, 0.357f, 0.992f, 1.0f, 1.0f);

			if(Platform.IsMobile())
			{
				_mainWinScoresTabPanel.SetPreferences(
					true, false, false,
					false, 0, false, rowSpace);
			}
			else
			{
				_mainWinScoresTabPanel.SetPreferences(
					true, false, true,
					false, 0, false, rowSpace);
			}

			if(_mainWinDbgDeleteButton != null)
			{
				_mainWinDbgDeleteButton.Hide();
			}
			if(_mainWinDbgStartButton != null)
			{
				_mainWinDbgStartButton.Hide();
			}
			// With showNum, that row is selected and centred. Otherwise a local list selects every
			// entry whose LastAddedFlag() is not 0, and a world list selects the user's row only
			// if it lies inside _viewPos.._viewPos + _drawnNum - 1.
			_mainWinScoresTabPanel.SetFirstRowDisplayed(_viewPos);
			_mainWinScoresTabPanel.ClearSel();
			if(_numScoresShown > 0)
			{
				if(showNum >= 0)
				{
					_mainWinScoresTabPanel.SelectRow(showNum, (sbyte)1, false, 0);
					_mainWinScoresTabPanel.CenterToFirstSelectedRowIfPossible();
				}
				else
				{
					if(_game.GetUserOptions().Scores.Which == Options.ScoresWhich.GameInDevice)
					{
						for(int i = 0; i < _numScoresShown; i++)
						{
							if(_scoresList[_scoresShown[i]].LastAddedFlag() != 0)
							{
								_mainWinScoresTabPanel.SelectRow(i, (sbyte)1, false, 0);
							}
						}
					}
					else
					{
						if(_userFindScoreNum >= 0 &&
							_userFindScoreNum >= _viewPos && _userFindScoreNum < _viewPos + _drawnNum)
						{
							_mainWinScoresTabPanel.SelectRow(_userFindScoreNum, (sbyte)1, false, 0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Null or empty messages are ignored, so the previous text stays. Error messages are brick
		/// red and others white.
		/// </summary>
		public void SetInfoMessage(string msg, bool isErrorMessage)
		{
			if(_mainWinInfoText == null || msg == null || msg.IsEmpty())
			{
				return;
			}

			_mainWinInfoText.SetText(msg);
			if(isErrorMessage)
			{
				_mainWinInfoText.SetTextColour(Colour.BrickRed);
			}
			else
			{
				_mainWinInfoText.SetTextColour(Colour.White);
			}
			_mainWinInfoText.Show();
		}

		/// <summary>
		/// Runs only when Misc.HasTimeRepeated lets it through. It manages local entry
		/// highlighting, the Failed label, world update polling and the delayed rebuild after a
		/// submit.
		/// </summary>
		public override void TickCB()
		{
			if(_mainWinUpdateButton == null)
			{
				return;
			}

			if(!Misc.HasTimeRepeated(_program, ref _repeatTimeVar, 0.1f))
			{
				return;
			}

			// While LastEntryPos is set and Find me has not claimed a row, the local list is
			// rebuilt with that entry selected on each run. The first run stamps the time, and
			// after more than one second LastEntryPos is cleared so the highlight is no longer
			// reapplied.
			if(_highlightPos < 0 && _scores.LastEntryPos >= 0 &&
				_game.GetUserOptions().Scores.Which == Options.ScoresWhich.GameInDevice)
			{
				SetupList(_scores.LastEntryPos);
				if(!_scoreEntryTime.HasValue)
				{
					_scoreEntryTime = DateTime.Now;
				}
				else
				{
					if(DateTime.Now > _scoreEntryTime.Value.AddSeconds(1.0d))
					{
						_scores.LastEntryPos = -1;
						_scoreEntryTime = null;
					}
				}
			}

			if(_updateFailedTime.HasValue)
			{
				// Three seconds after a failure, a button still reading Failed is relabelled
				// Update, and its colour goes back to the dimmed white used while updating.
				if(DateTime.Now > _updateFailedTime.Value.AddSeconds(3.0d))
				{
					if(_mainWinUpdateButton != null)
					{
						if(_mainWinUpdateButton.Text.Is(Languages.LSE("Scores_Failed", "Failed", false)?.Text))
						{
							_mainWinUpdateButton.SetText(Languages.LSE("Scores_Update", "Update", false)?.Text);
						}
						_mainWinUpdateButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.69803923f);
					}
					_updateFailedTime = null;
				}
			}

			if(_game.GetUserOptions().Scores.Which == Options.ScoresWhich.World)
			{
				if(_scores.WorldIsUpdating())
				{
					// While an update runs, the button stays disabled. Any non-zero finish code
					// rebuilds the list and scrolls to the user; negative codes other than -2 also
					// show Failed in red and start the 3-second timer.
					if(_mainWinUpdateButton.IsEnabled())
					{
						SetupUpdateButtonForUpdating();
					}

					sbyte updateFinished = _scores.WorldIsUpdateFinished();
					if(updateFinished != 0)
					{
						SetupList(-1);
						FindMeCB();
					}
					if(updateFinished < 0 && updateFinished != -2)
					{
						_mainWinUpdateButton.SetText(Languages.LSE("Scores_Failed", "Failed", false));
						_mainWinUpdateButton.SetTextColour(1.0f, 0.0f, 0.0f, 1.0f);
						_updateFailedTime = DateTime.Now;
					}
				}
				else
				{
					bool allowAutoUpdate = true;
					if(_mainWinInfoText != null && _mainWinInfoText.IsShown())
					{
						allowAutoUpdate = false; // Updating used to fail in these cases.
													// Now it just doesn't show anything, since it will fail next time.
					}

					if(allowAutoUpdate)
					{
						// Auto-update runs after a new game or range change (_newGameSelected) or
						// when the option is on, but never while a popup shows.
						// WorldUpdateIfNeeded returning 2 rebuilds the list and ends the new-game
						// request.
						if(_newGameSelected != 0 || _game.GetUserOptions().Scores.UpdateAutomatically)
						{
							if(!_mwin.PopupIsOn())
							{
								if(_scores.WorldUpdateIfNeeded() == 2)
								{
									SetupList(-1);
									FindMeCB();
									_newGameSelected = 0;
								}
							}
							// The new-game request lapses 0.75 seconds after it was made; an open
							// popup restarts that wait instead.
							if(_newGameSelected != 0 && _newGameSelectedTime != null)
							{
								if(DateTime.Now > ((DateTime)_newGameSelectedTime).AddSeconds(0.75d))
								{
									if(_mwin.PopupIsOn())
									{
										_newGameSelectedTime = DateTime.Now;
									}
									else
									{
										_newGameSelected = 0;
									}
								}
							}
						}
					}

					// Once idle and not showing Failed, the update button is enabled again with
					// its normal text.
					if(_updateFailedTime == null && !_scores.WorldIsUpdating() && !_mainWinUpdateButton.IsEnabled())
					{
						_mainWinUpdateButton.Enable();
						_mainWinUpdateButton.SetText(Languages.LSE("Scores_Update", "Update", false));
					}
				}
			}

			// State 2 comes from a submit: once its time has passed, the local list is rebuilt
			// selecting _highlightPos, and the state is cleared.
			if(_newGameSelected == 2)
			{
				if(DateTime.Now > _newGameSelectedTime)
				{
					if(_game.GetUserOptions().Scores.Which == Options.ScoresWhich.GameInDevice)
					{
						SetupList(_highlightPos);
					}

					_newGameSelected = 0;
					_newGameSelectedTime = null;
				}
			}
		}

		/// <summary>
		/// Routes button presses: Reset and the window's extra button both open the reset popup,
		/// and Done and the window's hide button both leave. Range and devices receive the callback
		/// info so hover events can be ignored.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			if(b == _mainWinResetButton)
			{
				ResetCB();
			}
			else if(b != null && b.IsExtraButtonOfParentWindow())
			{
				ResetCB();
			}
			else if(b == _mainWinSubmitButton)
			{
				AddOnlineCB();
			}
			else if(b == _mainWinUpdateButton)
			{
				UpdateCB(fromScoresScreen: true);
			}
			else if(b == _mainWinSystemButton)
			{
				SystemCB();
			}
			else if(b == _mainWinRangeChoice)
			{
				RangeCB(_mwin, ci);
			}
			else if(b == _mainWinDevicesChoice)
			{
				DevicesCB(ci);
			}
			else if(b == _mainWinWhichChoice)
			{
				WhichCB();
			}
			else if(b == _mainWinFindMeButton)
			{
				FindMeCB();
			}
			else if(b == _mainWinSpeedButton)
			{
				SpeedCB();
			}
			else if(b == _mainWinNewGameButton)
			{
				_game.GetScreens().GetMainCC().NewGameCB(true);
			}
			else if(b == _mainWinDoneButton)
			{
				DoneCB();
			}
			else if(b != null && b.IsHideButtonOfParentWindow())
			{
				DoneCB();
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Draws the icons the table cannot hold, only in the PostMWin stage, and only when a tab
		/// panel and the countries module exist. Desktop wraps the drawing in 2D setup and restore,
		/// and blending is enabled for the duration.
		/// </summary>
		public override void RenderCB(RenderStage renderStage)
		{
			if(renderStage != RenderStage.PostMWin)
			{
				return;
			}

			if(_mainWinScoresTabPanel == null)
			{
				return;
			}

			if(_game.GetModules().Countries == null)
			{
				return;
			}

			if(Platform.IsDesktop())
			{
				_program._graphics.PrepareFor2D(true);
			}
			_program._graphics.EnableDefaultBlendingType();

			if(_mainWinDevicesChoice != null && _mainWinDevicesChoice.IsShown())
			{
				// Icons for devices entries 1 and up are centred in each entry's part. Their width
				// is 1.2 times the choice height times the widescreen ratio, with a 3-4 unit inner
				// margin.
				float iconSize = _mainWinDevicesChoice.H * _program._window._xWidescreenRatio * 1.2f;
				bool beganRendering = _program._graphics.BeginRenderingIfNeeded();
				for(int i = 1; i < GetNumDevicesEntries(); i++)
				{
					float x, w;
					_mainWinDevicesChoice.ChoiceGetPartArea(i, out x, out w);
					Dimension d = new Dimension(x + (w / 2.0f) - (iconSize / 2.0f),
						_mainWinDevicesChoice.Y1, iconSize, _mainWinDevicesChoice.H);
					Dimension d2 = d.AddInnerMargin(3.0f, 4.0f, 3.0f, 3.0f);
					PlatformGraphics.DrawIcon(GetDeviceEntry(i), d2, 0.8f);
				}
				if(beganRendering)
				{
					_program._graphics.EndRendering();
				}
			}

			// Draw cell icons
			_mainWinScoresTabPanel.CropToTableRowsArea(false);
			// Rows past _numScoresShown are skipped inside the loop, so the extra row at the end
			// draws nothing when the list is shorter.
			bool beganRendering2 = _program._graphics.BeginRenderingIfNeeded();
			for(int i = _mainWinScoresTabPanel.GetFirstDisplayedRow();
				i <= _mainWinScoresTabPanel.GetLastDisplayedRow() + 1; // Not sure why the +1
				i++)
			{
				if(_scoresList != null && i < _numScoresShown)
				{
					Scores.Score ss = _scoresList[_scoresShown[i]];
					if(_colCountry >= 0)
					{
						Dimension d;
						if(_mainWinScoresTabPanel.GetEntryDisplayedArea(i, _colCountry, out d))
						{
							// The flag is centred in its cell with half-width w: mobile 20 (15 in
							// landscape), desktop 8, times the widescreen ratio. For example, a
							// desktop cell at X 100 and W 40 with ratio 1 gives a flag from 112 to
							// 128.
							float x = d.X + (d.W / 2);
							int countryNum = _game.GetModules().Countries.GetCountryNumFromCode(ss.CountryCode, true);
							if(countryNum >= 0)
							{
								float w;
								if(Platform.IsMobile())
								{
									if(Platform.IsTablet())
									{
										w = 20;
										x += 1.5f;
										if(_program.IsOrientationLandscapeLeftOrLandscapeRight())
										{
											w = 15;
										}
									}
									else
									{
										w = 20;
										x += 1.5f; // Fix
										if(_program.IsOrientationLandscapeLeftOrLandscapeRight())
										{
											w = 15;
										}
									}
								}
								else
								{
									w = 8;
								}
								w *= _program._window._xWidescreenRatio;
								d.X = x - w;
								d.W = w + w;
								
								_game.GetModules().Countries.DrawFlagWithTransparency(countryNum, d, 1.0f);
							}
						}
					}
					if(_colDevice >= 0)
					{
						Dimension d;
						if(_mainWinScoresTabPanel.GetEntryDisplayedArea(i, _colDevice, out d))
						{
							float x = d.X + (d.W / 2);
							// Entries whose platform is '?' get no device icon.
							if(ss.Platform != '?')
							{
								float w;
								if(Platform.IsMobile())
								{
									if(Platform.IsTablet())
									{
										w = 18;
										x += 1.5f;
										if(_program.IsOrientationLandscapeLeftOrLandscapeRight())
										{
											w = 12;
										}
									}
									else
									{
										w = 18;
										x += 1.5f; // Fix
										if(_program.IsOrientationLandscapeLeftOrLandscapeRight())
										{
											w = 12;
										}
									}
								}
								else
								{
									w = 7;
								}
								w *= _program._window._xWidescreenRatio;
								d.X = x - w;
								d.W = w + w;
								// Device icons are 1 unit shorter at the top and bottom than the
								// cell.
								d.Y += 1.0f;
								d.H -= 2.0f;
								
								PlatformGraphics.DrawIcon(ss.Platform, d, 1.0f);
							}
						}
					}
				}
			}
			// The crop is undone before rendering ends, and blending is turned off afterwards.
			_mainWinScoresTabPanel.RestoreAfterCrop();
			if(beganRendering2)
			{
				_program._graphics.EndRendering();
			}
			_program._graphics.DisableBlending();

			if(Platform.IsDesktop())
			{
				_program._graphics.RestoreAfter2D();
			}
		}

		// Callbacks //

		public void SystemCB()
		{
			// Shows the current game's scoring system in a popup, with smaller text on phones.
			string scoringSys = Languages.GetStringFromTokenWithArg("Scores_GameScoringSystem", _gen.GetCurrentGameName());
			if(Platform.IsPhone())
			{
				_mwin.PopupSetTextScaleMultiplierForNextPopup(0.7f);
			}
			_mwin.PopupMessage(scoringSys, _scores.GetSystemStrForCurrentGame());
		}

		public void ResetCB()
		{
			// A yes/no/cancel popup relabelled "this game" and "all games": Ok resets this game,
			// and No asks a second question about all games. The button widths are restored once
			// the popup is opened.
			_mwin.PopupSetupButtonWidths(90.0f, 140.0f, 180.0f);
			_mwin.PopupChangeButtonTextsForNextPopup(
				Languages.LS("Stats_ThisGame")?.Text,
				Languages.LS("Stats_AllGames")?.Text, null);
			_mwin.PopupYesNoCancel(Languages.LS("Scores_ResetScores")?.Text,
				Languages.LS("Scores_ResetScoresQuestion")?.Text, AfterResetPopupCB);
			_mwin.PopupRestoreButtonWidths();
		}

		public void AfterResetPopupCB(MWin.PopupResult popupResult)
		{
			// After resetting, StartingCB runs again so the screen reloads the emptied scores.
			if(popupResult == MWin.PopupResult.Ok)
			{
				_scores.ResetThisGame();
				StartingCB(null);
			}
			else if(popupResult == MWin.PopupResult.No)
			{
				_mwin.PopupOkCancel(Languages.LS("Scores_ResetAllScores")?.Text,
					Languages.LS("Scores_ResetAllScoresQuestion")?.Text, AfterResetPopup2CB);
			}
			else
			{
				return;
			}
		}

		public void AfterResetPopup2CB(MWin.PopupResult popupResult)
		{
			if(popupResult != MWin.PopupResult.Ok)
			{
				return;
			}

			// All games are reset only after the second confirmation, and the screen is then
			// restarted.
			_scores.ResetAllGames();
			StartingCB();
		}

		public void AddOnlineCB()
		{
			// The game is saved before submitting the latest score.
			_game.SaveAllForExiting(false, false);

			AddMostRecentScoreOnline();
		}

		public void AddMostRecentScoreOnline()
		{
			// Fetches the scores object again before submitting. Afterwards state 2 makes TickCB
			// rebuild the list once the stamped time has passed.
			_scores = _game.GetScores();
			_scores.SubmitMostRecentScoreForCurrentGame();

			_newGameSelected = 2; // Update will happen when list appears.
			_newGameSelectedTime = DateTime.Now;
		}

		public void AddOnlineAfterPopupCB(MWin.PopupResult popupResult)
		{
			if(popupResult != MWin.PopupResult.Ok)
			{
				return;
			}

			_scores.SubmitMostRecentScoreForCurrentGame();

			_newGameSelected = 2; // Update will happen when list appears.
			_newGameSelectedTime = DateTime.Now;
		}

		/// <summary>
		/// After a successful add, the world scores for this game are marked as needing an update,
		/// so the next update check fetches them.
		/// </summary>
		public void InternetDoneAddingLastScore(bool addedResult)
		{
			if(!addedResult)
			{
				return;
			}

			_scores.WorldAllScoresForCurrentGameNeedToBeUpdated();
		}

		/// <summary>
		/// Clears the highlight, Find me and Submit indexes and the table. Update is enabled only
		/// for world-type lists, while Reset and the window's extra button work only for the local
		/// list. The option itself was already stored by the choice callback from StartingCB.
		/// </summary>
		public void WhichCB()
		{
			if(_mainWinWhichChoice == null)
			{
				return;
			}

			_highlightPos = -1;
			_userFindScoreNum = -1;
			_userLocalScoreNum = -1;
			if(_mainWinScoresTabPanel != null)
			{
				_mainWinScoresTabPanel.RemoveAllRows();
			}

			_numScores = 0;
			_scoresList = null;
			_numScoresShown = 0;
			if(_mainWinWhichChoice != null)
			{
				_mainWinUpdateButton.Enable(_mainWinWhichChoice.ChoiceGetSel() != (int)Options.ScoresWhich.GameInDevice);
				_mainWinResetButton.Enable(_mainWinWhichChoice.ChoiceGetSel() == (int)Options.ScoresWhich.GameInDevice);
				if(_mainWinWindow != null && _mainWinWindow.GetExtraButton() != null)
				{
					_mainWinWindow.GetExtraButton().Enable(_mainWinWhichChoice.ChoiceGetSel() == (int)Options.ScoresWhich.GameInDevice);
				}
			}

			UpdateForNewGame(); // Setup list

			// World-type lists then scroll to the user's row, which rebuilds the list a second
			// time.
			if(_game.GetUserOptions().Scores.Which != Options.ScoresWhich.GameInDevice)
			{
				FindMeCB(); // Setup list again
			}
		}

		/// <summary>
		/// Hover events from the choice are only logged. Otherwise the selection is stored as Range
		/// = selection + 1, the same state as in WhichCB is cleared, and the list is rebuilt.
		/// StartingCB calls it with nulls, which skips the hover check.
		/// </summary>
		public void RangeCB(MWin mwin, Button.CallbackInfo ci, int unusedParameter1 = 0, int unusedParameter2 = 0)
		{
			if(ci != null && ci.ChoiceHighlighting)
			{
				Log.Info("CH: " + ci.ChoiceSel);
				return;
			}

			if(_mainWinRangeChoice == null)
			{
				return;
			}

			_game.GetUserOptions().Scores.Range = (BrasaRix.Scores.Range)(_mainWinRangeChoice.ChoiceGetSel() + 1);

			_highlightPos = -1;
			_userFindScoreNum = -1;
			_userLocalScoreNum = -1;
			if(_mainWinScoresTabPanel != null)
			{
				_mainWinScoresTabPanel.RemoveAllRows();
			}
			_numScores = 0;
			_scoresList = null;
			_numScoresShown = 0;

			UpdateForNewGame(); // Setup list

			if(_game.GetUserOptions().Scores.Which != Options.ScoresWhich.GameInDevice)
			{
				FindMeCB(); // Setup list again
			}
		}

		/// <summary>
		/// Hover events are only logged; a real selection stores the device filter and rebuilds the
		/// list.
		/// </summary>
		private void DevicesCB(Button.CallbackInfo ci)
		{
			if(ci != null && ci.ChoiceHighlighting)
			{
				Log.Info("CH: " + ci.ChoiceSel);
				return;
			}

			if(_mainWinDevicesChoice == null)
			{
				return;
			}

			_game.GetUserOptions().Scores.Devices = _mainWinDevicesChoice.ChoiceGetSelSByte();

			// Update the scores list to include only these devices:
			SetupList(-1);
		}

		/// <summary>
		/// Only world lists can update. The button is disabled and shows Updating only when the
		/// request comes from this screen, and TickCB tracks the result.
		/// </summary>
		public void UpdateCB(bool fromScoresScreen)
		{
			if(_game.GetUserOptions().Scores.Which == Options.ScoresWhich.World)
			{
				if(fromScoresScreen)
				{
					SetupUpdateButtonForUpdating();
				}

				_scores.WorldUpdate();
			}
		}

		private void SetupUpdateButtonForUpdating()
		{
			if(_mainWinUpdateButton == null)
			{
				// Logs an internal error and returns when there is no update button.
				Log.ErrorInternalError();
				return;
			}

			_mainWinUpdateButton.Disable();
			_mainWinUpdateButton.SetText(Languages.LSE("Scores_Updating", "Updating...", false));
			// Disables the button and shows Updating... in dimmed white until TickCB sees the
			// update end.
			_mainWinUpdateButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.69803923f);
		}

		/// <summary>
		/// Uses the row found by the last SetupList, and starts from the row currently displayed
		/// first. A row below or above the window is centred, capped at _numScoresShown - _drawnNum
		/// + 1, and floored at 0 when scrolling up. For example, with 100 rows, 15 drawn and the
		/// user at row 60, the view goes to 60 - 7 = 53.
		/// </summary>
		public void FindMeCB()
		{
			if(_userFindScoreNum < 0 || _userFindScoreNum >= _numScoresShown ||
				_scoresList == null)
			{
				return;
			}

			_highlightPos = _userFindScoreNum;
			if(_mainWinScoresTabPanel != null)
			{
				_viewPos = _mainWinScoresTabPanel.GetFirstDisplayedRow();
			}
			if(_viewPos + _drawnNum - 1 < _highlightPos)
			{
				_viewPos = _highlightPos - (_drawnNum / 2);
				if(_viewPos > _numScoresShown - _drawnNum + 1)
				{
					_viewPos = _numScoresShown - _drawnNum + 1;
				}
			}
			if(_viewPos > _highlightPos)
			{
				_viewPos = _highlightPos - (_drawnNum / 2);
				if(_viewPos > _numScoresShown - _drawnNum + 1)
				{
					_viewPos = _numScoresShown - _drawnNum + 1;
				}
				if(_viewPos < 0)
				{
					_viewPos = 0;
				}
			}
			SetupList(-1);
		}

		/// <summary>
		/// Changing speed is offered only from the main menu or during play. When playing, or when
		/// a saved game passes IsSavedGameOk, an extra popup warns that the game ends; otherwise it
		/// goes straight to the speed question. Other states get a message only.
		/// </summary>
		public void SpeedCB()
		{
			if(_game.GetGameState() == SolGame.GameState.MainMenu ||
				_game.GetGameState() == SolGame.GameState.Playing)
			{
				_mwin.PopupChangeButtonTextsForNextPopup(Languages.LS("Scores_Change")?.Text, null);
				if(_game.GetGameState() == SolGame.GameState.Playing || _game.GetGen().IsSavedGameOk(true, true))
				{
					_mwin.PopupOkCancel(null, Languages.LS("Scores_SpeedMsg")?.Text, AfterSpeedPopup);
				}
				else
				{
					_mwin.PopupOkCancel(null, Languages.LS("Scores_SpeedMsg")?.Text, AfterSpeedPopup2);
				}
			}
			else
			{
				_mwin.PopupMessage(Languages.LS("Scores_SpeedMsg"));
			}
		}

		public void AfterSpeedPopup(MWin.PopupResult popupResult)
		{
			if(popupResult != MWin.PopupResult.Ok)
			{
				return;
			}

			_mwin.PopupOkCancel(null, Languages.LS("General_EndGameMsg")?.Text, AfterSpeedPopup2);
		}

		public void AfterSpeedPopup2(MWin.PopupResult popupResult)
		{
			if(popupResult != MWin.PopupResult.Ok)
			{
				return;
			}

			// Quits the current game and remembers the change for DoneCB. It then asks for the
			// speed, with the two buttons relabelled as speeds 0 and 1.
			_game.GetScreens().GetMainCC().QuitGame(-1);
			_changedGameSpeed = true;
			_mwin.PopupChangeButtonTextsForNextPopup(
				Languages.LS("General_GameSpeedList", 0)?.Text,
				Languages.LS("General_GameSpeedList", 1)?.Text);
			_mwin.PopupOkCancel(null, Languages.LS("Scores_SelectSpeed")?.Text, AfterSpeedPopup3);
		}

		public void AfterSpeedPopup3(MWin.PopupResult popupResult)
		{
			// Ok selects speed 0 and any other result, including cancel, selects speed 1;
			// StartingCB then rebuilds for that speed.
			if(popupResult == MWin.PopupResult.Ok)
			{
				_game.GetUserOptions().GameSpeed = 0;
			}
			else
			{
				_game.GetUserOptions().GameSpeed = 1;
			}
			StartingCB();
		}

		/// <summary>
		/// Keeps _viewPos between 0 and the last shown row. An empty list first gives -1, which the
		/// second check raises to 0.
		/// </summary>
		public void UpdateButtonsCB()
		{
			if(_viewPos > _numScoresShown - 1)
			{
				_viewPos = _numScoresShown - 1;
			}
			if(_viewPos < 0)
			{
				_viewPos = 0;
			}
		}

		public void CancelAnyUpdates()
		{
			// Stops any running world update before the screen is left.
			if(_game.GetScores() != null)
			{
				_scores.WorldExit();
			}
		}

		public void DoneCB()
		{
			CancelAnyUpdates();

			// On mobile from the main menu the window goes back a screen. Otherwise the help
			// controller's DoneCB closes it, and a speed change made during play starts a new
			// game.
			if(Platform.IsMobile() &&
				_game.GetMWin().GetCurrentScreen() == SolScreens.ScoresScreenId &&
				_game.GetGameState() == SolGame.GameState.MainMenu)
			{
				_game.GetMWin().GoBackToPreviousScreen();
			}
			else
			{
				_game.GetScreens().GetHelpCC().DoneCB();
				if(_changedGameSpeed && _game.GetGameState() == SolGame.GameState.Playing)
				{
					_changedGameSpeed = false;

					// Show user the game has restarted at the new speed.
					_game.GetGameMenu().NewCB();
				}
			}
		}
	}
}
