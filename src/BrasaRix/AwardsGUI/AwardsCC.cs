/*
 * Fills a table panel with one row per award task (title, description and medal columns) and draws
 * progress bars and medals over the visible rows from the panel's extra render callback.
 * StartingCB sets the column layout, widths and row count for the device orientation, then calls
 * Update, which rebuilds or refreshes the rows from a newly sorted copy of the tasks. Each TickCB
 * advances a sine-wave value that pulses the gold colour and reapplies cell colours. Rendering is
 * skipped until that first tick. Row clicks open a popup, and the hide button returns to the
 * previous screen.
 */
using Engine;
using Engine.GUI;
using static Engine.Font;
using static Engine.Misc;
using Microsoft.Xna.Framework;
using Math=Engine.Math;
using System;
using System.Collections.Generic;

namespace BrasaRix.AwardsGUI
{
public class AwardsCC : AwardsCollectionController
{
	// table layout
	sbyte _colTaskTitle, _colTaskDesc, _colAwardsPic, _numCols;	// [-1..] (-1 is none), and _numCols yncludes title,description and pic
	
	// table descriptions
	bool _descState;	// false=show future tasks (next task), true=show previous completed tasks (i.e. if an award is gold, we show tasks completed, not the next one)
	float _descBlend;	// used to blend from descState to (!descState) and back after each pause
	
	// temp
	Awards	_awards;
	/// <summary>
	/// Null until the first Update. Index i here is always table row i, which TaskRowCB and the
	/// render callback rely on when mapping a row back to its task.
	/// </summary>
	List<Awards.Task> 	_sortedTasks = null;	// the sorted tasks for the tabpanel
	
	/////////////////////////////////////////////////////////////////////////////
	
	private static ColourRGBA _lockedTextCol = new ColourRGBA(Colour.White3, 1);
	private static ColourRGBA _completedDescTextCol = new ColourRGBA(Colour.GreenA, 0.3f);
	private static ColourRGBA _normalDescTextCol = new ColourRGBA(Colour.White1, 0.7f);
	private static Vector2 _descTextScale = new Vector2(0.8f, 0.8f);
	/// <summary>
	/// Indexed by the current layout value, so that value must be 0..4. The main area height is
	/// divided by this to get the visible row count.
	/// </summary>
	private static readonly float[] _tpDivs = { 50f, 50f, 100f, 40f, 50f };	// [windowsize]
	
	/// <summary>
	/// Medal size for a locked, unrevealed task, drawn centred in its description cell.
	/// </summary>
	private static readonly float[] _lockedSizes = { 50f, 50f, 80f, 40f, 50f };	// [windowsize]
	/// <summary>
	/// Medal size for silver and higher medals drawn in the medal column.
	/// </summary>
	private static readonly float[] _medalSizes = { 50f, 50f, 90f, 40f, 40f };	// [windowsize]
	
	/// <summary>
	/// Height of each progress bar, which is drawn 2 units above the bottom of its row.
	/// </summary>
	private readonly float[] _progressBarHeights = { 40f, 15f, 20f, 40f, 40f };	// [windowsize]
	
	// rendering goldcol
	private ColourRGBA _goldCol;	// FINAL colour, pulsing between the 2 values (over time)
	/// <summary>
	/// Created lazily by the first TickCB. The render callback draws nothing while this is null.
	/// </summary>
	private TraverseVar _goldColVar;
	
	/////////////////////////////////////////////////////////////////////////////
	
	public AwardsCC(Screens screens, Awards awards)
	: base(screens)
	{
		Log.Assert(awards != null, "No awards.");
		_awards = awards;
		
		// Default three-column layout. StartingCB recomputes it every time the screen starts.
		_colTaskTitle = 0;
		_colTaskDesc = 1;
		_colAwardsPic = 2;
		_numCols = 3;
		
		_descState = false;
		_descBlend = 1;
	}
	
