/*
 * Builds and tracks the "UserSelect" GUI collection: one fixed 640 by 480 window named "MainWin"
 * holding a title area, a "Select Player" label and panel, an always-load checkbox, and push
 * buttons for setup, import, delete, device and language. CreateCollection or
 * AddCollectionToDesktop picks one of five layout builders from the MWin's screen layout. Each
 * window builder fills a CreateInfo, adds the window, then calls its matching button builder,
 * which stores every created control in the public fields. Each builder nulls the fields it fills
 * before it starts, so after a failure they hold null rather than controls from an earlier build.
 * AddToScreens must wire the screens and MWin before registering the controller, and the tick,
 * render and button callbacks do no work.
 */
using System;
using Engine.GUI;
using Engine;
using static Engine.Font;

namespace BrasaRix.Modules.GUI
{
	/// <summary>
	/// Controller for the user selection screen. It builds its collection's window and registers
	/// itself on that window with SetController, and RemoveVars drops every reference it holds.
	/// </summary>
	public class UserSelectCollectionController : CollectionController
	{
		/// <summary>
		/// Copied from _mwin._program whenever an MWin is known; it stays null if no MWin is known
		/// by the end of construction.
		/// </summary>
		public Program _program;

		/// <summary>
		/// Set only by AddCollectionToDesktop, and only when the collection was added; each such
		/// call nulls it first, so a failed call leaves null.
		/// </summary>
		public Collection _collection;
		/// <summary>
		/// The window from the most recent of the five window builders; null when that build's
		/// AddWindow failed.
		/// </summary>
		public Window _mainWinWindow;
		/// <summary>
		/// The control fields below are filled by the button builders, each of which nulls them
		/// before adding, so a control whose AddButton failed reads as null. The Phone and Tablet
		/// builders never set or clear _mainWinExitButton.
		/// </summary>
		public Engine.GUI.Button _mainWinNewButton;
		/// <summary>
		/// Text control with empty text, black colour and a vertical text scale of 1.3; no language
		/// token is set on it in any layout.
		/// </summary>
		public Engine.GUI.Button _mainWinTitlePicText;
		public Engine.GUI.Button _mainWinSelTextText;
		/// <summary>
		/// Created with ButtonType.Panel rather than as a push button, although it is held in a
		/// Button field like the rest.
		/// </summary>
		public Engine.GUI.Button _mainWinPanelPanel;
		public Engine.GUI.Button _mainWinDeleteButton;
		public Engine.GUI.Button _mainWinExitButton;
		/// <summary>
		/// Uses "Main" as its texture id and has empty text and no language token, unlike the
		/// labelled push buttons.
		/// </summary>
		public Engine.GUI.Button _mainWinLangFlagButton;
		/// <summary>
		/// Created with ButtonType.Checkbox and the "Box" texture id.
		/// </summary>
		public Engine.GUI.Button _mainWinAlwaysLoadCheckbox;
		public Engine.GUI.Button _mainWinDeviceButton;
		public Engine.GUI.Button _mainWinImportButton;




		// Constructor etc.
		public UserSelectCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
		{
			// Cleared first so that the field is null unless an MWin is found below.
			_program = null;

			// Resets every collection, window and control reference before any wiring, so the
			// object starts with nothing built.
			RemoveVars();

			// SetScreensVar asserts that screens is non-null, so the call is guarded and a null
			// screens is allowed here.
			if (screens != null)
			{
				SetScreensVar(screens);
			}

			// When screens was given, SetScreensVar has already set _mwin and _program; this check
			// covers the case where it was not, leaving _program null if _mwin is also null.
			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		/// <summary>
		/// Runs the same steps as the other constructor for callers that have only a Screens
		/// object; the MWin then comes from screens through SetScreensVar.
		/// </summary>
		public UserSelectCollectionController(Screens screens) : base(screens)
		{
			_program = null;

			RemoveVars();

			if (screens != null)
			{
				SetScreensVar(screens);
			}

			if (_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		public void SetScreensVar(Screens screens)
		{
			// Both screens and its MWin must exist, since the lines below dereference them.
			Log.Assert(screens != null && screens.GetMWin() != null, "");

			// Must be first! (Since the next line will rely on it and may set it again!)
			SetScreens(screens);

			// Replaces any MWin given earlier with the one owned by screens, so after this call
			// _mwin and _program match the screens last passed in.
			_mwin = screens.GetMWin();

			_program = _mwin._program;
		}

		/// <summary>
		/// Wires the controller to screens and then registers it under screenId. The wiring comes
		/// first so the controller already knows its screens and MWin when it is added, and the
		/// result is whatever AddScreen reports.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert(screens != null, "");

			SetScreensVar(screens);

			return screens.AddScreen(screenId, this);
		}







		// Inherited methods
		public override void StartingCB(object extraData)
		{
		}

		/// <summary>
		/// The tick, render and starting hooks are empty overrides, so this screen adds no work of
		/// its own at those points.
		/// </summary>
		public override void TickCB()
		{
		}

		public override void RenderCB(RenderStage renderStage)
		{
		}

		/// <summary>
		/// Returns false for every button and every callback info; nothing in this class reacts to
		/// the controls it builds.
		/// </summary>
		public override bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
		{
			return false;
		}

		/// <summary>
		/// Builds on mwinp's own desktop. True means only that the collection was added, because
		/// AddCollectionToDesktop returns the collection even when its window build failed.
		/// </summary>
		public override bool CreateCollection(MWin mwinp)
		{
			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return false;
			}

			// Passes mwinp.GetDesktop(); if that is null, AddCollectionToDesktop asks mwinp again
			// and logs and returns null when it is still null.
			if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Adds the "UserSelect" collection to desktop, or to mwinp's default desktop when desktop
		/// is null, then builds the MainWin window for mwinp's screen layout. Returns null, with a
		/// log, when mwinp is null, no desktop is found or the collection cannot be added.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// Cleared up front so every early return leaves _collection null rather than pointing
			// at an older collection.
			_collection = null;

			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return null;
			}

			Desktop d;

			// A caller-supplied desktop takes priority; mwinp's default desktop is only looked up
			// when none was passed.
			if (desktop != null)
			{
				d = desktop;
			}
			else
			{
				d = mwinp.GetDesktop();

				if (d == null)
				{
					Log.Error("Could not get default desktop");
					return null;
				}
			}

			Collection c = d.AddCollection("UserSelect");

			if (c != null)
			{
				bool doneIt = false;

				// Don't need to do this in the collection, but it helps me remember the screen layout value in this collection
				c.SetScreenLayout(mwinp.GetScreenLayout());

				// Each of the five layout values matches exactly one of these checks and calls its
				// window builder. For example, PhoneLandscape calls the IPhoneLandscape builder,
				// which also sets the collection's layout to PhoneLandscape again just before
				// adding the window.
				if (mwinp.GetScreenLayout() == Program.Layout.Desktop)
				{
					AddMainWinWindowToCollectionNormal(c);

					doneIt = true;
				}

				if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);

					doneIt = true;
				}

