/*
 * Builds the statistics screen of the solitaire GUI. It creates a collection named Stats holding
 * one window, MainWin, and fills it with labels, a pie, a graph, two choice controls and push
 * buttons whose positions depend on the screen layout. CreateCollection hands off to
 * AddCollectionToDesktop, which picks a desktop, creates the collection, records the main window's
 * layout and dispatches to one of five window builders. Each window builder creates the window,
 * calls its matching button builder and then registers this object as the window's controller.
 * AddMainWinWindowButtonsToWindowForLayout repeats only the button step, on a window that already
 * exists. The public widget fields are the shared state: every builder resets and refills them,
 * RemoveVars clears them all, and the event callbacks do no work.
 */
using Engine;
using Engine.GUI;
using Solitaire.GUI;

namespace Solitaire.GUI
{
    /// <summary>
    /// Keeps a reference to every widget it creates, so other code can reach a label, pie or graph
    /// after the build. Which fields are non-null depends on the layout that was built last: the
    /// Normal layout fills one set and the phone and tablet layouts fill another. The two sets
    /// overlap in most fields. Rebuilding for another layout replaces the references the new
    /// builder resets, and leaves the others as they were.
    /// </summary>
    public class StatsCollectionController : CollectionController
    {
        /// <summary>
        /// Copied from the main window's _program whenever a main window is known: in both
        /// constructors and in SetScreensVar. It stays null when the controller is built without
        /// screens and the base constructor left _mwin null. In that case it is filled later by
        /// SetScreensVar or AddToScreens.
        /// </summary>
        public Program _program;

        //Collection
        public Collection _collection;

        //MainWin Window
        public Window _mainWinWindow;

        /// <summary>
        /// Only the Normal-layout builder assigns this backdrop. The phone and tablet builders
        /// create no TempBg button.
        /// </summary>
        public Button _mainWinTempBgText;
        /// <summary>
        /// From this field down to _mainWinGraphTimesButton, every field is assigned by all five
        /// button builders. They are the same widgets at different positions, sizes, scales and
        /// alignments per layout.
        /// </summary>
        public Button _mainWinWonLostTextText;
        public Button _mainWinPieBgText;
        /// <summary>
        /// Created with ButtonType.Pie. In every layout its rectangle lies inside the PieBg
        /// rectangle; for example, in Normal the pie spans x 288 to 349 inside a background
        /// spanning x 228.56 to 610.96.
        /// </summary>
        public Button _mainWinWonLostPiePie;
        /// <summary>
        /// The Won and Lost swatches have empty text. They sit at the left end of the Won and Lost
        /// rows and partly overlap the label rectangles in every layout; in Normal the Won swatch
        /// spans x 375 to 396 and the Won label spans x 370 to 445.
        /// </summary>
        public Button _mainWinWonColText;
        public Button _mainWinLostColText;
        public Button _mainWinWonTextText;
        /// <summary>
        /// WonNum, LostNum and TotalNum are created with the texts 22, 11 and 33. These agree with
        /// each other, since 22 + 11 = 33.
        /// </summary>
        public Button _mainWinWonNumText;
        /// <summary>
        /// The percentage texts match the counts beside them: 22 / 33 ≈ 0.667 gives (67%) and 11 /
        /// 33 ≈ 0.333 gives (33%).
        /// </summary>
        public Button _mainWinWonPercText;
        public Button _mainWinLostTextText;
        public Button _mainWinLostNumText;
        public Button _mainWinLostPercText;
        /// <summary>
        /// A thin bar drawn with the Back2 texture between the Lost row and the Total row. It is 2
        /// units high in Normal and 5 units high in the other layouts.
        /// </summary>
        public Button _mainWinWinLostDivText;
        public Button _mainWinTotalTextText;
        public Button _mainWinTotalNumText;
        /// <summary>
        /// A Choice-type control created with empty text directly under the pie background. It has
        /// the same width as that background in Normal and in both landscape layouts.
        /// </summary>
        public Button _mainWinPieSetChoice;
        public Button _mainWinWonLostHistoryTextText;
        public Button _mainWinGraphBgText;
        /// <summary>
        /// The only field of type GraphButton. It is created through AddGraph rather than
        /// AddButton, so no ButtonType is passed for it.
        /// </summary>
        public GraphButton _mainWinGraphGraphButton;
        public Button _mainWinGraphSetChoice;
        /// <summary>
        /// In the Normal layout this push button stays visible. The phone and tablet builders hide
        /// it right after creating it, and their windows get a title-bar extra button labelled
        /// Reset through CreateInfo.
        /// </summary>
        public Button _mainWinResetButton;
        /// <summary>
        /// Both no-data labels are created visible with the text NOT ENOUGH DATA and placed over
        /// the pie and graph areas. Nothing in this class hides or shows them after creation.
        /// </summary>
        public Button _mainWinPieNoDataTextText;
        public Button _mainWinGraphNoDataTextText;
        /// <summary>
        /// Small push buttons labelled % Won and Times, placed next to the graph area. Both carry
        /// language tokens, unlike the numeric labels.
        /// </summary>
        public Button _mainWinGraphPercsButton;
        public Button _mainWinGraphTimesButton;
        /// <summary>
        /// The title, background and Done buttons exist only in the phone and tablet layouts. In
        /// each of those layouts all three share one rectangle and are hidden right after creation.
        /// </summary>
        public Button _mainWinTitleTextButton;
        public Button _mainWinBgButton;
        public Button _mainWinDoneButton;

        //Construct/Init/Cleanup

        #region public StatsCollectionController(MWin mwin, Screens screens)
        ///<summary>
        ///Create a collection controller
        ///<para>
        /// </para>
        ///<para>mwin - Main window</para>
        ///<para>screens - Screens controller</para>
        /// </summary>
        public StatsCollectionController(MWin mwin, Screens screens) : base(mwin, screens)
        {
            // _program is cleared before _mwin is checked below, so it ends up null when no main
            // window is available.
            _program = null;

            // RemoveVars is an override, and this call runs this class's version: it sets every
            // widget field, _collection and _mainWinWindow to null. No widget exists until a
            // builder runs.
            RemoveVars();

            // When screens is given, SetScreensVar assigns _mwin and _program from
            // screens.GetMWin(). This replaces whatever main window the base constructor was
            // given.
            if (screens != null)
                SetScreensVar(screens);

            // This line is also reached when screens is null; then _program comes from whatever
            // _mwin the base constructor set. When screens was given, it repeats the assignment
            // SetScreensVar just made.
            if (_mwin != null)
                _program = _mwin._program;
        }
        #endregion
        #region public StatsCollectionController(Screens screens)
        ///<summary>
        ///Create a collection controller
        ///<para>
        /// </para>
        ///<para>screens - Screens controller</para>
        /// </summary>
        public StatsCollectionController(Screens screens) : base(screens)
        {
            // Same sequence as the two-argument constructor, but the base receives only screens
            // and no explicit main window.
            _program = null;

            // The widget fields are reset here just as in the other constructor, so both
            // construction paths start with no widgets.
            RemoveVars();

            // This is the main way _mwin becomes known in this constructor; with screens null the
            // controller has no main window of its own.
            if (screens != null)
                SetScreensVar(screens);

            // With screens null, _mwin holds only what the base constructor set from screens. If
            // that is null, _program stays null until SetScreensVar or AddToScreens runs.
            if (_mwin != null)
                _program = _mwin._program;
        }
        #endregion
        #region public void SetScreensVar(Screens screens)
        ///<summary>
        ///Sets the screens and member variable as a convenience
        ///</summary>
        public void SetScreensVar(Screens screens)
        {
            // Precondition: screens and its main window are both non-null. The lines below read
            // _mwin._program straight after fetching the main window.
            Log.Assert(screens != null && screens.GetMWin() != null, "");

            // The screens object is stored through the inherited SetScreens before _mwin and
            // _program are replaced.
            SetScreens(screens);

            // _mwin follows the screens object even if a different main window was passed to the
            // constructor.
            _mwin = screens.GetMWin();
            // _program is derived from the new _mwin, so it always matches the screens object
            // given most recently.
            _program = _mwin._program;
        }
        #endregion
        #region public bool AddToScreens(Screens screens, FourCharId screenId)
        ///<summary>
        ///Convenient method to add the controller to the screens object with the screenID.
        ///<para>Will also call SetScreensVar.</para>
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            // Precondition: screens is non-null. SetScreensVar then also requires a main window
            // behind it.
            Log.Assert(screens != null, "");

            // The fields are set before registration, so _mwin and _program are already filled
            // when the controller is added under screenId.
            SetScreensVar(screens);
            // The result of AddScreen is returned unchanged. A false return still leaves the
            // fields that SetScreensVar assigned.
            return screens.AddScreen(screenId, this);
        }
        #endregion

        //Events

        #region public override void StartingCB(object extraData)
        ///<summary>
        ///To be called when the collection becomes active
        ///<para>
        /// </para>
        ///<para>extraData - data to pass to controller</para>
        /// </summary>
        public override void StartingCB(object extraData)
        {
        }
        #endregion
        #region public override void TickCB()
        ///<summary>
        ///To be called on each tick
        /// </summary>
        public override void TickCB()
        {
        }
        #endregion
        #region public override void RenderCB(RenderStage renderStage)
        ///<summary>
        ///To be called on each render
        ///<para>
        /// </para>
        ///<para>renderStage - stage to render for</para>
        /// </summary>
        public override void RenderCB(RenderStage renderStage)
        {
        }
        #endregion
        #region public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        ///<summary>
        ///To be called by the buttons used by this control when it has any events
        ///<para>
        /// </para>
        ///<para>b - button</para>
        ///<para>ci - structure containing information about the button click</para>
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
        {
            // Returns false for every button and every event, including presses of the Reset,
            // Done, % Won and Times buttons created below.
            return false;
        }
        #endregion

        #region public override bool CreateCollection(MWin mwinp)
        ///<summary>
        ///Will add the collection to the current desktop
        ///<para>
        /// </para>
        ///<para>mwinp - user's main window (main owner)</para>
        /// </summary>
        public override bool CreateCollection(MWin mwinp)
        {
            // A null owner is logged and reported as false before AddCollectionToDesktop runs, so
            // _collection is not touched on this path.
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }

            // The desktop comes from mwinp. If GetDesktop returns null here,
            // AddCollectionToDesktop asks mwinp.GetDesktop() again; a second null logs "Could not
            // get default desktop" and yields false here.
            if (AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null)
            {
                // Only a null collection counts as failure. A window or button that could not be
                // created inside the builders still lets this method return true.
                return false;
            }