	public override void StartingCB(object extraData)
	{
		// Portrait phones drop the description column. The medal column moves to index 1, and
		// every description-column access is then guarded by _colTaskDesc >= 0.
		if (Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown())
		{
 			_colTaskDesc = -1;
			_colTaskTitle = 0;
			_colAwardsPic = 1;
			_numCols = 2;
		}
		else
		{
			_colTaskTitle = 0;
			_colTaskDesc = 1;
			_colAwardsPic = 2;
			_numCols = 3;
		}
		
		// tabpanel	
		if (_mainWinTasksTabPanel != null)
		{
			// tabpanel prefs
			var tpDesc = new TabPanel.Preferences();
			tpDesc.ShowHeading = true;
			tpDesc.AlternateRowBacks = true;
			tpDesc.ShowBacksOfEmptyRows = true;
			tpDesc.AllowSelection = true;
			
			_mainWinTasksTabPanel.SetPreferences(tpDesc);
			
			Dimension tpCoords = _mainWinTasksTabPanel.GetMainAreaCopy();
			
			// tabpanel columns
			_mainWinTasksTabPanel.SetNumberOfColumns((int)_numCols);
			
			// Widths total 100 percent in both layouts.
			if (_colTaskDesc >= 0)
			{
				_mainWinTasksTabPanel.SetColumnWidthPercentage(_colTaskTitle, 25);
				_mainWinTasksTabPanel.SetColumnWidthPercentage(_colTaskDesc, 55);
				_mainWinTasksTabPanel.SetColumnWidthPercentage(_colAwardsPic, 20);
			}
			else
			{
				_mainWinTasksTabPanel.SetColumnWidthPercentage(_colTaskTitle, 60);
				_mainWinTasksTabPanel.SetColumnWidthPercentage(_colAwardsPic, 40);
			}
			_mainWinTasksTabPanel.SetColumnTextAlign(_colTaskTitle, TextAlign.Left);
			
			if (_colTaskDesc >= 0)
			{
				_mainWinTasksTabPanel.SetColumnTextAlign(_colTaskDesc, TextAlign.Left);
			}
			
			_mainWinTasksTabPanel.SetColumnTextAlign(_colAwardsPic, TextAlign.Center);
			
			// tabpanel rows
			float rowDiv = _tpDivs[ (int)_program.GetCurrentLayout() ];
			// Keeps the divisor at least 1. For example, a main area height of 430 with a divisor
			// of 100 gives 4 rows after truncation.
			if (rowDiv < 1) rowDiv = 1;
			int mainWinRowsShown = (int)( tpCoords.H / rowDiv );
			_mainWinTasksTabPanel.SetNumberOfRowsToShow(TabPanel.RowsShownType.Manual, mainWinRowsShown);
			
			// tabpanel extra render cb
			_mainWinTasksTabPanel.SetExtraRenderCB(TasksPanelExtraRenderCB, 0);
			
			// tabpanel capture frame
			_mainWinTasksTabPanel.AutoCaptureActiveFrame(true);
			
			// update the table first time
			Update();
		}
		
		// extra button
		if (_mainWinWindow != null && _mainWinWindow.GetExtraButton() != null && _mainWinWindow.GetExtraButton().IsShown())
		{
			// The extra button's handler calls CallTransferCB, so the button is hidden when no
			// transfer callback is set.
			if (! _awards.HasTransferCB())
			{
				_mainWinWindow.GetExtraButton().Hide();
			}
		}
	}
	
	public void Update()
	{
		if (_mainWinTasksTabPanel == null) { Log.ErrorNotSetup(); return; }
		
		// Saved so that the scroll position survives a rebuild of the rows.
		int oldFirstRowDisplayed = _mainWinTasksTabPanel.GetFirstDisplayedRow();
		
		// heading
		var headingCols = new TextContainer[5];	// 4 max numcols (5 spare)
		// The array has room for five columns while at most three are used; slots with no column
		// stay null.
		if (_colTaskTitle >= 0) headingCols[(int)_colTaskTitle] = Languages.LSE("Awards_Name", "Name");
		if (_colTaskDesc >= 0) headingCols[(int)_colTaskDesc] = Languages.LSE("Awards_NextTask", "Next Task");
		if (_colAwardsPic >= 0) headingCols[(int)_colAwardsPic] = Languages.LSE("Awards_Medal", "Medal");
		
		_mainWinTasksTabPanel.SetHeadingTexts(headingCols);
		
		// sort our tasks
		bool needSort = false;
		
		if (_sortedTasks == null)
		{
			// The first call always counts as a reorder, so the rows get built.
			_sortedTasks = _awards.GetTasksSortedCopy();
			needSort = true;
		}
		else
		{
			// manual compare
			int count = _sortedTasks.Count;
			// Snapshot of the old task order, taken before the list is replaced so the new order
			// can be compared against it.
			var ids = new FourCharId[_sortedTasks.Count];
			
			for (int i=0; i < _sortedTasks.Count; i++)
			{
				ids[i] = new FourCharId((uint) _sortedTasks[i].TaskId);
			}
			
			// re-sort
			_sortedTasks = _awards.GetTasksSortedCopy();
			
			// now compare
			if (count == _sortedTasks.Count)
			{
				for (int i=0; i < _sortedTasks.Count; i++)
				{
					if (_sortedTasks[i].TaskId != ids[i])
					{
						needSort = true;
						break;
					}
				}
			}
			else
			{
				needSort = true;
			}
		}
		
		// add/clear rows in tabpanel
		bool addRows = false;
		
		// Rows are cleared and re-added when the order or count changed. Otherwise, texts are
		// updated in place, so the row indices and the selection stay stable.
		if (needSort == true || _mainWinTasksTabPanel.GetNumRows() != _sortedTasks.Count)
		{
			_mainWinTasksTabPanel.RemoveAllRows();
			addRows = true;
		}		
		
		// set/add the rows
		for (int i=0; i < _sortedTasks.Count; i++)
		{
			Awards.Task task = _sortedTasks[i];
			// A null task still gets a row, with all cells left empty, so row indices stay aligned
			// with _sortedTasks.
			var valsArray = new string[5];	// 4 max numCols
			
			if (task != null)
			{
				if (_colTaskTitle >= 0) valsArray[(int)_colTaskTitle] = task.GetTitle();
				if (_colTaskDesc >= 0) valsArray[(int)_colTaskDesc] = GetTaskDescriptionForTable(task, _descState);
			}
			
			if (addRows == true)
			{
				_mainWinTasksTabPanel.AddRow(valsArray);
			}
			else
			{
				_mainWinTasksTabPanel.SetRowTexts(i, valsArray);
			}
			
		} // for tasks
		
		// update colours after setting the above
		UpdateTableColours();
		
		// restore first displayed row
		if (addRows == true && oldFirstRowDisplayed >= 0)
		{
			// Only needed after RemoveAllRows, which loses the scroll position.
			_mainWinTasksTabPanel.SetFirstRowDisplayed(oldFirstRowDisplayed);
		}
	}
	
