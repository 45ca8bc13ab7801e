/*
 * Builds and holds the pause screen: a "Pause" collection on a desktop with one fixed 640 by 480
 * window named "MainWin" that has no title bar. The window shows a "GAME PAUSED" text box and, in
 * the Normal layout only, a "Resume" push button that takes focus. The constructors bind the
 * controller to a Screens object and its MWin, and read the program reference from that MWin.
 * CreateCollection or AddCollectionToDesktop reads the MWin's screen layout and calls one
 * per-layout builder, which adds the window, fills it through the matching button builder and sets
 * this controller on it. Public fields cache the created collection, window and widgets, and
 * RemoveVars clears them.
 */
using System;
using Engine;
using static Engine.Font;
using Engine.GUI;

namespace Solitaire.GUI
{
 /// <summary>
 /// The starting, tick, render and button overrides do no work here, so the class's code lies in
 /// building the widgets.
 /// </summary>
 public class PauseCollectionController : Engine.GUI.CollectionController
 {
  /// <summary>
  /// Taken from the MWin in the constructors and in SetScreensVar; it stays null when no MWin is
  /// known.
  /// </summary>
  public Program _program;//Game class

  //ids of things we created
  public Collection _collection;
  
  /// <summary>
  /// Set by whichever per-layout window builder ran last; null until one succeeds, or after
  /// RemoveVars.
  /// </summary>
  public Window _mainWinWindow;
  /// <summary>
  /// Only the Normal button builder creates or clears this; the phone and tablet builders leave it
  /// as it was.
  /// </summary>
  public Button _mainWinDoneButton;
  /// <summary>
  /// Holds the "GAME PAUSED" text box, although it is typed as a Button; every button builder sets
  /// it.
  /// </summary>
  public Button _mainWinBoxText;
  
  /// <summary>
  /// RemoveVars runs first, so every cached widget field starts null. SetScreensVar then asserts
  /// that screens has an MWin and takes _mwin and _program from it. The last check reads _mwin, a
  /// base-class field, so with null screens _program stays null unless _mwin was already set.
  /// </summary>
  public PauseCollectionController(Engine.GUI.MWin mwin,Screens screens):base(mwin,screens)
  {
   _program=null;

   RemoveVars();
   if(screens!=null) SetScreensVar(screens);
   
   if(_mwin!=null) _program=_mwin._program;
  }
  
  /// <summary>
  /// Same sequence as the other constructor without an MWin argument; with null screens, _program
  /// stays null unless _mwin was already set.
  /// </summary>
  public PauseCollectionController(Screens screens):base(screens)
  {
   _program=null;
   
   RemoveVars();
   
   if(screens!=null) SetScreensVar(screens);
   
   if(_mwin!=null) _program=_mwin._program;
  }
  
  /// <summary>
  /// Overwrites _mwin and _program on every call, so the most recently bound Screens decides which
  /// program this controller uses.
  /// </summary>
  public void SetScreensVar(Screens screens)
  {
   Log.Assert(screens!=null && screens.GetMWin()!=null,"");
   
   SetScreens(screens);
   
   _mwin = screens.GetMWin();
   _program = _mwin._program;
  }
  
  /// <summary>
  /// Rebinds to screens before registering, so _mwin and _program match the Screens the controller
  /// is added to; returns whatever AddScreen reports.
  /// </summary>
  public bool AddToScreens(Screens screens,FourCharId screenId)
  {
   Log.Assert(screens!=null,"");
   SetScreensVar(screens);
   return screens.AddScreen(screenId,this);
  }
  
  /// <summary>
  /// The starting, tick and render hooks are empty for this screen.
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
  /// Returns false for every button and callback info, including the Resume button.
  /// </summary>
  public override bool ButtonsCallback(Button b,Button.CallbackInfo ci)
  {
   return(false);
  }
    
