/*
 * Builds a collection named 'Sets' on a desktop and fills it with one main window whose size and
 * buttons depend on the screen layout reported by the MWin. AddCollectionToDesktop picks a
 * layout-specific window builder. That builder adds the window to the collection, calls its
 * matching button builder and then attaches this controller to the window. The builders share
 * state through the public fields: each one nulls the references it is about to recreate, and
 * fields a layout does not use keep whatever they held before. The screens, MWin and program
 * references are bound through a constructor, SetScreensVar or AddToScreens.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix.Modules.GUI
{
	// Controller for the 'Sets' collection.
	public class SetsCollectionController : CollectionController
	{
		/// <summary>
		/// Copied from the bound MWin. It stays null if no MWin was available when the controller
		/// was built or bound.
		/// </summary>
		public Program			_program;

		/// <summary>
		/// Reset to null at the start of every AddCollectionToDesktop call and by RemoveVars. It
		/// holds a value only after a collection was actually created.
		/// </summary>
		public Collection		_collection;

		/// <summary>
		/// The single window of the collection, named 'MainWin' in every layout. Each window
		/// builder nulls it first, so a failed AddWindow leaves null here.
		/// </summary>
		public Window			_mainWinWindow;
		/// <summary>
		/// The button fields below are filled by the layout button builders. The normal layout uses
		/// the nine fields from here to _mainWinRenderBgText, phone layouts use only the set panel
		/// plus the view and photo buttons, and tablet layouts add the background text to those
		/// three.
		/// </summary>
		public Button			_mainWinBgText;
		public Button			_mainWinSetPanel;
		public Button			_mainWinTexQualTextText;
		public Button			_mainWinTexQualChoice;
		public Button			_mainWinTexQualInfoButton;
		public Button			_mainWinCreateButton;
		public Button           _mainWinEditButton;
        public Button           _mainWinDeleteButton;
        public Button			_mainWinRenderBgText;

		/// <summary>
		/// Used only by the phone and tablet layouts; the normal button builder neither sets nor
		/// clears these two.
		/// </summary>
		public Button			_mainWinViewButton;
		public Button			_mainWinGetPhotoButton;

		/// <summary>
		/// RemoveVars runs first so every reference field starts null. When screens is given,
		/// SetScreensVar rebinds the MWin from it, and the final check then copies the program from
		/// whichever MWin ended up in _mwin.
		/// </summary>
		public SetsCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
		{
			// Nulled here because RemoveVars does not touch _program.
			_program = null;

			RemoveVars();

			if (screens != null)
			{
				SetScreensVar(screens);
			}

			if(_mwin!=null)
			{
				_program = _mwin._program;
			}
		}

		/// <summary>
		/// Same sequence as the other constructor but without an explicit MWin. If screens is null,
		/// _program is set only when the base constructor left an MWin in _mwin.
		/// </summary>
		public SetsCollectionController(Screens screens) : base(screens)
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
			// Both the screens and its MWin are required, because the next lines read the program
			// through that MWin.
			Log.Assert(screens != null && screens.GetMWin()!=null, "");

			SetScreens(screens);
			// Order matters: _program is read from the MWin just stored, so _mwin must be assigned
			// before it.
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}

		/// <summary>
		/// Binds screens, MWin and program before registering this controller under screenId, so
		/// the controller is already bound when the screen list holds it. Returns whatever
		/// AddScreen reports.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert(screens != null, "");

			SetScreensVar(screens);

			return screens.AddScreen(screenId, this);
		}

		public override void StartingCB(object extraData)
		{
		}

		public override void TickCB()
		{
		}

		public override void RenderCB(RenderStage renderStage)
		{
		}

		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			return false;
		}

		/// <summary>
		/// Passes the MWin's own desktop. If that desktop is null, AddCollectionToDesktop asks the
		/// MWin again and fails with a logged error. Returns true when a collection was created,
		/// whether or not its window and buttons all succeeded.
		/// </summary>
		public override bool CreateCollection(MWin mwinp)
		{
			if (mwinp == null)
			{
				Log.Error("No mwinp");

				return false;
			}

			if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop())==null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The desktop argument is optional, and null means the MWin's default desktop. _collection
		/// is cleared first so every early return leaves it null. On success the new collection is
		/// both stored and returned.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			_collection = null;

			if (mwinp == null)
			{
				Log.Error("No mwinp");
				return null;
			}

			Desktop desktopp;

			if (desktop != null)
			{
				desktopp = desktop;
			}
			else
			{
				// Only a null desktop argument leads here. A null default desktop is the second
				// way to fail before any collection is made.
				desktopp = mwinp.GetDesktop();

				if(desktopp==null)
				{
					Log.Error("Could not get default desktop");
					return null;
				}
			}

			// A null result from the desktop is treated as failure, and nothing is stored.
			Collection c = desktopp.AddCollection("Sets");

			if (c != null)
			{
				bool addedWindows = false;

				// The collection first takes the MWin's layout, but each window builder then sets
				// the layout it defines its window for, so the final value comes from the builder.
				// The normal builder sets Desktop rather than Normal.
				c.SetScreenLayout(mwinp.GetScreenLayout());

				// Each of the five checks compares against a different layout value, so at most
				// one of them runs, and the returned window is not examined here.
				if (mwinp.GetScreenLayout() == Program.Layout.Normal)
				{
					AddMainWinWindowToCollectionNormal(c);

					addedWindows = true;
				}

				if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);

					addedWindows = true;
				}

				if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);

					addedWindows = true;
				}

				if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(c);

					addedWindows = true;
				}

				if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(c);

					addedWindows = true;
				}

				// Fallbacks:

				// If no windows created for tablets in 'portrait mode' use iPhone portrait:
				if (!addedWindows && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);

					addedWindows = true;
				}

				// If no windows created for tablets in 'landscape mode' use iPhone landscape:
				if (!addedWindows && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);

					addedWindows = true;
				}

				// If no default windows added yet use 'normal' layout:
				if (!addedWindows)
				{
					// Any layout outside the five checked above reaches this point. Example: a
					// Desktop layout matches none of the checks, leaves addedWindows false and
					// gets the full-screen normal window.
					AddMainWinWindowToCollectionNormal(c);

					addedWindows = true;
				}
			}
			else
			{
				Log.Error("Could not create collection 'Sets'");
				return null;
			}

			_collection = c;

			return c;
		}

		/// <summary>
		/// Adds only buttons, to a window that already exists, choosing the builder by the given
		/// layout rather than by the MWin's layout. A null window returns false before any builder
		/// runs. A layout outside the five listed reaches the normal button builder at the end.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
		{
			if (w == null)
			{
				Log.ErrorDoesNotExist(null);

				return false;
			}

			bool fail = false;

			if (layout == Program.Layout.Normal)
			{
				AddMainWinWindowButtonsToWindowNormal(w);

				fail = true;
			}

			if (layout == Program.Layout.PhonePortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);

				fail = true;
			}

			if (layout == Program.Layout.PhoneLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);

				fail = true;
			}

			if (layout == Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPadPortrait(w);

				fail = true;
			}

			if (layout == Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPadLandscape(w);

				fail = true;
			}

			// If no windows created for tablets in 'portrait mode' use iPhone portrait:
			if (!fail && layout == Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);

				fail = true;
			}

			// If no windows created for tablets in 'landscape mode' use iPhone landscape:
			if (!fail && layout == Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);

				fail = true;
			}

			// If no default windows added yet use 'normal' layout:
			if (!fail)
			{
				AddMainWinWindowButtonsToWindowNormal(w);

				fail = true;
			}

			return fail;
		}

		/// <summary>
		/// Full-screen window, 640 by 480 at the origin, with no title bar and no hide or extra
		/// button. The collection is switched to the Desktop layout for it, not Normal.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo
			{
				Type					= Window.WindowType.Normal,

				X						= 0,
				Y						= 0,
				W						= 640,
				H						= 480,

				Moveable				= Window.MoveableType.NotMoveable,

				HasHideButton			= false,
				HasExtraButton			= false,

				HasTitleBar				= false,

				TitleTexbutId			= "MWIN_TEXBUT_NONE",

				HideTexbutId			= null,
				ExtraTexbutId			= null,
				BackTexbutId			= "MWIN_TEXBUT_NONE",

				TitleFontId				= "MWIN_FONT_DEFAULT",

				TitleStr				= null,
				HideButtonStr			= null,
				ExtraButtonStr			= null,

				TitleLangToken			= null,
				HideButtonLangToken		= null,
				ExtraButtonLangToken	= null
			};

			c.SetScreenLayout(Program.Layout.Desktop);			// Defined for desktop as using whole screen.
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");

				return null;
			}

			// Title text settings are applied even though this window was created without a title
			// bar.
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);

			_mainWinWindow.SetExtraSize(0, 0);									// Set buffer around window to draw edge etc.

			// A button failure is only logged. The window is still kept, given this controller and
			// returned, so callers may get a window that lacks some buttons.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			// Done last, after the null check above, so the controller is attached only to a
			// window that exists.
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Each reference this layout owns is nulled first, so a null window or a failed add leaves
		/// those fields null instead of pointing at buttons from an earlier build. Each button goes
		/// into the window's first group and is styled only if the add succeeded. A failure clears
		/// okay, but the remaining buttons are still attempted.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			_mainWinBgText = null;
			_mainWinSetPanel = null;
			_mainWinTexQualTextText = null;
			_mainWinTexQualChoice = null;
			_mainWinTexQualInfoButton = null;
			_mainWinCreateButton = null;
			_mainWinEditButton = null;
			_mainWinDeleteButton = null;
			_mainWinRenderBgText = null;

			if (w == null)
			{
				Log.Error("No window");

				return false;
			}

			bool okay = true;

			// Two backgrounds split the 640-wide window. This one spans x 20 to 310 and the render
			// background spans 330 to 620, leaving 20 units at each edge and between them.
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 20, 105, 290, 295);

			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBgText.SetTextScale(1.1f, 1.2f);
				_mainWinBgText.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			// The set panel sits inside the left background: it spans x 59 to 270 and y 115 to
			// 310, within the background's 20 to 310 and 105 to 400.
			_mainWinSetPanel = w.GetFirstGroup().AddButton("Set", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 59, 115, 211, 195);

			if (_mainWinSetPanel != null)
			{
				_mainWinSetPanel.SetFont("Main");
				_mainWinSetPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSetPanel.SetTextScale(0.9f, 0.9f);
				_mainWinSetPanel.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			// The label at y 319 sits above the row at y 335 that holds the choice, x 64 to 264,
			// and its '?' info button, x 272 to 295.
			_mainWinTexQualTextText = w.GetFirstGroup().AddButton("TexQualText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Board Texture Quality", 59, 319, 211, 15);

			if (_mainWinTexQualTextText != null)
			{
				_mainWinTexQualTextText.SetFont("Main");
				_mainWinTexQualTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinTexQualTextText.SetTextScale(0.9f, 0.9f);
				_mainWinTexQualTextText.SetTextAlign(Font.TextAlign.Center);
				_mainWinTexQualTextText.SetTextLanguageToken("Boards_TexQualText");
			}
			else
			{
				okay = false;
			}

			_mainWinTexQualChoice = w.GetFirstGroup().AddButton("TexQual", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 64, 335, 200, 22);

			if (_mainWinTexQualChoice != null)
			{
				_mainWinTexQualChoice.SetFont("Main");
				_mainWinTexQualChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinTexQualChoice.SetTextScale(0.9f, 0.9f);
				_mainWinTexQualChoice.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			_mainWinTexQualInfoButton = w.GetFirstGroup().AddButton("TexQualInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 272, 335, 23, 22);

			if (_mainWinTexQualInfoButton != null)
			{
				_mainWinTexQualInfoButton.SetFont("Main");
				_mainWinTexQualInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinTexQualInfoButton.SetTextScale(0.9f, 0.9f);
				_mainWinTexQualInfoButton.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			// Create, Edit and Delete share row y 365 at height 22. Create spans x 36 to 165, Edit
			// 188 to 238 and Delete 245 to 295, all left of the background's right edge at 310.
			_mainWinCreateButton = w.GetFirstGroup().AddButton("Create", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Create New Board", 36, 365, 129, 22);

			if (_mainWinCreateButton != null)
			{
				_mainWinCreateButton.SetFont("Main");
				_mainWinCreateButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinCreateButton.SetTextScale(0.9f, 0.9f);
				_mainWinCreateButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinCreateButton.SetTextLanguageToken("Boards_Create");
			}
			else
			{
				okay = false;
			}

			_mainWinEditButton = w.GetFirstGroup().AddButton("Edit", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Edit", 188, 365, 50, 22);

			if (_mainWinEditButton != null)
			{
				_mainWinEditButton.SetFont("Main");
				_mainWinEditButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinEditButton.SetTextScale(0.9f, 0.9f);
				_mainWinEditButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinEditButton.SetTextLanguageToken("Boards_Edit");
			}
			else
			{
				okay = false;
			}

			_mainWinDeleteButton = w.GetFirstGroup().AddButton("Delete", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 245, 365, 50, 22);

			if (_mainWinDeleteButton != null)
			{
				_mainWinDeleteButton.SetFont("Main");
				_mainWinDeleteButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinDeleteButton.SetTextScale(0.9f, 0.9f);
				_mainWinDeleteButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinDeleteButton.SetTextLanguageToken("Boards_Delete");
			}
			else
			{
				okay = false;
			}

			// Uses texture 'Back3' and is 25 units shorter than the left background, 270 against
			// 295, so it ends at y 375 instead of 400.
			_mainWinRenderBgText = w.GetFirstGroup().AddButton("RenderBg", Button.ButtonType.Text, "Back3", "", 330, 105, 290, 270);

			if (_mainWinRenderBgText != null)
			{
				_mainWinRenderBgText.SetFont("Main");
				_mainWinRenderBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinRenderBgText.SetTextScale(1.1f, 1.2f);
				_mainWinRenderBgText.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			// False if any of the nine adds failed; the window builder only logs this.
			if (!okay)
			{
				Log.Error("Could not add button(s) to window");

				return false;
			}

			return true;
		}

		/// <summary>
		/// Starts at y 50 with height 430, so it ends at 480, the same bottom edge as the
		/// full-screen normal window. Unlike the normal window it has a title bar and a hide
		/// button, each given both a literal string and a language token.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo
			{
				Type					= Window.WindowType.Normal,

				X						= 0,
				Y						= 50,
				W						= 640,
				H						= 430,

				Moveable				= Window.MoveableType.NotMoveable,

				HasHideButton			= true,
				HasExtraButton			= false,

				HasTitleBar				= true,

				TitleTexbutId			= "MWIN_TEXBUT_DEFAULT",

				HideTexbutId			= "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId			= null,
				BackTexbutId			= "MWIN_TEXBUT_NONE",

				TitleFontId				= "Main",

				TitleStr				= "Backgrounds",
				HideButtonStr			= "Back",
				ExtraButtonStr			= null,

				TitleLangToken			= "Options_BackgroundsTitle",
				HideButtonLangToken		= "Common_ButtonGoBack",
				ExtraButtonLangToken	= null
			};

			c.SetScreenLayout(Program.Layout.PhonePortrait);			// Defined for this layout.
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");

				return null;
			}

			// White at 0.7 alpha and centred, unlike the normal window's opaque, left-aligned
			// title.
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);

			_mainWinWindow.SetExtraSize(0, 0);									// Set buffer around window to draw edge etc.

			// As in the normal builder, a button failure only logs, and the window is still
			// returned and given this controller.
			if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Only the set panel and the view and photo buttons are rebuilt here. The other button
		/// fields are neither cleared nor set, so after a normal-layout build they still hold
		/// references from that build.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			_mainWinSetPanel = null;
			_mainWinViewButton = null;
			_mainWinGetPhotoButton = null;

			if (w == null)
			{
				Log.Error("No window");

				return false;
			}

			bool okay = true;

			// The panel takes the right side, x 360 to 630 and y 5 to 365. This builder places no
			// buttons in the left 360 units.
			_mainWinSetPanel = w.GetFirstGroup().AddButton("Set", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 360, 5, 270, 360);

			if (_mainWinSetPanel != null)
			{
				_mainWinSetPanel.SetFont("Main");
				_mainWinSetPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSetPanel.SetTextScale(1.0f, 1.0f);
				_mainWinSetPanel.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			// View and Use Photo share row y 380 at height 45. Use Photo spans x 360 to 535 and
			// View spans 545 to 630, matching the panel's edges with a 10-unit gap between them.
			_mainWinViewButton = w.GetFirstGroup().AddButton("View", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "View", 545, 380, 85, 45);

			if (_mainWinViewButton != null)
			{
				_mainWinViewButton.UseStandardHeight(true);
				_mainWinViewButton.SetFont("Main");
				_mainWinViewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinViewButton.SetTextScale(0.9f, 0.9f);
				_mainWinViewButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinViewButton.SetTextLanguageToken("Boards_View");
			}
			else
			{
				okay = false;
			}

			_mainWinGetPhotoButton = w.GetFirstGroup().AddButton("GetPhoto", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Use Photo", 360, 380, 175, 45);

			if (_mainWinGetPhotoButton != null)
			{
				_mainWinGetPhotoButton.UseStandardHeight(true);
				_mainWinGetPhotoButton.SetFont("Main");
				_mainWinGetPhotoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinGetPhotoButton.SetTextScale(1.0f, 1.0f);
				_mainWinGetPhotoButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinGetPhotoButton.SetTextLanguageToken("Boards_GetPhoto");
			}
			else
			{
				okay = false;
			}

			if (!okay)
			{
				Log.Error("Could not add button(s) to window");

				return false;
			}

			return true;
		}

		/// <summary>
		/// Starts at y 55 with height 425, again ending at 480. Otherwise it is set up like the
		/// phone portrait window.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo
			{
				Type					= Window.WindowType.Normal,

				X						= 0,
				Y						= 55,
				W						= 640,
				H						= 425,

				Moveable				= Window.MoveableType.NotMoveable,

				HasHideButton			= true,
				HasExtraButton			= false,

				HasTitleBar				= true,

				TitleTexbutId			= "MWIN_TEXBUT_DEFAULT",

				HideTexbutId			= "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId			= null,
				BackTexbutId			= "MWIN_TEXBUT_NONE",

				TitleFontId				= "Main",

				TitleStr				= "Backgrounds",
				HideButtonStr			= "Back",
				ExtraButtonStr			= null,

				TitleLangToken			= "Options_BackgroundsTitle",
				HideButtonLangToken		= "Common_ButtonGoBack",
				ExtraButtonLangToken	= null
			};

			c.SetScreenLayout(Program.Layout.PhoneLandscape);			// Defined for this layout.
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");

				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);

			_mainWinWindow.SetExtraSize(0, 0);									// Set buffer around window to draw edge etc.

			if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Same three buttons as the portrait builder in a narrower right-hand column. Unlike
		/// portrait, neither button turns on UseStandardHeight.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			_mainWinSetPanel = null;
			_mainWinViewButton = null;
			_mainWinGetPhotoButton = null;

			if (w == null)
			{
				Log.Error("No window");

				return false;
			}

			bool okay = true;

			// The panel spans x 425 to 630 and y 10 to 355. The row below at y 370 splits the same
			// width into Use Photo, x 425 to 555, and View, x 565 to 630, with a 10-unit gap.
			_mainWinSetPanel = w.GetFirstGroup().AddButton("Set", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 425, 10, 205, 345);

			if (_mainWinSetPanel != null)
			{
				_mainWinSetPanel.SetFont("Main");
				_mainWinSetPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSetPanel.SetTextScale(1.0f, 1.0f);
				_mainWinSetPanel.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			_mainWinViewButton = w.GetFirstGroup().AddButton("View", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "View", 565, 370, 65, 45);

			if (_mainWinViewButton != null)
			{
				_mainWinViewButton.SetFont("Main");
				_mainWinViewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinViewButton.SetTextScale(0.9f, 0.9f);
				_mainWinViewButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinViewButton.SetTextLanguageToken("Boards_View");
			}
			else
			{
				okay = false;
			}

			_mainWinGetPhotoButton = w.GetFirstGroup().AddButton("GetPhoto", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Use Photo", 425, 370, 130, 45);

			if (_mainWinGetPhotoButton != null)
			{
				_mainWinGetPhotoButton.SetFont("Main");
				_mainWinGetPhotoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinGetPhotoButton.SetTextScale(1.0f, 1.0f);
				_mainWinGetPhotoButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinGetPhotoButton.SetTextLanguageToken("Boards_GetPhoto");
			}
			else
			{
				okay = false;
			}

			if (!okay)
			{
				Log.Error("Could not add button(s) to window");

				return false;
			}

			return true;
		}

		/// <summary>
		/// Starts at y 35 with height 445, ending at 480. Unlike the phone builders, its button
		/// builder also places a background behind the panel.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo
			{
				Type					= Window.WindowType.Normal,

				X						= 0,
				Y						= 35,
				W						= 640,
				H						= 445,

				Moveable				= Window.MoveableType.NotMoveable,

				HasHideButton			= true,
				HasExtraButton			= false,

				HasTitleBar				= true,

				TitleTexbutId			= "MWIN_TEXBUT_DEFAULT",

				HideTexbutId			= "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId			= null,
				BackTexbutId			= "MWIN_TEXBUT_NONE",

				TitleFontId				= "Main",

				TitleStr				= "Backgrounds",
				HideButtonStr			= "Back",
				ExtraButtonStr			= null,

				TitleLangToken			= "Options_BackgroundsTitle",
				HideButtonLangToken		= "Common_ButtonGoBack",
				ExtraButtonLangToken	= null
			};

			c.SetScreenLayout(Program.Layout.TabletPortrait);			// Defined for this layout.
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");

				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);

			_mainWinWindow.SetExtraSize(0, 0);									// Set buffer around window to draw edge etc.

			if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Rebuilds four references: background, set panel, view and photo. The normal-only fields
		/// are left as they were.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			_mainWinBgText = null;
			_mainWinSetPanel = null;
			_mainWinViewButton = null;
			_mainWinGetPhotoButton = null;

			if (w == null)
			{
				Log.Error("No window");

				return false;
			}

			bool okay = true;

			// The background spans x 20 to 290 and y 15 to 380. The panel inside it spans 40 to
			// 270 and 25 to 330, an inset of 20 on both sides and 10 at the top.
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 20, 15, 270, 365);

			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBgText.SetTextScale(1.1f, 1.2f);
				_mainWinBgText.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			_mainWinSetPanel = w.GetFirstGroup().AddButton("Set", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 40, 25, 230, 305);

			if (_mainWinSetPanel != null)
			{
				_mainWinSetPanel.SetFont("Main");
				_mainWinSetPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSetPanel.SetTextScale(1.0f, 1.0f);
				_mainWinSetPanel.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			// Buttons at y 340 with height 30 sit between the panel's bottom at 330 and the
			// background's bottom at 380. Use Photo spans x 40 to 185 and View spans 200 to 270,
			// so together they line up with the panel's width.
			_mainWinViewButton = w.GetFirstGroup().AddButton("View", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "View", 200, 340, 70, 30);

			if (_mainWinViewButton != null)
			{
				_mainWinViewButton.UseStandardHeight(true);
				_mainWinViewButton.SetFont("Main");
				_mainWinViewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinViewButton.SetTextScale(0.9f, 0.9f);
				_mainWinViewButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinViewButton.SetTextLanguageToken("Boards_View");
			}
			else
			{
				okay = false;
			}

			_mainWinGetPhotoButton = w.GetFirstGroup().AddButton("GetPhoto", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Use Photo", 40, 340, 145, 30);

			if (_mainWinGetPhotoButton != null)
			{
				_mainWinGetPhotoButton.UseStandardHeight(true);
				_mainWinGetPhotoButton.SetFont("Main");
				_mainWinGetPhotoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinGetPhotoButton.SetTextScale(1.0f, 1.0f);
				_mainWinGetPhotoButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinGetPhotoButton.SetTextLanguageToken("Boards_GetPhoto");
			}
			else
			{
				okay = false;
			}

			if (!okay)
			{
				Log.Error("Could not add button(s) to window");

				return false;
			}

			return true;
		}

		/// <summary>
		/// Starts at y 40 with height 440, ending at 480 like every other layout's window.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo ci = new Window.CreateInfo
			{
				Type					= Window.WindowType.Normal,

				X						= 0,
				Y						= 40,
				W						= 640,
				H						= 440,

				Moveable				= Window.MoveableType.NotMoveable,

				HasHideButton			= true,
				HasExtraButton			= false,

				HasTitleBar				= true,

				TitleTexbutId			= "MWIN_TEXBUT_DEFAULT",

				HideTexbutId			= "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId			= null,
				BackTexbutId			= "MWIN_TEXBUT_NONE",

				TitleFontId				= "Main",

				TitleStr				= "Backgrounds",
				HideButtonStr			= "Back",
				ExtraButtonStr			= null,

				TitleLangToken			= "Options_BackgroundsTitle",
				HideButtonLangToken		= "Common_ButtonGoBack",
				ExtraButtonLangToken	= null
			};

			c.SetScreenLayout(Program.Layout.TabletLandscape);			// Defined for this layout.
			_mainWinWindow = c.AddWindow("MainWin", ci);

			if (_mainWinWindow == null)
			{
				Log.Error("Could not add window");

				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);

			_mainWinWindow.SetExtraSize(0, 0);									// Set buffer around window to draw edge etc.

			if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}

		/// <summary>
		/// Same four references as the tablet portrait builder, in a narrower left column. Here
		/// View turns on UseStandardWidth, and Use Photo turns on neither standard-size option.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			_mainWinBgText = null;
			_mainWinSetPanel = null;
			_mainWinViewButton = null;
			_mainWinGetPhotoButton = null;

			if (w == null)
			{
				Log.Error("No window");

				return false;
			}

			bool okay = true;

			// The background spans x 15 to 225 and y 15 to 380. The panel spans 25 to 215 and 25
			// to 330, an inset of 10 on the sides and at the top.
			_mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back1", "", 15, 15, 210, 365);

			if (_mainWinBgText != null)
			{
				_mainWinBgText.SetFont("Main");
				_mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinBgText.SetTextScale(1.1f, 1.2f);
				_mainWinBgText.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			_mainWinSetPanel = w.GetFirstGroup().AddButton("Set", Button.ButtonType.Panel, "MWIN_TEXBUT_DEFAULT", "", 25, 25, 190, 305);

			if (_mainWinSetPanel != null)
			{
				_mainWinSetPanel.SetFont("Main");
				_mainWinSetPanel.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinSetPanel.SetTextScale(1.0f, 1.0f);
				_mainWinSetPanel.SetTextAlign(Font.TextAlign.Center);
			}
			else
			{
				okay = false;
			}

			// Row at y 340: Use Photo spans x 25 to 145 and View spans 155 to 215, matching the
			// panel's 25 to 215 width with a 10-unit gap.
			_mainWinViewButton = w.GetFirstGroup().AddButton("View", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "View", 155, 340, 60, 30);

			if (_mainWinViewButton != null)
			{
				_mainWinViewButton.UseStandardWidth(true);
				_mainWinViewButton.SetFont("Main");
				_mainWinViewButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinViewButton.SetTextScale(0.9f, 0.9f);
				_mainWinViewButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinViewButton.SetTextLanguageToken("Boards_View");
			}
			else
			{
				okay = false;
			}

			_mainWinGetPhotoButton = w.GetFirstGroup().AddButton("GetPhoto", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Use Photo", 25, 340, 120, 30);

			if (_mainWinGetPhotoButton != null)
			{
				_mainWinGetPhotoButton.SetFont("Main");
				_mainWinGetPhotoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinGetPhotoButton.SetTextScale(1.0f, 1.0f);
				_mainWinGetPhotoButton.SetTextAlign(Font.TextAlign.Center);
				_mainWinGetPhotoButton.SetTextLanguageToken("Boards_GetPhoto");
			}
			else
			{
				okay = false;
			}

			if (!okay)
			{
				Log.Error("Could not add button(s) to window");

				return false;
			}

			return true;
		}

		/// <summary>
		/// Clears every field declared in this class except _program, leaving the screens and MWin
		/// binding alone. The constructors call it before binding, so a new controller starts with
		/// the collection, window and all button references null.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;

			_mainWinWindow = null;
			_mainWinBgText = null;
			_mainWinSetPanel = null;
			_mainWinTexQualTextText = null;
			_mainWinTexQualChoice = null;
			_mainWinTexQualInfoButton = null;
			_mainWinCreateButton = null;
			_mainWinEditButton = null;
			_mainWinDeleteButton = null;
			_mainWinRenderBgText = null;

			_mainWinViewButton = null;
			_mainWinGetPhotoButton = null;
		}
	}
}