	/// <summary>
	/// Returns null when, in completed mode, the amount for the current level is zero or less, and
	/// also for locked tasks that aren't revealed. Gold tasks always get DescPrev. Otherwise, mode
	/// true gives DescPrev and false gives DescCurrent; for example, a silver task in mode false
	/// shows DescCurrent.
	/// </summary>
	private static string GetTaskDescriptionForTable(Awards.Task task, bool descState)
	{
		if (descState && task.Amounts[(int)task.CompletedLevel] <= 0)
		{
			return null;
		}
		if (task.CompletedLevel == Awards.Level.Locked && task.RevealIfLocked == false)
		{
			return null;
		}
		if (descState || task.CompletedLevel == Awards.Level.Gold)
		{
			return task.DescPrev;
		}
		else
		{
			return task.DescCurrent;
		}		
	}
	
	private void UpdateTableColours()
	{
		if (_mainWinTasksTabPanel == null) { Log.ErrorNotSetup(); return; }
		
		if (_sortedTasks == null) return;
		
		for (int i=0; i < _sortedTasks.Count; i++)
		{
			var task = _sortedTasks[i];
			
			if (task != null)
			{
				if (_colTaskDesc >= 0)
				{
					// Gold cells take the pulsing _goldCol. Other levels use the completed or
					// normal colour with its alpha scaled by _descBlend; for example, a blend of
					// 0.5 with the green colour's alpha of 0.3 gives 0.15.
					if (_sortedTasks[i].CompletedLevel == Awards.Level.Gold)
					{
						_mainWinTasksTabPanel.SetCellTextColour(i, _colTaskDesc, _goldCol);
					}
					else if (_descState)
					{
						var newCol = new ColourRGBA(_completedDescTextCol.R, _completedDescTextCol.G, _completedDescTextCol.B, _completedDescTextCol.A*_descBlend);
						_mainWinTasksTabPanel.SetCellTextColour(i, _colTaskDesc, newCol);
					}
					else
					{
						// ie. if _descBlend is 1; a is 1, if desc blend is .5, a is half _normalDescTextCol.A
						var newCol = new ColourRGBA(_normalDescTextCol.R, _normalDescTextCol.G, _normalDescTextCol.B, _normalDescTextCol.A*_descBlend);
						_mainWinTasksTabPanel.SetCellTextColour(i, _colTaskDesc, newCol);
					}
					
					// Scale is reapplied on every call, including every tick, alongside the
					// colour.
					_mainWinTasksTabPanel.SetCellTextScale(i, _colTaskDesc, _descTextScale);
				}
				
				if (_colTaskTitle >= 0)
				{
					if (_sortedTasks[i].CompletedLevel == Awards.Level.Gold)
					{
						_mainWinTasksTabPanel.SetCellTextColour(i, _colTaskTitle, _goldCol);
					}
					else
					{
						// Non-gold titles are coloured by their completed level.
						_mainWinTasksTabPanel.SetCellTextColour(i, _colTaskTitle, Awards.GetLevelColour(_sortedTasks[i].CompletedLevel));
					}
				}
			}
		}
	}
	