  /// <summary>
  /// Builds on the MWin's own desktop. Returns false when mwinp is null or no collection could be
  /// created; the collection itself is reached through _collection.
  /// </summary>
  public override bool CreateCollection(MWin mwinp)
  {
   if(mwinp==null)
   {
    Log.Error("No mwinp");
    return(false);
   }
   
   if(AddCollectionToDesktop(mwinp,mwinp.GetDesktop())==null) return(false);
   
   return(true);
  }
  
  /// <summary>
  /// A null desktop falls back to mwinp's default one. _collection is cleared first, so after any
  /// failure it is null rather than an earlier collection.
  /// </summary>
  public Collection AddCollectionToDesktop(MWin mwinp,Desktop desktop)
  {
   _collection=null;
   
   if(mwinp==null)
   {
    Log.Error("No mwinp");
    return(null);
   }
   
   Desktop d;
   
   if(desktop!=null)
   {
    d=desktop;
   }
   else
   {
    d=mwinp.GetDesktop();
    
    if(d==null)
    {
     Log.Error("Could not get default desktop");
     return(null);
    }
   }
   
   Collection c=d.AddCollection("Pause");
   if(c!=null)
   {
    bool add=false;

    // The collection first takes mwinp's layout. The Normal window builder later replaces it with
    // Desktop, while each other builder sets the same layout again.
    c.SetScreenLayout(mwinp.GetScreenLayout());
    
    // Each of these five checks compares the same layout with a different value, so at most one
    // builder runs here.
    if(mwinp.GetScreenLayout()==Program.Layout.Normal)
    {
     AddMainWinWindowToCollectionNormal(c);
     add=true;
    }

    if(mwinp.GetScreenLayout()==Program.Layout.PhonePortrait)
    {
     AddMainWinWindowToCollectionIPhonePortrait(c);
     add=true;
    }
    
    if(mwinp.GetScreenLayout()==Program.Layout.PhoneLandscape)
    {
     AddMainWinWindowToCollectionIPhoneLandscape(c);
     add=true;
    }
    
    if(mwinp.GetScreenLayout()==Program.Layout.TabletPortrait)
    {
     AddMainWinWindowToCollectionIPadPortrait(c);
     add=true;
    }
    
    if(mwinp.GetScreenLayout()==Program.Layout.TabletLandscape)
    {
     AddMainWinWindowToCollectionIPadLandscape(c);
     add=true;
    }
    
    if(add==false && mwinp.GetScreenLayout()==Program.Layout.TabletPortrait) 
    {
     AddMainWinWindowToCollectionIPhonePortrait(c);
     add=true;
    }

    if(add==false && mwinp.GetScreenLayout()==Program.Layout.TabletLandscape) 
    {
     AddMainWinWindowToCollectionIPhoneLandscape(c);
     add=true;
    }

    // Any layout outside the five handled above, such as Desktop, gets the Normal window.
    if(add==false) 
    {
     AddMainWinWindowToCollectionNormal(c);
     add=true;
    }

   }
   else
   {
    Log.Error("Could not create collection 'Pause'");
    return(null);
   }

   // Reached even when the window builder returned null, so a collection without a window is still
   // cached and returned.
   _collection=c;

   return(c);
  }

  /// <summary>
  /// Same layout dispatch as AddCollectionToDesktop, but adds only the widgets to an existing
  /// window. The builders' results are ignored, so it returns true for any non-null window.
  /// </summary>
  public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout,Window w)
   {
    if(w==null)  
    {
     Log.ErrorDoesNotExist(null);
     return(false);
    }
    
    bool add=false;
    
    if(layout==Program.Layout.Normal)
    {
     AddMainWinWindowButtonsToWindowNormal(w);
     add=true;
    }
    
    if(layout==Program.Layout.PhonePortrait)
    {
     AddMainWinWindowButtonsToWindowIPhonePortrait(w);
     add=true;
    }
    
    if(layout==Program.Layout.PhoneLandscape)
    {
     AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
     add=true;
    }
    
    if(layout==Program.Layout.TabletPortrait)
    {
     AddMainWinWindowButtonsToWindowIPadPortrait(w);
     add=true;
    }
    
    if(layout==Program.Layout.TabletLandscape)
    {
     AddMainWinWindowButtonsToWindowIPadLandscape(w);
     add=true;
    }
    
    if(add==false && layout==Program.Layout.TabletPortrait) 
    {
     AddMainWinWindowButtonsToWindowIPhonePortrait(w);
     add=true;
    }

    if(add==false && layout==Program.Layout.TabletLandscape) 
    {
     AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
     add=true;
    }

    if(add==false) 
    {
     AddMainWinWindowButtonsToWindowNormal(w);
     add=true;
    }

    return(add);
   }
   
