/*
 * Builds the game's main menu screen. The controller adds a collection named "Game" to a desktop,
 * creates one unmovable 640 by 480 window called "MainWin" in it, and fills that window with
 * labels, boxes and buttons for one of five screen layouts. CreateCollection hands off to
 * AddCollectionToDesktop, which reads the layout from the MWin and calls one
 * AddMainWinWindowToCollection method, which then calls the matching
 * AddMainWinWindowButtonsToWindow method. Every created object is kept in a public field, so the
 * fields reflect the most recent build, and RemoveVars clears all of them. The starting, tick,
 * render and button callbacks are empty; the controller only builds the screen and can register
 * itself with a Screens object through AddToScreens.
 */
using Engine.GUI;
using Engine;

namespace Solitaire.GUI
{
    /// <summary>
    /// Derives from CollectionController and uses the inherited _mwin, SetScreens and the callback
    /// hooks it overrides. Each instance holds references to at most one collection and one window
    /// at a time: a new build replaces what _collection, _mainWinWindow and the control fields
    /// point at rather than adding to them.
    /// </summary>
    public class GameCollectionController : CollectionController
    {
        // Basic vars.
        public Program				_program;

        // Colletion and window
        public Collection			_collection;      // The Collection
        /// <summary>
        /// Holds the window made by the most recent AddMainWinWindowToCollection call of any
        /// layout. Each of those methods nulls it before calling AddWindow, so a failed AddWindow
        /// leaves it null. All five layouts give the window the same name, "MainWin".
        /// </summary>
        public Window				_mainWinWindow;   // Main menu window

        // Buttons
        public Button				_mainWinTempBgText;
        /// <summary>
        /// These fields, together with _mainWinTempBgText above and running through
        /// _mainWinAutoplayInfoButton, are the handles for controls. Seven of them (TempBg, Bg,
        /// RenderBg, BotBg, AutoplayText, Autoplay and AutoplayInfo) are created only by the
        /// Desktop builder, AddMainWinWindowButtonsToWindowNormal. The deck, difficulty, skill and
        /// game number fields are filled by every layout, each with its own position and size.
        /// </summary>
        public Button				_mainWinBgText;
        public Button				_mainWinRenderBgText;
        public Button				_mainWinDecksBackText;
        public Button				_mainWinDeck1Text;
        public Button				_mainWinDeck2Text;
        public Button				_mainWinDeck3Text;
        public Button				_mainWinDecksTextText;
        public Button				_mainWinDifficultyBackText;
        public Button				_mainWinDifficultyText;
        public Button				_mainWinDifficultyTextText;
        public Button				_mainWinSkillBackText;
        public Button				_mainWinSkillText;
        public Button				_mainWinSkillTextText;
        public Button				_mainWinBotBgText;
        public Button				_mainWinGameNumTextText;
        public Button				_mainWinGameNumButton;
        public Button				_mainWinAutoplayTextText;
        public Button				_mainWinAutoplayList;
        public Button				_mainWinAutoplayInfoButton;

        // iPhone buttons
        public Button				_mainWinMainBgText;
        /// <summary>
        /// These four fields, plus _mainWinMainBgText above, are never set by the Desktop builder.
        /// MainBg, Scores, Stats and Rules are created by all four phone and tablet builders;
        /// GameNumBack is created only by the PhonePortrait builder,
        /// AddMainWinWindowButtonsToWindowIPhonePortrait.
        /// </summary>
        public Button				_mainWinScoresButton;
        public Button				_mainWinStatsButton;
        public Button				_mainWinRulesButton;
        public Button				_mainWinGameNumBackText;

        /// <summary>
        /// Builds the controller from an MWin and a Screens object. After the base constructor
        /// runs, every handle is cleared, the screens link is made when one is given, and _program
        /// is taken from whatever MWin ends up in the inherited _mwin. No collection or window is
        /// created here; CreateCollection or AddCollectionToDesktop must be called for that.
        /// </summary>
        public GameCollectionController(MWin mwin, Screens screens) : base(mwin, screens)/*GEN-HEAD*/
        {
            // Reset before anything else, so _program is null unless one of the two steps below
            // finds an MWin.
            this._program = null;

            // RemoveVars nulls _collection, _mainWinWindow and all control handles. It does not
            // touch _program or _mwin, so it can run before they are set.
            RemoveVars();
            // With a Screens object, SetScreensVar asserts that it carries an MWin and replaces
            // _mwin with that one. After this constructor, _mwin and _program therefore come from
            // the Screens argument rather than from the mwin argument whenever both are given.
            if (screens != null)
            {
                SetScreensVar(screens);
            }
            // Covers a null screens argument: if the base constructor left an MWin in _mwin, its
            // _program is still picked up. When both arguments give nothing, _program remains
            // null.
            if (this._mwin != null)
            {
                this._program = _mwin._program;
            }
        }/*GEN-TAIL*/

        /// <summary>
        /// Same sequence as the MWin overload, for callers that only have a Screens object. Here
        /// _mwin can only come from the base constructor or from SetScreensVar, so with a null
        /// screens argument _program is set only if the base constructor provided an MWin.
        /// </summary>
        public GameCollectionController(Screens screens) : base(screens)/*GEN-HEAD*/
        {
            this._program = null;

            RemoveVars();
            if (screens != null)
            {
                SetScreensVar(screens);
            }
            if (this._mwin != null)
            {
                this._program = _mwin._program;
            }
        }/*GEN-TAIL*/

        /// <summary>
        /// Binds the controller to a Screens object and the MWin it reports. _mwin is read from
        /// screens.GetMWin() and then dereferenced for _program, so the assertion states the
        /// precondition the next two steps depend on: both screens and its MWin must be non-null.
        /// Called by both constructors and by AddToScreens.
        /// </summary>
        public void SetScreensVar(Screens screens)
        {
            Log.Assert(screens != null && screens.GetMWin() != null, "");
            SetScreens(screens);
            // _mwin and _program are overwritten even if they already held values from a different
            // MWin.
            this._mwin	 = screens.GetMWin();
            this._program  = this._mwin._program;
        }

        /// <summary>
        /// Registers this controller in the given Screens under screenId and returns AddScreen's
        /// result. SetScreensVar runs first, so _mwin and _program already point at that Screens'
        /// MWin before the screen list holds the controller. The controller's own collection and
        /// window are not built here.
        /// </summary>
        public bool AddToScreens(Screens screens, FourCharId screenId)
        {
            Log.Assert(screens != null, "");

            SetScreensVar(screens);

            // A false result from AddScreen is passed to the caller unchanged, but by then
            // SetScreensVar has already changed _mwin and _program.
            return screens.AddScreen(screenId, this);
        }

        // Overridden methods.
        public override void StartingCB(object extraData)/*GEN-HEAD*/
        {
        }/*GEN-TAIL*/

        /// <summary>
        /// StartingCB above, this TickCB and RenderCB below all have empty bodies, so the
        /// controller does nothing when started, on a tick or at any render stage; extraData and
        /// renderStage are ignored.
        /// </summary>
        public override void TickCB()/*GEN-HEAD*/
        {
        }/*GEN-TAIL*/

        // Overridden methods.
        public override void RenderCB(RenderStage renderStage)/*GEN-HEAD*/
        {
        }/*GEN-TAIL*/

        /// <summary>
        /// Returns false for every button and every callback info, because rv is never changed
        /// after it is initialised. No control in the window, including GameNum, the Autoplay list,
        /// AutoplayInfo, Scores, Stats and Rules, gets any other result from this controller.
        /// </summary>
        public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)/*GEN-HEAD*/
        {
            bool		rv = false;

            return rv;
        }/*GEN-TAIL*/

        /// <summary>
        /// Entry point for building the screen on a given MWin. It passes the MWin's own desktop to
        /// AddCollectionToDesktop and turns that method's Collection result into a bool: null
        /// becomes false, anything else true. A window or button failure inside the build does not
        /// reach this result, because AddCollectionToDesktop returns the collection even when the
        /// window step fails.
        /// </summary>
        public override bool CreateCollection(MWin mwinp)/*GEN-HEAD*/
        {
            // A null MWin is logged and rejected before any field is touched, so in this case
            // alone _collection keeps its previous value. Every later path goes through
            // AddCollectionToDesktop, which nulls it first.
            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return false;
            }

            // mwinp.GetDesktop() may itself be null. AddCollectionToDesktop then falls back to
            // calling GetDesktop() again, gets null again and logs "Could not get default
            // desktop", so that case also ends as false here.
            if (
			    AddCollectionToDesktop(mwinp, mwinp.GetDesktop()) == null
			) {
                return false;
            }

