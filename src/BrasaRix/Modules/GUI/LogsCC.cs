/*
 * Shows log lines collected from the device in a multi-select panel and lets the user copy the
 * selected lines or all of them to the clipboard. StartingCB fills _logs through LoadLogs, then
 * binds the panel to FillLogsPanel, which reads display text through GetLogEntry. The copy buttons
 * build a text block with a timestamped header from the raw entries and push it to the clipboard.
 * Those buttons and help are hidden when no clipboard is available. Exit empties the list on close
 * and from the finalizer.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

#nullable enable

namespace BrasaRix.Modules.GUI
{
	// ================================================================
	// ================================================================
	// ================================================================
	// ================================================================
	// ================================================================

	public class LogsCC : LogCollectionController
	{
		/// <summary>
		/// Upper bound on kept entries. With 5003 collected, entry 0 becomes a truncation marker
		/// and the next three entries are removed, leaving the marker plus the last 4999.
		/// </summary>
		private const int LC_MAX_LOGS_TO_READ = 5000;
		
		//-----------------------------------
		
		private List<string> _logs = new();
		
		//-----------------------------------

		public LogsCC(Engine.GUI.Screens screens) : base(screens)
		{
		}
		
		//-----------------------------------

		~LogsCC()
		{
			// Clears the list if the object is finalized without being closed.
			Exit();
			_logs = null!;
		}

		//---------------------------------
		//---------------------------------
		//---------------------------------

		public override void RenderCB(Engine.GUI.RenderStage renderStage)
		{
		}
		
		//-----------------------------------

		public override void StartingCB(object? extraData)
		{
			LoadLogs();
			
			// The panel gets at least one row so the "No log entries." placeholder can show when
			// nothing was collected.
			int num = 1;
			if (GetNumLogEntries() > 0)
				num = GetNumLogEntries();
			_mainWinLogPanel!.SetTransparency(0.6f);
			_mainWinLogPanel.PanelAllowNoPos();
			_mainWinLogPanel.PanelAllowMultisel(true,true);
			_mainWinLogPanel.PanelSetStringsCallback(num,-2,FillLogsPanel);
			// Scrolls to the last row.
			_mainWinLogPanel.PanelSetDisplayPos(num-1);

			// The clear button is always hidden.
			if (_mainWinClearButton != null)
				_mainWinClearButton.Hide();
			
			if (!Engine.Clipboard.IsAvailable())
			{
				if (_mainWinCopyAllButton != null)
					_mainWinCopyAllButton.Hide();
				if (_mainWinCopySelButton != null)
					_mainWinCopySelButton.Hide();
				if (_mainWinHelpButton != null)
					_mainWinHelpButton.Hide();
			}
		}
		
		//-----------------------------------

		public void LoadLogs()
		{
			// The list is cleared and then replaced entirely by the collector's result.
			_logs.Clear();

			Engine.Android.LogCollector logCollector = new();
			// Only lines carrying the app's console prefix and, after it, a '[' are collected; the
			// prefix is regex-escaped so any special characters in it match literally.
			_logs = logCollector.CollectLogs(Regex.Escape(Engine.Log.LogsPrefixForConsole)+@".*\[",Engine.Log.LogsPrefixForConsole);

			if (_logs.Count > LC_MAX_LOGS_TO_READ)
			{
				_logs[0] = "(Entries truncated...)";
				while (_logs.Count > LC_MAX_LOGS_TO_READ)
					_logs.RemoveAt(1);
			}
		}
		
		//-----------------------------------

		public int GetNumLogEntries()
		{
			return _logs.Count;
		}
		
		//-----------------------------------

		public string GetLogEntry(int num,bool forDisplay=false)
		{
			// Out-of-range indices give an empty string rather than throwing.
			if (num < 0 || num >= _logs.Count)
				return "";

			if (forDisplay)
			{
				// The display form drops everything up to and including " => " and turns '|' into
				// " - ", so "x => a|b" shows as "a - b". Copies use the raw form.
				int pos = _logs[num].IndexOf(" => ");
				if (pos >= 0)
					return _logs[num].Substring(pos+4).Replace("|"," - ");
				else
					return _logs[num].Replace("|"," - ");
			}

			return _logs[num];
		}
		
		//---------------------------------
		//---------------------------------
		//---------------------------------
		
		public override void TickCB()
		{
		}

		//---------------------------------
		//---------------------------------
		//---------------------------------
		
		public string FillLogsPanel(int num,Engine.GUI.Button button)
		{
			// With no entries only row 0 shows the placeholder, and any other row is blank.
			if (GetNumLogEntries() <= 0)
			{
				if (num == 0)
					return "No log entries.";
				else
					return "";
			}
			
			return GetLogEntry(num,true);
		}
		
		//-----------------------------------
		//-----------------------------------
		//-----------------------------------
		
		public override bool ButtonsCallback(Engine.GUI.Button? b,Engine.GUI.Button.CallbackInfo ci)
		{
			// Matching uses ci.Button, not b; clicks on the panel itself are consumed with no
			// action.
			if (ci.Button! == _mainWinLogPanel)
			{
			}
			
			else if (ci.Button! == _mainWinCopySelButton)
			{
				// Copying a selection needs both loaded entries and at least one selected line,
				// and an explanatory popup is shown otherwise.
				if (GetNumLogEntries() <= 0)
					_mwin!.PopupMessage("There are no log entries to copy.");
				else if (_mainWinLogPanel!.PanelGetNumSelectedItems() <= 0)
					_mwin!.PopupMessage("You have not selected any lines.");
				else
					DoCopy(true);
			}
			
			else if (ci.Button! == _mainWinCopyAllButton)
			{
				if (GetNumLogEntries() <= 0)
					_mwin!.PopupMessage("There are no log entries to copy.");
				else
					DoCopy(false);
			}
			
			else if (ci.Button! == _mainWinHelpButton)
			{
				_mwin!.PopupMessage("Use the copy buttons to copy the log entries to the system clipboard.\n\nYou can then use an external app's \"Paste\" command to paste the entries into an e-Mail or forum posting.");
			}
			
			else if (_mainWinWindow != null && _mainWinWindow.IsButtonHideButton(ci.Button!))
			{
				// Clears the loaded logs before leaving the screen.
				Exit();
				_mwin!.GoBackToPreviousScreen();
			}
			
			else
				return false;
			
			return true;
		}
	
		//---------------------------------

		public void DoCopy(bool selOnly)
		{
			// The selection count is read only in selection mode; otherwise the loop uses the full
			// entry count.
			int numLogEntries = 0;
			if (selOnly)
				numLogEntries = _mainWinLogPanel!.PanelGetNumSelectedItems();
			
			string text = "";
			if (selOnly)
				text = "Selected log entries ("+Engine.DateTimeExtensions.ToDescriptiveDateString(DateTime.Now)+"):\n\n";
			else
				text = "Log entries ("+Engine.DateTimeExtensions.ToDescriptiveDateString(DateTime.Now)+"):\n\n";

			if (selOnly)
			{
				for (int i=0 ; i < numLogEntries ; i++)
				{
					// Panel selection positions are mapped to entry indices, and the raw text is
					// copied without display formatting.
					text += GetLogEntry(_mainWinLogPanel!.PanelGetNthSelectedItemNum(i),false);
					text += "\n";
				}
			}
			else
			{
				for (int i=0 ; i < GetNumLogEntries() ; i++)
				{
					text += GetLogEntry(i,false);
					text += "\n";
				}
			}

			// On failure an error popup is shown and the success message is skipped.
			if (!Engine.Clipboard.PushString(text))
			{
				_mwin!.PopupErrorMessage("A problem occurred copying the logs to the clipboard.");
				text = null!;
				return;
			}

			_mwin!.PopupMessage("Copy successful.\n\nYou can now use an external app's \"Paste\" command to paste the log entries into an e-Mail or forum posting.");
		}
		
		//---------------------------------
		//---------------------------------
		//---------------------------------

		public void Exit()
		{
			// Empties the list. A later StartingCB reloads it through LoadLogs.
			_logs.Clear();
		}
	}
}
