namespace Solitaire.GUI
{
    //
    //popup collection: one window with a title, text, ok/restart/cancel buttons and a show again checkbox
    //
    public class PopupCollectionController : Engine.GUI.CollectionController
    {
        //
        //variables
        //

        public Engine.Program         _program;
        /// <summary>
        /// Set only after a collection has been fully built in AddCollectionToDesktop; stays null
        /// if that build fails, and RemoveVars clears it.
        /// </summary>
        public Engine.GUI.Collection  _collection;

        /// <summary>
        /// Points at the window of whichever layout was built last, because every
        /// AddMainWinWindowToCollection variant overwrites it.
        /// </summary>
        public Engine.GUI.Window      _mainWinWindow;

        /// <summary>
        /// The button fields belong to the window built most recently. Each
        /// AddMainWinWindowButtonsToWindow variant resets all of them to null first, so after a
        /// partial failure a field is null rather than left over from another layout.
        /// </summary>
        public Engine.GUI.Button      _mainWinFrame1Text;
        public Engine.GUI.Button      _mainWinTitleText;
        public Engine.GUI.Button      _mainWinTextButton;
        public Engine.GUI.Button      _mainWinOkButton;
        public Engine.GUI.Button      _mainWinRestartCurrentButton;
        public Engine.GUI.Button      _mainWinRestartPreviousButton;
        public Engine.GUI.Button      _mainWinCancelButton;
        public Engine.GUI.Button      _mainWinShowAgainCheckbox;

        //
        //constructors/destructors
        //

        //constructor
        public PopupCollectionController(Engine.GUI.MWin mwin, Engine.GUI.Screens screens)
            : base(mwin, screens)
        {
            // Cleared first so that when neither screens nor _mwin are available the controller
            // ends with no program instead of an unset one.
            _program = null;

            // Clears every window and button reference before any setup, so a new controller never
            // holds references to GUI objects it does not own.
            RemoveVars();

            // A null screens is allowed here. The controller is then left without screens, and
            // _program comes only from the _mwin set by the base constructor.
            if (screens!=null)
            {
                SetScreensVar(screens);
            }

            //
            if (_mwin!=null)
            {
                // Runs after SetScreensVar, which may already have set _program from the same
                // _mwin; this also covers the case where screens was null but the base set _mwin.
                _program = _mwin._program;
            }
        }


        //constructor
        public PopupCollectionController(Engine.GUI.Screens screens)
            : base(screens)
        {
            // Same order as the other constructor: clear the program, clear the references, take
            // screens if given, then fall back to _mwin.
            _program = null;

            RemoveVars();

            if (screens!=null)
            {
                SetScreensVar(screens);
            }

            //
            if (_mwin!=null)
            {
                // In this constructor no mwin is passed in, so _mwin is only non-null here if
                // SetScreensVar or the base constructor supplied one.
                _program = _mwin._program;
            }
        }


        //
        //functions
        //

        public void SetScreensVar(Engine.GUI.Screens screens)
        {
            // Precondition: screens and its MWin must both exist. The lines below dereference
            // _mwin without another check.
            Engine.Log.Assert(screens!=null && screens.GetMWin()!=null, "");

            // The screens are stored before _mwin and _program are taken from them, so all three
            // always refer to the same set of screens.
            SetScreens(screens);
            _mwin = screens.GetMWin();
            _program = _mwin._program;
        }

        //after this you don't need to worry about setting associating the window with the collection controller
        //the window controller has been set by calling the contructor
        public bool AddToScreens(Engine.GUI.Screens screens, Engine.FourCharId screenId)
        {
            // screens must not be null. SetScreensVar asserts this as well and also needs screens
            // to have an MWin.
            Engine.Log.Assert(screens!=null, "");

            // Binds this controller to the given screens before it is registered, so the
            // controller and the screens list agree on which MWin is used.
            SetScreensVar(screens);

            // The return value is whatever AddScreen reports, for example false if screenId cannot
            // be added. The controller stays bound to screens either way.
            return screens.AddScreen(screenId, this);
        }

        //
        //public virtual functions
        //

        //overidable
        public override void StartingCB(object extraData)
        {
            //called when the collection controller is just about to be made the current collection controller
        }

        //overidable
        public override void TickCB()
        {
            //called every frame
        }

        //overidable
        public override void RenderCB(Engine.GUI.RenderStage renderStage)
        {
            //called in the rendering process, during the windows/textbuts phase
        }

        //overidable
        public override bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
        {
            //called when any buttons are tapped
            //return true means this function handled the button tapped and there is no need for other callbacks to handle it
            return false;
        }

        //
        //must have function
        //
        public override bool CreateCollection(Engine.GUI.MWin mwinp)
        {
            // A null mwin is reported and treated as failure, with no desktop lookup.
            if (mwinp==null)
            {
                Engine.Log.Error("No mwinp");
                return false;
            }

            // The collection is added to the MWin's own desktop. Failure to build it is passed on
            // as false.
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop())==null)
            {
                return false;
            }
        