            return true;
        }/*GEN-TAIL*/

        /// <summary>
        /// Creates the "Game" collection on a desktop and fills it with the window for the MWin's
        /// current screen layout. Returns the collection, also stored in _collection, or null when
        /// mwinp is null, no desktop can be found or AddCollection returns null. The window
        /// builder's result is not checked, so a non-null return only means the collection exists.
        /// </summary>
        public Collection AddCollectionToDesktop(MWin mwinp, Desktop desktop)/*GEN-HEAD*/
        {
            // Cleared first so that every early return below leaves _collection null. It is
            // assigned only after the collection exists and its window step has run.
            _collection = null;

            if (mwinp == null)
            {
                Log.Error("No mwinp");
                return null;
            }

            // An explicit desktop argument wins; otherwise the MWin's default desktop is used.
            // Example: CreateCollection passes mwinp.GetDesktop(), so whichever branch runs, the
            // desktop comes from the same MWin.
            Desktop		deskp;

            if (desktop != null)
            {
                deskp = desktop;
            }
            else
            {
                deskp = mwinp.GetDesktop();
                if (deskp == null)
                {
                    Log.Error("Could not get default desktop");
                    return null;
                }
            }

            // The collection name "Game" is fixed, so calling this twice on the same desktop asks
            // for a second collection with the same name. How the desktop treats that is decided
            // inside AddCollection; this method only checks the result for null.
            Collection		cp = deskp.AddCollection("Game");

            if (cp != null)
            {
                bool added = false;
                // The collection is first given the MWin's layout. Each
                // AddMainWinWindowToCollection method then sets the collection's layout again to
                // the one it builds for, so the final value is that of the builder chosen below.
                // Example: a layout value outside the five tested ones ends in the Desktop
                // builder, which sets Program.Layout.Desktop on the collection.
                cp.SetScreenLayout(mwinp.GetScreenLayout());
                // Layout dispatch: each of the five known layouts selects its own window builder
                // and sets added. Desktop uses the Normal builder; PhonePortrait and
                // PhoneLandscape use the IPhone builders; TabletPortrait and TabletLandscape use
                // the IPad builders. GetScreenLayout is read again for every test rather than kept
                // in a local.
                if (mwinp.GetScreenLayout() == Program.Layout.Desktop)
                {
                    AddMainWinWindowToCollectionNormal(cp);
                    added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhonePortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(cp);
                    added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(cp);
                    added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPadPortrait(cp);
                    added = true;
                }
                if (mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPadLandscape(cp);
                    added = true;
                }
                if (!added && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait)
                {
                    AddMainWinWindowToCollectionIPhonePortrait(cp);
                    added = true;
                }
                if (!added && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape)
                {
                    AddMainWinWindowToCollectionIPhoneLandscape(cp);
                    added = true;
                }
                // Any layout not matched above gets the Desktop window, so a non-null collection
                // always has one window builder run on it.
                if (!added)
                {
                    AddMainWinWindowToCollectionNormal(cp);
                    added = true;
                }
            }
            else
            {
                Log.Error("Could not create collection 'Game'");
                return null;
            }

            // Reached only when AddCollection succeeded. _collection holds the collection whether
            // or not the window builder above returned a window.
            _collection = cp;

            return cp;
        }/*GEN-TAIL*/

        /// <summary>
        /// Adds the controls of one layout to an existing window, without creating the window,
        /// setting a collection layout or attaching the controller. It uses the same
        /// layout-to-builder mapping as AddCollectionToDesktop, with unknown layouts going to the
        /// Desktop builder. The return value only reports that a builder was chosen: the builders'
        /// own results, which say whether every control was created, are discarded, so this returns
        /// true for any non-null window.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowForLayout(Program.Layout layout, Window w)
        {
            // A null window is rejected here with false before any handle is cleared. The builders
            // would otherwise clear their own fields and then stop on the same null check.
            if (w == null)
            {
                Log.ErrorDoesNotExist(null);
                return false;
            }

            bool	added = false;
            // Each layout test sets added, so the fallback at the end runs only for a layout that
            // none of the tests matched.
            if (layout == Program.Layout.Desktop)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                added = true;
            }
            if (layout == Program.Layout.PhonePortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                added = true;
            }
            if (layout == Program.Layout.PhoneLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                added = true;
            }
            if (layout == Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPadPortrait(w);
                added = true;
            }
            if (layout == Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPadLandscape(w);
                added = true;
            }
            if (!added && layout == Program.Layout.TabletPortrait)
            {
                AddMainWinWindowButtonsToWindowIPhonePortrait(w);
                added = true;
            }
            if (!added && layout == Program.Layout.TabletLandscape)
            {
                AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
                added = true;
            }
            // Example: for a layout value other than the five named ones, no test above matches,
            // added is still false, and the window receives the 20 Desktop controls.
            if (!added)
            {
                AddMainWinWindowButtonsToWindowNormal(w);
                added = true;
            }

            // Always true here, because the final block sets added whenever nothing earlier did.
            return added;
        }

        /// <summary>
        /// Creates the Desktop layout window in collection c and fills it with the 20 Desktop
        /// controls. It returns the window, also stored in _mainWinWindow, or null if AddWindow
        /// fails. When some controls cannot be created, the error is logged but the window is still
        /// returned and still gets this controller attached. c is dereferenced without a null
        /// check, so the caller must pass a real collection, as AddCollectionToDesktop does.
        /// </summary>
        public Window AddMainWinWindowToCollectionNormal(Collection c)/*GEN-HEAD*/
        {
            // Cleared before AddWindow so that a failure leaves no handle to a window from an
            // earlier build.
            _mainWinWindow = null;

            // The create info is identical in all five window builders: a 640 by 480 window at 0,
            // 0 that cannot be moved and has no title bar, hide button or extra button. The title
            // and back texbut ids are "MWIN_TEXBUT_NONE", and the string and language token
            // entries are null. The builders differ only in the collection layout set below, the
            // title colour in TabletLandscape, and the button builder they call.
            Window.CreateInfo		wci = new Window.CreateInfo();
            wci.Type = Window.WindowType.Normal;
            wci.X = 0;
            wci.Y = 0;
            // W and H fix the window at 640 by 480 in every layout. Taking the last four AddButton
            // numbers as x, y, width and height, as in this create info, every control in the
            // builders falls inside that area. For example, the Desktop TempBg at x 215 with width
            // 410 ends at 625.
            wci.W = 640;
            wci.H = 480;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;

            // The layout is set on the collection before the window is added, and it replaces the
            // value AddCollectionToDesktop set just before. For an unmatched layout, this is what
            // makes the collection's layout Desktop.
            c.SetScreenLayout(Program.Layout.Desktop);

            // "MainWin" is the only window name this controller uses. A second build on the same
            // collection asks AddWindow for another window with that name, and only the newest one
            // is kept in _mainWinWindow.
            _mainWinWindow = c.AddWindow("MainWin", wci);

            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            // The title text colour components (1, 1, 1, 1), 1 by 1 scale, left alignment and an
            // extra size of 0 by 0 are the same in four of the five layouts; only the
            // TabletLandscape builder passes 0, 0, 0, 1 as the title colour.
            _mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            // The button builder's false result is logged but not returned. The window is still
            // kept, gets the controller and is returned, possibly with only some of its controls,
            // so callers that need every control must check the button fields themselves.
            if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            // Runs only when AddWindow succeeded and after the controls exist; it hands this
            // controller, with the ButtonsCallback above, to the window.
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }/*GEN-TAIL*/

        /// <summary>
        /// Fills window w with the 20 Desktop controls: TempBg, Bg and RenderBg; labelled
        /// DecksBack, Deck1, Deck2 and Deck3; labelled difficulty and skill boxes; and, in the
        /// BotBg strip, the game number push button, the Autoplay list and a "?" push button. Every
        /// control goes into w.GetFirstGroup(). A control that cannot be created leaves its field
        /// null and clears retAllButtons, but the remaining controls are still attempted. The
        /// result is true only if all 20 were created.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowNormal(Window w)/*GEN-HEAD*/
        {
            // All 20 handles are cleared before the null-window check, so even a call with a null
            // window removes the Desktop handles from an earlier build. The phone and tablet
            // handles (MainBg, Scores, Stats, Rules, GameNumBack) are not cleared here and keep
            // whatever an earlier build stored.
            _mainWinTempBgText = null;
            _mainWinBgText = null;
            _mainWinRenderBgText = null;
            _mainWinDecksBackText = null;
            _mainWinDeck1Text = null;
            _mainWinDeck2Text = null;
            _mainWinDeck3Text = null;
            _mainWinDecksTextText = null;
            _mainWinDifficultyBackText = null;
            _mainWinDifficultyText = null;
            _mainWinDifficultyTextText = null;
            _mainWinSkillBackText = null;
            _mainWinSkillText = null;
            _mainWinSkillTextText = null;
            _mainWinBotBgText = null;
            _mainWinGameNumTextText = null;
            _mainWinGameNumButton = null;
            _mainWinAutoplayTextText = null;
            _mainWinAutoplayList = null;
            _mainWinAutoplayInfoButton = null;

            // Returning here leaves all 20 Desktop fields null, since they were just cleared.
            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            // Stays true only while every AddButton call returns non-null. A single failure turns
            // it false for the rest of the method, and nothing sets it back to true.
            bool		retAllButtons = true;

            /************/
            /* TempBg */
            /************/
            _mainWinTempBgText = w.GetFirstGroup().AddButton("TempBg", Button.ButtonType.Text, "Back2", "", 215, 105, 410, 320);
            // TempBg, textured "Back2" with empty text, spans 215 to 625 across and 105 to 425
            // down. It is added first, and every later Desktop control lies inside it.
            if (_mainWinTempBgText != null)
            {
                // Every control in this builder gets the font "Main", text colour components 1.0,
                // 1.0, 1.0, 0.7 and an explicit text scale and alignment. Between controls, only
                // the scale, the alignment, a language token or an extra call such as SetColour or
                // UseStandardHeight differs.
                _mainWinTempBgText.SetFont("Main");
                _mainWinTempBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinTempBgText.SetTextScale(1.0f, 1.0f);
                _mainWinTempBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Bg */
            /************/
            _mainWinBgText = w.GetFirstGroup().AddButton("Bg", Button.ButtonType.Text, "Back3", "", 225, 114.67f, 390, 35);
            // Bg, textured "Back3", is the strip across the top of TempBg: 225 to 615 across and
            // 114.67 to 149.67 down. The Decks, Difficulty and Skill group sits inside it, between
            // y 120.67 and 142.67.
            if (_mainWinBgText != null)
            {
                _mainWinBgText.SetFont("Main");
                _mainWinBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* RenderBg */
            /************/
            _mainWinRenderBgText = w.GetFirstGroup().AddButton("RenderBg", Button.ButtonType.Text, "Black", "", 250, 155, 340, 220);
            // RenderBg, textured "Black", is a 340 by 220 area at 250, 155, reaching 590 across
            // and 375 down. No other control of this window overlaps it: the rows above end by
            // 149.67, and BotBg starts at 379.87.
            if (_mainWinRenderBgText != null)
            {
                _mainWinRenderBgText.SetFont("Main");
                _mainWinRenderBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinRenderBgText.SetTextScale(1.0f, 1.0f);
                _mainWinRenderBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*****************/
            /* DecksBack */
            /*****************/
            _mainWinDecksBackText = w.GetFirstGroup().AddButton("DecksBack", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 275, 120.67f, 42, 22);
            // DecksBack is a 42 by 22 box at 275, 120.67 with texture "MWIN_TEXBUT_NONE". Deck1 to
            // Deck3 below are each 11 wide at x 278, 290.5 and 303, a step of 12.5; they end at
            // 314, inside DecksBack's 275 to 317 span, and sit 3 below its top.
            if (_mainWinDecksBackText != null)
            {
                _mainWinDecksBackText.SetFont("Main");
                _mainWinDecksBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDecksBackText.SetTextScale(1.0f, 1.0f);
                _mainWinDecksBackText.SetTextAlign(Font.TextAlign.Center);
                // Only in the Desktop layout are the three Back boxes given a colour with
                // SetColour, using the components 0.2697, 0.2828815, 0.29, 0.6. The other layouts
                // give their back boxes a texture ("Box", "Back2" or "Black") instead.
                _mainWinDecksBackText.SetColour(0.2697f,0.2828815f,0.29f,0.6f);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck1 */
            /************/
            _mainWinDeck1Text = w.GetFirstGroup().AddButton("Deck1", Button.ButtonType.Text, "Start", "", 278.0f, 123.67f, 11, 16);
            // Deck1 to Deck3 use texture "Start" and empty text and are 11 by 16 each; only their
            // x differs.
            if (_mainWinDeck1Text != null)
            {
                _mainWinDeck1Text.SetFont("Main");
                _mainWinDeck1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck1Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck1Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck2 */
            /************/
            _mainWinDeck2Text = w.GetFirstGroup().AddButton("Deck2", Button.ButtonType.Text, "Start", "", 290.5f, 123.67f, 11, 16);
            if (_mainWinDeck2Text != null)
            {
                _mainWinDeck2Text.SetFont("Main");
                _mainWinDeck2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck2Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck3 */
            /************/
            _mainWinDeck3Text = w.GetFirstGroup().AddButton("Deck3", Button.ButtonType.Text, "Start", "", 303.0f, 123.67f, 11, 16);
            if (_mainWinDeck3Text != null)
            {
                _mainWinDeck3Text.SetFont("Main");
                _mainWinDeck3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck3Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck3Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* DecksText */
            /*******************/
            _mainWinDecksTextText = w.GetFirstGroup().AddButton("DecksText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Decks", 227, 122.67f, 47, 19);
            // DecksText is the label left of DecksBack: 227 plus width 47 ends at 274, one unit
            // before DecksBack starts at 275, and right alignment places the text at that end of
            // its box. The literal "Decks" is given at creation, and the language token
            // "Game_DecksText" is attached afterwards.
            if (_mainWinDecksTextText != null)
            {
                _mainWinDecksTextText.SetFont("Main");
                _mainWinDecksTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDecksTextText.SetTextScale(1.0f, 1.0f);
                _mainWinDecksTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinDecksTextText.SetTextLanguageToken("Game_DecksText");
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* DifficultyBack */
            /**********************/
            _mainWinDifficultyBackText = w.GetFirstGroup().AddButton("DifficultyBack", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 395, 120.67f, 70, 22);
            // Same pattern as the deck group: DifficultyBack spans 395 to 465, and the Difficulty
            // item added next spans 397 to 462, 2 in from the left and 3 down. Its label,
            // DifficultyText, is added after the item and runs from 328 to 393.
            if (_mainWinDifficultyBackText != null)
            {
                _mainWinDifficultyBackText.SetFont("Main");
                _mainWinDifficultyBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyBackText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyBackText.SetTextAlign(Font.TextAlign.Center);
                _mainWinDifficultyBackText.SetColour(0.2697f,0.2828815f,0.29f,0.6f);
            }
            else
            {
                retAllButtons = false;
            }
            /*****************/
            /* Difficulty */
            /*****************/
            _mainWinDifficultyText = w.GetFirstGroup().AddButton("Difficulty", Button.ButtonType.Text, "Start", "", 397, 123.67f, 65, 16);
            if (_mainWinDifficultyText != null)
            {
                _mainWinDifficultyText.SetFont("Main");
                _mainWinDifficultyText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* DifficultyText */
            /**********************/
            _mainWinDifficultyTextText = w.GetFirstGroup().AddButton("DifficultyText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Difficulty", 328, 122.67f, 65, 19);
            // Right-aligned like DecksText, ending 2 units before DifficultyBack, with token
            // "Game_DifficultyText".
            if (_mainWinDifficultyTextText != null)
            {
                _mainWinDifficultyTextText.SetFont("Main");
                _mainWinDifficultyTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyTextText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinDifficultyTextText.SetTextLanguageToken("Game_DifficultyText");
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* SkillBack */
            /*******************/
            _mainWinSkillBackText = w.GetFirstGroup().AddButton("SkillBack", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "", 532, 120.67f, 71, 22);
            // The skill group repeats the pattern one slot to the right: SkillBack spans 532 to
            // 603, Skill spans 535 to 601, and the label SkillText runs from 468 to 533 with token
            // "Game_SkillText".
            if (_mainWinSkillBackText != null)
            {
                _mainWinSkillBackText.SetFont("Main");
                _mainWinSkillBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillBackText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillBackText.SetTextAlign(Font.TextAlign.Center);
                _mainWinSkillBackText.SetColour(0.2697f,0.2828815f,0.29f,0.6f);
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Skill */
            /*************/
            _mainWinSkillText = w.GetFirstGroup().AddButton("Skill", Button.ButtonType.Text, "Start", "", 535, 123.67f, 66, 16);
            if (_mainWinSkillText != null)
            {
                _mainWinSkillText.SetFont("Main");
                _mainWinSkillText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /***************/
            /* SkillText */
            /***************/
            _mainWinSkillTextText = w.GetFirstGroup().AddButton("SkillText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Skill", 468, 122.67f, 65, 19);
            if (_mainWinSkillTextText != null)
            {
                _mainWinSkillTextText.SetFont("Main");
                _mainWinSkillTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillTextText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinSkillTextText.SetTextLanguageToken("Game_SkillText");
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* BotBg */
            /************/
            _mainWinBotBgText = w.GetFirstGroup().AddButton("BotBg", Button.ButtonType.Text, "Back3", "", 220, 379.87f, 400, 36);
            // BotBg, textured "Back3", is the bottom strip: 220 to 620 across and 379.87 to 415.87
            // down. The game number and Autoplay controls start at y 387.87, 8 below its top,
            // except AutoplayInfo at 388.87.
            if (_mainWinBotBgText != null)
            {
                _mainWinBotBgText.SetFont("Main");
                _mainWinBotBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinBotBgText.SetTextScale(1.0f, 1.0f);
                _mainWinBotBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* GameNumText */
            /**********************/
            _mainWinGameNumTextText = w.GetFirstGroup().AddButton("GameNumText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Game #", 225.66f, 387.87f, 47, 21);
            // GameNumText and the four controls after it use text scale 0.9 instead of 1.0; they
            // are the only Desktop controls that do.
            if (_mainWinGameNumTextText != null)
            {
                _mainWinGameNumTextText.SetFont("Main");
                _mainWinGameNumTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumTextText.SetTextScale(0.9f, 0.9f);
                _mainWinGameNumTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinGameNumTextText.SetTextLanguageToken("Game_GameNumText");
            }
            else
            {
                retAllButtons = false;
            }
            /********************/
            /* GameNum */
            /********************/
            _mainWinGameNumButton = w.GetFirstGroup().AddButton("GameNum", Button.ButtonType.PushButton, "Main", "1234567890", 276.66f, 387.87f, 80.61f, 20);
            // GameNum is a PushButton rather than a Text item, with texture "Main" and initial
            // text "1234567890". Starting at 276.66 and 80.61 wide, it ends at 357.27, before
            // AutoplayText begins at 365.
            if (_mainWinGameNumButton != null)
            {
                // In the Desktop layout, UseStandardHeight(true) is called here and on the
                // Autoplay list; in the PhoneLandscape layout it is called on Rules, Scores and
                // Stats instead. The height of 20 is passed to AddButton either way.
                _mainWinGameNumButton.UseStandardHeight(true);
                _mainWinGameNumButton.SetFont("Main");
                _mainWinGameNumButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumButton.SetTextScale(0.9f, 0.9f);
                _mainWinGameNumButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /********************/
            /* AutoplayText */
            /********************/
            _mainWinAutoplayTextText = w.GetFirstGroup().AddButton("AutoplayText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Autoplay", 365, 387.87f, 90, 21);
            // AutoplayText ends at 455 (365 plus 90) and is right-aligned next to the Autoplay
            // list, which starts at 458.22; its token is "Game_AutoplayText".
            if (_mainWinAutoplayTextText != null)
            {
                _mainWinAutoplayTextText.SetFont("Main");
                _mainWinAutoplayTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAutoplayTextText.SetTextScale(0.9f, 0.9f);
                _mainWinAutoplayTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinAutoplayTextText.SetTextLanguageToken("Game_AutoplayText");
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* Autoplay */
            /*******************/
            _mainWinAutoplayList = w.GetFirstGroup().AddButton("Autoplay", Button.ButtonType.List, "Main", "Row 1", 458.22f, 387.87f, 119, 20);
            // Autoplay is the only List control in this controller: 119 wide from 458.22, created
            // with texture "Main" and the text "Row 1". Its entries are not filled in here.
            if (_mainWinAutoplayList != null)
            {
                _mainWinAutoplayList.UseStandardHeight(true);
                _mainWinAutoplayList.SetFont("Main");
                _mainWinAutoplayList.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAutoplayList.SetTextScale(0.9f, 0.9f);
                _mainWinAutoplayList.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /******************/
            /* AutoplayInfo */
            /******************/
            _mainWinAutoplayInfoButton = w.GetFirstGroup().AddButton("AutoplayInfo", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "?", 583.66f, 388.87f, 23, 18);
            // AutoplayInfo is a small push button showing "?", 23 by 18 at 583.66, 388.87, with
            // texture "MWIN_TEXBUT_DEFAULT" like the Scores, Stats and Rules buttons of the other
            // layouts. ButtonsCallback above gives it no action.
            if (_mainWinAutoplayInfoButton != null)
            {
                _mainWinAutoplayInfoButton.SetFont("Main");
                _mainWinAutoplayInfoButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinAutoplayInfoButton.SetTextScale(0.9f, 0.9f);
                _mainWinAutoplayInfoButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /* End of table. Return true if all buttons added */
            if (!retAllButtons)
            {
                // One error message covers any number of failed controls. Which ones failed can
                // only be found by checking which fields are still null.
                Log.Error("Could not add button(s) to window");
                return false;
            }

            // Reached only when all 20 AddButton calls returned a control.
            return true;

        }/*GEN-TAIL*/

        /// <summary>
        /// Creates the PhonePortrait window: same create info and title settings, collection layout
        /// PhonePortrait, and the 18 controls from AddMainWinWindowButtonsToWindowIPhonePortrait.
        /// It returns null only when AddWindow fails; control failures are logged, and the window
        /// is still returned with the controller attached.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)/*GEN-HEAD*/
        {
            _mainWinWindow = null;

            Window.CreateInfo		wci = new Window.CreateInfo();
            wci.Type = Window.WindowType.Normal;
            wci.X = 0;
            wci.Y = 0;
            wci.W = 640;
            wci.H = 480;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;

            // When called from AddCollectionToDesktop for PhonePortrait, the collection already
            // has this layout; when called directly, this is what sets it.
            c.SetScreenLayout(Program.Layout.PhonePortrait);

            _mainWinWindow = c.AddWindow("MainWin", wci);

            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            // Same handling as the Desktop builder: a failure to create every control is logged,
            // not passed on.
            if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }/*GEN-TAIL*/

        /// <summary>
        /// Fills w with the 18 PhonePortrait controls stacked in one column: MainBg, a full-width
        /// Scores button, Stats and Rules side by side, then four boxes holding the deck,
        /// difficulty, skill and game number groups. Each label sits left-aligned at the top of its
        /// box with its item or button beneath it, whereas the other four layouts put right-aligned
        /// labels beside their boxes. The result follows the same all-or-nothing rule as the
        /// Desktop builder.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Window w)/*GEN-HEAD*/
        {
            // Clears only the 18 handles this layout creates. The seven Desktop-only fields
            // (TempBg, Bg, RenderBg, BotBg, AutoplayText, Autoplay, AutoplayInfo) keep any value
            // from an earlier Desktop build.
            _mainWinMainBgText = null;
            _mainWinScoresButton = null;
            _mainWinStatsButton = null;
            _mainWinRulesButton = null;
            _mainWinDecksBackText = null;
            _mainWinDecksTextText = null;
            _mainWinDeck1Text = null;
            _mainWinDeck2Text = null;
            _mainWinDeck3Text = null;
            _mainWinDifficultyBackText = null;
            _mainWinDifficultyTextText = null;
            _mainWinDifficultyText = null;
            _mainWinSkillBackText = null;
            _mainWinSkillTextText = null;
            _mainWinSkillText = null;
            _mainWinGameNumBackText = null;
            _mainWinGameNumTextText = null;
            _mainWinGameNumButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool		retAllButtons = true;

            /************/
            /* MainBg */
            /************/
            _mainWinMainBgText = w.GetFirstGroup().AddButton("MainBg", Button.ButtonType.Text, "Back3", "", 381, 110, 243, 363);
            // MainBg, textured "Back3", spans 381 to 624 across and 110 to 473 down, on the right
            // side of the 640 by 480 window. Every other control in this layout lies between x 395
            // and 610.
            if (_mainWinMainBgText != null)
            {
                _mainWinMainBgText.SetFont("Main");
                _mainWinMainBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMainBgText.SetTextScale(1.0f, 1.0f);
                _mainWinMainBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**************/
            /* Scores */
            /**************/
            _mainWinScoresButton = w.GetFirstGroup().AddButton("Scores", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Scores", 395, 122.0f, 215, 35);
            // Scores spans 395 to 610 with height 35. Stats (395 to 500) and Rules (510 to 610)
            // sit below it at y 164 and together cover the same width with a 10 unit gap. All
            // three are PushButtons with texture "MWIN_TEXBUT_DEFAULT" and tokens
            // "Scores_GameText", "Game_Stats" and "InGame_Rules".
            if (_mainWinScoresButton != null)
            {
                _mainWinScoresButton.SetFont("Main");
                _mainWinScoresButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinScoresButton.SetTextScale(1.0f, 1.0f);
                _mainWinScoresButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinScoresButton.SetTextLanguageToken("Scores_GameText");
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Stats */
            /*************/
            _mainWinStatsButton = w.GetFirstGroup().AddButton("Stats", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Stats", 395, 164.0f, 105, 35);
            if (_mainWinStatsButton != null)
            {
                _mainWinStatsButton.SetFont("Main");
                _mainWinStatsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinStatsButton.SetTextScale(1.0f, 1.0f);
                _mainWinStatsButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinStatsButton.SetTextLanguageToken("Game_Stats");
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Rules */
            /*************/
            _mainWinRulesButton = w.GetFirstGroup().AddButton("Rules", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rules", 510, 164.0f, 100, 35);
            if (_mainWinRulesButton != null)
            {
                _mainWinRulesButton.SetFont("Main");
                _mainWinRulesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinRulesButton.SetTextScale(1.0f, 1.0f);
                _mainWinRulesButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinRulesButton.SetTextLanguageToken("InGame_Rules");
            }
            else
            {
                retAllButtons = false;
            }
            /*****************/
            /* DecksBack */
            /*****************/
            _mainWinDecksBackText = w.GetFirstGroup().AddButton("DecksBack", Button.ButtonType.Text, "Box", "", 398, 205, 212, 32);
            // The four "Box" panels are 212 wide from x 398, with tops at 205, 236, 267 and 301
            // and heights 32, 32, 32 and 51. The deck box reaches 237 and the difficulty box 268,
            // one unit into the next box each; the skill box ends at 299, 2 above the game number
            // box, which ends at 352.
            if (_mainWinDecksBackText != null)
            {
                _mainWinDecksBackText.SetFont("Main");
                _mainWinDecksBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDecksBackText.SetTextScale(1.0f, 1.0f);
                _mainWinDecksBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* DecksText */
            /*******************/
            _mainWinDecksTextText = w.GetFirstGroup().AddButton("DecksText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Decks", 397, 210, 178, 15);
            if (_mainWinDecksTextText != null)
            {
                _mainWinDecksTextText.SetFont("Main");
                _mainWinDecksTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDecksTextText.SetTextScale(1.0f, 1.0f);
                _mainWinDecksTextText.SetTextAlign(Font.TextAlign.Left);
                _mainWinDecksTextText.SetTextLanguageToken("Game_DecksText");
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck1 */
            /************/
            _mainWinDeck1Text = w.GetFirstGroup().AddButton("Deck1", Button.ButtonType.Text, "Start", "", 406, 226, 61, 6);
            // Deck1 to Deck3 are 61 by 6 strips at x 406, 472 and 538, each starting 5 units after
            // the previous one ends (467, 533), with the last ending at 599. The Difficulty and
            // Skill items below are single strips covering the same 406 to 599 span.
            if (_mainWinDeck1Text != null)
            {
                _mainWinDeck1Text.SetFont("Main");
                _mainWinDeck1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck1Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck1Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck2 */
            /************/
            _mainWinDeck2Text = w.GetFirstGroup().AddButton("Deck2", Button.ButtonType.Text, "Start", "", 472, 226, 61, 6);
            if (_mainWinDeck2Text != null)
            {
                _mainWinDeck2Text.SetFont("Main");
                _mainWinDeck2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck2Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck3 */
            /************/
            _mainWinDeck3Text = w.GetFirstGroup().AddButton("Deck3", Button.ButtonType.Text, "Start", "", 538, 226, 61, 6);
            if (_mainWinDeck3Text != null)
            {
                _mainWinDeck3Text.SetFont("Main");
                _mainWinDeck3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck3Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck3Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* DifficultyBack */
            /**********************/
            _mainWinDifficultyBackText = w.GetFirstGroup().AddButton("DifficultyBack", Button.ButtonType.Text, "Box", "", 398, 236, 212, 32);
            if (_mainWinDifficultyBackText != null)
            {
                _mainWinDifficultyBackText.SetFont("Main");
                _mainWinDifficultyBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyBackText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* DifficultyText */
            /**********************/
            _mainWinDifficultyTextText = w.GetFirstGroup().AddButton("DifficultyText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Difficulty", 397, 241, 178, 15);
            if (_mainWinDifficultyTextText != null)
            {
                _mainWinDifficultyTextText.SetFont("Main");
                _mainWinDifficultyTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyTextText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyTextText.SetTextAlign(Font.TextAlign.Left);
                _mainWinDifficultyTextText.SetTextLanguageToken("Game_DifficultyText");
            }
            else
            {
                retAllButtons = false;
            }
            /*****************/
            /* Difficulty */
            /*****************/
            _mainWinDifficultyText = w.GetFirstGroup().AddButton("Difficulty", Button.ButtonType.Text, "Start", "", 406, 257, 193, 6);
            if (_mainWinDifficultyText != null)
            {
                _mainWinDifficultyText.SetFont("Main");
                _mainWinDifficultyText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* SkillBack */
            /*******************/
            _mainWinSkillBackText = w.GetFirstGroup().AddButton("SkillBack", Button.ButtonType.Text, "Box", "", 398, 267, 212, 32);
            if (_mainWinSkillBackText != null)
            {
                _mainWinSkillBackText.SetFont("Main");
                _mainWinSkillBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillBackText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /***************/
            /* SkillText */
            /***************/
            _mainWinSkillTextText = w.GetFirstGroup().AddButton("SkillText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Skill", 397, 272, 178, 15);
            if (_mainWinSkillTextText != null)
            {
                _mainWinSkillTextText.SetFont("Main");
                _mainWinSkillTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillTextText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillTextText.SetTextAlign(Font.TextAlign.Left);
                _mainWinSkillTextText.SetTextLanguageToken("Game_SkillText");
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Skill */
            /*************/
            _mainWinSkillText = w.GetFirstGroup().AddButton("Skill", Button.ButtonType.Text, "Start", "", 406, 288, 193, 6);
            if (_mainWinSkillText != null)
            {
                _mainWinSkillText.SetFont("Main");
                _mainWinSkillText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* GameNumBack */
            /**********************/
            _mainWinGameNumBackText = w.GetFirstGroup().AddButton("GameNumBack", Button.ButtonType.Text, "Box", "", 398, 301, 212, 51);
            // GameNumBack exists only in this layout. At 51 high it contains both the "Game #"
            // label at y 305 and the GameNum button at y 323, which ends at 346.
            if (_mainWinGameNumBackText != null)
            {
                _mainWinGameNumBackText.SetFont("Main");
                _mainWinGameNumBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumBackText.SetTextScale(1.0f, 1.0f);
                _mainWinGameNumBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* GameNumText */
            /**********************/
            _mainWinGameNumTextText = w.GetFirstGroup().AddButton("GameNumText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Game #", 397, 305, 178, 15);
            if (_mainWinGameNumTextText != null)
            {
                _mainWinGameNumTextText.SetFont("Main");
                _mainWinGameNumTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumTextText.SetTextScale(1.0f, 1.0f);
                _mainWinGameNumTextText.SetTextAlign(Font.TextAlign.Left);
                _mainWinGameNumTextText.SetTextLanguageToken("Game_GameNumText");
            }
            else
            {
                retAllButtons = false;
            }
            /********************/
            /* GameNum */
            /********************/
            _mainWinGameNumButton = w.GetFirstGroup().AddButton("GameNum", Button.ButtonType.PushButton, "Main", "1234567890", 410, 323, 185, 23);
            // GameNum here is 185 by 23 at 410, 323, ending at 595. Unlike in the Desktop layout,
            // UseStandardHeight is not called on it.
            if (_mainWinGameNumButton != null)
            {
                _mainWinGameNumButton.SetFont("Main");
                _mainWinGameNumButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumButton.SetTextScale(0.9f, 0.9f);
                _mainWinGameNumButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /* End of table. Return true if all buttons added */
            if (!retAllButtons)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;

        }/*GEN-TAIL*/

        /// <summary>
        /// Creates the PhoneLandscape window with the same create info and title settings, sets the
        /// collection layout to PhoneLandscape and fills the window through
        /// AddMainWinWindowButtonsToWindowIPhoneLandscape. Failures are handled as in the other
        /// window builders.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)/*GEN-HEAD*/
        {
            _mainWinWindow = null;

            Window.CreateInfo		wci = new Window.CreateInfo();
            wci.Type = Window.WindowType.Normal;
            wci.X = 0;
            wci.Y = 0;
            wci.W = 640;
            wci.H = 480;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;

            c.SetScreenLayout(Program.Layout.PhoneLandscape);

            _mainWinWindow = c.AddWindow("MainWin", wci);

            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }/*GEN-TAIL*/

        /// <summary>
        /// Fills w with 17 controls: MainBg, a row of three push buttons, then four rows, each a
        /// right-aligned label on the left and a box or button on the right. Rows start at y 235,
        /// 270 and 305 (steps of 35), with the game number row at 355. Unlike PhonePortrait there
        /// is no GameNumBack, so the GameNum push button stands alone.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Window w)/*GEN-HEAD*/
        {
            // Of the phone and tablet fields, only GameNumBack is left uncleared here, along with
            // the seven Desktop-only fields, since this layout creates none of them.
            _mainWinMainBgText = null;
            _mainWinRulesButton = null;
            _mainWinScoresButton = null;
            _mainWinStatsButton = null;
            _mainWinDecksTextText = null;
            _mainWinDecksBackText = null;
            _mainWinDeck1Text = null;
            _mainWinDeck2Text = null;
            _mainWinDeck3Text = null;
            _mainWinDifficultyTextText = null;
            _mainWinDifficultyBackText = null;
            _mainWinDifficultyText = null;
            _mainWinSkillTextText = null;
            _mainWinSkillBackText = null;
            _mainWinSkillText = null;
            _mainWinGameNumTextText = null;
            _mainWinGameNumButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool		retAllButtons = true;

            /************/
            /* MainBg */
            /************/
            _mainWinMainBgText = w.GetFirstGroup().AddButton("MainBg", Button.ButtonType.Text, "Back3", "", 330, 145, 295, 255);
            // MainBg, textured "Back3", spans 330 to 625 across and 145 to 400 down. The rest of
            // this layout lies inside it, between x 340 and 615 and y 155 and 385.
            if (_mainWinMainBgText != null)
            {
                _mainWinMainBgText.SetFont("Main");
                _mainWinMainBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMainBgText.SetTextScale(1.0f, 1.0f);
                _mainWinMainBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Rules */
            /*************/
            _mainWinRulesButton = w.GetFirstGroup().AddButton("Rules", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rules", 340, 155, 85, 50);
            if (_mainWinRulesButton != null)
            {
                // Rules, Scores and Stats are the only controls in this layout given
                // UseStandardHeight(true), and each is created 85 by 50. They are added in the
                // order Rules, Scores, Stats, but by x they read Rules at 340, Stats at 435 and
                // Scores at 530, with 10 units between them.
                _mainWinRulesButton.UseStandardHeight(true);
                _mainWinRulesButton.SetFont("Main");
                _mainWinRulesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinRulesButton.SetTextScale(1.0f, 1.0f);
                _mainWinRulesButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinRulesButton.SetTextLanguageToken("InGame_Rules");
            }
            else
            {
                retAllButtons = false;
            }
            /**************/
            /* Scores */
            /**************/
            _mainWinScoresButton = w.GetFirstGroup().AddButton("Scores", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Scores", 530, 155, 85, 50);
            if (_mainWinScoresButton != null)
            {
                _mainWinScoresButton.UseStandardHeight(true);
                _mainWinScoresButton.SetFont("Main");
                _mainWinScoresButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinScoresButton.SetTextScale(1.0f, 1.0f);
                _mainWinScoresButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinScoresButton.SetTextLanguageToken("Scores_GameText");
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Stats */
            /*************/
            _mainWinStatsButton = w.GetFirstGroup().AddButton("Stats", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Stats", 435, 155, 85, 50);
            if (_mainWinStatsButton != null)
            {
                _mainWinStatsButton.UseStandardHeight(true);
                _mainWinStatsButton.SetFont("Main");
                _mainWinStatsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinStatsButton.SetTextScale(1.0f, 1.0f);
                _mainWinStatsButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinStatsButton.SetTextLanguageToken("Game_Stats");
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* DecksText */
            /*******************/
            _mainWinDecksTextText = w.GetFirstGroup().AddButton("DecksText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Decks", 340, 235, 125, 28);
            // Labels are 125 wide from x 340, ending at 465, with text scale 0.9 and right
            // alignment. Each row's box or item starts at 470 or 475.
            if (_mainWinDecksTextText != null)
            {
                _mainWinDecksTextText.SetFont("Main");
                _mainWinDecksTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDecksTextText.SetTextScale(0.9f, 0.9f);
                _mainWinDecksTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinDecksTextText.SetTextLanguageToken("Game_DecksText");
            }
            else
            {
                retAllButtons = false;
            }
            /*****************/
            /* DecksBack */
            /*****************/
            _mainWinDecksBackText = w.GetFirstGroup().AddButton("DecksBack", Button.ButtonType.Text, "Back2", "", 470, 235, 68.34f, 28);
            // DecksBack, textured "Back2", spans 470 to 538.34. Deck1 to Deck3 are 19 by 18 at x
            // 475, 495 and 515, a step of 20, and end at 534 inside it.
            if (_mainWinDecksBackText != null)
            {
                _mainWinDecksBackText.SetFont("Main");
                _mainWinDecksBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDecksBackText.SetTextScale(1.0f, 1.0f);
                _mainWinDecksBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck1 */
            /************/
            _mainWinDeck1Text = w.GetFirstGroup().AddButton("Deck1", Button.ButtonType.Text, "Start", "", 475, 240, 19, 18);
            if (_mainWinDeck1Text != null)
            {
                _mainWinDeck1Text.SetFont("Main");
                _mainWinDeck1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck1Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck1Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck2 */
            /************/
            _mainWinDeck2Text = w.GetFirstGroup().AddButton("Deck2", Button.ButtonType.Text, "Start", "", 495, 240, 19, 18);
            if (_mainWinDeck2Text != null)
            {
                _mainWinDeck2Text.SetFont("Main");
                _mainWinDeck2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck2Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck3 */
            /************/
            _mainWinDeck3Text = w.GetFirstGroup().AddButton("Deck3", Button.ButtonType.Text, "Start", "", 515, 240, 19, 18);
            if (_mainWinDeck3Text != null)
            {
                _mainWinDeck3Text.SetFont("Main");
                _mainWinDeck3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck3Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck3Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* DifficultyText */
            /**********************/
            _mainWinDifficultyTextText = w.GetFirstGroup().AddButton("DifficultyText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Difficulty", 340, 270, 125, 28);
            if (_mainWinDifficultyTextText != null)
            {
                _mainWinDifficultyTextText.SetFont("Main");
                _mainWinDifficultyTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyTextText.SetTextScale(0.9f, 0.9f);
                _mainWinDifficultyTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinDifficultyTextText.SetTextLanguageToken("Game_DifficultyText");
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* DifficultyBack */
            /**********************/
            _mainWinDifficultyBackText = w.GetFirstGroup().AddButton("DifficultyBack", Button.ButtonType.Text, "Back2", "", 470, 270, 141, 28);
            // DifficultyBack and SkillBack are 141 wide (470 to 611) and 28 high. The Difficulty
            // and Skill items sit 5 units in from the left and 5 down, spanning 475 to 607 and 18
            // high.
            if (_mainWinDifficultyBackText != null)
            {
                _mainWinDifficultyBackText.SetFont("Main");
                _mainWinDifficultyBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyBackText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*****************/
            /* Difficulty */
            /*****************/
            _mainWinDifficultyText = w.GetFirstGroup().AddButton("Difficulty", Button.ButtonType.Text, "Start", "", 475, 275, 132, 18);
            if (_mainWinDifficultyText != null)
            {
                _mainWinDifficultyText.SetFont("Main");
                _mainWinDifficultyText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /***************/
            /* SkillText */
            /***************/
            _mainWinSkillTextText = w.GetFirstGroup().AddButton("SkillText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Skill", 340, 305, 125, 28);
            if (_mainWinSkillTextText != null)
            {
                _mainWinSkillTextText.SetFont("Main");
                _mainWinSkillTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillTextText.SetTextScale(0.9f, 0.9f);
                _mainWinSkillTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinSkillTextText.SetTextLanguageToken("Game_SkillText");
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* SkillBack */
            /*******************/
            _mainWinSkillBackText = w.GetFirstGroup().AddButton("SkillBack", Button.ButtonType.Text, "Back2", "", 470, 305, 141, 28);
            if (_mainWinSkillBackText != null)
            {
                _mainWinSkillBackText.SetFont("Main");
                _mainWinSkillBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillBackText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Skill */
            /*************/
            _mainWinSkillText = w.GetFirstGroup().AddButton("Skill", Button.ButtonType.Text, "Start", "", 475, 310, 132, 18);
            if (_mainWinSkillText != null)
            {
                _mainWinSkillText.SetFont("Main");
                _mainWinSkillText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* GameNumText */
            /**********************/
            _mainWinGameNumTextText = w.GetFirstGroup().AddButton("GameNumText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Game #", 340, 355, 125, 30);
            if (_mainWinGameNumTextText != null)
            {
                _mainWinGameNumTextText.SetFont("Main");
                _mainWinGameNumTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumTextText.SetTextScale(0.9f, 0.9f);
                _mainWinGameNumTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinGameNumTextText.SetTextLanguageToken("Game_GameNumText");
            }
            else
            {
                retAllButtons = false;
            }
            /********************/
            /* GameNum */
            /********************/
            _mainWinGameNumButton = w.GetFirstGroup().AddButton("GameNum", Button.ButtonType.PushButton, "Main", "1234567890", 475, 355, 132, 30);
            // GameNum here is 132 by 30 at 475, 355, the same width as the Difficulty and Skill
            // items above it, with no back box.
            if (_mainWinGameNumButton != null)
            {
                _mainWinGameNumButton.SetFont("Main");
                _mainWinGameNumButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumButton.SetTextScale(0.9f, 0.9f);
                _mainWinGameNumButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /* End of table. Return true if all buttons added */
            if (!retAllButtons)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;

        }/*GEN-TAIL*/

        /// <summary>
        /// Creates the TabletPortrait window the same way as the other builders: it sets the
        /// collection layout to TabletPortrait and calls
        /// AddMainWinWindowButtonsToWindowIPadPortrait. Window and control failures are handled as
        /// in the Desktop builder.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadPortrait(Collection c)/*GEN-HEAD*/
        {
            _mainWinWindow = null;

            Window.CreateInfo		wci = new Window.CreateInfo();
            wci.Type = Window.WindowType.Normal;
            wci.X = 0;
            wci.Y = 0;
            wci.W = 640;
            wci.H = 480;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;

            c.SetScreenLayout(Program.Layout.TabletPortrait);

            _mainWinWindow = c.AddWindow("MainWin", wci);

            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            _mainWinWindow.SetTitleTextColour(1, 1, 1, 1);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }/*GEN-TAIL*/

        /// <summary>
        /// Fills w with the same 17 controls as the PhoneLandscape layout, but smaller and higher
        /// up: MainBg textured "Back1", a row of three push buttons 25 high, and label rows at y
        /// 155, 180, 210 and 260. Boxes use the "Black" texture, and labels keep text scale 1.0.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadPortrait(Window w)/*GEN-HEAD*/
        {
            _mainWinMainBgText = null;
            _mainWinRulesButton = null;
            _mainWinScoresButton = null;
            _mainWinStatsButton = null;
            _mainWinDecksTextText = null;
            _mainWinDecksBackText = null;
            _mainWinDeck1Text = null;
            _mainWinDeck2Text = null;
            _mainWinDeck3Text = null;
            _mainWinDifficultyTextText = null;
            _mainWinDifficultyBackText = null;
            _mainWinDifficultyText = null;
            _mainWinSkillTextText = null;
            _mainWinSkillBackText = null;
            _mainWinSkillText = null;
            _mainWinGameNumTextText = null;
            _mainWinGameNumButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool		retAllButtons = true;

            /************/
            /* MainBg */
            /************/
            _mainWinMainBgText = w.GetFirstGroup().AddButton("MainBg", Button.ButtonType.Text, "Back1", "", 330, 95, 305, 200);
            // MainBg spans 330 to 635 across and 95 to 295 down. The button row and all four rows
            // fit inside it, the lowest ending at 283.
            if (_mainWinMainBgText != null)
            {
                _mainWinMainBgText.SetFont("Main");
                _mainWinMainBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMainBgText.SetTextScale(1.0f, 1.0f);
                _mainWinMainBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Rules */
            /*************/
            _mainWinRulesButton = w.GetFirstGroup().AddButton("Rules", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rules", 345, 105, 85, 25);
            // The three push buttons are 85 wide at x 345, 440 and 535 in the order Rules, Scores,
            // Stats: a step of 95, ending at 620.
            if (_mainWinRulesButton != null)
            {
                _mainWinRulesButton.SetFont("Main");
                _mainWinRulesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinRulesButton.SetTextScale(1.0f, 1.0f);
                _mainWinRulesButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinRulesButton.SetTextLanguageToken("InGame_Rules");
            }
            else
            {
                retAllButtons = false;
            }
            /**************/
            /* Scores */
            /**************/
            _mainWinScoresButton = w.GetFirstGroup().AddButton("Scores", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Scores", 440, 105, 85, 25);
            if (_mainWinScoresButton != null)
            {
                _mainWinScoresButton.SetFont("Main");
                _mainWinScoresButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinScoresButton.SetTextScale(1.0f, 1.0f);
                _mainWinScoresButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinScoresButton.SetTextLanguageToken("Scores_GameText");
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Stats */
            /*************/
            _mainWinStatsButton = w.GetFirstGroup().AddButton("Stats", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Stats", 535, 105, 85, 25);
            if (_mainWinStatsButton != null)
            {
                _mainWinStatsButton.SetFont("Main");
                _mainWinStatsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinStatsButton.SetTextScale(1.0f, 1.0f);
                _mainWinStatsButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinStatsButton.SetTextLanguageToken("Game_Stats");
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* DecksText */
            /*******************/
            _mainWinDecksTextText = w.GetFirstGroup().AddButton("DecksText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Decks", 344.43f, 155, 105, 23);
            // Labels are 105 wide from 344.43, ending at 449.43. Boxes start at 455, so the
            // right-aligned label box ends 5.57 units before its box.
            if (_mainWinDecksTextText != null)
            {
                _mainWinDecksTextText.SetFont("Main");
                _mainWinDecksTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDecksTextText.SetTextScale(1.0f, 1.0f);
                _mainWinDecksTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinDecksTextText.SetTextLanguageToken("Game_DecksText");
            }
            else
            {
                retAllButtons = false;
            }
            /*****************/
            /* DecksBack */
            /*****************/
            _mainWinDecksBackText = w.GetFirstGroup().AddButton("DecksBack", Button.ButtonType.Text, "Black", "", 455, 155, 85, 23);
            // DecksBack spans 455 to 540. Deck1 to Deck3 are 25 by 15 at x 460, 485 and 510; they
            // touch each other and end at 535, 5 inside the box at each side.
            if (_mainWinDecksBackText != null)
            {
                _mainWinDecksBackText.SetFont("Main");
                _mainWinDecksBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDecksBackText.SetTextScale(1.0f, 1.0f);
                _mainWinDecksBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck1 */
            /************/
            _mainWinDeck1Text = w.GetFirstGroup().AddButton("Deck1", Button.ButtonType.Text, "Start", "", 460, 160, 25, 15);
            if (_mainWinDeck1Text != null)
            {
                _mainWinDeck1Text.SetFont("Main");
                _mainWinDeck1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck1Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck1Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck2 */
            /************/
            _mainWinDeck2Text = w.GetFirstGroup().AddButton("Deck2", Button.ButtonType.Text, "Start", "", 485, 160, 25, 15);
            if (_mainWinDeck2Text != null)
            {
                _mainWinDeck2Text.SetFont("Main");
                _mainWinDeck2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck2Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck3 */
            /************/
            _mainWinDeck3Text = w.GetFirstGroup().AddButton("Deck3", Button.ButtonType.Text, "Start", "", 510, 160, 25, 15);
            if (_mainWinDeck3Text != null)
            {
                _mainWinDeck3Text.SetFont("Main");
                _mainWinDeck3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck3Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck3Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* DifficultyText */
            /**********************/
            _mainWinDifficultyTextText = w.GetFirstGroup().AddButton("DifficultyText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Difficulty", 344.43f, 180, 105, 23);
            if (_mainWinDifficultyTextText != null)
            {
                _mainWinDifficultyTextText.SetFont("Main");
                _mainWinDifficultyTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyTextText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinDifficultyTextText.SetTextLanguageToken("Game_DifficultyText");
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* DifficultyBack */
            /**********************/
            _mainWinDifficultyBackText = w.GetFirstGroup().AddButton("DifficultyBack", Button.ButtonType.Text, "Black", "", 455, 180, 160, 23);
            // DifficultyBack and SkillBack span 455 to 615 and are 23 high; the Difficulty and
            // Skill items inside are 150 wide from 460, ending at 610. The skill row at 210 is 30
            // below the difficulty row at 180, while the step from decks to difficulty is 25.
            if (_mainWinDifficultyBackText != null)
            {
                _mainWinDifficultyBackText.SetFont("Main");
                _mainWinDifficultyBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyBackText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*****************/
            /* Difficulty */
            /*****************/
            _mainWinDifficultyText = w.GetFirstGroup().AddButton("Difficulty", Button.ButtonType.Text, "Start", "", 460, 185, 150, 15);
            if (_mainWinDifficultyText != null)
            {
                _mainWinDifficultyText.SetFont("Main");
                _mainWinDifficultyText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /***************/
            /* SkillText */
            /***************/
            _mainWinSkillTextText = w.GetFirstGroup().AddButton("SkillText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Skill", 344.43f, 210, 105, 23);
            if (_mainWinSkillTextText != null)
            {
                _mainWinSkillTextText.SetFont("Main");
                _mainWinSkillTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillTextText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinSkillTextText.SetTextLanguageToken("Game_SkillText");
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* SkillBack */
            /*******************/
            _mainWinSkillBackText = w.GetFirstGroup().AddButton("SkillBack", Button.ButtonType.Text, "Black", "", 455, 210, 160, 23);
            if (_mainWinSkillBackText != null)
            {
                _mainWinSkillBackText.SetFont("Main");
                _mainWinSkillBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillBackText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Skill */
            /*************/
            _mainWinSkillText = w.GetFirstGroup().AddButton("Skill", Button.ButtonType.Text, "Start", "", 460, 215, 150, 15);
            if (_mainWinSkillText != null)
            {
                _mainWinSkillText.SetFont("Main");
                _mainWinSkillText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* GameNumText */
            /**********************/
            _mainWinGameNumTextText = w.GetFirstGroup().AddButton("GameNumText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Game #", 344.43f, 260, 105, 23);
            if (_mainWinGameNumTextText != null)
            {
                _mainWinGameNumTextText.SetFont("Main");
                _mainWinGameNumTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumTextText.SetTextScale(1.0f, 1.0f);
                _mainWinGameNumTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinGameNumTextText.SetTextLanguageToken("Game_GameNumText");
            }
            else
            {
                retAllButtons = false;
            }
            /********************/
            /* GameNum */
            /********************/
            _mainWinGameNumButton = w.GetFirstGroup().AddButton("GameNum", Button.ButtonType.PushButton, "Main", "1234567890", 460, 260, 150, 23);
            // GameNum is 150 by 23 at 460, 260, aligned with the Difficulty and Skill items. As in
            // PhoneLandscape there is no box behind it, and its text scale is 0.9.
            if (_mainWinGameNumButton != null)
            {
                _mainWinGameNumButton.SetFont("Main");
                _mainWinGameNumButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumButton.SetTextScale(0.9f, 0.9f);
                _mainWinGameNumButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /* End of table. Return true if all buttons added */
            if (!retAllButtons)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            return true;

        }/*GEN-TAIL*/

        /// <summary>
        /// Creates the TabletLandscape window with the shared create info, sets the collection
        /// layout to TabletLandscape and calls AddMainWinWindowButtonsToWindowIPadLandscape. Apart
        /// from the layout and button builder, it differs from the other four window builders only
        /// in the title text colour below.
        /// </summary>
        public Window AddMainWinWindowToCollectionIPadLandscape(Collection c)/*GEN-HEAD*/
        {
            _mainWinWindow = null;

            Window.CreateInfo		wci = new Window.CreateInfo();
            wci.Type = Window.WindowType.Normal;
            wci.X = 0;
            wci.Y = 0;
            wci.W = 640;
            wci.H = 480;
            wci.Moveable = Window.MoveableType.NotMoveable;
            wci.HasHideButton = false;
            wci.HasExtraButton = false;
            wci.HasTitleBar = false;
            wci.TitleTexbutId = "MWIN_TEXBUT_NONE";
            wci.HideTexbutId = null;
            wci.ExtraTexbutId = null;
            wci.BackTexbutId = "MWIN_TEXBUT_NONE";
            wci.TitleFontId = "MWIN_FONT_DEFAULT";
            wci.TitleStr = null;
            wci.HideButtonStr = null;
            wci.ExtraButtonStr = null;
            wci.TitleLangToken = null;
            wci.HideButtonLangToken = null;
            wci.ExtraButtonLangToken = null;

            c.SetScreenLayout(Program.Layout.TabletLandscape);

            _mainWinWindow = c.AddWindow("MainWin", wci);

            if (_mainWinWindow == null)
            {
                Log.Error("Could not add window");
                return null;
            }

            // The title colour components here are 0, 0, 0, 1, where every other layout passes 1,
            // 1, 1, 1. Scale, alignment and extra size match the others.
            _mainWinWindow.SetTitleTextColour(0, 0, 0, 1);
            _mainWinWindow.SetTitleTextScale(1, 1);
            _mainWinWindow.SetTitleTextAlign(Font.TextAlign.Left);
            _mainWinWindow.SetExtraSize(0, 0);

            if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
            {
                Log.Error("Could not add buttons to window");
            }
            _mainWinWindow.SetController(this);

            return _mainWinWindow;
        }/*GEN-TAIL*/

        /// <summary>
        /// Fills w with the same 17 controls as the other tablet layout, placed lower and wider:
        /// MainBg textured "Back1", push buttons 90 by 40, and rows at y 185, 215, 245 and 277.
        /// Labels end at 442 and boxes start at 446.
        /// </summary>
        public bool AddMainWinWindowButtonsToWindowIPadLandscape(Window w)/*GEN-HEAD*/
        {
            _mainWinMainBgText = null;
            _mainWinRulesButton = null;
            _mainWinScoresButton = null;
            _mainWinStatsButton = null;
            _mainWinDecksTextText = null;
            _mainWinDecksBackText = null;
            _mainWinDeck1Text = null;
            _mainWinDeck2Text = null;
            _mainWinDeck3Text = null;
            _mainWinDifficultyTextText = null;
            _mainWinDifficultyBackText = null;
            _mainWinDifficultyText = null;
            _mainWinSkillTextText = null;
            _mainWinSkillBackText = null;
            _mainWinSkillText = null;
            _mainWinGameNumTextText = null;
            _mainWinGameNumButton = null;

            if (w == null)
            {
                Log.Error("No window");
                return false;
            }

            bool		retAllButtons = true;

            /************/
            /* MainBg */
            /************/
            _mainWinMainBgText = w.GetFirstGroup().AddButton("MainBg", Button.ButtonType.Text, "Back1", "", 313.55f, 125, 306.45f, 190);
            // MainBg spans 313.55 to 620 across (306.45 wide) and 125 to 315 down. GameNum, the
            // lowest control, ends at 307.
            if (_mainWinMainBgText != null)
            {
                _mainWinMainBgText.SetFont("Main");
                _mainWinMainBgText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinMainBgText.SetTextScale(1.0f, 1.0f);
                _mainWinMainBgText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Rules */
            /*************/
            _mainWinRulesButton = w.GetFirstGroup().AddButton("Rules", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Rules", 322, 135, 90, 40);
            // Rules at 322, Stats at 422 and Scores at 522 are each 90 wide with 10 units between
            // them, so the row runs from 322 to 612. They are added in the order Rules, Scores,
            // Stats.
            if (_mainWinRulesButton != null)
            {
                _mainWinRulesButton.SetFont("Main");
                _mainWinRulesButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinRulesButton.SetTextScale(1.0f, 1.0f);
                _mainWinRulesButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinRulesButton.SetTextLanguageToken("InGame_Rules");
            }
            else
            {
                retAllButtons = false;
            }
            /**************/
            /* Scores */
            /**************/
            _mainWinScoresButton = w.GetFirstGroup().AddButton("Scores", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Scores", 522, 135, 90, 40);
            if (_mainWinScoresButton != null)
            {
                _mainWinScoresButton.SetFont("Main");
                _mainWinScoresButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinScoresButton.SetTextScale(1.0f, 1.0f);
                _mainWinScoresButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinScoresButton.SetTextLanguageToken("Scores_GameText");
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Stats */
            /*************/
            _mainWinStatsButton = w.GetFirstGroup().AddButton("Stats", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Stats", 422, 135, 90, 40);
            if (_mainWinStatsButton != null)
            {
                _mainWinStatsButton.SetFont("Main");
                _mainWinStatsButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinStatsButton.SetTextScale(1.0f, 1.0f);
                _mainWinStatsButton.SetTextAlign(Font.TextAlign.Center);
                _mainWinStatsButton.SetTextLanguageToken("Game_Stats");
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* DecksText */
            /*******************/
            _mainWinDecksTextText = w.GetFirstGroup().AddButton("DecksText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Decks", 327, 185, 115, 30);
            if (_mainWinDecksTextText != null)
            {
                _mainWinDecksTextText.SetFont("Main");
                _mainWinDecksTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDecksTextText.SetTextScale(1.0f, 1.0f);
                _mainWinDecksTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinDecksTextText.SetTextLanguageToken("Game_DecksText");
            }
            else
            {
                retAllButtons = false;
            }
            /*****************/
            /* DecksBack */
            /*****************/
            _mainWinDecksBackText = w.GetFirstGroup().AddButton("DecksBack", Button.ButtonType.Text, "Black", "", 446, 185, 68.34f, 30);
            // DecksBack, textured "Black", spans 446 to 514.34. Deck1 to Deck3 are 19 by 20 at
            // 451, 471 and 491 and end at 510, 5 in from the box's left edge and 5 down.
            if (_mainWinDecksBackText != null)
            {
                _mainWinDecksBackText.SetFont("Main");
                _mainWinDecksBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDecksBackText.SetTextScale(1.0f, 1.0f);
                _mainWinDecksBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck1 */
            /************/
            _mainWinDeck1Text = w.GetFirstGroup().AddButton("Deck1", Button.ButtonType.Text, "Start", "", 451, 190, 19, 20);
            if (_mainWinDeck1Text != null)
            {
                _mainWinDeck1Text.SetFont("Main");
                _mainWinDeck1Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck1Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck1Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck2 */
            /************/
            _mainWinDeck2Text = w.GetFirstGroup().AddButton("Deck2", Button.ButtonType.Text, "Start", "", 471, 190, 19, 20);
            if (_mainWinDeck2Text != null)
            {
                _mainWinDeck2Text.SetFont("Main");
                _mainWinDeck2Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck2Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck2Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /************/
            /* Deck3 */
            /************/
            _mainWinDeck3Text = w.GetFirstGroup().AddButton("Deck3", Button.ButtonType.Text, "Start", "", 491, 190, 19, 20);
            if (_mainWinDeck3Text != null)
            {
                _mainWinDeck3Text.SetFont("Main");
                _mainWinDeck3Text.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDeck3Text.SetTextScale(1.0f, 1.0f);
                _mainWinDeck3Text.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* DifficultyText */
            /**********************/
            _mainWinDifficultyTextText = w.GetFirstGroup().AddButton("DifficultyText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Difficulty", 327, 215, 115, 30);
            if (_mainWinDifficultyTextText != null)
            {
                _mainWinDifficultyTextText.SetFont("Main");
                _mainWinDifficultyTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyTextText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinDifficultyTextText.SetTextLanguageToken("Game_DifficultyText");
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* DifficultyBack */
            /**********************/
            _mainWinDifficultyBackText = w.GetFirstGroup().AddButton("DifficultyBack", Button.ButtonType.Text, "Black", "", 446, 215, 139, 30);
            // DifficultyBack and SkillBack span 446 to 585 (139 wide, 30 high). The Difficulty and
            // Skill items span 451 to 583 and are 20 high, 5 down from their box tops.
            if (_mainWinDifficultyBackText != null)
            {
                _mainWinDifficultyBackText.SetFont("Main");
                _mainWinDifficultyBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyBackText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*****************/
            /* Difficulty */
            /*****************/
            _mainWinDifficultyText = w.GetFirstGroup().AddButton("Difficulty", Button.ButtonType.Text, "Start", "", 451, 220, 132, 20);
            if (_mainWinDifficultyText != null)
            {
                _mainWinDifficultyText.SetFont("Main");
                _mainWinDifficultyText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinDifficultyText.SetTextScale(1.0f, 1.0f);
                _mainWinDifficultyText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /***************/
            /* SkillText */
            /***************/
            _mainWinSkillTextText = w.GetFirstGroup().AddButton("SkillText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Skill", 327, 245, 115, 30);
            if (_mainWinSkillTextText != null)
            {
                _mainWinSkillTextText.SetFont("Main");
                _mainWinSkillTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillTextText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinSkillTextText.SetTextLanguageToken("Game_SkillText");
            }
            else
            {
                retAllButtons = false;
            }
            /*******************/
            /* SkillBack */
            /*******************/
            _mainWinSkillBackText = w.GetFirstGroup().AddButton("SkillBack", Button.ButtonType.Text, "Black", "", 446, 245, 139, 30);
            if (_mainWinSkillBackText != null)
            {
                _mainWinSkillBackText.SetFont("Main");
                _mainWinSkillBackText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillBackText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillBackText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /*************/
            /* Skill */
            /*************/
            _mainWinSkillText = w.GetFirstGroup().AddButton("Skill", Button.ButtonType.Text, "Start", "", 451, 250, 132, 20);
            if (_mainWinSkillText != null)
            {
                _mainWinSkillText.SetFont("Main");
                _mainWinSkillText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinSkillText.SetTextScale(1.0f, 1.0f);
                _mainWinSkillText.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /**********************/
            /* GameNumText */
            /**********************/
            _mainWinGameNumTextText = w.GetFirstGroup().AddButton("GameNumText", Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Game #", 327, 277, 115, 30);
            if (_mainWinGameNumTextText != null)
            {
                _mainWinGameNumTextText.SetFont("Main");
                _mainWinGameNumTextText.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumTextText.SetTextScale(1.0f, 1.0f);
                _mainWinGameNumTextText.SetTextAlign(Font.TextAlign.Right);
                _mainWinGameNumTextText.SetTextLanguageToken("Game_GameNumText");
            }
            else
            {
                retAllButtons = false;
            }
            /********************/
            /* GameNum */
            /********************/
            _mainWinGameNumButton = w.GetFirstGroup().AddButton("GameNum", Button.ButtonType.PushButton, "Main", "1234567890", 451, 277, 132, 30);
            // GameNum at 451, 277 is 132 by 30, the same x and width as the Difficulty and Skill
            // items, with text scale 0.9 as in the other layouts.
            if (_mainWinGameNumButton != null)
            {
                _mainWinGameNumButton.SetFont("Main");
                _mainWinGameNumButton.SetTextColour(1.0f, 1.0f, 1.0f, 0.7f);
                _mainWinGameNumButton.SetTextScale(0.9f, 0.9f);
                _mainWinGameNumButton.SetTextAlign(Font.TextAlign.Center);
            }
            else
            {
                retAllButtons = false;
            }
            /* End of table. Return true if all buttons added */
            if (!retAllButtons)
            {
                Log.Error("Could not add button(s) to window");
                return false;
            }

            // As in every builder, true here means all 17 AddButton calls returned a control.
            return true;

        }/*GEN-TAIL*/

        /// <summary>
        /// Clears the collection, the window and all 25 control handles, covering the fields of
        /// every layout; _program and the inherited _mwin are left as they are. Both constructors
        /// call it early. It only drops the references this controller holds and does not remove
        /// the window or collection from the desktop.
        /// </summary>
        public override void RemoveVars()/*GEN-HEAD*/
        {
            _collection = null;
            _mainWinWindow = null;
            _mainWinTempBgText = null;
            _mainWinBgText = null;
            _mainWinRenderBgText = null;
            _mainWinDecksBackText = null;
            _mainWinDeck1Text = null;
            _mainWinDeck2Text = null;
            _mainWinDeck3Text = null;
            _mainWinDecksTextText = null;
            _mainWinDifficultyBackText = null;
            _mainWinDifficultyText = null;
            _mainWinDifficultyTextText = null;
            _mainWinSkillBackText = null;
            _mainWinSkillText = null;
            _mainWinSkillTextText = null;
            _mainWinBotBgText = null;
            _mainWinGameNumTextText = null;
            _mainWinGameNumButton = null;
            _mainWinAutoplayTextText = null;
            _mainWinAutoplayList = null;
            _mainWinAutoplayInfoButton = null;
            // The last five are the phone and tablet handles, which the Desktop builder never
            // clears; this is the one method that resets every handle at once.
            _mainWinMainBgText = null;
            _mainWinScoresButton = null;
            _mainWinStatsButton = null;
            _mainWinRulesButton = null;
            _mainWinGameNumBackText = null;
        }/*GEN-TAIL*/
    }
}
