/*
 * Builds a status bar as a collection named "Statbar" holding one fixed window, "MainWin", with
 * four buttons: game time, clock, battery and score. CreateCollection calls
 * AddCollectionToDesktop, which picks one of four per-layout window builders from the MWin's
 * screen layout. Each builder adds the window and then calls its matching buttons method. All four
 * builders and all four buttons methods write to the same public fields, so those fields only
 * refer to the most recently built window and buttons. The frame callbacks do nothing, and
 * ButtonsCallback returns false for every button.
 */
using Microsoft.Xna.Framework;
using Engine;
using Engine.GUI;
using System;

namespace Solitaire.GUI
{
	/// <summary>
	/// Controller for the status bar collection. It keeps references to the collection, its window
	/// and the four buttons so they can be reached after creation.
	/// </summary>
	public class StatbarCollectionController : CollectionController
	{
		/// <summary>
		/// Copied from the bound MWin's _program, and null until an MWin is known.
		/// </summary>
		public Engine.Program      _program;

		/// <summary>
		/// Set only by AddCollectionToDesktop, and only when the "Statbar" collection was created;
		/// null otherwise.
		/// </summary>
		public Collection _collection;

		/// <summary>
		/// Set by whichever layout builder ran last; null if that builder could not add its window.
		/// </summary>
		public Window     _mainWinWindow = null;

		/// <summary>
		/// The four button fields are reset to null at the start of every buttons method, so any
		/// button that failed to be created stays null.
		/// </summary>
		public Button     _mainWinGameTimeButton = null;
		public Button     _mainWinClockText = null;
		public Button     _mainWinBatteryText = null;
		public Button     _mainWinGameScoreButton = null;

	    /// <summary>
	    /// Clears every field before binding screens, so a reused controller keeps nothing from
	    /// earlier. When screens is null, _program still comes from _mwin if the base constructor
	    /// set it.
	    /// </summary>
	    public StatbarCollectionController(MWin mwin, Screens screens) : base(mwin, screens) 
		{
			// Assigned null here so _program is defined even when neither screens nor _mwin gives
			// a value.
			_program = null;

			
			RemoveVars();
			if (screens!=null) SetScreensVar(screens);
		    
		    if (_mwin!=null) _program = _mwin._program;
		}

	    /// <summary>
	    /// Same steps as the other constructor, minus the explicit MWin, so _mwin can only come
	    /// from the base constructor or from screens.
	    /// </summary>
	    public StatbarCollectionController(Screens screens) : base(screens) 
		{
			_program = null;

			RemoveVars();
			if (screens!=null) SetScreensVar(screens);
		    
		    if (_mwin!=null) _program = _mwin._program;
		}
	
		/// <summary>
		/// Binds the base class to screens and takes both _mwin and _program from that screens'
		/// MWin. Each call replaces whatever MWin and program were bound before.
		/// </summary>
		public void SetScreensVar(Screens screens)
		{
			// Both screens and its MWin are needed, because the next lines dereference each of
			// them.
			if (screens==null || screens.GetMWin()==null) Log.Assert(false,"");

		    SetScreens(screens);
			_mwin = screens.GetMWin();

			_program = _mwin._program;


		}

		/// <summary>
		/// Binds this controller to screens first, so _mwin and _program are set, then registers it
		/// under screenId. Returns whatever AddScreen returns.
		/// </summary>
		public bool AddToScreens(Screens screens, FourCharId screenId)
		{
			// Assert
			if (screens==null) Log.Assert(false,"");

			SetScreensVar(screens);

			return screens.AddScreen(screenId, this);
		}
		
	    /// <summary>
	    /// StartingCB, TickCB and RenderCB are empty overrides, so starting, ticking and rendering
	    /// add nothing beyond what the collection itself does.
	    /// </summary>
	    public override void StartingCB(object extraData)
		{
		}

		public override void TickCB()
		{
		}

		public override void RenderCB(RenderStage renderStage)
        {

		}