            return true;
        }
        #endregion
        #region public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        ///<summary>
        ///Add this collection to the desktop
        ///<para>
        /// </para>
        ///<para>mwinp - main window (user main owner)</para>
        ///<para>desktop - desktop to add collection to</para>
        ///<para>NOTE: mwinp is the user main owner but desktop owns this collection</para>
        ///<para>If desktop is null, the it will add to mwinp desktop if not null.
        ///<para>   Otherwise will use the current desktop</para>
        /// </para>
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)
        {
            // Cleared first so that every early return below leaves _collection null instead of a
            // previously built collection.
            _collection = null;

            // The owner supplies both the fallback desktop and the screen layout, so it is
            // required even when a desktop is passed in.
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }
            Desktop d;

            // An explicit desktop wins. mwinp still decides the layout below, so the owner and the
            // desktop that holds the collection can differ.
            if (desktop != null)
            {
                d = desktop;
            }
            else
            {
                // Fallback to the owner's own desktop; with none available the method logs and
                // returns null.
                d = mwinp.GetDesktop();
                if (d == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            // The collection name is the fixed string Stats, and the error message below names it
            // the same way.
            Collection c = d.AddCollection("Stats");
            if (c == null)
            {
                Log.Error("Could not create collection '" + "Stats" + "'");
                return null;
            }


            // found records whether any layout branch has run. The branches are plain if
            // statements, so each one compares the layout again.
            bool found = false;

            //NOTE: This must be in synch with MWin GetScreenLayout()
            {
                // This stored layout is overwritten by the window builder that runs next, because
                // each builder calls SetScreenLayout with its own value. The Normal builder stores
                // Desktop, so a collection built for Normal ends up recording Desktop rather than
                // Normal.
                c.SetScreenLayout(mwinp.GetScreenLayout());

                // The five layout values map one to one to the five builders: Normal,
                // PhonePortrait, PhoneLandscape, TabletPortrait and TabletLandscape. Each check
                // calls GetScreenLayout() again rather than using a stored value.
                if (mwinp.GetScreenLayout() == Program.Layout.Normal)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    found = true;
                }

                // Phone portrait uses a window offset 50 units down with a title bar.
                if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    found = true;
                }

                // Phone landscape uses a window offset 55 units down with a title bar.
                if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    found = true;
                }

                // Tablet portrait uses a window offset 35 units down with a title bar.
                if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPadPortrait(c);
                    found = true;
                }

                // Tablet landscape uses a window offset 40 units down with a title bar.
                if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPadLandscape(c);
                    found = true;
                }

                if (!found && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(c);
                    found = true;
                }

                if (!found && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(c);
                    found = true;
                }

                // Any layout not matched above, for example Program.Layout.Desktop, falls to the
                // Normal builder, so a window is always attempted.
                if (!found)
                {
                    AddMainWinWindowToCollectionNormal(c);
                    found = true;
                }
            }
            // The collection is stored and returned even if the window builder returned null,
            // because its result is not used. A non-null return therefore means only that the
            // collection itself was created.
            _collection = c;

            return c;
        }
        #endregion

        //MainWin Window

        #region public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        ///<summary>
        ///Adds main win buttons to window for orientation
        ///<para>
        /// </para>
        ///<para>layout - layout</para>
        ///<para>w - window</para>
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            // A null window is reported through ErrorDoesNotExist and gives false. This is the
            // only path that returns false.
            if (w == null)
            {
                Log.ErrorDoesNotExist(null);
                return false;
            }

            // Same dispatch order as AddCollectionToDesktop. Here the layout comes from the
            // parameter, and neither the window nor any collection layout is changed; only w's
            // buttons and the widget fields are affected.
            bool found = false;

            // Each branch replaces the widget fields that its builder resets with the buttons it
            // adds to w.
            if (layout == Program.Layout.Normal)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                found = true;
            }

            if (layout == Program.Layout.PhonePortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                found = true;
            }

            if (layout == Program.Layout.PhoneLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                found = true;
            }

            if (layout == Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPadPortrait(w);
                found = true;
            }

            if (layout == Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPadLandscape(w);
                found = true;
            }

            // These two checks only run when found is still false, so they add nothing for a
            // layout that an earlier branch already matched.
            if (!found && layout == Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                found = true;
            }

            if (!found && layout == Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                found = true;
            }

            // As in AddCollectionToDesktop, any unmatched layout value gets the Normal button set.
            if (!found)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                found = true;
            }

            // found is true on every path past the null check, and each builder's own bool is
            // discarded. True therefore does not mean every button was created.
            return found;
        }
        #endregion

        //Normal

        #region public Window AddMainWinWindowToCollectionNormal(Collection c)
        ///<summary>
        ///Adds main win window to collection for Normal
        ///<para>
        /// </para>
        ///<para>c - collection</para>
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)
        {
            // Cleared first so a failed AddWindow returns null and leaves the field null.
            _mainWinWindow = null;

            // The window covers the full 640 by 480 area from the origin, with no title bar, hide
            // button or extra button. This layout draws its own visible Reset button inside the
            // window instead.
            Window.CreateInfo info = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,

                X = 0.0f,
                Y = 0.0f,
                W = 640.0f,
                H = 480.0f,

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
                ExtraButtonLangToken = null,

                Moveable = Window.MoveableType.NotMoveable
            };
            // Records Desktop, not Normal, on the collection. This replaces the Normal value that
            // AddCollectionToDesktop set just before.
            c.SetScreenLayout(Program.Layout.Desktop);
            // The window name MainWin is the same in all five builders; only the layout recorded
            // on the collection differs.
            _mainWinWindow = c.AddWindow("MainWin", info);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            // Title text settings are applied even though this window has no title bar. Title
            // alpha is 1.0 here and 0.8 in the four other layouts.
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 1.0f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            // The extra size is zero in all five layouts.
            _mainWinWindow.SetExtraSize(0, 0);

            // A button failure is only logged. The window keeps whichever buttons were created and
            // is still configured and returned.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // The controller is registered after the buttons exist, and also when some of them
            // failed.
            _mainWinWindow.SetController(this);

            // Callers in this class ignore this value; _mainWinWindow keeps the same reference.
            return _mainWinWindow;
        }
        #endregion
        #region public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        ///<summary>
        ///Adds main win buttons to window for Normal
        ///<para>
        /// </para>
        ///<para>w - window</para>
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)
        {
            // Each field this builder assigns is nulled before the window check. A null w, or a
            // failed AddButton, then leaves null instead of a widget from an earlier build.
            _mainWinTempBgText = null;
            _mainWinWonLostTextText = null;
            _mainWinPieBgText = null;
            _mainWinWonLostPiePie = null;
            _mainWinWonColText = null;
            _mainWinLostColText = null;
            _mainWinWonTextText = null;
            _mainWinWonNumText = null;
            _mainWinWonPercText = null;
            _mainWinLostTextText = null;
            _mainWinLostNumText = null;
            _mainWinLostPercText = null;
            _mainWinWinLostDivText = null;
            _mainWinTotalTextText = null;
            _mainWinTotalNumText = null;
            _mainWinPieSetChoice = null;
            _mainWinWonLostHistoryTextText = null;
            _mainWinGraphBgText = null;
            _mainWinGraphGraphButton = null;
            _mainWinGraphSetChoice = null;
            _mainWinResetButton = null;
            _mainWinPieNoDataTextText = null;
            _mainWinGraphNoDataTextText = null;
            _mainWinGraphPercsButton = null;
            _mainWinGraphTimesButton = null;

            // With no window no button can be added; the fields stay null from the resets above.
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            // ret collects failures. A null AddButton sets it to false, but building continues, so
            // one missing widget does not stop the rest.
            bool ret = true;

            // Every other widget in this layout lies inside this backdrop, which spans x 215 to
            // 625 and y 105 to 425.
            _mainWinTempBgText = w.GetFirstGroup().AddButton("TempBg", Button.ButtonType.Text, "Back2", "",
                215.0f, 105.0f, 410, 320.0f);
            if (_mainWinTempBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTempBgText.SetFont("Main");
                _mainWinTempBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTempBgText.SetTextScale(1.0f, 1.0f);
                _mainWinTempBgText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // A left-aligned heading above the pie area. It and the history heading are the only
            // left-aligned widgets in the Normal layout; every other widget is centred.
            _mainWinWonLostTextText = w.GetFirstGroup().AddButton("WonLostText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Games Won / Lost",
                228.56f, 112.0f, 303.00f, 23.0f);
            if (_mainWinWonLostTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostTextText.SetFont("Main");
                _mainWinWonLostTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinWonLostTextText.SetTextScale(1.0f, 1.0f);
                _mainWinWonLostTextText.SetTextAlign(Font.TextAlign.Left);

                _mainWinWonLostTextText.SetTextLanguageToken("Stats_WonLostText");
            }

            // PieBg runs from y 135 to 221 (135 + 86), exactly where PieSet starts, so the choice
            // control sits flush under it. Its right edge is 228.56 + 382.4 = 610.96.
            _mainWinPieBgText = w.GetFirstGroup().AddButton("PieBg", Button.ButtonType.Text, "Black", "",
                228.56f, 135.0f, 382.4f, 86.0f);
            if (_mainWinPieBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieBgText.SetFont("Main");
                _mainWinPieBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinPieBgText.SetTextScale(1.0f, 1.0f);
                _mainWinPieBgText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // The pie spans x 288 to 349 and y 149 to 207, at the left of the pie background.
            _mainWinWonLostPiePie = w.GetFirstGroup().AddButton("WonLostPie", Button.ButtonType.Pie, "MWIN_TEXBUT_NONE", "",
                288.0f, 149.0f, 61.0f, 58.0f);
            if (_mainWinWonLostPiePie == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostPiePie.SetFont("Main");
                _mainWinWonLostPiePie.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinWonLostPiePie.SetTextScale(1.0f, 1.0f);
                _mainWinWonLostPiePie.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // The swatch spans x 375 to 396 while the Won label spans x 370 to 445, so the two
            // overlap in Normal.
            _mainWinWonColText = w.GetFirstGroup().AddButton("WonCol", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "",
                375.0f, 150.0f, 21.0f, 15.0f);
            if (_mainWinWonColText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonColText.SetFont("Main");
                _mainWinWonColText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinWonColText.SetTextScale(1.0f, 1.0f);
                _mainWinWonColText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // The Lost swatch starts at y 167, one unit above the Lost label at 168.
            _mainWinLostColText = w.GetFirstGroup().AddButton("LostCol", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "",
                375.0f, 167.0f, 21.0f, 15.0f);
            if (_mainWinLostColText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostColText.SetFont("Main");
                _mainWinLostColText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinLostColText.SetTextScale(1.0f, 1.0f);
                _mainWinLostColText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Rows here are 18 units apart: Won at y 150, Lost at 168, the divider at 186 and
            // Total at 192.
            _mainWinWonTextText = w.GetFirstGroup().AddButton("WonText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Won:",
                370.0f, 150.0f, 75.0f, 15.0f);
            if (_mainWinWonTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonTextText.SetFont("Main");
                _mainWinWonTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinWonTextText.SetTextScale(1.0f, 1.0f);
                _mainWinWonTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinWonTextText.SetTextLanguageToken("Stats_WonText");
            }

            // Number column from x 443 to 490, between the labels ending near 445 and the
            // percentages starting at 498.
            _mainWinWonNumText = w.GetFirstGroup().AddButton("WonNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "22",
                443.0f, 150.0f, 47.0f, 15.0f);
            if (_mainWinWonNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonNumText.SetFont("Main");
                _mainWinWonNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinWonNumText.SetTextScale(1.0f, 1.0f);
                _mainWinWonNumText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Percentage column from x 498 to 553, the rightmost column of the statistics block.
            _mainWinWonPercText = w.GetFirstGroup().AddButton("WonPerc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(67%)",
                498.0f, 150.0f, 55.0f, 15.0f);
            if (_mainWinWonPercText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonPercText.SetFont("Main");
                _mainWinWonPercText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinWonPercText.SetTextScale(1.0f, 1.0f);
                _mainWinWonPercText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // The Lost label has the same x and width as the Won label, 18 units lower.
            _mainWinLostTextText = w.GetFirstGroup().AddButton("LostText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Lost:",
                370.0f, 168.0f, 75.0f, 15.0f);
            if (_mainWinLostTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostTextText.SetFont("Main");
                _mainWinLostTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinLostTextText.SetTextScale(1.0f, 1.0f);
                _mainWinLostTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinLostTextText.SetTextLanguageToken("Stats_LostText");
            }

            // Same column as WonNum, so the Won, Lost and Total counts line up vertically.
            _mainWinLostNumText = w.GetFirstGroup().AddButton("LostNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "11",
                443.0f, 168.0f, 47.0f, 15.0f);
            if (_mainWinLostNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostNumText.SetFont("Main");
                _mainWinLostNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinLostNumText.SetTextScale(1.0f, 1.0f);
                _mainWinLostNumText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Same column as WonPerc, one row lower.
            _mainWinLostPercText = w.GetFirstGroup().AddButton("LostPerc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(33%)",
                498.0f, 168.0f, 55.0f, 15.0f);
            if (_mainWinLostPercText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostPercText.SetFont("Main");
                _mainWinLostPercText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinLostPercText.SetTextScale(1.0f, 1.0f);
                _mainWinLostPercText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // The bar spans x 376 to 493 and is 2 units high. It sits between the end of the Lost
            // row (168 + 15 = 183) and the start of the Total row at 192.
            _mainWinWinLostDivText = w.GetFirstGroup().AddButton("WinLostDiv", Button.ButtonType.Text, "Back2", "",
                376.0f, 186.0f, 117.0f, 2.0f);
            if (_mainWinWinLostDivText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWinLostDivText.SetFont("Main");
                _mainWinWinLostDivText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinWinLostDivText.SetTextScale(1.0f, 1.0f);
                _mainWinWinLostDivText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // The Total label spans x 399 to 446, narrower than the Won and Lost labels but ending
            // at about the same x.
            _mainWinTotalTextText = w.GetFirstGroup().AddButton("TotalText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Total:",
                399.0f, 192.0f, 47.0f, 15.0f);
            if (_mainWinTotalTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTotalTextText.SetFont("Main");
                _mainWinTotalTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTotalTextText.SetTextScale(1.0f, 1.0f);
                _mainWinTotalTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinTotalTextText.SetTextLanguageToken("Stats_TotalText");
            }

            // TotalNum shares x 443 with WonNum and LostNum.
            _mainWinTotalNumText = w.GetFirstGroup().AddButton("TotalNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "33",
                443.0f, 192.0f, 47.0f, 15.0f);
            if (_mainWinTotalNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTotalNumText.SetFont("Main");
                _mainWinTotalNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTotalNumText.SetTextScale(1.0f, 1.0f);
                _mainWinTotalNumText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }				

            // Choice and push controls use text alpha 0.7 and a smaller scale than the labels' 0.8
            // alpha and scale 1. This one spans y 221 to 242.
            _mainWinPieSetChoice = w.GetFirstGroup().AddButton("PieSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                228.56f, 221.0f, 382.4f, 21.0f);
            if (_mainWinPieSetChoice == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieSetChoice.SetFont("Main");
                _mainWinPieSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinPieSetChoice.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Heading for the graph section, left-aligned at the pie section's left edge of
            // 228.56. It ends at 228.56 + 260 = 488.56, just before the % Won button at 495.
            _mainWinWonLostHistoryTextText = w.GetFirstGroup().AddButton("WonLostHistoryText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Percentage Won History",
                228.56f, 266.0f, 260.0f, 23.0f);
            if (_mainWinWonLostHistoryTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostHistoryTextText.SetFont("Main");
                _mainWinWonLostHistoryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinWonLostHistoryTextText.SetTextScale(1.0f, 1.0f);
                _mainWinWonLostHistoryTextText.SetTextAlign(Font.TextAlign.Left);

                _mainWinWonLostHistoryTextText.SetTextLanguageToken("Stats_WonLostHistoryText");
            }

            // The graph background runs from y 289 to 392 (289 + 103), exactly where GraphSet
            // begins.
            _mainWinGraphBgText = w.GetFirstGroup().AddButton("GraphBg", Button.ButtonType.Text, "Black", "",
                228.56f, 289.0f, 382.4f, 103.0f);
            if (_mainWinGraphBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphBgText.SetFont("Main");
                _mainWinGraphBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGraphBgText.SetTextScale(1.0f, 1.0f);
                _mainWinGraphBgText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // The graph spans x 288.96 to 570.98 and y 300 to 363, inside its background.
            _mainWinGraphGraphButton = w.GetFirstGroup().AddGraph("Graph", "MWIN_TEXBUT_NONE",
                288.96f, 300.0f, 282.02f, 63.0f);
            if (_mainWinGraphGraphButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphGraphButton.SetFont("Main");
                _mainWinGraphGraphButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphGraphButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphGraphButton.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // GraphSet spans y 392 to 413, inside TempBg, which ends at 425.
            _mainWinGraphSetChoice = w.GetFirstGroup().AddButton("GraphSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                228.56f, 392.0f, 382.4f, 21.0f);
            if (_mainWinGraphSetChoice == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphSetChoice.SetFont("Main");
                _mainWinGraphSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinGraphSetChoice.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Reset's right edge, 565.96 + 45 = 610.96, lines up with the right edges of PieBg and
            // GraphBg. A text scale of 0.75 wide by 0.9 high narrows the label for the 45-unit
            // width.
            _mainWinResetButton = w.GetFirstGroup().AddButton("Reset", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Reset",
                565.96f, 113.87f, 45.0f, 19.0f);
            if (_mainWinResetButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinResetButton.SetFont("Main");
                _mainWinResetButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinResetButton.SetTextScale(0.75f, 0.9f);
                _mainWinResetButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinResetButton.SetTextLanguageToken("Stats_Reset");
            }

            // Spans x 356.78 to 482.78 and y 165.8 to 190.8, so it overlaps the Won, Lost and
            // Total rows of the pie section.
            _mainWinPieNoDataTextText = w.GetFirstGroup().AddButton("PieNoDataText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "NOT ENOUGH DATA",
                356.78f, 165.8f, 126.0f, 25.0f);
            if (_mainWinPieNoDataTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieNoDataTextText.SetFont("Main");
                _mainWinPieNoDataTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinPieNoDataTextText.SetTextScale(1.0f, 1.0f);
                _mainWinPieNoDataTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinPieNoDataTextText.SetTextLanguageToken("Stats_PieNoDataText");
            }

            // Spans y 329.46 to 350.46, inside the graph rectangle. It uses its own token,
            // Stats_GraphNoDataText, in this layout.
            _mainWinGraphNoDataTextText = w.GetFirstGroup().AddButton("GraphNoDataText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "NOT ENOUGH DATA",
                356.73f, 329.46f, 126.0f, 21.0f);
            if (_mainWinGraphNoDataTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphNoDataTextText.SetFont("Main");
                _mainWinGraphNoDataTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinGraphNoDataTextText.SetTextScale(1.0f, 1.0f);
                _mainWinGraphNoDataTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphNoDataTextText.SetTextLanguageToken("Stats_GraphNoDataText");
            }

            // Spans x 495 to 545 at y 267, on the same line as the history heading.
            _mainWinGraphPercsButton = w.GetFirstGroup().AddButton("GraphPercs", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "% Won",
                495.0f, 267.0f, 50.0f, 19.0f);
            if (_mainWinGraphPercsButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphPercsButton.SetFont("Main");
                _mainWinGraphPercsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphPercsButton.SetTextScale(0.75f, 0.9f);
                _mainWinGraphPercsButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphPercsButton.SetTextLanguageToken("Stats_GraphPercs");
            }

            // The Times button's right edge, 560.96 + 50 = 610.96, lines up with Reset and the two
            // backgrounds.
            _mainWinGraphTimesButton = w.GetFirstGroup().AddButton("GraphTimes", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Times",
                560.96f, 267.0f, 50.0f, 19.0f);
            if (_mainWinGraphTimesButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphTimesButton.SetFont("Main");
                _mainWinGraphTimesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphTimesButton.SetTextScale(0.75f, 0.9f);
                _mainWinGraphTimesButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphTimesButton.SetTextLanguageToken("Stats_GraphTimes");
            }

            // All failures are logged once here, and the method then returns false; otherwise ret
            // is still true.
            if (ret == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return ret;
        }
        #endregion

        //iPhone Portrait

        #region public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        ///<summary>
        ///Adds main win window to collection for iPhonePortrait
        ///<para>
        /// </para>
        ///<para>c - collection</para>
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
        {
            // Cleared so a failed AddWindow leaves the field null.
            _mainWinWindow = null;

            // The window starts 50 units down and is 430 high, so it ends at 480 like the Normal
            // window. Its title bar has hide and extra buttons labelled Back and Reset, and each
            // has its own language token.
            Window.CreateInfo info = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,

                X = 0.0f,
                Y = 50.0f,
                W = 640.0f,
                H = 430.0f,

                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,

                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",

                TitleFontId = "Main",

                TitleStr = "%1 Statistics",
                HideButtonStr = "Back",
                ExtraButtonStr = "Reset",

                TitleLangToken = "Stats_GamesStatistics",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = "Stats_Reset",

                Moveable = Window.MoveableType.NotMoveable
            };
            // Records PhonePortrait on the collection; this matches what AddCollectionToDesktop
            // stored for this case.
            c.SetScreenLayout(Program.Layout.PhonePortrait);
            _mainWinWindow = c.AddWindow("MainWin", info);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            // Title text is centred at alpha 0.8, unlike Normal's left-aligned, fully opaque
            // settings.
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // As in Normal, a button failure is logged but the window is still returned.
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // Registered after the buttons, as in the other builders.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }
        #endregion
        #region public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        ///<summary>
        ///Adds main win buttons to window for iPhonePortrait
        ///<para>
        /// </para>
        ///<para>w - window</para>
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)
        {
            // Resets the fields this layout assigns. The list includes the title, background and
            // Done buttons, which Normal does not create.
            _mainWinTitleTextButton = null;
            _mainWinBgButton = null;
            _mainWinWonLostTextText = null;
            _mainWinPieBgText = null;
            _mainWinWonLostPiePie = null;
            _mainWinWonColText = null;
            _mainWinLostColText = null;
            _mainWinWonTextText = null;
            _mainWinWonNumText = null;
            _mainWinWonPercText = null;
            _mainWinLostTextText = null;
            _mainWinLostNumText = null;
            _mainWinLostPercText = null;
            _mainWinWinLostDivText = null;
            _mainWinTotalTextText = null;
            _mainWinTotalNumText = null;
            _mainWinPieSetChoice = null;
            _mainWinWonLostHistoryTextText = null;
            _mainWinGraphBgText = null;
            _mainWinGraphGraphButton = null;
            _mainWinGraphSetChoice = null;
            _mainWinPieNoDataTextText = null;
            _mainWinGraphNoDataTextText = null;
            _mainWinGraphPercsButton = null;
            _mainWinGraphTimesButton = null;
            _mainWinResetButton = null;
            _mainWinDoneButton = null;

            // A null window returns false after the resets, leaving every field listed above null.
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            // Failures are accumulated as in Normal, so the rest of the layout is still built
            // after one failure.
            bool ret = true;

            // TitleText, Bg and Done share the rectangle from (20, 15) to (219.92, 51.19). All
            // three are hidden right after creation, so none is visible when this method returns.
            _mainWinTitleTextButton = w.GetFirstGroup().AddButton("TitleText", Button.ButtonType.PushButton, "Back1", "Statistics",
                20.0f, 15.0f, 199.92f, 36.19f);
            if (_mainWinTitleTextButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTitleTextButton.SetFont("Main");
                _mainWinTitleTextButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTitleTextButton.SetTextScale(1.3f, 1.3f);
                _mainWinTitleTextButton.SetTextAlign(Font.TextAlign.Center);

                // Hidden straight away, even though it was just configured with text scale 1.3.
                _mainWinTitleTextButton.Hide();
            }

            // Created with empty text over the same rectangle as TitleText, and hidden like it.
            _mainWinBgButton = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.PushButton, "Back1", "",
                20.0f, 15.0f, 199.92f, 36.19f);
            if (_mainWinBgButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinBgButton.SetFont("Main");
                _mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBgButton.SetTextScale(1.0f, 1.0f);
                _mainWinBgButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinBgButton.Hide();
            }

            // A centred heading: 67.14 + 505.71 / 2 ≈ 320, the middle of the 640-wide window.
            // Labels in this layout use scale 0.9 and alpha 0.7.
            _mainWinWonLostTextText = w.GetFirstGroup().AddButton("WonLostText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Games Won / Lost",
                67.14f, 18.0f, 505.71f, 20.0f);
            if (_mainWinWonLostTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostTextText.SetFont("Main");
                _mainWinWonLostTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinWonLostTextText.SetTextLanguageToken("Stats_WonLostText");
            }

            // The pie background leaves a 35-unit margin on each side (35 + 570 + 35 = 640) and
            // spans y 40 to 147.27.
            _mainWinPieBgText = w.GetFirstGroup().AddButton("PieBg", Button.ButtonType.Text, "Black", "",
                35.0f, 40.0f, 570.0f, 107.27f);
            if (_mainWinPieBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieBgText.SetFont("Main");
                _mainWinPieBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieBgText.SetTextScale(0.9f, 0.9f);
                _mainWinPieBgText.SetTextAlign(Font.TextAlign.Center);
            }

            // The pie is 160 wide here, the widest of all layouts, and spans x 45 to 205.
            _mainWinWonLostPiePie = w.GetFirstGroup().AddButton("WonLostPie", Button.ButtonType.Pie, "MWIN_TEXBUT_NONE", "",
                45.0f, 50.0f, 160.0f, 89.0f);
            if (_mainWinWonLostPiePie == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostPiePie.SetFont("Main");
                _mainWinWonLostPiePie.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostPiePie.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostPiePie.SetTextAlign(Font.TextAlign.Center);
            }

            // The swatch spans x 209.67 to 237, overlapping the Won label that starts at 233.04.
            _mainWinWonColText = w.GetFirstGroup().AddButton("WonCol", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "",
                209.67f, 55.0f, 27.33f, 23.0f);
            if (_mainWinWonColText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonColText.SetFont("Main");
                _mainWinWonColText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonColText.SetTextScale(0.9f, 0.9f);
                _mainWinWonColText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // The Lost swatch is at y 80 while the Lost row is at y 85.
            _mainWinLostColText = w.GetFirstGroup().AddButton("LostCol", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "",
                209.67f, 80.0f, 27.33f, 23.0f);
            if (_mainWinLostColText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostColText.SetFont("Main");
                _mainWinLostColText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostColText.SetTextScale(0.9f, 0.9f);
                _mainWinLostColText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Labels here are right-aligned and end at 233.04 + 94.96 = 328, leaving a gap before
            // the counts at 339.
            _mainWinWonTextText = w.GetFirstGroup().AddButton("WonText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Won:",
                233.04f, 55.0f, 94.96f, 23.0f);
            if (_mainWinWonTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonTextText.SetFont("Main");
                _mainWinWonTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinWonTextText.SetTextLanguageToken("Stats_WonText");
            }

            // Count column from x 339 to 415.
            _mainWinWonNumText = w.GetFirstGroup().AddButton("WonNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "22",
                339.0f, 55.0f, 76.0f, 23.0f);
            if (_mainWinWonNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonNumText.SetFont("Main");
                _mainWinWonNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonNumText.SetTextScale(0.9f, 0.9f);
                _mainWinWonNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // Percentage column from x 425 to 519.
            _mainWinWonPercText = w.GetFirstGroup().AddButton("WonPerc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(67%)",
                425.0f, 55.0f, 94.0f, 23.0f);
            if (_mainWinWonPercText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonPercText.SetFont("Main");
                _mainWinWonPercText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonPercText.SetTextScale(0.9f, 0.9f);
                _mainWinWonPercText.SetTextAlign(Font.TextAlign.Center);
            }

            // The Lost row is 30 units below the Won row (55 to 85), with 23-unit-high widgets.
            _mainWinLostTextText = w.GetFirstGroup().AddButton("LostText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Lost:",
                233.04f, 85.0f, 94.96f, 23.0f);
            if (_mainWinLostTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostTextText.SetFont("Main");
                _mainWinLostTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostTextText.SetTextScale(0.9f, 0.9f);
                _mainWinLostTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinLostTextText.SetTextLanguageToken("Stats_LostText");
            }

            // Same column as WonNum.
            _mainWinLostNumText = w.GetFirstGroup().AddButton("LostNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "11",
                339.0f, 85.0f, 76.0f, 23.0f);
            if (_mainWinLostNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostNumText.SetFont("Main");
                _mainWinLostNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostNumText.SetTextScale(0.9f, 0.9f);
                _mainWinLostNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // Same column as WonPerc.
            _mainWinLostPercText = w.GetFirstGroup().AddButton("LostPerc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(33%)",
                425.0f, 85.0f, 94.0f, 23.0f);
            if (_mainWinLostPercText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostPercText.SetFont("Main");
                _mainWinLostPercText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostPercText.SetTextScale(0.9f, 0.9f);
                _mainWinLostPercText.SetTextAlign(Font.TextAlign.Center);
            }

            // A 5-unit bar spanning x 241 to 537 and y 110 to 115, ending exactly where the Total
            // row starts.
            _mainWinWinLostDivText = w.GetFirstGroup().AddButton("WinLostDiv", Button.ButtonType.Text, "Back2", "",
                241.0f, 110.0f, 296.0f, 5.0f);
            if (_mainWinWinLostDivText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWinLostDivText.SetFont("Main");
                _mainWinWinLostDivText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWinLostDivText.SetTextScale(0.9f, 0.9f);
                _mainWinWinLostDivText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Right-aligned like the Won and Lost labels, so all three end at x 328.
            _mainWinTotalTextText = w.GetFirstGroup().AddButton("TotalText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Total:",
                233.04f, 115.0f, 94.96f, 23.0f);
            if (_mainWinTotalTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTotalTextText.SetFont("Main");
                _mainWinTotalTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTotalTextText.SetTextScale(0.9f, 0.9f);
                _mainWinTotalTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinTotalTextText.SetTextLanguageToken("Stats_TotalText");
            }

            // TotalNum completes the count column at y 115.
            _mainWinTotalNumText = w.GetFirstGroup().AddButton("TotalNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "33",
                339.0f, 115.0f, 76.0f, 23.0f);
            if (_mainWinTotalNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTotalNumText.SetFont("Main");
                _mainWinTotalNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTotalNumText.SetTextScale(0.9f, 0.9f);
                _mainWinTotalNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // Spans x 20 to 620, with equal 20-unit margins. UseStandardHeight is enabled for it
            // in this layout, but not in the phone landscape layout.
            _mainWinPieSetChoice = w.GetFirstGroup().AddButton("PieSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                20.0f, 150.0f, 600.0f, 45.0f);
            if (_mainWinPieSetChoice == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieSetChoice.UseStandardHeight(true);
                _mainWinPieSetChoice.SetFont("Main");
                _mainWinPieSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinPieSetChoice.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Placed at x 66.14 rather than the top heading's 67.14, so its centre is at about
            // 319.
            _mainWinWonLostHistoryTextText = w.GetFirstGroup().AddButton("WonLostHistoryText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Percentage Won History",
                66.14f, 213.0f, 505.71f, 20.0f);
            if (_mainWinWonLostHistoryTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostHistoryTextText.SetFont("Main");
                _mainWinWonLostHistoryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostHistoryTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostHistoryTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinWonLostHistoryTextText.SetTextLanguageToken("Stats_WonLostHistoryText");
            }

            // The graph background spans x 15 to 515 and y 235 to 355. This leaves the strip from
            // 520 to 625 free for the % Won and Times buttons.
            _mainWinGraphBgText = w.GetFirstGroup().AddButton("GraphBg", Button.ButtonType.Text, "Black", "",
                15.0f, 235.0f, 500.0f, 120.0f);
            if (_mainWinGraphBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphBgText.SetFont("Main");
                _mainWinGraphBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphBgText.SetTextScale(0.9f, 0.9f);
                _mainWinGraphBgText.SetTextAlign(Font.TextAlign.Center);
            }

            // The graph spans x 109 to 452 and y 249 to 345, inside its background. Its text scale
            // is 0.7.
            _mainWinGraphGraphButton = w.GetFirstGroup().AddGraph("Graph", "MWIN_TEXBUT_NONE",
                109.0f, 249.0f, 343.0f, 96.0f);
            if (_mainWinGraphGraphButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphGraphButton.SetFont("Main");
                _mainWinGraphGraphButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphGraphButton.SetTextScale(0.7f, 0.7f);
                _mainWinGraphGraphButton.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // GraphSet spans y 360 to 405 with the same margins as PieSet.
            _mainWinGraphSetChoice = w.GetFirstGroup().AddButton("GraphSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                20.0f, 360.0f, 600.0f, 45.0f);
            if (_mainWinGraphSetChoice == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphSetChoice.UseStandardHeight(true);
                _mainWinGraphSetChoice.SetFont("Main");
                _mainWinGraphSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinGraphSetChoice.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Centred on the window: 180.08 + 279.85 / 2 ≈ 320.
            _mainWinPieNoDataTextText = w.GetFirstGroup().AddButton("PieNoDataText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "NOT ENOUGH DATA",
                180.08f, 80.0f, 279.85f, 28.0f);
            if (_mainWinPieNoDataTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieNoDataTextText.SetFont("Main");
                _mainWinPieNoDataTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieNoDataTextText.SetTextScale(0.9f, 0.9f);
                _mainWinPieNoDataTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinPieNoDataTextText.SetTextLanguageToken("Stats_PieNoDataText");
            }

            // Spans x 115 to 415 and y 280 to 308, over the graph area.
            _mainWinGraphNoDataTextText = w.GetFirstGroup().AddButton("GraphNoDataText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "NOT ENOUGH DATA",
                115.0f, 280.0f, 300.0f, 28.0f);
            if (_mainWinGraphNoDataTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphNoDataTextText.SetFont("Main");
                _mainWinGraphNoDataTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphNoDataTextText.SetTextScale(0.9f, 0.9f);
                _mainWinGraphNoDataTextText.SetTextAlign(Font.TextAlign.Center);

                // Uses the pie's language token, so both no-data labels resolve to the same text
                // in this layout.
                _mainWinGraphNoDataTextText.SetTextLanguageToken("Stats_PieNoDataText");
            }

            // % Won spans x 520 to 625 and y 235 to 280, and Times spans y 285 to 330 below it.
            // Both use standard height.
            _mainWinGraphPercsButton = w.GetFirstGroup().AddButton("GraphPercs", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "% Won",
                520.0f, 235.0f, 105.0f, 45.0f);
            if (_mainWinGraphPercsButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphPercsButton.UseStandardHeight(true);
                _mainWinGraphPercsButton.SetFont("Main");
                _mainWinGraphPercsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphPercsButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphPercsButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphPercsButton.SetTextLanguageToken("Stats_GraphPercs");
            }

            _mainWinGraphTimesButton = w.GetFirstGroup().AddButton("GraphTimes", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Times",
                520.0f, 285.0f, 105.0f, 45.0f);
            if (_mainWinGraphTimesButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphTimesButton.UseStandardHeight(true);
                _mainWinGraphTimesButton.SetFont("Main");
                _mainWinGraphTimesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphTimesButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphTimesButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphTimesButton.SetTextLanguageToken("Stats_GraphTimes");
            }

            // Spans x 525 to 626.36 at the top right, but is hidden below; the window's title-bar
            // extra button carries the Reset label instead.
            _mainWinResetButton = w.GetFirstGroup().AddButton("Reset", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Reset",
                525.0f, 15.0f, 101.36f, 35.66f);
            if (_mainWinResetButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinResetButton.SetFont("Main");
                _mainWinResetButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinResetButton.SetTextScale(0.9f, 0.9f);
                _mainWinResetButton.SetTextAlign(Font.TextAlign.Center);

                // Hidden straight after creation.
                _mainWinResetButton.Hide();
            }

            // Labelled Ok and placed over the hidden title and background buttons; it is hidden
            // too.
            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok",
                20.0f, 15.0f, 199.92f, 36.19f);
            if (_mainWinDoneButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinDoneButton.Hide();
            }

            // A single log line covers all failed widgets, and the method then returns false.
            if (ret == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return ret;
        }
        #endregion

        //iPhone Landscape

        #region public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        ///<summary>
        ///Adds main win window to collection for iPhoneLandscape
        ///<para>
        /// </para>
        ///<para>c - collection</para>
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
        {
            // Cleared so a failed AddWindow leaves the field null.
            _mainWinWindow = null;

            // The window starts 55 units down and is 425 high, so 55 + 425 = 480, matching the
            // other layouts' bottom edge. It has the same title-bar buttons and tokens as phone
            // portrait.
            Window.CreateInfo info = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,

                X = 0.0f,
                Y = 55.0f,
                W = 640.0f,
                H = 425.0f,

                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,

                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",

                TitleFontId = "Main",

                TitleStr = "%1 Statistics",
                HideButtonStr = "Back",
                ExtraButtonStr = "Reset",

                TitleLangToken = "Stats_GamesStatistics",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = "Stats_Reset",

                Moveable = Window.MoveableType.NotMoveable
            };
            // Records PhoneLandscape on the collection.
            c.SetScreenLayout(Program.Layout.PhoneLandscape);
            _mainWinWindow = c.AddWindow("MainWin", info);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // A failure is logged only; the window is still returned.
            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // Registered after the buttons, as in the other builders.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }
        #endregion
        #region public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        ///<summary>
        ///Adds main win buttons to window for iPhoneLandscape
        ///<para>
        /// </para>
        ///<para>w - window</para>
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)
        {
            // Resets the same field list as phone portrait, since this layout creates the same
            // widgets.
            _mainWinTitleTextButton = null;
            _mainWinBgButton = null;
            _mainWinWonLostTextText = null;
            _mainWinPieBgText = null;
            _mainWinWonLostPiePie = null;
            _mainWinWonColText = null;
            _mainWinLostColText = null;
            _mainWinWonTextText = null;
            _mainWinWonNumText = null;
            _mainWinWonPercText = null;
            _mainWinLostTextText = null;
            _mainWinLostNumText = null;
            _mainWinLostPercText = null;
            _mainWinWinLostDivText = null;
            _mainWinTotalTextText = null;
            _mainWinTotalNumText = null;
            _mainWinPieSetChoice = null;
            _mainWinWonLostHistoryTextText = null;
            _mainWinGraphBgText = null;
            _mainWinGraphGraphButton = null;
            _mainWinGraphSetChoice = null;
            _mainWinPieNoDataTextText = null;
            _mainWinGraphNoDataTextText = null;
            _mainWinGraphPercsButton = null;
            _mainWinGraphTimesButton = null;
            _mainWinResetButton = null;
            _mainWinDoneButton = null;

            // A null window returns false with every listed field left null.
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            // Failures are accumulated so later widgets are still created.
            bool ret = true;

            // TitleText, Bg and Done share the rectangle from (10, 10) to (110.49, 55.79), and all
            // three are hidden.
            _mainWinTitleTextButton = w.GetFirstGroup().AddButton("TitleText", Button.ButtonType.PushButton, "Back1", "Statistics",
                10.0f, 10.0f, 100.49f, 45.79f);
            if (_mainWinTitleTextButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTitleTextButton.SetFont("Main");
                _mainWinTitleTextButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTitleTextButton.SetTextScale(1.3f, 1.3f);
                _mainWinTitleTextButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinTitleTextButton.Hide();
            }

            // An empty-text background button over the title rectangle, hidden like the title.
            _mainWinBgButton = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.PushButton, "Back1", "",
                10.0f, 10.0f, 100.49f, 45.79f);
            if (_mainWinBgButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinBgButton.SetFont("Main");
                _mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBgButton.SetTextScale(1.0f, 1.0f);
                _mainWinBgButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinBgButton.Hide();
            }

            // The heading spans y 9 to 39, directly above the pie background at 40. Its 67.14 to
            // 572.85 column is used by most widgets in this layout.
            _mainWinWonLostTextText = w.GetFirstGroup().AddButton("WonLostText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Games Won / Lost",
                67.14f, 9.0f, 505.71f, 30.0f);
            if (_mainWinWonLostTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostTextText.SetFont("Main");
                _mainWinWonLostTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinWonLostTextText.SetTextLanguageToken("Stats_WonLostText");
            }

            // The pie background uses the same 67.14 to 572.85 column as the heading and spans y
            // 40 to 147.27.
            _mainWinPieBgText = w.GetFirstGroup().AddButton("PieBg", Button.ButtonType.Text, "Black", "",
                67.14f, 40.0f, 505.71f, 107.27f);
            if (_mainWinPieBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieBgText.SetFont("Main");
                _mainWinPieBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieBgText.SetTextScale(0.9f, 0.9f);
                _mainWinPieBgText.SetTextAlign(Font.TextAlign.Center);
            }

            // The pie is 75 wide here, spanning x 128 to 203, against 160 in phone portrait.
            _mainWinWonLostPiePie = w.GetFirstGroup().AddButton("WonLostPie", Button.ButtonType.Pie, "MWIN_TEXBUT_NONE", "",
                128.0f, 50.0f, 75.0f, 89.0f);
            if (_mainWinWonLostPiePie == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostPiePie.SetFont("Main");
                _mainWinWonLostPiePie.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostPiePie.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostPiePie.SetTextAlign(Font.TextAlign.Center);
            }

            // The swatch coordinates are identical to phone portrait.
            _mainWinWonColText = w.GetFirstGroup().AddButton("WonCol", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "",
                209.67f, 55.0f, 27.33f, 23.0f);
            if (_mainWinWonColText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonColText.SetFont("Main");
                _mainWinWonColText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonColText.SetTextScale(0.9f, 0.9f);
                _mainWinWonColText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            _mainWinLostColText = w.GetFirstGroup().AddButton("LostCol", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "",
                209.67f, 80.0f, 27.33f, 23.0f);
            if (_mainWinLostColText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostColText.SetFont("Main");
                _mainWinLostColText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostColText.SetTextScale(0.9f, 0.9f);
                _mainWinLostColText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // The Won, Lost and Total rows copy phone portrait's positions exactly: y 55, 85 and
            // 115, with right-aligned labels ending at x 328.
            _mainWinWonTextText = w.GetFirstGroup().AddButton("WonText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Won:",
                233.04f, 55.0f, 94.96f, 23.0f);
            if (_mainWinWonTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonTextText.SetFont("Main");
                _mainWinWonTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinWonTextText.SetTextLanguageToken("Stats_WonText");
            }

            // Count column from x 339 to 415.
            _mainWinWonNumText = w.GetFirstGroup().AddButton("WonNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "22",
                339.0f, 55.0f, 76.0f, 23.0f);
            if (_mainWinWonNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonNumText.SetFont("Main");
                _mainWinWonNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonNumText.SetTextScale(0.9f, 0.9f);
                _mainWinWonNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // Percentage column from x 425 to 519.
            _mainWinWonPercText = w.GetFirstGroup().AddButton("WonPerc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(67%)",
                425.0f, 55.0f, 94.0f, 23.0f);
            if (_mainWinWonPercText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonPercText.SetFont("Main");
                _mainWinWonPercText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonPercText.SetTextScale(0.9f, 0.9f);
                _mainWinWonPercText.SetTextAlign(Font.TextAlign.Center);
            }

            // Lost label, 30 units below Won.
            _mainWinLostTextText = w.GetFirstGroup().AddButton("LostText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Lost:",
                233.04f, 85.0f, 94.96f, 23.0f);
            if (_mainWinLostTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostTextText.SetFont("Main");
                _mainWinLostTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostTextText.SetTextScale(0.9f, 0.9f);
                _mainWinLostTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinLostTextText.SetTextLanguageToken("Stats_LostText");
            }

            _mainWinLostNumText = w.GetFirstGroup().AddButton("LostNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "11",
                339.0f, 85.0f, 76.0f, 23.0f);
            if (_mainWinLostNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostNumText.SetFont("Main");
                _mainWinLostNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostNumText.SetTextScale(0.9f, 0.9f);
                _mainWinLostNumText.SetTextAlign(Font.TextAlign.Center);
            }

            _mainWinLostPercText = w.GetFirstGroup().AddButton("LostPerc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(33%)",
                425.0f, 85.0f, 94.0f, 23.0f);
            if (_mainWinLostPercText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostPercText.SetFont("Main");
                _mainWinLostPercText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostPercText.SetTextScale(0.9f, 0.9f);
                _mainWinLostPercText.SetTextAlign(Font.TextAlign.Center);
            }

            // The divider spans y 110 to 115, ending where the Total row starts.
            _mainWinWinLostDivText = w.GetFirstGroup().AddButton("WinLostDiv", Button.ButtonType.Text, "Back2", "",
                241.0f, 110.0f, 296.0f, 5.0f);
            if (_mainWinWinLostDivText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWinLostDivText.SetFont("Main");
                _mainWinWinLostDivText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWinLostDivText.SetTextScale(0.9f, 0.9f);
                _mainWinWinLostDivText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Right-aligned total label.
            _mainWinTotalTextText = w.GetFirstGroup().AddButton("TotalText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Total:",
                233.04f, 115.0f, 94.96f, 23.0f);
            if (_mainWinTotalTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTotalTextText.SetFont("Main");
                _mainWinTotalTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTotalTextText.SetTextScale(0.9f, 0.9f);
                _mainWinTotalTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinTotalTextText.SetTextLanguageToken("Stats_TotalText");
            }

            _mainWinTotalNumText = w.GetFirstGroup().AddButton("TotalNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "33",
                339.0f, 115.0f, 76.0f, 23.0f);
            if (_mainWinTotalNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTotalNumText.SetFont("Main");
                _mainWinTotalNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTotalNumText.SetTextScale(0.9f, 0.9f);
                _mainWinTotalNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // Fits the 67.14 column and spans y 150 to 195. No UseStandardHeight call is made for
            // it in this layout.
            _mainWinPieSetChoice = w.GetFirstGroup().AddButton("PieSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                67.14f, 150.0f, 505.71f, 45.0f);
            if (_mainWinPieSetChoice == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieSetChoice.SetFont("Main");
                _mainWinPieSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinPieSetChoice.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // The history heading spans y 214 to 244, directly above the graph background at 245.
            _mainWinWonLostHistoryTextText = w.GetFirstGroup().AddButton("WonLostHistoryText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Percentage Won History",
                67.14f, 214.0f, 505.71f, 30.0f);
            if (_mainWinWonLostHistoryTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostHistoryTextText.SetFont("Main");
                _mainWinWonLostHistoryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostHistoryTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostHistoryTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinWonLostHistoryTextText.SetTextLanguageToken("Stats_WonLostHistoryText");
            }

            // The graph background spans y 245 to 360 (245 + 115), ending where GraphSet starts.
            // Its text scale is 0.7, unlike the 0.9 used for this field in the other phone and
            // tablet layouts.
            _mainWinGraphBgText = w.GetFirstGroup().AddButton("GraphBg", Button.ButtonType.Text, "Black", "",
                67.14f, 245.0f, 505.71f, 115.0f);
            if (_mainWinGraphBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphBgText.SetFont("Main");
                _mainWinGraphBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphBgText.SetTextScale(0.7f, 0.7f);
                _mainWinGraphBgText.SetTextAlign(Font.TextAlign.Center);
            }

            // The graph spans x 133 to 524 and y 261 to 345, inside its background.
            _mainWinGraphGraphButton = w.GetFirstGroup().AddGraph("Graph", "MWIN_TEXBUT_NONE",
                133.0f, 261.0f, 391.0f, 84.0f);
            if (_mainWinGraphGraphButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphGraphButton.SetFont("Main");
                _mainWinGraphGraphButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphGraphButton.SetTextScale(0.7f, 0.7f);
                _mainWinGraphGraphButton.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // GraphSet spans y 360 to 405, flush under the graph background.
            _mainWinGraphSetChoice = w.GetFirstGroup().AddButton("GraphSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                67.14f, 360.0f, 505.71f, 45.0f);
            if (_mainWinGraphSetChoice == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphSetChoice.SetFont("Main");
                _mainWinGraphSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinGraphSetChoice.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Same rectangle as phone portrait, centred on x ≈ 320.
            _mainWinPieNoDataTextText = w.GetFirstGroup().AddButton("PieNoDataText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "NOT ENOUGH DATA",
                180.08f, 80.0f, 279.85f, 28.0f);
            if (_mainWinPieNoDataTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieNoDataTextText.SetFont("Main");
                _mainWinPieNoDataTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieNoDataTextText.SetTextScale(0.9f, 0.9f);
                _mainWinPieNoDataTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinPieNoDataTextText.SetTextLanguageToken("Stats_PieNoDataText");
            }

            // Spans y 290 to 318, over the graph, and is centred horizontally like the pie label.
            _mainWinGraphNoDataTextText = w.GetFirstGroup().AddButton("GraphNoDataText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "NOT ENOUGH DATA",
                180.08f, 290.0f, 279.85f, 28.0f);
            if (_mainWinGraphNoDataTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphNoDataTextText.SetFont("Main");
                _mainWinGraphNoDataTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphNoDataTextText.SetTextScale(0.9f, 0.9f);
                _mainWinGraphNoDataTextText.SetTextAlign(Font.TextAlign.Center);

                // Uses the pie's token, as in phone portrait.
                _mainWinGraphNoDataTextText.SetTextLanguageToken("Stats_PieNoDataText");
            }

            // The % Won button spans x 575 to 630, just right of the column edge at 572.85. Times
            // sits 50 units lower, at y 295.
            _mainWinGraphPercsButton = w.GetFirstGroup().AddButton("GraphPercs", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "% Won",
                575.0f, 245.0f, 55.0f, 45.0f);
            if (_mainWinGraphPercsButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphPercsButton.SetFont("Main");
                _mainWinGraphPercsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphPercsButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphPercsButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphPercsButton.SetTextLanguageToken("Stats_GraphPercs");
            }

            _mainWinGraphTimesButton = w.GetFirstGroup().AddButton("GraphTimes", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Times",
                575.0f, 295.0f, 55.0f, 45.0f);
            if (_mainWinGraphTimesButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphTimesButton.SetFont("Main");
                _mainWinGraphTimesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphTimesButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphTimesButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphTimesButton.SetTextLanguageToken("Stats_GraphTimes");
            }

            // Placed at the top left, from (15, 15), overlapping the title rectangle. It uses the
            // standard width and is hidden below.
            _mainWinResetButton = w.GetFirstGroup().AddButton("Reset", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Reset",
                15.0f, 15.0f, 60.0f, 45.79f);
            if (_mainWinResetButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinResetButton.UseStandardWidth(true);
                _mainWinResetButton.SetFont("Main");
                _mainWinResetButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinResetButton.SetTextScale(0.9f, 0.9f);
                _mainWinResetButton.SetTextAlign(Font.TextAlign.Center);
                // The button colour's alpha is set slightly below 0.7, on top of the text colour.
                // Both tablet layouts make the same call with slightly different alphas.
                _mainWinResetButton.SetColour(1, 1, 1, 0.6981787f);

                _mainWinResetButton.Hide();
            }

            // Labelled Ok over the shared title rectangle, and hidden.
            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok",
                10.0f, 10.0f, 100.49f, 45.79f);
            if (_mainWinDoneButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinDoneButton.Hide();
            }

            // A single error covers all failed widgets, followed by a false return.
            if (ret == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return ret;
        }
        #endregion

        //iPad Portrait

        #region public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        ///<summary>
        ///Adds main win window to collection for iPadPortrait
        ///<para>
        /// </para>
        ///<para>c - collection</para>
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
        {
            // Cleared so a failed AddWindow leaves the field null.
            _mainWinWindow = null;

            // The window starts 35 units down and is 445 high, so it again ends at 480. Its
            // title-bar buttons and tokens are the same as in the phone layouts.
            Window.CreateInfo info = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,

                X = 0.0f,
                Y = 35.0f,
                W = 640.0f,
                H = 445.0f,

                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,

                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",

                TitleFontId = "Main",

                TitleStr = "%1 Statistics",
                HideButtonStr = "Back",
                ExtraButtonStr = "Reset",

                TitleLangToken = "Stats_GamesStatistics",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = "Stats_Reset",

                Moveable = Window.MoveableType.NotMoveable
            };
            // Records TabletPortrait on the collection.
            c.SetScreenLayout(Program.Layout.TabletPortrait);
            _mainWinWindow = c.AddWindow("MainWin", info);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // A failure is logged only; the window is still configured and returned.
            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // Registered after the buttons, as in every builder.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }
        #endregion
        #region public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        ///<summary>
        ///Adds main win buttons to window for iPadPortrait
        ///<para>
        /// </para>
        ///<para>w - window</para>
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)
        {
            // Resets the same field list as the phone builders.
            _mainWinTitleTextButton = null;
            _mainWinBgButton = null;
            _mainWinWonLostTextText = null;
            _mainWinPieBgText = null;
            _mainWinWonLostPiePie = null;
            _mainWinWonColText = null;
            _mainWinLostColText = null;
            _mainWinWonTextText = null;
            _mainWinWonNumText = null;
            _mainWinWonPercText = null;
            _mainWinLostTextText = null;
            _mainWinLostNumText = null;
            _mainWinLostPercText = null;
            _mainWinWinLostDivText = null;
            _mainWinTotalTextText = null;
            _mainWinTotalNumText = null;
            _mainWinPieSetChoice = null;
            _mainWinWonLostHistoryTextText = null;
            _mainWinGraphBgText = null;
            _mainWinGraphGraphButton = null;
            _mainWinGraphSetChoice = null;
            _mainWinPieNoDataTextText = null;
            _mainWinGraphNoDataTextText = null;
            _mainWinGraphPercsButton = null;
            _mainWinGraphTimesButton = null;
            _mainWinResetButton = null;
            _mainWinDoneButton = null;

            // A null window gives false with all listed fields null.
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            // The numbered section markers below group the widgets: title buttons, heading, pie
            // section, and graph section.
            bool ret = true;

            //1

            _mainWinTitleTextButton = w.GetFirstGroup().AddButton("TitleText", Button.ButtonType.PushButton, "Back1", "Statistics",
                15.0f, 5.0f, 120.0f, 30.3f);
            // The title rectangle runs from (15, 5) to (135, 35.3) and is shared with Bg and Done.
            // A null here, like any failed widget, only clears ret.
            if (_mainWinTitleTextButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTitleTextButton.SetFont("Main");
                _mainWinTitleTextButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTitleTextButton.SetTextScale(1.3f, 1.3f);
                _mainWinTitleTextButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinTitleTextButton.Hide();
            }

            // An empty background button over the title rectangle, hidden.
            _mainWinBgButton = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.PushButton, "Back1", "",
                15.0f, 5.0f, 120.0f, 30.3f);
            if (_mainWinBgButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinBgButton.SetFont("Main");
                _mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBgButton.SetTextScale(1.0f, 1.0f);
                _mainWinBgButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinBgButton.Hide();
            }

            //2

            _mainWinWonLostTextText = w.GetFirstGroup().AddButton("WonLostText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Games Won / Lost",
                67.14f, 38.0f, 505.71f, 15.0f);
            // The heading placed just above, at y 38, is only 15 high, thinner than the 20 to 30
            // used by the other phone and tablet layouts.
            if (_mainWinWonLostTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostTextText.SetFont("Main");
                _mainWinWonLostTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinWonLostTextText.SetTextLanguageToken("Stats_WonLostText");
            }

            //3

            _mainWinPieBgText = w.GetFirstGroup().AddButton("PieBg", Button.ButtonType.Text, "Black", "",
                47.5f, 55.0f, 545.0f, 107.27f);
            // The pie background leaves 47.5 units on each side (47.5 + 545 + 47.5 = 640) and
            // spans y 55 to 162.27.
            if (_mainWinPieBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieBgText.SetFont("Main");
                _mainWinPieBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieBgText.SetTextScale(0.9f, 0.9f);
                _mainWinPieBgText.SetTextAlign(Font.TextAlign.Center);
            }

            // The pie spans x 55 to 195 and y 65 to 154, inside its background.
            _mainWinWonLostPiePie = w.GetFirstGroup().AddButton("WonLostPie", Button.ButtonType.Pie, "MWIN_TEXBUT_NONE", "",
                55.0f, 65.0f, 140.0f, 89.0f);
            if (_mainWinWonLostPiePie == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostPiePie.SetFont("Main");
                _mainWinWonLostPiePie.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostPiePie.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostPiePie.SetTextAlign(Font.TextAlign.Center);
            }

            // The rows sit 15 units lower than in phone portrait: the Won swatch at 70 and the
            // Lost swatch at 95.
            _mainWinWonColText = w.GetFirstGroup().AddButton("WonCol", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "",
                209.67f, 70.0f, 27.33f, 23.0f);
            if (_mainWinWonColText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonColText.SetFont("Main");
                _mainWinWonColText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonColText.SetTextScale(0.9f, 0.9f);
                _mainWinWonColText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            _mainWinLostColText = w.GetFirstGroup().AddButton("LostCol", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "",
                209.67f, 95.0f, 27.33f, 23.0f);
            if (_mainWinLostColText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostColText.SetFont("Main");
                _mainWinLostColText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostColText.SetTextScale(0.9f, 0.9f);
                _mainWinLostColText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Right-aligned Won label ending at x 328; the Lost row is at y 100 and the Total row
            // at 130.
            _mainWinWonTextText = w.GetFirstGroup().AddButton("WonText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Won:",
                233.04f, 70.0f, 94.96f, 23.0f);
            if (_mainWinWonTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonTextText.SetFont("Main");
                _mainWinWonTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinWonTextText.SetTextLanguageToken("Stats_WonText");
            }

            // Count column from x 339 to 415.
            _mainWinWonNumText = w.GetFirstGroup().AddButton("WonNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "22",
                339.0f, 70.0f, 76.0f, 23.0f);
            if (_mainWinWonNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonNumText.SetFont("Main");
                _mainWinWonNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonNumText.SetTextScale(0.9f, 0.9f);
                _mainWinWonNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // Percentage column from x 425 to 519.
            _mainWinWonPercText = w.GetFirstGroup().AddButton("WonPerc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(67%)",
                425.0f, 70.0f, 94.0f, 23.0f);
            if (_mainWinWonPercText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonPercText.SetFont("Main");
                _mainWinWonPercText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonPercText.SetTextScale(0.9f, 0.9f);
                _mainWinWonPercText.SetTextAlign(Font.TextAlign.Center);
            }

            // The Lost label is at y 100, five units below its swatch at 95.
            _mainWinLostTextText = w.GetFirstGroup().AddButton("LostText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Lost:",
                233.04f, 100.0f, 94.96f, 23.0f);
            if (_mainWinLostTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostTextText.SetFont("Main");
                _mainWinLostTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostTextText.SetTextScale(0.9f, 0.9f);
                _mainWinLostTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinLostTextText.SetTextLanguageToken("Stats_LostText");
            }

            // LostNum, in the same column as WonNum.
            _mainWinLostNumText = w.GetFirstGroup().AddButton("LostNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "11",
                339.0f, 100.0f, 76.0f, 23.0f);
            if (_mainWinLostNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostNumText.SetFont("Main");
                _mainWinLostNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostNumText.SetTextScale(0.9f, 0.9f);
                _mainWinLostNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // LostPerc, in the same column as WonPerc.
            _mainWinLostPercText = w.GetFirstGroup().AddButton("LostPerc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(33%)",
                425.0f, 100.0f, 94.0f, 23.0f);
            if (_mainWinLostPercText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostPercText.SetFont("Main");
                _mainWinLostPercText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostPercText.SetTextScale(0.9f, 0.9f);
                _mainWinLostPercText.SetTextAlign(Font.TextAlign.Center);
            }

            // The divider spans y 125 to 130, ending where the Total row starts.
            _mainWinWinLostDivText = w.GetFirstGroup().AddButton("WinLostDiv", Button.ButtonType.Text, "Back2", "",
                241.0f, 125.0f, 296.0f, 5.0f);
            if (_mainWinWinLostDivText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWinLostDivText.SetFont("Main");
                _mainWinWinLostDivText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWinLostDivText.SetTextScale(0.9f, 0.9f);
                _mainWinWinLostDivText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Right-aligned total label at y 130.
            _mainWinTotalTextText = w.GetFirstGroup().AddButton("TotalText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Total:",
                233.04f, 130.0f, 94.96f, 23.0f);
            if (_mainWinTotalTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTotalTextText.SetFont("Main");
                _mainWinTotalTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTotalTextText.SetTextScale(0.9f, 0.9f);
                _mainWinTotalTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinTotalTextText.SetTextLanguageToken("Stats_TotalText");
            }

            // The Total count completes the column.
            _mainWinTotalNumText = w.GetFirstGroup().AddButton("TotalNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "33",
                339.0f, 130.0f, 76.0f, 23.0f);
            if (_mainWinTotalNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTotalNumText.SetFont("Main");
                _mainWinTotalNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTotalNumText.SetTextScale(0.9f, 0.9f);
                _mainWinTotalNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // Spans x 15 to 625 and y 165 to 195, with standard height.
            _mainWinPieSetChoice = w.GetFirstGroup().AddButton("PieSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                15.0f, 165.0f, 610.0f, 30.0f);
            if (_mainWinPieSetChoice == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieSetChoice.UseStandardHeight(true);
                _mainWinPieSetChoice.SetFont("Main");
                _mainWinPieSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinPieSetChoice.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            //4

            _mainWinWonLostHistoryTextText = w.GetFirstGroup().AddButton("WonLostHistoryText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Percentage Won History",
                67.14f, 233.0f, 505.71f, 15.0f);
            // The history heading placed just above, at y 233, is 15 high, matching the thin top
            // heading in this layout.
            if (_mainWinWonLostHistoryTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostHistoryTextText.SetFont("Main");
                _mainWinWonLostHistoryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostHistoryTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostHistoryTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinWonLostHistoryTextText.SetTextLanguageToken("Stats_WonLostHistoryText");
            }

            // The graph background spans x 20 to 523.34 and y 250 to 371.93, leaving room on the
            // right for the two graph buttons.
            _mainWinGraphBgText = w.GetFirstGroup().AddButton("GraphBg", Button.ButtonType.Text, "Black", "",
                20.0f, 250.0f, 503.34f, 121.93f);
            if (_mainWinGraphBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphBgText.SetFont("Main");
                _mainWinGraphBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphBgText.SetTextScale(0.9f, 0.9f);
                _mainWinGraphBgText.SetTextAlign(Font.TextAlign.Center);
            }

            // The graph spans x 103.76 to 464.42 and y 270 to 364.07.
            _mainWinGraphGraphButton = w.GetFirstGroup().AddGraph("Graph", "MWIN_TEXBUT_NONE",
                103.76f, 270.0f, 360.66f, 94.07f);
            if (_mainWinGraphGraphButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphGraphButton.SetFont("Main");
                _mainWinGraphGraphButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphGraphButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphGraphButton.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // GraphSet spans y 375 to 405, with standard height.
            _mainWinGraphSetChoice = w.GetFirstGroup().AddButton("GraphSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                15.0f, 375.0f, 610.0f, 30.0f);
            if (_mainWinGraphSetChoice == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphSetChoice.UseStandardHeight(true);
                _mainWinGraphSetChoice.SetFont("Main");
                _mainWinGraphSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinGraphSetChoice.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Centred on x ≈ 320, like the pie no-data label in the phone layouts, 15 units lower
            // at y 95.
            _mainWinPieNoDataTextText = w.GetFirstGroup().AddButton("PieNoDataText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "NOT ENOUGH DATA",
                180.08f, 95.0f, 279.85f, 28.0f);
            if (_mainWinPieNoDataTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieNoDataTextText.SetFont("Main");
                _mainWinPieNoDataTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieNoDataTextText.SetTextScale(0.9f, 0.9f);
                _mainWinPieNoDataTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinPieNoDataTextText.SetTextLanguageToken("Stats_PieNoDataText");
            }

            // Its centre is at about 275.5, close to the graph background's centre of 20 + 503.34
            // / 2 ≈ 271.7.
            _mainWinGraphNoDataTextText = w.GetFirstGroup().AddButton("GraphNoDataText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "NOT ENOUGH DATA",
                135.58f, 295.0f, 279.85f, 28.0f);
            if (_mainWinGraphNoDataTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphNoDataTextText.SetFont("Main");
                _mainWinGraphNoDataTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphNoDataTextText.SetTextScale(0.9f, 0.9f);
                _mainWinGraphNoDataTextText.SetTextAlign(Font.TextAlign.Center);

                // Uses the pie's token, as in both phone layouts.
                _mainWinGraphNoDataTextText.SetTextLanguageToken("Stats_PieNoDataText");
            }

            // % Won spans x 528.23 to 625 and Times spans x 527.23 to 625. They start one unit
            // apart but share the right edge at 625.
            _mainWinGraphPercsButton = w.GetFirstGroup().AddButton("GraphPercs", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "% Won",
                528.23f, 250.0f, 96.77f, 30.0f);
            if (_mainWinGraphPercsButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphPercsButton.UseStandardHeight(true);
                _mainWinGraphPercsButton.SetFont("Main");
                _mainWinGraphPercsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphPercsButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphPercsButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphPercsButton.SetTextLanguageToken("Stats_GraphPercs");
            }

            // Times sits at y 285, 35 units below % Won, with standard height.
            _mainWinGraphTimesButton = w.GetFirstGroup().AddButton("GraphTimes", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Times",
                527.23f, 285.0f, 97.77f, 30.0f);
            if (_mainWinGraphTimesButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphTimesButton.UseStandardHeight(true);
                _mainWinGraphTimesButton.SetFont("Main");
                _mainWinGraphTimesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphTimesButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphTimesButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphTimesButton.SetTextLanguageToken("Stats_GraphTimes");
            }

            // Spans x 550 to 630 at the top right and is hidden below.
            _mainWinResetButton = w.GetFirstGroup().AddButton("Reset", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Reset",
                550.0f, 5.0f, 80.0f, 30.3f);
            if (_mainWinResetButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinResetButton.SetFont("Main");
                _mainWinResetButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinResetButton.SetTextScale(0.9f, 0.9f);
                _mainWinResetButton.SetTextAlign(Font.TextAlign.Center);
                // The button colour's alpha is set slightly below 0.7, as in phone landscape.
                _mainWinResetButton.SetColour(1, 1, 1, 0.6911963f);

                _mainWinResetButton.Hide();
            }

            // Labelled Ok over the shared title rectangle, and hidden.
            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok",
                15.0f, 5.0f, 120.0f, 30.3f);
            if (_mainWinDoneButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinDoneButton.Hide();
            }

            // All failures are reported by one log call, and the method then returns false.
            if (ret == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return ret;
        }
        #endregion

        //iPad Landscape

        #region public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        ///<summary>
        ///Adds main win window to collection for iPadLandscape
        ///<para>
        /// </para>
        ///<para>c - collection</para>
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
        {
            // Cleared so a failed AddWindow leaves the field null.
            _mainWinWindow = null;

            // The window starts 40 units down and is 440 high, ending at 480 like the others.
            Window.CreateInfo info = new Window.CreateInfo
            {
                Type = Window.WindowType.Normal,

                X = 0.0f,
                Y = 40.0f,
                W = 640.0f,
                H = 440.0f,

                HasHideButton = true,
                HasExtraButton = true,
                HasTitleBar = true,

                TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
                HideTexbutId = "MWIN_TEXBUT_DEFAULT",
                ExtraTexbutId = "MWIN_TEXBUT_DEFAULT",
                BackTexbutId = "MWIN_TEXBUT_DEFAULT",

                TitleFontId = "Main",

                TitleStr = "%1 Statistics",
                HideButtonStr = "Back",
                ExtraButtonStr = "Reset",

                TitleLangToken = "Stats_GamesStatistics",
                HideButtonLangToken = "Common_ButtonGoBack",
                ExtraButtonLangToken = "Stats_Reset",

                Moveable = Window.MoveableType.NotMoveable
            };
            // Records TabletLandscape on the collection.
            c.SetScreenLayout(Program.Layout.TabletLandscape);
            _mainWinWindow = c.AddWindow("MainWin", info);
            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }
            _mainWinWindow.SetTitleTextColour(1.0f, 1.0f, 1.0f, 0.8f);
            _mainWinWindow.SetTitleTextScale(1.0f, 1.0f);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Center);
            _mainWinWindow.SetExtraSize(0, 0);

            // A failure is logged only; the window is still returned.
            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }

            // Registered after the buttons, as in every builder.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }
        #endregion
        #region public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        ///<summary>
        ///Adds main win buttons to window for iPadLandscape
        ///<para>
        /// </para>
        ///<para>w - window</para>
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)
        {
            // Resets the same field list as the other phone and tablet builders.
            _mainWinTitleTextButton = null;
            _mainWinBgButton = null;
            _mainWinWonLostTextText = null;
            _mainWinPieBgText = null;
            _mainWinWonLostPiePie = null;
            _mainWinWonColText = null;
            _mainWinLostColText = null;
            _mainWinWonTextText = null;
            _mainWinWonNumText = null;
            _mainWinWonPercText = null;
            _mainWinLostTextText = null;
            _mainWinLostNumText = null;
            _mainWinLostPercText = null;
            _mainWinWinLostDivText = null;
            _mainWinTotalTextText = null;
            _mainWinTotalNumText = null;
            _mainWinPieSetChoice = null;
            _mainWinWonLostHistoryTextText = null;
            _mainWinGraphBgText = null;
            _mainWinGraphGraphButton = null;
            _mainWinGraphSetChoice = null;
            _mainWinPieNoDataTextText = null;
            _mainWinGraphNoDataTextText = null;
            _mainWinGraphPercsButton = null;
            _mainWinGraphTimesButton = null;
            _mainWinResetButton = null;
            _mainWinDoneButton = null;

            // A null window gives false with the fields left null.
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            // Failures are accumulated so the remaining widgets are still built.
            bool ret = true;

            //1

            _mainWinTitleTextButton = w.GetFirstGroup().AddButton("TitleText", Button.ButtonType.PushButton, "Back1", "Statistics",
                10.0f, 5.0f, 80.0f, 35.0f);
            // The title rectangle runs from (10, 5) to (90, 40) and is shared with Bg and Done.
            if (_mainWinTitleTextButton == null)
            {
                ret = false;
            }
            else
            {
                // Only this layout turns on standard height for the title, background and Done
                // buttons.
                _mainWinTitleTextButton.UseStandardHeight(true);
                _mainWinTitleTextButton.SetFont("Main");
                _mainWinTitleTextButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinTitleTextButton.SetTextScale(1.3f, 1.3f);
                _mainWinTitleTextButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinTitleTextButton.Hide();
            }

            // An empty background button over the title rectangle, with standard height, hidden.
            _mainWinBgButton = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.PushButton, "Back1", "",
                10.0f, 5.0f, 80.0f, 35.0f);
            if (_mainWinBgButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinBgButton.UseStandardHeight(true);
                _mainWinBgButton.SetFont("Main");
                _mainWinBgButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinBgButton.SetTextScale(1.0f, 1.0f);
                _mainWinBgButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinBgButton.Hide();
            }

            //2

            _mainWinWonLostTextText = w.GetFirstGroup().AddButton("WonLostText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Games Won / Lost",
                67.14f, 26.0f, 505.71f, 23.0f);
            // The heading placed just above, at y 26, is 23 high and ends at 49, one unit above
            // the pie background.
            if (_mainWinWonLostTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostTextText.SetFont("Main");
                _mainWinWonLostTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinWonLostTextText.SetTextLanguageToken("Stats_WonLostText");
            }

            //3

            _mainWinPieBgText = w.GetFirstGroup().AddButton("PieBg", Button.ButtonType.Text, "Black", "",
                67.14f, 50.0f, 505.71f, 107.27f);
            // The pie background uses the 67.14 to 572.85 column and spans y 50 to 157.27.
            if (_mainWinPieBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieBgText.SetFont("Main");
                _mainWinPieBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieBgText.SetTextScale(0.9f, 0.9f);
                _mainWinPieBgText.SetTextAlign(Font.TextAlign.Center);
            }

            _mainWinWonLostPiePie = w.GetFirstGroup().AddButton("WonLostPie", Button.ButtonType.Pie, "MWIN_TEXBUT_NONE", "",
                128.0f, 60.0f, 75.0f, 89.0f);
            // The pie spans x 128 to 203, the same size as in phone landscape, 10 units lower.
            if (_mainWinWonLostPiePie == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostPiePie.SetFont("Main");
                _mainWinWonLostPiePie.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostPiePie.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostPiePie.SetTextAlign(Font.TextAlign.Center);
            }

            // The swatches are at y 65 and 90, five units above their labels.
            _mainWinWonColText = w.GetFirstGroup().AddButton("WonCol", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "",
                209.67f, 65.0f, 27.33f, 23.0f);
            if (_mainWinWonColText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonColText.SetFont("Main");
                _mainWinWonColText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonColText.SetTextScale(0.9f, 0.9f);
                _mainWinWonColText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            _mainWinLostColText = w.GetFirstGroup().AddButton("LostCol", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "",
                209.67f, 90.0f, 27.33f, 23.0f);
            if (_mainWinLostColText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostColText.SetFont("Main");
                _mainWinLostColText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostColText.SetTextScale(0.9f, 0.9f);
                _mainWinLostColText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Rows at y 65, 95 and 125, 10 units lower than phone landscape, with labels ending at
            // x 328.
            _mainWinWonTextText = w.GetFirstGroup().AddButton("WonText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Won:",
                233.04f, 65.0f, 94.96f, 23.0f);
            if (_mainWinWonTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonTextText.SetFont("Main");
                _mainWinWonTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinWonTextText.SetTextLanguageToken("Stats_WonText");
            }

            // Count column from x 339 to 415.
            _mainWinWonNumText = w.GetFirstGroup().AddButton("WonNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "22",
                339.0f, 65.0f, 76.0f, 23.0f);
            if (_mainWinWonNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonNumText.SetFont("Main");
                _mainWinWonNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonNumText.SetTextScale(0.9f, 0.9f);
                _mainWinWonNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // Percentage column from x 425 to 519.
            _mainWinWonPercText = w.GetFirstGroup().AddButton("WonPerc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(67%)",
                425.0f, 65.0f, 94.0f, 23.0f);
            if (_mainWinWonPercText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonPercText.SetFont("Main");
                _mainWinWonPercText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonPercText.SetTextScale(0.9f, 0.9f);
                _mainWinWonPercText.SetTextAlign(Font.TextAlign.Center);
            }

            // Right-aligned Lost label at y 95.
            _mainWinLostTextText = w.GetFirstGroup().AddButton("LostText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Lost:",
                233.04f, 95.0f, 94.96f, 23.0f);
            if (_mainWinLostTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostTextText.SetFont("Main");
                _mainWinLostTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostTextText.SetTextScale(0.9f, 0.9f);
                _mainWinLostTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinLostTextText.SetTextLanguageToken("Stats_LostText");
            }

            // LostNum, in the count column.
            _mainWinLostNumText = w.GetFirstGroup().AddButton("LostNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "11",
                339.0f, 95.0f, 76.0f, 23.0f);
            if (_mainWinLostNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostNumText.SetFont("Main");
                _mainWinLostNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostNumText.SetTextScale(0.9f, 0.9f);
                _mainWinLostNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // LostPerc, in the percentage column.
            _mainWinLostPercText = w.GetFirstGroup().AddButton("LostPerc", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(33%)",
                425.0f, 95.0f, 94.0f, 23.0f);
            if (_mainWinLostPercText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinLostPercText.SetFont("Main");
                _mainWinLostPercText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinLostPercText.SetTextScale(0.9f, 0.9f);
                _mainWinLostPercText.SetTextAlign(Font.TextAlign.Center);
            }

            // The divider spans y 120 to 125, ending where the Total row starts.
            _mainWinWinLostDivText = w.GetFirstGroup().AddButton("WinLostDiv", Button.ButtonType.Text, "Back2", "",
                241.0f, 120.0f, 296.0f, 5.0f);
            if (_mainWinWinLostDivText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWinLostDivText.SetFont("Main");
                _mainWinWinLostDivText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWinLostDivText.SetTextScale(0.9f, 0.9f);
                _mainWinWinLostDivText.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Right-aligned total label at y 125.
            _mainWinTotalTextText = w.GetFirstGroup().AddButton("TotalText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Total:",
                233.04f, 125.0f, 94.96f, 23.0f);
            if (_mainWinTotalTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTotalTextText.SetFont("Main");
                _mainWinTotalTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTotalTextText.SetTextScale(0.9f, 0.9f);
                _mainWinTotalTextText.SetTextAlign(Font.TextAlign.Right);

                _mainWinTotalTextText.SetTextLanguageToken("Stats_TotalText");
            }

            // The Total count completes the column.
            _mainWinTotalNumText = w.GetFirstGroup().AddButton("TotalNum", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "33",
                339.0f, 125.0f, 76.0f, 23.0f);
            if (_mainWinTotalNumText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinTotalNumText.SetFont("Main");
                _mainWinTotalNumText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTotalNumText.SetTextScale(0.9f, 0.9f);
                _mainWinTotalNumText.SetTextAlign(Font.TextAlign.Center);
            }

            // Spans y 160 to 195 in the 67.14 column, with standard height.
            _mainWinPieSetChoice = w.GetFirstGroup().AddButton("PieSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                67.14f, 160.0f, 505.71f, 35.0f);
            if (_mainWinPieSetChoice == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieSetChoice.UseStandardHeight(true);
                _mainWinPieSetChoice.SetFont("Main");
                _mainWinPieSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinPieSetChoice.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            //4

            _mainWinWonLostHistoryTextText = w.GetFirstGroup().AddButton("WonLostHistoryText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Percentage Won History",
                67.14f, 225.0f, 505.71f, 23.0f);
            // The history heading spans y 225 to 248, just above the graph background at 250.
            if (_mainWinWonLostHistoryTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinWonLostHistoryTextText.SetFont("Main");
                _mainWinWonLostHistoryTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinWonLostHistoryTextText.SetTextScale(0.9f, 0.9f);
                _mainWinWonLostHistoryTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinWonLostHistoryTextText.SetTextLanguageToken("Stats_WonLostHistoryText");
            }

            // The graph background spans y 250 to 365 (250 + 115), where GraphSet begins.
            _mainWinGraphBgText = w.GetFirstGroup().AddButton("GraphBg", Button.ButtonType.Text, "Black", "",
                67.14f, 250.0f, 505.71f, 115.0f);
            if (_mainWinGraphBgText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphBgText.SetFont("Main");
                _mainWinGraphBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphBgText.SetTextScale(0.9f, 0.9f);
                _mainWinGraphBgText.SetTextAlign(Font.TextAlign.Center);
            }

            // The graph spans x 148.38 to 519 and y 270 to 349.
            _mainWinGraphGraphButton = w.GetFirstGroup().AddGraph("Graph", "MWIN_TEXBUT_NONE",
                148.38f, 270.0f, 370.62f, 79.0f);
            if (_mainWinGraphGraphButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphGraphButton.SetFont("Main");
                _mainWinGraphGraphButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphGraphButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphGraphButton.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // GraphSet spans y 365 to 400, flush under the graph background.
            _mainWinGraphSetChoice = w.GetFirstGroup().AddButton("GraphSet", Button.ButtonType.Choice, "MWIN_TEXBUT_DEFAULT", "",
                67.14f, 365.0f, 505.71f, 35.0f);
            if (_mainWinGraphSetChoice == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphSetChoice.UseStandardHeight(true);
                _mainWinGraphSetChoice.SetFont("Main");
                _mainWinGraphSetChoice.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphSetChoice.SetTextScale(0.9f, 0.9f);
                _mainWinGraphSetChoice.SetTextAlign(Font.TextAlign.Center);

                //No language for this one
            }

            // Centred on x ≈ 320 at y 90.
            _mainWinPieNoDataTextText = w.GetFirstGroup().AddButton("PieNoDataText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "NOT ENOUGH DATA",
                180.08f, 90.0f, 279.85f, 28.0f);
            if (_mainWinPieNoDataTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinPieNoDataTextText.SetFont("Main");
                _mainWinPieNoDataTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinPieNoDataTextText.SetTextScale(0.9f, 0.9f);
                _mainWinPieNoDataTextText.SetTextAlign(Font.TextAlign.Center);

                _mainWinPieNoDataTextText.SetTextLanguageToken("Stats_PieNoDataText");
            }

            // Same x and width as the pie label, at y 295, over the graph.
            _mainWinGraphNoDataTextText = w.GetFirstGroup().AddButton("GraphNoDataText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "NOT ENOUGH DATA",
                180.08f, 295.0f, 279.85f, 28.0f);
            if (_mainWinGraphNoDataTextText == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphNoDataTextText.SetFont("Main");
                _mainWinGraphNoDataTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphNoDataTextText.SetTextScale(0.9f, 0.9f);
                _mainWinGraphNoDataTextText.SetTextAlign(Font.TextAlign.Center);

                // Uses the pie's token, as in the other phone and tablet layouts.
                _mainWinGraphNoDataTextText.SetTextLanguageToken("Stats_PieNoDataText");
            }

            // % Won spans x 575 to 633 and y 250 to 285.55. Times sits 40 units lower, at y 290.
            _mainWinGraphPercsButton = w.GetFirstGroup().AddButton("GraphPercs", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "% Won",
                575.0f, 250.0f, 58.0f, 35.55f);
            if (_mainWinGraphPercsButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphPercsButton.SetFont("Main");
                _mainWinGraphPercsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphPercsButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphPercsButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphPercsButton.SetTextLanguageToken("Stats_GraphPercs");
            }

            _mainWinGraphTimesButton = w.GetFirstGroup().AddButton("GraphTimes", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Times",
                575.0f, 290.0f, 58.0f, 35.55f);
            if (_mainWinGraphTimesButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinGraphTimesButton.SetFont("Main");
                _mainWinGraphTimesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGraphTimesButton.SetTextScale(0.9f, 0.9f);
                _mainWinGraphTimesButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinGraphTimesButton.SetTextLanguageToken("Stats_GraphTimes");
            }

            // Spans x 570 to 630 at the top right and is hidden below.
            _mainWinResetButton = w.GetFirstGroup().AddButton("Reset", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Reset",
                570.0f, 5.0f, 60.0f, 35.0f);
            if (_mainWinResetButton == null)
            {
                ret = false;
            }
            else
            {
                // Only this layout turns on both standard width and standard height for Reset.
                _mainWinResetButton.UseStandardWidth(true);
                _mainWinResetButton.UseStandardHeight(true);
                _mainWinResetButton.SetFont("Main");
                _mainWinResetButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinResetButton.SetTextScale(0.9f, 0.9f);
                _mainWinResetButton.SetTextAlign(Font.TextAlign.Center);
                // The button colour's alpha is set slightly below 0.7, as in the other two layouts
                // that call SetColour.
                _mainWinResetButton.SetColour(1, 1, 1, 0.6969263f);

                _mainWinResetButton.Hide();
            }

            // Labelled Ok over the shared title rectangle, with standard height; it is hidden
            // below.
            _mainWinDoneButton = w.GetFirstGroup().AddButton("Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok",
                10.0f, 5.0f, 80.0f, 35.0f);
            if (_mainWinDoneButton == null)
            {
                ret = false;
            }
            else
            {
                _mainWinDoneButton.UseStandardHeight(true);
                _mainWinDoneButton.SetFont("Main");
                _mainWinDoneButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.8f);
                _mainWinDoneButton.SetTextScale(1.0f, 1.0f);
                _mainWinDoneButton.SetTextAlign(Font.TextAlign.Center);

                _mainWinDoneButton.Hide();
            }

            // One log call for all failures, then a false return.
            if (ret == false)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Clears the widget fields of every layout, plus the collection and window references.
        /// _program and the inherited _mwin are left unchanged. Both constructors call it, and
        /// since it only assigns null, repeated calls give the same result.
        /// </summary>
        public override void RemoveVars()
        {
            //Main window
            _collection = null;

            //Normal

            _mainWinWindow = null;

            // These are the fields the Normal builder assigns, including TempBg, which no other
            // layout creates.
            _mainWinTempBgText = null;
            _mainWinWonLostTextText = null;
            _mainWinPieBgText = null;
            _mainWinWonLostPiePie = null;
            _mainWinWonColText = null;
            _mainWinLostColText = null;
            _mainWinWonTextText = null;
            _mainWinWonNumText = null;
            _mainWinWonPercText = null;
            _mainWinLostTextText = null;
            _mainWinLostNumText = null;
            _mainWinLostPercText = null;
            _mainWinWinLostDivText = null;
            _mainWinTotalTextText = null;
            _mainWinTotalNumText = null;
            _mainWinPieSetChoice = null;
            _mainWinWonLostHistoryTextText = null;
            _mainWinGraphBgText = null;
            _mainWinGraphGraphButton = null;
            _mainWinGraphSetChoice = null;
            _mainWinResetButton = null;
            _mainWinPieNoDataTextText = null;
            _mainWinGraphNoDataTextText = null;
            _mainWinGraphPercsButton = null;
            _mainWinGraphTimesButton = null;

            // These are the fields only the phone and tablet builders create.
            _mainWinTitleTextButton = null;
            _mainWinBgButton = null;
            _mainWinDoneButton = null;
        }
    }
}
