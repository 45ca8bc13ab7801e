/*
 * Opens a web page in the external browser, optionally after an OK/Cancel popup. GoOnline stores
 * the program, window and URL in static fields. It then decides from the prompt and exit settings,
 * the platform and the windowed state whether to ask first. It either shows a popup whose callback
 * continues the flow or proceeds directly. The callbacks read the same static fields, so a second
 * call before the flow ends replaces the first one's state. Opening the page, cancelling or
 * rejecting a long URL all clear that state through EndGoingOnline.
 */
namespace BrasaRix
{
	using Engine;

	public static class Various
	{
		public enum GoOnlinePrompt
		{
			Never,
			IfDesktopFullscreenOnly,
			Always
		}

		public enum GoOnlineExit
		{
			Never,
			IfDesktopFullscreenOnly,
			AlwaysExceptMobile,
			Always
		}

		private static Program _program = null;
		private static Engine.GUI.MWin _mwin = null;
		private static string _onlineString = null;

		/// <param name="subPath">Can be null</param>
		public static void GoOnlineToTelriLia(Program program, Engine.GUI.MWin mwin, string promptText, string subPath, GoOnlinePrompt prompt, GoOnlineExit exit)
		{
			// A non-null subPath is added after a "/". For example, "shop" gives the base address
			// followed by "/shop".
			_onlineString = "https://www.telrilia.com";
			if (subPath != null)
			{
				_onlineString += "/";
				_onlineString += subPath;
			}

			GoOnline(program, mwin, promptText, _onlineString, prompt, exit);
		}

		public static void GoOnline(Program program, Engine.GUI.MWin mwin, string promptText, string webSite, GoOnlinePrompt prompt, GoOnlineExit exit)
		{
			// A mismatch is only logged, and the new program and window still replace the stored
			// ones below.
			if (_program != null && program != null && program != _program)
			{
				Log.Error("Already going online with another program.");
			}
			if (_mwin != null && mwin != null && _mwin != mwin)
			{
				Log.Error("Already going online with another mwin.");
			}

			_program = program;
			_mwin = mwin;
			if (_onlineString != webSite)
			{
				_onlineString = webSite;
			}
			// A URL longer than this limit is logged, the state is cleared and no page is opened.
			if (_onlineString.Length > 506)
			{
				Log.Error("Path too long");
				EndGoingOnline();
				return;
			}

			bool wantsPrompt = false;
			bool wantsExit = false;

			bool windowed = false;
			// A null program counts as not windowed. On desktop, IfDesktopFullscreenOnly then
			// still asks for a prompt.
			if (program != null) windowed = program._window._windowed;

			switch (prompt)
			{
				case GoOnlinePrompt.IfDesktopFullscreenOnly:
					{
						if (Platform.IsDesktop() && windowed == false) wantsPrompt = true;
					}
					break;
				case GoOnlinePrompt.Always:
					{
						wantsPrompt = true;
					}
					break;
				case GoOnlinePrompt.Never:
					{
					}
					break;
			}

			switch (exit)
			{
				case GoOnlineExit.IfDesktopFullscreenOnly:
					{
						if (Platform.IsDesktop() && windowed == false) wantsExit = true;
					}
					break;
				case GoOnlineExit.AlwaysExceptMobile:
					{
						if (Platform.IsMobile() == false) wantsExit = true;
					}
					break;
				case GoOnlineExit.Always:
					{
						wantsExit = true;
					}
					break;
				case GoOnlineExit.Never:
					{
					}
					break;
			}

			// An exit request is logged and reset here, so the code below runs with wantsExit
			// false and goes through GoOnline3 or GoOnline4.
			if (wantsExit == true)
			{
				Log.Error("Not exiting program.");
				wantsExit = false;
			}

			// Without a window no popup can be shown, so the flow goes straight on even when a
			// prompt was wanted.
			if (wantsPrompt == true && _mwin != null)
			{
				if (wantsExit == true)
				{
					if (promptText != null)
					{
						_mwin.PopupOkCancel(null, promptText, GoOnline2);
						return;
					}
					else
					if (Languages.TokenExists("Misc_ExitProgramAndGoOnline") == true)
					{
						_mwin.PopupOkCancel(null, Languages.LS("Misc_ExitProgramAndGoOnline")?.Text, GoOnline2);
						return;
					}
					// Used when there is neither a promptText nor a translation for the token.
					_mwin.PopupOkCancel(null, "Exit Program and Go Online ?", GoOnline2);
				}
				else
				{
					if (promptText != null)
					{
						_mwin.PopupOkCancel(null, promptText, GoOnline3);
						return;
					}
					else
					if (Languages.TokenExists("Misc_GoOnline") == true)
					{
						_mwin.PopupOkCancel(null, Languages.LS("Misc_GoOnline")?.Text, GoOnline3);
						return;
					}
					_mwin.PopupOkCancel(null, "Go Online ?", GoOnline3);
				}
			}
			else
			{
				if (wantsExit == true)
				{
					GoOnline2(Engine.GUI.MWin.PopupResult.Ok);
				}
				else
				{
					GoOnline4();
				}
			}
		}

		/// <summary>
		/// Any result other than Ok ends the flow. With a program set, the page is opened without
		/// the notice popup.
		/// </summary>
		private static void GoOnline2(Engine.GUI.MWin.PopupResult popupResult)
		{
			if (popupResult != Engine.GUI.MWin.PopupResult.Ok)
			{
				EndGoingOnline();
				return;
			}

			if (_program != null)
			{
				GoOnline5();
				_program = null;
			}
			else
			{
				GoOnline4();
			}
		}

		private static void GoOnline3(Engine.GUI.MWin.PopupResult popupResult)
		{
			if (popupResult != Engine.GUI.MWin.PopupResult.Ok)
			{
				EndGoingOnline();
				return;
			}

			GoOnline4();
		}

		private static void GoOnline4()
		{
			// The notice is shown only when the window is on and no other popup is open.
			if (_mwin != null && _mwin.IsOn() == true && _mwin.PopupIsOn() == false)
			{
				_mwin.PopupNoticeShowItAndRemoveIt(null, "Opening browser...");
			}
			
			GoOnlineNow(_onlineString);
		}

		private static void GoOnline5()
		{
			GoOnlineNow(_onlineString);
		}

		public static void GoOnlineNow(string url)
		{
			// An empty URL returns here before EndGoingOnline, so the stored state is left as it
			// was.
			if (url.IsEmpty() == true)
			{
				Log.Error("No url");
				return;
			}

			Engine.Android.Utils.OpenWebPageInExternalBrowser(url);

			EndGoingOnline();
		}

		/// <summary>
		/// Clearing the fields lets the next GoOnline start without the program and window mismatch
		/// errors.
		/// </summary>
		private static void EndGoingOnline()
		{
			_program = null;
			_mwin = null;
			_onlineString = null;
		}
	}
}