		/// <summary>
		/// Returns false for every button and every call info, taking no action.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{


			return false;
		}


		/// <summary>
		/// Uses mwinp's own desktop. Returns false only when the collection could not be made; a
		/// failure to add the window or buttons still gives true.
		/// </summary>
		public override bool CreateCollection(MWin mwinp)
		{
			// Assert
			if (mwinp==null) { Log.Error("No mwinp"); return false; }

		    Collection c = AddCollectionToDesktop(mwinp, mwinp.GetDesktop());
		    if (c==null) return false;

		    return true;




		}

		/// <summary>
		/// Adds the "Statbar" collection to desktop, or to mwinp's default desktop when desktop is
		/// null, and fills it for mwinp's layout. Returns the collection, or null on failure.
		/// </summary>
		public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
		{
			// Cleared first so that any early return leaves _collection null rather than pointing
			// at an older collection.
			_collection = null;

		    // Assert
		    if (mwinp==null) { Log.Error("No mwinp"); return null; }

		    Desktop    d = null;
		    Collection c = null;

		    if (desktop!=null) d = desktop;
		    else
		    {
		        d = mwinp.GetDesktop();
		        if (d==null) { Log.Error("Could not get default desktop"); return null; }
		    }

		    // An AddCollection result of null is logged in the else branch below and makes this
		    // method return null.
		    c = d.AddCollection("Statbar");
		    if (c!=null)
		    {
				bool success = false;

				// Collection
				c.CollectionSetAutoResizeFlag(false);
		        c.SetScreenLayout(mwinp.GetScreenLayout());

				// Four separate checks, each matching one layout value, so at most one builder
				// runs and it sets success.
				if (mwinp.GetScreenLayout()==Engine.Program.Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);
					success = true;
				}

				if (mwinp.GetScreenLayout()==Engine.Program.Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					success = true;
				}

				if (mwinp.GetScreenLayout()==Engine.Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(c);
					success = true;
				}

				if (mwinp.GetScreenLayout()==Engine.Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(c);
					success = true;
				}

				if (success==false)
				{
					if (mwinp.GetScreenLayout()==Engine.Program.Layout.TabletPortrait)
					{
						AddMainWinWindowToCollectionIPhonePortrait(c);
						success = true;
					}

					if (mwinp.GetScreenLayout()==Engine.Program.Layout.TabletLandscape)
					{
						AddMainWinWindowToCollectionIPhoneLandscape(c);
						success = true;
					}
				}

				// Any layout other than the four handled above arrives here with success still
				// false and gets the phone portrait bar.
				if (success==false)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);
					success = true;
				}
 			}
			else { Log.Error("Could not create collection 'Statbar'"); return null; }


			// The builder's returned window is not checked, so the collection is stored and
			// returned even if its window or buttons could not be added.
			_collection = c;

			return c;
		}

		/// <summary>
		/// Phone portrait bar: a 640 by 22.8 window at y 457.2, whose bottom edge is at 457.2 +
		/// 22.8 = 480.0. Returns the window, or null if AddWindow failed; in that case
		/// _mainWinWindow stays null and no buttons are made.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			_mainWinWindow = null;

			// Fixed strip with no title bar, hide button or extra button, drawn with the "Back2"
			// background texbut.
			Window.CreateInfo wci = new Window.CreateInfo();

			wci.Type  = Window.WindowType.Normal;
			wci.X     =   0f;
			wci.Y     = 457.20f;
			wci.W     = 640f;
			wci.H     =  22.8f;
			wci.Moveable       = Window.MoveableType.NotMoveable;
			wci.HasHideButton  = false;
			wci.HasExtraButton = false;
			wci.HasTitleBar    = false;
			wci.TitleTexbutId  = "MWIN_TEXBUT_NONE";


			wci.BackTexbutId   = "Back2";
			wci.TitleFontId    = "MWIN_FONT_DEFAULT";


			Window childWindow;

			// Overrides the layout set by AddCollectionToDesktop, so the window is added under
			// phone portrait even when this builder is the fallback for another layout.
			c.SetScreenLayout(Engine.Program.Layout.PhonePortrait);



			// The create info is passed as a readonly reference.
			childWindow = c.AddWindow("MainWin",in wci);
			if (childWindow==null) { Log.Error("Could not add window"); return null; }


			childWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
			childWindow.SetTitleTextScale(1f, 1f);
			childWindow.SetTitleTextAlign(Font.TextAlign.Left);
			childWindow.SetExtraSize(0f, 0f);

			// A button failure is only logged; the window is still given this controller and
			// stored.
			if (AddMainWinWindowButtonsToWindowIPhonePortrait(childWindow)==false) { Log.Error("Could not add buttons to window"); }


			childWindow.SetController(this);


			_mainWinWindow = childWindow;


			return _mainWinWindow;
		}

		/// <summary>
		/// Clears the four button fields, then creates each button on the window's first group. A
		/// failure does not stop later buttons, and the method returns false if any failed. X spans
		/// are 2.2–157.2, 160–290, 350–480 and 483–638, with left, center, center and right
		/// alignment. Each button starts with placeholder text, and its text is drawn at 0.7 alpha.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
		{
			_mainWinGameTimeButton = null;
			_mainWinClockText = null;
			_mainWinBatteryText = null;
			_mainWinGameScoreButton = null;

		    if (w==null) { Log.Error("No window"); return false; }

			bool success = true;

			// Game time and score are push buttons, while clock and battery use the Text button
			// type.
			_mainWinGameTimeButton = w.GetFirstGroup().AddButton("GameTime", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", 
                           		"0:00:00", 
								 2.2f,  1f, 155f, 19.09f);
			if (_mainWinGameTimeButton!=null)
			{
				_mainWinGameTimeButton.SetFont("Main");
				_mainWinGameTimeButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinGameTimeButton.SetTextScale(0.9f, 0.95f);
				_mainWinGameTimeButton.SetTextAlign(Font.TextAlign.Left);
			}else success = false;

			_mainWinClockText = w.GetFirstGroup().AddButton("Clock", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", 
                           		"0:00", 
								 160f,  1f, 130f, 19.09f);
			if (_mainWinClockText!=null)
			{
				_mainWinClockText.SetFont("Main");
				_mainWinClockText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinClockText.SetTextScale(0.9f, 0.95f);
				_mainWinClockText.SetTextAlign(Font.TextAlign.Center);
			}else success = false;

			_mainWinBatteryText = w.GetFirstGroup().AddButton("Battery", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", 
                           		"100%", 
								350f,  2f, 130f, 18.09f);
			if (_mainWinBatteryText!=null)
			{
				_mainWinBatteryText.SetFont("Main");
				_mainWinBatteryText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinBatteryText.SetTextScale(0.9f, 0.95f);
				_mainWinBatteryText.SetTextAlign(Font.TextAlign.Center);
			}else success = false;

			_mainWinGameScoreButton = w.GetFirstGroup().AddButton("GameScore", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", 
                           		"0", 
								483f,  1f, 155f, 19.09f);
			if (_mainWinGameScoreButton!=null)
			{
				_mainWinGameScoreButton.SetFont("Main");
				_mainWinGameScoreButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinGameScoreButton.SetTextScale(0.9f, 0.95f);
				_mainWinGameScoreButton.SetTextAlign(Font.TextAlign.Right);
			}else success = false;

	
			if (success==false) { Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Phone landscape bar: a taller 640 by 29.8 window at y 450.2, so its bottom edge is still
		/// at 480.0. Its steps match the phone portrait builder.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo();

			wci.Type  = Window.WindowType.Normal;
			wci.X     =   0f;
			wci.Y     = 450.20f;
			wci.W     = 640f;
			wci.H     =  29.8f;
			wci.Moveable       = Window.MoveableType.NotMoveable;
			wci.HasHideButton  = false;
			wci.HasExtraButton = false;
			wci.HasTitleBar    = false;
			wci.TitleTexbutId  = "MWIN_TEXBUT_NONE";


			wci.BackTexbutId   = "Back2";
			wci.TitleFontId    = "MWIN_FONT_DEFAULT";


			Window childWindow;

			// Sets the collection layout to phone landscape before the window is added.
			c.SetScreenLayout(Engine.Program.Layout.PhoneLandscape);



			childWindow = c.AddWindow("MainWin",in wci);
			if (childWindow==null) { Log.Error("Could not add window"); return null; }


			childWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
			childWindow.SetTitleTextScale(1f, 1f);
			childWindow.SetTitleTextAlign(Font.TextAlign.Left);
			childWindow.SetExtraSize(0f, 0f);

			if (AddMainWinWindowButtonsToWindowIPhoneLandscape(childWindow)==false) { Log.Error("Could not add buttons to window"); }


			childWindow.SetController(this);


			_mainWinWindow = childWindow;


			return _mainWinWindow;
		}

		/// <summary>
		/// Same pattern as the portrait buttons, with four 140-wide buttons at y 1.71. X spans are
		/// 2.2–142.2, 150–290, 350–490 and 498–638; the battery is one unit taller, at 24.4.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
		{
			_mainWinGameTimeButton = null;
			_mainWinClockText = null;
			_mainWinBatteryText = null;
			_mainWinGameScoreButton = null;

		    if (w==null) { Log.Error("No window"); return false; }

			bool success = true;

			_mainWinGameTimeButton = w.GetFirstGroup().AddButton("GameTime", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", 
                           		"0:00:00", 
								 2.2f,  1.71f, 140f, 23.4f);
			if (_mainWinGameTimeButton!=null)
			{
				_mainWinGameTimeButton.SetFont("Main");
				_mainWinGameTimeButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinGameTimeButton.SetTextScale(0.9f, 0.95f);
				_mainWinGameTimeButton.SetTextAlign(Font.TextAlign.Left);
			}else success = false;

			_mainWinClockText = w.GetFirstGroup().AddButton("Clock", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", 
                           		"0:00", 
								 150f,  1.71f, 140f, 23.4f);
			if (_mainWinClockText!=null)
			{
				_mainWinClockText.SetFont("Main");
				_mainWinClockText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinClockText.SetTextScale(0.9f, 0.95f);
				_mainWinClockText.SetTextAlign(Font.TextAlign.Center);
			}else success = false;

			_mainWinBatteryText = w.GetFirstGroup().AddButton("Battery", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", 
                           		"100%", 
								350f,  1.71f, 140f, 24.4f);
			if (_mainWinBatteryText!=null)
			{
				_mainWinBatteryText.SetFont("Main");
				_mainWinBatteryText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinBatteryText.SetTextScale(0.9f, 0.95f);
				_mainWinBatteryText.SetTextAlign(Font.TextAlign.Center);
			}else success = false;

			_mainWinGameScoreButton = w.GetFirstGroup().AddButton("GameScore", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", 
                           		"0", 
								498f,  1.71f, 140f, 23.4f);
			if (_mainWinGameScoreButton!=null)
			{
				_mainWinGameScoreButton.SetFont("Main");
				_mainWinGameScoreButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinGameScoreButton.SetTextScale(0.9f, 0.95f);
				_mainWinGameScoreButton.SetTextAlign(Font.TextAlign.Right);
			}else success = false;

	
			if (success==false) { Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Tablet portrait bar: starts at x -4 with width 648, so it runs 4 units past both 0 and
		/// 640. It is only 13.13 high, at y 468, so its bottom edge is at 481.13.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo();

			wci.Type  = Window.WindowType.Normal;
			wci.X     =   -4.00f;
			wci.Y     = 468.00f;
			wci.W     = 648.00f;
			wci.H     =  13.13f;
			wci.Moveable       = Window.MoveableType.NotMoveable;
			wci.HasHideButton  = false;
			wci.HasExtraButton = false;
			wci.HasTitleBar    = false;
			wci.TitleTexbutId  = "MWIN_TEXBUT_NONE";


			wci.BackTexbutId   = "Back2";
			wci.TitleFontId    = "MWIN_FONT_DEFAULT";


			Window childWindow;

			c.SetScreenLayout(Engine.Program.Layout.TabletPortrait);



			childWindow = c.AddWindow("MainWin",in wci);
			if (childWindow==null) { Log.Error("Could not add window"); return null; }


			childWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
			childWindow.SetTitleTextScale(1f, 1f);
			childWindow.SetTitleTextAlign(Font.TextAlign.Left);
			childWindow.SetExtraSize(0f, 0f);

			if (AddMainWinWindowButtonsToWindowIPadPortrait(childWindow)==false) { Log.Error("Could not add buttons to window"); }


			childWindow.SetController(this);


			_mainWinWindow = childWindow;


			return _mainWinWindow;
		}

		/// <summary>
		/// Four 139.5-wide buttons with x spans 2.2–141.7, 151.75–291.25, 356.75–496.25 and
		/// 498.5–638. The battery sits at y 1 with height 8.09; the others sit at y 0 with height
		/// 10.09.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
		{
			_mainWinGameTimeButton = null;
			_mainWinClockText = null;
			_mainWinBatteryText = null;
			_mainWinGameScoreButton = null;

		    if (w==null) { Log.Error("No window"); return false; }

			bool success = true;

			_mainWinGameTimeButton = w.GetFirstGroup().AddButton("GameTime", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", 
                           		"0:00:00", 
								 2.2f,  0f, 139.5f, 10.09f);
			if (_mainWinGameTimeButton!=null)
			{
				_mainWinGameTimeButton.SetFont("Main");
				_mainWinGameTimeButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinGameTimeButton.SetTextScale(0.9f, 0.95f);
				_mainWinGameTimeButton.SetTextAlign(Font.TextAlign.Left);
			}else success = false;

			_mainWinClockText = w.GetFirstGroup().AddButton("Clock", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", 
                           		"0:00", 
								 151.75f,  0f, 139.5f, 10.09f);
			if (_mainWinClockText!=null)
			{
				_mainWinClockText.SetFont("Main");
				_mainWinClockText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinClockText.SetTextScale(0.9f, 0.95f);
				_mainWinClockText.SetTextAlign(Font.TextAlign.Center);
			}else success = false;

			_mainWinBatteryText = w.GetFirstGroup().AddButton("Battery", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", 
                           		"100%", 
								356.75f,  1f, 139.5f, 08.09f);
			if (_mainWinBatteryText!=null)
			{
				_mainWinBatteryText.SetFont("Main");
				_mainWinBatteryText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinBatteryText.SetTextScale(0.9f, 0.95f);
				_mainWinBatteryText.SetTextAlign(Font.TextAlign.Center);
			}else success = false;

			_mainWinGameScoreButton = w.GetFirstGroup().AddButton("GameScore", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", 
                           		"0", 
								498.50f,  0f, 139.5f, 10.09f);
			if (_mainWinGameScoreButton!=null)
			{
				_mainWinGameScoreButton.SetFont("Main");
				_mainWinGameScoreButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinGameScoreButton.SetTextScale(0.9f, 0.95f);
				_mainWinGameScoreButton.SetTextAlign(Font.TextAlign.Right);
			}else success = false;

	
			if (success==false) { Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}

		/// <summary>
		/// Tablet landscape bar: a 640 by 17.8 window at y 462.2, whose bottom edge is at 480.0.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			_mainWinWindow = null;

			Window.CreateInfo wci = new Window.CreateInfo();

			wci.Type  = Window.WindowType.Normal;
			wci.X     =   0f;
			wci.Y     = 462.20f;
			wci.W     = 640f;
			wci.H     =  17.8f;
			wci.Moveable       = Window.MoveableType.NotMoveable;
			wci.HasHideButton  = false;
			wci.HasExtraButton = false;
			wci.HasTitleBar    = false;
			wci.TitleTexbutId  = "MWIN_TEXBUT_NONE";


			wci.BackTexbutId   = "Back2";
			wci.TitleFontId    = "MWIN_FONT_DEFAULT";


			Window childWindow;

			c.SetScreenLayout(Engine.Program.Layout.TabletLandscape);



			childWindow = c.AddWindow("MainWin",in wci);
			if (childWindow==null) { Log.Error("Could not add window"); return null; }


			childWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
			childWindow.SetTitleTextScale(1f, 1f);
			childWindow.SetTitleTextAlign(Font.TextAlign.Left);
			childWindow.SetExtraSize(0f, 0f);

			if (AddMainWinWindowButtonsToWindowIPadLandscape(childWindow)==false) { Log.Error("Could not add buttons to window"); }


			childWindow.SetController(this);


			_mainWinWindow = childWindow;


			return _mainWinWindow;
		}

		/// <summary>
		/// Four 99.3-wide buttons with x spans 2.2–101.5, 165.35–264.65, 375.35–474.65 and
		/// 538.7–638.0. Game time, clock and score use text scale 0.75 by 0.90, while the battery
		/// keeps 0.9 by 0.95 and is 15.8 high instead of 14.8.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
		{
			_mainWinGameTimeButton = null;
			_mainWinClockText = null;
			_mainWinBatteryText = null;
			_mainWinGameScoreButton = null;

		    if (w==null) { Log.Error("No window"); return false; }

			bool success = true;

			_mainWinGameTimeButton = w.GetFirstGroup().AddButton("GameTime", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", 
                           		"0:00:00", 
								 2.2f,  0f, 99.3f, 14.80f);
			if (_mainWinGameTimeButton!=null)
			{
				_mainWinGameTimeButton.SetFont("Main");
				_mainWinGameTimeButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinGameTimeButton.SetTextScale(0.75f, 0.90f);
				_mainWinGameTimeButton.SetTextAlign(Font.TextAlign.Left);
			}else success = false;

			_mainWinClockText = w.GetFirstGroup().AddButton("Clock", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", 
                           		"0:00", 
								 165.35f,  0f, 99.30f, 14.80f);
			if (_mainWinClockText!=null)
			{
				_mainWinClockText.SetFont("Main");
				_mainWinClockText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinClockText.SetTextScale(0.75f, 0.90f);
				_mainWinClockText.SetTextAlign(Font.TextAlign.Center);
			}else success = false;

			_mainWinBatteryText = w.GetFirstGroup().AddButton("Battery", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", 
                           		"100%", 
								375.35f,  0f, 99.30f, 15.8f);
			if (_mainWinBatteryText!=null)
			{
				_mainWinBatteryText.SetFont("Main");
				_mainWinBatteryText.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinBatteryText.SetTextScale(0.9f, 0.95f);
				_mainWinBatteryText.SetTextAlign(Font.TextAlign.Center);
			}else success = false;

			_mainWinGameScoreButton = w.GetFirstGroup().AddButton("GameScore", Button.ButtonType.PushButton, "MWIN_TEXBUT_NONE", 
                           		"0", 
								538.7f,  0f, 99.3f, 14.8f);
			if (_mainWinGameScoreButton!=null)
			{
				_mainWinGameScoreButton.SetFont("Main");
				_mainWinGameScoreButton.SetTextColour(1f, 1f, 1f, 0.7f);
				_mainWinGameScoreButton.SetTextScale(0.75f, 0.90f);
				_mainWinGameScoreButton.SetTextAlign(Font.TextAlign.Right);
			}else success = false;

	
			if (success==false) { Log.Error("Could not add button(s) to window"); return false; }

			return true;
		}


		/// <summary>
		/// Sets this class's references to null; it does not call into the collection, window or
		/// buttons. The constructors call it before binding screens.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;

			_mainWinWindow = null;

			_mainWinGameTimeButton = null;
			_mainWinClockText = null;
			_mainWinBatteryText = null;
			_mainWinGameScoreButton = null;
		}
	}
}
