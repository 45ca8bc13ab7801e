/*
 * Builds the Display options screen for the Solitaire GUI. Once bound to a Screens object, the
 * controller creates a collection named "Display" on a desktop and fills it with one window of
 * labels, choice buttons, sliders and push buttons laid out for the screen layout.
 * AddCollectionToDesktop reads the MWin's layout and hands off to one of five window builders:
 * normal, phone portrait, phone landscape, tablet portrait or tablet landscape. Each builder
 * creates the window, sets the collection's layout and calls its matching button builder, which
 * stores every control it creates in a public field. Those fields are the state this class shares
 * with other code; each builder nulls the fields it is about to fill, and RemoveVars nulls them
 * all. The activation, tick, render and button callbacks have empty bodies, so this class only
 * constructs and tracks widgets.
 */
using System;
using System.Collections.Generic;

using Engine;
using Engine.GUI;

namespace Solitaire.GUI
{
 /// <summary>
 /// Controller for the Display options collection. It overrides the CollectionController callbacks
 /// with empty bodies and overrides RemoveVars to reset every widget field below. Any widget field
 /// can be null at any time. A field is set only by the builder for a layout that uses it, and a
 /// failed AddButton or AddHorzScrollbar also leaves null behind. Code that reads these fields
 /// after a build must therefore check each one rather than assume the whole set exists.
 /// </summary>
 public class DisplayCollectionController : CollectionController
  {
   /// <summary>
   /// Filled from _mwin._program by both constructors and by SetScreensVar. It stays null when
   /// neither a Screens nor an MWin is available. RemoveVars never resets it, so it keeps its value
   /// across rebuilds of the collection.
   /// </summary>
   public Program _program;
   /// <summary>
   /// AddCollectionToDesktop clears this on entry and assigns it only on the success path, so after
   /// any failed attempt it is null. RemoveVars also clears it.
   /// </summary>
   public Collection _collection; //* Pointer to the collection in the desktop that this is done in, only use temporarily

#region Main Win

// Window for the main options.
public Window _mainWinWindow;

// Buttons (at the bottom):

public Button _mainWinBgButton; // A blank background button.

/// <summary>
/// Every layout creates this label and its choice, and all five give the label the language token
/// "Display_AlignText". The label is right aligned in four layouts. The phone portrait builder
/// instead left-aligns it above a full-width choice.
/// </summary>
public Button _mainWinAlignTextText; // Text prompt for setting the alignments.
public Button _mainWinAlignChoice; // Choice for setting the alignments.

/// <summary>
/// Created by every layout with the token "Display_SpacingText". In each layout this row is placed
/// directly below the alignment row, using the same x position and widths.
/// </summary>
public Button _mainWinSpacingTextText; // Text prompt for setting the spacings.
public Button _mainWinSpacingChoice; // Choice for setting the spacings.

/// <summary>
/// In every layout the deck-number label is wider than the other labels and its choice is narrower,
/// so the pair still ends at the right edge used by the rows above. In the normal layout, for
/// example, the choice spans 395+125=520, which matches the alignment choice at 270+250=520.
/// </summary>
public Button _mainWinDeckNumTextText; // Text prompt for showing the deck num.
public Button _mainWinDeckNumChoice; // Choice for showing the deck num.

/// <summary>
/// Only the normal builder creates this label, with the text "Hide Menu Button" and token
/// "Display_HideMenuText". Its choice goes into _mainWinHideMenuChoice, the same field the other
/// layouts use for their "Hide Menu Bar" choice.
/// </summary>
public Button _mainWinHideMenuButtonTextText; // Text prompt for the hide menu button choice.
/// <summary>
/// Shared field. The normal layout pairs it with _mainWinHideMenuButtonTextText, and the phone and
/// tablet layouts pair it with _mainWinHideMenuBarTextText. Every builder nulls it before building,
/// and every builder creates a button named "HideMenu" into it.
/// </summary>
public Button _mainWinHideMenuChoice; // Choice for the hide menu button choice.

/// <summary>
/// Created by every layout. The normal layout's label reads "Show Game Time" with token
/// "Display_ShowTimeText". The other four use "Game Time" with token "Display_GameTime".
/// </summary>
public Button _mainWinShowTimeTextText; // Text prompt for the show time.
public Button _mainWinShowTimeChoice; // Choice for the show time.

/// <summary>
/// Created by every layout. The normal label reads "Game Time Format" with token
/// "Display_TimeFormatText". The other layouts shorten it to "Format" with token "Display_Format".
/// </summary>
public Button _mainWinTimeFormatTextText; // Text prompt for the time format.
public Button _mainWinTimeFormatChoice; // Choice for the time format.

/// <summary>
/// Created by every layout. The normal label "Show Game Score" uses token "Display_ShowScoresText".
/// The other layouts use "Game Score" with "Display_GameScore".
/// </summary>
public Button _mainWinShowScoresTextText; // Text prompt for whether to show scores.
public Button _mainWinShowScoresChoice; // Choice for whether to show scores.

/// <summary>
/// Created by every layout. The phone layouts give the label token "Display_Clock", both tablet
/// layouts use "GN_Clock", and the normal layout uses "Display_ShowClockText".
/// </summary>
public Button _mainWinShowClockTextText; // Text prompt for whether to show clock.
public Button _mainWinShowClockChoice; // Choice for whether to show clock.

/// <summary>
/// Normal layout only. The label text is "Transparency" with token "Display_ScoresTimeBlendText".
/// Its slider, named "ScoresTimeBlend", sits in the same row at y=270.
/// </summary>
public Button _mainWinScoresTimeBlendTextText; // Text prompt for the blend slider.
public HorzScrollbar _mainWinScoresTimeBlendHScrollbar; // HSlider for the scores/time blend.

/// <summary>
/// Normal layout only. The matching control is a List button held in _mainWinShowBatteryList. The
/// phone and tablet layouts use a Choice under the same button name "ShowBattery", stored in
/// _mainWinShowBatteryChoice instead.
/// </summary>
public Button _mainWinShowBatteryTextText; // Text prompt for the battery.
/// <summary>
/// Set only by the normal builder: a ButtonType.List named "ShowBattery" whose initial text is "Row
/// 1". No other builder clears it.
/// </summary>
public Button _mainWinShowBatteryList; // List for the battery.

/// <summary>
/// Normal layout only, together with its choice named "BatteryPos", in the row at y=320.
/// </summary>
public Button _mainWinBatteryPosTextText; // Text prompt for the battery position.
public Button _mainWinBatteryPosChoice; // Choice for the battery position.

/// <summary>
/// Normal layout only. The slider beside it, named "FlashBattery", is created with the initial text
/// " N %", unlike the other sliders in this layout, which start with a single space.
/// </summary>
public Button _mainWinFlashBatteryTextText; // Text prompt for the battery flash position.
public HorzScrollbar _mainWinFlashBatteryHScrollbar; // HSlider for the battery flash position.

/// <summary>
/// Normal layout only, paired with the slider named "BatteryTrans" in the row at y=360, the lowest
/// row of that layout.
/// </summary>
public Button _mainWinBatteryTransTextText; // Text prompt for the battery transparency.
public HorzScrollbar _mainWinBatteryTransHScrollbar; // HSlider for the battery transparency.


/// <summary>
/// Phone layouts only. The tablet layouts have no separate brightness label; they pass the text
/// "Overall Brightness" to the slider itself.
/// </summary>
public Button _mainWinBrightTextText; // Text prompt for brightness.
/// <summary>
/// Created by the phone and tablet builders under the name "Brightness". The phone versions start
/// with empty text. The tablet versions carry "Overall Brightness" and the token
/// "Display_OverallBrightness".
/// </summary>
public HorzScrollbar _mainWinBrightnessHScrollbar; // HSlider for brightness.
/// <summary>
/// The "?" push button named "BrightnessInfo" next to the brightness slider. Only the phone and
/// tablet builders create it. ButtonsCallback in this class does not handle it.
/// </summary>
public Button _mainWinBrightnessInfoButton; // Brightness info button.

/// <summary>
/// Created by the phone and tablet layouts, with token "Display_HideSystemBar", always as the first
/// row below the brightness controls.
/// </summary>
public Button _mainWinHideSystemBarTextText; // Text prompt for hiding the system bar.
public Button _mainWinHideSystemBarChoice; // Choice for whether to hide the system bar.

/// <summary>
/// Label for the "Hide Menu Bar" row in the phone and tablet layouts. There is no separate choice
/// field for it; its choice is stored in _mainWinHideMenuChoice.
/// </summary>
public Button _mainWinHideMenuBarTextText; // Text prompt for hiding the menu bar.

/// <summary>
/// Created by the phone and tablet layouts, with token "Display_HideStatsbar" on the label.
/// </summary>
public Button _mainWinHideStatsbarTextText; // Text prompt for hiding the status bar.
public Button _mainWinHideStatsbarChoice; // Choice for whether to hide the status bar.

/// <summary>
/// Phone and tablet layouts store their battery Choice here. The normal layout uses the List in
/// _mainWinShowBatteryList instead.
/// </summary>
public Button _mainWinShowBatteryChoice; // Choice for whether to show the battery status.

/// <summary>
/// Created by the phone and tablet layouts. Each builder creates it after the card rows, but places
/// it at a y between the status-bar row and the rows that follow it.
/// </summary>
public Button _mainWinHideTypeTextText; // Text prompt for the hide type.
public Button _mainWinHideTypeChoice; // Choice for the hide type.

	
/// <summary>
/// Phone layouts only. The tablet builders neither create nor clear this pair.
/// </summary>
public Button _mainWinMenuSizeTextText; // Text prompt for the menu size.
public Button _mainWinMenuSizeChoice; // Choice for the menu size.

/// <summary>
/// Created by the phone and tablet layouts, with token "Display_MenuPos" on the label "Menu Bar
/// Pos.".
/// </summary>
public Button _mainWinMenuPosTextText; // Text prompt for the menu position.
public Button _mainWinMenuPosChoice; // Choice for the menu position.

/// <summary>
/// Tablet layouts only: a slider named "CardsBrightness" carrying the text "Cards Brightness" and
/// the token "Display_CardsBrightness".
/// </summary>
public HorzScrollbar _mainWinCardsBrightnessHScrollbar;
/// <summary>
/// Tablet layouts only: a slider named "BgBrightness" carrying the text "Background Brightness" and
/// the token "Display_BgBrightness". It sits beside the cards slider in portrait and beside the
/// overall slider in landscape.
/// </summary>
public HorzScrollbar _mainWinBgBrightnessHScrollbar;

/// <summary>
/// Passes mwin and screens to the base, then resets every widget field through RemoveVars before
/// anything is built. When screens is given, SetScreensVar replaces _mwin with screens.GetMWin()
/// and reads the program from it. Without screens, the program comes from _mwin as the base
/// constructor left it, or stays null.
/// </summary>
public DisplayCollectionController(MWin mwin, Screens screens)
#region Constructor
  : base(mwin, screens)
  {
   // Starts null so the program stays unset when neither branch below finds an MWin.
   _program=null;

   // RemoveVars is overridden below, so this call resets this class's own fields, including
   // _collection and _mainWinWindow.
   RemoveVars();

   // SetScreensVar asserts that screens has an MWin, so a Screens without one fails the assertion
   // here.
   if(screens!=null)
    {
     SetScreensVar(screens);
    }

   // After SetScreensVar this reads the same MWin again and assigns the same program. It matters
   // only when screens was null and the base constructor left _mwin set.
   if(_mwin!=null)
    {
     _program=_mwin._program;
    }
  }
#endregion

/// <summary>
/// Same steps as the other constructor, but the base receives only screens. The MWin and program
/// therefore come from SetScreensVar when screens is non-null. Otherwise they come from _mwin as
/// the base constructor left it, or _program stays null.
/// </summary>
public DisplayCollectionController(Screens screens)
  #region Constructor
  : base(screens)
  {
   // Keeps the program null unless an MWin is found below.
   _program=null;

   // Clears all widget fields and _collection so no field refers to a control from another
   // instance's state.
   RemoveVars();

   if(screens!=null)
    {
     // Binds the screens object, MWin and program in one call.
     SetScreensVar(screens);
    }

   if(_mwin!=null)
    {
     // Reached with a non-null _mwin either after SetScreensVar, where it repeats the same
     // assignment, or when the base set _mwin without screens.
     _program=_mwin._program;
    }
  }
#endregion

// Functions:
public void SetScreensVar(Screens screens)
  {
   // Precondition: screens and its MWin must both be non-null. The lines below call
   // screens.GetMWin() and read _mwin._program without any further check.
   Log.Assert(screens!=null && screens.GetMWin()!=null);

   // Hands screens to the base class before the local fields are updated.
   SetScreens(screens);

   // _mwin must be assigned before the next line, because the program is read through it.
   _mwin=screens.GetMWin();
   _program=_mwin._program;
  }

/// <summary>
/// Registers this controller as the screen for screenId. It binds to screens first, so _mwin and
/// _program are set before AddScreen sees the controller. The result is whatever screens.AddScreen
/// returns. A null screens fails the assertion, and SetScreensVar then dereferences it.
/// </summary>
public bool AddToScreens(Screens screens, FourCharId screenId)
  {
   // The assertion covers only screens. SetScreensVar asserts separately that screens has an MWin.
   Log.Assert(screens!=null);

   SetScreensVar(screens);

   return(screens.AddScreen(screenId, this));
  }

/// <summary>
/// Empty: nothing runs on activation. In particular, none of the choice or slider controls built
/// below gets a value from settings in this method, and extraData is ignored.
/// </summary>
public override void StartingCB(object extraData) // Called when the controlller first becomes active (is going to be displayed).
  {
  } // StartingCB()

/// <summary>
/// Empty: this controller does no per-tick work.
/// </summary>
public override void TickCB() // Called every tick.
  {
  } // TickCB()

/// <summary>
/// Empty for every renderStage: the controls draw through the window they belong to, and this
/// controller adds no drawing of its own.
/// </summary>
public override void // Function for rendering, take some time to do rendering here.
  RenderCB(RenderStage renderStage)
  {
  } // RenderCB()

/// <summary>
/// Returns false for every button and every callback info. No control built by this class is acted
/// on here.
/// </summary>
public override bool ButtonsCallback(Button b,Button.CallbackInfo ci)
  {


    return(false);
  } // ButtonsCallback()

/// <summary>
/// Builds the collection for mwinp. It returns false when mwinp is null or when
/// AddCollectionToDesktop returns null. Whether the window and its controls were all created does
/// not affect the result, because AddCollectionToDesktop ignores the builders' return values.
/// </summary>
public override bool 
  CreateCollection(MWin mwinp)
  #region Function
{
  // A null MWin cannot supply a desktop or a layout, so it stops here before either is read.
  if(mwinp==null)
   {
    Log.Error("No mwinp");
    return(false);
   }

  // mwinp.GetDesktop() is passed explicitly. If it is null, AddCollectionToDesktop calls
  // GetDesktop again, gets null again and logs "Could not get default desktop".
  if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop())==null)
    return(false);

  return(true);
}
  #endregion

// Temp function to add the collection to a desktop.
// Returns the collection, or NULL on error.
public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
  #region Function
  {
   // Cleared first, so every early return below leaves _collection null. It is assigned only once
   // a collection has been created and filled.
   _collection=null;

   // Checked before the desktop lookup and the layout reads, which both go through mwinp.
   if(mwinp==null)
    {
     Log.Error("No mwinp");
     return(null);
    }

   // An explicit desktop takes priority. A null desktop falls back to the MWin's default, and if
   // that is also missing the method fails.
   Desktop deskp; // Actual desktop to add the collection to.
   if(desktop!=null)
    deskp=desktop;
   else
    {
     deskp=mwinp.GetDesktop();
     if(deskp==null)
      {
       Log.Error("Could not get default desktop");
       return(null);
      }
    }

   // Adds a collection named "Display" to the chosen desktop. A null result means nothing was
   // created, so no window is attempted and null is returned.
   Collection collection=deskp.AddCollection("Display");
   if(collection!=null)
    {
      // Records whether one of the layout-specific builders ran. If none did, the normal layout is
      // used as the fallback.
      bool worked=false;

      // This sets the collection to the MWin's layout, but every window builder then calls
      // SetScreenLayout again with its own value. The normal builder, for instance, sets
      // Program.Layout.Desktop, so that value is what the collection holds afterwards.
      collection.SetScreenLayout(mwinp.GetScreenLayout());

      // Each of these five ifs tests a different Layout member. For TabletLandscape, only the
      // fifth matches: it builds the tablet landscape window and sets worked, so the fallback
      // below is skipped. The window a builder returns is not checked, so the collection is
      // returned even if AddWindow failed inside the builder.
      if(mwinp.GetScreenLayout()==Program.Layout.Normal)
        {
          AddMainWinWindowToCollectionNormal(collection);
          worked=true;
        }

      if(mwinp.GetScreenLayout()==Program.Layout.PhonePortrait)
        {
          AddMainWinWindowToCollectionIPhonePortrait(collection);
          worked=true;
        }

      if(mwinp.GetScreenLayout()==Program.Layout.PhoneLandscape)
        {
          AddMainWinWindowToCollectionIPhoneLandscape(collection);
          worked=true;
        }

      if(mwinp.GetScreenLayout()==Program.Layout.TabletPortrait)
        {
          AddMainWinWindowToCollectionIPadPortrait(collection);
          worked=true;
        }

      if(mwinp.GetScreenLayout()==Program.Layout.TabletLandscape)
        {
          AddMainWinWindowToCollectionIPadLandscape(collection);
          worked=true;
        }

      if(!worked && mwinp.GetScreenLayout()==Program.Layout.TabletPortrait)
        {
          AddMainWinWindowToCollectionIPhonePortrait(collection);
          worked=true;
        }
      if(!worked && mwinp.GetScreenLayout()==Program.Layout.TabletLandscape)
        {
          AddMainWinWindowToCollectionIPhoneLandscape(collection);
          worked=true;
        }
      // A layout matching none of the five tests above gets the normal 640x480 window.
      if(!worked)
        {
          AddMainWinWindowToCollectionNormal(collection);
          worked=true;
        }
    }
   else
    {
     Log.Error("Could not create collection 'Display'");
     return(null);
    }

   // Reached only after a collection was created; the window and buttons inside it may still be
   // partial.
   _collection=collection;
   return(collection);
  } // AddCollectionToDesktop()
  #endregion