	private void TasksPanelExtraRenderCB(Button button, in Dimension area, Textures.State state, int userDataNum)
	{
		if (_mainWinTasksTabPanel == null) return;
		
		if (_goldColVar == null) return;
		
		float progressH = _progressBarHeights[ (int)_program.GetCurrentLayout() ];
		
		if (_sortedTasks == null) return;
		
		// Drawing is cropped to the rows area so that rows scrolled partly out of view don't spill
		// over the heading. The crop is undone at the end of the method; the early returns all
		// come before the crop.
		_mainWinTasksTabPanel.CropToTableRowsArea(false);
		
		// Covers two rows above the first displayed row and one below the last, so partly visible
		// edge rows are drawn. Out-of-range indices are skipped.
		for (int i = _mainWinTasksTabPanel.GetFirstDisplayedRow() - 2; i <= _mainWinTasksTabPanel.GetLastDisplayedRow() + 1; i++)
		{
			if (i < 0 || i >= _sortedTasks.Count) continue;
			
			Awards.Task task = _sortedTasks[i];
			if (task == null) continue;

			// draw progress, only if in title column
			if (task.NextLevelPercCompleted >= 0)
			{
				int perc;
				ColourRGBA progressBarCol;
				
				if (task.CompletedLevel == Awards.Level.Gold)
				{
					// A gold task always shows a full bar.
					perc = 100;
					progressBarCol = _goldCol;
				}
				else
				{
					perc = task.NextLevelPercCompleted;
					progressBarCol = (ColourRGBA)Awards.GetLevelColour(task.CompletedLevel);
				}
			
				if (_colTaskDesc >= 0)
				{
					// Column indices 0 and 1 are the title and description columns in the
					// three-column layout. A row missing either area is skipped.
					if ( _mainWinTasksTabPanel.GetEntryDisplayedArea(i, 0, out Dimension titleDim) == false ||
						_mainWinTasksTabPanel.GetEntryDisplayedArea(i, 1, out Dimension descDim) == false)
					{
						continue;
					}

					// The bar spans the full title width plus a percentage of the description
					// width. For example, a title width of 100, a description width of 200 and 50
					// percent gives a width of 200.
					_awards.RenderProgress(new Dimension(titleDim.X, descDim.Y2 - progressH - 2, titleDim.W + (descDim.W * perc)/100, progressH), progressBarCol);
				}
				else
				{
					if (_mainWinTasksTabPanel.GetRowDisplayedArea(i, out Dimension titleDim) == false)
					{
						continue;
					}

					// Without a description column, the bar is that percentage of the row width;
					// for example, 300 * 40 / 100 = 120.
					_awards.RenderProgress(new Dimension(titleDim.X, titleDim.Y2 - progressH - 2, (titleDim.W*perc)/100, progressH), progressBarCol);
				}		
			}
			
			// centre medal in row if locked
			if (task.CompletedLevel == Awards.Level.Locked)
			{
				if (!task.RevealIfLocked && _mainWinTasksTabPanel.GetEntryDisplayedArea(i, _colTaskDesc, out Dimension area2) == true)
				{
					_awards.DrawAward(task.CompletedLevel, area2.XCenter, area2.YCenter, _lockedSizes[ (int)_program.GetCurrentLayout() ], true);
				}
			}
			else if (task.CompletedLevel > Awards.Level.Bronze)	// ignore bronze for now
			{
				// draw med in col
				if (_colAwardsPic >= 0 && _mainWinTasksTabPanel.GetEntryDisplayedArea(i, _colAwardsPic, out Dimension area3) == true)
				{
					// Gold scales as 0.9 + 0.1 * CurrentPos and silver as 0.85 + 0.05 *
					// CurrentPos, so gold pulses twice as much. For example, at 0.5 gold is 0.95
					// and silver 0.875. Other levels above bronze stay at 0.8.
					float medSzScale = 0.5f;
					if (task.CompletedLevel == Awards.Level.Gold)
					{
						medSzScale = 0.9f + (_goldColVar.CurrentPos * 0.1f);
					}
					else if (task.CompletedLevel == Awards.Level.Silver)
					{
						medSzScale = 0.85f + (_goldColVar.CurrentPos * 0.05f);
					}
					else
					{
						medSzScale = 0.8f;
					}
					
					_awards.DrawAward(task.CompletedLevel, area3.XCenter, area3.YCenter, _medalSizes[ (int)_program.GetCurrentLayout() ], true, medSzScale);
				}
			}
		}
		
		_mainWinTasksTabPanel.RestoreAfterCrop();
	}
	
