/*
 * Builds a "Friends" screen as an engine collection that holds one window of text labels and push
 * buttons. Each of five screen layouts gets its own hand-placed coordinates. CreateCollection or
 * AddCollectionToDesktop adds the collection to a desktop, reads the layout from the MWin, and
 * passes the collection to one window builder. That builder creates the window and then calls the
 * matching buttons builder. All builders write into the same fields, so the layout built last owns
 * them, and RemoveVars clears them. The start, tick, render and button callbacks do nothing here.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine;
using Engine.GUI;
using static Engine.Font;
using static Engine.Program;
using static Engine.GUI.Button;
using static Engine.GUI.Window;

namespace Solitaire.GUI
{
	/// <summary>
	/// Screen controller for the friends collection. It holds references to the window and its
	/// thirteen buttons so other code can reach them after building. Only one layout's set exists
	/// at a time, because every builder overwrites the same fields.
	/// </summary>
	public class FriendsCollectionController : CollectionController
	{
		/// <summary>
		/// Engine program taken from the MWin. It stays null until a constructor or SetScreensVar
		/// finds a non-null MWin.
		/// </summary>
		public Engine.Program _program;

		/// <summary>
		/// Collection created by AddCollectionToDesktop. It is cleared at the start of that method
		/// and set only when the collection was added, so it is null after any failure there.
		/// </summary>
		public Collection _collection;
		/// <summary>
		/// Window built by the most recent window builder. It is null if that builder's AddWindow
		/// failed.
		/// </summary>
		public Window _mainWinWindow;
		/// <summary>
		/// This and the twelve button fields after it are nulled at the start of every buttons
		/// builder. A button whose AddButton call returned null therefore stays null instead of
		/// keeping a reference from an earlier build.
		/// </summary>
		public Button _mainWinFbBgButton;
		public Button _mainWinFbLogoText;
		public Button _mainWinFbAccountTextText;
		public Button _mainWinFbAccountText;
		public Button _mainWinFbConnectButton;
		public Button _mainWinFbNumFriendsLabelText;
		public Button _mainWinFbNumFriendsText;
		public Button _mainWinFbFriendsShowButton;
		public Button _mainWinFbInviteButton;
		public Button _mainWinUnlockButton;
		public Button _mainWinPrivacyButton;
		public Button _mainWinInfoButton;
		public Button _mainWinFbFriendsInfoButton;

		//--------------------------------------------------------------------------------------------------------------------------------

		public FriendsCollectionController(MWin	mwin, Screens screens): base(mwin, screens)
		{
			// Starts from null so that _program is set only by the checks below and never keeps a
			// value from an earlier object state.
			_program = null;

			// Clears the collection, window and all button references before anything is built.
			RemoveVars();
			// A null Screens is allowed here. In that case the controller stays unbound until
			// SetScreensVar or AddToScreens is called later.
			if(screens != null)
			{
				SetScreensVar(screens);
			}
			// _mwin belongs to the base class. It may already have been set by the base
			// constructor or by SetScreensVar just above, and _program is copied from it only when
			// it is non-null.
			if(_mwin != null)
			{
				_program = _mwin._program;
			}
		}

		public FriendsCollectionController(Screens screens): base(screens)
		{
			// Same sequence as the two-argument constructor, except that no MWin is passed to the
			// base constructor.
			_program = null;

			RemoveVars();
			if(screens != null)
			{
				SetScreensVar(screens);
			}
			// If the base constructor leaves _mwin null and no Screens was given, _program stays
			// null after construction.
			if(_mwin != null)
			{
				_program = _mwin._program;
			}
		}
		/// <summary>
		/// Binds the controller to a Screens object and to that object's MWin, then refreshes
		/// _program from it. The order matters: _mwin must be set before _program is read from it.
		/// </summary>
		public void SetScreensVar(Screens screens)
		{
			// Requires both a non-null Screens and a non-null MWin from it, because the following
			// lines dereference both.
			Log.Assert((screens != null) && (screens.GetMWin() != null), "");

			SetScreens(screens);
			_mwin = screens.GetMWin();
			// _program is overwritten each time SetScreensVar runs, so rebinding to other screens
			// also switches the program reference.
			_program = _mwin._program;
		}
		/// <summary>
		/// Binds the controller first and then registers it under screenId. The controller
		/// therefore already has its MWin and program by the time Screens holds it. The return
		/// value is whatever AddScreen reports.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			Log.Assert(screens != null, "");

			SetScreensVar(screens);
			return screens.AddScreen(screenId, this);
		}

		//--------------------------------------------------------------------------------------------------------------------------------

		public override void StartingCB(System.Object extraData)
		{
		}
		/// <summary>
		/// Per-tick hook; no state is updated on ticks.
		/// </summary>
		public override void TickCB()
		{
		}
		/// <summary>
		/// Render hook; the window's buttons are drawn without extra drawing from here.
		/// </summary>
		public override void RenderCB(RenderStage renderStage)
		{
		}

		//--------------------------------------------------------------------------------------------------------------------------------

		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			// Returns false for every button and callback info, so this controller takes no action
			// on any button event.
			return false;
		}

		//--------------------------------------------------------------------------------------------------------------------------------

		public override bool CreateCollection(MWin mwinp)
		{
			// Fails early without a MWin, because both the desktop and the screen layout come from
			// it.
			if(mwinp == null)
			{
				Engine.Log.Error("No mwinp");
				return false;
			}

			// Uses the MWin's own desktop. The result is true exactly when AddCollectionToDesktop
			// returned a collection.
			if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Creates the "Friends" collection on the given desktop, or on the MWin's default desktop
		/// when none is passed. It then builds the main window for the MWin's current layout. The
		/// collection is stored in _collection and returned. It returns null if the MWin is
		/// missing, no desktop can be found, or the collection cannot be added.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// Cleared first so a failed call never leaves _collection pointing at a collection
			// from an earlier call.
			_collection = null;
		
			if(mwinp == null)
			{
				Engine.Log.Error("No mwinp");
				return null;
			}
			Desktop	dlp;
			// An explicit desktop takes priority; the MWin's desktop is only a fallback.
			if(desktop != null)
			{
				dlp = desktop;
			}
			else
			{
				dlp = mwinp.GetDesktop();
				if(dlp == null)
				{
					Engine.Log.Error("Could not get default desktop");
					return null;
				}
			}

			Collection cp = dlp.AddCollection("Friends");
			if(cp != null)
			{
				bool found = false;

				// The collection starts with the MWin's layout, but each window builder then calls
				// SetScreenLayout again with its own value. For the Normal layout that value is
				// Layout.Desktop.
				cp.SetScreenLayout(mwinp.GetScreenLayout());
				
				// Exactly one of these five checks matches any of the five named layouts. Each
				// check calls the window builder that also adds that layout's buttons.
				if(mwinp.GetScreenLayout() == Layout.Normal)
				{
					AddMainWinWindowToCollectionNormal(cp);
					found = true;
				}
				if(mwinp.GetScreenLayout() == Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(cp);
					found = true;
				}
				if(mwinp.GetScreenLayout() == Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(cp);
					found = true;
				}
				if(mwinp.GetScreenLayout() == Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(cp);
					found = true;
				}
				if(mwinp.GetScreenLayout() == Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(cp);
					found = true;
				}

				if(!found && (mwinp.GetScreenLayout() == Layout.TabletPortrait))
				{
					AddMainWinWindowToCollectionIPhonePortrait(cp);
					found = true;
				}
				if(!found && (mwinp.GetScreenLayout() == Layout.TabletLandscape))
				{
					AddMainWinWindowToCollectionIPhoneLandscape(cp);
					found = true;
				}

				// Any layout not named above, for example a value outside these five, is given the
				// Normal window and buttons.
				if(!found)
				{
					AddMainWinWindowToCollectionNormal(cp);
					found = true;
				}
			}
			else
			{
				Engine.Log.Error("Could not create collection 'Friends'");
				return null;
			}

			// The collection is kept and returned whatever the window builder returned. A failed
			// window shows only in the log and as a null _mainWinWindow.
			_collection = cp;
			return cp;
		}

		/// <summary>
		/// Adds a layout's buttons to an existing window without creating a window or touching the
		/// collection. It returns false only for a null window. Every layout reaches some buttons
		/// builder, so the returned value does not report whether the buttons were created.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Layout layout, Window w)
		{
			if(w == null)
			{
				Engine.Log.ErrorDoesNotExist(null);
				return false;
			}

			bool found = false;

			// These five checks map each named layout to its own buttons builder, in the same
			// order as AddCollectionToDesktop.
			if(layout == Layout.Normal)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				found = true;
			}
			if(layout == Layout.PhonePortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				found = true;
			}
			if(layout == Layout.PhoneLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				found = true;
			}
			if(layout == Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPadPortrait(w);
				found = true;
			}
			if(layout == Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPadLandscape(w);
				found = true;
			}
			
			if(!found && (layout == Layout.TabletPortrait))
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				found = true;
			}
			if(!found && (layout == Layout.TabletLandscape))
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				found = true;
			}

			// Layouts outside the five named ones get the Normal button set.
			if(!found)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				found = true;
			}

			return found;
		}

		/// <summary>
		/// Builds the desktop-sized main window at y 30 with height 450, so its bottom edge is at
		/// 30 + 450 = 480. It then adds the Normal buttons and attaches this controller. It returns
		/// null only if the window cannot be added.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			// Cleared first so _mainWinWindow is null if AddWindow fails below.
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo()
			{
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 30.0f,
				W = 640.0f,
				H = 450.0f,
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "Main",
				TitleStr = "Friends",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = "Friends_Title",
				HideButtonLangToken = "Common_ButtonGoBack",
				ExtraButtonLangToken = null
			};

			// Switches the collection to Layout.Desktop before AddWindow, so the window is added
			// while the collection carries that layout rather than the one set by
			// AddCollectionToDesktop.
			c.SetScreenLayout(Layout.Desktop);
			_mainWinWindow = c.AddWindow("MainWin", wci);
			// A missing window stops the build before any buttons are added or the controller is
			// attached.
			if(_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			// Title text is white at 0.7 alpha, unscaled and centred, which matches the styling
			// every button in this file uses.
			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// A button failure is only logged. The window is still returned and still gets this
			// controller, even if some button fields are null.
			if(!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			// Attaches this controller to the window after all buttons exist.
			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}
		/// <summary>
		/// Adds the thirteen widgets of the Normal layout to the window's first group and stores
		/// each in its field. All thirteen AddButton calls are attempted even if an earlier one
		/// fails. It returns false if the window is null or any button could not be added.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Window w)
		{
			// Every field is reset before the null-window check, so a failed call leaves no
			// reference from a previously built layout.
			_mainWinFbBgButton = null;
			_mainWinFbLogoText = null;
			_mainWinFbAccountTextText = null;
			_mainWinFbAccountText = null;
			_mainWinFbConnectButton = null;
			_mainWinFbNumFriendsLabelText = null;
			_mainWinFbNumFriendsText = null;
			_mainWinFbFriendsShowButton = null;
			_mainWinFbInviteButton = null;
			_mainWinUnlockButton = null;
			_mainWinPrivacyButton = null;
			_mainWinInfoButton = null;
			_mainWinFbFriendsInfoButton = null;

			if(w == null)
			{
				Log.Error("No window");
				return false;
			}

			// Collects failures instead of returning at the first one, so the remaining buttons
			// are still created and only the failed fields stay null.
			bool successful = true;


			//---

			//background: left 65, top 35, right 575, bottom 185 (w 510, h 150)
			_mainWinFbBgButton = w.GetFirstGroup().AddButton("FbBg", ButtonType.PushButton, "Back2", "", 65.0f, 35.0f, 510.0f, 150.0f);
			// AddButton takes name, type, texture id, text, left, top, width and height, and the
			// comment above it gives right and bottom as left + width and top + height. This
			// background panel is centred in the 640-wide window: (640 - 510) / 2 = 65 on each
			// side.
			if(_mainWinFbBgButton != null)
			{
				_mainWinFbBgButton.SetFont("Main");
				_mainWinFbBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbBgButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbBgButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//logo: left 300, top 40, right 340, bottom 85 (w 40, h 45)
			_mainWinFbLogoText = w.GetFirstGroup().AddButton("FbLogo", ButtonType.Text, "Black", "", 300.0f, 40.0f, 40.0f, 45.0f);
			// The logo box is also centred: 300 + 40 = 340, leaving 300 on each side of 640.
			if(_mainWinFbLogoText != null)
			{
				_mainWinFbLogoText.SetFont("Main");
				_mainWinFbLogoText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbLogoText.SetTextScale(1.0f, 1.0f);
				_mainWinFbLogoText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//facebook account: left 79, top 95, right 210, bottom 125 (w 131, h 30)
			_mainWinFbAccountTextText = w.GetFirstGroup().AddButton("FbAccountText", ButtonType.Text, "MWIN_TEXBUT_NONE", "Facebook Account:", 79.0f, 95.0f, 131.0f, 30.0f);
			// Right-aligned so the label's text ends near x 210, five units left of the account
			// value box that starts at 215.
			if(_mainWinFbAccountTextText != null)
			{
				_mainWinFbAccountTextText.SetFont("Main");
				_mainWinFbAccountTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbAccountTextText.SetTextScale(1.0f, 1.0f);
				_mainWinFbAccountTextText.SetTextAlign(TextAlign.Right);
				_mainWinFbAccountTextText.SetTextLanguageToken("Friends_FbAccountText");
			}
			else
			{
				successful = false;
			}

			//facebook account: left 215, top 95, right 430, bottom 125 (w 215, h 30)
			_mainWinFbAccountText = w.GetFirstGroup().AddButton("FbAccount", ButtonType.Text, "Back3", "", 215.0f, 95.0f, 215.0f, 30.0f);
			// Value box with no initial text, placed directly to the right of its label.
			if(_mainWinFbAccountText != null)
			{
				_mainWinFbAccountText.SetFont("Main");
				_mainWinFbAccountText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbAccountText.SetTextScale(1.0f, 1.0f);
				_mainWinFbAccountText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//connect: left 455, top 95, right 560, bottom 125 (w 105, h 30)
			_mainWinFbConnectButton = w.GetFirstGroup().AddButton("FbConnect", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Connect", 455.0f, 95.0f, 105.0f, 30.0f);
			// Only some buttons receive language tokens. Here the Connect label is linked to the
			// shared Common_ButtonConnect token.
			if(_mainWinFbConnectButton != null)
			{
				_mainWinFbConnectButton.SetFont("Main");
				_mainWinFbConnectButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbConnectButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbConnectButton.SetTextAlign(TextAlign.Center);
				_mainWinFbConnectButton.SetTextLanguageToken("Common_ButtonConnect");
			}
			else
			{
				successful = false;
			}

			//friends connected: left 75, top 140, right 210, bottom 170 (w 135, h 30)
			_mainWinFbNumFriendsLabelText = w.GetFirstGroup().AddButton("FbNumFriendsLabel", ButtonType.Text, "MWIN_TEXBUT_NONE", "Friends Connected:", 75.0f, 140.0f, 135.0f, 30.0f);
			// Friends label, right-aligned at the same x of 210 as the account label above, so the
			// two value boxes line up at x 215.
			if(_mainWinFbNumFriendsLabelText != null)
			{
				_mainWinFbNumFriendsLabelText.SetFont("Main");
				_mainWinFbNumFriendsLabelText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbNumFriendsLabelText.SetTextScale(1.0f, 1.0f);
				_mainWinFbNumFriendsLabelText.SetTextAlign(TextAlign.Right);
				_mainWinFbNumFriendsLabelText.SetTextLanguageToken("Friends_FbNumFriendsLabel");
			}
			else
			{
				successful = false;
			}

			//friends connected: left 215, top 140, right 335, bottom 170 (w 120, h 30)
			_mainWinFbNumFriendsText = w.GetFirstGroup().AddButton("FbNumFriends", ButtonType.Text, "Back3", "", 215.0f, 140.0f, 120.0f, 30.0f);
			// Empty value box for the friend count, 120 wide, ending at 335 next to the small "?"
			// button at 345.
			if(_mainWinFbNumFriendsText != null)
			{
				_mainWinFbNumFriendsText.SetFont("Main");
				_mainWinFbNumFriendsText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbNumFriendsText.SetTextScale(1.0f, 1.0f);
				_mainWinFbNumFriendsText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//show: left 375, top 140, right 430, bottom 170 (w 55, h 30)
			_mainWinFbFriendsShowButton = w.GetFirstGroup().AddButton("FbFriendsShow", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Show", 375.0f, 140.0f, 55.0f, 30.0f);
			// Show button, placed after the "?" button, which ends at 365, and ending at 430, the
			// same right edge as the account value box above.
			if(_mainWinFbFriendsShowButton != null)
			{
				_mainWinFbFriendsShowButton.SetFont("Main");
				_mainWinFbFriendsShowButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbFriendsShowButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbFriendsShowButton.SetTextAlign(TextAlign.Center);
				_mainWinFbFriendsShowButton.SetTextLanguageToken("Friends_FbFriendsShow");
			}
			else
			{
				successful = false;
			}
			//invite: left 455, top 140, right 560, bottom 170 (w 105, h 30)
			_mainWinFbInviteButton = w.GetFirstGroup().AddButton("FbInvite", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Invite Friends", 455.0f, 140.0f, 105.0f, 30.0f);
			// Invite shares the Connect button's left edge (455) and width (105), so both end at
			// 560 in a single right-hand column.
			if(_mainWinFbInviteButton != null)
			{
				_mainWinFbInviteButton.SetFont("Main");
				_mainWinFbInviteButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbInviteButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbInviteButton.SetTextAlign(TextAlign.Center);
				_mainWinFbInviteButton.SetTextLanguageToken("Friends_FbInvite");
			}
			else
			{
				successful = false;
			}

			//---

			//unlock: left 217.5, top 225, right 422.5, bottom 260 (w 205, h 35)
			_mainWinUnlockButton = w.GetFirstGroup().AddButton("Unlock", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Unlock %1!", 217.5f, 225.0f, 205.0f, 35.0f);
			// Centred horizontally: (640 - 205) / 2 = 217.5, giving right edge 217.5 + 205 =
			// 422.5. Only this layout's unlock label carries a %1 placeholder and a language
			// token. The other layouts use literal text with no token.
			if(_mainWinUnlockButton != null)
			{
				_mainWinUnlockButton.SetFont("Main");
				_mainWinUnlockButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinUnlockButton.SetTextScale(1.0f, 1.0f);
				_mainWinUnlockButton.SetTextAlign(TextAlign.Center);
				_mainWinUnlockButton.SetTextLanguageToken("Friends_UnlockItem");
			}
			else
			{
				successful = false;
			}

			//---

			//privacy: left 10, top 405, right 70, bottom 440 (w 60, h 35)
			_mainWinPrivacyButton = w.GetFirstGroup().AddButton("Privacy", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Privacy", 10.0f, 405.0f, 60.0f, 35.0f);
			// Privacy and Info sit in the bottom corners 10 units from each edge (10 and 570 + 60
			// = 630). Their bottom edge is 405 + 35 = 440, inside the window height of 450.
			if(_mainWinPrivacyButton != null)
			{
				// Privacy is the only button here that also gets a 0.9 text scale, set a few calls
				// below.
				_mainWinPrivacyButton.UseStandardWidth(true);
				_mainWinPrivacyButton.SetFont("Main");
				_mainWinPrivacyButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinPrivacyButton.SetTextScale(0.9f, 0.9f);
				_mainWinPrivacyButton.SetTextAlign(TextAlign.Center);
				_mainWinPrivacyButton.SetTextLanguageToken("Friends_Privacy");
			}
			else
			{
				successful = false;
			}

			//info: left 570, top 405, right 630, bottom 440 (w 60, h 35)
			_mainWinInfoButton = w.GetFirstGroup().AddButton("Info", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 570.0f, 405.0f, 60.0f, 35.0f);
			// Mirror of the Privacy button at the right edge, labelled through the shared
			// Common_InfoShort token.
			if(_mainWinInfoButton != null)
			{
				_mainWinInfoButton.UseStandardWidth(true);
				_mainWinInfoButton.SetFont("Main");
				_mainWinInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinInfoButton.SetTextScale(1.0f, 1.0f);
				_mainWinInfoButton.SetTextAlign(TextAlign.Center);
				_mainWinInfoButton.SetTextLanguageToken("Common_InfoShort");
			}
			else
			{
				successful = false;
			}

			//friends pictures: left 345, top 140, right 365, bottom 170 (w 20, h 30)
			_mainWinFbFriendsInfoButton = w.GetFirstGroup().AddButton("FbFriendsInfo", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 345.0f, 140.0f, 20.0f, 30.0f);
			// Narrow "?" button sitting between the friend count box and the Show button on the
			// same row at top 140.
			if(_mainWinFbFriendsInfoButton != null)
			{
				_mainWinFbFriendsInfoButton.SetFont("Main");
				_mainWinFbFriendsInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbFriendsInfoButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbFriendsInfoButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			if(!successful)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Phone-portrait main window, 640 by 480 at y 50. Unlike the Normal window, it sets no
		/// language tokens, so the title and back text stay as the literal strings given. It then
		/// adds the phone-portrait buttons and attaches this controller.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			// Cleared first so a failed AddWindow leaves it null.
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo()
			{
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 50.0f,
				W = 640.0f,
				H = 480.0f,
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "Main",
				TitleStr = "Friends",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = null,
				HideButtonLangToken = null,
				ExtraButtonLangToken = null
			};

			// The collection is switched to PhonePortrait before the window is added.
			c.SetScreenLayout(Layout.PhonePortrait);
			_mainWinWindow = c.AddWindow("MainWin", wci);
			if(_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// As in the other builders, a buttons failure is logged but does not stop the window
			// from being returned.
			if(!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}
		/// <summary>
		/// Phone-portrait widgets, stacked mostly vertically and mostly centred instead of arranged
		/// in label-value rows. It uses the same null-first reset and collect-failures pattern as
		/// the Normal builder, and returns false on a null window or any failed button.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			// All thirteen fields are cleared before the null-window check, as in every buttons
			// builder.
			_mainWinFbBgButton = null;
			_mainWinFbLogoText = null;
			_mainWinFbAccountTextText = null;
			_mainWinFbAccountText = null;
			_mainWinFbConnectButton = null;
			_mainWinFbNumFriendsLabelText = null;
			_mainWinFbNumFriendsText = null;
			_mainWinFbFriendsShowButton = null;
			_mainWinFbInviteButton = null;
			_mainWinUnlockButton = null;
			_mainWinPrivacyButton = null;
			_mainWinInfoButton = null;
			_mainWinFbFriendsInfoButton = null;

			if(w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool successful = true;


			//--

			//background: left 10, top 10, right 630, bottom 345 (w 620, h 335)
			_mainWinFbBgButton = w.GetFirstGroup().AddButton("FbBg", ButtonType.PushButton, "Back2", "", 10.0f, 10.0f, 620.0f, 335.0f);
			// Background spans 10 to 630, a 10-unit margin on each side of 640. Its text is black
			// with a stretched 0.9 by 1.8 scale, although its text starts empty.
			if(_mainWinFbBgButton != null)
			{
				_mainWinFbBgButton.SetFont("Main");
				_mainWinFbBgButton.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
				_mainWinFbBgButton.SetTextScale(0.9f, 1.8f);
				_mainWinFbBgButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//logo: left 15, top 15, right 120, bottom 80 (w 105, h 65)
			_mainWinFbLogoText = w.GetFirstGroup().AddButton("FbLogo", ButtonType.Text, "Black", "", 15.0f, 15.0f, 105.0f, 65.0f);
			// Logo in the top-left corner instead of centred as on desktop.
			if(_mainWinFbLogoText != null)
			{
				_mainWinFbLogoText.SetFont("Main");
				_mainWinFbLogoText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbLogoText.SetTextScale(1.0f, 1.0f);
				_mainWinFbLogoText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//facebook account: left 120, top 65, right 520, bottom 85 (w 400, h 20)
			_mainWinFbAccountTextText = w.GetFirstGroup().AddButton("FbAccountText", ButtonType.Text, "MWIN_TEXBUT_NONE", "Facebook Account", 120.0f, 65.0f, 400.0f, 20.0f);
			// The label is centred above its value box rather than right-aligned beside it, and
			// its text has no trailing colon.
			if(_mainWinFbAccountTextText != null)
			{
				_mainWinFbAccountTextText.SetFont("Main");
				_mainWinFbAccountTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbAccountTextText.SetTextScale(1.0f, 1.0f);
				_mainWinFbAccountTextText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//facebook account: left 20, top 95, right 620, bottom 125 (w 600, h 30)
			_mainWinFbAccountText = w.GetFirstGroup().AddButton("FbAccount", ButtonType.Text, "Back3", "", 20.0f, 95.0f, 600.0f, 30.0f);
			// Value box nearly full width: 20 + 600 = 620.
			if(_mainWinFbAccountText != null)
			{
				_mainWinFbAccountText.SetFont("Main");
				_mainWinFbAccountText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbAccountText.SetTextScale(1.0f, 1.0f);
				_mainWinFbAccountText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//connect: left 230, top 135, right 410, bottom 180 (w 180, h 45)
			_mainWinFbConnectButton = w.GetFirstGroup().AddButton("FbConnect", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Connect", 230.0f, 135.0f, 180.0f, 45.0f);
			// Centred: (640 - 180) / 2 = 230, right edge 410. The standard-height flag is also set
			// here, along with the Common_ButtonConnect token.
			if(_mainWinFbConnectButton != null)
			{
				_mainWinFbConnectButton.UseStandardHeight(true);
				_mainWinFbConnectButton.SetFont("Main");
				_mainWinFbConnectButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbConnectButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbConnectButton.SetTextAlign(TextAlign.Center);
				_mainWinFbConnectButton.SetTextLanguageToken("Common_ButtonConnect");
			}
			else
			{
				successful = false;
			}

			//friends connected: left 20, top 215, right 620, bottom 235 (w 600, h 20)
			_mainWinFbNumFriendsLabelText = w.GetFirstGroup().AddButton("FbNumFriendsLabel", ButtonType.Text, "MWIN_TEXBUT_NONE", "Friends Connected", 20.0f, 215.0f, 600.0f, 20.0f);
			// Second centred label. It sits below Connect, whose bottom edge is 135 + 45 = 180,
			// with a gap before 215.
			if(_mainWinFbNumFriendsLabelText != null)
			{
				_mainWinFbNumFriendsLabelText.SetFont("Main");
				_mainWinFbNumFriendsLabelText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbNumFriendsLabelText.SetTextScale(1.0f, 1.0f);
				_mainWinFbNumFriendsLabelText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//friends connected: left 190, top 245, right 450, bottom 275 (w 260, h 30)
			_mainWinFbNumFriendsText = w.GetFirstGroup().AddButton("FbNumFriends", ButtonType.Text, "Back3", "", 190.0f, 245.0f, 260.0f, 30.0f);
			// Count box centred: (640 - 260) / 2 = 190, right edge 450. The Show button is to its
			// left and the info button to its right on the same row at top 245.
			if(_mainWinFbNumFriendsText != null)
			{
				_mainWinFbNumFriendsText.SetFont("Main");
				_mainWinFbNumFriendsText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbNumFriendsText.SetTextScale(1.0f, 1.0f);
				_mainWinFbNumFriendsText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//show: left 25, top 245, right 160, bottom 275 (w 135, h 30)
			_mainWinFbFriendsShowButton = w.GetFirstGroup().AddButton("FbFriendsShow", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Show", 25.0f, 245.0f, 135.0f, 30.0f);
			// Show button at the left of the count row. No language token is set for it in this
			// layout.
			if(_mainWinFbFriendsShowButton != null)
			{
				_mainWinFbFriendsShowButton.SetFont("Main");
				_mainWinFbFriendsShowButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbFriendsShowButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbFriendsShowButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//invite: left 240, top 285, right 400, bottom 330 (w 160, h 45)
			_mainWinFbInviteButton = w.GetFirstGroup().AddButton("FbInvite", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Invite", 240.0f, 285.0f, 160.0f, 45.0f);
			// Centred: (640 - 160) / 2 = 240, right edge 400. Its bottom is 285 + 45 = 330, still
			// inside the background's bottom of 345.
			if(_mainWinFbInviteButton != null)
			{
				_mainWinFbInviteButton.UseStandardHeight(true);
				_mainWinFbInviteButton.SetFont("Main");
				_mainWinFbInviteButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbInviteButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbInviteButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//unlock: left 155, top 375, right 485, bottom 420 (w 330, h 45)
			_mainWinUnlockButton = w.GetFirstGroup().AddButton("Unlock", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Unlock Tri-Peaks!", 155.0f, 375.0f, 330.0f, 45.0f);
			// Centred: (640 - 330) / 2 = 155, right edge 485. The literal label has no placeholder
			// and no language token.
			if(_mainWinUnlockButton != null)
			{
				_mainWinUnlockButton.UseStandardHeight(true);
				_mainWinUnlockButton.SetFont("Main");
				_mainWinUnlockButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinUnlockButton.SetTextScale(1.0f, 1.0f);
				_mainWinUnlockButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//privacy: left 515, top 375, right 630, bottom 420 (w 115, h 45)
			_mainWinPrivacyButton = w.GetFirstGroup().AddButton("Privacy", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Privacy", 515.0f, 375.0f, 115.0f, 45.0f);
			// Privacy moves to the bottom right here (515 + 115 = 630), the reverse of the desktop
			// corners.
			if(_mainWinPrivacyButton != null)
			{
				_mainWinPrivacyButton.UseStandardHeight(true);
				_mainWinPrivacyButton.SetFont("Main");
				_mainWinPrivacyButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinPrivacyButton.SetTextScale(0.9f, 0.9f);
				_mainWinPrivacyButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//info: left 15, top 375, right 130, bottom 420 (w 115, h 45)
			_mainWinInfoButton = w.GetFirstGroup().AddButton("Info", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 15.0f, 375.0f, 115.0f, 45.0f);
			// Info takes the bottom-left corner, on the same row at top 375 as Unlock and Privacy.
			if(_mainWinInfoButton != null)
			{
				_mainWinInfoButton.UseStandardHeight(true);
				_mainWinInfoButton.SetFont("Main");
				_mainWinInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinInfoButton.SetTextScale(1.0f, 1.0f);
				_mainWinInfoButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//friends pictures: left 475, top 245, right 610, bottom 275 (w 135, h 30)
			_mainWinFbFriendsInfoButton = w.GetFirstGroup().AddButton("FbFriendsInfo", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 475.0f, 245.0f, 135.0f, 30.0f);
			// This layout labels the friends-info button "Info." instead of "?" and widens it to
			// 135 to match the Show button.
			if(_mainWinFbFriendsInfoButton != null)
			{
				_mainWinFbFriendsInfoButton.SetFont("Main");
				_mainWinFbFriendsInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbFriendsInfoButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbFriendsInfoButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			if(!successful)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Phone-landscape main window, 640 by 480 at y 55, with literal title and back text. It
		/// switches the collection to PhoneLandscape, adds the landscape buttons and attaches this
		/// controller.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			// Cleared first so a failed AddWindow leaves it null.
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo()
			{
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 55.0f,
				W = 640.0f,
				H = 480.0f,
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "Main",
				TitleStr = "Friends",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = null,
				HideButtonLangToken = null,
				ExtraButtonLangToken = null
			};

			// Layout is set on the collection before the window is added, as in the other window
			// builders.
			c.SetScreenLayout(Layout.PhoneLandscape);
			_mainWinWindow = c.AddWindow("MainWin", wci);
			if(_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Button failures are logged only; the window is still returned.
			if(!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}
		/// <summary>
		/// Phone-landscape widgets: labels and values on the left, logo on the right, and a bottom
		/// row of Privacy, Unlock and Info. It uses the same reset, attempt-all and
		/// return-false-on-any-failure rules as the other buttons builders.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			_mainWinFbBgButton = null;
			_mainWinFbLogoText = null;
			_mainWinFbAccountTextText = null;
			_mainWinFbAccountText = null;
			_mainWinFbConnectButton = null;
			_mainWinFbNumFriendsLabelText = null;
			_mainWinFbNumFriendsText = null;
			_mainWinFbFriendsShowButton = null;
			_mainWinFbInviteButton = null;
			_mainWinUnlockButton = null;
			_mainWinPrivacyButton = null;
			_mainWinInfoButton = null;
			_mainWinFbFriendsInfoButton = null;

			if(w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool successful = true;


			//--

			//background: left 10, top 10, right 630, bottom 290 (w 620, h 280)
			_mainWinFbBgButton = w.GetFirstGroup().AddButton("FbBg", ButtonType.PushButton, "Back2", "", 10.0f, 10.0f, 620.0f, 280.0f);
			// Background 10 to 630 wide and 10 to 290 high. It is shorter than the portrait panel
			// (280 versus 335) because the rows are more compact.
			if(_mainWinFbBgButton != null)
			{
				_mainWinFbBgButton.SetFont("Main");
				_mainWinFbBgButton.SetTextColour(0.0f, 0.0f, 0.0f, 0.7f);
				_mainWinFbBgButton.SetTextScale(0.9f, 1.8f);
				_mainWinFbBgButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//logo: left 530, top 25, right 620, bottom 145 (w 90, h 120)
			_mainWinFbLogoText = w.GetFirstGroup().AddButton("FbLogo", ButtonType.Text, "Black", "", 530.0f, 25.0f, 90.0f, 120.0f);
			// Tall logo on the right: 530 + 90 = 620, from top 25 down to 145.
			if(_mainWinFbLogoText != null)
			{
				_mainWinFbLogoText.SetFont("Main");
				_mainWinFbLogoText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbLogoText.SetTextScale(1.0f, 1.0f);
				_mainWinFbLogoText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//facebook account: left 15, top 20, right 330, bottom 60 (w 315, h 40)
			_mainWinFbAccountTextText = w.GetFirstGroup().AddButton("FbAccountText", ButtonType.Text, "MWIN_TEXBUT_NONE", "Facebook Account", 15.0f, 20.0f, 315.0f, 40.0f);
			// Left-aligned label above its value box, unlike the right-aligned labels of the
			// Normal and tablet layouts.
			if(_mainWinFbAccountTextText != null)
			{
				_mainWinFbAccountTextText.SetFont("Main");
				_mainWinFbAccountTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbAccountTextText.SetTextScale(1.0f, 1.0f);
				_mainWinFbAccountTextText.SetTextAlign(TextAlign.Left);
			}
			else
			{
				successful = false;
			}

			//facebook account: left 15, top 65, right 330, bottom 130 (w 315, h 65)
			_mainWinFbAccountText = w.GetFirstGroup().AddButton("FbAccount", ButtonType.Text, "Back3", "", 15.0f, 65.0f, 315.0f, 65.0f);
			// Value box with the same left edge (15) and width (315) as its label, ending at 330.
			if(_mainWinFbAccountText != null)
			{
				_mainWinFbAccountText.SetFont("Main");
				_mainWinFbAccountText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbAccountText.SetTextScale(1.0f, 1.0f);
				_mainWinFbAccountText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//connect: left 345, top 65, right 465, bottom 130 (w 120, h 65)
			_mainWinFbConnectButton = w.GetFirstGroup().AddButton("FbConnect", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Connect", 345.0f, 65.0f, 120.0f, 65.0f);
			// Connect sits beside the account box, 15 units right of it (330 to 345), and matches
			// its 65 height. It keeps the Common_ButtonConnect token.
			if(_mainWinFbConnectButton != null)
			{
				_mainWinFbConnectButton.SetFont("Main");
				_mainWinFbConnectButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbConnectButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbConnectButton.SetTextAlign(TextAlign.Center);
				_mainWinFbConnectButton.SetTextLanguageToken("Common_ButtonConnect");
			}
			else
			{
				successful = false;
			}

			//friends connected: left 15, top 165, right 330, bottom 205 (w 315, h 40)
			_mainWinFbNumFriendsLabelText = w.GetFirstGroup().AddButton("FbNumFriendsLabel", ButtonType.Text, "MWIN_TEXBUT_NONE", "Friends Connected", 15.0f, 165.0f, 315.0f, 40.0f);
			// Second left-aligned label, at 165, below the 130 bottom edge of the account row.
			if(_mainWinFbNumFriendsLabelText != null)
			{
				_mainWinFbNumFriendsLabelText.SetFont("Main");
				_mainWinFbNumFriendsLabelText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbNumFriendsLabelText.SetTextScale(1.0f, 1.0f);
				_mainWinFbNumFriendsLabelText.SetTextAlign(TextAlign.Left);
			}
			else
			{
				successful = false;
			}

			//friends connected: left 15, top 210, right 260, bottom 275 (w 245, h 65)
			_mainWinFbNumFriendsText = w.GetFirstGroup().AddButton("FbNumFriends", ButtonType.Text, "Back3", "", 15.0f, 210.0f, 245.0f, 65.0f);
			// Count box 15 to 260, followed in the same row by Invite at 275, Show at 405 and the
			// info button at 510.
			if(_mainWinFbNumFriendsText != null)
			{
				_mainWinFbNumFriendsText.SetFont("Main");
				_mainWinFbNumFriendsText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbNumFriendsText.SetTextScale(1.0f, 1.0f);
				_mainWinFbNumFriendsText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//show: left 405, top 210, right 490, bottom 275 (w 85, h 65)
			_mainWinFbFriendsShowButton = w.GetFirstGroup().AddButton("FbFriendsShow", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Show", 405.0f, 210.0f, 85.0f, 65.0f);
			// Show comes after Invite in this row (405 versus 275), the reverse of the desktop
			// order.
			if(_mainWinFbFriendsShowButton != null)
			{
				_mainWinFbFriendsShowButton.SetFont("Main");
				_mainWinFbFriendsShowButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbFriendsShowButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbFriendsShowButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//invite: left 275, top 210, right 385, bottom 275 (w 110, h 65)
			_mainWinFbInviteButton = w.GetFirstGroup().AddButton("FbInvite", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Invite", 275.0f, 210.0f, 110.0f, 65.0f);
			// Invite is between the count box (ends 260) and Show (starts 405), 110 wide.
			if(_mainWinFbInviteButton != null)
			{
				_mainWinFbInviteButton.SetFont("Main");
				_mainWinFbInviteButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbInviteButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbInviteButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//unlock: left 150, top 350, right 490, bottom 400 (w 340, h 50)
			_mainWinUnlockButton = w.GetFirstGroup().AddButton("Unlock", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Unlock Tri-Peaks Solitaire!", 150.0f, 350.0f, 340.0f, 50.0f);
			// Centred: (640 - 340) / 2 = 150, right edge 490. Its top of 350 is below the
			// background's bottom of 290.
			if(_mainWinUnlockButton != null)
			{
				_mainWinUnlockButton.UseStandardHeight(true);
				_mainWinUnlockButton.SetFont("Main");
				_mainWinUnlockButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinUnlockButton.SetTextScale(1.0f, 1.0f);
				_mainWinUnlockButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//privacy: left 10, top 350, right 120, bottom 400 (w 110, h 50)
			_mainWinPrivacyButton = w.GetFirstGroup().AddButton("Privacy", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Privacy", 10.0f, 350.0f, 110.0f, 50.0f);
			// Privacy at bottom left (10 to 120), sharing the 350 to 400 row with Unlock and Info.
			if(_mainWinPrivacyButton != null)
			{
				_mainWinPrivacyButton.UseStandardHeight(true);
				_mainWinPrivacyButton.SetFont("Main");
				_mainWinPrivacyButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinPrivacyButton.SetTextScale(0.9f, 0.9f);
				_mainWinPrivacyButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//info: left 520, top 350, right 630, bottom 400 (w 110, h 50)
			_mainWinInfoButton = w.GetFirstGroup().AddButton("Info", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 520.0f, 350.0f, 110.0f, 50.0f);
			// Info at bottom right: 520 + 110 = 630, mirroring Privacy's 10-unit margin.
			if(_mainWinInfoButton != null)
			{
				_mainWinInfoButton.UseStandardHeight(true);
				_mainWinInfoButton.SetFont("Main");
				_mainWinInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinInfoButton.SetTextScale(1.0f, 1.0f);
				_mainWinInfoButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//friends pictures: left 510, top 210, right 580, bottom 275 (w 70, h 65)
			_mainWinFbFriendsInfoButton = w.GetFirstGroup().AddButton("FbFriendsInfo", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 510.0f, 210.0f, 70.0f, 65.0f);
			// Friends-info button labelled "Info.", ending at 580, inside the background's right
			// edge of 630.
			if(_mainWinFbFriendsInfoButton != null)
			{
				_mainWinFbFriendsInfoButton.SetFont("Main");
				_mainWinFbFriendsInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbFriendsInfoButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbFriendsInfoButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			if(!successful)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Tablet-portrait main window at y 35 with height 445, so its bottom is 35 + 445 = 480. It
		/// has literal title and back text, switches the collection to TabletPortrait, adds the
		/// tablet-portrait buttons and attaches this controller.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			// Cleared first so a failed AddWindow leaves it null.
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo()
			{
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 35.0f,
				W = 640.0f,
				H = 445.0f,
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "Main",
				TitleStr = "Friends",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = null,
				HideButtonLangToken = null,
				ExtraButtonLangToken = null
			};

			// Layout is set on the collection before the window is added.
			c.SetScreenLayout(Layout.TabletPortrait);
			_mainWinWindow = c.AddWindow("MainWin", wci);
			if(_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Button failures are logged only; the window and controller are still set up.
			if(!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}
		/// <summary>
		/// Tablet-portrait widgets, laid out like the desktop rows but stretched across a wider
		/// panel. Most widgets also get the standard-height flag. It resets, attempts all thirteen
		/// and returns false on any failure, like the other buttons builders.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			_mainWinFbBgButton = null;
			_mainWinFbLogoText = null;
			_mainWinFbAccountTextText = null;
			_mainWinFbAccountText = null;
			_mainWinFbConnectButton = null;
			_mainWinFbNumFriendsLabelText = null;
			_mainWinFbNumFriendsText = null;
			_mainWinFbFriendsShowButton = null;
			_mainWinFbInviteButton = null;
			_mainWinUnlockButton = null;
			_mainWinPrivacyButton = null;
			_mainWinInfoButton = null;
			_mainWinFbFriendsInfoButton = null;

			if(w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool successful = true;


			//--

			//background: left 10, top 5, right 630, bottom 160 (w 620, h 155)
			_mainWinFbBgButton = w.GetFirstGroup().AddButton("FbBg", ButtonType.PushButton, "Back2", "", 10.0f, 5.0f, 620.0f, 155.0f);
			// Panel spans 10 to 630 and 5 to 160, wider and shorter than the desktop panel, which
			// spans 65 to 575 and 35 to 185.
			if(_mainWinFbBgButton != null)
			{
				_mainWinFbBgButton.SetFont("Main");
				_mainWinFbBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbBgButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbBgButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//logo: left 290, top 10, right 350, bottom 55 (w 60, h 45)
			_mainWinFbLogoText = w.GetFirstGroup().AddButton("FbLogo", ButtonType.Text, "Black", "", 290.0f, 10.0f, 60.0f, 45.0f);
			// Centred logo: (640 - 60) / 2 = 290, right edge 350. Here it is given the
			// standard-width flag, unlike the other layouts' logos.
			if(_mainWinFbLogoText != null)
			{
				_mainWinFbLogoText.UseStandardWidth(true);
				_mainWinFbLogoText.SetFont("Main");
				_mainWinFbLogoText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbLogoText.SetTextScale(1.0f, 1.0f);
				_mainWinFbLogoText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//facebook account: left 20, top 65, right 225, bottom 95 (w 205, h 30)
			_mainWinFbAccountTextText = w.GetFirstGroup().AddButton("FbAccountText", ButtonType.Text, "MWIN_TEXBUT_NONE", "Facebook Account:", 20.0f, 65.0f, 205.0f, 30.0f);
			// Right-aligned label ending at 225, five units left of the value box at 230, the same
			// gap as on desktop.
			if(_mainWinFbAccountTextText != null)
			{
				_mainWinFbAccountTextText.UseStandardHeight(true);
				_mainWinFbAccountTextText.SetFont("Main");
				_mainWinFbAccountTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbAccountTextText.SetTextScale(1.0f, 1.0f);
				_mainWinFbAccountTextText.SetTextAlign(TextAlign.Right);
			}
			else
			{
				successful = false;
			}

			//facebook account: left 230, top 65, right 475, bottom 95 (w 245, h 30)
			_mainWinFbAccountText = w.GetFirstGroup().AddButton("FbAccount", ButtonType.Text, "Back3", "", 230.0f, 65.0f, 245.0f, 30.0f);
			// Value box 230 to 475 with standard height, in the same row at top 65 as Connect.
			if(_mainWinFbAccountText != null)
			{
				_mainWinFbAccountText.UseStandardHeight(true);
				_mainWinFbAccountText.SetFont("Main");
				_mainWinFbAccountText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbAccountText.SetTextScale(1.0f, 1.0f);
				_mainWinFbAccountText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//connect: left 495, top 65, right 620, bottom 95 (w 125, h 30)
			_mainWinFbConnectButton = w.GetFirstGroup().AddButton("FbConnect", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Connect", 495.0f, 65.0f, 125.0f, 30.0f);
			// Connect spans 495 to 620 and keeps the Common_ButtonConnect token. It lines up with
			// Invite in the row below.
			if(_mainWinFbConnectButton != null)
			{
				_mainWinFbConnectButton.UseStandardHeight(true);
				_mainWinFbConnectButton.SetFont("Main");
				_mainWinFbConnectButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbConnectButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbConnectButton.SetTextAlign(TextAlign.Center);
				_mainWinFbConnectButton.SetTextLanguageToken("Common_ButtonConnect");
			}
			else
			{
				successful = false;
			}

			//friends connected: left 15, top 110, right 225, bottom 140 (w 210, h 30)
			_mainWinFbNumFriendsLabelText = w.GetFirstGroup().AddButton("FbNumFriendsLabel", ButtonType.Text, "MWIN_TEXBUT_NONE", "Friends Connected:", 15.0f, 110.0f, 210.0f, 30.0f);
			// Right-aligned label ending at 225, matching the account label above so both value
			// boxes start at 230.
			if(_mainWinFbNumFriendsLabelText != null)
			{
				_mainWinFbNumFriendsLabelText.UseStandardHeight(true);
				_mainWinFbNumFriendsLabelText.SetFont("Main");
				_mainWinFbNumFriendsLabelText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbNumFriendsLabelText.SetTextScale(1.0f, 1.0f);
				_mainWinFbNumFriendsLabelText.SetTextAlign(TextAlign.Right);
			}
			else
			{
				successful = false;
			}

			//friends connected: left 230, top 110, right 315, bottom 140 (w 85, h 30)
			_mainWinFbNumFriendsText = w.GetFirstGroup().AddButton("FbNumFriends", ButtonType.Text, "Back3", "", 230.0f, 110.0f, 85.0f, 30.0f);
			// Count box 230 to 315, then the "?" button at 325 and Show at 380 on the same row.
			if(_mainWinFbNumFriendsText != null)
			{
				_mainWinFbNumFriendsText.UseStandardHeight(true);
				_mainWinFbNumFriendsText.SetFont("Main");
				_mainWinFbNumFriendsText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbNumFriendsText.SetTextScale(1.0f, 1.0f);
				_mainWinFbNumFriendsText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//show: left 380, top 110, right 465, bottom 140 (w 85, h 30)
			_mainWinFbFriendsShowButton = w.GetFirstGroup().AddButton("FbFriendsShow", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Show", 380.0f, 110.0f, 85.0f, 30.0f);
			// Show spans 380 to 465. No language token is set in this layout.
			if(_mainWinFbFriendsShowButton != null)
			{
				_mainWinFbFriendsShowButton.UseStandardHeight(true);
				_mainWinFbFriendsShowButton.SetFont("Main");
				_mainWinFbFriendsShowButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbFriendsShowButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbFriendsShowButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//invite: left 495, top 110, right 620, bottom 140 (w 125, h 30)
			_mainWinFbInviteButton = w.GetFirstGroup().AddButton("FbInvite", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Invite", 495.0f, 110.0f, 125.0f, 30.0f);
			// Invite shares Connect's column: left 495, width 125, right 620.
			if(_mainWinFbInviteButton != null)
			{
				_mainWinFbInviteButton.UseStandardHeight(true);
				_mainWinFbInviteButton.SetFont("Main");
				_mainWinFbInviteButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbInviteButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbInviteButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//unlock: left 170, top 220, right 470, bottom 250 (w 300, h 30)
			_mainWinUnlockButton = w.GetFirstGroup().AddButton("Unlock", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Unlock Tri-Peaks Solitaire!", 170.0f, 220.0f, 300.0f, 30.0f);
			// Centred: (640 - 300) / 2 = 170, right edge 470. It sits below the panel's bottom of
			// 160.
			if(_mainWinUnlockButton != null)
			{
				_mainWinUnlockButton.UseStandardHeight(true);
				_mainWinUnlockButton.SetFont("Main");
				_mainWinUnlockButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinUnlockButton.SetTextScale(1.0f, 1.0f);
				_mainWinUnlockButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//privacy: left 5, top 405, right 80, bottom 435 (w 75, h 30)
			_mainWinPrivacyButton = w.GetFirstGroup().AddButton("Privacy", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Privacy", 5.0f, 405.0f, 75.0f, 30.0f);
			// Bottom-left corner (5 to 80, bottom 435). The text is squeezed horizontally with a
			// 0.75 by 0.9 scale.
			if(_mainWinPrivacyButton != null)
			{
				_mainWinPrivacyButton.UseStandardHeight(true);
				_mainWinPrivacyButton.SetFont("Main");
				_mainWinPrivacyButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinPrivacyButton.SetTextScale(0.75f, 0.9f);
				_mainWinPrivacyButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//info: left 560, top 405, right 635, bottom 435 (w 75, h 30)
			_mainWinInfoButton = w.GetFirstGroup().AddButton("Info", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 560.0f, 405.0f, 75.0f, 30.0f);
			// Bottom-right corner: 560 + 75 = 635, mirroring Privacy's 5-unit margin. It uses the
			// same 0.75 by 0.9 text scale.
			if(_mainWinInfoButton != null)
			{
				_mainWinInfoButton.UseStandardHeight(true);
				_mainWinInfoButton.SetFont("Main");
				_mainWinInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinInfoButton.SetTextScale(0.75f, 0.9f);
				_mainWinInfoButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//friends pictures: left 325, top 110, right 370, bottom 140 (w 45, h 30)
			_mainWinFbFriendsInfoButton = w.GetFirstGroup().AddButton("FbFriendsInfo", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 325.0f, 110.0f, 45.0f, 30.0f);
			// "?" button spanning 325 to 370, between the count box and Show.
			if(_mainWinFbFriendsInfoButton != null)
			{
				_mainWinFbFriendsInfoButton.UseStandardHeight(true);
				_mainWinFbFriendsInfoButton.SetFont("Main");
				_mainWinFbFriendsInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbFriendsInfoButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbFriendsInfoButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			if(!successful)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Tablet-landscape main window, 640 by 480 at y 40, with literal title and back text. It
		/// switches the collection to TabletLandscape, adds the tablet-landscape buttons and
		/// attaches this controller.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			// Cleared first so a failed AddWindow leaves it null.
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo()
			{
				Type = Window.WindowType.Normal,
				X = 0.0f,
				Y = 40.0f,
				W = 640.0f,
				H = 480.0f,
				Moveable = Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "Main",
				TitleStr = "Friends",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = null,
				HideButtonLangToken = null,
				ExtraButtonLangToken = null
			};

			// Layout is set on the collection before the window is added.
			c.SetScreenLayout(Layout.TabletLandscape);
			_mainWinWindow = c.AddWindow("MainWin", wci);
			if(_mainWinWindow == null)
			{
				Log.Error("Could not add window");
				return null;
			}

			_mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.7f);
			_mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
			_mainWinWindow.SetTitleTextAlign(TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.0f, 0.0f);

			// Button failures are logged only; the window is still returned.
			if(!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
			{
				Log.Error("Could not add buttons to window");
			}

			_mainWinWindow.SetController(this);

			return _mainWinWindow;
		}
		/// <summary>
		/// Tablet-landscape widgets in desktop-style label-value rows, inside a panel that is
		/// narrower than the portrait one. It uses the same reset, attempt-all and return-false
		/// rules as the other buttons builders.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			_mainWinFbBgButton = null;
			_mainWinFbLogoText = null;
			_mainWinFbAccountTextText = null;
			_mainWinFbAccountText = null;
			_mainWinFbConnectButton = null;
			_mainWinFbNumFriendsLabelText = null;
			_mainWinFbNumFriendsText = null;
			_mainWinFbFriendsShowButton = null;
			_mainWinFbInviteButton = null;
			_mainWinUnlockButton = null;
			_mainWinPrivacyButton = null;
			_mainWinInfoButton = null;
			_mainWinFbFriendsInfoButton = null;

			if(w == null)
			{
				Log.Error("No window");
				return false;
			}

			bool successful = true;


			//--

			//background: left 40, top 5, right 600, bottom 160 (w 560, h 155)
			_mainWinFbBgButton = w.GetFirstGroup().AddButton("FbBg", ButtonType.PushButton, "Back2", "", 40.0f, 5.0f, 560.0f, 155.0f);
			// Centred panel: (640 - 560) / 2 = 40, spanning 40 to 600 and 5 to 160.
			if(_mainWinFbBgButton != null)
			{
				_mainWinFbBgButton.SetFont("Main");
				_mainWinFbBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbBgButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbBgButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//logo: left 300, top 10, right 340, bottom 55 (w 40, h 45)
			_mainWinFbLogoText = w.GetFirstGroup().AddButton("FbLogo", ButtonType.Text, "Black", "", 300.0f, 10.0f, 40.0f, 45.0f);
			// Centred logo: (640 - 40) / 2 = 300, right edge 340, the same size as on desktop.
			if(_mainWinFbLogoText != null)
			{
				_mainWinFbLogoText.SetFont("Main");
				_mainWinFbLogoText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbLogoText.SetTextScale(1.0f, 1.0f);
				_mainWinFbLogoText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//facebook account: left 55, top 65, right 235, bottom 95 (w 180, h 30)
			_mainWinFbAccountTextText = w.GetFirstGroup().AddButton("FbAccountText", ButtonType.Text, "MWIN_TEXBUT_NONE", "Facebook Account:", 55.0f, 65.0f, 180.0f, 30.0f);
			// Right-aligned label ending at 235, five units left of the value box at 240.
			if(_mainWinFbAccountTextText != null)
			{
				_mainWinFbAccountTextText.SetFont("Main");
				_mainWinFbAccountTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbAccountTextText.SetTextScale(1.0f, 1.0f);
				_mainWinFbAccountTextText.SetTextAlign(TextAlign.Right);
			}
			else
			{
				successful = false;
			}

			//facebook account: left 240, top 65, right 455, bottom 95 (w 215, h 30)
			_mainWinFbAccountText = w.GetFirstGroup().AddButton("FbAccount", ButtonType.Text, "Back3", "", 240.0f, 65.0f, 215.0f, 30.0f);
			// Value box 240 to 455, followed by Connect starting at 480.
			if(_mainWinFbAccountText != null)
			{
				_mainWinFbAccountText.SetFont("Main");
				_mainWinFbAccountText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbAccountText.SetTextScale(1.0f, 1.0f);
				_mainWinFbAccountText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//connect: left 480, top 65, right 585, bottom 95 (w 105, h 30)
			_mainWinFbConnectButton = w.GetFirstGroup().AddButton("FbConnect", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Connect", 480.0f, 65.0f, 105.0f, 30.0f);
			// Connect spans 480 to 585 and keeps the Common_ButtonConnect token. Invite uses the
			// same column below it.
			if(_mainWinFbConnectButton != null)
			{
				_mainWinFbConnectButton.SetFont("Main");
				_mainWinFbConnectButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbConnectButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbConnectButton.SetTextAlign(TextAlign.Center);
				_mainWinFbConnectButton.SetTextLanguageToken("Common_ButtonConnect");
			}
			else
			{
				successful = false;
			}

			//friends connected: left 50, top 110, right 235, bottom 140 (w 185, h 30)
			_mainWinFbNumFriendsLabelText = w.GetFirstGroup().AddButton("FbNumFriendsLabel", ButtonType.Text, "MWIN_TEXBUT_NONE", "Friends Connected:", 50.0f, 110.0f, 185.0f, 30.0f);
			// Right-aligned label ending at 235, so both value boxes start at 240.
			if(_mainWinFbNumFriendsLabelText != null)
			{
				_mainWinFbNumFriendsLabelText.SetFont("Main");
				_mainWinFbNumFriendsLabelText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbNumFriendsLabelText.SetTextScale(1.0f, 1.0f);
				_mainWinFbNumFriendsLabelText.SetTextAlign(TextAlign.Right);
			}
			else
			{
				successful = false;
			}

			//friends connected: left 240, top 110, right 360, bottom 140 (w 120, h 30)
			_mainWinFbNumFriendsText = w.GetFirstGroup().AddButton("FbNumFriends", ButtonType.Text, "Back3", "", 240.0f, 110.0f, 120.0f, 30.0f);
			// Count box 240 to 360, followed by the "?" button at 370 and Show at 400.
			if(_mainWinFbNumFriendsText != null)
			{
				_mainWinFbNumFriendsText.SetFont("Main");
				_mainWinFbNumFriendsText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbNumFriendsText.SetTextScale(1.0f, 1.0f);
				_mainWinFbNumFriendsText.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//show: left 400, top 110, right 460, bottom 140 (w 60, h 30)
			_mainWinFbFriendsShowButton = w.GetFirstGroup().AddButton("FbFriendsShow", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Show", 400.0f, 110.0f, 60.0f, 30.0f);
			// Show spans 400 to 460, with the standard-width flag set in this layout only.
			if(_mainWinFbFriendsShowButton != null)
			{
				_mainWinFbFriendsShowButton.UseStandardWidth(true);
				_mainWinFbFriendsShowButton.SetFont("Main");
				_mainWinFbFriendsShowButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbFriendsShowButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbFriendsShowButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//invite: left 480, top 110, right 585, bottom 140 (w 105, h 30)
			_mainWinFbInviteButton = w.GetFirstGroup().AddButton("FbInvite", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Invite", 480.0f, 110.0f, 105.0f, 30.0f);
			// Invite matches Connect's column: 480 + 105 = 585.
			if(_mainWinFbInviteButton != null)
			{
				_mainWinFbInviteButton.SetFont("Main");
				_mainWinFbInviteButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbInviteButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbInviteButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//unlock: left 186.25, top 210, right 453.75, bottom 240 (w 267.5, h 30)
			_mainWinUnlockButton = w.GetFirstGroup().AddButton("Unlock", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Unlock Tri-Peaks Solitaire!", 186.25f, 210.0f, 267.5f, 30.0f);
			// Centred: (640 - 267.5) / 2 = 186.25, right edge 186.25 + 267.5 = 453.75.
			if(_mainWinUnlockButton != null)
			{
				_mainWinUnlockButton.UseStandardHeight(true);
				_mainWinUnlockButton.SetFont("Main");
				_mainWinUnlockButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinUnlockButton.SetTextScale(1.0f, 1.0f);
				_mainWinUnlockButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			//privacy: left 5, top 400, right 75, bottom 430 (w 70, h 30)
			_mainWinPrivacyButton = w.GetFirstGroup().AddButton("Privacy", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Privacy", 5.0f, 400.0f, 70.0f, 30.0f);
			// Bottom-left corner (5 to 75), 400 to 430 high, with a 0.9 text scale.
			if(_mainWinPrivacyButton != null)
			{
				_mainWinPrivacyButton.UseStandardHeight(true);
				_mainWinPrivacyButton.SetFont("Main");
				_mainWinPrivacyButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinPrivacyButton.SetTextScale(0.9f, 0.9f);
				_mainWinPrivacyButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//info: left 565, top 400, right 635, bottom 430 (w 70, h 30)
			_mainWinInfoButton = w.GetFirstGroup().AddButton("Info", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 565.0f, 400.0f, 70.0f, 30.0f);
			// Bottom-right corner: 565 + 70 = 635, mirroring Privacy's 5-unit margin.
			if(_mainWinInfoButton != null)
			{
				_mainWinInfoButton.UseStandardHeight(true);
				_mainWinInfoButton.SetFont("Main");
				_mainWinInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinInfoButton.SetTextScale(1.0f, 1.0f);
				_mainWinInfoButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//friends pictures: left 370, top 110, right 395, bottom 140 (w 25, h 30)
			_mainWinFbFriendsInfoButton = w.GetFirstGroup().AddButton("FbFriendsInfo", ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 370.0f, 110.0f, 25.0f, 30.0f);
			// Narrow "?" button spanning 370 to 395, between the count box and Show.
			if(_mainWinFbFriendsInfoButton != null)
			{
				_mainWinFbFriendsInfoButton.SetFont("Main");
				_mainWinFbFriendsInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
				_mainWinFbFriendsInfoButton.SetTextScale(1.0f, 1.0f);
				_mainWinFbFriendsInfoButton.SetTextAlign(TextAlign.Center);
			}
			else
			{
				successful = false;
			}

			//---

			if(!successful)
			{
				Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		//--------------------------------------------------------------------------------------------------------------------------------

		public override void RemoveVars()
		{
			// Drops the collection, window and all thirteen button references so the controller
			// holds none of them. _program and the base class's _mwin are left as they are. The
			// constructors call this before binding to any screens.
			_collection = null;
			_mainWinWindow = null;
			_mainWinFbBgButton = null;
			_mainWinFbLogoText = null;
			_mainWinFbAccountTextText = null;
			_mainWinFbAccountText = null;
			_mainWinFbConnectButton = null;
			_mainWinFbNumFriendsLabelText = null;
			_mainWinFbNumFriendsText = null;
			_mainWinFbFriendsShowButton = null;
			_mainWinFbInviteButton = null;
			_mainWinUnlockButton = null;
			_mainWinPrivacyButton = null;
			_mainWinInfoButton = null;
			_mainWinFbFriendsInfoButton = null;
		}
	}
}