  /// <summary>
  /// Every window builder uses this same CreateInfo: a fixed, title-less 640 by 480 window at the
  /// origin with no hide or extra button. Only the layout set on the collection and the button
  /// builder differ.
  /// </summary>
  public Window AddMainWinWindowToCollectionNormal(Collection c)
  {
   _mainWinWindow=null;

   Window.CreateInfo wci=new Window.CreateInfo
   {
    Type=Window.WindowType.Normal,X=0,Y=0,W=640,H=480,
    Moveable=Window.MoveableType.NotMoveable,HasHideButton=false,HasExtraButton=false,HasTitleBar=false,
    TitleTexbutId="MWIN_TEXBUT_NONE",HideTexbutId=null,ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",
    TitleFontId="MWIN_FONT_DEFAULT",TitleStr=null,HideButtonStr=null,ExtraButtonStr=null,
    TitleLangToken=null,HideButtonLangToken=null,ExtraButtonLangToken=null
   };
   
   c.SetScreenLayout(Program.Layout.Desktop);
   
   // A null window returns null before the controller is attached. A button failure below is only
   // logged, and the window is still returned with this controller set.
   _mainWinWindow=c.AddWindow("MainWin",in wci);
   
   if(_mainWinWindow==null)
   {
    Log.Error("Could not add window");
    return(null);
   }
   
   _mainWinWindow.SetTitleTextColour(1,1,1,1);
   _mainWinWindow.SetTitleTextScale(1,1);
   _mainWinWindow.SetTitleTextAlign(TextAlign.Left);

   _mainWinWindow.SetExtraSize(0,0);
   
   if(AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)==false)
   {
    Log.Error("Could not add buttons to window");
   }
   
   _mainWinWindow.SetController(this);