				if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);

					doneIt = true;
				}

				if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(c);

					doneIt = true;
				}

				if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(c);

					doneIt = true;
				}

				// Return to a layout that might exist
				if (!doneIt && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);

					doneIt = true;
				}

				if (!doneIt && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);

					doneIt = true;
				}

				// Normal (if no layouts exist)
				if (!doneIt)
				{
					// Reached when the layout matched none of the five checks. The Desktop window
					// is built, and that builder sets the collection's layout to Desktop,
					// replacing the value stored above.
					AddMainWinWindowToCollectionNormal(c);
				}
			}
			else
			{
				Log.Error("Could not create collection 'UserSelect'");
				return null;
			}

			// Stored and returned even if the window builder returned null, since its result is
			// not checked; a window failure shows up only as a null _mainWinWindow.
			_collection = c;

			return c;
		}

		/// <summary>
		/// Adds the controls to an existing window w, choosing the builder from a caller-given
		/// layout the same way AddCollectionToDesktop does. It creates no window and does not call
		/// SetController.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			if (w == null)
			{
				Log.ErrorDoesNotExist(null);
				return false;
			}

			// Every branch that runs sets doneIt, and the chosen builder's own bool result is not
			// passed on. So false is returned only for a null w, and a partial button failure
			// still returns true.
			bool doneIt = false;

			if (layout == Program.Layout.Desktop)
			{
				AddMainWinWindowButtonsToWindowNormal(w);

				doneIt = true;
			}

			if (layout == Program.Layout.PhonePortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);

				doneIt = true;
			}

			if (layout == Program.Layout.PhoneLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);

				doneIt = true;
			}

			if (layout == Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPadPortrait(w);

				doneIt = true;
			}

			if (layout == Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPadLandscape(w);

				doneIt = true;
			}

			// Return to a layout that might exist
			if (!doneIt && layout == Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);

				doneIt = true;
			}

			if (!doneIt && layout == Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);

				doneIt = true;
			}

			// Normal (if no layouts exist)
			if (!doneIt)
			{
				// Any layout not matched above gets the Desktop controls.
				AddMainWinWindowButtonsToWindowNormal(w);

				doneIt = true;
			}

			return doneIt;
		}

		// Normal
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			// Cleared first so a failed AddWindow leaves the field null. c must be non-null, as it
			// is used without a check.
			_mainWinWindow = null;

			// Fixed 640 by 480 window at the origin, not movable, with no title bar, hide button
			// or extra button. The title and back texture ids are "MWIN_TEXBUT_NONE", and every
			// title or button string and language token is null; the other four window builders
			// fill the same values.
			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0;
			ci.Y = 0;
			ci.W = 640;
			ci.H = 480;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = false;
			ci.HasExtraButton = false;
			ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE";
			ci.HideTexbutId = null;
			ci.ExtraTexbutId = null;
			ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null;
			ci.HideButtonStr = null;
			ci.ExtraButtonStr = null;
			ci.TitleLangToken = null;
			ci.HideButtonLangToken = null;
			ci.ExtraButtonLangToken = null;

			// When called from AddCollectionToDesktop, this replaces the layout stored there from
			// mwinp; the two differ only on the fallback path for an unmatched layout.
			c.SetScreenLayout(Program.Layout.Desktop);
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Left);

			_mainWinWindow.SetExtraSize(0, 0);

			// A button failure is logged but does not stop the build. The window is still
			// registered and returned, and the failed controls are left as null fields.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			// Registers this object as the window's controller; it comes after the buttons so it
			// happens even when some of them failed.
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Adds ten controls to w's first group in Desktop positions. Each AddButton result is
		/// stored and styled only when non-null, and a failure is recorded but the remaining
		/// controls are still added.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			// All ten references are nulled first so none still points at a control of an earlier
			// window.
			_mainWinNewButton = null;
			_mainWinTitlePicText = null;
			_mainWinSelTextText = null;
			_mainWinPanelPanel = null;
			_mainWinDeleteButton = null;
			_mainWinExitButton = null;
			_mainWinLangFlagButton = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinDeviceButton = null;
			_mainWinImportButton = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			// error starts true and any failed AddButton sets it false, so at the end true means
			// all ten controls were created.
			bool error = true;

			// Right column of push buttons: x 489.34 plus width 140.66 ends at 630, ten units
			// inside the 640-wide window. Top to bottom they run Import at y 315, New 345, Delete
			// 375.04, Device 407 and Exit 438.73, roughly 30 apart.
			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Setup Player", 489.34f, 345.0f, 140.66f, 20);
			if (_mainWinNewButton != null)
			{
				_mainWinNewButton.UseStandardHeight(true);
				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinNewButton.SetTextScale(1, 1);
				_mainWinNewButton.SetTextAlign(TextAlign.Center);

				_mainWinNewButton.SetTextLanguageToken("Users_SetupPlayer");
			}
			else
			{
				error = false;
			}

			// Title area centred horizontally: (640 − 400) / 2 = 120, so it spans 120 to 520, with
			// a height of 90 from y 5.
			_mainWinTitlePicText = w.GetFirstGroup().AddButton("TitlePic", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 120, 5, 400, 90);
			if (_mainWinTitlePicText != null)
			{
				_mainWinTitlePicText.SetFont("Main");
				_mainWinTitlePicText.SetTextColour(0, 0, 0, 0.8f);
				_mainWinTitlePicText.SetTextScale(1, 1.3f);
				_mainWinTitlePicText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				error = false;
			}

			// Left column: the label at y 302.06 with height 18.08 ends at 320.14, just above the
			// panel at 324.74, whose height of 105 ends at 429.74, above the checkbox at 438.73.
			_mainWinSelTextText = w.GetFirstGroup().AddButton("SelText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Select Player", 10.29f, 302.06f, 139.25f, 18.08f);
			if (_mainWinSelTextText != null)
			{
				_mainWinSelTextText.SetFont("Main");
				_mainWinSelTextText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinSelTextText.SetTextScale(1, 1);
				_mainWinSelTextText.SetTextAlign(TextAlign.Center);

				_mainWinSelTextText.SetTextLanguageToken("Users_SelectPlayer");
			}
			else
			{
				error = false;
			}

			_mainWinPanelPanel = w.GetFirstGroup().AddButton("Panel", Engine.GUI.Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 10.29f, 324.74f, 139.25f, 105);
			if (_mainWinPanelPanel != null)
			{
				_mainWinPanelPanel.SetFont("Main");
				_mainWinPanelPanel.SetTextColour(1, 1, 1, 0.8f);
				_mainWinPanelPanel.SetTextScale(1, 1);
				_mainWinPanelPanel.SetTextAlign(TextAlign.Center);
			}
			else
			{
				error = false;
			}

			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete...", 489.34f, 375.04f, 140.66f, 20);
			if (_mainWinDeleteButton != null)
			{
				_mainWinDeleteButton.UseStandardHeight(true);
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinDeleteButton.SetTextScale(1, 1);
				_mainWinDeleteButton.SetTextAlign(TextAlign.Center);

				_mainWinDeleteButton.SetTextLanguageToken("Users_DeleteShort");
			}
			else
			{
				error = false;
			}

			_mainWinExitButton = w.GetFirstGroup().AddButton("Exit", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Exit", 489.34f, 438.73f, 140.66f, 20);
			if (_mainWinExitButton != null)
			{
				_mainWinExitButton.UseStandardHeight(true);
				_mainWinExitButton.SetFont("Main");
				_mainWinExitButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinExitButton.SetTextScale(1, 1);
				_mainWinExitButton.SetTextAlign(TextAlign.Center);

				_mainWinExitButton.SetTextLanguageToken("Common_ButtonExit");
			}
			else
			{
				error = false;
			}

			// Top right corner: 590 + 45 ends at 635. Right-aligned empty text and the "Main"
			// texture id.
			_mainWinLangFlagButton = w.GetFirstGroup().AddButton("LangFlag", Button.ButtonType.PushButton, "Main", "", 590.0f, 5.0f, 45.0f, 35.0f);
			if (_mainWinLangFlagButton != null)
			{
				_mainWinLangFlagButton.SetFont("Main");
				_mainWinLangFlagButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLangFlagButton.SetTextScale(1, 1);
				_mainWinLangFlagButton.SetTextAlign(TextAlign.Right);
			}
			else
			{
				error = false;
			}

			// The checkbox sits on the left at the same y as Exit (438.73). In this layout alone,
			// neither it nor LangFlag turns on UseStandardHeight.
			_mainWinAlwaysLoadCheckbox = w.GetFirstGroup().AddButton("AlwaysLoad", Engine.GUI.Button.ButtonType.Checkbox, "Box", "Always load this player:", 10, 438.73f, 140, 25.48f);
			if (_mainWinAlwaysLoadCheckbox != null)
			{
				_mainWinAlwaysLoadCheckbox.SetFont("Main");
				_mainWinAlwaysLoadCheckbox.SetTextColour(1, 1, 1, 0.8f);
				_mainWinAlwaysLoadCheckbox.SetTextScale(1, 1);
				_mainWinAlwaysLoadCheckbox.SetTextAlign(TextAlign.Center);

				_mainWinAlwaysLoadCheckbox.SetTextLanguageToken("Users_AlwaysLoad");
			}
			else
			{
				error = false;
			}

			_mainWinDeviceButton = w.GetFirstGroup().AddButton("Device", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Device", 490, 407, 140.66f, 20);
			if (_mainWinDeviceButton != null)
			{
				_mainWinDeviceButton.UseStandardHeight(true);
				_mainWinDeviceButton.SetFont("Main");
				_mainWinDeviceButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinDeviceButton.SetTextScale(1, 1);
				_mainWinDeviceButton.SetTextAlign(TextAlign.Center);

				_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
			}
			else
			{
				error = false;
			}

			_mainWinImportButton = w.GetFirstGroup().AddButton("Import", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import Player", 489.34f, 315.0f, 140.66f, 20);
			if (_mainWinImportButton != null)
			{
				_mainWinImportButton.UseStandardHeight(true);
				_mainWinImportButton.SetFont("Main");
				_mainWinImportButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinImportButton.SetTextScale(1, 1);
				_mainWinImportButton.SetTextAlign(TextAlign.Center);

				_mainWinImportButton.SetTextLanguageToken("Users_ImportPlayer");
			}
			else
			{
				error = false;
			}

			// Controls that were created stay in w even when false is returned; only the fields of
			// the failed ones are null.
			if (!error)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}




		// IPhonePortrait
		public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			// Same steps as the Desktop window builder; only the stored layout, PhonePortrait, and
			// the button builder called differ. c must be non-null.
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0;
			ci.Y = 0;
			ci.W = 640;
			ci.H = 480;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = false;
			ci.HasExtraButton = false;
			ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE";
			ci.HideTexbutId = null;
			ci.ExtraTexbutId = null;
			ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null;
			ci.HideButtonStr = null;
			ci.ExtraButtonStr = null;
			ci.TitleLangToken = null;
			ci.HideButtonLangToken = null;
			ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.PhonePortrait);
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Left);

			_mainWinWindow.SetExtraSize(0, 0);

			if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Phone portrait controls: nine rather than ten, with no Exit button. _mainWinExitButton
		/// is neither cleared nor set here, so it keeps its previous value.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			_mainWinNewButton = null;
			_mainWinTitlePicText = null;
			_mainWinSelTextText = null;
			_mainWinPanelPanel = null;
			_mainWinDeleteButton = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinDeviceButton = null;
			_mainWinLangFlagButton = null;
			_mainWinImportButton = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			// error starts true and any failed AddButton sets it false, so true at the end means
			// all nine controls were created.
			bool error = true;

			// Bottom row at y 425 with height 45, ending at 470: New from 15 to 285, Import from
			// 305 to 470 and Delete from 495 to 625.
			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Setup Player", 15, 425, 270, 45);
			if (_mainWinNewButton != null)
			{
				_mainWinNewButton.UseStandardHeight(true);
				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinNewButton.SetTextScale(1, 1);
				_mainWinNewButton.SetTextAlign(TextAlign.Center);

				_mainWinNewButton.SetTextLanguageToken("Users_SetupPlayer");
			}
			else
			{
				error = false;
			}

			// The title spans nearly the full width, 10 to 630, and is 65 high.
			_mainWinTitlePicText = w.GetFirstGroup().AddButton("TitlePic", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 10, 5, 620, 65);
			if (_mainWinTitlePicText != null)
			{
				_mainWinTitlePicText.SetFont("Main");
				_mainWinTitlePicText.SetTextColour(0, 0, 0, 0.8f);
				_mainWinTitlePicText.SetTextScale(1, 1.3f);
				_mainWinTitlePicText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				error = false;
			}

			// The label (140 to 500) and the panel (60 to 580) are both centred on x 320. The
			// label text is scaled 1.3 in both directions, whereas the Desktop label uses scale 1.
			_mainWinSelTextText = w.GetFirstGroup().AddButton("SelText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Select Player", 140, 85, 360, 35);
			if (_mainWinSelTextText != null)
			{
				_mainWinSelTextText.SetFont("Main");
				_mainWinSelTextText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinSelTextText.SetTextScale(1.3f, 1.3f);
				_mainWinSelTextText.SetTextAlign(TextAlign.Center);

				_mainWinSelTextText.SetTextLanguageToken("Users_SelectPlayer");
			}
			else
			{
				error = false;
			}

			_mainWinPanelPanel = w.GetFirstGroup().AddButton("Panel", Engine.GUI.Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 60, 130, 520, 225);
			if (_mainWinPanelPanel != null)
			{
				_mainWinPanelPanel.SetFont("Main");
				_mainWinPanelPanel.SetTextColour(1, 1, 1, 0.8f);
				_mainWinPanelPanel.SetTextScale(1, 1);
				_mainWinPanelPanel.SetTextAlign(TextAlign.Center);
			}
			else
			{
				error = false;
			}

			// Delete text is dimmer (alpha 0.7) and smaller (scale 0.8) than the other buttons in
			// this layout.
			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete...", 495, 425, 130, 45);
			if (_mainWinDeleteButton != null)
			{
				_mainWinDeleteButton.UseStandardHeight(true);
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinDeleteButton.SetTextScale(0.8f, 0.8f);
				_mainWinDeleteButton.SetTextAlign(TextAlign.Center);

				_mainWinDeleteButton.SetTextLanguageToken("Users_DeleteShort");
			}
			else
			{
				error = false;
			}

			// The checkbox matches the panel's x range of 60 to 580 and starts at y 365, ten below
			// the panel's bottom at 355.
			_mainWinAlwaysLoadCheckbox = w.GetFirstGroup().AddButton("AlwaysLoad", Engine.GUI.Button.ButtonType.Checkbox, "Box", "Always load this player:", 60, 365, 520, 45);
			if (_mainWinAlwaysLoadCheckbox != null)
			{
				_mainWinAlwaysLoadCheckbox.UseStandardHeight(true);
				_mainWinAlwaysLoadCheckbox.SetFont("Main");
				_mainWinAlwaysLoadCheckbox.SetTextColour(1, 1, 1, 0.8f);
				_mainWinAlwaysLoadCheckbox.SetTextScale(1, 1);
				_mainWinAlwaysLoadCheckbox.SetTextAlign(TextAlign.Center);

				_mainWinAlwaysLoadCheckbox.SetTextLanguageToken("Users_AlwaysLoad");
			}
			else
			{
				error = false;
			}

			// Device (505 to 630) and LangFlag (10 to 135) sit at y 75 on either side of the
			// label.
			_mainWinDeviceButton = w.GetFirstGroup().AddButton("Device", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Device", 505, 75, 125, 45);
			if (_mainWinDeviceButton != null)
			{
				_mainWinDeviceButton.UseStandardHeight(true);
				_mainWinDeviceButton.SetFont("Main");
				_mainWinDeviceButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinDeviceButton.SetTextScale(1, 1);
				_mainWinDeviceButton.SetTextAlign(TextAlign.Center);

				_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
			}
			else
			{
				error = false;
			}

			_mainWinLangFlagButton = w.GetFirstGroup().AddButton("LangFlag", Button.ButtonType.PushButton, "Main", "", 10, 75.0f, 125.0f, 45.0f);
			if (_mainWinLangFlagButton != null)
			{
				_mainWinLangFlagButton.UseStandardHeight(true);
				_mainWinLangFlagButton.SetFont("Main");
				_mainWinLangFlagButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLangFlagButton.SetTextScale(1, 1);
				_mainWinLangFlagButton.SetTextAlign(TextAlign.Right);
			}
			else
			{
				error = false;
			}

			// Import uses the shorter "Users_Import" token and text here, while the Desktop layout
			// uses "Users_ImportPlayer".
			_mainWinImportButton = w.GetFirstGroup().AddButton("Import", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import", 305, 425, 165, 45);
			if (_mainWinImportButton != null)
			{
				_mainWinImportButton.UseStandardHeight(true);
				_mainWinImportButton.SetFont("Main");
				_mainWinImportButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinImportButton.SetTextScale(1, 1);
				_mainWinImportButton.SetTextAlign(TextAlign.Center);

				_mainWinImportButton.SetTextLanguageToken("Users_Import");
			}
			else
			{
				error = false;
			}

			if (!error)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}




		// IPhoneLandscape
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			// Same steps as the Desktop window builder; only the stored layout, PhoneLandscape,
			// and the button builder called differ.
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0;
			ci.Y = 0;
			ci.W = 640;
			ci.H = 480;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = false;
			ci.HasExtraButton = false;
			ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE";
			ci.HideTexbutId = null;
			ci.ExtraTexbutId = null;
			ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null;
			ci.HideButtonStr = null;
			ci.ExtraButtonStr = null;
			ci.TitleLangToken = null;
			ci.HideButtonLangToken = null;
			ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.PhoneLandscape);
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Left);

			_mainWinWindow.SetExtraSize(0, 0);

			if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Phone landscape controls: again nine with no Exit button, so _mainWinExitButton keeps
		/// its previous value.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			_mainWinNewButton = null;
			_mainWinTitlePicText = null;
			_mainWinSelTextText = null;
			_mainWinPanelPanel = null;
			_mainWinDeleteButton = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinDeviceButton = null;
			_mainWinLangFlagButton = null;
			_mainWinImportButton = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool error = true;

			// New is centred: (640 − 195) / 2 = 222.5, so it spans 222.5 to 417.5 along the bottom
			// row at y 418.37.
			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Setup Player", 222.5f, 418.37f, 195, 50);
			if (_mainWinNewButton != null)
			{
				_mainWinNewButton.UseStandardHeight(true);
				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinNewButton.SetTextScale(1, 1);
				_mainWinNewButton.SetTextAlign(TextAlign.Center);

				_mainWinNewButton.SetTextLanguageToken("Users_SetupPlayer");
			}
			else
			{
				error = false;
			}

			// The title uses the same rectangle as in the Desktop layout, 120 to 520 and 90 high.
			_mainWinTitlePicText = w.GetFirstGroup().AddButton("TitlePic", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 120, 5, 400, 90);
			if (_mainWinTitlePicText != null)
			{
				_mainWinTitlePicText.SetFont("Main");
				_mainWinTitlePicText.SetTextColour(0, 0, 0, 0.8f);
				_mainWinTitlePicText.SetTextScale(1, 1.3f);
				_mainWinTitlePicText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				error = false;
			}

			// The label spans 180 to 460, centred on 320, at scale 1.3.
			_mainWinSelTextText = w.GetFirstGroup().AddButton("SelText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Select Player", 180, 115, 280, 45);
			if (_mainWinSelTextText != null)
			{
				_mainWinSelTextText.SetFont("Main");
				_mainWinSelTextText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinSelTextText.SetTextScale(1.3f, 1.3f);
				_mainWinSelTextText.SetTextAlign(TextAlign.Center);

				_mainWinSelTextText.SetTextLanguageToken("Users_SelectPlayer");
			}
			else
			{
				error = false;
			}

			// The panel runs from 135.15 to 505.11, and its height of 187.06 from y 162.94 ends at
			// 350; the checkbox follows at y 360.
			_mainWinPanelPanel = w.GetFirstGroup().AddButton("Panel", Engine.GUI.Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 135.15f, 162.94f, 369.96f, 187.06f);
			if (_mainWinPanelPanel != null)
			{
				_mainWinPanelPanel.SetFont("Main");
				_mainWinPanelPanel.SetTextColour(1, 1, 1, 0.8f);
				_mainWinPanelPanel.SetTextScale(1, 1);
				_mainWinPanelPanel.SetTextAlign(TextAlign.Center);
			}
			else
			{
				error = false;
			}

			// Delete (520 to 630) and Import (10 to 120) flank the panel at y 165.
			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete...", 520, 165, 110, 50);
			if (_mainWinDeleteButton != null)
			{
				_mainWinDeleteButton.UseStandardHeight(true);
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinDeleteButton.SetTextScale(0.8f, 0.8f);
				_mainWinDeleteButton.SetTextAlign(TextAlign.Center);

				_mainWinDeleteButton.SetTextLanguageToken("Users_DeleteShort");
			}
			else
			{
				error = false;
			}

			_mainWinAlwaysLoadCheckbox = w.GetFirstGroup().AddButton("AlwaysLoad", Engine.GUI.Button.ButtonType.Checkbox, "Box", "Always load this player:", 135, 360, 370, 50);
			if (_mainWinAlwaysLoadCheckbox != null)
			{
				_mainWinAlwaysLoadCheckbox.UseStandardHeight(true);
				_mainWinAlwaysLoadCheckbox.SetFont("Main");
				_mainWinAlwaysLoadCheckbox.SetTextColour(1, 1, 1, 0.8f);
				_mainWinAlwaysLoadCheckbox.SetTextScale(1, 1);
				_mainWinAlwaysLoadCheckbox.SetTextAlign(TextAlign.Center);

				_mainWinAlwaysLoadCheckbox.SetTextLanguageToken("Users_AlwaysLoad");
			}
			else
			{
				error = false;
			}

			// Device and LangFlag fill the bottom corners at y 418.37, on the same row as New: 520
			// to 630 and 10 to 120.
			_mainWinDeviceButton = w.GetFirstGroup().AddButton("Device", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Device", 520, 418.37f, 110, 50);
			if (_mainWinDeviceButton != null)
			{
				_mainWinDeviceButton.UseStandardHeight(true);
				_mainWinDeviceButton.SetFont("Main");
				_mainWinDeviceButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinDeviceButton.SetTextScale(1, 1);
				_mainWinDeviceButton.SetTextAlign(TextAlign.Center);

				_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
			}
			else
			{
				error = false;
			}

			_mainWinLangFlagButton = w.GetFirstGroup().AddButton("LangFlag", Button.ButtonType.PushButton, "Main", "", 10.0f, 418.37f, 110.0f, 50.0f);
			if (_mainWinLangFlagButton != null)
			{
				_mainWinLangFlagButton.UseStandardHeight(true);
				_mainWinLangFlagButton.SetFont("Main");
				_mainWinLangFlagButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLangFlagButton.SetTextScale(1, 1);
				_mainWinLangFlagButton.SetTextAlign(TextAlign.Right);
			}
			else
			{
				error = false;
			}

			_mainWinImportButton = w.GetFirstGroup().AddButton("Import", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import", 10, 165, 110, 50);
			if (_mainWinImportButton != null)
			{
				_mainWinImportButton.UseStandardHeight(true);
				_mainWinImportButton.SetFont("Main");
				_mainWinImportButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinImportButton.SetTextScale(1, 1);
				_mainWinImportButton.SetTextAlign(TextAlign.Center);

				_mainWinImportButton.SetTextLanguageToken("Users_Import");
			}
			else
			{
				error = false;
			}

			if (!error)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}




		// IPadPortrait
		public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			// Same steps as the Desktop window builder; only the stored layout, TabletPortrait,
			// and the button builder called differ.
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0;
			ci.Y = 0;
			ci.W = 640;
			ci.H = 480;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = false;
			ci.HasExtraButton = false;
			ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE";
			ci.HideTexbutId = null;
			ci.ExtraTexbutId = null;
			ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null;
			ci.HideButtonStr = null;
			ci.ExtraButtonStr = null;
			ci.TitleLangToken = null;
			ci.HideButtonLangToken = null;
			ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.TabletPortrait);
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Left);

			_mainWinWindow.SetExtraSize(0, 0);

			if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Tablet portrait controls: nine with no Exit button. The Delete text scale here is 0.9,
		/// against 0.8 in the phone layouts.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			_mainWinNewButton = null;
			_mainWinTitlePicText = null;
			_mainWinSelTextText = null;
			_mainWinPanelPanel = null;
			_mainWinDeleteButton = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinDeviceButton = null;
			_mainWinLangFlagButton = null;
			_mainWinImportButton = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool error = true;

			// New spans 200 to 440, centred on 320. The bottom row at y 440 also holds Device (525
			// to 625) and LangFlag (15 to 115).
			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Setup Player", 200, 440, 240, 30);
			if (_mainWinNewButton != null)
			{
				_mainWinNewButton.UseStandardHeight(true);
				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinNewButton.SetTextScale(1, 1);
				_mainWinNewButton.SetTextAlign(TextAlign.Center);

				_mainWinNewButton.SetTextLanguageToken("Users_SetupPlayer");
			}
			else
			{
				error = false;
			}

			// The title spans 90 to 550, centred, and is 60 high.
			_mainWinTitlePicText = w.GetFirstGroup().AddButton("TitlePic", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 90, 5, 460, 60);
			if (_mainWinTitlePicText != null)
			{
				_mainWinTitlePicText.SetFont("Main");
				_mainWinTitlePicText.SetTextColour(0, 0, 0, 0.8f);
				_mainWinTitlePicText.SetTextScale(1, 1.3f);
				_mainWinTitlePicText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				error = false;
			}

			// The label and panel share x 130 to 510. The panel runs from y 120 to 355, with the
			// checkbox at 365.
			_mainWinSelTextText = w.GetFirstGroup().AddButton("SelText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Select Player", 130, 90, 380, 25);
			if (_mainWinSelTextText != null)
			{
				_mainWinSelTextText.SetFont("Main");
				_mainWinSelTextText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinSelTextText.SetTextScale(1.3f, 1.3f);
				_mainWinSelTextText.SetTextAlign(TextAlign.Center);

				_mainWinSelTextText.SetTextLanguageToken("Users_SelectPlayer");
			}
			else
			{
				error = false;
			}

			_mainWinPanelPanel = w.GetFirstGroup().AddButton("Panel", Engine.GUI.Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 130, 120, 380, 235);
			if (_mainWinPanelPanel != null)
			{
				_mainWinPanelPanel.SetFont("Main");
				_mainWinPanelPanel.SetTextColour(1, 1, 1, 0.8f);
				_mainWinPanelPanel.SetTextScale(1, 1);
				_mainWinPanelPanel.SetTextAlign(TextAlign.Center);
			}
			else
			{
				error = false;
			}

			// Delete (525 to 625) and Import (15 to 115) sit at y 120, level with the panel's top
			// edge.
			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete...", 525, 120, 100, 30);
			if (_mainWinDeleteButton != null)
			{
				_mainWinDeleteButton.UseStandardHeight(true);
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
				_mainWinDeleteButton.SetTextAlign(TextAlign.Center);

				_mainWinDeleteButton.SetTextLanguageToken("Users_DeleteShort");
			}
			else
			{
				error = false;
			}

			_mainWinAlwaysLoadCheckbox = w.GetFirstGroup().AddButton("AlwaysLoad", Engine.GUI.Button.ButtonType.Checkbox, "Box", "Always load this player:", 130, 365, 380, 30);
			if (_mainWinAlwaysLoadCheckbox != null)
			{
				_mainWinAlwaysLoadCheckbox.UseStandardHeight(true);
				_mainWinAlwaysLoadCheckbox.SetFont("Main");
				_mainWinAlwaysLoadCheckbox.SetTextColour(1, 1, 1, 0.8f);
				_mainWinAlwaysLoadCheckbox.SetTextScale(1, 1);
				_mainWinAlwaysLoadCheckbox.SetTextAlign(TextAlign.Center);

				_mainWinAlwaysLoadCheckbox.SetTextLanguageToken("Users_AlwaysLoad");
			}
			else
			{
				error = false;
			}

			_mainWinDeviceButton = w.GetFirstGroup().AddButton("Device", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Device", 525, 440, 100, 30);
			if (_mainWinDeviceButton != null)
			{
				_mainWinDeviceButton.UseStandardHeight(true);
				_mainWinDeviceButton.SetFont("Main");
				_mainWinDeviceButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinDeviceButton.SetTextScale(1, 1);
				_mainWinDeviceButton.SetTextAlign(TextAlign.Center);

				_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
			}
			else
			{
				error = false;
			}

			_mainWinLangFlagButton = w.GetFirstGroup().AddButton("LangFlag", Button.ButtonType.PushButton, "Main", "", 15.0f, 440.0f, 100.0f, 30.0f);
			if (_mainWinLangFlagButton != null)
			{
				_mainWinLangFlagButton.UseStandardHeight(true);
				_mainWinLangFlagButton.SetFont("Main");
				_mainWinLangFlagButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLangFlagButton.SetTextScale(1, 1);
				_mainWinLangFlagButton.SetTextAlign(TextAlign.Right);
			}
			else
			{
				error = false;
			}

			_mainWinImportButton = w.GetFirstGroup().AddButton("Import", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import", 15, 120, 100, 30);
			if (_mainWinImportButton != null)
			{
				_mainWinImportButton.UseStandardHeight(true);
				_mainWinImportButton.SetFont("Main");
				_mainWinImportButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinImportButton.SetTextScale(1, 1);
				_mainWinImportButton.SetTextAlign(TextAlign.Center);

				_mainWinImportButton.SetTextLanguageToken("Users_Import");
			}
			else
			{
				error = false;
			}

			if (!error)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}




		// IPadLandscape
		public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			// Same steps as the Desktop window builder; only the stored layout, TabletLandscape,
			// and the button builder called differ.
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo();
			ci.Type = Window.WindowType.Normal;
			ci.X = 0;
			ci.Y = 0;
			ci.W = 640;
			ci.H = 480;
			ci.Moveable = Window.MoveableType.NotMoveable;
			ci.HasHideButton = false;
			ci.HasExtraButton = false;
			ci.HasTitleBar = false;
			ci.TitleTexbutId = "MWIN_TEXBUT_NONE";
			ci.HideTexbutId = null;
			ci.ExtraTexbutId = null;
			ci.BackTexbutId = "MWIN_TEXBUT_NONE";
			ci.TitleFontId = "MWIN_FONT_DEFAULT";
			ci.TitleStr = null;
			ci.HideButtonStr = null;
			ci.ExtraButtonStr = null;
			ci.TitleLangToken = null;
			ci.HideButtonLangToken = null;
			ci.ExtraButtonLangToken = null;

			c.SetScreenLayout(Program.Layout.TabletLandscape);
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
			_mainWinWindow.SetTitleTextScale(1, 1);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Left);

			_mainWinWindow.SetExtraSize(0, 0);

			if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Tablet landscape controls: nine with no Exit button, arranged in a narrower centre
		/// column than the tablet portrait layout.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			_mainWinNewButton = null;
			_mainWinTitlePicText = null;
			_mainWinSelTextText = null;
			_mainWinPanelPanel = null;
			_mainWinDeleteButton = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinDeviceButton = null;
			_mainWinLangFlagButton = null;
			_mainWinImportButton = null;

			if (w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool error = true;

			// New spans 220 to 420, centred on 320. Device (490 to 575) and LangFlag (65 to 150)
			// share its row at y 430.
			_mainWinNewButton = w.GetFirstGroup().AddButton("New", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Setup Player", 220, 430, 200, 35);
			if (_mainWinNewButton != null)
			{
				_mainWinNewButton.UseStandardHeight(true);
				_mainWinNewButton.SetFont("Main");
				_mainWinNewButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinNewButton.SetTextScale(1, 1);
				_mainWinNewButton.SetTextAlign(TextAlign.Center);

				_mainWinNewButton.SetTextLanguageToken("Users_SetupPlayer");
			}
			else
			{
				error = false;
			}

			// The title spans 140 to 500, centred, from y 10 with a height of 75.
			_mainWinTitlePicText = w.GetFirstGroup().AddButton("TitlePic", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 140, 10, 360, 75);
			if (_mainWinTitlePicText != null)
			{
				_mainWinTitlePicText.SetFont("Main");
				_mainWinTitlePicText.SetTextColour(0, 0, 0, 0.8f);
				_mainWinTitlePicText.SetTextScale(1, 1.3f);
				_mainWinTitlePicText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				error = false;
			}

			_mainWinSelTextText = w.GetFirstGroup().AddButton("SelText", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Select Player", 170, 115, 300, 30);
			if (_mainWinSelTextText != null)
			{
				_mainWinSelTextText.SetFont("Main");
				_mainWinSelTextText.SetTextColour(1, 1, 1, 0.8f);
				_mainWinSelTextText.SetTextScale(1.3f, 1.3f);
				_mainWinSelTextText.SetTextAlign(TextAlign.Center);

				_mainWinSelTextText.SetTextLanguageToken("Users_SelectPlayer");
			}
			else
			{
				error = false;
			}

			// The panel spans x 170 to 470 and y 150 to 365. The label above it and the checkbox
			// below it, at 375, use the same x range.
			_mainWinPanelPanel = w.GetFirstGroup().AddButton("Panel", Engine.GUI.Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 170, 150, 300, 215);
			if (_mainWinPanelPanel != null)
			{
				_mainWinPanelPanel.SetFont("Main");
				_mainWinPanelPanel.SetTextColour(1, 1, 1, 0.8f);
				_mainWinPanelPanel.SetTextScale(1, 1);
				_mainWinPanelPanel.SetTextAlign(TextAlign.Center);
			}
			else
			{
				error = false;
			}

			// Delete (490 to 575) and Import (65 to 150) sit at y 150, level with the panel's top
			// edge.
			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete...", 490, 150, 85, 35);
			if (_mainWinDeleteButton != null)
			{
				_mainWinDeleteButton.UseStandardHeight(true);
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1, 1, 1, 0.7f);
				_mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
				_mainWinDeleteButton.SetTextAlign(TextAlign.Center);

				_mainWinDeleteButton.SetTextLanguageToken("Users_DeleteShort");
			}
			else
			{
				error = false;
			}

			_mainWinAlwaysLoadCheckbox = w.GetFirstGroup().AddButton("AlwaysLoad", Engine.GUI.Button.ButtonType.Checkbox, "Box", "Always load this player:", 170, 375, 300, 35);
			if (_mainWinAlwaysLoadCheckbox != null)
			{
				_mainWinAlwaysLoadCheckbox.UseStandardHeight(true);
				_mainWinAlwaysLoadCheckbox.SetFont("Main");
				_mainWinAlwaysLoadCheckbox.SetTextColour(1, 1, 1, 0.8f);
				_mainWinAlwaysLoadCheckbox.SetTextScale(1, 1);
				_mainWinAlwaysLoadCheckbox.SetTextAlign(TextAlign.Center);

				_mainWinAlwaysLoadCheckbox.SetTextLanguageToken("Users_AlwaysLoad");
			}
			else
			{
				error = false;
			}

			_mainWinDeviceButton = w.GetFirstGroup().AddButton("Device", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Device", 490, 430, 85, 35);
			if (_mainWinDeviceButton != null)
			{
				_mainWinDeviceButton.UseStandardHeight(true);
				_mainWinDeviceButton.SetFont("Main");
				_mainWinDeviceButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinDeviceButton.SetTextScale(1, 1);
				_mainWinDeviceButton.SetTextAlign(TextAlign.Center);

				_mainWinDeviceButton.SetTextLanguageToken("Users_Device");
			}
			else
			{
				error = false;
			}

			_mainWinLangFlagButton = w.GetFirstGroup().AddButton("LangFlag", Button.ButtonType.PushButton, "Main", "", 65.0f, 430.0f, 85.0f, 35.0f);
			if (_mainWinLangFlagButton != null)
			{
				_mainWinLangFlagButton.UseStandardHeight(true);
				_mainWinLangFlagButton.SetFont("Main");
				_mainWinLangFlagButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinLangFlagButton.SetTextScale(1, 1);
				_mainWinLangFlagButton.SetTextAlign(TextAlign.Right);
			}
			else
			{
				error = false;
			}

			_mainWinImportButton = w.GetFirstGroup().AddButton("Import", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Import", 65, 150, 85, 35);
			if (_mainWinImportButton != null)
			{
				_mainWinImportButton.UseStandardHeight(true);
				_mainWinImportButton.SetFont("Main");
				_mainWinImportButton.SetTextColour(1, 1, 1, 0.8f);
				_mainWinImportButton.SetTextScale(1, 1);
				_mainWinImportButton.SetTextAlign(TextAlign.Center);

				_mainWinImportButton.SetTextLanguageToken("Users_Import");
			}
			else
			{
				error = false;
			}

			if (!error)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}




		// Inherited methods
		public override void RemoveVars()
		{
			// Nulls every reference this controller holds, including _mainWinExitButton, which
			// only the Desktop builder sets. Only the fields are cleared; nothing is removed from
			// the window or the collection here.
			_collection = null;
			_mainWinWindow = null;
			_mainWinNewButton = null;
			_mainWinTitlePicText = null;
			_mainWinSelTextText = null;
			_mainWinPanelPanel = null;
			_mainWinDeleteButton = null;
			_mainWinExitButton = null;
			_mainWinLangFlagButton = null;
			_mainWinAlwaysLoadCheckbox = null;
			_mainWinDeviceButton = null;
			_mainWinImportButton = null;
		}
	}
}