	public bool CreateGraphics()
	{			
		// ok
		return true;
	}
	
	public void DestroyGraphics()
	{
	}
	
	//////////////////////////////////////////////////////////////////

	// cb's
	
	public override void TickCB()
	{
		if (_goldColVar == null)
		{
			_goldColVar = new TraverseVar(_program, TraverseVar.TraverseType.SineWave, 0.5f);	// 2 secs
		}
		// Each tick blends between the two gold colours by the traverse value. UpdateTableColours
		// then pushes the result into the gold cells.
		_goldCol = Math.InterpolateTwoColourRGBAs((ColourRGBA)Awards.GoldColour, (ColourRGBA)Awards.GoldColour2, _goldColVar.Tick(out _));
		
		// update table colours (progress bar)
		UpdateTableColours();
	}
	
	/// <summary>
	/// Returns true when the button was handled and false for any other button, so the caller can
	/// pass it on.
	/// </summary>
	public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
	{
		// extra button (graph)
		if (_mainWinWindow !=  null && _mainWinWindow.IsButtonExtraButton(b))
		{
			if (_awards != null)
			{
				_awards.CallTransferCB();
			}
		}		
		else if (_mainWinWindow != null && _mainWinWindow.IsButtonHideButton(b))	// done button
		{
			DoneCB();
		}
		else if (b == _mainWinTasksTabPanel)
		{
			// row clicked
			if (ci.TabpanelRow >= 0)
			{
				// Negative rows, such as a click outside the rows, are ignored.
				TaskRowCB(ci.TabpanelRow);
			}
		}
		else
			return false;	// button not recognised
			
		return true;
	}
	
	public override void RenderCB(RenderStage renderStage)
	{
	}	

	//////////////////////////////////////////////////////////////////
	
	// table row cb
	private void TaskRowCB(int rowNum)
	{
		if (_sortedTasks != null)
		{
			if (rowNum >= 0 && rowNum < _sortedTasks.Count)
			{
				Awards.Task task = _sortedTasks[rowNum];
				if (task == null) return;
				
				// combined achived msg
				string achivedMsg = GetTaskDescriptionForTable(task, true);
				
				// combined desc and progress
				string descAndProgressMsg = GetTaskDescriptionForTable(task, false);
				
				// are we gold
				string achivedMsgStr = null;
				// Built from the completed-mode description, which is null when nothing at the
				// current level has been achieved.
				if (achivedMsg.HasContent())
				{
					achivedMsgStr = Languages.LSE("Awards_Completed", "Completed")?.Text + ":\n" + achivedMsg;
				}
				
				// desc and progress
				string descNextTaskStr = null;
				if (descAndProgressMsg.HasContent())
				{
					if (task.NextLevelPercCompleted > 0)
					{
						// Trailing dots are trimmed before the percentage is appended. For
						// example, "Win 5 games." at 40 becomes "Win 5 games (40% complete).".
						descNextTaskStr = Languages.LSE("Awards_NextTask", "Next Task")?.Text + ":\n" + descAndProgressMsg.TrimEnd('.') + string.Format(" ({0}% complete).", task.NextLevelPercCompleted);
					}
					else
					{
						descNextTaskStr = Languages.LSE("Awards_NextTask", "Next Task")?.Text + ":\n" + descAndProgressMsg;
					}
				}
				
				// Gold tasks show only the completed text.
				if (task.CompletedLevel == Awards.Level.Gold)		// gold level - no desc - only message
				{
					_mwin.PopupMessage(task.GetTitle(), achivedMsgStr);
				}
				else
				{
					// When both texts exist, the next-task text comes first, separated by a blank
					// line. If neither exists, no popup is shown.
					if (achivedMsgStr.HasContent() && descNextTaskStr.HasContent())
					{
						_mwin.PopupMessage(task.GetTitle(), descNextTaskStr + "\n\n" + achivedMsgStr);
					}
					else if (descNextTaskStr.HasContent())
					{
						_mwin.PopupMessage(task.GetTitle(), descNextTaskStr);
					}
					else if (achivedMsgStr.HasContent())
					{
						_mwin.PopupMessage(task.GetTitle(), achivedMsgStr);
					}
				}
			}
		}
	}
	
	// done
	private void DoneCB()
	{
		// Graphics are released before switching back to the previous screen.
		DestroyGraphics();
		
		// restore prev screen
		_mwin.GoBackToPreviousScreen();
	}
}
}