// Temp function to add the buttons and height to a window. The window should be big enough. After creating you can switch away if required.
public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
{
  // Builds only the controls, into a window the caller supplies, for an explicitly given layout
  // instead of the MWin's. The window must be tall enough: the phone builders place rows down to
  // y=970 in portrait (925+45) and y=1135 in landscape (1070+65).
  if(w==null)
  {
    Log.ErrorDoesNotExist();
    return(false);
  }
  // Same dispatch as AddCollectionToDesktop, but it calls the button builders directly. It does
  // not create a window and does not change any collection's layout.
  bool worked=false;

  // For Program.Layout.PhonePortrait, only the second test matches, so
  // AddMainWinWindowButtonsToWindowIPhonePortrait fills w and worked becomes true.
  if(layout==Program.Layout.Normal)
  {
    AddMainWinWindowButtonsToWindowNormal(w);
    worked=true;
  }

  if(layout==Program.Layout.PhonePortrait)
  {
    AddMainWinWindowButtonsToWindowIPhonePortrait(w);
    worked=true;
  }

  if(layout==Program.Layout.PhoneLandscape)
  {
    AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
    worked=true;
  }

  if(layout==Program.Layout.TabletPortrait)
  {
    AddMainWinWindowButtonsToWindowIPadPortrait(w);
    worked=true;
  }

  if(layout==Program.Layout.TabletLandscape)
  {
    AddMainWinWindowButtonsToWindowIPadLandscape(w);
    worked=true;
  }

  if(!worked && layout==Program.Layout.TabletPortrait)
  {
    AddMainWinWindowButtonsToWindowIPhonePortrait(w);
    worked=true;
  }
  if(!worked && layout==Program.Layout.TabletLandscape)
  {
    AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
    worked=true;
  }
  // Any layout matching none of the five tests gets the normal button set.
  if(!worked)
  {
    AddMainWinWindowButtonsToWindowNormal(w);
    worked=true;
  }

  // worked is true by this point on every path, so this method returns false only for a null
  // window. A failure while creating individual controls appears only in the chosen builder's log
  // message.
  return(worked);
}

/// <summary>
/// Creates the normal-layout window in collection c: a fixed 640x480 window at the origin with no
/// title bar. It nulls _mainWinWindow first and returns null if AddWindow fails; in that case no
/// buttons are added. c must be non-null, because it is used without a check.
/// </summary>
public Window AddMainWinWindowToCollectionNormal(Collection c) // Add normal window.
  #region Function
  {
   _mainWinWindow=null;

   // The full 640x480 area at the origin. The window is not moveable and has no title bar, hide
   // button or extra button. Every optional string and language token is null, and the title and
   // back textures are "MWIN_TEXBUT_NONE".
   Window.CreateInfo ci=new Window.CreateInfo
     {
      Type=Window.WindowType.Normal,
      X=0.0f,
      Y=0.0f,
      W=640.0f,
      H=480.0f,

      Moveable=Window.MoveableType.NotMoveable,
      HasHideButton=false,
      HasExtraButton=false,
      HasTitleBar=false,

      TitleTexbutId="MWIN_TEXBUT_NONE",
      HideTexbutId=null,
      ExtraTexbutId=null,
      BackTexbutId="MWIN_TEXBUT_NONE",

      TitleFontId="MWIN_FONT_DEFAULT",
      TitleStr=null,
      HideButtonStr=null,
      ExtraButtonStr=null,

      TitleLangToken=null,
      HideButtonLangToken=null,
      ExtraButtonLangToken=null
     };


   // Sets the collection's layout to Program.Layout.Desktop before the window is added. This
   // replaces the value AddCollectionToDesktop assigned.
   c.SetScreenLayout(Program.Layout.Desktop);

   // The window name "MainWin" is the same in every layout, and the window is kept in
   // _mainWinWindow for other code to reach.
   _mainWinWindow=c.AddWindow("MainWin",ci);
   if(_mainWinWindow==null)
    {
     Log.Error("Could not add window");
     return(null);
    }

   // Title text is opaque white, left aligned at scale 1, although CreateInfo requested no title
   // bar.
   _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f,  1.0f);
   _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
   _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
   // Zero extra size. Compare the phone builders, which add extra height to fit rows beyond the
   // window's own height.
   _mainWinWindow.SetExtraSize(0.0f, 0.0f);

   // A failure here is only logged. The window is still given its controller and returned, holding
   // whatever controls were created.
   if(AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)==false)
     Log.Error("Could not add buttons to window");

   // Set after the buttons are added, making this object the window's controller.
   _mainWinWindow.SetController(this);

   return(_mainWinWindow);
  } // AddMainWinWindowToCollectionNormal()
  #endregion

