/*
 * Builds the "Scores" screen as a collection on a desktop and keeps references to every control it
 * creates. A controller is constructed and tied to a Screens object, which supplies the MWin and
 * program. CreateCollection or AddCollectionToDesktop then adds a collection named "Scores". One
 * of five builders, chosen by the screen layout, adds a single non-moveable window named "MainWin"
 * to that collection. The matching button builder fills the window's first group with the same
 * nineteen controls at layout-specific positions, overwriting the shared fields each time. The
 * tick, render, start and button callbacks do nothing here, so the class only builds the screen
 * and holds the references.
 */
namespace Solitaire.GUI
{
  /// <summary>
  /// Derives from the engine's collection controller and overrides its lifecycle hooks. StartingCB,
  /// TickCB and RenderCB have empty bodies, and ButtonsCallback always returns false. All real work
  /// happens in the builder methods, which create the window and controls and store them in the
  /// public fields below.
  /// </summary>
  public class ScoresCollectionController : Engine.GUI.CollectionController
  {
    /// <summary>
    /// Copied from _mwin._program in the constructors and in SetScreensVar. It stays null when no
    /// MWin is ever available.
    /// </summary>
    public          Engine.Program        _program;
    /// <summary>
    /// Set only at the very end of AddCollectionToDesktop, after a collection and window builder
    /// have run. Every failure path in that method leaves it null because the method clears it on
    /// entry. RemoveVars also clears it.
    /// </summary>
    public          Engine.GUI.Collection _collection;
    /// <summary>
    /// Holds the "MainWin" window made by whichever AddMainWinWindowToCollection* method ran last.
    /// Each of those methods nulls it first, so it is null whenever AddWindow failed. The window is
    /// attached to this controller only after its buttons have been added.
    /// </summary>
    public          Engine.GUI.Window     _mainWinWindow;
    /// <summary>
    /// This field and the eighteen after it each hold one control of the main window, by name.
    /// Every button builder first sets all nineteen to null and then fills them. A control that
    /// failed to be created therefore stays null instead of pointing at a control from an earlier
    /// window. Check for null before use, because all of them are declared nullable.
    /// </summary>
    public          Engine.GUI.Button?    _mainWinTitleBgText;
    public          Engine.GUI.Button?    _mainWinTitleText;
    public          Engine.GUI.Button?    _mainWinBgText;
    /// <summary>
    /// The one field that holds a tab panel rather than a button; it is created through AddTabPanel
    /// instead of AddButton. In every layout it is the largest control and sits between the top
    /// choice row and the bottom push-button row.
    /// </summary>
    public          Engine.GUI.TabPanel?  _mainWinScoresTabPanel;
    public          Engine.GUI.Button?    _mainWinWhichChoice;
    public          Engine.GUI.Button?    _mainWinRangeChoice;
    public          Engine.GUI.Button?    _mainWinDevicesChoice;
    public          Engine.GUI.Button?    _mainWinSFriendsChoice;
    public          Engine.GUI.Button?    _mainWinSubmitButton;
    public          Engine.GUI.Button?    _mainWinUpdateButton;
    public          Engine.GUI.Button?    _mainWinFindMeButton;
    public          Engine.GUI.Button?    _mainWinSpeedButton;
    public          Engine.GUI.Button?    _mainWinSystemButton;
    public          Engine.GUI.Button?    _mainWinNewGameButton;
    public          Engine.GUI.Button?    _mainWinResetButton;
    public          Engine.GUI.Button?    _mainWinInfoText;
    public          Engine.GUI.Button?    _mainWinDbgDeleteButton;
    public          Engine.GUI.Button?    _mainWinDbgStartButton;
    public          Engine.GUI.Button?    _mainWinDoneButton;
    //------------------------------------------------------------
    //========================================
    public ScoresCollectionController(Engine.GUI.MWin mwin, Engine.GUI.Screens screens) : base(mwin, screens)
    {
      // Starts from null so that _program is left unset when neither the screens nor the base
      // class provides an MWin.
      _program = null;
      // RemoveVars is the overridden method further down this class. It clears the collection, the
      // window and all nineteen control references before anything is attached, so a new
      // controller never carries stale references.
      RemoveVars();
      // With a Screens object, SetScreensVar asserts that it has an MWin, registers it with the
      // base class, and takes both _mwin and _program from it.
      if(screens!=null)
        SetScreensVar(screens); 
      // When screens is null, this falls back to whatever _mwin the base constructor left. When
      // SetScreensVar already ran, _mwin is screens.GetMWin() and this assignment repeats the same
      // value.
      if(_mwin!=null)
        _program = _mwin._program;
    }
    //----------------------------------------
    public ScoresCollectionController(Engine.GUI.Screens screens) : base(screens)
    {
      // Same steps as the two-argument constructor, except that the base is given only the
      // screens. _mwin is then non-null only if the base sets it or if SetScreensVar runs on a
      // non-null screens object.
      _program = null;
      RemoveVars();
      if(screens!=null)
        SetScreensVar(screens); 
      if(_mwin!=null)
        _program = _mwin._program;
    }
    //========================================
    public void SetScreensVar(Engine.GUI.Screens screens)
    {
      // Requires both a Screens object and an MWin behind it. The assert message is empty, and
      // whether a failed assert stops execution depends on Engine.Log. If execution continues with
      // a null screens, the following lines would dereference null.
      Engine.Log.Assert((screens != null) && (screens.GetMWin()!=null), "");
      // Hands the screens to the base controller before the local references are updated.
      SetScreens(screens);
      // _mwin must be set before the next line, because _program is read through it.
      _mwin = screens.GetMWin();
      _program = _mwin._program;
    }
    //----------------------------------------
    public bool AddToScreens(Engine.GUI.Screens screens, Engine.FourCharId screenId)
    {
      // A non-null screens object is required, because it is used both to set the variables and to
      // register the screen.
      Engine.Log.Assert(screens != null, "");
      // Sets _mwin and _program before registration, so the controller is complete by the time the
      // Screens object holds it.
      SetScreensVar(screens);
      // Registers this controller under the given four-character screen id and returns the result
      // of AddScreen unchanged. The collection itself is not built here; CreateCollection must
      // still be called.
      return screens.AddScreen(screenId, this);
    }
    //----------------------------------------
    public override void StartingCB(object extraData)
    {
    }
    //----------------------------------------
    public override void TickCB()
    {
    }
    //----------------------------------------
    public override void RenderCB(Engine.GUI.RenderStage renderStage)
    {
    }
    //----------------------------------------
    public override bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
    {
      // Returns false for every button and callback info. No control created in this class gets
      // behaviour from this override.
      return false;
    }
    //========================================
    public override bool CreateCollection(Engine.GUI.MWin mwinp)
    {
      // Call this if you need to create the collection
      if(mwinp==null)
        {
        // A null MWin is logged and reported as failure, before any desktop lookup is tried.
        Engine.Log.Error("No mwinp");
        return false;
        }
      // Uses the MWin's own desktop. The created collection is kept in _collection by
      // AddCollectionToDesktop, so only its null-ness matters here. If GetDesktop returns null,
      // AddCollectionToDesktop tries GetDesktop again and fails with its own log message.
      if(AddCollectionToDesktop(mwinp, mwinp.GetDesktop())==null)
        return false;
      // True means a "Scores" collection was added. It does not guarantee that the window or its
      // buttons were created, because those failures are only logged further down.
      return true;
    }
    //========================================
    public Engine.GUI.Collection? AddCollectionToDesktop(Engine.GUI.MWin mwinp, Engine.GUI.Desktop? desktop)
    {
      // Cleared first so that every early return below leaves _collection null rather than
      // pointing at an older collection.
      _collection = null;
      // Checked before the desktop lookup, because the fallback branch calls mwinp.GetDesktop().
      if(mwinp==null)
        {
        Engine.Log.Error("No mwinp");
        return null;
        }  
      Engine.GUI.Desktop d;
      // A desktop passed in explicitly wins. Otherwise the MWin's default desktop is used, and a
      // null one aborts with an error and a null result.
      if(desktop!=null)
        d = desktop!;
      else
        {
        d = mwinp.GetDesktop();
        if(d==null)
          {
          Engine.Log.Error("Could not get default desktop");
          return null;
          }
        }  
      // Adds a collection named "Scores" to the chosen desktop; a null result is logged and
      // returned as null.
      Engine.GUI.Collection c = d.AddCollection("Scores");
      if(c==null)
        {
        Engine.Log.Error("Could not create collection 'Scores'");
        return null;
        }
      // Records whether a layout-specific window builder has run, so that the final fallback runs
      // only when none matched.
      bool occupied = false;  
        
      // Tags the collection with the MWin's current layout. Each window builder then sets the
      // layout again to the one it builds for. For the five known layouts that is the same value;
      // for any other value the fallback builder changes it to Desktop.
      c.SetScreenLayout(mwinp.GetScreenLayout());
      
      // The five checks compare the same single layout value, so at most one of them matches. For
      // example, with PhoneLandscape only the check at 137 is true: the landscape phone window is
      // built and occupied becomes true.
      if(mwinp.GetScreenLayout() == Engine.Program.Layout.Desktop)
        {
        AddMainWinWindowToCollectionNormal(c);
        occupied = true;  
        }
      
      if(mwinp.GetScreenLayout() == Engine.Program.Layout.PhonePortrait)
        {
        AddMainWinWindowToCollectionIPhonePortrait(c);
        occupied = true;  
        }
      
      if(mwinp.GetScreenLayout() == Engine.Program.Layout.PhoneLandscape)
        {
        AddMainWinWindowToCollectionIPhoneLandscape(c);
        occupied = true;  
        }
      
      if(mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait)
        {
        AddMainWinWindowToCollectionIPadPortrait(c);
        occupied = true;  
        }
      
      if(mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape)
        {
        AddMainWinWindowToCollectionIPadLandscape(c);
        occupied = true;  
        }

      if((!occupied)&&(mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait))
        {
        AddMainWinWindowToCollectionIPhonePortrait(c);
        occupied = true;  
        }
      
      if((!occupied)&&(mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape))
        {
        AddMainWinWindowToCollectionIPhoneLandscape(c);
        occupied = true;  
        }
      
      // Catches any layout value not handled above and builds the Desktop window, so some window
      // is always attempted.
      if(!occupied)
        {
        AddMainWinWindowToCollectionNormal(c);
        occupied = true;  
        }
      
      // The collection is stored and returned whether or not the window builder succeeded. The
      // window builder's return value is not checked, so a failed window shows only in the log and
      // as a null _mainWinWindow.
      _collection = c;
      return c;   
    }
    //========================================
    //----------------------------------------
    public bool AddMainWinWindowButtonsToWindowForLayout(Engine.Program.Layout layout, Engine.GUI.Window? w)
    {
      // Re-creates the controls for a given layout on an existing window, without adding a new
      // window or collection. A null window is reported through ErrorDoesNotExist and returns
      // false.
      if(w==null)
        {
        Engine.Log.ErrorDoesNotExist(null);
        return false;
        }
      
      // Uses the same one-value dispatch as AddCollectionToDesktop, but selects the button
      // builders instead of the window builders.
      bool occupied = false;  
        
      // Only one of the layout checks can match. A Desktop layout calls the Normal button builder
      // and sets occupied to true.
      if(layout == Engine.Program.Layout.Desktop)
        {
        AddMainWinWindowButtonsToWindowNormal(w);
        occupied = true;  
        }
      
      if(layout == Engine.Program.Layout.PhonePortrait)
        {
        AddMainWinWindowButtonsToWindowIPhonePortrait(w);
        occupied = true;  
        }
      
      if(layout == Engine.Program.Layout.PhoneLandscape)
        {
        AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
        occupied = true;  
        }
      
      if(layout == Engine.Program.Layout.TabletPortrait)
        {
        AddMainWinWindowButtonsToWindowIPadPortrait(w);
        occupied = true;  
        }
      
      if(layout == Engine.Program.Layout.TabletLandscape)
        {
        AddMainWinWindowButtonsToWindowIPadLandscape(w);
        occupied = true;  
        }

      if((!occupied)&&(layout == Engine.Program.Layout.TabletPortrait))
        {
        AddMainWinWindowButtonsToWindowIPhonePortrait(w);
        occupied = true;  
        }
      
      if((!occupied)&&(layout == Engine.Program.Layout.TabletLandscape))
        {
        AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
        occupied = true;  
        }
      
      // Any layout value not handled above gets the Desktop control set.
      if(!occupied)
        {
        AddMainWinWindowButtonsToWindowNormal(w);
        occupied = true;  
        }  

      // The button builders' own bool results are discarded. So for any non-null window this
      // returns true, even if some controls could not be created; check the control fields for
      // null to find failures.
      return occupied;  
      }
    //----------------------------------------
    public Engine.GUI.Window? AddMainWinWindowToCollectionNormal(Engine.GUI.Collection c)
    {
      // Cleared first so that a failed AddWindow leaves the field null.
      _mainWinWindow = null;
      // The Desktop window covers the full 640 by 480 area from (0,0). It has no title bar, no
      // hide button and no extra button, and the "MWIN_TEXBUT_NONE" ids are used for its title and
      // back. The title is instead drawn by the TitleBg and Title controls that the Normal button
      // builder adds.
      Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo()
      {
      Type = Engine.GUI.Window.WindowType.Normal,
      X = 0, Y = 0,
      W = 640, H = 480,
      Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
      HasHideButton = false,
      HasExtraButton = false,
      HasTitleBar = false,
      TitleTexbutId = "MWIN_TEXBUT_NONE",
      HideTexbutId = null,
      ExtraTexbutId = null,
      BackTexbutId = "MWIN_TEXBUT_NONE",
      TitleFontId = "MWIN_FONT_DEFAULT",
      TitleStr = null,
      HideButtonStr = null,
      ExtraButtonStr = null,
      TitleLangToken = null,
      HideButtonLangToken = null,
      ExtraButtonLangToken = null
      };
      
      // Sets the collection's layout to Desktop before the window is added. This also applies when
      // the dispatch falls back to this builder for an unknown layout.
      c.SetScreenLayout(Engine.Program.Layout.Desktop);
      // The window is named "MainWin" in every layout. The create info is passed by read-only
      // reference.
      _mainWinWindow = c.AddWindow("MainWin", in ci);
      if(_mainWinWindow==null)
        {
        Engine.Log.Error("Could not add window");
        return null;
        }
      // The title is styled even though this window has no title bar. This is the only layout that
      // aligns the title left and uses full opacity; the other four centre it at alpha 0.8.
      _mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
      _mainWinWindow.SetTitleTextScale(1, 1);
      _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
      // All five window builders set the extra size to zero.
      _mainWinWindow.SetExtraSize(0, 0);
      // A failure to add buttons is only logged. The window is still returned, and the controller
      // is still attached to it.
      if(!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
        Engine.Log.Error("Could not add buttons to window");

      // The controller is attached only after the controls exist, so any callback routed through
      // this controller finds the fields already filled.
      _mainWinWindow.SetController(this);  
      return _mainWinWindow;
      }
    //----------------------------------------
    public bool AddMainWinWindowButtonsToWindowNormal(Engine.GUI.Window? w)
      {
      // Every control reference is reset before the null-window check. A null window therefore
      // leaves all nineteen fields null, not holding controls from an earlier build.
      _mainWinTitleBgText = null;
      _mainWinTitleText = null;
      _mainWinBgText = null;
      _mainWinScoresTabPanel = null;
      _mainWinWhichChoice = null;
      _mainWinRangeChoice = null;
      _mainWinDevicesChoice = null;
      _mainWinSFriendsChoice = null;
      _mainWinSubmitButton = null;
      _mainWinUpdateButton = null;
      _mainWinFindMeButton = null;
      _mainWinSpeedButton = null;
      _mainWinSystemButton = null;
      _mainWinNewGameButton = null;
      _mainWinResetButton = null;
      _mainWinInfoText = null;
      _mainWinDbgDeleteButton = null;
      _mainWinDbgStartButton = null;
      _mainWinDoneButton = null;
      if(w==null)
        {
        Engine.Log.Error("No window");
        return false;
        }
        
      // Collects failures without stopping: a control that cannot be created clears okay, but the
      // remaining controls are still added.
      bool okay = true;
      
      // The title strip spans x 215 to 625 and y 69 to 105 and is drawn with the "Back1" texbut.
      // Its text is empty; the title words come from the next control.
      _mainWinTitleBgText = w.GetFirstGroup().AddButton("TitleBg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 215.00f, 69.00f, 410.00f, 36.00f);
      if(_mainWinTitleBgText!=null)
        {
        _mainWinTitleBgText.SetFont("Main");
        _mainWinTitleBgText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinTitleBgText.SetTextScale(1.0f, 1.0f);
        _mainWinTitleBgText.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // Placed on the title strip with a 15 unit inset on each side: 230 - 215 = 15, and 380 + 15
      // + 15 = 410 wide. It has no texture of its own. It shows the literal "Scores" and carries
      // the language token "Scores_GameText".
      _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Scores", 230.00f, 69.00f, 380.00f, 36.00f);
      if(_mainWinTitleText!=null)
        {
        _mainWinTitleText.SetFont("Main");
        _mainWinTitleText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinTitleText.SetTextScale(1.0f, 1.0f);
        _mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinTitleText.SetTextLanguageToken("Scores_GameText");
        }
      else
        okay = false;  

      
      // The background panel starts exactly where the title strip ends: 69 + 36 = 105. It runs
      // down to y 425 with the same 410 width, so together they form one 215 to 625 column.
      _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 215.00f, 105.00f, 410.00f, 320.00f);
      if(_mainWinBgText!=null)
        {
        _mainWinBgText.SetFont("Main");
        _mainWinBgText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinBgText.SetTextScale(1.0f, 1.0f);
        _mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The scores tab panel sits inside the background with a 10 unit margin left and right: 225
      // to 615, since 390 + 10 + 10 = 410. It runs from y 145 to 385 and uses slightly smaller,
      // 0.9-scaled text at alpha 0.7.
      _mainWinScoresTabPanel = w.GetFirstGroup().AddTabPanel("Scores", "MWIN_TEXBUT_NONE", 225.00f, 145.00f, 390.00f, 240.00f);
      if(_mainWinScoresTabPanel!=null)
        {
        _mainWinScoresTabPanel.SetFont("Main");
        _mainWinScoresTabPanel.SetTextColour(1, 1, 1, 0.7f);
        _mainWinScoresTabPanel.SetTextScale(0.9f, 0.9f);
        _mainWinScoresTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The four choice buttons share one row at y 116, 20 high, between the title and the tab
      // panel. They run Which 225 to 305, Range 311.67 to 451.67, Devices 458.33 to 528.33, and
      // SFriends 535 to 615, with about 6.67 units between them. The row ends at 615, the tab
      // panel's right edge.
      _mainWinWhichChoice = w.GetFirstGroup().AddButton("Which", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 225.00f, 116.00f, 80.00f, 20.00f);
      if(_mainWinWhichChoice!=null)
        {
        _mainWinWhichChoice.SetFont("Main");
        _mainWinWhichChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinWhichChoice.SetTextScale(0.8f, 0.8f);
        _mainWinWhichChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      _mainWinRangeChoice = w.GetFirstGroup().AddButton("Range", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 311.67f, 116.00f, 140.00f, 20.00f);
      if(_mainWinRangeChoice!=null)
        {
        _mainWinRangeChoice.SetFont("Main");
        _mainWinRangeChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinRangeChoice.SetTextScale(0.8f, 0.8f);
        _mainWinRangeChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      _mainWinDevicesChoice = w.GetFirstGroup().AddButton("Devices", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 458.33f, 116.00f, 70.00f, 20.00f);
      if(_mainWinDevicesChoice!=null)
        {
        _mainWinDevicesChoice.SetFont("Main");
        _mainWinDevicesChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDevicesChoice.SetTextScale(0.8f, 0.8f);
        _mainWinDevicesChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      _mainWinSFriendsChoice = w.GetFirstGroup().AddButton("SFriends", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 535.00f, 116.00f, 80.00f, 20.00f);
      if(_mainWinSFriendsChoice!=null)
        {
        _mainWinSFriendsChoice.SetFont("Main");
        _mainWinSFriendsChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSFriendsChoice.SetTextScale(0.8f, 0.8f);
        _mainWinSFriendsChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The bottom push-button row sits at y 393, 25 high. It runs Submit 225 to 290, Update
      // 298.71 to 363.71, FindMe 372.42 to 403.87, Speed 412.58 to 482.58, System 491.29 to 556.29
      // and Reset 565 to 615, with about 8.71 units between buttons. Each of these carries a
      // language token next to its literal label.
      _mainWinSubmitButton = w.GetFirstGroup().AddButton("Submit", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Submit", 225.00f, 393.00f, 65.00f, 25.00f);
      if(_mainWinSubmitButton!=null)
        {
        _mainWinSubmitButton.SetFont("Main");
        _mainWinSubmitButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSubmitButton.SetTextScale(0.9f, 0.9f);
        _mainWinSubmitButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSubmitButton.SetTextLanguageToken("Scores_Submit");
        }
      else
        okay = false;  

      
      _mainWinUpdateButton = w.GetFirstGroup().AddButton("Update", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Update", 298.71f, 393.00f, 65.00f, 25.00f);
      if(_mainWinUpdateButton!=null)
        {
        _mainWinUpdateButton.SetFont("Main");
        _mainWinUpdateButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinUpdateButton.SetTextScale(0.9f, 0.9f);
        _mainWinUpdateButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinUpdateButton.SetTextLanguageToken("Scores_Update");
        }
      else
        okay = false;  

      
      _mainWinFindMeButton = w.GetFirstGroup().AddButton("FindMe", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Me", 372.42f, 393.00f, 31.45f, 25.00f);
      if(_mainWinFindMeButton!=null)
        {
        _mainWinFindMeButton.SetFont("Main");
        _mainWinFindMeButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinFindMeButton.SetTextScale(0.9f, 0.9f);
        _mainWinFindMeButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinFindMeButton.SetTextLanguageToken("Scores_FindMe");
        }
      else
        okay = false;  

      
      _mainWinSpeedButton = w.GetFirstGroup().AddButton("Speed", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Speed", 412.58f, 393.00f, 70.00f, 25.00f);
      if(_mainWinSpeedButton!=null)
        {
        _mainWinSpeedButton.SetFont("Main");
        _mainWinSpeedButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSpeedButton.SetTextScale(0.9f, 0.9f);
        _mainWinSpeedButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSpeedButton.SetTextLanguageToken("Scores_Speed");
        }
      else
        okay = false;  

      
      _mainWinSystemButton = w.GetFirstGroup().AddButton("System", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "System", 491.29f, 393.00f, 65.00f, 25.00f);
      if(_mainWinSystemButton!=null)
        {
        _mainWinSystemButton.SetFont("Main");
        _mainWinSystemButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSystemButton.SetTextScale(0.9f, 0.9f);
        _mainWinSystemButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSystemButton.SetTextLanguageToken("Scores_System");
        }
      else
        okay = false;  

      
      _mainWinNewGameButton = w.GetFirstGroup().AddButton("NewGame", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New Game (unused)", 232.85f, 311.03f, 131.71f, 27.04f);
      if(_mainWinNewGameButton!=null)
        {
        _mainWinNewGameButton.SetFont("Main");
        _mainWinNewGameButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinNewGameButton.SetTextScale(0.9f, 0.9f);
        _mainWinNewGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinNewGameButton.SetColour(1, 1, 1, 0.5f);
        }
      else
        okay = false;  

      
      // In this layout, unlike the others, Reset is visible and sits at the end of the bottom row.
      // It uses 0.8 text scale to fit its 50 unit width.
      _mainWinResetButton = w.GetFirstGroup().AddButton("Reset", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Reset", 565.00f, 393.00f, 50.00f, 25.00f);
      if(_mainWinResetButton!=null)
        {
        _mainWinResetButton.SetFont("Main");
        _mainWinResetButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinResetButton.SetTextScale(0.8f, 0.8f);
        _mainWinResetButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinResetButton.SetTextLanguageToken("Scores_Reset");
        }
      else
        okay = false;  

      
      // The info line spans the tab panel's width, 225 to 615, from y 370 to 386. It lies just
      // above the bottom button row at 393 and uses the "Black2" texbut rather than the "Back3"
      // used in the other layouts.
      _mainWinInfoText = w.GetFirstGroup().AddButton("Info", Engine.GUI.Button.ButtonType.Text, "Black2", "Info", 225.00f, 370.00f, 390.00f, 16.00f);
      if(_mainWinInfoText!=null)
        {
        _mainWinInfoText.SetFont("Main");
        _mainWinInfoText.SetTextColour(1, 1, 1, 0.7f);
        _mainWinInfoText.SetTextScale(0.9f, 0.9f);
        _mainWinInfoText.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The two small 35 by 15 buttons at y 141 are drawn faint with an overall colour alpha of
      // 0.3. Their text is squeezed horizontally with a scale of 0.75 wide and 0.9 tall.
      _mainWinDbgDeleteButton = w.GetFirstGroup().AddButton("DbgDelete", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 545.00f, 141.00f, 35.00f, 15.00f);
      if(_mainWinDbgDeleteButton!=null)
        {
        _mainWinDbgDeleteButton.SetFont("Main");
        _mainWinDbgDeleteButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDbgDeleteButton.SetTextScale(0.75f, 0.90f);
        _mainWinDbgDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDbgDeleteButton.SetColour(1, 1, 1, 0.3f);
        }
      else
        okay = false;  

      
      _mainWinDbgStartButton = w.GetFirstGroup().AddButton("DbgStart", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Start", 585.00f, 141.00f, 35.00f, 15.00f);
      if(_mainWinDbgStartButton!=null)
        {
        _mainWinDbgStartButton.SetFont("Main");
        _mainWinDbgStartButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDbgStartButton.SetTextScale(0.75f, 0.90f);
        _mainWinDbgStartButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDbgStartButton.SetColour(1, 1, 1, 0.3f);
        }
      else
        okay = false;  

      
      // Done is centred under the background column: 364 + 112 / 2 = 420, and (215 + 625) / 2 =
      // 420. Its bottom is at 426 + 31 = 457. This is the only layout where Done stays visible; it
      // uses the "Common_ButtonDone" token.
      _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Done", 364.00f, 426.00f, 112.00f, 31.00f);
      if(_mainWinDoneButton!=null)
        {
        _mainWinDoneButton.SetFont("Main");
        _mainWinDoneButton.SetTextColour(1, 1, 1, 0.8f);
        _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
        _mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDoneButton.SetTextLanguageToken("Common_ButtonDone");
        }
      else
        okay = false;  

 
      // One error is logged for any number of failed controls. The fields of the failed controls
      // stay null, while the others keep their new references.
      if(!okay)
        {
        Engine.Log.Error("Could not add button(s) to window");
        return false;
        }
      return true;
      }
    //----------------------------------------
    public Engine.GUI.Window? AddMainWinWindowToCollectionIPhonePortrait(Engine.GUI.Collection c)
    {
      // Cleared first so that a failed AddWindow leaves the field null.
      _mainWinWindow = null;
      // The phone portrait window starts at y 50 and is 430 high, ending at 480 like every other
      // layout. It has a centred title bar with its own hide button ("Back", token
      // "Common_ButtonGoBack") and extra button ("Reset", token "Stats_Reset"). The in-window
      // title and Reset controls are hidden in this layout.
      Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo()
      {
      Type = Engine.GUI.Window.WindowType.Normal,
      X = 0, Y = 50,
      W = 640, H = 430,
      Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
      HasHideButton = true,
      HasExtraButton = true,
      HasTitleBar = true,
      TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
      HideTexbutId = "MWIN_TEXBUT_DEFAULT",
      ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
      BackTexbutId = "MWIN_TEXBUT_DEFAULT",
      TitleFontId = "Main",
      TitleStr = "Scores",
      HideButtonStr = "Back",
      ExtraButtonStr = "Reset",
      TitleLangToken = "Scores_GameText",
      HideButtonLangToken = "Common_ButtonGoBack",
      ExtraButtonLangToken = "Stats_Reset"
      };
      
      // Marks the collection as PhonePortrait before the window is added, matching the layout this
      // builder lays out.
      c.SetScreenLayout(Engine.Program.Layout.PhonePortrait);
      _mainWinWindow = c.AddWindow("MainWin", in ci);
      if(_mainWinWindow==null)
        {
        Engine.Log.Error("Could not add window");
        return null;
        }
      _mainWinWindow.SetTitleTextColour(1, 1, 1, 0.8f);
      _mainWinWindow.SetTitleTextScale(1, 1);
      _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
      _mainWinWindow.SetExtraSize(0, 0);
      // As in the Desktop builder, a button failure is only logged. The window is still attached
      // to this controller and returned.
      if(!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
        Engine.Log.Error("Could not add buttons to window");

      _mainWinWindow.SetController(this);  
      return _mainWinWindow;
      }
    //----------------------------------------
    public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Engine.GUI.Window? w)
      {
      // Clears all nineteen references first, so a null window or a failed add never leaves a
      // control from a previous build in these fields.
      _mainWinTitleBgText = null;
      _mainWinTitleText = null;
      _mainWinBgText = null;
      _mainWinScoresTabPanel = null;
      _mainWinWhichChoice = null;
      _mainWinRangeChoice = null;
      _mainWinDevicesChoice = null;
      _mainWinSFriendsChoice = null;
      _mainWinSubmitButton = null;
      _mainWinUpdateButton = null;
      _mainWinFindMeButton = null;
      _mainWinSpeedButton = null;
      _mainWinSystemButton = null;
      _mainWinNewGameButton = null;
      _mainWinResetButton = null;
      _mainWinInfoText = null;
      _mainWinDbgDeleteButton = null;
      _mainWinDbgStartButton = null;
      _mainWinDoneButton = null;
      if(w==null)
        {
        Engine.Log.Error("No window");
        return false;
        }
        
      bool okay = true;
      
      // The title strip, title text and background are still created, so the fields and the okay
      // check behave as in every layout. They are hidden right away, because the window's own
      // title bar carries the title here.
      _mainWinTitleBgText = w.GetFirstGroup().AddButton("TitleBg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 20.00f, 300.00f, 85.00f, 45.87f);
      if(_mainWinTitleBgText!=null)
        {
        _mainWinTitleBgText.SetFont("Main");
        _mainWinTitleBgText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinTitleBgText.SetTextScale(1.3f, 1.3f);
        _mainWinTitleBgText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinTitleBgText.Hide();
        }
      else
        okay = false;  

      
      _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Scores", 65.00f, 310.00f, 110.00f, 25.00f);
      if(_mainWinTitleText!=null)
        {
        _mainWinTitleText.SetFont("Main");
        _mainWinTitleText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinTitleText.SetTextScale(1.3f, 1.3f);
        _mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinTitleText.Hide();
        }
      else
        okay = false;  

      
      _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 465.00f, 315.00f, 70.00f, 40.00f);
      if(_mainWinBgText!=null)
        {
        _mainWinBgText.SetFont("Main");
        _mainWinBgText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinBgText.SetTextScale(1.0f, 1.0f);
        _mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinBgText.Hide();
        }
      else
        okay = false;  

      
      // The tab panel fills the width from x 10 to 630 and runs from y 110 to 370, below two rows
      // of choices.
      _mainWinScoresTabPanel = w.GetFirstGroup().AddTabPanel("Scores", "MWIN_TEXBUT_NONE", 10.00f, 110.00f, 620.00f, 260.00f);
      if(_mainWinScoresTabPanel!=null)
        {
        _mainWinScoresTabPanel.SetFont("Main");
        _mainWinScoresTabPanel.SetTextColour(1, 1, 1, 0.7f);
        _mainWinScoresTabPanel.SetTextScale(0.9f, 0.9f);
        _mainWinScoresTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The top row is Which (10 to 268), SFriends (285 to 545) and FindMe (555 to 630), all at y
      // 5. Range takes the full width as a second row at y 55. These choices start with the
      // literal text "Row 1". UseStandardHeight(true) is called on them, so the shown height
      // depends on that engine setting and not only on the 45 passed here.
      _mainWinWhichChoice = w.GetFirstGroup().AddButton("Which", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Row 1", 10.00f, 5.00f, 258.00f, 45.00f);
      if(_mainWinWhichChoice!=null)
        {
        _mainWinWhichChoice.UseStandardHeight(true);  
        _mainWinWhichChoice.SetFont("Main");
        _mainWinWhichChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinWhichChoice.SetTextScale(0.9f, 0.9f);
        _mainWinWhichChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      _mainWinRangeChoice = w.GetFirstGroup().AddButton("Range", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Row 1", 10.00f, 55.00f, 620.00f, 45.00f);
      if(_mainWinRangeChoice!=null)
        {
        _mainWinRangeChoice.UseStandardHeight(true);  
        _mainWinRangeChoice.SetFont("Main");
        _mainWinRangeChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinRangeChoice.SetTextScale(0.9f, 0.9f);
        _mainWinRangeChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // Devices is placed at the lower right and hidden, so only three choices are visible on
      // phone portrait.
      _mainWinDevicesChoice = w.GetFirstGroup().AddButton("Devices", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 470.00f, 325.00f, 150.00f, 25.00f);
      if(_mainWinDevicesChoice!=null)
        {
        _mainWinDevicesChoice.SetFont("Main");
        _mainWinDevicesChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDevicesChoice.SetTextScale(0.9f, 0.9f);
        _mainWinDevicesChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDevicesChoice.Hide();
        }
      else
        okay = false;  

      
      _mainWinSFriendsChoice = w.GetFirstGroup().AddButton("SFriends", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "Row 1", 285.00f, 5.00f, 260.00f, 45.00f);
      if(_mainWinSFriendsChoice!=null)
        {
        _mainWinSFriendsChoice.UseStandardHeight(true);  
        _mainWinSFriendsChoice.SetFont("Main");
        _mainWinSFriendsChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSFriendsChoice.SetTextScale(0.9f, 0.9f);
        _mainWinSFriendsChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // Five bottom buttons at y 380 share the full width. Each is 115 wide and starts 126.25
      // units after the previous one, leaving 11.25 between them. 5 × 115 + 4 × 11.25 = 620, which
      // exactly fills 10 to 630, ending with NewGame at 515 to 630.
      _mainWinSubmitButton = w.GetFirstGroup().AddButton("Submit", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Submit", 10.00f, 380.00f, 115.00f, 45.00f);
      if(_mainWinSubmitButton!=null)
        {
        _mainWinSubmitButton.UseStandardHeight(true);  
        _mainWinSubmitButton.SetFont("Main");
        _mainWinSubmitButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSubmitButton.SetTextScale(0.9f, 0.9f);
        _mainWinSubmitButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSubmitButton.SetTextLanguageToken("Scores_Submit");
        }
      else
        okay = false;  

      
      _mainWinUpdateButton = w.GetFirstGroup().AddButton("Update", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Update", 136.25f, 380.00f, 115.00f, 45.00f);
      if(_mainWinUpdateButton!=null)
        {
        _mainWinUpdateButton.UseStandardHeight(true);  
        _mainWinUpdateButton.SetFont("Main");
        _mainWinUpdateButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinUpdateButton.SetTextScale(0.9f, 0.9f);
        _mainWinUpdateButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinUpdateButton.SetTextLanguageToken("Scores_Update");
        }
      else
        okay = false;  

      
      _mainWinFindMeButton = w.GetFirstGroup().AddButton("FindMe", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Me", 555.00f, 5.00f, 75.00f, 45.00f);
      if(_mainWinFindMeButton!=null)
        {
        _mainWinFindMeButton.UseStandardHeight(true);  
        _mainWinFindMeButton.SetFont("Main");
        _mainWinFindMeButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinFindMeButton.SetTextScale(0.9f, 0.9f);
        _mainWinFindMeButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinFindMeButton.SetTextLanguageToken("Scores_FindMe");
        }
      else
        okay = false;  

      
      _mainWinSpeedButton = w.GetFirstGroup().AddButton("Speed", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Speed", 262.50f, 380.00f, 115.00f, 45.00f);
      if(_mainWinSpeedButton!=null)
        {
        _mainWinSpeedButton.UseStandardHeight(true);  
        _mainWinSpeedButton.SetFont("Main");
        _mainWinSpeedButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSpeedButton.SetTextScale(0.9f, 0.9f);
        _mainWinSpeedButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSpeedButton.SetTextLanguageToken("Scores_Speed");
        }
      else
        okay = false;  

      
      _mainWinSystemButton = w.GetFirstGroup().AddButton("System", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "System", 388.75f, 380.00f, 115.00f, 45.00f);
      if(_mainWinSystemButton!=null)
        {
        _mainWinSystemButton.UseStandardHeight(true);  
        _mainWinSystemButton.SetFont("Main");
        _mainWinSystemButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSystemButton.SetTextScale(0.9f, 0.9f);
        _mainWinSystemButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSystemButton.SetTextLanguageToken("Scores_System");
        }
      else
        okay = false;  

      
      // On phone portrait NewGame is a full-size visible button labelled "New", with the
      // "Main_NewGame" token.
      _mainWinNewGameButton = w.GetFirstGroup().AddButton("NewGame", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 515.00f, 380.00f, 115.00f, 45.00f);
      if(_mainWinNewGameButton!=null)
        {
        _mainWinNewGameButton.UseStandardHeight(true);  
        _mainWinNewGameButton.SetFont("Main");
        _mainWinNewGameButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinNewGameButton.SetTextScale(0.9f, 0.9f);
        _mainWinNewGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinNewGameButton.SetTextLanguageToken("Main_NewGame");
        }
      else
        okay = false;  

      
      // Reset is created but hidden, with an overall alpha set before hiding. The window's extra
      // title-bar button, labelled "Reset", sits in the title bar instead.
      _mainWinResetButton = w.GetFirstGroup().AddButton("Reset", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Reset", 10.00f, 140.00f, 90.00f, 45.00f);
      if(_mainWinResetButton!=null)
        {
        _mainWinResetButton.UseStandardHeight(true);  
        _mainWinResetButton.SetFont("Main");
        _mainWinResetButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinResetButton.SetTextScale(0.9f, 0.9f);
        _mainWinResetButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinResetButton.SetColour(1, 1, 1, 0.6923975f);
        _mainWinResetButton.Hide();
        }
      else
        okay = false;  

      
      // The info line spans 10 to 630 at y 355 to 374 and uses the "Back3" texbut. It overlaps the
      // last 15 units of the tab panel, which ends at 110 + 260 = 370.
      _mainWinInfoText = w.GetFirstGroup().AddButton("Info", Engine.GUI.Button.ButtonType.Text, "Back3", "Info", 10.00f, 355.00f, 620.00f, 19.00f);
      if(_mainWinInfoText!=null)
        {
        _mainWinInfoText.SetFont("Main");
        _mainWinInfoText.SetTextColour(1, 1, 1, 0.7f);
        _mainWinInfoText.SetTextScale(0.9f, 0.9f);
        _mainWinInfoText.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The small buttons sit side by side at y 325: DbgStart at 255 and DbgDelete at 325, both at
      // 0.3 alpha. They call UseStandardWidth(true) rather than UseStandardHeight, so their 60
      // unit width is subject to that setting.
      _mainWinDbgDeleteButton = w.GetFirstGroup().AddButton("DbgDelete", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 325.00f, 325.00f, 60.00f, 25.00f);
      if(_mainWinDbgDeleteButton!=null)
        {
        _mainWinDbgDeleteButton.UseStandardWidth(true);  
        _mainWinDbgDeleteButton.SetFont("Main");
        _mainWinDbgDeleteButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDbgDeleteButton.SetTextScale(0.75f, 0.90f);
        _mainWinDbgDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDbgDeleteButton.SetColour(1, 1, 1, 0.3f);
        }
      else
        okay = false;  

      
      _mainWinDbgStartButton = w.GetFirstGroup().AddButton("DbgStart", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Start", 255.00f, 325.00f, 60.00f, 25.00f);
      if(_mainWinDbgStartButton!=null)
        {
        _mainWinDbgStartButton.UseStandardWidth(true);  
        _mainWinDbgStartButton.SetFont("Main");
        _mainWinDbgStartButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDbgStartButton.SetTextScale(0.75f, 0.90f);
        _mainWinDbgStartButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDbgStartButton.SetColour(1, 1, 1, 0.3f);
        }
      else
        okay = false;  

      
      // Done is created with the label "Ok" but hidden. The window's hide button is the visible
      // way back in this layout.
      _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok", 35.00f, 290.00f, 105.00f, 49.79f);
      if(_mainWinDoneButton!=null)
        {
        _mainWinDoneButton.SetFont("Main");
        _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDoneButton.SetTextScale(0.9f, 0.9f);
        _mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDoneButton.Hide();
        }
      else
        okay = false;  

 
      // As in the other builders, this logs once and returns false if any control failed, after
      // all of them have been attempted.
      if(!okay)
        {
        Engine.Log.Error("Could not add button(s) to window");
        return false;
        }
      return true;
      }
    //----------------------------------------
    public Engine.GUI.Window? AddMainWinWindowToCollectionIPhoneLandscape(Engine.GUI.Collection c)
    {
      // Cleared first so that a failed AddWindow leaves the field null.
      _mainWinWindow = null;
      // The phone landscape window starts at y 55 with height 425, so it too ends at 480. Its
      // title bar, hide button and extra button use the same strings and tokens as the phone
      // portrait window.
      Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo()
      {
      Type = Engine.GUI.Window.WindowType.Normal,
      X = 0, Y = 55,
      W = 640, H = 425,
      Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
      HasHideButton = true,
      HasExtraButton = true,
      HasTitleBar = true,
      TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
      HideTexbutId = "MWIN_TEXBUT_DEFAULT",
      ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
      BackTexbutId = "MWIN_TEXBUT_DEFAULT",
      TitleFontId = "Main",
      TitleStr = "Scores",
      HideButtonStr = "Back",
      ExtraButtonStr = "Reset",
      TitleLangToken = "Scores_GameText",
      HideButtonLangToken = "Common_ButtonGoBack",
      ExtraButtonLangToken = "Stats_Reset"
      };
      
      // Marks the collection as PhoneLandscape before the window is added.
      c.SetScreenLayout(Engine.Program.Layout.PhoneLandscape);
      _mainWinWindow = c.AddWindow("MainWin", in ci);
      if(_mainWinWindow==null)
        {
        Engine.Log.Error("Could not add window");
        return null;
        }
      _mainWinWindow.SetTitleTextColour(1, 1, 1, 0.8f);
      _mainWinWindow.SetTitleTextScale(1, 1);
      _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
      _mainWinWindow.SetExtraSize(0, 0);
      // Button failures are logged but do not stop the window from being attached and returned.
      if(!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
        Engine.Log.Error("Could not add buttons to window");

      _mainWinWindow.SetController(this);  
      return _mainWinWindow;
      }
    //----------------------------------------
    public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Engine.GUI.Window? w)
      {
      // All control references are reset before the null-window check, as in the other builders.
      _mainWinTitleBgText = null;
      _mainWinTitleText = null;
      _mainWinBgText = null;
      _mainWinScoresTabPanel = null;
      _mainWinWhichChoice = null;
      _mainWinRangeChoice = null;
      _mainWinDevicesChoice = null;
      _mainWinSFriendsChoice = null;
      _mainWinSubmitButton = null;
      _mainWinUpdateButton = null;
      _mainWinFindMeButton = null;
      _mainWinSpeedButton = null;
      _mainWinSystemButton = null;
      _mainWinNewGameButton = null;
      _mainWinResetButton = null;
      _mainWinInfoText = null;
      _mainWinDbgDeleteButton = null;
      _mainWinDbgStartButton = null;
      _mainWinDoneButton = null;
      if(w==null)
        {
        Engine.Log.Error("No window");
        return false;
        }
        
      bool okay = true;
      
      // The title strip, title text and background are tiny, overlapping 45 by 35 controls near y
      // 265 to 310. They are hidden immediately, so they exist only to keep the field set
      // complete.
      _mainWinTitleBgText = w.GetFirstGroup().AddButton("TitleBg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 15.00f, 265.00f, 45.00f, 35.00f);
      if(_mainWinTitleBgText!=null)
        {
        _mainWinTitleBgText.SetFont("Main");
        _mainWinTitleBgText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinTitleBgText.SetTextScale(1.3f, 1.3f);
        _mainWinTitleBgText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinTitleBgText.Hide();
        }
      else
        okay = false;  

      
      _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Scores", 25.00f, 265.00f, 45.00f, 35.00f);
      if(_mainWinTitleText!=null)
        {
        _mainWinTitleText.SetFont("Main");
        _mainWinTitleText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinTitleText.SetTextScale(1.3f, 1.3f);
        _mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinTitleText.Hide();
        }
      else
        okay = false;  

      
      _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 20.00f, 275.00f, 45.00f, 35.00f);
      if(_mainWinBgText!=null)
        {
        _mainWinBgText.SetFont("Main");
        _mainWinBgText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinBgText.SetTextScale(1.0f, 1.0f);
        _mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinBgText.Hide();
        }
      else
        okay = false;  

      
      // The tab panel covers x 5 to 635 and y 65 to 365. It is wider than in the portrait layouts
      // because this layout leaves only a 5 unit margin.
      _mainWinScoresTabPanel = w.GetFirstGroup().AddTabPanel("Scores", "MWIN_TEXBUT_NONE", 5.00f, 65.00f, 630.00f, 300.00f);
      if(_mainWinScoresTabPanel!=null)
        {
        _mainWinScoresTabPanel.SetFont("Main");
        _mainWinScoresTabPanel.SetTextColour(1, 1, 1, 0.7f);
        _mainWinScoresTabPanel.SetTextScale(0.9f, 0.9f);
        _mainWinScoresTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // One top row at y 5 holds all visible choices plus FindMe, each 49.79 high. It runs Which 5
      // to 130, Range 140 to 430, SFriends 440 to 582.78 and FindMe 590 to 635, ending at the tab
      // panel's right edge. No UseStandardHeight calls are made anywhere in this layout.
      _mainWinWhichChoice = w.GetFirstGroup().AddButton("Which", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 5.00f, 5.00f, 125.00f, 49.79f);
      if(_mainWinWhichChoice!=null)
        {
        _mainWinWhichChoice.SetFont("Main");
        _mainWinWhichChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinWhichChoice.SetTextScale(0.9f, 0.9f);
        _mainWinWhichChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      _mainWinRangeChoice = w.GetFirstGroup().AddButton("Range", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 140.00f, 5.00f, 290.00f, 49.79f);
      if(_mainWinRangeChoice!=null)
        {
        _mainWinRangeChoice.SetFont("Main");
        _mainWinRangeChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinRangeChoice.SetTextScale(0.9f, 0.9f);
        _mainWinRangeChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // Devices is again placed low on the right and hidden.
      _mainWinDevicesChoice = w.GetFirstGroup().AddButton("Devices", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 480.00f, 305.00f, 150.00f, 25.00f);
      if(_mainWinDevicesChoice!=null)
        {
        _mainWinDevicesChoice.SetFont("Main");
        _mainWinDevicesChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDevicesChoice.SetTextScale(0.9f, 0.9f);
        _mainWinDevicesChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDevicesChoice.Hide();
        }
      else
        okay = false;  

      
      _mainWinSFriendsChoice = w.GetFirstGroup().AddButton("SFriends", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 440.00f, 5.00f, 142.78f, 49.79f);
      if(_mainWinSFriendsChoice!=null)
        {
        _mainWinSFriendsChoice.SetFont("Main");
        _mainWinSFriendsChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSFriendsChoice.SetTextScale(0.9f, 0.9f);
        _mainWinSFriendsChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // Five bottom buttons at y 370, each 100.49 wide, start every 130 units at x 10, 140, 270,
      // 400 and 530, so the last ends at 630.49.
      _mainWinSubmitButton = w.GetFirstGroup().AddButton("Submit", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Submit", 10.00f, 370.00f, 100.49f, 49.79f);
      if(_mainWinSubmitButton!=null)
        {
        _mainWinSubmitButton.SetFont("Main");
        _mainWinSubmitButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSubmitButton.SetTextScale(0.9f, 0.9f);
        _mainWinSubmitButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSubmitButton.SetTextLanguageToken("Scores_Submit");
        }
      else
        okay = false;  

      
      _mainWinUpdateButton = w.GetFirstGroup().AddButton("Update", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Update", 140.00f, 370.00f, 100.49f, 49.79f);
      if(_mainWinUpdateButton!=null)
        {
        _mainWinUpdateButton.SetFont("Main");
        _mainWinUpdateButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinUpdateButton.SetTextScale(0.9f, 0.9f);
        _mainWinUpdateButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinUpdateButton.SetTextLanguageToken("Scores_Update");
        }
      else
        okay = false;  

      
      _mainWinFindMeButton = w.GetFirstGroup().AddButton("FindMe", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Me", 590.00f, 5.00f, 45.00f, 49.79f);
      if(_mainWinFindMeButton!=null)
        {
        _mainWinFindMeButton.SetFont("Main");
        _mainWinFindMeButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinFindMeButton.SetTextScale(0.9f, 0.9f);
        _mainWinFindMeButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinFindMeButton.SetTextLanguageToken("Scores_FindMe");
        }
      else
        okay = false;  

      
      _mainWinSpeedButton = w.GetFirstGroup().AddButton("Speed", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Speed", 270.00f, 370.00f, 100.49f, 49.79f);
      if(_mainWinSpeedButton!=null)
        {
        _mainWinSpeedButton.SetFont("Main");
        _mainWinSpeedButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSpeedButton.SetTextScale(0.9f, 0.9f);
        _mainWinSpeedButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSpeedButton.SetTextLanguageToken("Scores_Speed");
        }
      else
        okay = false;  

      
      _mainWinSystemButton = w.GetFirstGroup().AddButton("System", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "System", 400.00f, 370.00f, 100.49f, 49.79f);
      if(_mainWinSystemButton!=null)
        {
        _mainWinSystemButton.SetFont("Main");
        _mainWinSystemButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSystemButton.SetTextScale(0.9f, 0.9f);
        _mainWinSystemButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSystemButton.SetTextLanguageToken("Scores_System");
        }
      else
        okay = false;  

      
      _mainWinNewGameButton = w.GetFirstGroup().AddButton("NewGame", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 530.00f, 370.00f, 100.49f, 49.79f);
      if(_mainWinNewGameButton!=null)
        {
        _mainWinNewGameButton.SetFont("Main");
        _mainWinNewGameButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinNewGameButton.SetTextScale(0.9f, 0.9f);
        _mainWinNewGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinNewGameButton.SetTextLanguageToken("Main_NewGame");
        }
      else
        okay = false;  

      
      // Reset is hidden, with its overall alpha set before hiding. The title-bar extra button
      // plays the Reset role in this layout.
      _mainWinResetButton = w.GetFirstGroup().AddButton("Reset", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Reset", 60.00f, 80.00f, 70.00f, 49.79f);
      if(_mainWinResetButton!=null)
        {
        _mainWinResetButton.SetFont("Main");
        _mainWinResetButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinResetButton.SetTextScale(0.9f, 0.9f);
        _mainWinResetButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinResetButton.SetColour(1, 1, 1, 0.6980737f);
        _mainWinResetButton.Hide();
        }
      else
        okay = false;  

      
      // The info line covers x 5 to 635 and y 340 to 365. Its bottom edge meets the tab panel's
      // bottom at 65 + 300 = 365, so it sits inside the panel's lower strip.
      _mainWinInfoText = w.GetFirstGroup().AddButton("Info", Engine.GUI.Button.ButtonType.Text, "Back3", "Info", 5.00f, 340.00f, 630.00f, 25.00f);
      if(_mainWinInfoText!=null)
        {
        _mainWinInfoText.SetFont("Main");
        _mainWinInfoText.SetTextColour(1, 1, 1, 0.7f);
        _mainWinInfoText.SetTextScale(0.9f, 0.9f);
        _mainWinInfoText.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The small buttons here are 45 by 35 at y 300, DbgStart at 270 and DbgDelete at 325. They
      // make no standard-width call, unlike the portrait phone layout.
      _mainWinDbgDeleteButton = w.GetFirstGroup().AddButton("DbgDelete", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 325.00f, 300.00f, 45.00f, 35.00f);
      if(_mainWinDbgDeleteButton!=null)
        {
        _mainWinDbgDeleteButton.SetFont("Main");
        _mainWinDbgDeleteButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDbgDeleteButton.SetTextScale(0.75f, 0.90f);
        _mainWinDbgDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDbgDeleteButton.SetColour(1, 1, 1, 0.3f);
        }
      else
        okay = false;  

      
      _mainWinDbgStartButton = w.GetFirstGroup().AddButton("DbgStart", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Start", 270.00f, 300.00f, 45.00f, 35.00f);
      if(_mainWinDbgStartButton!=null)
        {
        _mainWinDbgStartButton.SetFont("Main");
        _mainWinDbgStartButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDbgStartButton.SetTextScale(0.75f, 0.90f);
        _mainWinDbgStartButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDbgStartButton.SetColour(1, 1, 1, 0.3f);
        }
      else
        okay = false;  

      
      // Done is created with the label "Ok" and hidden, so the window's hide button is the visible
      // exit.
      _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok", 50.00f, 305.00f, 45.00f, 30.00f);
      if(_mainWinDoneButton!=null)
        {
        _mainWinDoneButton.SetFont("Main");
        _mainWinDoneButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDoneButton.SetTextScale(0.9f, 0.9f);
        _mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDoneButton.Hide();
        }
      else
        okay = false;  

 
      // Logs once and returns false if any control failed. Fields of the controls that succeeded
      // keep their references.
      if(!okay)
        {
        Engine.Log.Error("Could not add button(s) to window");
        return false;
        }
      return true;
      }
    //----------------------------------------
    public Engine.GUI.Window? AddMainWinWindowToCollectionIPadPortrait(Engine.GUI.Collection c)
    {
      // Cleared first so that a failed AddWindow leaves the field null.
      _mainWinWindow = null;
      // The tablet portrait window starts at y 35 and is 445 high, again ending at 480. It carries
      // the same title bar, hide button and extra button settings as the phone windows.
      Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo()
      {
      Type = Engine.GUI.Window.WindowType.Normal,
      X = 0, Y = 35,
      W = 640, H = 445,
      Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
      HasHideButton = true,
      HasExtraButton = true,
      HasTitleBar = true,
      TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
      HideTexbutId = "MWIN_TEXBUT_DEFAULT",
      ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
      BackTexbutId = "MWIN_TEXBUT_DEFAULT",
      TitleFontId = "Main",
      TitleStr = "Scores",
      HideButtonStr = "Back",
      ExtraButtonStr = "Reset",
      TitleLangToken = "Scores_GameText",
      HideButtonLangToken = "Common_ButtonGoBack",
      ExtraButtonLangToken = "Stats_Reset"
      };
      
      // Marks the collection as TabletPortrait before the window is added.
      c.SetScreenLayout(Engine.Program.Layout.TabletPortrait);
      _mainWinWindow = c.AddWindow("MainWin", in ci);
      if(_mainWinWindow==null)
        {
        Engine.Log.Error("Could not add window");
        return null;
        }
      _mainWinWindow.SetTitleTextColour(1, 1, 1, 0.8f);
      _mainWinWindow.SetTitleTextScale(1, 1);
      _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
      _mainWinWindow.SetExtraSize(0, 0);
      // Button failures are logged; the window is attached and returned regardless.
      if(!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
        Engine.Log.Error("Could not add buttons to window");

      _mainWinWindow.SetController(this);  
      return _mainWinWindow;
      }
    //----------------------------------------
    public bool AddMainWinWindowButtonsToWindowIPadPortrait(Engine.GUI.Window? w)
      {
      // All references are reset before the null-window check, as in the other builders.
      _mainWinTitleBgText = null;
      _mainWinTitleText = null;
      _mainWinBgText = null;
      _mainWinScoresTabPanel = null;
      _mainWinWhichChoice = null;
      _mainWinRangeChoice = null;
      _mainWinDevicesChoice = null;
      _mainWinSFriendsChoice = null;
      _mainWinSubmitButton = null;
      _mainWinUpdateButton = null;
      _mainWinFindMeButton = null;
      _mainWinSpeedButton = null;
      _mainWinSystemButton = null;
      _mainWinNewGameButton = null;
      _mainWinResetButton = null;
      _mainWinInfoText = null;
      _mainWinDbgDeleteButton = null;
      _mainWinDbgStartButton = null;
      _mainWinDoneButton = null;
      if(w==null)
        {
        Engine.Log.Error("No window");
        return false;
        }
        
      bool okay = true;
      
      // The title strip, title text and background share the same 105.19 by 29.52 rectangle at
      // (110, 280), as does Done further down. All four are hidden, so the stacking has no visible
      // effect.
      _mainWinTitleBgText = w.GetFirstGroup().AddButton("TitleBg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 110.00f, 280.00f, 105.19f, 29.52f);
      if(_mainWinTitleBgText!=null)
        {
        _mainWinTitleBgText.SetFont("Main");
        _mainWinTitleBgText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinTitleBgText.SetTextScale(1.3f, 1.3f);
        _mainWinTitleBgText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinTitleBgText.Hide();
        }
      else
        okay = false;  

      
      _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Scores", 110.00f, 280.00f, 105.19f, 29.52f);
      if(_mainWinTitleText!=null)
        {
        _mainWinTitleText.SetFont("Main");
        _mainWinTitleText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinTitleText.SetTextScale(1.3f, 1.3f);
        _mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinTitleText.Hide();
        }
      else
        okay = false;  

      
      _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 110.00f, 280.00f, 105.19f, 29.52f);
      if(_mainWinBgText!=null)
        {
        _mainWinBgText.SetFont("Main");
        _mainWinBgText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinBgText.SetTextScale(1.0f, 1.0f);
        _mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinBgText.Hide();
        }
      else
        okay = false;  

      
      // The tab panel spans x 10 to 630 and y 40 to 400, the tallest panel of all layouts. Only a
      // thin top row of 30 unit controls sits above it.
      _mainWinScoresTabPanel = w.GetFirstGroup().AddTabPanel("Scores", "MWIN_TEXBUT_NONE", 10.00f, 40.00f, 620.00f, 360.00f);
      if(_mainWinScoresTabPanel!=null)
        {
        _mainWinScoresTabPanel.SetFont("Main");
        _mainWinScoresTabPanel.SetTextColour(1, 1, 1, 0.7f);
        _mainWinScoresTabPanel.SetTextScale(0.9f, 0.9f);
        _mainWinScoresTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The top row at y 5 runs Which 10 to 130, Range 136.67 to 436.67, SFriends 443.33 to 573.33
      // and FindMe 580 to 630, with about 6.67 units between them. Each control calls
      // UseStandardHeight(true), so the 30 passed in may not be the final height.
      _mainWinWhichChoice = w.GetFirstGroup().AddButton("Which", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 10.00f, 5.00f, 120.00f, 30.00f);
      if(_mainWinWhichChoice!=null)
        {
        _mainWinWhichChoice.UseStandardHeight(true);  
        _mainWinWhichChoice.SetFont("Main");
        _mainWinWhichChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinWhichChoice.SetTextScale(0.9f, 0.9f);
        _mainWinWhichChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      _mainWinRangeChoice = w.GetFirstGroup().AddButton("Range", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 136.67f, 5.00f, 300.00f, 30.00f);
      if(_mainWinRangeChoice!=null)
        {
        _mainWinRangeChoice.UseStandardHeight(true);  
        _mainWinRangeChoice.SetFont("Main");
        _mainWinRangeChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinRangeChoice.SetTextScale(0.9f, 0.9f);
        _mainWinRangeChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // Devices is placed near the lower right, around y 350, and hidden.
      _mainWinDevicesChoice = w.GetFirstGroup().AddButton("Devices", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 475.00f, 350.00f, 150.00f, 25.00f);
      if(_mainWinDevicesChoice!=null)
        {
        _mainWinDevicesChoice.SetFont("Main");
        _mainWinDevicesChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDevicesChoice.SetTextScale(0.9f, 0.9f);
        _mainWinDevicesChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDevicesChoice.Hide();
        }
      else
        okay = false;  

      
      _mainWinSFriendsChoice = w.GetFirstGroup().AddButton("SFriends", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 443.33f, 5.00f, 130.00f, 30.00f);
      if(_mainWinSFriendsChoice!=null)
        {
        _mainWinSFriendsChoice.UseStandardHeight(true);  
        _mainWinSFriendsChoice.SetFont("Main");
        _mainWinSFriendsChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSFriendsChoice.SetTextScale(0.9f, 0.9f);
        _mainWinSFriendsChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The bottom row at y 409 starts at x 15, 151.25, 287.5, 408.75 and 530. Submit and Update
      // are 110.01 wide; Speed, System and NewGame are 95.01 wide. The row ends at 625.01.
      _mainWinSubmitButton = w.GetFirstGroup().AddButton("Submit", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Submit", 15.00f, 409.00f, 110.01f, 30.00f);
      if(_mainWinSubmitButton!=null)
        {
        _mainWinSubmitButton.UseStandardHeight(true);  
        _mainWinSubmitButton.SetFont("Main");
        _mainWinSubmitButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSubmitButton.SetTextScale(0.9f, 0.9f);
        _mainWinSubmitButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSubmitButton.SetTextLanguageToken("Scores_Submit");
        }
      else
        okay = false;  

      
      _mainWinUpdateButton = w.GetFirstGroup().AddButton("Update", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Update", 151.25f, 409.00f, 110.01f, 30.00f);
      if(_mainWinUpdateButton!=null)
        {
        _mainWinUpdateButton.UseStandardHeight(true);  
        _mainWinUpdateButton.SetFont("Main");
        _mainWinUpdateButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinUpdateButton.SetTextScale(0.9f, 0.9f);
        _mainWinUpdateButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinUpdateButton.SetTextLanguageToken("Scores_Update");
        }
      else
        okay = false;  

      
      _mainWinFindMeButton = w.GetFirstGroup().AddButton("FindMe", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Me", 580.00f, 5.00f, 50.00f, 30.00f);
      if(_mainWinFindMeButton!=null)
        {
        _mainWinFindMeButton.UseStandardHeight(true);  
        _mainWinFindMeButton.SetFont("Main");
        _mainWinFindMeButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinFindMeButton.SetTextScale(0.9f, 0.9f);
        _mainWinFindMeButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinFindMeButton.SetTextLanguageToken("Scores_FindMe");
        }
      else
        okay = false;  

      
      _mainWinSpeedButton = w.GetFirstGroup().AddButton("Speed", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Speed", 287.50f, 409.00f, 95.01f, 30.00f);
      if(_mainWinSpeedButton!=null)
        {
        _mainWinSpeedButton.UseStandardHeight(true);  
        _mainWinSpeedButton.SetFont("Main");
        _mainWinSpeedButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSpeedButton.SetTextScale(0.9f, 0.9f);
        _mainWinSpeedButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSpeedButton.SetTextLanguageToken("Scores_Speed");
        }
      else
        okay = false;  

      
      _mainWinSystemButton = w.GetFirstGroup().AddButton("System", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "System", 408.75f, 409.00f, 95.01f, 30.00f);
      if(_mainWinSystemButton!=null)
        {
        _mainWinSystemButton.UseStandardHeight(true);  
        _mainWinSystemButton.SetFont("Main");
        _mainWinSystemButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSystemButton.SetTextScale(0.9f, 0.9f);
        _mainWinSystemButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSystemButton.SetTextLanguageToken("Scores_System");
        }
      else
        okay = false;  

      
      _mainWinNewGameButton = w.GetFirstGroup().AddButton("NewGame", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 530.00f, 409.00f, 95.01f, 30.00f);
      if(_mainWinNewGameButton!=null)
        {
        _mainWinNewGameButton.UseStandardHeight(true);  
        _mainWinNewGameButton.SetFont("Main");
        _mainWinNewGameButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinNewGameButton.SetTextScale(0.9f, 0.9f);
        _mainWinNewGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinNewGameButton.SetTextLanguageToken("Main_NewGame");
        }
      else
        okay = false;  

      
      // Reset is hidden with its own overall alpha. It is the only control in this layout's top
      // and bottom rows without a UseStandardHeight call.
      _mainWinResetButton = w.GetFirstGroup().AddButton("Reset", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Reset", 65.00f, 240.00f, 64.85f, 29.52f);
      if(_mainWinResetButton!=null)
        {
        _mainWinResetButton.SetFont("Main");
        _mainWinResetButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinResetButton.SetTextScale(0.9f, 0.9f);
        _mainWinResetButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinResetButton.SetColour(1, 1, 1, 0.7977612f);
        _mainWinResetButton.Hide();
        }
      else
        okay = false;  

      
      // The info line spans 10 to 630 at y 385 to 404. It overlaps the bottom of the tab panel and
      // ends just above the button row at 409.
      _mainWinInfoText = w.GetFirstGroup().AddButton("Info", Engine.GUI.Button.ButtonType.Text, "Back3", "Info", 10.00f, 385.00f, 620.00f, 19.00f);
      if(_mainWinInfoText!=null)
        {
        _mainWinInfoText.SetFont("Main");
        _mainWinInfoText.SetTextColour(1, 1, 1, 0.7f);
        _mainWinInfoText.SetTextScale(0.9f, 0.9f);
        _mainWinInfoText.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The small buttons sit side by side at y 305: DbgStart at 262.5 and DbgDelete at 322.5, 55
      // by 20 each and faint at 0.3 alpha.
      _mainWinDbgDeleteButton = w.GetFirstGroup().AddButton("DbgDelete", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 322.50f, 305.00f, 55.00f, 20.00f);
      if(_mainWinDbgDeleteButton!=null)
        {
        _mainWinDbgDeleteButton.SetFont("Main");
        _mainWinDbgDeleteButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDbgDeleteButton.SetTextScale(0.75f, 0.90f);
        _mainWinDbgDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDbgDeleteButton.SetColour(1, 1, 1, 0.3f);
        }
      else
        okay = false;  

      
      _mainWinDbgStartButton = w.GetFirstGroup().AddButton("DbgStart", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Start", 262.50f, 305.00f, 55.00f, 20.00f);
      if(_mainWinDbgStartButton!=null)
        {
        _mainWinDbgStartButton.SetFont("Main");
        _mainWinDbgStartButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDbgStartButton.SetTextScale(0.75f, 0.90f);
        _mainWinDbgStartButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDbgStartButton.SetColour(1, 1, 1, 0.3f);
        }
      else
        okay = false;  

      
      // Done uses the label "Ok", full-size 1.0 text at alpha 0.8, and the shared hidden rectangle
      // at (110, 280).
      _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok", 110.00f, 280.00f, 105.19f, 29.52f);
      if(_mainWinDoneButton!=null)
        {
        _mainWinDoneButton.SetFont("Main");
        _mainWinDoneButton.SetTextColour(1, 1, 1, 0.8f);
        _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
        _mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDoneButton.Hide();
        }
      else
        okay = false;  

 
      // Logs once and returns false when any control could not be created.
      if(!okay)
        {
        Engine.Log.Error("Could not add button(s) to window");
        return false;
        }
      return true;
      }
    //----------------------------------------
    public Engine.GUI.Window? AddMainWinWindowToCollectionIPadLandscape(Engine.GUI.Collection c)
    {
      // Cleared first so that a failed AddWindow leaves the field null.
      _mainWinWindow = null;
      // The tablet landscape window starts at y 40 and is 440 high, ending at 480 like the others,
      // with the same title bar, hide and extra button settings.
      Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo()
      {
      Type = Engine.GUI.Window.WindowType.Normal,
      X = 0, Y = 40,
      W = 640, H = 440,
      Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
      HasHideButton = true,
      HasExtraButton = true,
      HasTitleBar = true,
      TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
      HideTexbutId = "MWIN_TEXBUT_DEFAULT",
      ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
      BackTexbutId = "MWIN_TEXBUT_DEFAULT",
      TitleFontId = "Main",
      TitleStr = "Scores",
      HideButtonStr = "Back",
      ExtraButtonStr = "Reset",
      TitleLangToken = "Scores_GameText",
      HideButtonLangToken = "Common_ButtonGoBack",
      ExtraButtonLangToken = "Stats_Reset"
      };
      
      // Marks the collection as TabletLandscape before the window is added.
      c.SetScreenLayout(Engine.Program.Layout.TabletLandscape);
      _mainWinWindow = c.AddWindow("MainWin", in ci);
      if(_mainWinWindow==null)
        {
        Engine.Log.Error("Could not add window");
        return null;
        }
      _mainWinWindow.SetTitleTextColour(1, 1, 1, 0.8f);
      _mainWinWindow.SetTitleTextScale(1, 1);
      _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
      _mainWinWindow.SetExtraSize(0, 0);
      // Button failures are logged only; the window is still attached to this controller and
      // returned.
      if(!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
        Engine.Log.Error("Could not add buttons to window");

      _mainWinWindow.SetController(this);  
      return _mainWinWindow;
      }
    //----------------------------------------
    public bool AddMainWinWindowButtonsToWindowIPadLandscape(Engine.GUI.Window? w)
      {
      // Resets all nineteen references before anything else, including before the null-window
      // check.
      _mainWinTitleBgText = null;
      _mainWinTitleText = null;
      _mainWinBgText = null;
      _mainWinScoresTabPanel = null;
      _mainWinWhichChoice = null;
      _mainWinRangeChoice = null;
      _mainWinDevicesChoice = null;
      _mainWinSFriendsChoice = null;
      _mainWinSubmitButton = null;
      _mainWinUpdateButton = null;
      _mainWinFindMeButton = null;
      _mainWinSpeedButton = null;
      _mainWinSystemButton = null;
      _mainWinNewGameButton = null;
      _mainWinResetButton = null;
      _mainWinInfoText = null;
      _mainWinDbgDeleteButton = null;
      _mainWinDbgStartButton = null;
      _mainWinDoneButton = null;
      if(w==null)
        {
        Engine.Log.Error("No window");
        return false;
        }
        
      bool okay = true;
      
      // The title strip, title text, background and Done all share one 84.94 by 39.79 rectangle at
      // (40, 265), and all are hidden.
      _mainWinTitleBgText = w.GetFirstGroup().AddButton("TitleBg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 40.00f, 265.00f, 84.94f, 39.79f);
      if(_mainWinTitleBgText!=null)
        {
        _mainWinTitleBgText.SetFont("Main");
        _mainWinTitleBgText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinTitleBgText.SetTextScale(1.3f, 1.3f);
        _mainWinTitleBgText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinTitleBgText.Hide();
        }
      else
        okay = false;  

      
      _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Scores", 40.00f, 265.00f, 84.94f, 39.79f);
      if(_mainWinTitleText!=null)
        {
        _mainWinTitleText.SetFont("Main");
        _mainWinTitleText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinTitleText.SetTextScale(1.3f, 1.3f);
        _mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinTitleText.Hide();
        }
      else
        okay = false;  

      
      _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Engine.GUI.Button.ButtonType.Text, "Back1", "", 40.00f, 265.00f, 84.94f, 39.79f);
      if(_mainWinBgText!=null)
        {
        _mainWinBgText.SetFont("Main");
        _mainWinBgText.SetTextColour(1, 1, 1, 0.8f);
        _mainWinBgText.SetTextScale(1.0f, 1.0f);
        _mainWinBgText.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinBgText.Hide();
        }
      else
        okay = false;  

      
      // The tab panel spans x 10 to 630 and y 50 to 390.
      _mainWinScoresTabPanel = w.GetFirstGroup().AddTabPanel("Scores", "MWIN_TEXBUT_NONE", 10.00f, 50.00f, 620.00f, 340.00f);
      if(_mainWinScoresTabPanel!=null)
        {
        _mainWinScoresTabPanel.SetFont("Main");
        _mainWinScoresTabPanel.SetTextColour(1, 1, 1, 0.7f);
        _mainWinScoresTabPanel.SetTextScale(0.9f, 0.9f);
        _mainWinScoresTabPanel.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The top row at y 5, 40 high, runs Which 10 to 150, Range 168.89 to 438.89, SFriends 457.78
      // to 566.11 and FindMe 585 to 630. The gaps are equal at about 18.89 units, since 566.11 +
      // 18.89 = 585. None of these controls calls UseStandardHeight.
      _mainWinWhichChoice = w.GetFirstGroup().AddButton("Which", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 10.00f, 5.00f, 140.00f, 40.00f);
      if(_mainWinWhichChoice!=null)
        {
        _mainWinWhichChoice.SetFont("Main");
        _mainWinWhichChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinWhichChoice.SetTextScale(0.9f, 0.9f);
        _mainWinWhichChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      _mainWinRangeChoice = w.GetFirstGroup().AddButton("Range", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 168.89f, 5.00f, 270.00f, 40.00f);
      if(_mainWinRangeChoice!=null)
        {
        _mainWinRangeChoice.SetFont("Main");
        _mainWinRangeChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinRangeChoice.SetTextScale(0.9f, 0.9f);
        _mainWinRangeChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // Devices is again hidden in the lower right.
      _mainWinDevicesChoice = w.GetFirstGroup().AddButton("Devices", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 475.00f, 335.00f, 150.00f, 25.00f);
      if(_mainWinDevicesChoice!=null)
        {
        _mainWinDevicesChoice.SetFont("Main");
        _mainWinDevicesChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDevicesChoice.SetTextScale(0.9f, 0.9f);
        _mainWinDevicesChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDevicesChoice.Hide();
        }
      else
        okay = false;  

      
      _mainWinSFriendsChoice = w.GetFirstGroup().AddButton("SFriends", Engine.GUI.Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "", 457.78f, 5.00f, 108.33f, 40.00f);
      if(_mainWinSFriendsChoice!=null)
        {
        _mainWinSFriendsChoice.SetFont("Main");
        _mainWinSFriendsChoice.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSFriendsChoice.SetTextScale(0.9f, 0.9f);
        _mainWinSFriendsChoice.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The bottom row at y 393 starts at x 10, 148.75, 287.5, 411.25 and 535. Submit and Update
      // are 110.01 wide and the rest 95.01, so NewGame ends at 630.01.
      _mainWinSubmitButton = w.GetFirstGroup().AddButton("Submit", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Submit", 10.00f, 393.00f, 110.01f, 39.79f);
      if(_mainWinSubmitButton!=null)
        {
        _mainWinSubmitButton.SetFont("Main");
        _mainWinSubmitButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSubmitButton.SetTextScale(0.9f, 0.9f);
        _mainWinSubmitButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSubmitButton.SetTextLanguageToken("Scores_Submit");
        }
      else
        okay = false;  

      
      _mainWinUpdateButton = w.GetFirstGroup().AddButton("Update", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Update", 148.75f, 393.00f, 110.01f, 39.79f);
      if(_mainWinUpdateButton!=null)
        {
        _mainWinUpdateButton.SetFont("Main");
        _mainWinUpdateButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinUpdateButton.SetTextScale(0.9f, 0.9f);
        _mainWinUpdateButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinUpdateButton.SetTextLanguageToken("Scores_Update");
        }
      else
        okay = false;  

      
      _mainWinFindMeButton = w.GetFirstGroup().AddButton("FindMe", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Me", 585.00f, 5.00f, 45.00f, 40.00f);
      if(_mainWinFindMeButton!=null)
        {
        _mainWinFindMeButton.SetFont("Main");
        _mainWinFindMeButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinFindMeButton.SetTextScale(0.9f, 0.9f);
        _mainWinFindMeButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinFindMeButton.SetTextLanguageToken("Scores_FindMe");
        }
      else
        okay = false;  

      
      _mainWinSpeedButton = w.GetFirstGroup().AddButton("Speed", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Speed", 287.50f, 393.00f, 95.01f, 39.79f);
      if(_mainWinSpeedButton!=null)
        {
        _mainWinSpeedButton.SetFont("Main");
        _mainWinSpeedButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinSpeedButton.SetTextScale(0.9f, 0.9f);
        _mainWinSpeedButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSpeedButton.SetTextLanguageToken("Scores_Speed");
        }
      else
        okay = false;  

      
      // System alone in this row uses 1.0 text scale at alpha 0.8. Its siblings use 0.9 scale at
      // alpha 0.7, so changing one does not change the other.
      _mainWinSystemButton = w.GetFirstGroup().AddButton("System", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "System", 411.25f, 393.00f, 95.01f, 39.79f);
      if(_mainWinSystemButton!=null)
        {
        _mainWinSystemButton.SetFont("Main");
        _mainWinSystemButton.SetTextColour(1, 1, 1, 0.8f);
        _mainWinSystemButton.SetTextScale(1.0f, 1.0f);
        _mainWinSystemButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinSystemButton.SetTextLanguageToken("Scores_System");
        }
      else
        okay = false;  

      
      _mainWinNewGameButton = w.GetFirstGroup().AddButton("NewGame", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "New", 535.00f, 393.00f, 95.01f, 39.79f);
      if(_mainWinNewGameButton!=null)
        {
        _mainWinNewGameButton.SetFont("Main");
        _mainWinNewGameButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinNewGameButton.SetTextScale(0.9f, 0.9f);
        _mainWinNewGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinNewGameButton.SetTextLanguageToken("Main_NewGame");
        }
      else
        okay = false;  

      
      // Reset is hidden, after its text and overall colour are set. It starts 10 units left of the
      // shared hidden rectangle at (40, 265).
      _mainWinResetButton = w.GetFirstGroup().AddButton("Reset", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Reset", 30.00f, 265.00f, 59.00f, 39.79f);
      if(_mainWinResetButton!=null)
        {
        _mainWinResetButton.SetFont("Main");
        _mainWinResetButton.SetTextColour(1, 1, 1, 0.8f);
        _mainWinResetButton.SetTextScale(1.0f, 1.0f);
        _mainWinResetButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinResetButton.SetColour(1, 1, 1, 0.800625f);
        _mainWinResetButton.Hide();
        }
      else
        okay = false;  

      
      // The info line spans 10 to 630 at y 370 to 389 and sits inside the tab panel's lower edge,
      // which ends at 50 + 340 = 390.
      _mainWinInfoText = w.GetFirstGroup().AddButton("Info", Engine.GUI.Button.ButtonType.Text, "Back3", "Info", 10.00f, 370.00f, 620.00f, 19.00f);
      if(_mainWinInfoText!=null)
        {
        _mainWinInfoText.SetFont("Main");
        _mainWinInfoText.SetTextColour(1, 1, 1, 0.7f);
        _mainWinInfoText.SetTextScale(0.9f, 0.9f);
        _mainWinInfoText.SetTextAlign(Engine.Font.TextAlign.Center);
        }
      else
        okay = false;  

      
      // The small buttons sit at y 340: DbgStart at 257.5 and DbgDelete at 322.5, each 60 wide.
      // They call UseStandardWidth(true), as in the phone portrait layout.
      _mainWinDbgDeleteButton = w.GetFirstGroup().AddButton("DbgDelete", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Delete", 322.50f, 340.00f, 60.00f, 25.00f);
      if(_mainWinDbgDeleteButton!=null)
        {
        _mainWinDbgDeleteButton.UseStandardWidth(true);  
        _mainWinDbgDeleteButton.SetFont("Main");
        _mainWinDbgDeleteButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDbgDeleteButton.SetTextScale(0.75f, 0.90f);
        _mainWinDbgDeleteButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDbgDeleteButton.SetColour(1, 1, 1, 0.3f);
        }
      else
        okay = false;  

      
      _mainWinDbgStartButton = w.GetFirstGroup().AddButton("DbgStart", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Start", 257.50f, 340.00f, 60.00f, 25.00f);
      if(_mainWinDbgStartButton!=null)
        {
        _mainWinDbgStartButton.UseStandardWidth(true);  
        _mainWinDbgStartButton.SetFont("Main");
        _mainWinDbgStartButton.SetTextColour(1, 1, 1, 0.7f);
        _mainWinDbgStartButton.SetTextScale(0.75f, 0.90f);
        _mainWinDbgStartButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDbgStartButton.SetColour(1, 1, 1, 0.3f);
        }
      else
        okay = false;  

      
      _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok", 40.00f, 265.00f, 84.94f, 39.79f);
      if(_mainWinDoneButton!=null)
        {
        _mainWinDoneButton.SetFont("Main");
        _mainWinDoneButton.SetTextColour(1, 1, 1, 0.8f);
        _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
        _mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
        _mainWinDoneButton.Hide();
        }
      else
        okay = false;  

 
      // Logs once and returns false if any of the nineteen controls failed, after trying every one
      // of them.
      if(!okay)
        {
        Engine.Log.Error("Could not add button(s) to window");
        return false;
        }
      return true;
      }
    //========================================
    //----------------------------------------
    public override void RemoveVars()
    {
    // Called from both constructors through the override. Unlike the button builders, it also
    // clears the collection and window references. It only drops these references and makes no
    // call to remove the engine objects. _program is left untouched.
    _collection = null;

    // Clears the window before its controls, matching the field order, so that no reference to the
    // window or any of its controls survives.
    _mainWinWindow = null;
    _mainWinTitleBgText = null;
    _mainWinTitleText = null;
    _mainWinBgText = null;
    _mainWinScoresTabPanel = null;
    _mainWinWhichChoice = null;
    _mainWinRangeChoice = null;
    _mainWinDevicesChoice = null;
    _mainWinSFriendsChoice = null;
    _mainWinSubmitButton = null;
    _mainWinUpdateButton = null;
    _mainWinFindMeButton = null;
    _mainWinSpeedButton = null;
    _mainWinSystemButton = null;
    _mainWinNewGameButton = null;
    _mainWinResetButton = null;
    _mainWinInfoText = null;
    _mainWinDbgDeleteButton = null;
    _mainWinDbgStartButton = null;
    _mainWinDoneButton = null;
    }
  }
}