            // Success here means a collection exists. A window whose buttons failed to load still
            // counts as success, because that failure is only logged.
            return true;
        }

        //
        //CreateCollection if you want to create it just here/with all layouts
        //
        public Engine.GUI.Collection AddCollectionToDesktop(Engine.GUI.MWin mwinp, Engine.GUI.Desktop desktop)
        {
            //we need the desktop for the collection, you can either pass it in or use the desktop associated with the mwin
            //you currently need the mwin, you can't pass this in, we could create a function to do that
            //we will need the games screen layout for creating the windows/buttons, so you already need to know that

            _collection = null;

            // Without an mwin there is no screen layout to choose from, so nothing is created and
            // _collection stays null.
            if (mwinp==null)
            {
                Engine.Log.Error("No mwinp");
                return null;
            }

            Engine.GUI.Desktop d;

            // A desktop passed in takes priority. The MWin's default desktop is used only when
            // desktop is null.
            if (desktop!=null)
            {
                d = desktop;
            }
            else
            {
                d = mwinp.GetDesktop();

                if (d==null)
                {
                    Engine.Log.Error("Could not get default desktop");
                    return null;
                }
            }


            // The collection is always named "Popup". Calling this again for a layout that already
            // has one adds a second collection, which the warning below describes.
            Engine.GUI.Collection c = d.AddCollection("Popup");

            if (c!=null)
            {
                // Records whether any layout branch has added a window. The fallbacks at the end
                // test it.
                bool result = false;

                //CreateCollection is like CreateWindow, it creates a window for the appropriate screen layout
                c.SetScreenLayout(mwinp.GetScreenLayout());

                //This function can be called from multiple collection controllers, BUT you must check to see if there is already a collection for the specific layout before adding another one
                //do checks for all layouts, if the collection already exists, adding a second collection has the affect of doubling the amount of graphics when going to that screen


                if ((int)(mwinp.GetScreenLayout()) == (int)(Engine.Program.Layout.Desktop))
                {
                    // The layouts are compared as ints in this branch. The other branches compare
                    // the enum values directly, and both give the same test. Each
                    // AddMainWinWindowToCollection variant sets the collection's layout to its own
                    // layout before adding the window.
                    AddMainWinWindowToCollectionNormal(c);
                    result = true;
                }

                if (mwinp.GetScreenLayout() == Engine.Program.Layout.PhonePortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    result = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.PhoneLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    result = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPadPortrait(c);
                    result = true;
                }
                if (mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPadLandscape(c);
                    result = true;
                }


                //fall back, if a tablet could just use phone - does not happen nowadays
                if (!result && mwinp.GetScreenLayout()==Engine.Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    result = true;
                }
                if (!result && mwinp.GetScreenLayout()==Engine.Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    result = true;
                }

                //default fallback to what is usually the full size of the desktop so this function always adds something
                if (!result)
                {
                    // Any layout not matched above gets the desktop-sized 640x480 window, so a
                    // collection is never returned empty.
                    AddMainWinWindowToCollectionNormal(c);
                    result = true;
                }
            }
            else
            {
                // A desktop that refuses the collection yields null, and _collection stays null
                // because it was cleared above.
                Engine.Log.Error("Could not create collection 'Popup'");
                return null;
            }

            // Stored only on success. Until this point callers saw null.
            _collection = c;

            return c;
        }

        //
        //public helpers
        //
        public bool AddMainWinWindowButtonsToWindowForLayout(Engine.Program.Layout layout, Engine.GUI.Window w)
        {
            // Without a window, no button fields are touched and false is returned.
            if (w==null)
            {
                Engine.Log.ErrorDoesNotExist(null);
                return false;
            }

            // The same layout-to-builder mapping as in AddCollectionToDesktop. It fills an
            // existing window instead of creating one, for windows made outside this controller.
            bool result = false;

            if ((int)(layout) == (int)(Engine.Program.Layout.Desktop))
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                result = true;
            }

            if (layout == Engine.Program.Layout.PhonePortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                result = true;
            }
            if (layout == Engine.Program.Layout.PhoneLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                result = true;
            }
            if (layout == Engine.Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPadPortrait(w);
                result = true;
            }
            if (layout == Engine.Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPadLandscape(w);
                result = true;
            }


            //fall back, if a tablet could just use phone - does not happen nowadays
            if (!result && layout==Engine.Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                result = true;
            }
            if (!result && layout==Engine.Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                result = true;
            }

            //default fallback to what is usually the full size of the desktop so this function always adds something
            if (!result)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                result = true;
            }

            // Always true once w is non-null, because the last fallback catches every layout.
            // Errors from the individual builders are only logged by them, not returned.
            return result;
        }


        //
        //add the MainWin window to the collection for normal/desktop layout
        //
        public Engine.GUI.Window AddMainWinWindowToCollectionNormal(Engine.GUI.Collection c)
        {
            // Cleared first so that a failed AddWindow leaves the field null and not pointing at
            // an older window.
            _mainWinWindow = null;

            //this is a typical default setup for a null window, adapt to suit your purposes
            Engine.GUI.Window.CreateInfo wi = new Engine.GUI.Window.CreateInfo()
            {
                Type = Engine.GUI.Window.WindowType.Normal,
                X = 0f,
                Y = 0f,
                W = 640f,
                H = 480f,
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

            //set the screen layout before you add the window, we do this here because this is the layout we will add buttons too
            c.SetScreenLayout(Engine.Program.Layout.Desktop);

            // The window is 640x480 at 0,0 with no title bar and an empty back texbut. All visible
            // chrome comes from the Frame1 button added below.
            _mainWinWindow = c.AddWindow("MainWin", wi);
            if (_mainWinWindow==null)
            {
                Engine.Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

            // No extra size, so the window stays exactly 640x480 around its buttons.
            _mainWinWindow.SetExtraSize(0f, 0f);

            //add the buttons here so we only need to change their x/y/w/h to match the window
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
	        {
                // A button failure is only logged. The window is still kept, given this controller
                // and returned, with any missing buttons left null.
                Engine.Log.Error("Could not add buttons to window");
	        }

            // Set last so the controller receives callbacks only for a window that has been fully
            // populated.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        //public helper
        //add buttons for delayed add window creation, where the window is created out of the add button load/FcCreate
        public bool AddMainWinWindowButtonsToWindowNormal(Engine.GUI.Window w)
        {
            // Resetting all fields first means a failed AddButton leaves null and not a button
            // from a previous layout or window.
            _mainWinFrame1Text = null;
            _mainWinTitleText = null;
            _mainWinTextButton = null;
            _mainWinOkButton = null;
            _mainWinRestartCurrentButton = null;
            _mainWinRestartPreviousButton = null;
            _mainWinCancelButton = null;
            _mainWinShowAgainCheckbox = null;

            //texture Back1 = 343 x 246
            //scaleType Adapt, xMargin -36, yMargin -30

            if (w==null) { Engine.Log.Error("No window"); return false; }

            // Stays true unless some button fails. Every button is still attempted after a
            // failure, so one bad button does not stop the rest.
            bool result = true;

            // The frame is drawn at the Back1 texture's native 343x246, spanning x 149..492 and y
            // 125..371. It is centred horizontally in the 640-wide window: 149 + 343/2 = 320.5.
            _mainWinFrame1Text = w.GetFirstGroup().AddButton("Frame1", Engine.GUI.Button.ButtonType.Text, "Back1", "",
                149f, 125f, 343f, 246f);

            if (_mainWinFrame1Text!=null)
            {
                _mainWinFrame1Text.SetFont("Main");
                // Alpha 1 - 0.3 = 0.7. The same faded white is used for all the body buttons
                // below.
                _mainWinFrame1Text.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinFrame1Text.SetTextScale(1f, 1f);
                _mainWinFrame1Text.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                result = false;
            }


            //
            //Title
            //
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Unset",//token title popup text
                160, 133, 320, 15);

            if (_mainWinTitleText!=null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                // The title is stretched more vertically (1.42) than horizontally (1.30), and its
                // alpha of 0.75 is slightly brighter than the 0.7 used for the body text.
                _mainWinTitleText.SetTextScale(1.30f, 1.42f);
                _mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                result = false;
            }


            //
            //Text
            //
            _mainWinTextButton = w.GetFirstGroup().AddButton("Text", Engine.GUI.Button.ButtonType.PushButton, "Back4", "",
                160, 160, 323, 140);

            if (_mainWinTextButton!=null)
            {
                _mainWinTextButton.SetFont("Main");
                _mainWinTextButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinTextButton.SetTextScale(1f, 1f);
                _mainWinTextButton.SetTextAlign(Engine.Font.TextAlign.Center);

                // The message goes into the second text slot. It also starts as "Unset" and must
                // be filled in by whoever shows the popup.
                _mainWinTextButton.SetText2("Unset");
            }
            else
            {
                result = false;
            }


            //
            //OK
            //
            _mainWinOkButton = w.GetFirstGroup().AddButton("Ok", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK",
                270, 312 + 27, 101, 23);

            if (_mainWinOkButton!=null)
            {
                // OK is made the window's focus button only in this desktop layout. The phone and
                // tablet variants do not call this.
                _mainWinOkButton.SetFocusButtonForParentWindow();

                _mainWinOkButton.SetFont("Main");
                _mainWinOkButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinOkButton.SetTextScale(1f, 1f);
                _mainWinOkButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinOkButton.SetTextLanguageToken("Common_ButtonOk");
            }
            else
            {
                result = false;
            }


            // The three action buttons share one row at y 375: 90 wide with 15 gaps. They start at
            // 170 (frame left 160 + 10), then 275 and 380, so Cancel ends at 470.
            _mainWinRestartCurrentButton = w.GetFirstGroup().AddButton("RestartCurrent", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Current Game",
                (160 + 10), 375, 90, 23);

            if (_mainWinRestartCurrentButton!=null)
            {
                _mainWinRestartCurrentButton.SetFont("Main");
                _mainWinRestartCurrentButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinRestartCurrentButton.SetTextScale(1f, 1f);
                _mainWinRestartCurrentButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinRestartCurrentButton.SetTextLanguageToken("Popup_RestartCurrent");
            }
            else
            {
                result = false;
            }
            
            
            _mainWinRestartPreviousButton = w.GetFirstGroup().AddButton("RestartPrevious", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Previous Game",
                (160 + 10 + 90 + 15), 375, 90, 23);

            if (_mainWinRestartPreviousButton != null)
            {
                _mainWinRestartPreviousButton.SetFont("Main");
                _mainWinRestartPreviousButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinRestartPreviousButton.SetTextScale(1f, 1f);
                _mainWinRestartPreviousButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinRestartPreviousButton.SetTextLanguageToken("Popup_RestartPrevious");
            }
            else
            {
                result = false;
            }


            _mainWinCancelButton = w.GetFirstGroup().AddButton("Cancel", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Cancel",
                (160 + 10 + 90 + 15 + 90 + 15), 375, 90, 23);

            if (_mainWinCancelButton != null)
            {
                _mainWinCancelButton.SetFont("Main");
                _mainWinCancelButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinCancelButton.SetTextScale(1f, 1f);
                _mainWinCancelButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinCancelButton.SetTextLanguageToken("Popup_Cancel");
            }
            else
            {
                result = false;
            }


            //
            //Show again button - only valid if >1 message types
            //
        
            _mainWinShowAgainCheckbox = w.GetFirstGroup().AddButton("ShowAgain", Engine.GUI.Button.ButtonType.Checkbox, "MWIN_TEXBUT_DEFAULT", "Show this message again",
                213.57f, 308f, 212.85f, 20);

            if (_mainWinShowAgainCheckbox!=null)
            {
                //20 is the standard height, if we want constant sizing regardless of screen layout we leave it to 20
                //true means we don't use input size scaling when loading fonts
                //any width and heights we use other than the standard will scale according to input size unless we alter to true
                //Don't use input size can also affect text check boxes
                _mainWinShowAgainCheckbox.UseStandardHeight(true);




                _mainWinShowAgainCheckbox.SetFont("Main");
                _mainWinShowAgainCheckbox.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinShowAgainCheckbox.SetTextScale(1f, 1f);
                _mainWinShowAgainCheckbox.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinShowAgainCheckbox.SetTextLanguageToken("Popup_ShowAgain");
            }
            else
            {
                result = false;
            }


            //


            if (!result)
            {
                // A single summary error is logged on top of the per-button nulls. The caller sees
                // only false.
                Engine.Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }




        //
        //add the MainWin window to the collection for phone portrait layout
        //
        public Engine.GUI.Window AddMainWinWindowToCollectionIPhonePortrait(Engine.GUI.Collection c)
        {
            // Cleared first so that a failed AddWindow leaves the field null, as in the desktop
            // variant.
            _mainWinWindow = null;

            //this is a typical default setup for a null window, adapt to suit your purposes
            Engine.GUI.Window.CreateInfo wi = new Engine.GUI.Window.CreateInfo()
            {
                Type = Engine.GUI.Window.WindowType.Normal,
                X = 0f,
                Y = 0f,
                W = 640f,
                H = 480f,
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

            //set the screen layout before you add the window, we do this here because this is the layout we will add buttons too
            c.SetScreenLayout(Engine.Program.Layout.PhonePortrait);

            // Same 640x480 window as the desktop layout. Only the buttons inside it are placed
            // differently for phone portrait.
            _mainWinWindow = c.AddWindow("MainWin", wi);
            if (_mainWinWindow==null)
            {
                Engine.Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

            _mainWinWindow.SetExtraSize(0f, 0f);

            //add the buttons here so we only need to change their x/y/w/h to match the window
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
	        {
                // As in the desktop variant, a button failure is only logged and the window is
                // still returned.
                Engine.Log.Error("Could not add buttons to window");
	        }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        //public helper
        //add buttons for delayed add window creation, where the window is created out of the add button load/FcCreate
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Engine.GUI.Window w)
        {
            // Resets every button field first, so any button that fails to add is null afterwards.
            _mainWinFrame1Text = null;
            _mainWinTitleText = null;
            _mainWinTextButton = null;
            _mainWinOkButton = null;
            _mainWinRestartCurrentButton = null;
            _mainWinRestartPreviousButton = null;
            _mainWinCancelButton = null;
            _mainWinShowAgainCheckbox = null;

            //texture Back1 = 343 x 246
            //scaleType Adapt, xMargin -36, yMargin -30

            if (w==null) { Engine.Log.Error("No window"); return false; }

            bool result = true;

            // The frame is stretched to 630x380, nearly the whole window, leaving 5 at each side;
            // it is not kept at Back1's native size.
            _mainWinFrame1Text = w.GetFirstGroup().AddButton("Frame1", Engine.GUI.Button.ButtonType.Text, "Back1", "",
                5f, 50f, 630f, 380f);

            if (_mainWinFrame1Text!=null)
            {
                _mainWinFrame1Text.SetFont("Main");
                _mainWinFrame1Text.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinFrame1Text.SetTextScale(1f, 1f);
                _mainWinFrame1Text.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                result = false;
            }


            //
            //Title
            //
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Unset",//token title popup text
                15, 60, 610, 25);

            if (_mainWinTitleText!=null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinTitleText.SetTextScale(1.30f, 1.42f);
                _mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                result = false;
            }


            //
            //Text
            //
            _mainWinTextButton = w.GetFirstGroup().AddButton("Text", Engine.GUI.Button.ButtonType.PushButton, "Back4", "",
                15, 95, 610, 220);

            if (_mainWinTextButton!=null)
            {
                _mainWinTextButton.SetFont("Main");
                _mainWinTextButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinTextButton.SetTextScale(1f, 1f);
                _mainWinTextButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinTextButton.SetText2("Unset");
            }
            else
            {
                result = false;
            }


            //
            //OK
            //
            _mainWinOkButton = w.GetFirstGroup().AddButton("Ok", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK",
                260, 375, 160, 45);

            if (_mainWinOkButton!=null)
            {
                // In the phone and tablet layouts every button uses the standard height, not just
                // the checkbox.
                _mainWinOkButton.UseStandardHeight(true);

                _mainWinOkButton.SetFont("Main");
                _mainWinOkButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinOkButton.SetTextScale(1f, 1f);
                _mainWinOkButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinOkButton.SetTextLanguageToken("Common_ButtonOk");
            }
            else
            {
                result = false;
            }


            //
            //Restart current
            //

            _mainWinRestartCurrentButton = w.GetFirstGroup().AddButton("RestartCurrent", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Current Game",
                10, 430, 235, 45);

            if (_mainWinRestartCurrentButton!=null)
            {
                _mainWinRestartCurrentButton.UseStandardHeight(true);

                _mainWinRestartCurrentButton.SetFont("Main");
                _mainWinRestartCurrentButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinRestartCurrentButton.SetTextScale(1f, 1f);
                _mainWinRestartCurrentButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinRestartCurrentButton.SetTextLanguageToken("Popup_RestartCurrent");
            }
            else
            {
                result = false;
            }
            
            
            //
            //Restart previous
            //

            _mainWinRestartPreviousButton = w.GetFirstGroup().AddButton("RestartPrevious", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Previous Game",
                255, 430, 235, 45);

            if (_mainWinRestartPreviousButton != null)
            {
                _mainWinRestartPreviousButton.UseStandardHeight(true);

                _mainWinRestartPreviousButton.SetFont("Main");
                _mainWinRestartPreviousButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinRestartPreviousButton.SetTextScale(1f, 1f);
                _mainWinRestartPreviousButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinRestartPreviousButton.SetTextLanguageToken("Popup_RestartPrevious");
            }
            else
            {
                result = false;
            }


            //
            //Cancel
            //

            _mainWinCancelButton = w.GetFirstGroup().AddButton("Cancel", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Cancel",
                500, 430, 125, 45);

            if (_mainWinCancelButton != null)
            {
                _mainWinCancelButton.UseStandardHeight(true);

                _mainWinCancelButton.SetFont("Main");
                _mainWinCancelButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinCancelButton.SetTextScale(1f, 1f);
                _mainWinCancelButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinCancelButton.SetTextLanguageToken("Popup_Cancel");
            }
            else
            {
                result = false;
            }


            //
            //Show again button - only valid if >1 message types
            //
        
            _mainWinShowAgainCheckbox = w.GetFirstGroup().AddButton("ShowAgain", Engine.GUI.Button.ButtonType.Checkbox, "MWIN_TEXBUT_DEFAULT", "Show this message again",
                95, 325, 450, 45);

            if (_mainWinShowAgainCheckbox!=null)
            {
                //45 is the standard height, if we want constant sizing regardless of screen layout we leave it to 20
                //true means we don't use input size scaling when loading fonts
                //any width and heights we use other than the standard will scale according to input size unless we alter to true
                //Don't use input size can also affect text check boxes
                _mainWinShowAgainCheckbox.UseStandardHeight(true);




                _mainWinShowAgainCheckbox.SetFont("Main");
                _mainWinShowAgainCheckbox.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinShowAgainCheckbox.SetTextScale(1f, 1f);
                _mainWinShowAgainCheckbox.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinShowAgainCheckbox.SetTextLanguageToken("Popup_ShowAgain");
            }
            else
            {
                result = false;
            }


            //


            if (!result)
            {
                Engine.Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }



        //
        //add the MainWin window to the collection for phone landscape layout
        //
        public Engine.GUI.Window AddMainWinWindowToCollectionIPhoneLandscape(Engine.GUI.Collection c)
        {
            _mainWinWindow = null;

            //this is a typical default setup for a null window, adapt to suit your purposes
            Engine.GUI.Window.CreateInfo wi = new Engine.GUI.Window.CreateInfo()
            {
                Type = Engine.GUI.Window.WindowType.Normal,
                X = 0f,
                Y = 0f,
                W = 640f,
                H = 480f,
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

            //set the screen layout before you add the window, we do this here because this is the layout we will add buttons too
            c.SetScreenLayout(Engine.Program.Layout.PhoneLandscape);

            _mainWinWindow = c.AddWindow("MainWin", wi);
            if (_mainWinWindow==null)
            {
                Engine.Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

            _mainWinWindow.SetExtraSize(0f, 0f);

            //add the buttons here so we only need to change their x/y/w/h to match the window
            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
	        {
                Engine.Log.Error("Could not add buttons to window");
	        }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        //public helper
        //add buttons for delayed add window creation, where the window is created out of the add button load/FcCreate
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Engine.GUI.Window w)
        {
            // Resets every button field first, so any button that fails to add is null afterwards.
            _mainWinFrame1Text = null;
            _mainWinTitleText = null;
            _mainWinTextButton = null;
            _mainWinOkButton = null;
            _mainWinRestartCurrentButton = null;
            _mainWinRestartPreviousButton = null;
            _mainWinCancelButton = null;
            _mainWinShowAgainCheckbox = null;

            //texture Back1 = 343 x 246
            //scaleType Adapt, xMargin -36, yMargin -30

            if (w==null) { Engine.Log.Error("No window"); return false; }

            bool result = true;

            // The frame covers x 45..595 and y 20..460, centred at x 320.
            _mainWinFrame1Text = w.GetFirstGroup().AddButton("Frame1", Engine.GUI.Button.ButtonType.Text, "Back1", "",
                45f, 20f, 550f, 440f);

            if (_mainWinFrame1Text!=null)
            {
                _mainWinFrame1Text.SetFont("Main");
                _mainWinFrame1Text.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinFrame1Text.SetTextScale(1f, 1f);
                _mainWinFrame1Text.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                result = false;
            }


            //
            //Title
            //
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Unset",//token title popup text
                50f, 30f, 540f, 35f);

            if (_mainWinTitleText!=null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinTitleText.SetTextScale(1.30f, 1.42f);
                _mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                result = false;
            }


            //
            //Text
            //
            _mainWinTextButton = w.GetFirstGroup().AddButton("Text", Engine.GUI.Button.ButtonType.PushButton, "Back4", "",
                55f, 75f, 530f, 245f);

            if (_mainWinTextButton!=null)
            {
                _mainWinTextButton.SetFont("Main");
                _mainWinTextButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinTextButton.SetTextScale(1f, 1f);
                _mainWinTextButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinTextButton.SetText2("Unset");
            }
            else
            {
                result = false;
            }


            //
            //OK
            //
            _mainWinOkButton = w.GetFirstGroup().AddButton("Ok", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK",
                265f, 400f, 110f, 50f);

            if (_mainWinOkButton!=null)
            {
                _mainWinOkButton.UseStandardHeight(true);

                _mainWinOkButton.SetFont("Main");
                _mainWinOkButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinOkButton.SetTextScale(1f, 1f);
                _mainWinOkButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinOkButton.SetTextLanguageToken("Common_ButtonOk");
            }
            else
            {
                result = false;
            }


            //
            //Restart current
            //

            _mainWinRestartCurrentButton = w.GetFirstGroup().AddButton("RestartCurrent", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Current Game",
                55f, 225f, 170f, 50f);

            if (_mainWinRestartCurrentButton!=null)
            {
                _mainWinRestartCurrentButton.UseStandardHeight(true);

                _mainWinRestartCurrentButton.SetFont("Main");
                _mainWinRestartCurrentButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinRestartCurrentButton.SetTextScale(1f, 1f);
                _mainWinRestartCurrentButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinRestartCurrentButton.SetTextLanguageToken("Popup_RestartCurrent");
            }
            else
            {
                result = false;
            }
            
            
            //
            //Restart previous
            //

            _mainWinRestartPreviousButton = w.GetFirstGroup().AddButton("RestartPrevious", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Previous Game",
                235f, 225f, 170f, 50f);

            if (_mainWinRestartPreviousButton != null)
            {
                _mainWinRestartPreviousButton.UseStandardHeight(true);

                _mainWinRestartPreviousButton.SetFont("Main");
                _mainWinRestartPreviousButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinRestartPreviousButton.SetTextScale(1f, 1f);
                _mainWinRestartPreviousButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinRestartPreviousButton.SetTextLanguageToken("Popup_RestartPrevious");
            }
            else
            {
                result = false;
            }


            //
            //Cancel
            //

            _mainWinCancelButton = w.GetFirstGroup().AddButton("Cancel", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Cancel",
                415f, 225f, 170f, 50f);

            if (_mainWinCancelButton != null)
            {
                _mainWinCancelButton.UseStandardHeight(true);

                _mainWinCancelButton.SetFont("Main");
                _mainWinCancelButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinCancelButton.SetTextScale(1f, 1f);
                _mainWinCancelButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinCancelButton.SetTextLanguageToken("Popup_Cancel");
            }
            else
            {
                result = false;
            }


            //
            //Show again button - only valid if >1 message types
            //
        
            _mainWinShowAgainCheckbox = w.GetFirstGroup().AddButton("ShowAgain", Engine.GUI.Button.ButtonType.Checkbox, "MWIN_TEXBUT_DEFAULT", "Show this message again",
                135f, 335f, 370f, 50f);

            if (_mainWinShowAgainCheckbox!=null)
            {
                //35 is the standard height, if we want constant sizing regardless of screen layout we leave it to 20
                //true means we don't use input size scaling when loading fonts
                //any width and heights we use other than the standard will scale according to input size unless we alter to true
                //Don't use input size can also affect text check boxes
                _mainWinShowAgainCheckbox.UseStandardHeight(true);




                _mainWinShowAgainCheckbox.SetFont("Main");
                _mainWinShowAgainCheckbox.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinShowAgainCheckbox.SetTextScale(1f, 1f);
                _mainWinShowAgainCheckbox.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinShowAgainCheckbox.SetTextLanguageToken("Popup_ShowAgain");
            }
            else
            {
                result = false;
            }


            //


            if (!result)
            {
                Engine.Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }


        //
        //add the MainWin window to the collection for tablet portrait layout
        //
        public Engine.GUI.Window AddMainWinWindowToCollectionIPadPortrait(Engine.GUI.Collection c)
        {
            _mainWinWindow = null;

            //this is a typical default setup for a null window, adapt to suit your purposes
            Engine.GUI.Window.CreateInfo wi = new Engine.GUI.Window.CreateInfo()
            {
                Type = Engine.GUI.Window.WindowType.Normal,
                X = 0f,
                Y = 0f,
                W = 640f,
                H = 480f,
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

            //set the screen layout before you add the window, we do this here because this is the layout we will add buttons too
            c.SetScreenLayout(Engine.Program.Layout.TabletPortrait);

            _mainWinWindow = c.AddWindow("MainWin", wi);
            if (_mainWinWindow==null)
            {
                Engine.Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

            _mainWinWindow.SetExtraSize(0f, 0f);

            //add the buttons here so we only need to change their x/y/w/h to match the window
            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
	        {
                Engine.Log.Error("Could not add buttons to window");
	        }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        //public helper
        //add buttons for delayed add window creation, where the window is created out of the add button load/FcCreate
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Engine.GUI.Window w)
        {
            // Resets every button field first, so any button that fails to add is null afterwards.
            _mainWinFrame1Text = null;
            _mainWinTitleText = null;
            _mainWinTextButton = null;
            _mainWinOkButton = null;
            _mainWinRestartCurrentButton = null;
            _mainWinRestartPreviousButton = null;
            _mainWinCancelButton = null;
            _mainWinShowAgainCheckbox = null;

            //texture Back1 = 343 x 246
            //scaleType Adapt, xMargin -36, yMargin -30

            if (w==null) { Engine.Log.Error("No window"); return false; }

            bool result = true;

            // The frame covers x 80..560 and y 97.5..382.5. Its vertical centre is 240, the middle
            // of the 480-high window.
            _mainWinFrame1Text = w.GetFirstGroup().AddButton("Frame1", Engine.GUI.Button.ButtonType.Text, "Back1", "",
                80f, 97.5f, 480f, 285f);

            if (_mainWinFrame1Text!=null)
            {
                _mainWinFrame1Text.SetFont("Main");
                _mainWinFrame1Text.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinFrame1Text.SetTextScale(1f, 1f);
                _mainWinFrame1Text.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                result = false;
            }


            //
            //Title
            //
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Unset",//token title popup text
                95f, 102.5f, 450f, 25f);

            if (_mainWinTitleText != null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinTitleText.SetTextScale(1.30f, 1.42f);
                _mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                result = false;
            }


            //
            //Text
            //
            _mainWinTextButton = w.GetFirstGroup().AddButton("Text", Engine.GUI.Button.ButtonType.PushButton, "Back4", "",
                90f, 137.5f, 460f, 155f);

            if (_mainWinTextButton!=null)
            {
                _mainWinTextButton.SetFont("Main");
                _mainWinTextButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinTextButton.SetTextScale(1f, 1f);
                _mainWinTextButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinTextButton.SetText2("Unset");
            }
            else
            {
                result = false;
            }


            //
            //OK
            //
            _mainWinOkButton = w.GetFirstGroup().AddButton("Ok", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK",
                270f, 342.5f, 101f, 30f);

            if (_mainWinOkButton != null)
            {
                _mainWinOkButton.UseStandardHeight(true);

                _mainWinOkButton.SetFont("Main");
                _mainWinOkButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinOkButton.SetTextScale(1f, 1f);
                _mainWinOkButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinOkButton.SetTextLanguageToken("Common_ButtonOk");
            }
            else
            {
                result = false;
            }


            //
            //Restart current
            //

            _mainWinRestartCurrentButton = w.GetFirstGroup().AddButton("RestartCurrent", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Current Game",
                105f, 415f, 165f, 30f);

            if (_mainWinRestartCurrentButton!=null)
            {
                _mainWinRestartCurrentButton.UseStandardHeight(true);

                _mainWinRestartCurrentButton.SetFont("Main");
                _mainWinRestartCurrentButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinRestartCurrentButton.SetTextScale(1f, 1f);
                _mainWinRestartCurrentButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinRestartCurrentButton.SetTextLanguageToken("Popup_RestartCurrent");
            }
            else
            {
                result = false;
            }
            
            
            //
            //Restart previous
            //

            _mainWinRestartPreviousButton = w.GetFirstGroup().AddButton("RestartPrevious", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Previous Game",
                280f, 415f, 165f, 30f);

            if (_mainWinRestartPreviousButton != null)
            {
                _mainWinRestartPreviousButton.UseStandardHeight(true);

                _mainWinRestartPreviousButton.SetFont("Main");
                _mainWinRestartPreviousButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinRestartPreviousButton.SetTextScale(1f, 1f);
                _mainWinRestartPreviousButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinRestartPreviousButton.SetTextLanguageToken("Popup_RestartPrevious");
            }
            else
            {
                result = false;
            }


            //
            //Cancel
            //

            _mainWinCancelButton = w.GetFirstGroup().AddButton("Cancel", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Cancel",
                455f, 415f, 80f, 30f);

            if (_mainWinCancelButton != null)
            {
                _mainWinCancelButton.UseStandardHeight(true);

                _mainWinCancelButton.SetFont("Main");
                _mainWinCancelButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinCancelButton.SetTextScale(1f, 1f);
                _mainWinCancelButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinCancelButton.SetTextLanguageToken("Popup_Cancel");
            }
            else
            {
                result = false;
            }


            //
            //Show again button - only valid if >1 message types
            //
        
            _mainWinShowAgainCheckbox = w.GetFirstGroup().AddButton("ShowAgain", Engine.GUI.Button.ButtonType.Checkbox, "MWIN_TEXBUT_DEFAULT", "Show this message again",
                160f, 302.5f, 320f, 30f);

            if (_mainWinShowAgainCheckbox!=null)
            {
                //30 is the standard height, if we want constant sizing regardless of screen layout we leave it to 20
                //true means we don't use input size scaling when loading fonts
                //any width and heights we use other than the standard will scale according to input size unless we alter to true
                //Don't use input size can also affect text check boxes
                _mainWinShowAgainCheckbox.UseStandardHeight(true);




                _mainWinShowAgainCheckbox.SetFont("Main");
                _mainWinShowAgainCheckbox.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinShowAgainCheckbox.SetTextScale(1f, 1f);
                _mainWinShowAgainCheckbox.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinShowAgainCheckbox.SetTextLanguageToken("Popup_ShowAgain");
            }
            else
            {
                result = false;
            }


            //


            if (!result)
            {
                Engine.Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }





        //
        //add the MainWin window to the collection for tablet landscape layout
        //
        public Engine.GUI.Window AddMainWinWindowToCollectionIPadLandscape(Engine.GUI.Collection c)
        {
            _mainWinWindow = null;

            //this is a typical default setup for a null window, adapt to suit your purposes
            Engine.GUI.Window.CreateInfo wi = new Engine.GUI.Window.CreateInfo()
            {
                Type = Engine.GUI.Window.WindowType.Normal,
                X = 0f,
                Y = 0f,
                W = 640f,
                H = 480f,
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

            //set the screen layout before you add the window, we do this here because this is the layout we will add buttons too
            c.SetScreenLayout(Engine.Program.Layout.TabletLandscape);

            _mainWinWindow = c.AddWindow("MainWin", wi);
            if (_mainWinWindow==null)
            {
                Engine.Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1f, 1f, 1f, 1f);
            _mainWinWindow.SetTitleTextScale(1f, 1f);
            _mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

            _mainWinWindow.SetExtraSize(0f, 0f);

            //add the buttons here so we only need to change their x/y/w/h to match the window
            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
	        {
                Engine.Log.Error("Could not add buttons to window");
	        }

            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }


        //public helper
        //add buttons for delayed add window creation, where the window is created out of the add button load/FcCreate
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Engine.GUI.Window w)
        {
            // Resets every button field first, so any button that fails to add is null afterwards.
            _mainWinFrame1Text = null;
            _mainWinTitleText = null;
            _mainWinTextButton = null;
            _mainWinOkButton = null;
            _mainWinRestartCurrentButton = null;
            _mainWinRestartPreviousButton = null;
            _mainWinCancelButton = null;
            _mainWinShowAgainCheckbox = null;

            //texture Back1 = 343 x 246
            //scaleType Adapt, xMargin -36, yMargin -30

            if (w==null) { Engine.Log.Error("No window"); return false; }

            bool result = true;

            // The frame covers x 75..565 and y 70..410, centred at x 320 and y 240.
            _mainWinFrame1Text = w.GetFirstGroup().AddButton("Frame1", Engine.GUI.Button.ButtonType.Text, "Back1", "",
                75f, 70f, 490f, 340f);

            if (_mainWinFrame1Text!=null)
            {
                _mainWinFrame1Text.SetFont("Main");
                _mainWinFrame1Text.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinFrame1Text.SetTextScale(1f, 1f);
                _mainWinFrame1Text.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                result = false;
            }


            //
            //Title
            //
            _mainWinTitleText = w.GetFirstGroup().AddButton("Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Unset",//token title popup text
                110f, 80f, 420f, 25f);

            if (_mainWinTitleText!=null)
            {
                _mainWinTitleText.SetFont("Main");
                _mainWinTitleText.SetTextColour(1f, 1f, 1f, 0.75f);
                _mainWinTitleText.SetTextScale(1.30f, 1.42f);
                _mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
            }
            else
            {
                result = false;
            }


            //
            //Text
            //
            _mainWinTextButton = w.GetFirstGroup().AddButton("Text", Engine.GUI.Button.ButtonType.PushButton, "Back4", "",
                85f, 115f, 470f, 185f);

            if (_mainWinTextButton!=null)
            {
                _mainWinTextButton.SetFont("Main");
                _mainWinTextButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinTextButton.SetTextScale(1f, 1f);
                _mainWinTextButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinTextButton.SetText2("Unset");
            }
            else
            {
                result = false;
            }


            //
            //OK
            //
            _mainWinOkButton = w.GetFirstGroup().AddButton("Ok", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "OK",
                270f, 365f, 101f, 35f);

            if (_mainWinOkButton!=null)
            {
                _mainWinOkButton.UseStandardHeight(true);

                _mainWinOkButton.SetFont("Main");
                _mainWinOkButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinOkButton.SetTextScale(1f, 1f);
                _mainWinOkButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinOkButton.SetTextLanguageToken("Common_ButtonOk");
            }
            else
            {
                result = false;
            }


            //
            //Restart current
            //

            _mainWinRestartCurrentButton = w.GetFirstGroup().AddButton("RestartCurrent", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Current Game",
                130f, 415f, 135f, 35f);

            if (_mainWinRestartCurrentButton!=null)
            {
                _mainWinRestartCurrentButton.UseStandardHeight(true);

                _mainWinRestartCurrentButton.SetFont("Main");
                _mainWinRestartCurrentButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinRestartCurrentButton.SetTextScale(1f, 1f);
                _mainWinRestartCurrentButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinRestartCurrentButton.SetTextLanguageToken("Popup_RestartCurrent");
            }
            else
            {
                result = false;
            }
            
            
            //
            //Restart previous
            //

            _mainWinRestartPreviousButton = w.GetFirstGroup().AddButton("RestartPrevious", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Previous Game",
                280f, 415f, 140f, 35f);

            if (_mainWinRestartPreviousButton != null)
            {
                _mainWinRestartPreviousButton.UseStandardHeight(true);

                _mainWinRestartPreviousButton.SetFont("Main");
                _mainWinRestartPreviousButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinRestartPreviousButton.SetTextScale(1f, 1f);
                _mainWinRestartPreviousButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinRestartPreviousButton.SetTextLanguageToken("Popup_RestartPrevious");
            }
            else
            {
                result = false;
            }


            //
            //Cancel
            //

            _mainWinCancelButton = w.GetFirstGroup().AddButton("Cancel", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Cancel",
                435f, 415f, 75f, 35f);

            if (_mainWinCancelButton != null)
            {
                _mainWinCancelButton.UseStandardHeight(true);

                _mainWinCancelButton.SetFont("Main");
                _mainWinCancelButton.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinCancelButton.SetTextScale(1f, 1f);
                _mainWinCancelButton.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinCancelButton.SetTextLanguageToken("Popup_Cancel");
            }
            else
            {
                result = false;
            }


            //
            //Show again button - only valid if >1 message types
            //
        
            _mainWinShowAgainCheckbox = w.GetFirstGroup().AddButton("ShowAgain", Engine.GUI.Button.ButtonType.Checkbox, "MWIN_TEXBUT_DEFAULT", "Show this message again",
                213.57f, 315f, 212.85f, 35);

            if (_mainWinShowAgainCheckbox!=null)
            {
                //35 is the standard height, if we want constant sizing regardless of screen layout we leave it to 20
                //true means we don't use input size scaling when loading fonts
                //any width and heights we use other than the standard will scale according to input size unless we alter to true
                //Don't use input size can also affect text check boxes
                _mainWinShowAgainCheckbox.UseStandardHeight(true);




                _mainWinShowAgainCheckbox.SetFont("Main");
                _mainWinShowAgainCheckbox.SetTextColour(1f, 1f, 1f, (1f-0.3f));
                _mainWinShowAgainCheckbox.SetTextScale(1f, 1f);
                _mainWinShowAgainCheckbox.SetTextAlign(Engine.Font.TextAlign.Center);

                _mainWinShowAgainCheckbox.SetTextLanguageToken("Popup_ShowAgain");
            }
            else
            {
                result = false;
            }


            //


            if (!result)
            {
                Engine.Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;
        }



        //removes the reference because the memory has gone - after the RemoveStuff() and before the delayedCreation functions have
        //been called
        public override void RemoveVars()
        {
            // Only the references are dropped. The collection, window and buttons themselves are
            // not removed here; this is for after they have already been destroyed.
            _collection = null;
            _mainWinWindow = null;

            _mainWinFrame1Text = null;
            _mainWinTitleText = null;
            _mainWinTextButton = null;
            _mainWinOkButton = null;
            _mainWinRestartCurrentButton = null;
            _mainWinRestartPreviousButton = null;
            _mainWinCancelButton = null;
            _mainWinShowAgainCheckbox = null;
        }
    }


}