   return(_mainWinWindow);
  }

  /// <summary>
  /// Clears both cached widgets first, so a failed add leaves null rather than widgets from an
  /// earlier window.
  /// </summary>
  public bool AddMainWinWindowButtonsToWindowNormal(Window w)
  {
   _mainWinDoneButton=null;
   _mainWinBoxText=null;

   if(w==null) 
   {
    Log.Error("No window");
    return(false);
   }
  
   bool ok=true;
     
   // Centred across the 640-wide window: x = (640 - 112) / 2 = 264, so the 112 by 30 button spans
   // 264 to 376 at y 305, just below the box.
   _mainWinDoneButton=w.GetFirstGroup().AddButton("Done",Button.ButtonType.PushButton,
                                      "MWIN_TEXBUT_DEFAULT","Resume",
                                      (640.0f-112.0f)/2.0f, 305.0f, 112.0f,30.0f);
   if(_mainWinDoneButton!=null)
   {
    // Only this layout sets a focus button; the phone and tablet layouts set none.
    _mainWinDoneButton.SetFocusButtonForParentWindow();

    _mainWinDoneButton.SetFont("Main");
    _mainWinDoneButton.SetTextColour(1,1,1,0.7f);
    _mainWinDoneButton.SetTextScale(1.0f,1.0f);
    _mainWinDoneButton.SetTextAlign(TextAlign.Center);
    _mainWinDoneButton.SetTextLanguageToken("Pause_Done");
   }
   else
   {
    ok=false;
   }
   
   // Centred on both axes: x = (640 - 306) / 2 = 167 and y = (480 - 124) / 2 = 178, so the 306 by
   // 124 box ends at y 302, above the Resume button. Only this layout draws the box with "Back1"
   // rather than the default texture id.
   _mainWinBoxText=w.GetFirstGroup().AddButton("Box",Button.ButtonType.Text,
                                      "Back1","GAME PAUSED",
                                      (640-306)/2.0f, (480-124)/2.0f, 306,124);
   if(_mainWinBoxText!=null)
   {
    _mainWinBoxText.SetFont("Main");
    _mainWinBoxText.SetTextColour(1,1,1,0.7f);
    _mainWinBoxText.SetTextScale(1.0f,1.0f);
    _mainWinBoxText.SetTextAlign(TextAlign.Center);
    _mainWinBoxText.SetTextLanguageToken("Pause_Box");
   }
   else
   {
    ok=false;
   }
  
   // ok records both failures, so the method returns false if either widget is missing, while
   // keeping whichever one was created.
   if(ok==false)
   {
    Log.Error("Could not add button(s) to window");//Print debug warning error message
    return(false);
   }

   return(true);
  }

  public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
  {
   _mainWinWindow=null;

   Window.CreateInfo wci=new Window.CreateInfo
   {
    Type=Window.WindowType.Normal,X=0,Y=0,W=640,H=480,
    Moveable=Window.MoveableType.NotMoveable,HasHideButton=false,HasExtraButton=false,HasTitleBar=false,
    TitleTexbutId="MWIN_TEXBUT_NONE",HideTexbutId=null,ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",
    TitleFontId="MWIN_FONT_DEFAULT",TitleStr=null,HideButtonStr=null,ExtraButtonStr=null,
    TitleLangToken=null,HideButtonLangToken=null,ExtraButtonLangToken=null
   };
   
   c.SetScreenLayout(Program.Layout.PhonePortrait);
   
   _mainWinWindow=c.AddWindow("MainWin",in wci);
   
   if(_mainWinWindow==null)
   {
    Log.Error("Could not add window");
    return(null);
   }
   
   _mainWinWindow.SetTitleTextColour(1,1,1,1);
   _mainWinWindow.SetTitleTextScale(1,1);
   _mainWinWindow.SetTitleTextAlign(TextAlign.Left);
   
   _mainWinWindow.SetExtraSize(0,0);
   
   if(AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow)==false)
   {
    Log.Error("Could not add buttons to window");
   }
   
   _mainWinWindow.SetController(this);

   return(_mainWinWindow);
  }

  /// <summary>
  /// The phone and tablet builders create only the text box and clear only _mainWinBoxText.
  /// </summary>
  public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
  {
   _mainWinBoxText=null;

   if(w==null) 
   {
    Log.Error("No window");
    return(false);
   }
  
   bool ok=true;
     
   
   // The fractional coordinates still centre the box: 90.23 + 459.55 / 2 ≈ 320 and 203.12 + 73.76
   // / 2 = 240, the middle of 640 by 480.
   _mainWinBoxText=w.GetFirstGroup().AddButton("Box",Button.ButtonType.Text,
                                      "MWIN_TEXBUT_DEFAULT","GAME PAUSED",
                                      90.23f, 203.12f, 459.55f, 73.76f);
   if(_mainWinBoxText!=null)
   {
    _mainWinBoxText.SetFont("Main");
    _mainWinBoxText.SetTextColour(1,1,1,0.7f);
    _mainWinBoxText.SetTextScale(1.0f,1.0f);
    _mainWinBoxText.SetTextAlign(TextAlign.Center);
    _mainWinBoxText.SetTextLanguageToken("Pause_Box");

   }
   else
   {
    ok=false;
   }
  
   if(ok==false)
   {
    Log.Error("Could not add button(s) to window");//Print debug warning error message
    return(false);
   }

   return(true);
  }

  public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
  {
   _mainWinWindow=null;

   Window.CreateInfo wci=new Window.CreateInfo
   {
    Type=Window.WindowType.Normal,X=0,Y=0,W=640,H=480,
    Moveable=Window.MoveableType.NotMoveable,HasHideButton=false,HasExtraButton=false,HasTitleBar=false,
    TitleTexbutId="MWIN_TEXBUT_NONE",HideTexbutId=null,ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",
    TitleFontId="MWIN_FONT_DEFAULT",TitleStr=null,HideButtonStr=null,ExtraButtonStr=null,
    TitleLangToken=null,HideButtonLangToken=null,ExtraButtonLangToken=null
   };
   
   c.SetScreenLayout(Program.Layout.PhoneLandscape);
   
   _mainWinWindow=c.AddWindow("MainWin",in wci);
   
   if(_mainWinWindow==null)
   {
    Log.Error("Could not add window");
    return(null);
   }
   
   _mainWinWindow.SetTitleTextColour(1,1,1,1);
   _mainWinWindow.SetTitleTextScale(1,1);
   _mainWinWindow.SetTitleTextAlign(TextAlign.Left);
   _mainWinWindow.SetExtraSize(0,0);
   
   if(AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow)==false)
   {
    Log.Error("Could not add buttons to window");
   }
   
   _mainWinWindow.SetController(this);

   return(_mainWinWindow);
  }

  public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
  {
   _mainWinBoxText=null;

   if(w==null) 
   {
    Log.Error("No window");
    return(false);
   }
  
   bool ok=true;
     
     
   // Centre check: 180.57 + 278.85 / 2 ≈ 320 and 179.12 + 121.76 / 2 = 240, so the box sits in the
   // middle of the window.
   _mainWinBoxText=w.GetFirstGroup().AddButton("Box",Button.ButtonType.Text,
                                      "MWIN_TEXBUT_DEFAULT","GAME PAUSED",
                                      180.57f, 179.12f, 278.85f, 121.76f);
   if(_mainWinBoxText!=null)
   {
    _mainWinBoxText.SetFont("Main");
    _mainWinBoxText.SetTextColour(1,1,1,0.7f);
    _mainWinBoxText.SetTextScale(1.0f,1.0f);
    _mainWinBoxText.SetTextAlign(TextAlign.Center);
    _mainWinBoxText.SetTextLanguageToken("Pause_Box");

   }
   else
   {
    ok=false;
   }
  
   if(ok==false)
   {
    Log.Error("Could not add button(s) to window");//Print debug warning error message
    return(false);
   }

   return(true);
  }

  public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
  {
   _mainWinWindow=null;

   Window.CreateInfo wci=new Window.CreateInfo
   {
    Type=Window.WindowType.Normal,X=0,Y=0,W=640,H=480,
    Moveable=Window.MoveableType.NotMoveable,HasHideButton=false,HasExtraButton=false,HasTitleBar=false,
    TitleTexbutId="MWIN_TEXBUT_NONE",HideTexbutId=null,ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",
    TitleFontId="MWIN_FONT_DEFAULT",TitleStr=null,HideButtonStr=null,ExtraButtonStr=null,
    TitleLangToken=null,HideButtonLangToken=null,ExtraButtonLangToken=null
   };
   
   c.SetScreenLayout(Program.Layout.TabletPortrait);
   
   _mainWinWindow=c.AddWindow("MainWin",in wci);
   
   if(_mainWinWindow==null)
   {
    Log.Error("Could not add window");
    return(null);
   }
   
   _mainWinWindow.SetTitleTextColour(1,1,1,1);
   _mainWinWindow.SetTitleTextScale(1,1);
   _mainWinWindow.SetTitleTextAlign(TextAlign.Left);

   _mainWinWindow.SetExtraSize(0,0);
   
   if(AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow)==false)
   {
    Log.Error("Could not add buttons to window");
   }
   
   _mainWinWindow.SetController(this);

   return(_mainWinWindow);
  }

  public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
  {
   _mainWinBoxText=null;

   if(w==null) 
   {
    Log.Error("No window");
    return(false);
   }
  
   bool ok=true;
     
   // Centre check: 145.13 + 349.75 / 2 ≈ 320 and 216.19 + 47.63 / 2 ≈ 240, the same centre as the
   // other layouts with a wider, flatter box.
   _mainWinBoxText=w.GetFirstGroup().AddButton("Box",Button.ButtonType.Text,
                                      "MWIN_TEXBUT_DEFAULT","GAME PAUSED",
                                      145.13f, 216.19f, 349.75f, 47.63f);
   if(_mainWinBoxText!=null)
   {
    _mainWinBoxText.SetFont("Main");
    _mainWinBoxText.SetTextColour(1,1,1,0.7f);
    _mainWinBoxText.SetTextScale(1.0f,1.0f);
    _mainWinBoxText.SetTextAlign(TextAlign.Center);
    _mainWinBoxText.SetTextLanguageToken("Pause_Box");

   }
   else
   {
    ok=false;
   }
  
   if(ok==false)
   {
    Log.Error("Could not add button(s) to window");//Print debug warning error message
    return(false);
   }

   return(true);
  }

  public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
  {
   _mainWinWindow=null;

   Window.CreateInfo wci=new Window.CreateInfo
   {
    Type=Window.WindowType.Normal,X=0,Y=0,W=640,H=480,
    Moveable=Window.MoveableType.NotMoveable,HasHideButton=false,HasExtraButton=false,HasTitleBar=false,
    TitleTexbutId="MWIN_TEXBUT_NONE",HideTexbutId=null,ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",
    TitleFontId="MWIN_FONT_DEFAULT",TitleStr=null,HideButtonStr=null,ExtraButtonStr=null,
    TitleLangToken=null,HideButtonLangToken=null,ExtraButtonLangToken=null
   };
   
   c.SetScreenLayout(Program.Layout.TabletLandscape);
   
   _mainWinWindow=c.AddWindow("MainWin",in wci);
   
   if(_mainWinWindow==null)
   {
    Log.Error("Could not add window");
    return(null);
   }
   
   _mainWinWindow.SetTitleTextColour(1,1,1,1);
   _mainWinWindow.SetTitleTextScale(1,1);
   _mainWinWindow.SetTitleTextAlign(TextAlign.Left);
   _mainWinWindow.SetExtraSize(0,0);
   
   if(AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow)==false)
   {
    Log.Error("Could not add buttons to window");
   }
   
   _mainWinWindow.SetController(this);

   return(_mainWinWindow);
  }
  
  public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
  {
   _mainWinBoxText=null;

   if(w==null) 
   {
    Log.Error("No window");
    return(false);
   }
  
   bool ok=true;
     
   // Centre check: 203.67 + 232.66 / 2 = 320 and 212.08 + 55.83 / 2 ≈ 240, the smallest box of the
   // five layouts.
   _mainWinBoxText=w.GetFirstGroup().AddButton("Box",Button.ButtonType.Text,
                                      "MWIN_TEXBUT_DEFAULT","GAME PAUSED",
                                      203.67f, 212.08f, 232.66f, 55.83f);
   if(_mainWinBoxText!=null)
   {
    _mainWinBoxText.SetFont("Main");
    _mainWinBoxText.SetTextColour(1,1,1,0.7f);
    _mainWinBoxText.SetTextScale(1.0f,1.0f);
    _mainWinBoxText.SetTextAlign(TextAlign.Center);
    _mainWinBoxText.SetTextLanguageToken("Pause_Box");

   }
   else
   {
    ok=false;
   }
  
   if(ok==false)
   {
    Log.Error("Could not add button(s) to window");//Print debug warning error message
    return(false);
   }

   return(true);
  }

  /// <summary>
  /// Only nulls the cached references and does not touch the collection or window on the desktop.
  /// Both constructors call it before binding screens.
  /// </summary>
  public override void RemoveVars()
  {
   _collection=null;
   _mainWinWindow=null;
   _mainWinDoneButton=null;
   _mainWinBoxText=null;
  }
 }
}