/// <summary>
/// Creates the normal layout's controls in w. The layout is a single column of label and control
/// rows placed on a background button. Returns false if w is null, or if any control could not be
/// created, after trying all of them.
/// </summary>
public bool AddMainWinWindowButtonsToWindowNormal(Window w) // Add normal window.
  #region Function
  {
   // Nulls the fields this layout fills, so a field never points at a control from an earlier
   // build. Fields used only by the phone or tablet layouts are not cleared here; RemoveVars
   // clears those.
   _mainWinBgButton=null;

   _mainWinAlignTextText=null;
   _mainWinAlignChoice=null;
   _mainWinSpacingTextText=null;
   _mainWinSpacingChoice=null;
   _mainWinDeckNumTextText=null;
   _mainWinDeckNumChoice=null;
   _mainWinHideMenuButtonTextText=null;
   _mainWinHideMenuChoice=null;

   _mainWinShowTimeTextText=null;
   _mainWinShowTimeChoice=null;
   _mainWinTimeFormatTextText=null;
   _mainWinTimeFormatChoice=null;

   _mainWinShowScoresTextText=null;
   _mainWinShowScoresChoice=null;

   _mainWinShowClockTextText=null;
   _mainWinShowClockChoice=null;

   _mainWinScoresTimeBlendTextText=null;
   _mainWinScoresTimeBlendHScrollbar=null;

   _mainWinShowBatteryTextText=null;
   _mainWinShowBatteryList=null;

   _mainWinBatteryPosTextText=null;
   _mainWinBatteryPosChoice=null;

   _mainWinFlashBatteryTextText=null;
   _mainWinFlashBatteryHScrollbar=null;

   _mainWinBatteryTransTextText=null;
   _mainWinBatteryTransHScrollbar=null;



   // A null window returns false, with the fields above left null.
   if(w==null)
    {
     Log.Error("No window");
     return(false);
    }

  // worked starts true and becomes false at the first control that comes back null. Later controls
  // are still attempted, so one failure does not prevent the rest of the screen from being built.
  bool worked=true;

  // The background spans x 81 to 559 (81+478) and y 94 to 386 (94+292). The rightmost control
  // below ends at x=555 (325+230) and the lowest at y=377 (360+17), so every row lies inside it.
  // It is added first, ahead of all rows.
  _mainWinBgButton=w.GetFirstGroup().AddButton("Bg",
                                                       Button.ButtonType.PushButton,
                                                       "Back1",
                                                       "",
                                                       81.0f,
                                                       94.0f,
                                                       478.0f,
                                                       292.0f);
  // Styling is applied only when creation succeeded. Every control in this layout gets the same
  // treatment: font "Main", white text at alpha 0.7 and scale 1.
  if(_mainWinBgButton!=null)
   {
    _mainWinBgButton.SetFont("Main");
    _mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
    _mainWinBgButton.SetTextScale(1.0f, 1.0f);
    _mainWinBgButton.SetTextAlign(Font.TextAlign.Center);
   }
  else
    worked=false;

  // Labels in this block span x 90 to 265 (90+175) and are right aligned, so their text ends 5
  // units before the choice that starts at x=270. All rows are 17 high.
  _mainWinAlignTextText=w.GetFirstGroup().AddButton("AlignText",
                                                     Button.ButtonType.Text,
                                                     "MWIN_TEXBUT_NONE",
                                                     "Card Alignment",
                                                     90.0f,
                                                     102.0f,
                                                     175.0f,
                                                     17.0f);
  if(_mainWinAlignTextText!=null)
    {
      _mainWinAlignTextText.SetFont("Main");
      _mainWinAlignTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinAlignTextText.SetTextScale(1.0f, 1.0f);
      _mainWinAlignTextText.SetTextAlign(Font.TextAlign.Right);
      // The literal "Card Alignment" is the text given to AddButton; the language token is set
      // after creation.
      _mainWinAlignTextText.SetTextLanguageToken("Display_AlignText");
    }
  else
    worked=false;

  // Choices use the "MWIN_TEXBUT_DEFAULT" texture with a single-space initial text and no language
  // token. They are centre aligned from x=270 to 520.
  _mainWinAlignChoice=w.GetFirstGroup().AddButton("Align",
                                                   Button.ButtonType.Choice,
                                                   "MWIN_TEXBUT_DEFAULT",
                                                   " ",
                                                   270.0f,
                                                   102.0f,
                                                   250.0f,
                                                   17.0f);
  	if(_mainWinAlignChoice!=null)
    {
      _mainWinAlignChoice.SetFont("Main");
      _mainWinAlignChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinAlignChoice.SetTextScale(1.0f, 1.0f);
      _mainWinAlignChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The second row sits 20 below the first (102 to 122). The next row is 20 further down again at
  // 142.
  _mainWinSpacingTextText=w.GetFirstGroup().AddButton("SpacingText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Card Spacing",
                                                       90.0f,
                                                       122.0f,
                                                       175.0f,
                                                       17.0f);
  if(_mainWinSpacingTextText!=null)
   {
     _mainWinSpacingTextText.SetFont("Main");
     _mainWinSpacingTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
     _mainWinSpacingTextText.SetTextScale(1.0f, 1.0f);
     _mainWinSpacingTextText.SetTextAlign(Font.TextAlign.Right);
     _mainWinSpacingTextText.SetTextLanguageToken("Display_SpacingText");
   }
  else
    worked=false;

  _mainWinSpacingChoice=w.GetFirstGroup().AddButton("Spacing",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     270.0f,
                                                     122.0f,
                                                     250.0f,
                                                     17.0f);
   if(_mainWinSpacingChoice!=null)
    {
      _mainWinSpacingChoice.SetFont("Main");
      _mainWinSpacingChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinSpacingChoice.SetTextScale(1.0f, 1.0f);
      _mainWinSpacingChoice.SetTextAlign(Font.TextAlign.Center);
    }
   else
     worked=false;

  // The label is widened to 295 (90 to 385) for its longer text. The choice that follows moves
  // right to make room.
  _mainWinDeckNumTextText=w.GetFirstGroup().AddButton("DeckNumText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Number of Cards in Deck Indicator",
                                                       90.0f,
                                                       142.0f,
                                                       295.0f,
                                                       17.0f);
   if(_mainWinDeckNumTextText!=null)
    {
      _mainWinDeckNumTextText.SetFont("Main");
      _mainWinDeckNumTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinDeckNumTextText.SetTextScale(1.0f, 1.0f);
      _mainWinDeckNumTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinDeckNumTextText.SetTextLanguageToken("Display_DeckNumText");
    }
   else
    worked=false;

  // The choice spans 395 to 520 (395+125), ending at the same right edge as the alignment and
  // spacing choices above.
  _mainWinDeckNumChoice=w.GetFirstGroup().AddButton("DeckNum",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     395.0f,
                                                     142.0f,
                                                     125.0f,
                                                     17.0f);
  if(_mainWinDeckNumChoice!=null)
    {
      _mainWinDeckNumChoice.SetFont("Main");
      _mainWinDeckNumChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinDeckNumChoice.SetTextScale(1.0f, 1.0f);
      _mainWinDeckNumChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The gap grows to 29 (142 to 171), setting off a second block. Here labels are 215 wide, ending
  // at 305, and controls run from 315 to 495.
  _mainWinHideMenuButtonTextText=w.GetFirstGroup().AddButton("HideMenuButtonText",
                                                              Button.ButtonType.Text,
                                                              "MWIN_TEXBUT_NONE",
                                                              "Hide Menu Button",
                                                              90.0f,
                                                              171.0f,
                                                              215.0f,
                                                              17.0f);
  if(_mainWinHideMenuButtonTextText!=null)
   {
     _mainWinHideMenuButtonTextText.SetFont("Main");
     _mainWinHideMenuButtonTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
     _mainWinHideMenuButtonTextText.SetTextScale(1.0f, 1.0f);
     _mainWinHideMenuButtonTextText.SetTextAlign(Font.TextAlign.Right);
     _mainWinHideMenuButtonTextText.SetTextLanguageToken("Display_HideMenuText");
   }
  else
    worked=false;

  // The normal layout's "HideMenu" choice goes into the field that the other layouts also use for
  // their "Hide Menu Bar" choice.
  _mainWinHideMenuChoice=w.GetFirstGroup().AddButton("HideMenu",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      315.0f,
                                                      171.0f,
                                                      180.0f,
                                                      17.0f);
	if(_mainWinHideMenuChoice!=null)
    {
      _mainWinHideMenuChoice.SetFont("Main");
      _mainWinHideMenuChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideMenuChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideMenuChoice.SetTextAlign(Font.TextAlign.Center);
    }
	else
    worked=false;

  // Rows in this block step by 19.8: 171, 190.8, 210.6, 230.4, 250.2, then 270 for the
  // transparency row.
  _mainWinShowTimeTextText=w.GetFirstGroup().AddButton("ShowTimeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Show Game Time",
                                                        90.0f,
                                                        190.8f,
                                                        215.0f,
                                                        17.0f);
  if(_mainWinShowTimeTextText!=null)
    {
      _mainWinShowTimeTextText.SetFont("Main");
      _mainWinShowTimeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowTimeTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowTimeTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowTimeTextText.SetTextLanguageToken("Display_ShowTimeText");
    }
  else
    worked=false;

  _mainWinShowTimeChoice=w.GetFirstGroup().AddButton("ShowTime",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      315.0f,
                                                      190.8f,
                                                      180.0f,
                                                      17.0f);
  if(_mainWinShowTimeChoice!=null)
    {
      _mainWinShowTimeChoice.SetFont("Main");
      _mainWinShowTimeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowTimeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowTimeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Third row of the 19.8-step block (190.8+19.8=210.6), same x and widths as the rows above.
  _mainWinTimeFormatTextText=w.GetFirstGroup().AddButton("TimeFormatText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Game Time Format",
                                                          90.0f,
                                                          210.6f,
                                                          215.0f,
                                                          17.0f);
  if(_mainWinTimeFormatTextText!=null)
    {
      _mainWinTimeFormatTextText.SetFont("Main");
      _mainWinTimeFormatTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinTimeFormatTextText.SetTextScale(1.0f, 1.0f);
      _mainWinTimeFormatTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinTimeFormatTextText.SetTextLanguageToken("Display_TimeFormatText");
    }
  else
    worked=false;

  // The format choice sits beside its label at y=210.6, spanning 315 to 495.
  _mainWinTimeFormatChoice=w.GetFirstGroup().AddButton("TimeFormat",
                                                        Button.ButtonType.Choice,
                                                        "MWIN_TEXBUT_DEFAULT",
                                                        " ",
                                                        315.0f,
                                                        210.6f,
                                                        180.0f,
                                                        17.0f);
  if(_mainWinTimeFormatChoice!=null)
   {
     _mainWinTimeFormatChoice.SetFont("Main");
     _mainWinTimeFormatChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
     _mainWinTimeFormatChoice.SetTextScale(1.0f, 1.0f);
     _mainWinTimeFormatChoice.SetTextAlign(Font.TextAlign.Center);
   }
  else
    worked=false;

  // y=230.4 continues the 19.8 step (210.6+19.8).
  _mainWinShowScoresTextText=w.GetFirstGroup().AddButton("ShowScoresText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Show Game Score",
                                                          90.0f,
                                                          230.4f,
                                                          215.0f,
                                                          17.0f);
  if(_mainWinShowScoresTextText!=null)
    {
      _mainWinShowScoresTextText.SetFont("Main");
      _mainWinShowScoresTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowScoresTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowScoresTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowScoresTextText.SetTextLanguageToken("Display_ShowScoresText");
    }
  else
    worked=false;

  // Score choice, same geometry as the other choices in this block.
  _mainWinShowScoresChoice=w.GetFirstGroup().AddButton("ShowScores",
                                                        Button.ButtonType.Choice,
                                                        "MWIN_TEXBUT_DEFAULT",
                                                        " ",
                                                        315.0f,
                                                        230.4f,
                                                        180.0f,
                                                        17.0f);
  if(_mainWinShowScoresChoice!=null)
    {
      _mainWinShowScoresChoice.SetFont("Main");
      _mainWinShowScoresChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowScoresChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowScoresChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=250.2 is 230.4+19.8, the last Choice row before the slider row.
  _mainWinShowClockTextText=w.GetFirstGroup().AddButton("ShowClockText",
                                                         Button.ButtonType.Text,
                                                         "MWIN_TEXBUT_NONE",
                                                         "Show Clock",
                                                         90.0f,
                                                         250.2f,
                                                         215.0f,
                                                         17.0f);
  if(_mainWinShowClockTextText!=null)
    {
      _mainWinShowClockTextText.SetFont("Main");
      _mainWinShowClockTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowClockTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowClockTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowClockTextText.SetTextLanguageToken("Display_ShowClockText");
    }
  else
    worked=false;

  // Clock choice at 315..495, the last Choice in the 19.8-step block.
  _mainWinShowClockChoice=w.GetFirstGroup().AddButton("ShowClock",
                                                       Button.ButtonType.Choice,
                                                       "MWIN_TEXBUT_DEFAULT",
                                                       " ",
                                                       315.0f,
                                                       250.2f,
                                                       180.0f,
                                                       17.0f);
  if(_mainWinShowClockChoice!=null)
    {
      _mainWinShowClockChoice.SetFont("Main");
      _mainWinShowClockChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowClockChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowClockChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;


  // The label reads "Transparency" while its token is "Display_ScoresTimeBlendText". It is placed
  // at y=270, one 19.8 step below the clock row.
  _mainWinScoresTimeBlendTextText=w.GetFirstGroup().AddButton("ScoresTimeBlendText",
                                                               Button.ButtonType.Text,
                                                               "MWIN_TEXBUT_NONE",
                                                               "Transparency",
                                                               90.0f,
                                                               270.0f,
                                                               215.0f,
                                                               17.0f);
  if(_mainWinScoresTimeBlendTextText!=null)
    {
      _mainWinScoresTimeBlendTextText.SetFont("Main");
      _mainWinScoresTimeBlendTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinScoresTimeBlendTextText.SetTextScale(1.0f, 1.0f);
      _mainWinScoresTimeBlendTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinScoresTimeBlendTextText.SetTextLanguageToken("Display_ScoresTimeBlendText");
    }
  else
    worked=false;

  // AddHorzScrollbar takes no ButtonType argument; otherwise the call matches AddButton's texture,
  // text and x, y, width, height order. The slider gets the same 315..495 span as the choices
  // above it.
  _mainWinScoresTimeBlendHScrollbar=w.GetFirstGroup().AddHorzScrollbar("ScoresTimeBlend",
                                                                        "MWIN_TEXBUT_DEFAULT",
                                                                        " ",
                                                                        315.0f,
                                                                        270.0f,
                                                                        180.0f,
                                                                        17.0f);
	if(_mainWinScoresTimeBlendHScrollbar!=null)
    {
      _mainWinScoresTimeBlendHScrollbar.SetFont("Main");
      _mainWinScoresTimeBlendHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinScoresTimeBlendHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinScoresTimeBlendHScrollbar.SetTextAlign(Font.TextAlign.Center);
    }
	else
    worked=false;


  // A third block begins 30 below the slider row (270 to 300). From here on, labels are 230 wide
  // (90 to 320) and controls span 325 to 555.
  _mainWinShowBatteryTextText=w.GetFirstGroup().AddButton("ShowBatteryText",
                                                           Button.ButtonType.Text,
                                                           "MWIN_TEXBUT_NONE",
                                                           "Show Battery Indicator",
                                                           90.0f,
                                                           300.0f,
                                                           230.0f,
                                                           17.0f);
  if(_mainWinShowBatteryTextText!=null)
    {
      _mainWinShowBatteryTextText.SetFont("Main");
      _mainWinShowBatteryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowBatteryTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowBatteryTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowBatteryTextText.SetTextLanguageToken("Display_ShowBatteryText");
    }
  else
    worked=false;

  // Unlike every other layout, this battery control is a List with initial text "Row 1". It is
  // stored in _mainWinShowBatteryList, not _mainWinShowBatteryChoice.
  _mainWinShowBatteryList=w.GetFirstGroup().AddButton("ShowBattery",
                                                       Button.ButtonType.List,
                                                       "MWIN_TEXBUT_DEFAULT",
                                                       "Row 1",
                                                       325.0f,
                                                       300.0f,
                                                       230.0f,
                                                       17.0f);
  if(_mainWinShowBatteryList!=null)
    {
      _mainWinShowBatteryList.SetFont("Main");
      _mainWinShowBatteryList.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowBatteryList.SetTextScale(1.0f, 1.0f);
      _mainWinShowBatteryList.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Rows in this block step by 20: 300, 320, 340, 360.
  _mainWinBatteryPosTextText=w.GetFirstGroup().AddButton("BatteryPosText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Battery Indicator Position",
                                                          90.0f,
                                                          320.0f,
                                                          230.0f,
                                                          17.0f);
  if(_mainWinBatteryPosTextText!=null)
    {
      _mainWinBatteryPosTextText.SetFont("Main");
      _mainWinBatteryPosTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBatteryPosTextText.SetTextScale(1.0f, 1.0f);
      _mainWinBatteryPosTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinBatteryPosTextText.SetTextLanguageToken("Display_BatteryPosText");
    }
  else
    worked=false;

  // Choice for the battery position, in the 325..555 control column.
  _mainWinBatteryPosChoice=w.GetFirstGroup().AddButton("BatteryPos",
                                                        Button.ButtonType.Choice,
                                                        "MWIN_TEXBUT_DEFAULT",
                                                        " ",
                                                        325.0f,
                                                        320.0f,
                                                        230.0f,
                                                        17.0f);
  if(_mainWinBatteryPosChoice!=null)
    {
      _mainWinBatteryPosChoice.SetFont("Main");
      _mainWinBatteryPosChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBatteryPosChoice.SetTextScale(1.0f, 1.0f);
      _mainWinBatteryPosChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Label "Flash Indicator When Less Than", paired with the slider created next in the same row.
  _mainWinFlashBatteryTextText=w.GetFirstGroup().AddButton("FlashBatteryText",
                                                            Button.ButtonType.Text,
                                                            "MWIN_TEXBUT_NONE",
                                                            "Flash Indicator When Less Than",
                                                            90.0f,
                                                            340.0f,
                                                            230.0f,
                                                            17.0f);
  if(_mainWinFlashBatteryTextText!=null)
    {
      _mainWinFlashBatteryTextText.SetFont("Main");
      _mainWinFlashBatteryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinFlashBatteryTextText.SetTextScale(1.0f, 1.0f);
      _mainWinFlashBatteryTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinFlashBatteryTextText.SetTextLanguageToken("Display_FlashBatteryText");
    }
  else
    worked=false;

  // The only slider in this layout with non-blank initial text (" N %"). Its geometry matches the
  // battery controls above.
  _mainWinFlashBatteryHScrollbar=w.GetFirstGroup().AddHorzScrollbar("FlashBattery",
                                                                     "MWIN_TEXBUT_DEFAULT",
                                                                     " N %",
                                                                     325.0f,
                                                                     340.0f,
                                                                     230.0f,
                                                                     17.0f);
  if(_mainWinFlashBatteryHScrollbar!=null)
    {
      _mainWinFlashBatteryHScrollbar.SetFont("Main");
      _mainWinFlashBatteryHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinFlashBatteryHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinFlashBatteryHScrollbar.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Last label, at y=360. Its row ends at 377, just inside the background's bottom edge at 386.
  _mainWinBatteryTransTextText=w.GetFirstGroup().AddButton("BatteryTransText",
                                                            Button.ButtonType.Text,
                                                            "MWIN_TEXBUT_NONE",
                                                            "Battery Indicator Transparency",
                                                            90.0f,
                                                            360.0f,
                                                            230.0f,
                                                            17.0f);
  if(_mainWinBatteryTransTextText!=null)
    {
      _mainWinBatteryTransTextText.SetFont("Main");
      _mainWinBatteryTransTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBatteryTransTextText.SetTextScale(1.0f, 1.0f);
      _mainWinBatteryTransTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinBatteryTransTextText.SetTextLanguageToken("Display_BatteryTransText");
    }
  else
    worked=false;

  // Last control created. Any failure above has already set worked to false.
  _mainWinBatteryTransHScrollbar=w.GetFirstGroup().AddHorzScrollbar("BatteryTrans",
                                                                     "MWIN_TEXBUT_DEFAULT",
                                                                     " ",
                                                                     325.0f,
                                                                     360.0f,
                                                                     230.0f,
                                                                     17.0f);
  if(_mainWinBatteryTransHScrollbar!=null)
    {
      _mainWinBatteryTransHScrollbar.SetFont("Main");
      _mainWinBatteryTransHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBatteryTransHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinBatteryTransHScrollbar.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;



  // Logs one message however many controls failed and returns false. The controls that were
  // created stay in the window, and their fields stay set.
  if(worked==false)
    {
      Log.Error("Could not add button(s) to window");
      return(false);
    }
  return(true);
  } // AddMainWinWindowButtonsToWindowNormal()
  #endregion

/// <summary>
/// Creates the phone portrait window in c: a title bar reading "Display Options" and a hide button
/// labelled "Back", both with language tokens, plus extra vertical size for rows below the window's
/// height. Returns null, without building buttons, if AddWindow fails.
/// </summary>
public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c) // Add iPhone window.
  #region Function
  {
   _mainWinWindow=null;

   // Starts at y=50 with height 430, so its bottom edge is at 480, like the full-screen 640x480
   // window of the normal layout. Title, hide and back textures are "MWIN_TEXBUT_DEFAULT". The
   // title tokens are "Options_DisplayTitle" and "Common_ButtonGoBack".
   Window.CreateInfo ci=new Window.CreateInfo
     {
      Type=Window.WindowType.Normal,
      X=0.0f,
      Y=50.0f,
      W=640.0f,
      H=430.0f,

      Moveable=Window.MoveableType.NotMoveable,
      HasHideButton=true,
      HasExtraButton=false,
      HasTitleBar=true,

      TitleTexbutId="MWIN_TEXBUT_DEFAULT",
      HideTexbutId="MWIN_TEXBUT_DEFAULT",
      ExtraTexbutId=null,
      BackTexbutId="MWIN_TEXBUT_DEFAULT",

      TitleFontId="Main",
      TitleStr="Display Options",
      HideButtonStr="Back",
      ExtraButtonStr=null,

      TitleLangToken="Options_DisplayTitle",
      HideButtonLangToken="Common_ButtonGoBack",
      ExtraButtonLangToken=null
     };


   // Replaces the layout AddCollectionToDesktop set on the collection, before the window is added.
   c.SetScreenLayout(Program.Layout.PhonePortrait);

   _mainWinWindow=c.AddWindow("MainWin",ci);
   if(_mainWinWindow==null)
    {
     Log.Error("Could not add window");
     return(null);
    }

   // Title text is white at alpha 0.7, centred, matching the 0.7 alpha used for the controls'
   // text.
   _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f,  0.7f);
   _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
   _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
   // The window is 430 high, but the lowest row built for this layout ends at y=970 (925+45). The
   // extra 560 gives 430+560=990, which is past that row.
   _mainWinWindow.SetExtraSize(0.0f, 560.0f);

   // Failure is only logged. The window is still returned and its controller is set.
   if(AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow)==false)
     Log.Error("Could not add buttons to window");

   // Assigned after the buttons are built, as in every window builder here.
   _mainWinWindow.SetController(this);

   return(_mainWinWindow);
  } // AddMainWinWindowToCollectionIPhonePortrait()
  #endregion

/// <summary>
/// Creates the phone portrait controls in w. There is a two-column section of 45-high rows at the
/// top, a second two-column section starting at y=430, and then a card section where each label
/// sits above a full-width choice. Returns false for a null w or if any control failed, after
/// attempting all of them.
/// </summary>
public bool 
  AddMainWinWindowButtonsToWindowIPhonePortrait(Window w) // Add iPhone window.
  #region Function
  {
   // Nulls every field this layout fills, including _mainWinHideMenuChoice, which is shared with
   // the normal layout. The normal-only fields, _mainWinBgButton and the two tablet brightness
   // sliders are left untouched.
   _mainWinBrightTextText=null;
   _mainWinBrightnessHScrollbar=null;
   _mainWinBrightnessInfoButton=null;
   _mainWinHideSystemBarTextText=null;
   _mainWinHideSystemBarChoice=null;
   _mainWinHideMenuBarTextText=null;
   _mainWinHideMenuChoice=null;
   _mainWinHideStatsbarTextText=null;
   _mainWinHideStatsbarChoice=null;
   _mainWinShowTimeTextText=null;
   _mainWinShowTimeChoice=null;
   _mainWinTimeFormatTextText=null;
   _mainWinTimeFormatChoice=null;
   _mainWinShowScoresTextText=null;
   _mainWinShowScoresChoice=null;
   _mainWinShowClockTextText=null;
   _mainWinShowClockChoice=null;
   _mainWinShowBatteryTextText=null;
   _mainWinShowBatteryChoice=null;
   _mainWinAlignTextText=null;
   _mainWinAlignChoice=null;
   _mainWinSpacingTextText=null;
   _mainWinSpacingChoice=null;
   _mainWinDeckNumTextText=null;
   _mainWinDeckNumChoice=null;
   _mainWinHideTypeTextText=null;
   _mainWinHideTypeChoice=null;
   _mainWinMenuSizeTextText=null;
   _mainWinMenuSizeChoice=null;
   _mainWinMenuPosTextText=null;
   _mainWinMenuPosChoice=null;

   if(w==null)
    {
     Log.Error("No window");
     return(false);
    }

  // Accumulates failures across every control below. A single null result makes the method return
  // false at the end.
  bool worked=true;

  // First row at y=20. Labels in the two-column sections span x 17.35 to 237.35 (17.35+220) and
  // are right aligned. Controls start at 245, leaving a 7.65 gap.
  _mainWinBrightTextText=w.GetFirstGroup().AddButton("BrightText",
                                                      Button.ButtonType.Text,
                                                      "MWIN_TEXBUT_NONE",
                                                      "Brightness",
                                                      17.35f,
                                                      20.0f,
                                                      220.0f,
                                                      45.0f);
  if(_mainWinBrightTextText!=null)
    {
      // UseStandardHeight(true) is applied to every 45-high control in this layout. The three
      // 20-high card labels are the only controls that skip it.
      _mainWinBrightTextText.UseStandardHeight(true);

      _mainWinBrightTextText.SetFont("Main");
      _mainWinBrightTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      // Labels in this layout use text scale 0.9, while every choice, slider and push button keeps
      // 1.0.
      _mainWinBrightTextText.SetTextScale(0.9f,0.9f);
      _mainWinBrightTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinBrightTextText.SetTextLanguageToken("Tips_Title_Brightness_Mobile");
    }
  else
    worked=false;

  // The slider spans 245 to 530 (245+285) and starts with empty text. That leaves 5 units before
  // the info button at 535.
  _mainWinBrightnessHScrollbar=w.GetFirstGroup().AddHorzScrollbar("Brightness",
                                                                   "MWIN_TEXBUT_DEFAULT",
                                                                   "",
                                                                   245.0f,
                                                                   20.0f,
                                                                   285.0f,
                                                                   45.0f);
  if(_mainWinBrightnessHScrollbar!=null)
    {
      _mainWinBrightnessHScrollbar.UseStandardHeight(true);

      _mainWinBrightnessHScrollbar.SetFont("Main");
      _mainWinBrightnessHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBrightnessHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinBrightnessHScrollbar.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The info button spans 535 to 595 (535+60) on the same 45-high row as the slider.
  _mainWinBrightnessInfoButton=w.GetFirstGroup().AddButton("BrightnessInfo",
                                                            Button.ButtonType.PushButton,
                                                            "MWIN_TEXBUT_DEFAULT",
                                                            "?",
                                                            535.0f,
                                                            20.0f,
                                                            60.0f,
                                                            45.0f);
  if(_mainWinBrightnessInfoButton!=null)
    {
      // The only control in this layout that asks for both the standard width and the standard
      // height.
      _mainWinBrightnessInfoButton.UseStandardWidth(true);
      _mainWinBrightnessInfoButton.UseStandardHeight(true);

      _mainWinBrightnessInfoButton.SetFont("Main");
      _mainWinBrightnessInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBrightnessInfoButton.SetTextScale(1.0f, 1.0f);
      _mainWinBrightnessInfoButton.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;


  // y=85 is 65 below the brightness row. The rows that follow step by 55: 85, 140, 195, then 250,
  // 305 and 360.02 for the rows created later.
  _mainWinHideSystemBarTextText=w.GetFirstGroup().AddButton("HideSystemBarText",
                                                             Button.ButtonType.Text,
                                                             "MWIN_TEXBUT_NONE",
                                                             "Hide System Bar",
                                                             17.35f,
                                                             85.0f,
                                                             220.0f,
                                                             45.0f);
  if(_mainWinHideSystemBarTextText!=null)
    {
      _mainWinHideSystemBarTextText.UseStandardHeight(true);

      _mainWinHideSystemBarTextText.SetFont("Main");
      _mainWinHideSystemBarTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideSystemBarTextText.SetTextScale(0.9f,0.9f);
      _mainWinHideSystemBarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideSystemBarTextText.SetTextLanguageToken("Display_HideSystemBar");
    }
  else
    worked=false;

  // Choices in this section span 245 to 590 (245+345).
  _mainWinHideSystemBarChoice=w.GetFirstGroup().AddButton("HideSystemBar",
                                                           Button.ButtonType.Choice,
                                                           "MWIN_TEXBUT_DEFAULT",
                                                           " ",
                                                           245.0f,
                                                           85.0f,
                                                           345.0f,
                                                           45.0f);
  if(_mainWinHideSystemBarChoice!=null)
    {
      _mainWinHideSystemBarChoice.UseStandardHeight(true);

      _mainWinHideSystemBarChoice.SetFont("Main");
      _mainWinHideSystemBarChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideSystemBarChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideSystemBarChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The "Hide Menu Bar" label, whose choice is stored in the shared _mainWinHideMenuChoice field.
  _mainWinHideMenuBarTextText=w.GetFirstGroup().AddButton("HideMenuBarText",
                                                           Button.ButtonType.Text,
                                                           "MWIN_TEXBUT_NONE",
                                                           "Hide Menu Bar",
                                                           17.35f,
                                                           140.0f,
                                                           220.0f,
                                                           45.0f);
  if(_mainWinHideMenuBarTextText!=null)
    {
      _mainWinHideMenuBarTextText.UseStandardHeight(true);

      _mainWinHideMenuBarTextText.SetFont("Main");
      _mainWinHideMenuBarTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideMenuBarTextText.SetTextScale(0.9f,0.9f);
      _mainWinHideMenuBarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideMenuBarTextText.SetTextLanguageToken("Display_HideMenuBar");
    }
  else
    worked=false;

  // Stored in _mainWinHideMenuChoice, replacing any control the normal builder put there earlier.
  _mainWinHideMenuChoice=w.GetFirstGroup().AddButton("HideMenu",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      245.0f,
                                                      140.0f,
                                                      345.0f,
                                                      45.0f);
  if(_mainWinHideMenuChoice!=null)
    {
      _mainWinHideMenuChoice.UseStandardHeight(true);

      _mainWinHideMenuChoice.SetFont("Main");
      _mainWinHideMenuChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideMenuChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideMenuChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=195, one 55 step below the menu-bar row.
  _mainWinHideStatsbarTextText=w.GetFirstGroup().AddButton("HideStatsbarText",
                                                            Button.ButtonType.Text,
                                                            "MWIN_TEXBUT_NONE",
                                                            "Hide Status Bar",
                                                            17.35f,
                                                            195.0f,
                                                            220.0f,
                                                            45.0f);
  if(_mainWinHideStatsbarTextText!=null)
    {
      _mainWinHideStatsbarTextText.UseStandardHeight(true);

      _mainWinHideStatsbarTextText.SetFont("Main");
      _mainWinHideStatsbarTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideStatsbarTextText.SetTextScale(0.9f,0.9f);
      _mainWinHideStatsbarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideStatsbarTextText.SetTextLanguageToken("Display_HideStatsbar");
    }
  else
    worked=false;

  // Status-bar choice at 245..590. The next row created, the time row, jumps to y=430, leaving the
  // gap filled later by the hide-type and menu rows.
  _mainWinHideStatsbarChoice=w.GetFirstGroup().AddButton("HideStatsbar",
                                                          Button.ButtonType.Choice,
                                                          "MWIN_TEXBUT_DEFAULT",
                                                          " ",
                                                          245.0f,
                                                          195.0f,
                                                          345.0f,
                                                          45.0f);
  if(_mainWinHideStatsbarChoice!=null)
    {
      _mainWinHideStatsbarChoice.UseStandardHeight(true);

      _mainWinHideStatsbarChoice.SetFont("Main");
      _mainWinHideStatsbarChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideStatsbarChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideStatsbarChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The second section starts at y=430. Its rows step by 55 (430, 485, 540, 595, 650) with the
  // same x positions and widths as the first section.
  _mainWinShowTimeTextText=w.GetFirstGroup().AddButton("ShowTimeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Game Time",
                                                        17.35f,
                                                        430.0f,
                                                        220.0f,
                                                        45.0f);
  if(_mainWinShowTimeTextText!=null)
    {
      _mainWinShowTimeTextText.UseStandardHeight(true);

      _mainWinShowTimeTextText.SetFont("Main");
      _mainWinShowTimeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowTimeTextText.SetTextScale(0.9f,0.9f);
      _mainWinShowTimeTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowTimeTextText.SetTextLanguageToken("Display_GameTime");
    }
  else
    worked=false;

  // Time choice; all choices in this section share the 245..590 span and 45 height.
  _mainWinShowTimeChoice=w.GetFirstGroup().AddButton("ShowTime",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      245.0f,
                                                      430.0f,
                                                      345.0f,
                                                      45.0f);
  if(_mainWinShowTimeChoice!=null)
    {
      _mainWinShowTimeChoice.UseStandardHeight(true);

      _mainWinShowTimeChoice.SetFont("Main");
      _mainWinShowTimeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowTimeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowTimeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The label reads "Format" with token "Display_Format", one 55 step below the time row.
  _mainWinTimeFormatTextText=w.GetFirstGroup().AddButton("TimeFormatText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Format",
                                                          17.35f,
                                                          485.0f,
                                                          220.0f,
                                                          45.0f);
  if(_mainWinTimeFormatTextText!=null)
    {
      _mainWinTimeFormatTextText.UseStandardHeight(true);

      _mainWinTimeFormatTextText.SetFont("Main");
      _mainWinTimeFormatTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinTimeFormatTextText.SetTextScale(0.9f,0.9f);
      _mainWinTimeFormatTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinTimeFormatTextText.SetTextLanguageToken("Display_Format");
    }
  else
    worked=false;

  // Format choice at y=485.
  _mainWinTimeFormatChoice=w.GetFirstGroup().AddButton("TimeFormat",
                                                        Button.ButtonType.Choice,
                                                        "MWIN_TEXBUT_DEFAULT",
                                                        " ",
                                                        245.0f,
                                                        485.0f,
                                                        345.0f,
                                                        45.0f);
  if(_mainWinTimeFormatChoice!=null)
    {
      _mainWinTimeFormatChoice.UseStandardHeight(true);

      _mainWinTimeFormatChoice.SetFont("Main");
      _mainWinTimeFormatChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinTimeFormatChoice.SetTextScale(1.0f, 1.0f);
      _mainWinTimeFormatChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=540, continuing the 55 step.
  _mainWinShowScoresTextText=w.GetFirstGroup().AddButton("ShowScoresText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Game Score",
                                                          17.35f,
                                                          540.0f,
                                                          220.0f,
                                                          45.0f);
  if(_mainWinShowScoresTextText!=null)
    {
      _mainWinShowScoresTextText.UseStandardHeight(true);

      _mainWinShowScoresTextText.SetFont("Main");
      _mainWinShowScoresTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowScoresTextText.SetTextScale(0.9f,0.9f);
      _mainWinShowScoresTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowScoresTextText.SetTextLanguageToken("Display_GameScore");
    }
  else
    worked=false;

  // Score choice, same geometry as the rows above.
  _mainWinShowScoresChoice=w.GetFirstGroup().AddButton("ShowScores",
                                                       Button.ButtonType.Choice,
                                                       "MWIN_TEXBUT_DEFAULT",
                                                       " ",
                                                       245.0f,
                                                       540.0f,
                                                       345.0f,
                                                       45.0f);
  if(_mainWinShowScoresChoice!=null)
    {
      _mainWinShowScoresChoice.UseStandardHeight(true);

      _mainWinShowScoresChoice.SetFont("Main");
      _mainWinShowScoresChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowScoresChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowScoresChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Clock label with token "Display_Clock" at y=595.
  _mainWinShowClockTextText=w.GetFirstGroup().AddButton("ShowClockText",
                                                         Button.ButtonType.Text,
                                                         "MWIN_TEXBUT_NONE",
                                                         "Clock",
                                                         17.35f,
                                                         595.0f,
                                                         220.0f,
                                                         45.0f);
  if(_mainWinShowClockTextText!=null)
    {
      _mainWinShowClockTextText.UseStandardHeight(true);

      _mainWinShowClockTextText.SetFont("Main");
      _mainWinShowClockTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowClockTextText.SetTextScale(0.9f,0.9f);
      _mainWinShowClockTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowClockTextText.SetTextLanguageToken("Display_Clock");
    }
  else
    worked=false;

  // Clock choice at 245..590.
  _mainWinShowClockChoice=w.GetFirstGroup().AddButton("ShowClock",
                                                       Button.ButtonType.Choice,
                                                       "MWIN_TEXBUT_DEFAULT",
                                                       " ",
                                                       245.0f,
                                                       595.0f,
                                                       345.0f,
                                                       45.0f);
  if(_mainWinShowClockChoice!=null)
    {
      _mainWinShowClockChoice.UseStandardHeight(true);

      _mainWinShowClockChoice.SetFont("Main");
      _mainWinShowClockChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowClockChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowClockChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Last row of the second section, at y=650. It ends at 695.
  _mainWinShowBatteryTextText=w.GetFirstGroup().AddButton("ShowBatteryText",
                                                           Button.ButtonType.Text,
                                                           "MWIN_TEXBUT_NONE",
                                                           "Battery",
                                                           17.35f,
                                                           650.0f,
                                                           220.0f,
                                                           45.0f);
  if(_mainWinShowBatteryTextText!=null)
    {
      _mainWinShowBatteryTextText.UseStandardHeight(true);

      _mainWinShowBatteryTextText.SetFont("Main");
      _mainWinShowBatteryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowBatteryTextText.SetTextScale(0.9f,0.9f);
      _mainWinShowBatteryTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowBatteryTextText.SetTextLanguageToken("Display_Battery");
    }
  else
    worked=false;

  // Battery is a Choice here, stored in _mainWinShowBatteryChoice; the normal layout used a List.
  _mainWinShowBatteryChoice=w.GetFirstGroup().AddButton("ShowBattery",
                                                         Button.ButtonType.Choice,
                                                         "MWIN_TEXBUT_DEFAULT",
                                                         " ",
                                                         245.0f,
                                                         650.0f,
                                                         345.0f,
                                                         45.0f);
  if(_mainWinShowBatteryChoice!=null)
    {
      _mainWinShowBatteryChoice.UseStandardHeight(true);

      _mainWinShowBatteryChoice.SetFont("Main");
      _mainWinShowBatteryChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowBatteryChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowBatteryChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;





  // The card section starts at y=725, 30 below the battery row. Each label is 20 high and left
  // aligned, sitting 25 above its choice. Labels start at x=17.35 and choices at x=20.
  _mainWinAlignTextText=w.GetFirstGroup().AddButton("AlignText",
                                                     Button.ButtonType.Text,
                                                     "MWIN_TEXBUT_NONE",
                                                     "Card Alignment",
                                                     17.35f,
                                                     725.0f,
                                                     295.0f,
                                                     20.0f);
  if(_mainWinAlignTextText!=null)
    {
      _mainWinAlignTextText.SetFont("Main");
      _mainWinAlignTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinAlignTextText.SetTextScale(0.9f,0.9f);
      _mainWinAlignTextText.SetTextAlign(Font.TextAlign.Left);
      _mainWinAlignTextText.SetTextLanguageToken("Display_AlignText");
    }
  else
    worked=false;

  // Full-width choice from x 20 to 595 (20+575) at y=750, directly under its label.
  _mainWinAlignChoice=w.GetFirstGroup().AddButton("Align",
                                                   Button.ButtonType.Choice,
                                                   "MWIN_TEXBUT_DEFAULT",
                                                   " ",
                                                   20.0f,
                                                   750.0f,
                                                   575.0f,
                                                   45.0f);
  if(_mainWinAlignChoice!=null)
    {
      _mainWinAlignChoice.UseStandardHeight(true);

      _mainWinAlignChoice.SetFont("Main");
      _mainWinAlignChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinAlignChoice.SetTextScale(1.0f, 1.0f);
      _mainWinAlignChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Label 80 below the previous label (725 to 805), giving room for the 45-high choice between
  // them.
  _mainWinSpacingTextText=w.GetFirstGroup().AddButton("SpacingText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Card Spacing",
                                                       17.35f,
                                                       805.0f,
                                                       295.0f,
                                                       20.0f);
  if(_mainWinSpacingTextText!=null)
    {
      _mainWinSpacingTextText.SetFont("Main");
      _mainWinSpacingTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinSpacingTextText.SetTextScale(0.9f,0.9f);
      _mainWinSpacingTextText.SetTextAlign(Font.TextAlign.Left);
      _mainWinSpacingTextText.SetTextLanguageToken("Display_SpacingText");
    }
  else
    worked=false;

  // Spacing choice at y=830, again 25 below its label.
  _mainWinSpacingChoice=w.GetFirstGroup().AddButton("Spacing",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     20.0f,
                                                     830.0f,
                                                     575.0f,
                                                     45.0f);
  if(_mainWinSpacingChoice!=null)
    {
      _mainWinSpacingChoice.UseStandardHeight(true);

      _mainWinSpacingChoice.SetFont("Main");
      _mainWinSpacingChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinSpacingChoice.SetTextScale(1.0f, 1.0f);
      _mainWinSpacingChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The label is 580 wide because its text is longer. It starts 95 below the spacing label, at
  // y=900.
  _mainWinDeckNumTextText=w.GetFirstGroup().AddButton("DeckNumText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Number of Cards in Deck Indicator",
                                                       17.35f,
                                                       900.0f,
                                                       580.0f,
                                                       20.0f);
   if(_mainWinDeckNumTextText!=null)
    {
      _mainWinDeckNumTextText.SetFont("Main");
      _mainWinDeckNumTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinDeckNumTextText.SetTextScale(0.9f,0.9f);
      _mainWinDeckNumTextText.SetTextAlign(Font.TextAlign.Left);
      _mainWinDeckNumTextText.SetTextLanguageToken("Display_DeckNumText");
    }
   else
    worked=false;

  // The last row of the layout, from y=925 to 970. SetExtraSize in the window builder reaches 990
  // to cover it.
  _mainWinDeckNumChoice=w.GetFirstGroup().AddButton("DeckNum",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     20.0f,
                                                     925.0f,
                                                     575.0f,
                                                     45.0f);
  if(_mainWinDeckNumChoice!=null)
    {
      _mainWinDeckNumChoice.UseStandardHeight(true);

      _mainWinDeckNumChoice.SetFont("Main");
      _mainWinDeckNumChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinDeckNumChoice.SetTextScale(1.0f, 1.0f);
      _mainWinDeckNumChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;




  // Created after the card section but placed at y=250. That is the 55 step after the status-bar
  // row at 195, in the gap left in the first section.
  _mainWinHideTypeTextText=w.GetFirstGroup().AddButton("HideTypeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Hide Type",
                                                        17.35f,
                                                        250.0f,
                                                        220.0f,
                                                        45.0f);
  if(_mainWinHideTypeTextText!=null)
    {
      _mainWinHideTypeTextText.UseStandardHeight(true);

      _mainWinHideTypeTextText.SetFont("Main");
      _mainWinHideTypeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideTypeTextText.SetTextScale(0.9f,0.9f);
      _mainWinHideTypeTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideTypeTextText.SetTextLanguageToken("Display_HideType");
    }
  else
    worked=false;

  // Hide-type choice at 245..590, y=250.
  _mainWinHideTypeChoice=w.GetFirstGroup().AddButton("HideType",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      245.0f,
                                                      250.0f,
                                                      345.0f,
                                                      45.0f);
  if(_mainWinHideTypeChoice!=null)
    {
      _mainWinHideTypeChoice.UseStandardHeight(true);

      _mainWinHideTypeChoice.SetFont("Main");
      _mainWinHideTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideTypeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideTypeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;






  // Menu-bar size row at y=305. Only the phone layouts create this pair.
  _mainWinMenuSizeTextText=w.GetFirstGroup().AddButton("MenuSizeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Menu Bar Size",
                                                        17.35f,
                                                        305.0f,
                                                        220.0f,
                                                        45.0f);
  if(_mainWinMenuSizeTextText!=null)
    {
      _mainWinMenuSizeTextText.UseStandardHeight(true);

      _mainWinMenuSizeTextText.SetFont("Main");
      _mainWinMenuSizeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinMenuSizeTextText.SetTextScale(0.9f,0.9f);
      _mainWinMenuSizeTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinMenuSizeTextText.SetTextLanguageToken("Display_MenuSize");
    }
  else
    worked=false;

  // Menu size choice; the tablet builders have no equivalent.
  _mainWinMenuSizeChoice=w.GetFirstGroup().AddButton("MenuSize",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      245.0f,
                                                      305.0f,
                                                      345.0f,
                                                      45.0f);
  if(_mainWinMenuSizeChoice!=null)
    {
      _mainWinMenuSizeChoice.UseStandardHeight(true);

      _mainWinMenuSizeChoice.SetFont("Main");
      _mainWinMenuSizeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinMenuSizeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinMenuSizeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=360.02 is the last row of the first section. It ends at 405.02, before the second section
  // starts at 430.
  _mainWinMenuPosTextText=w.GetFirstGroup().AddButton("MenuPosText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Menu Bar Pos.",
                                                       17.35f,
                                                       360.02f,
                                                       220.0f,
                                                       45.0f);
  if(_mainWinMenuPosTextText!=null)
    {
      _mainWinMenuPosTextText.UseStandardHeight(true);

      _mainWinMenuPosTextText.SetFont("Main");
      _mainWinMenuPosTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinMenuPosTextText.SetTextScale(0.9f,0.9f);
      _mainWinMenuPosTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinMenuPosTextText.SetTextLanguageToken("Display_MenuPos");
    }
  else
    worked=false;

  // Last control created in this method.
  _mainWinMenuPosChoice=w.GetFirstGroup().AddButton("MenuPos",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     245.0f,
                                                     360.02f,
                                                     345.0f,
                                                     45.0f);
  if(_mainWinMenuPosChoice!=null)
    {
      _mainWinMenuPosChoice.UseStandardHeight(true);

      _mainWinMenuPosChoice.SetFont("Main");
      _mainWinMenuPosChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinMenuPosChoice.SetTextScale(1.0f, 1.0f);
      _mainWinMenuPosChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;









  // One log line for any number of failed controls. Whatever was created stays in the window and
  // in its field.
  if(worked==false)
    {
      Log.Error("Could not add button(s) to window");
      return(false);
    }
  return(true);
  } // AddMainWinWindowButtonsToWindowIPhonePortrait()
#endregion


/// <summary>
/// Creates the phone landscape window. It has the same title bar, hide button, strings and tokens
/// as the portrait version, but a different position and a larger extra height for its 65-high
/// rows. Returns null if AddWindow fails.
/// </summary>
public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c) // Add iPhone window.
#region Function
  {
   _mainWinWindow=null;

   // y=55 with height 425, so the bottom edge is again at 480.
   Window.CreateInfo ci=new Window.CreateInfo
     {
      Type=Window.WindowType.Normal,
      X=0.0f,
      Y=55.0f,
      W=640.0f,
      H=425.0f,

      Moveable=Window.MoveableType.NotMoveable,
      HasHideButton=true,
      HasExtraButton=false,
      HasTitleBar=true,

      TitleTexbutId="MWIN_TEXBUT_DEFAULT",
      HideTexbutId="MWIN_TEXBUT_DEFAULT",
      ExtraTexbutId=null,
      BackTexbutId="MWIN_TEXBUT_DEFAULT",

      TitleFontId="Main",
      TitleStr="Display Options",
      HideButtonStr="Back",
      ExtraButtonStr=null,

      TitleLangToken="Options_DisplayTitle",
      HideButtonLangToken="Common_ButtonGoBack",
      ExtraButtonLangToken=null
     };


   // Sets the collection to PhoneLandscape before the window is added.
   c.SetScreenLayout(Program.Layout.PhoneLandscape);

   _mainWinWindow=c.AddWindow("MainWin",ci);
   if(_mainWinWindow==null)
    {
     Log.Error("Could not add window");
     return(null);
    }

   _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f,  0.7f);
   _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
   _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
   // The lowest row built below, the deck-number row, ends at y=1135 (1070+65). The window height
   // plus extra, 425+730=1155, reaches past it.
   _mainWinWindow.SetExtraSize(0.0f, 730.0f);

   // Logs on failure but continues to set the controller and return the window.
   if(AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow)==false)
     Log.Error("Could not add buttons to window");

   _mainWinWindow.SetController(this);

   return(_mainWinWindow);
  } // AddMainWinWindowToCollectionIPhoneLandscape()
#endregion

/// <summary>
/// Creates the phone landscape controls in w. Every row is a right-aligned label on the left and a
/// control on the right, each 65 high. The settings are grouped into blocks separated by larger
/// vertical gaps. Returns false for a null w or if any control failed.
/// </summary>
public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w) // Add iPhone window.
  #region Function
  {
   // Clears the same field list as the portrait builder. Normal-only and tablet-only fields keep
   // their current values.
   _mainWinBrightTextText=null;
   _mainWinBrightnessHScrollbar=null;
   _mainWinBrightnessInfoButton=null;
   _mainWinHideSystemBarTextText=null;
   _mainWinHideSystemBarChoice=null;
   _mainWinHideMenuBarTextText=null;
   _mainWinHideMenuChoice=null;
   _mainWinHideStatsbarTextText=null;
   _mainWinHideStatsbarChoice=null;
   _mainWinShowTimeTextText=null;
   _mainWinShowTimeChoice=null;
   _mainWinTimeFormatTextText=null;
   _mainWinTimeFormatChoice=null;
   _mainWinShowScoresTextText=null;
   _mainWinShowScoresChoice=null;
   _mainWinShowClockTextText=null;
   _mainWinShowClockChoice=null;
   _mainWinShowBatteryTextText=null;
   _mainWinShowBatteryChoice=null;
   _mainWinAlignTextText=null;
   _mainWinAlignChoice=null;
   _mainWinSpacingTextText=null;
   _mainWinSpacingChoice=null;
   _mainWinDeckNumTextText=null;
   _mainWinDeckNumChoice=null;
   _mainWinHideTypeTextText=null;
   _mainWinHideTypeChoice=null;
   _mainWinMenuSizeTextText=null;
   _mainWinMenuSizeChoice=null;
   _mainWinMenuPosTextText=null;
   _mainWinMenuPosChoice=null;

   if(w==null)
    {
     Log.Error("No window");
     return(false);
    }

  bool worked=true;

  // Labels here span x 5 to 210 (5+205) at text scale 1.0, unlike portrait's 0.9. This layout
  // never calls UseStandardHeight.
  _mainWinBrightTextText=w.GetFirstGroup().AddButton("BrightText",
                                                      Button.ButtonType.Text,
                                                      "MWIN_TEXBUT_NONE",
                                                      "Brightness",
                                                      5.0f,
                                                      15.0f,
                                                      205.0f,
                                                      65.0f);
   if(_mainWinBrightTextText!=null)
     {
       _mainWinBrightTextText.SetFont("Main");
       _mainWinBrightTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
       _mainWinBrightTextText.SetTextScale(1.0f, 1.0f);
       _mainWinBrightTextText.SetTextAlign(Font.TextAlign.Right);
       _mainWinBrightTextText.SetTextLanguageToken("Tips_Title_Brightness_Mobile");
     }
   else
     worked=false;

  // The slider spans 215 to 520 (215+305). The info button starts 15 later, at x=535.
  _mainWinBrightnessHScrollbar=w.GetFirstGroup().AddHorzScrollbar("Brightness",
                                                                   "MWIN_TEXBUT_DEFAULT",
                                                                   "",
                                                                   215.0f,
                                                                   15.0f,
                                                                   305.0f,
                                                                   65.0f);
  if(_mainWinBrightnessHScrollbar!=null)
    {
      _mainWinBrightnessHScrollbar.SetFont("Main");
      _mainWinBrightnessHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBrightnessHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinBrightnessHScrollbar.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Info button from 535 to 595, on the same y=15 row.
  _mainWinBrightnessInfoButton=w.GetFirstGroup().AddButton("BrightnessInfo",
                                                            Button.ButtonType.PushButton,
                                                            "MWIN_TEXBUT_DEFAULT",
                                                            "?",
                                                            535.0f,
                                                            15.0f,
                                                            60.0f,
                                                            65.0f);
  if(_mainWinBrightnessInfoButton!=null)
    {
      // This call asks only for the standard width; portrait also asked for the standard height.
      _mainWinBrightnessInfoButton.UseStandardWidth(true);

      _mainWinBrightnessInfoButton.SetFont("Main");
      _mainWinBrightnessInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBrightnessInfoButton.SetTextScale(1.0f, 1.0f);
      _mainWinBrightnessInfoButton.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;





  // y=100 begins rows stepping by 70: 100, 170, 240, 310, 380, 450. Choices span 215 to 595
  // (215+380).
  _mainWinHideSystemBarTextText=w.GetFirstGroup().AddButton("HideSystemBarText",
                                                             Button.ButtonType.Text,
                                                             "MWIN_TEXBUT_NONE",
                                                             "Hide System Bar",
                                                             5.0f,
                                                             100.0f,
                                                             205.0f,
                                                             65.0f);
  if(_mainWinHideSystemBarTextText!=null)
    {
      _mainWinHideSystemBarTextText.SetFont("Main");
      _mainWinHideSystemBarTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideSystemBarTextText.SetTextScale(1.0f, 1.0f);
      _mainWinHideSystemBarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideSystemBarTextText.SetTextLanguageToken("Display_HideSystemBar");
    }
  else
    worked=false;

  // System-bar choice at 215..595.
  _mainWinHideSystemBarChoice=w.GetFirstGroup().AddButton("HideSystemBar",
                                                           Button.ButtonType.Choice,
                                                           "MWIN_TEXBUT_DEFAULT",
                                                           " ",
                                                           215.0f,
                                                           100.0f,
                                                           380.0f,
                                                           65.0f);
  if(_mainWinHideSystemBarChoice!=null)
    {
      _mainWinHideSystemBarChoice.SetFont("Main");
      _mainWinHideSystemBarChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideSystemBarChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideSystemBarChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Hide Menu Bar label at y=170; its choice goes into the shared _mainWinHideMenuChoice.
  _mainWinHideMenuBarTextText=w.GetFirstGroup().AddButton("HideMenuBarText",
                                                           Button.ButtonType.Text,
                                                           "MWIN_TEXBUT_NONE",
                                                           "Hide Menu Bar",
                                                           5.0f,
                                                           170.0f,
                                                           205.0f,
                                                           65.0f);
  if(_mainWinHideMenuBarTextText!=null)
    {
      _mainWinHideMenuBarTextText.SetFont("Main");
      _mainWinHideMenuBarTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideMenuBarTextText.SetTextScale(1.0f, 1.0f);
      _mainWinHideMenuBarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideMenuBarTextText.SetTextLanguageToken("Display_HideMenuBar");
    }
  else
    worked=false;

  // The shared "HideMenu" choice at 215..595, y=170.
  _mainWinHideMenuChoice=w.GetFirstGroup().AddButton("HideMenu",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      215.0f,
                                                      170.0f,
                                                      380.0f,
                                                      65.0f);
  if(_mainWinHideMenuChoice!=null)
    {
      _mainWinHideMenuChoice.SetFont("Main");
      _mainWinHideMenuChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideMenuChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideMenuChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=240. The rows for hide type (310), menu size (380) and menu position (450) are created later
  // but continue this 70 step.
  _mainWinHideStatsbarTextText=w.GetFirstGroup().AddButton("HideStatsbarText",
                                                            Button.ButtonType.Text,
                                                            "MWIN_TEXBUT_NONE",
                                                            "Hide Status Bar",
                                                            5.0f,
                                                            240.0f,
                                                            205.0f,
                                                            65.0f);
  if(_mainWinHideStatsbarTextText!=null)
    {
      _mainWinHideStatsbarTextText.SetFont("Main");
      _mainWinHideStatsbarTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideStatsbarTextText.SetTextScale(1.0f, 1.0f);
      _mainWinHideStatsbarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideStatsbarTextText.SetTextLanguageToken("Display_HideStatsbar");
    }
  else
    worked=false;

  // Status-bar choice, same geometry as the rows above.
  _mainWinHideStatsbarChoice=w.GetFirstGroup().AddButton("HideStatsbar",
                                                          Button.ButtonType.Choice,
                                                          "MWIN_TEXBUT_DEFAULT",
                                                          " ",
                                                          215.0f,
                                                          240.0f,
                                                          380.0f,
                                                          65.0f);
  if(_mainWinHideStatsbarChoice!=null)
    {
      _mainWinHideStatsbarChoice.SetFont("Main");
      _mainWinHideStatsbarChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideStatsbarChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideStatsbarChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // A second block starts 90 below the menu-position row (450 to 540). Its rows step by 70: 540,
  // 610, 680, 750, 820.
  _mainWinShowTimeTextText=w.GetFirstGroup().AddButton("ShowTimeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Game Time",
                                                        5.0f,
                                                        540.0f,
                                                        205.0f,
                                                        65.0f);
  if(_mainWinShowTimeTextText!=null)
     {
       _mainWinShowTimeTextText.SetFont("Main");
       _mainWinShowTimeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
       _mainWinShowTimeTextText.SetTextScale(1.0f, 1.0f);
       _mainWinShowTimeTextText.SetTextAlign(Font.TextAlign.Right);
       _mainWinShowTimeTextText.SetTextLanguageToken("Display_GameTime");
     }
  else
    worked=false;

  // Time choice at 215..595.
  _mainWinShowTimeChoice=w.GetFirstGroup().AddButton("ShowTime",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      215.0f,
                                                      540.0f,
                                                      380.0f,
                                                      65.0f);
  if(_mainWinShowTimeChoice!=null)
    {
      _mainWinShowTimeChoice.SetFont("Main");
      _mainWinShowTimeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowTimeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowTimeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // "Format" label at y=610.
  _mainWinTimeFormatTextText=w.GetFirstGroup().AddButton("TimeFormatText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Format",
                                                          5.0f,
                                                          610.0f,
                                                          205.0f,
                                                          65.0f);
   if(_mainWinTimeFormatTextText!=null)
     {
       _mainWinTimeFormatTextText.SetFont("Main");
       _mainWinTimeFormatTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
       _mainWinTimeFormatTextText.SetTextScale(1.0f, 1.0f);
       _mainWinTimeFormatTextText.SetTextAlign(Font.TextAlign.Right);
       _mainWinTimeFormatTextText.SetTextLanguageToken("Display_Format");
     }
   else
     worked=false;

  // Format choice, same geometry.
  _mainWinTimeFormatChoice=w.GetFirstGroup().AddButton("TimeFormat",
                                                        Button.ButtonType.Choice,
                                                        "MWIN_TEXBUT_DEFAULT",
                                                        " ",
                                                        215.0f,
                                                        610.0f,
                                                        380.0f,
                                                        65.0f);
  if(_mainWinTimeFormatChoice!=null)
    {
      _mainWinTimeFormatChoice.SetFont("Main");
      _mainWinTimeFormatChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinTimeFormatChoice.SetTextScale(1.0f, 1.0f);
      _mainWinTimeFormatChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=680.
  _mainWinShowScoresTextText=w.GetFirstGroup().AddButton("ShowScoresText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Game Score",
                                                          5.0f,
                                                          680.0f,
                                                          205.0f,
                                                          65.0f);
  if(_mainWinShowScoresTextText!=null)
    {
      _mainWinShowScoresTextText.SetFont("Main");
      _mainWinShowScoresTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowScoresTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowScoresTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowScoresTextText.SetTextLanguageToken("Display_GameScore");
    }
  else
    worked=false;

  // Score choice at 215..595.
  _mainWinShowScoresChoice=w.GetFirstGroup().AddButton("ShowScores",
                                                        Button.ButtonType.Choice,
                                                        "MWIN_TEXBUT_DEFAULT",
                                                        " ",
                                                        215.0f,
                                                        680.0f,
                                                        380.0f,
                                                        65.0f);
  if(_mainWinShowScoresChoice!=null)
    {
      _mainWinShowScoresChoice.SetFont("Main");
      _mainWinShowScoresChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowScoresChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowScoresChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Clock label with token "Display_Clock" at y=750.
  _mainWinShowClockTextText=w.GetFirstGroup().AddButton("ShowClockText",
                                                         Button.ButtonType.Text,
                                                         "MWIN_TEXBUT_NONE",
                                                         "Clock",
                                                         5.0f,
                                                         750.0f,
                                                         205.0f,
                                                         65.0f);
  if(_mainWinShowClockTextText!=null)
    {
      _mainWinShowClockTextText.SetFont("Main");
      _mainWinShowClockTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowClockTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowClockTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowClockTextText.SetTextLanguageToken("Display_Clock");
    }
  else
    worked=false;

  // Clock choice, same geometry.
  _mainWinShowClockChoice=w.GetFirstGroup().AddButton("ShowClock",
                                                       Button.ButtonType.Choice,
                                                       "MWIN_TEXBUT_DEFAULT",
                                                       " ",
                                                       215.0f,
                                                       750.0f,
                                                       380.0f,
                                                       65.0f);
  if(_mainWinShowClockChoice!=null)
    {
      _mainWinShowClockChoice.SetFont("Main");
      _mainWinShowClockChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowClockChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowClockChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=820, the last row of this block.
  _mainWinShowBatteryTextText=w.GetFirstGroup().AddButton("ShowBatteryText",
                                                           Button.ButtonType.Text,
                                                           "MWIN_TEXBUT_NONE",
                                                           "Battery",
                                                           5.0f,
                                                           820.0f,
                                                           205.0f,
                                                           65.0f);
  if(_mainWinShowBatteryTextText!=null)
    {
      _mainWinShowBatteryTextText.SetFont("Main");
      _mainWinShowBatteryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowBatteryTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowBatteryTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowBatteryTextText.SetTextLanguageToken("Display_Battery");
    }
  else
    worked=false;

  // Battery Choice stored in _mainWinShowBatteryChoice, as in every non-normal layout.
  _mainWinShowBatteryChoice=w.GetFirstGroup().AddButton("ShowBattery",
                                                         Button.ButtonType.Choice,
                                                         "MWIN_TEXBUT_DEFAULT",
                                                         " ",
                                                         215.0f,
                                                         820.0f,
                                                         380.0f,
                                                         65.0f);
  if(_mainWinShowBatteryChoice!=null)
    {
      _mainWinShowBatteryChoice.SetFont("Main");
      _mainWinShowBatteryChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowBatteryChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowBatteryChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The card block starts 90 below the battery row (820 to 910). It keeps the same side-by-side
  // layout as the other blocks.
  _mainWinAlignTextText=w.GetFirstGroup().AddButton("AlignText",
                                                     Button.ButtonType.Text,
                                                     "MWIN_TEXBUT_NONE",
                                                     "Card Alignment",
                                                     5.0f,
                                                     910.0f,
                                                     205.0f,
                                                     65.0f);
  if(_mainWinAlignTextText!=null)
    {
      _mainWinAlignTextText.SetFont("Main");
      _mainWinAlignTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinAlignTextText.SetTextScale(1.0f, 1.0f);
      _mainWinAlignTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinAlignTextText.SetTextLanguageToken("Display_AlignText");
    }
  else
    worked=false;

  // Alignment choice at 215..595.
  _mainWinAlignChoice=w.GetFirstGroup().AddButton("Align",
                                                   Button.ButtonType.Choice,
                                                   "MWIN_TEXBUT_DEFAULT",
                                                   " ",
                                                   215.0f,
                                                   910.0f,
                                                   380.0f,
                                                   65.0f);
  if(_mainWinAlignChoice!=null)
    {
      _mainWinAlignChoice.SetFont("Main");
      _mainWinAlignChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinAlignChoice.SetTextScale(1.0f, 1.0f);
      _mainWinAlignChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=980, one 70 step below the alignment row.
  _mainWinSpacingTextText=w.GetFirstGroup().AddButton("SpacingText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Card Spacing",
                                                       5.0f,
                                                       980.0f,
                                                       205.0f,
                                                       65.0f);
  if(_mainWinSpacingTextText!=null)
    {
      _mainWinSpacingTextText.SetFont("Main");
      _mainWinSpacingTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinSpacingTextText.SetTextScale(1.0f, 1.0f);
      _mainWinSpacingTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinSpacingTextText.SetTextLanguageToken("Display_SpacingText");
    }
  else
    worked=false;

  // Spacing choice, same geometry.
  _mainWinSpacingChoice=w.GetFirstGroup().AddButton("Spacing",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     215.0f,
                                                     980.0f,
                                                     380.0f,
                                                     65.0f);
  if(_mainWinSpacingChoice!=null)
    {
      _mainWinSpacingChoice.SetFont("Main");
      _mainWinSpacingChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinSpacingChoice.SetTextScale(1.0f, 1.0f);
      _mainWinSpacingChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The label is widened to 380 (10 to 390) for its long text, 90 below the spacing row.
  _mainWinDeckNumTextText=w.GetFirstGroup().AddButton("DeckNumText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Number of Cards in Deck Indicator",
                                                       10.0f,
                                                       1070.0f,
                                                       380.0f,
                                                       65.0f);
  if(_mainWinDeckNumTextText!=null)
    {
      _mainWinDeckNumTextText.SetFont("Main");
      _mainWinDeckNumTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinDeckNumTextText.SetTextScale(1.0f, 1.0f);
      _mainWinDeckNumTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinDeckNumTextText.SetTextLanguageToken("Display_DeckNumText");
    }
  else
    worked=false;

  // The choice is narrowed to 200 (395 to 595) so it ends at the same right edge as the others. It
  // is the lowest control, ending at y=1135.
  _mainWinDeckNumChoice=w.GetFirstGroup().AddButton("DeckNum",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     395.0f,
                                                     1070.0f,
                                                     200.0f,
                                                     65.0f);
  if(_mainWinDeckNumChoice!=null)
    {
      _mainWinDeckNumChoice.SetFont("Main");
      _mainWinDeckNumChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinDeckNumChoice.SetTextScale(1.0f, 1.0f);
      _mainWinDeckNumChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Created here but placed at y=310, directly after the status-bar row at 240.
  _mainWinHideTypeTextText=w.GetFirstGroup().AddButton("HideTypeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Hide Type",
                                                        5.0f,
                                                        310.0f,
                                                        205.0f,
                                                        65.0f);
  if(_mainWinHideTypeTextText!=null)
    {
      _mainWinHideTypeTextText.SetFont("Main");
      _mainWinHideTypeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideTypeTextText.SetTextScale(1.0f, 1.0f);
      _mainWinHideTypeTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideTypeTextText.SetTextLanguageToken("Display_HideType");
    }
  else
    worked=false;

  // Hide-type choice at 215..595.
  _mainWinHideTypeChoice=w.GetFirstGroup().AddButton("HideType",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      215.0f,
                                                      310.0f,
                                                      380.0f,
                                                      65.0f);
  if(_mainWinHideTypeChoice!=null)
    {
      _mainWinHideTypeChoice.SetFont("Main");
      _mainWinHideTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideTypeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideTypeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Menu size pair at y=380; only the phone builders create it.
  _mainWinMenuSizeTextText=w.GetFirstGroup().AddButton("MenuSizeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Menu Bar Size",
                                                        5.0f,
                                                        380.0f,
                                                        205.0f,
                                                        65.0f);
  if(_mainWinMenuSizeTextText!=null)
    {
      _mainWinMenuSizeTextText.SetFont("Main");
      _mainWinMenuSizeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinMenuSizeTextText.SetTextScale(1.0f, 1.0f);
      _mainWinMenuSizeTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinMenuSizeTextText.SetTextLanguageToken("Display_MenuSize");
    }
  else
    worked=false;

  // Menu size choice, same geometry.
  _mainWinMenuSizeChoice=w.GetFirstGroup().AddButton("MenuSize",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      215.0f,
                                                      380.0f,
                                                      380.0f,
                                                      65.0f);
  if(_mainWinMenuSizeChoice!=null)
    {
      _mainWinMenuSizeChoice.SetFont("Main");
      _mainWinMenuSizeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinMenuSizeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinMenuSizeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=450 closes the first block. The second block starts 90 lower.
  _mainWinMenuPosTextText=w.GetFirstGroup().AddButton("MenuPosText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Menu Bar Pos.",
                                                       5.0f,
                                                       450.0f,
                                                       205.0f,
                                                       65.0f);
  if(_mainWinMenuPosTextText!=null)
    {
      _mainWinMenuPosTextText.SetFont("Main");
      _mainWinMenuPosTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinMenuPosTextText.SetTextScale(1.0f, 1.0f);
      _mainWinMenuPosTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinMenuPosTextText.SetTextLanguageToken("Display_MenuPos");
    }
  else
    worked=false;

  // Last control created in this method.
  _mainWinMenuPosChoice=w.GetFirstGroup().AddButton("MenuPos",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     215.0f,
                                                     450.0f,
                                                     380.0f,
                                                     65.0f);
  if(_mainWinMenuPosChoice!=null)
    {
      _mainWinMenuPosChoice.SetFont("Main");
      _mainWinMenuPosChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinMenuPosChoice.SetTextScale(1.0f, 1.0f);
      _mainWinMenuPosChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;











  // Logs once and returns false if any control failed; created controls remain.
  if(worked==false)
    {
      Log.Error("Could not add button(s) to window");
      return(false);
    }
  return(true);
  } // AddMainWinWindowButtonsToWindowIPhoneLandscape()
  #endregion

/// <summary>
/// Creates the tablet portrait window: a full 640x480 window at the origin with no title bar. Its
/// CreateInfo is identical to the normal layout's; only the collection layout set before AddWindow
/// and the button builder differ. Returns null if AddWindow fails.
/// </summary>
public Window AddMainWinWindowToCollectionIPadPortrait(Collection c) // Add iPad window.
  #region Function
  {
   _mainWinWindow=null;

   // No title bar, hide button or extra button, and no strings or language tokens.
   Window.CreateInfo ci=new Window.CreateInfo
     {
      Type=Window.WindowType.Normal,
      X=0.0f,
      Y=0.0f,
      W=640.0f,
      H=480.0f,

      Moveable=Window.MoveableType.NotMoveable,
      HasHideButton=false,
      HasExtraButton=false,
      HasTitleBar=false,

      TitleTexbutId="MWIN_TEXBUT_NONE",
      HideTexbutId=null,
      ExtraTexbutId=null,
      BackTexbutId="MWIN_TEXBUT_NONE",

      TitleFontId="MWIN_FONT_DEFAULT",
      TitleStr=null,
      HideButtonStr=null,
      ExtraButtonStr=null,

      TitleLangToken=null,
      HideButtonLangToken=null,
      ExtraButtonLangToken=null
     };


   // Sets the collection to TabletPortrait before the window is added.
   c.SetScreenLayout(Program.Layout.TabletPortrait);

   _mainWinWindow=c.AddWindow("MainWin",ci);
   if(_mainWinWindow==null)
    {
     Log.Error("Could not add window");
     return(null);
    }

   _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f,  1.0f);
   _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
   _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
   // Zero extra size. The lowest control below ends at y=436, inside the 480-high window.
   _mainWinWindow.SetExtraSize(0.0f, 0.0f);

   // Failure is only logged; the window is still returned with its controller set.
   if(AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow)==false)
     Log.Error("Could not add buttons to window");

   _mainWinWindow.SetController(this);

   return(_mainWinWindow);
  } // AddMainWinWindowToCollectionIPadPortrait()
  #endregion

/// <summary>
/// Creates the tablet portrait controls in w. Three brightness sliders carry their own text and sit
/// near the top, followed by 21-high label and choice rows, all over a background button. Returns
/// false for a null w or if any control failed, after attempting them all.
/// </summary>
public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w) // Add iPad window.
  #region Function
  {
   // This list includes _mainWinBgButton and the three tablet sliders. It omits
   // _mainWinBrightTextText and the menu-size fields, which this layout does not create.
   _mainWinBgButton=null;

   _mainWinBrightnessHScrollbar=null;
   _mainWinBrightnessInfoButton=null;
   _mainWinCardsBrightnessHScrollbar=null;
   _mainWinBgBrightnessHScrollbar=null;

   _mainWinHideSystemBarTextText=null;
   _mainWinHideSystemBarChoice=null;
   _mainWinHideMenuBarTextText=null;
   _mainWinHideMenuChoice=null;
   _mainWinHideStatsbarTextText=null;
   _mainWinHideStatsbarChoice=null;
   _mainWinShowTimeTextText=null;
   _mainWinShowTimeChoice=null;
   _mainWinTimeFormatTextText=null;
   _mainWinTimeFormatChoice=null;
   _mainWinShowScoresTextText=null;
   _mainWinShowScoresChoice=null;
   _mainWinShowClockTextText=null;
   _mainWinShowClockChoice=null;
   _mainWinShowBatteryTextText=null;
   _mainWinShowBatteryChoice=null;
   _mainWinAlignTextText=null;
   _mainWinAlignChoice=null;
   _mainWinSpacingTextText=null;
   _mainWinSpacingChoice=null;
   _mainWinDeckNumTextText=null;
   _mainWinDeckNumChoice=null;
   _mainWinHideTypeTextText=null;
   _mainWinHideTypeChoice=null;
   _mainWinMenuPosTextText=null;
   _mainWinMenuPosChoice=null;

   if(w==null)
    {
     Log.Error("No window");
     return(false);
    }

  // A failed control turns this false without stopping the controls that follow.
  bool worked=true;

  // The background spans x 15 to 625 (15+610) and y 30 to 440 (30+410). The lowest row, at
  // 415+21=436, fits inside it.
  _mainWinBgButton=w.GetFirstGroup().AddButton("Bg",
                                                       Button.ButtonType.PushButton,
                                                       "Back1",
                                                       "",
                                                       15.0f,
                                                       30.0f,
                                                       610.0f,
                                                       410.0f);
  if(_mainWinBgButton!=null)
    {
      _mainWinBgButton.SetFont("Main");
      _mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBgButton.SetTextScale(1.0f, 1.0f);
      _mainWinBgButton.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The slider carries "Overall Brightness" and its token itself, spanning 25 to 550 (25+525) at
  // y=35. There is no separate label.
  _mainWinBrightnessHScrollbar=w.GetFirstGroup().AddHorzScrollbar("Brightness",
                                                                          "MWIN_TEXBUT_DEFAULT",
                                                                          "Overall Brightness",
                                                                          25.0f,
                                                                          35.0f,
                                                                          525.0f,
                                                                          21.0f);
  if(_mainWinBrightnessHScrollbar!=null)
    {
      _mainWinBrightnessHScrollbar.SetFont("Main");
      _mainWinBrightnessHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBrightnessHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinBrightnessHScrollbar.SetTextAlign(Font.TextAlign.Center);
      _mainWinBrightnessHScrollbar.SetTextLanguageToken("Display_OverallBrightness");
    }
  else
    worked=false;

  // The info button spans 565 to 610 and y 40 to 75. That is taller than the 21-high sliders
  // beside it, so it sits alongside both slider rows.
  _mainWinBrightnessInfoButton=w.GetFirstGroup().AddButton("BrightnessInfo",
                                                                   Button.ButtonType.PushButton,
                                                                   "MWIN_TEXBUT_DEFAULT",
                                                                   "?",
                                                                   565.0f,
                                                                   40.0f,
                                                                   45.0f,
                                                                   35.0f);
  if(_mainWinBrightnessInfoButton!=null)
    {
      _mainWinBrightnessInfoButton.SetFont("Main");
      _mainWinBrightnessInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBrightnessInfoButton.SetTextScale(1.0f, 1.0f);
      _mainWinBrightnessInfoButton.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;


  // Two half-width sliders at y=60: cards spans 25 to 280 (25+255), then background brightness
  // starts 15 later.
  _mainWinCardsBrightnessHScrollbar=w.GetFirstGroup().AddHorzScrollbar("CardsBrightness",
                                                                       "MWIN_TEXBUT_DEFAULT",
                                                                       "Cards Brightness",
                                                                       25.0f,
                                                                       60.0f,
                                                                       255.0f,
                                                                       21.0f);
  if(_mainWinCardsBrightnessHScrollbar!=null)
    {
      _mainWinCardsBrightnessHScrollbar.SetFont("Main");
      _mainWinCardsBrightnessHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinCardsBrightnessHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinCardsBrightnessHScrollbar.SetTextAlign(Font.TextAlign.Center);
      _mainWinCardsBrightnessHScrollbar.SetTextLanguageToken("Display_CardsBrightness");
    }
  else
    worked=false;

  // Background brightness slider from 295 to 550, ending at the same x as the overall slider above
  // it.
  _mainWinBgBrightnessHScrollbar=w.GetFirstGroup().AddHorzScrollbar("BgBrightness",
                                                                    "MWIN_TEXBUT_DEFAULT",
                                                                    "Background Brightness",
                                                                    295.0f,
                                                                    60.0f,
                                                                    255.0f,
                                                                    21.0f);
  if(_mainWinBgBrightnessHScrollbar!=null)
    {
      _mainWinBgBrightnessHScrollbar.SetFont("Main");
      _mainWinBgBrightnessHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBgBrightnessHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinBgBrightnessHScrollbar.SetTextAlign(Font.TextAlign.Center);
      _mainWinBgBrightnessHScrollbar.SetTextLanguageToken("Display_BgBrightness");
    }
  else
    worked=false;

  // Rows from here are 21 high and step by 25: 90, 115, 140, then 165 and 190 for rows created
  // later. Labels span 30 to 250, right aligned.
  _mainWinHideSystemBarTextText=w.GetFirstGroup().AddButton("HideSystemBarText",
                                                             Button.ButtonType.Text,
                                                             "MWIN_TEXBUT_NONE",
                                                             "Hide System Bar",
                                                             30.0f,
                                                             90.0f,
                                                             220.0f,
                                                             21.0f);
  if(_mainWinHideSystemBarTextText!=null)
    {
      _mainWinHideSystemBarTextText.SetFont("Main");
      _mainWinHideSystemBarTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideSystemBarTextText.SetTextScale(1.0f, 1.0f);
      _mainWinHideSystemBarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideSystemBarTextText.SetTextLanguageToken("Display_HideSystemBar");
    }
  else
    worked=false;

  // Choices span 255 to 610 (255+355).
  _mainWinHideSystemBarChoice=w.GetFirstGroup().AddButton("HideSystemBar",
                                                           Button.ButtonType.Choice,
                                                           "MWIN_TEXBUT_DEFAULT",
                                                           " ",
                                                           255.0f,
                                                           90.0f,
                                                           355.0f,
                                                           21.0f);
  if(_mainWinHideSystemBarChoice!=null)
    {
      _mainWinHideSystemBarChoice.SetFont("Main");
      _mainWinHideSystemBarChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideSystemBarChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideSystemBarChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Hide Menu Bar label; its choice goes into the shared _mainWinHideMenuChoice.
  _mainWinHideMenuBarTextText=w.GetFirstGroup().AddButton("HideMenuBarText",
                                                           Button.ButtonType.Text,
                                                           "MWIN_TEXBUT_NONE",
                                                           "Hide Menu Bar",
                                                           30.0f,
                                                           115.0f,
                                                           220.0f,
                                                           21.0f);
  if(_mainWinHideMenuBarTextText!=null)
    {
      _mainWinHideMenuBarTextText.SetFont("Main");
      _mainWinHideMenuBarTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideMenuBarTextText.SetTextScale(1.0f, 1.0f);
      _mainWinHideMenuBarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideMenuBarTextText.SetTextLanguageToken("Display_HideMenuBar");
    }
  else
    worked=false;

  // Shared "HideMenu" choice at y=115.
  _mainWinHideMenuChoice=w.GetFirstGroup().AddButton("HideMenu",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      255.0f,
                                                      115.0f,
                                                      355.0f,
                                                      21.0f);
	if(_mainWinHideMenuChoice!=null)
    {
      _mainWinHideMenuChoice.SetFont("Main");
      _mainWinHideMenuChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideMenuChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideMenuChoice.SetTextAlign(Font.TextAlign.Center);
    }
	else
    worked=false;

  // y=140. Hide type (165) and menu position (190) are created later but continue this 25 step.
  _mainWinHideStatsbarTextText=w.GetFirstGroup().AddButton("HideStatsbarText",
                                                            Button.ButtonType.Text,
                                                            "MWIN_TEXBUT_NONE",
                                                            "Hide Status Bar",
                                                            30.0f,
                                                            140.0f,
                                                            220.0f,
                                                            21.0f);
  if(_mainWinHideStatsbarTextText!=null)
    {
      _mainWinHideStatsbarTextText.SetFont("Main");
      _mainWinHideStatsbarTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideStatsbarTextText.SetTextScale(1.0f, 1.0f);
      _mainWinHideStatsbarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideStatsbarTextText.SetTextLanguageToken("Display_HideStatsbar");
    }
  else
    worked=false;

  // Status-bar choice at 255..610.
  _mainWinHideStatsbarChoice=w.GetFirstGroup().AddButton("HideStatsbar",
                                                          Button.ButtonType.Choice,
                                                          "MWIN_TEXBUT_DEFAULT",
                                                          " ",
                                                          255.0f,
                                                          140.0f,
                                                          355.0f,
                                                          21.0f);
  if(_mainWinHideStatsbarChoice!=null)
    {
      _mainWinHideStatsbarChoice.SetFont("Main");
      _mainWinHideStatsbarChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideStatsbarChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideStatsbarChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The second block starts at y=225, 35 below the menu-position row. It steps by 25: 225, 250,
  // 275, 300, 325.
  _mainWinShowTimeTextText=w.GetFirstGroup().AddButton("ShowTimeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Game Time",
                                                        30.0f,
                                                        225.0f,
                                                        220.0f,
                                                        21.0f);
  if(_mainWinShowTimeTextText!=null)
    {
      _mainWinShowTimeTextText.SetFont("Main");
      _mainWinShowTimeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowTimeTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowTimeTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowTimeTextText.SetTextLanguageToken("Display_GameTime");
    }
  else
    worked=false;

  // Time choice, same geometry.
  _mainWinShowTimeChoice=w.GetFirstGroup().AddButton("ShowTime",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      255.0f,
                                                      225.0f,
                                                      355.0f,
                                                      21.0f);
  if(_mainWinShowTimeChoice!=null)
    {
      _mainWinShowTimeChoice.SetFont("Main");
      _mainWinShowTimeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowTimeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowTimeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // "Format" label at y=250.
  _mainWinTimeFormatTextText=w.GetFirstGroup().AddButton("TimeFormatText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Format",
                                                          30.0f,
                                                          250.0f,
                                                          220.0f,
                                                          21.0f);
  if(_mainWinTimeFormatTextText!=null)
    {
      _mainWinTimeFormatTextText.SetFont("Main");
      _mainWinTimeFormatTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinTimeFormatTextText.SetTextScale(1.0f, 1.0f);
      _mainWinTimeFormatTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinTimeFormatTextText.SetTextLanguageToken("Display_Format");
    }
  else
    worked=false;

  // Format choice at 255..610.
  _mainWinTimeFormatChoice=w.GetFirstGroup().AddButton("TimeFormat",
                                                        Button.ButtonType.Choice,
                                                        "MWIN_TEXBUT_DEFAULT",
                                                        " ",
                                                        255.0f,
                                                        250.0f,
                                                        355.0f,
                                                        21.0f);
  if(_mainWinTimeFormatChoice!=null)
    {
      _mainWinTimeFormatChoice.SetFont("Main");
      _mainWinTimeFormatChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinTimeFormatChoice.SetTextScale(1.0f, 1.0f);
      _mainWinTimeFormatChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=275.
  _mainWinShowScoresTextText=w.GetFirstGroup().AddButton("ShowScoresText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Game Score",
                                                          30.0f,
                                                          275.0f,
                                                          220.0f,
                                                          21.0f);
  if(_mainWinShowScoresTextText!=null)
    {
      _mainWinShowScoresTextText.SetFont("Main");
      _mainWinShowScoresTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowScoresTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowScoresTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowScoresTextText.SetTextLanguageToken("Display_GameScore");
    }
  else
    worked=false;

  // Score choice, same geometry.
  _mainWinShowScoresChoice=w.GetFirstGroup().AddButton("ShowScores",
                                                        Button.ButtonType.Choice,
                                                        "MWIN_TEXBUT_DEFAULT",
                                                        " ",
                                                        255.0f,
                                                        275.0f,
                                                        355.0f,
                                                        21.0f);
  if(_mainWinShowScoresChoice!=null)
    {
      _mainWinShowScoresChoice.SetFont("Main");
      _mainWinShowScoresChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowScoresChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowScoresChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The clock label uses token "GN_Clock" here, as does the tablet landscape layout, not
  // "Display_Clock".
  _mainWinShowClockTextText=w.GetFirstGroup().AddButton("ShowClockText",
                                                         Button.ButtonType.Text,
                                                         "MWIN_TEXBUT_NONE",
                                                         "Clock",
                                                         30.0f,
                                                         300.0f,
                                                         220.0f,
                                                         21.0f);
  if(_mainWinShowClockTextText!=null)
    {
      _mainWinShowClockTextText.SetFont("Main");
      _mainWinShowClockTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowClockTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowClockTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowClockTextText.SetTextLanguageToken("GN_Clock");
    }
  else
    worked=false;

  // Clock choice at 255..610.
  _mainWinShowClockChoice=w.GetFirstGroup().AddButton("ShowClock",
                                                       Button.ButtonType.Choice,
                                                       "MWIN_TEXBUT_DEFAULT",
                                                       " ",
                                                       255.0f,
                                                       300.0f,
                                                       355.0f,
                                                       21.0f);
  if(_mainWinShowClockChoice!=null)
    {
      _mainWinShowClockChoice.SetFont("Main");
      _mainWinShowClockChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowClockChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowClockChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Battery label at y=325.
  _mainWinShowBatteryTextText=w.GetFirstGroup().AddButton("ShowBatteryText",
                                                           Button.ButtonType.Text,
                                                           "MWIN_TEXBUT_NONE",
                                                           "Battery",
                                                           30.0f,
                                                           325.0f,
                                                           220.0f,
                                                           21.0f);
  if(_mainWinShowBatteryTextText!=null)
    {
      _mainWinShowBatteryTextText.SetFont("Main");
      _mainWinShowBatteryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowBatteryTextText.SetTextScale(1.0f, 1.0f);
      _mainWinShowBatteryTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowBatteryTextText.SetTextLanguageToken("Display_Battery");
    }
  else
    worked=false;

  // Battery Choice stored in _mainWinShowBatteryChoice.
  _mainWinShowBatteryChoice=w.GetFirstGroup().AddButton("ShowBattery",
                                                         Button.ButtonType.Choice,
                                                         "MWIN_TEXBUT_DEFAULT",
                                                         " ",
                                                         255.0f,
                                                         325.0f,
                                                         355.0f,
                                                         21.0f);
  if(_mainWinShowBatteryChoice!=null)
    {
      _mainWinShowBatteryChoice.SetFont("Main");
      _mainWinShowBatteryChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinShowBatteryChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowBatteryChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The card block starts 30 below the battery row (325 to 355), with the same label and choice
  // columns.
  _mainWinAlignTextText=w.GetFirstGroup().AddButton("AlignText",
                                                     Button.ButtonType.Text,
                                                     "MWIN_TEXBUT_NONE",
                                                     "Card Alignment",
                                                     30.0f,
                                                     355.0f,
                                                     220.0f,
                                                     21.0f);
  if(_mainWinAlignTextText!=null)
    {
      _mainWinAlignTextText.SetFont("Main");
      _mainWinAlignTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinAlignTextText.SetTextScale(1.0f, 1.0f);
      _mainWinAlignTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinAlignTextText.SetTextLanguageToken("Display_AlignText");
    }
  else
    worked=false;

  // Alignment choice at 255..610.
  _mainWinAlignChoice=w.GetFirstGroup().AddButton("Align",
                                                   Button.ButtonType.Choice,
                                                   "MWIN_TEXBUT_DEFAULT",
                                                   " ",
                                                   255.0f,
                                                   355.0f,
                                                   355.0f,
                                                   21.0f);
  if(_mainWinAlignChoice!=null)
    {
      _mainWinAlignChoice.SetFont("Main");
      _mainWinAlignChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinAlignChoice.SetTextScale(1.0f, 1.0f);
      _mainWinAlignChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=380.
  _mainWinSpacingTextText=w.GetFirstGroup().AddButton("SpacingText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Card Spacing",
                                                       30.0f,
                                                       380.0f,
                                                       220.0f,
                                                       21.0f);
  if(_mainWinSpacingTextText!=null)
    {
      _mainWinSpacingTextText.SetFont("Main");
      _mainWinSpacingTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinSpacingTextText.SetTextScale(1.0f, 1.0f);
      _mainWinSpacingTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinSpacingTextText.SetTextLanguageToken("Display_SpacingText");
    }
  else
    worked=false;

  // Spacing choice, same geometry.
  _mainWinSpacingChoice=w.GetFirstGroup().AddButton("Spacing",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     255.0f,
                                                     380.0f,
                                                     355.0f,
                                                     21.0f);
  if(_mainWinSpacingChoice!=null)
    {
      _mainWinSpacingChoice.SetFont("Main");
      _mainWinSpacingChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinSpacingChoice.SetTextScale(1.0f, 1.0f);
      _mainWinSpacingChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The label widens to 420 (25 to 445) and starts 35 below the spacing row, at y=415.
  _mainWinDeckNumTextText=w.GetFirstGroup().AddButton("DeckNumText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Number of Cards in Deck Indicator",
                                                       25.0f,
                                                       415.0f,
                                                       420.0f,
                                                       21.0f);
   if(_mainWinDeckNumTextText!=null)
    {
      _mainWinDeckNumTextText.SetFont("Main");
      _mainWinDeckNumTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinDeckNumTextText.SetTextScale(1.0f, 1.0f);
      _mainWinDeckNumTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinDeckNumTextText.SetTextLanguageToken("Display_DeckNumText");
    }
   else
    worked=false;

  // The choice narrows to 160 (450 to 610), matching the right edge of the rows above. It ends at
  // y=436, inside the background.
  _mainWinDeckNumChoice=w.GetFirstGroup().AddButton("DeckNum",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     450.0f,
                                                     415.0f,
                                                     160.0f,
                                                     21.0f);
  if(_mainWinDeckNumChoice!=null)
    {
      _mainWinDeckNumChoice.SetFont("Main");
      _mainWinDeckNumChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinDeckNumChoice.SetTextScale(1.0f, 1.0f);
      _mainWinDeckNumChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;




  // Created here but placed at y=165, the 25 step after the status-bar row at 140.
  _mainWinHideTypeTextText=w.GetFirstGroup().AddButton("HideTypeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Hide Type",
                                                        30.0f,
                                                        165.0f,
                                                        220.0f,
                                                        21.0f);
  if(_mainWinHideTypeTextText!=null)
    {
      _mainWinHideTypeTextText.SetFont("Main");
      _mainWinHideTypeTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideTypeTextText.SetTextScale(1.0f, 1.0f);
      _mainWinHideTypeTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideTypeTextText.SetTextLanguageToken("Display_HideType");
    }
  else
    worked=false;

  // Hide-type choice at 255..610.
  _mainWinHideTypeChoice=w.GetFirstGroup().AddButton("HideType",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      255.0f,
                                                      165.0f,
                                                      355.0f,
                                                      21.0f);
  if(_mainWinHideTypeChoice!=null)
    {
      _mainWinHideTypeChoice.SetFont("Main");
      _mainWinHideTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinHideTypeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideTypeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;






  // Menu-bar position row at y=190. The tablet layouts create no menu-size row.
  _mainWinMenuPosTextText=w.GetFirstGroup().AddButton("MenuPosText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Menu Bar Pos.",
                                                       30.0f,
                                                       190.0f,
                                                       220.0f,
                                                       21.0f);
  if(_mainWinMenuPosTextText!=null)
    {
      _mainWinMenuPosTextText.SetFont("Main");
      _mainWinMenuPosTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinMenuPosTextText.SetTextScale(1.0f, 1.0f);
      _mainWinMenuPosTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinMenuPosTextText.SetTextLanguageToken("Display_MenuPos");
    }
  else
    worked=false;

  // Last control created in this method.
  _mainWinMenuPosChoice=w.GetFirstGroup().AddButton("MenuPos",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     255.0f,
                                                     190.0f,
                                                     355.0f,
                                                     21.0f);
  if(_mainWinMenuPosChoice!=null)
    {
      _mainWinMenuPosChoice.SetFont("Main");
      _mainWinMenuPosChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinMenuPosChoice.SetTextScale(1.0f, 1.0f);
      _mainWinMenuPosChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;













  // One log message for any number of failures; created controls and their fields remain.
  if(worked==false)
    {
      Log.Error("Could not add button(s) to window");
      return(false);
    }
  return(true);
  } // AddMainWinWindowButtonsToWindowIPadPortrait()
  #endregion

/// <summary>
/// Creates the tablet landscape window. It uses the same full-screen, title-less CreateInfo as the
/// normal and tablet portrait builders and sets the collection to TabletLandscape. Returns null if
/// AddWindow fails.
/// </summary>
public Window AddMainWinWindowToCollectionIPadLandscape(Collection c) // Add iPad window.
  #region Function
  {
   _mainWinWindow=null;

   // Full 640x480 at the origin, not moveable, with no title bar or title strings.
   Window.CreateInfo ci=new Window.CreateInfo
     {
      Type=Window.WindowType.Normal,
      X=0.0f,
      Y=0.0f,
      W=640.0f,
      H=480.0f,

      Moveable=Window.MoveableType.NotMoveable,
      HasHideButton=false,
      HasExtraButton=false,
      HasTitleBar=false,

      TitleTexbutId="MWIN_TEXBUT_NONE",
      HideTexbutId=null,
      ExtraTexbutId=null,
      BackTexbutId="MWIN_TEXBUT_NONE",

      TitleFontId="MWIN_FONT_DEFAULT",
      TitleStr=null,
      HideButtonStr=null,
      ExtraButtonStr=null,

      TitleLangToken=null,
      HideButtonLangToken=null,
      ExtraButtonLangToken=null
     };


   // Sets the collection to TabletLandscape before the window is added.
   c.SetScreenLayout(Program.Layout.TabletLandscape);

   _mainWinWindow=c.AddWindow("MainWin",ci);
   if(_mainWinWindow==null)
    {
     Log.Error("Could not add window");
     return(null);
    }

   // Title colour components and scale are all zero here, where the other title-less windows use
   // opaque white at scale 1.
   _mainWinWindow.SetTitleTextColour(0.0f, 0.0f, 0.0f,  0.0f);
   _mainWinWindow.SetTitleTextScale(0.0f, 0.0f);
   _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
   // No extra size; the lowest row ends at y=400 (370+30).
   _mainWinWindow.SetExtraSize(0.0f, 0.0f);

   // Failure is only logged; the controller is still set and the window returned.
   if(AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow)==false)
     Log.Error("Could not add buttons to window");

   _mainWinWindow.SetController(this);

   return(_mainWinWindow);
  } // AddMainWinWindowToCollectionIPadLandscape()
  #endregion

/// <summary>
/// Creates the tablet landscape controls in w. Three brightness sliders and an info button sit in
/// one row, followed by two columns of 30-high label and choice pairs, and then centred card rows,
/// all over a background button. Returns false for a null w or if any control failed.
/// </summary>
public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w) // Add iPad window.
  #region Function
  {
   // Same field list as the tablet portrait builder. Phone-only and normal-only fields keep their
   // current values.
   _mainWinBgButton=null;

   _mainWinBrightnessHScrollbar=null;
   _mainWinCardsBrightnessHScrollbar=null;
   _mainWinBgBrightnessHScrollbar=null;
   _mainWinBrightnessInfoButton=null;

   _mainWinHideSystemBarTextText=null;
   _mainWinHideSystemBarChoice=null;
   _mainWinHideMenuBarTextText=null;
   _mainWinHideMenuChoice=null;
   _mainWinHideStatsbarTextText=null;
   _mainWinHideStatsbarChoice=null;
   _mainWinShowTimeTextText=null;
   _mainWinShowTimeChoice=null;
   _mainWinTimeFormatTextText=null;
   _mainWinTimeFormatChoice=null;
   _mainWinShowScoresTextText=null;
   _mainWinShowScoresChoice=null;
   _mainWinShowClockTextText=null;
   _mainWinShowClockChoice=null;
   _mainWinShowBatteryTextText=null;
   _mainWinShowBatteryChoice=null;
   _mainWinAlignTextText=null;
   _mainWinAlignChoice=null;
   _mainWinSpacingTextText=null;
   _mainWinSpacingChoice=null;
   _mainWinDeckNumTextText=null;
   _mainWinDeckNumChoice=null;
   _mainWinHideTypeTextText=null;
   _mainWinHideTypeChoice=null;
   _mainWinMenuPosTextText=null;
   _mainWinMenuPosChoice=null;

   if(w==null)
    {
     Log.Error("No window");
     return(false);
    }

  // Accumulates failures across the controls below; each is still attempted.
  bool worked=true;


  // The background spans x 10 to 630 (10+620) and y 35 to 411 (35+376). The lowest row ends at
  // 400, inside it.
  _mainWinBgButton=w.GetFirstGroup().AddButton("Bg",
                                                       Button.ButtonType.PushButton,
                                                       "Back1",
                                                       "",
                                                       10.0f,
                                                       35.0f,
                                                       620.0f,
                                                       376.0f);
  if(_mainWinBgButton!=null)
    {
      _mainWinBgButton.SetFont("Main");
      _mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBgButton.SetTextScale(1.0f, 1.0f);
      _mainWinBgButton.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Three 180-wide sliders share y=43.35. Overall brightness spans 17.24 to 197.24.
  _mainWinBrightnessHScrollbar=w.GetFirstGroup().AddHorzScrollbar("Brightness",
                                                                          "MWIN_TEXBUT_DEFAULT",
                                                                          "Overall Brightness",
                                                                          17.24f,
                                                                          43.35f,
                                                                          180.0f,
                                                                          30.0f);
  if(_mainWinBrightnessHScrollbar!=null)
    {
      _mainWinBrightnessHScrollbar.SetFont("Main");
      _mainWinBrightnessHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBrightnessHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinBrightnessHScrollbar.SetTextAlign(Font.TextAlign.Center);
      _mainWinBrightnessHScrollbar.SetTextLanguageToken("Display_OverallBrightness");
    }
  else
    worked=false;

  // Cards slider from 205 to 385 (205+180), the middle of the three.
  _mainWinCardsBrightnessHScrollbar=w.GetFirstGroup().AddHorzScrollbar("CardsBrightness",
                                                                       "MWIN_TEXBUT_DEFAULT",
                                                                       "Cards Brightness",
                                                                       205.0f,
                                                                       43.35f,
                                                                       180.0f,
                                                                       30.0f);
  if(_mainWinCardsBrightnessHScrollbar!=null)
    {
      _mainWinCardsBrightnessHScrollbar.SetFont("Main");
      _mainWinCardsBrightnessHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinCardsBrightnessHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinCardsBrightnessHScrollbar.SetTextAlign(Font.TextAlign.Center);
      _mainWinCardsBrightnessHScrollbar.SetTextLanguageToken("Display_CardsBrightness");
    }
  else
    worked=false;

  // Background slider from 395 to 575, 10 after the cards slider.
  _mainWinBgBrightnessHScrollbar=w.GetFirstGroup().AddHorzScrollbar("BgBrightness",
                                                                    "MWIN_TEXBUT_DEFAULT",
                                                                    "Background Brightness",
                                                                    395.0f,
                                                                    43.35f,
                                                                    180.0f,
                                                                    30.0f);
  if(_mainWinBgBrightnessHScrollbar!=null)
    {
      _mainWinBgBrightnessHScrollbar.SetFont("Main");
      _mainWinBgBrightnessHScrollbar.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBgBrightnessHScrollbar.SetTextScale(1.0f, 1.0f);
      _mainWinBgBrightnessHScrollbar.SetTextAlign(Font.TextAlign.Center);
      _mainWinBgBrightnessHScrollbar.SetTextLanguageToken("Display_BgBrightness");
    }
  else
    worked=false;

  // The info button spans 585 to 624 (585+39), at the right end of the slider row.
  _mainWinBrightnessInfoButton=w.GetFirstGroup().AddButton("BrightnessInfo",
                                                                   Button.ButtonType.PushButton,
                                                                   "MWIN_TEXBUT_DEFAULT",
                                                                   "?",
                                                                   585.0f,
                                                                   43.35f,
                                                                   39.0f,
                                                                   30.0f);
  if(_mainWinBrightnessInfoButton!=null)
    {
      _mainWinBrightnessInfoButton.SetFont("Main");
      _mainWinBrightnessInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
      _mainWinBrightnessInfoButton.SetTextScale(1.0f, 1.0f);
      _mainWinBrightnessInfoButton.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Left column: labels span 12.42 to 154.84 (12.42+142.42) and choices span 157.42 to 349.84.
  // Left rows sit at y 95, 130, 175, 210, 245.
  _mainWinHideSystemBarTextText=w.GetFirstGroup().AddButton("HideSystemBarText",
                                                             Button.ButtonType.Text,
                                                             "MWIN_TEXBUT_NONE",
                                                             "Hide System Bar",
                                                             12.42f,
                                                             95.0f,
                                                             142.42f,
                                                             30.0f);
  if(_mainWinHideSystemBarTextText!=null)
    {
      _mainWinHideSystemBarTextText.SetFont("Main");
      _mainWinHideSystemBarTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinHideSystemBarTextText.SetTextScale(0.9f, 0.9f);
      _mainWinHideSystemBarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideSystemBarTextText.SetTextLanguageToken("Display_HideSystemBar");
    }
  else
    worked=false;

  // Left-column choice, 192.42 wide.
  _mainWinHideSystemBarChoice=w.GetFirstGroup().AddButton("HideSystemBar",
                                                           Button.ButtonType.Choice,
                                                           "MWIN_TEXBUT_DEFAULT",
                                                           " ",
                                                           157.42f,
                                                           95.0f,
                                                           192.42f,
                                                           30.0f);
  if(_mainWinHideSystemBarChoice!=null)
    {
      _mainWinHideSystemBarChoice.SetFont("Main");
      _mainWinHideSystemBarChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinHideSystemBarChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideSystemBarChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Right column: labels span 357.42 to 479.84 (357.42+122.42) and choices span 482.42 to 619.84.
  // Right rows sit at y 95, 130, 165, 210, 245.
  _mainWinHideMenuBarTextText=w.GetFirstGroup().AddButton("HideMenuBarText",
                                                           Button.ButtonType.Text,
                                                           "MWIN_TEXBUT_NONE",
                                                           "Hide Menu Bar",
                                                           357.42f,
                                                           95.0f,
                                                           122.42f,
                                                           30.0f);
  if(_mainWinHideMenuBarTextText!=null)
    {
      _mainWinHideMenuBarTextText.SetFont("Main");
      _mainWinHideMenuBarTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinHideMenuBarTextText.SetTextScale(0.9f, 0.9f);
      _mainWinHideMenuBarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideMenuBarTextText.SetTextLanguageToken("Display_HideMenuBar");
    }
  else
    worked=false;

  // Shared "HideMenu" choice at the top of the right column.
  _mainWinHideMenuChoice=w.GetFirstGroup().AddButton("HideMenu",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      482.42f,
                                                      95.0f,
                                                      137.42f,
                                                      30.0f);
	if(_mainWinHideMenuChoice!=null)
    {
      _mainWinHideMenuChoice.SetFont("Main");
      _mainWinHideMenuChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinHideMenuChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideMenuChoice.SetTextAlign(Font.TextAlign.Center);
    }
	else
    worked=false;

  // Second left-column row, y=130, level with the hide-type row in the right column.
  _mainWinHideStatsbarTextText=w.GetFirstGroup().AddButton("HideStatsbarText",
                                                            Button.ButtonType.Text,
                                                            "MWIN_TEXBUT_NONE",
                                                            "Hide Status Bar",
                                                            12.42f,
                                                            130.0f,
                                                            142.42f,
                                                            30.0f);
  if(_mainWinHideStatsbarTextText!=null)
    {
      _mainWinHideStatsbarTextText.SetFont("Main");
      _mainWinHideStatsbarTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinHideStatsbarTextText.SetTextScale(0.9f, 0.9f);
      _mainWinHideStatsbarTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideStatsbarTextText.SetTextLanguageToken("Display_HideStatsbar");
    }
  else
    worked=false;

  // Status-bar choice, left column.
  _mainWinHideStatsbarChoice=w.GetFirstGroup().AddButton("HideStatsbar",
                                                          Button.ButtonType.Choice,
                                                          "MWIN_TEXBUT_DEFAULT",
                                                          " ",
                                                          157.42f,
                                                          130.0f,
                                                          192.42f,
                                                          30.0f);
  if(_mainWinHideStatsbarChoice!=null)
    {
      _mainWinHideStatsbarChoice.SetFont("Main");
      _mainWinHideStatsbarChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinHideStatsbarChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideStatsbarChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=175 in the left column. The matching right-column row, menu position, is at 165, 10 higher.
  _mainWinShowTimeTextText=w.GetFirstGroup().AddButton("ShowTimeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Game Time",
                                                        12.42f,
                                                        175.0f,
                                                        142.42f,
                                                        30.0f);
  if(_mainWinShowTimeTextText!=null)
    {
      _mainWinShowTimeTextText.SetFont("Main");
      _mainWinShowTimeTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinShowTimeTextText.SetTextScale(0.9f, 0.9f);
      _mainWinShowTimeTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowTimeTextText.SetTextLanguageToken("Display_GameTime");
    }
  else
    worked=false;

  // Time choice, left column.
  _mainWinShowTimeChoice=w.GetFirstGroup().AddButton("ShowTime",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      157.42f,
                                                      175.0f,
                                                      192.42f,
                                                      30.0f);
  if(_mainWinShowTimeChoice!=null)
    {
      _mainWinShowTimeChoice.SetFont("Main");
      _mainWinShowTimeChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinShowTimeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowTimeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // "Format" label at y=210, level with the clock row on the right.
  _mainWinTimeFormatTextText=w.GetFirstGroup().AddButton("TimeFormatText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Format",
                                                          12.42f,
                                                          210.0f,
                                                          142.42f,
                                                          30.0f);
  if(_mainWinTimeFormatTextText!=null)
    {
      _mainWinTimeFormatTextText.SetFont("Main");
      _mainWinTimeFormatTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinTimeFormatTextText.SetTextScale(0.9f, 0.9f);
      _mainWinTimeFormatTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinTimeFormatTextText.SetTextLanguageToken("Display_Format");
    }
  else
    worked=false;

  // Format choice, left column.
  _mainWinTimeFormatChoice=w.GetFirstGroup().AddButton("TimeFormat",
                                                        Button.ButtonType.Choice,
                                                        "MWIN_TEXBUT_DEFAULT",
                                                        " ",
                                                        157.42f,
                                                        210.0f,
                                                        192.42f,
                                                        30.0f);
  if(_mainWinTimeFormatChoice!=null)
    {
      _mainWinTimeFormatChoice.SetFont("Main");
      _mainWinTimeFormatChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinTimeFormatChoice.SetTextScale(1.0f, 1.0f);
      _mainWinTimeFormatChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=245, the last left-column row, level with the battery row.
  _mainWinShowScoresTextText=w.GetFirstGroup().AddButton("ShowScoresText",
                                                          Button.ButtonType.Text,
                                                          "MWIN_TEXBUT_NONE",
                                                          "Game Score",
                                                          12.42f,
                                                          245.0f,
                                                          142.42f,
                                                          30.0f);
  if(_mainWinShowScoresTextText!=null)
    {
      _mainWinShowScoresTextText.SetFont("Main");
      _mainWinShowScoresTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinShowScoresTextText.SetTextScale(0.9f, 0.9f);
      _mainWinShowScoresTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowScoresTextText.SetTextLanguageToken("Display_GameScore");
    }
  else
    worked=false;

  // Score choice, left column.
  _mainWinShowScoresChoice=w.GetFirstGroup().AddButton("ShowScores",
                                                        Button.ButtonType.Choice,
                                                        "MWIN_TEXBUT_DEFAULT",
                                                        " ",
                                                        157.42f,
                                                        245.0f,
                                                        192.42f,
                                                        30.0f);
  if(_mainWinShowScoresChoice!=null)
    {
      _mainWinShowScoresChoice.SetFont("Main");
      _mainWinShowScoresChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinShowScoresChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowScoresChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Right-column clock row at y=210, using the token "GN_Clock" as in tablet portrait.
  _mainWinShowClockTextText=w.GetFirstGroup().AddButton("ShowClockText",
                                                         Button.ButtonType.Text,
                                                         "MWIN_TEXBUT_NONE",
                                                         "Clock",
                                                         357.42f,
                                                         210.0f,
                                                         122.42f,
                                                         30.0f);
  if(_mainWinShowClockTextText!=null)
    {
      _mainWinShowClockTextText.SetFont("Main");
      _mainWinShowClockTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinShowClockTextText.SetTextScale(0.9f, 0.9f);
      _mainWinShowClockTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowClockTextText.SetTextLanguageToken("GN_Clock");
    }
  else
    worked=false;

  // Clock choice from 482.42 to 619.84.
  _mainWinShowClockChoice=w.GetFirstGroup().AddButton("ShowClock",
                                                       Button.ButtonType.Choice,
                                                       "MWIN_TEXBUT_DEFAULT",
                                                       " ",
                                                       482.42f,
                                                       210.0f,
                                                       137.42f,
                                                       30.0f);
  if(_mainWinShowClockChoice!=null)
    {
      _mainWinShowClockChoice.SetFont("Main");
      _mainWinShowClockChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinShowClockChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowClockChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Battery label, right column, y=245.
  _mainWinShowBatteryTextText=w.GetFirstGroup().AddButton("ShowBatteryText",
                                                           Button.ButtonType.Text,
                                                           "MWIN_TEXBUT_NONE",
                                                           "Battery",
                                                           357.42f,
                                                           245.0f,
                                                           122.42f,
                                                           30.0f);
  if(_mainWinShowBatteryTextText!=null)
    {
      _mainWinShowBatteryTextText.SetFont("Main");
      _mainWinShowBatteryTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinShowBatteryTextText.SetTextScale(0.9f, 0.9f);
      _mainWinShowBatteryTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinShowBatteryTextText.SetTextLanguageToken("Display_Battery");
    }
  else
    worked=false;

  // Battery Choice stored in _mainWinShowBatteryChoice.
  _mainWinShowBatteryChoice=w.GetFirstGroup().AddButton("ShowBattery",
                                                         Button.ButtonType.Choice,
                                                         "MWIN_TEXBUT_DEFAULT",
                                                         " ",
                                                         482.42f,
                                                         245.0f,
                                                         137.42f,
                                                         30.0f);
  if(_mainWinShowBatteryChoice!=null)
    {
      _mainWinShowBatteryChoice.SetFont("Main");
      _mainWinShowBatteryChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinShowBatteryChoice.SetTextScale(1.0f, 1.0f);
      _mainWinShowBatteryChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Card rows leave the two-column grid: labels span 55 to 225 and choices span 230 to 580,
  // starting at y=290, 45 below the last column row.
  _mainWinAlignTextText=w.GetFirstGroup().AddButton("AlignText",
                                                     Button.ButtonType.Text,
                                                     "MWIN_TEXBUT_NONE",
                                                     "Card Alignment",
                                                     55.0f,
                                                     290.0f,
                                                     170.0f,
                                                     30.0f);
  if(_mainWinAlignTextText!=null)
    {
      _mainWinAlignTextText.SetFont("Main");
      _mainWinAlignTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinAlignTextText.SetTextScale(0.9f, 0.9f);
      _mainWinAlignTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinAlignTextText.SetTextLanguageToken("Display_AlignText");
    }
  else
    worked=false;

  // Alignment choice, 350 wide.
  _mainWinAlignChoice=w.GetFirstGroup().AddButton("Align",
                                                   Button.ButtonType.Choice,
                                                   "MWIN_TEXBUT_DEFAULT",
                                                   " ",
                                                   230.0f,
                                                   290.0f,
                                                   350.0f,
                                                   30.0f);
  if(_mainWinAlignChoice!=null)
    {
      _mainWinAlignChoice.SetFont("Main");
      _mainWinAlignChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinAlignChoice.SetTextScale(1.0f, 1.0f);
      _mainWinAlignChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // y=325, 35 below the alignment row.
  _mainWinSpacingTextText=w.GetFirstGroup().AddButton("SpacingText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Card Spacing",
                                                       55.0f,
                                                       325.0f,
                                                       170.0f,
                                                       30.0f);
  if(_mainWinSpacingTextText!=null)
    {
      _mainWinSpacingTextText.SetFont("Main");
      _mainWinSpacingTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinSpacingTextText.SetTextScale(0.9f, 0.9f);
      _mainWinSpacingTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinSpacingTextText.SetTextLanguageToken("Display_SpacingText");
    }
  else
    worked=false;

  // Spacing choice at 230..580.
  _mainWinSpacingChoice=w.GetFirstGroup().AddButton("Spacing",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     230.0f,
                                                     325.0f,
                                                     350.0f,
                                                     30.0f);
  if(_mainWinSpacingChoice!=null)
    {
      _mainWinSpacingChoice.SetFont("Main");
      _mainWinSpacingChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinSpacingChoice.SetTextScale(1.0f, 1.0f);
      _mainWinSpacingChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // The label widens to 340 (75 to 415) and starts 45 below the spacing row, at y=370.
  _mainWinDeckNumTextText=w.GetFirstGroup().AddButton("DeckNumText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Number of Cards in Deck Indicator",
                                                       75.0f,
                                                       370.0f,
                                                       340.0f,
                                                       30.0f);
   if(_mainWinDeckNumTextText!=null)
    {
      _mainWinDeckNumTextText.SetFont("Main");
      _mainWinDeckNumTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinDeckNumTextText.SetTextScale(0.9f, 0.9f);
      _mainWinDeckNumTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinDeckNumTextText.SetTextLanguageToken("Display_DeckNumText");
    }
   else
    worked=false;

  // The choice spans 420 to 580, ending at the same x as the card choices above.
  _mainWinDeckNumChoice=w.GetFirstGroup().AddButton("DeckNum",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     420.0f,
                                                     370.0f,
                                                     160.0f,
                                                     30.0f);
  if(_mainWinDeckNumChoice!=null)
    {
      _mainWinDeckNumChoice.SetFont("Main");
      _mainWinDeckNumChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinDeckNumChoice.SetTextScale(1.0f, 1.0f);
      _mainWinDeckNumChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Right-column row at y=130, beside the status-bar row; created here after the card rows.
  _mainWinHideTypeTextText=w.GetFirstGroup().AddButton("HideTypeText",
                                                        Button.ButtonType.Text,
                                                        "MWIN_TEXBUT_NONE",
                                                        "Hide Type",
                                                        357.42f,
                                                        130.0f,
                                                        122.42f,
                                                        30.0f);
  if(_mainWinHideTypeTextText!=null)
    {
      _mainWinHideTypeTextText.SetFont("Main");
      _mainWinHideTypeTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinHideTypeTextText.SetTextScale(0.9f, 0.9f);
      _mainWinHideTypeTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinHideTypeTextText.SetTextLanguageToken("Display_HideType");
    }
  else
    worked=false;

  // Hide-type choice, right column.
  _mainWinHideTypeChoice=w.GetFirstGroup().AddButton("HideType",
                                                      Button.ButtonType.Choice,
                                                      "MWIN_TEXBUT_DEFAULT",
                                                      " ",
                                                      482.42f,
                                                      130.0f,
                                                      137.42f,
                                                      30.0f);
  if(_mainWinHideTypeChoice!=null)
    {
      _mainWinHideTypeChoice.SetFont("Main");
      _mainWinHideTypeChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinHideTypeChoice.SetTextScale(1.0f, 1.0f);
      _mainWinHideTypeChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Right-column row at y=165, between the hide-type row (130) and the clock row (210).
  _mainWinMenuPosTextText=w.GetFirstGroup().AddButton("MenuPosText",
                                                       Button.ButtonType.Text,
                                                       "MWIN_TEXBUT_NONE",
                                                       "Menu Bar Pos.",
                                                       357.42f,
                                                       165.0f,
                                                       122.42f,
                                                       30.0f);
  if(_mainWinMenuPosTextText!=null)
    {
      _mainWinMenuPosTextText.SetFont("Main");
      _mainWinMenuPosTextText.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinMenuPosTextText.SetTextScale(0.9f, 0.9f);
      _mainWinMenuPosTextText.SetTextAlign(Font.TextAlign.Right);
      _mainWinMenuPosTextText.SetTextLanguageToken("Display_MenuPos");
    }
  else
    worked=false;

  // Last control created in this method.
  _mainWinMenuPosChoice=w.GetFirstGroup().AddButton("MenuPos",
                                                     Button.ButtonType.Choice,
                                                     "MWIN_TEXBUT_DEFAULT",
                                                     " ",
                                                     482.42f,
                                                     165.0f,
                                                     137.42f,
                                                     30.0f);
  if(_mainWinMenuPosChoice!=null)
    {
      _mainWinMenuPosChoice.SetFont("Main");
      _mainWinMenuPosChoice.SetTextColour(1.0f, 1.0f, 1.0f,  0.7f);
      _mainWinMenuPosChoice.SetTextScale(1.0f, 1.0f);
      _mainWinMenuPosChoice.SetTextAlign(Font.TextAlign.Center);
    }
  else
    worked=false;

  // Logs once and returns false if any control failed; created controls stay in the window.
  if(worked==false)
    {
      Log.Error("Could not add button(s) to window");
      return(false);
    }
  return(true);
  } // AddMainWinWindowButtonsToWindowIPadLandscape()
#endregion

#endregion

// Set to the default vars.
public override void RemoveVars() // Remove variables used for collection.
  #region Function
  {
   // Resets every field of this class except _program to null, including _collection and
   // _mainWinWindow. Both constructors call it before anything is built. Only the fields are
   // nulled here: nothing is done to the collection or to any window or control they referred to.
   _collection=null;

   // The window field is cleared alongside the widgets it holds.
   _mainWinWindow=null;

   // The background button used by the normal and tablet layouts.
   _mainWinBgButton=null;

   _mainWinAlignTextText=null;
   _mainWinAlignChoice=null;

   _mainWinSpacingTextText=null;
   _mainWinSpacingChoice=null;

   _mainWinDeckNumTextText=null;
   _mainWinDeckNumChoice=null;

   // Normal-layout menu-button label; the shared choice field is cleared on the next line.
   _mainWinHideMenuButtonTextText=null;
   _mainWinHideMenuChoice=null;

   _mainWinShowTimeTextText=null;
   _mainWinShowTimeChoice=null;

   _mainWinTimeFormatTextText=null;
   _mainWinTimeFormatChoice=null;

   _mainWinShowScoresTextText=null;
   _mainWinShowScoresChoice=null;

   _mainWinShowClockTextText=null;
   _mainWinShowClockChoice=null;

   // Normal-only fields: the blend slider and the battery list, position, flash and transparency
   // controls.
   _mainWinScoresTimeBlendTextText=null;
   _mainWinScoresTimeBlendHScrollbar=null;

   _mainWinShowBatteryTextText=null;
   _mainWinShowBatteryList=null;

   _mainWinBatteryPosTextText=null;
   _mainWinBatteryPosChoice=null;

   _mainWinFlashBatteryTextText=null;
   _mainWinFlashBatteryHScrollbar=null;

   _mainWinBatteryTransTextText=null;
   _mainWinBatteryTransHScrollbar=null;

   // From here on, the fields filled only by the phone and tablet builders are cleared. The
   // per-layout builders leave these untouched when building the normal layout.
   _mainWinBrightTextText=null;
   _mainWinBrightnessHScrollbar=null;
   _mainWinBrightnessInfoButton=null;
   _mainWinHideSystemBarTextText=null;
   _mainWinHideSystemBarChoice=null;
   _mainWinHideMenuBarTextText=null;
   _mainWinHideStatsbarTextText=null;
   _mainWinHideStatsbarChoice=null;
   _mainWinShowBatteryChoice=null;
   _mainWinHideTypeTextText=null;
   _mainWinHideTypeChoice=null;
   _mainWinMenuSizeTextText=null;
   _mainWinMenuSizeChoice=null;
   _mainWinMenuPosTextText=null;
   _mainWinMenuPosChoice=null;
   // The two tablet-only sliders complete the reset, so every widget field is null after this
   // method.
   _mainWinCardsBrightnessHScrollbar=null;
   _mainWinBgBrightnessHScrollbar=null;
  }
  #endregion

  } // Class DisplayCollectionController
} // Solitaire.GUI
