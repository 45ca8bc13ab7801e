/*
 * Builds the "GameAds" GUI collection and keeps references to the window and controls it creates.
 * A caller either registers the controller with a screen set through AddToScreens, or asks it for
 * its collection through CreateCollection. AddCollectionToDesktop reads the screen layout from the
 * main window object and runs exactly one window builder: Normal, PhonePortrait, PhoneLandscape,
 * TabletPortrait or TabletLandscape. Each window builder creates the "MainWin" window and then
 * calls its matching button builder, which places text, picture, description and navigation
 * controls at fixed coordinates. All layouts write into the same set of fields, so those fields
 * describe whichever layout was built last, and RemoveVars clears every one of them except
 * _program.
 */
namespace BrasaRix.GameAdsGUI
{
	using System;
	using Engine;
	using Engine.GUI;
	/// <summary>
	/// Screen controller for the collection; the frame callbacks it overrides are empty, so it only
	/// builds the controls and keeps handles to them.
	/// </summary>
	public class GameAdsCollectionController: CollectionController
	{
		/// <summary>
		/// Copied from the main window object's _program, either in the constructors or in
		/// SetScreensVar; RemoveVars leaves it untouched.
		/// </summary>
		public Engine.Program _program;
		/// <summary>
		/// Set to the new collection only after a window builder has run; it stays null when the
		/// main window object or the desktop is missing, or when the desktop refuses to add the
		/// collection.
		/// </summary>
		public Engine.GUI.Collection _collection;
		/// <summary>
		/// Holds the "MainWin" window from the latest window builder; each builder sets it to null
		/// first, so it is null if AddWindow failed.
		/// </summary>
		public Engine.GUI.Window _mainWinWindow;
		/// <summary>
		/// The control fields below are shared by all layouts; a layout's button builder nulls and
		/// refills only the fields it uses, and leaves the others with whatever an earlier build
		/// put there.
		/// </summary>
		public Engine.GUI.Button _mainWinNoteTextText;
		public Engine.GUI.Button _mainWinTitleText;
		public Engine.GUI.Button _mainWinPic1BgText;
		public Engine.GUI.Button _mainWinPic1Text;
		public Engine.GUI.Button _mainWinPic2BgText;
		public Engine.GUI.Button _mainWinPic2Text;
		public Engine.GUI.Button _mainWinPicCenBgText;
		public Engine.GUI.Button _mainWinPicCenText;
		public Engine.GUI.ScriptButton _mainWinDescriptionScript;
		public Engine.GUI.Button _mainWinDownloadButton;
		public Engine.GUI.Button _mainWinTellAFriendButton;
		public Engine.GUI.Button _mainWinPrevButton;
		public Engine.GUI.Button _mainWinNextButton;
		public Engine.GUI.Button _mainWinDescText;
		public Engine.GUI.Button _mainWinPlatformButton;
		public Engine.GUI.Button _mainWinGetAppButton;
		public Engine.GUI.Button _mainWinBackButton;
		/// <summary>
		/// Nulls _program and every control field first, so an early return or a missing screen set
		/// never leaves an old reference behind. It then wires the screen set if one is given.
		/// </summary>
		public GameAdsCollectionController(Engine.GUI.MWin mwin, Engine.GUI.Screens screens): base(mwin,screens)
		{
			_program=null;
			RemoveVars();
			if (screens!=null)
			{
				SetScreensVar(screens);
			}
			// _mwin may already be set by the base constructor from the mwin argument, or by
			// SetScreensVar above; in both cases _program follows it.
			if (_mwin!=null)
			{
				_program=_mwin._program;
			}
		}
		/// <summary>
		/// Same setup as the two-argument constructor, but the main window object can only come
		/// from the base constructor or from the screen set.
		/// </summary>
		public GameAdsCollectionController(Engine.GUI.Screens screens): base(screens)
		{
			_program=null;
			RemoveVars();
			if (screens!=null)
			{
				SetScreensVar(screens);
			}
			if (_mwin!=null)
			{
				_program=_mwin._program;
			}
		}
		/// <summary>
		/// Asserts that both the screen set and its main window object exist, then takes _mwin and
		/// _program from that object. A later call therefore replaces whatever the constructor
		/// stored.
		/// </summary>
		public void SetScreensVar(Engine.GUI.Screens screens)
		{
			Engine.Log.Assert(screens!=null && screens.GetMWin()!=null,"");
			SetScreens(screens);
			_mwin=screens.GetMWin();
			_program=_mwin._program;
		}
		/// <summary>
		/// Binds the controller to the screen set first, so _mwin and _program are ready before
		/// AddScreen registers it under screenId. It returns AddScreen's result unchanged.
		/// </summary>
		public bool AddToScreens(Engine.GUI.Screens screens,Engine.FourCharId screenId)
		{
			Engine.Log.Assert(screens!=null,"");
			SetScreensVar(screens);
			return screens.AddScreen(screenId,this);
		}
		/// <summary>
		/// No start-up work is done for this collection; the extra data is ignored.
		/// </summary>
		public override void StartingCB(Object extraData)
		{
		}
		/// <summary>
		/// Nothing happens per tick; any change to the ad contents must be made from outside this
		/// controller.
		/// </summary>
		public override void TickCB()
		{
		}
		public override void RenderCB(Engine.GUI.RenderStage renderStage)
		{
		}
		/// <summary>
		/// Returns false for every button and callback info, so no click is acted on by this
		/// controller.
		/// </summary>
		public override bool ButtonsCallback(Engine.GUI.Button b,Engine.GUI.Button.CallbackInfo ci)
		{
			return false;
		}
		/// <summary>
		/// Uses the main window object's own desktop; it returns true only when
		/// AddCollectionToDesktop returned a collection.
		/// </summary>
		public override bool CreateCollection(Engine.GUI.MWin mwinp)
		{
			if (mwinp==null)
			{
				Engine.Log.Error("No mwinp");
				return false;
			}
			if (AddCollectionToDesktop(mwinp,mwinp.GetDesktop())==null)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Returns the new collection, or null on failure. _collection is cleared at entry, so a
		/// failed call also drops any collection from an earlier call.
		/// </summary>
		public Engine.GUI.Collection AddCollectionToDesktop(Engine.GUI.MWin mwinp,Engine.GUI.Desktop desktop)
		{
			_collection=null;
			if (mwinp==null)
			{
				Engine.Log.Error("No mwinp");
				return null;
			}
			Engine.GUI.Desktop useDesktop;
			// A null desktop is allowed and means the main window object's default desktop; the
			// method fails only if that default is missing too.
			if (desktop!=null)
			{
				useDesktop=desktop;
			}
			else
			{
				useDesktop=mwinp.GetDesktop();
				if (useDesktop==null)
				{
					Engine.Log.Error("Could not get default desktop");
					return null;
				}
			}
			// The collection is always named "GameAds"; the string in the error log below uses the
			// same name.
			Engine.GUI.Collection useCollection=useDesktop.AddCollection("GameAds");
			if (useCollection!=null)
			{
				bool adjusted=false;
				// Tags the collection with the current layout before a builder runs; each window
				// builder then sets the tag again, and the Normal builder sets it to Desktop.
				useCollection.SetScreenLayout(mwinp.GetScreenLayout());
				// Exactly one of the five layout tests can match, because each compares the same
				// layout value against a different enum member.
				if (mwinp.GetScreenLayout()==Engine.Program.Layout.Normal)
				{
					AddMainWinWindowToCollectionNormal(useCollection);
					adjusted=true;
				}
				if (mwinp.GetScreenLayout()==Engine.Program.Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(useCollection);
					adjusted=true;
				}
				if (mwinp.GetScreenLayout()==Engine.Program.Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(useCollection);
					adjusted=true;
				}
				if (mwinp.GetScreenLayout()==Engine.Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(useCollection);
					adjusted=true;
				}
				if (mwinp.GetScreenLayout()==Engine.Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(useCollection);
					adjusted=true;
				}
				if (!adjusted && mwinp.GetScreenLayout()==Engine.Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(useCollection);
					adjusted=true;
				}
				if (!adjusted && mwinp.GetScreenLayout()==Engine.Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(useCollection);
					adjusted=true;
				}
				// Any layout other than the five above, for example Desktop, gets the Normal
				// window.
				if (!adjusted)
				{
					AddMainWinWindowToCollectionNormal(useCollection);
					adjusted=true;
				}
			}
			else
			{
				Engine.Log.Error("Could not create collection "+"'GameAds'"+"");
				return null;
			}
			// Only reached when the collection was created. A window builder that failed has only
			// logged an error, so the collection is returned even if it has no window.
			_collection=useCollection;
			return useCollection;
		}
		/// <summary>
		/// Adds one layout's controls to a window the caller already has, without creating a window
		/// or touching _mainWinWindow. The layout choice works the same way as in
		/// AddCollectionToDesktop.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout(Engine.Program.Layout layout,Engine.GUI.Window w)
		{
			if (w==null)
			{
				Engine.Log.ErrorDoesNotExist(null);
				return false;
			}
			// This flag reports that a builder was chosen, not that its buttons were added. The
			// builders' own results are discarded, so a non-null window always yields true.
			bool adjusted=false;
			if (layout==Engine.Program.Layout.Normal)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				adjusted=true;
			}
			if (layout==Engine.Program.Layout.PhonePortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				adjusted=true;
			}
			if (layout==Engine.Program.Layout.PhoneLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				adjusted=true;
			}
			if (layout==Engine.Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPadPortrait(w);
				adjusted=true;
			}
			if (layout==Engine.Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPadLandscape(w);
				adjusted=true;
			}
			if (!adjusted && layout==Engine.Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				adjusted=true;
			}
			if (!adjusted && layout==Engine.Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				adjusted=true;
			}
			if (!adjusted)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				adjusted=true;
			}
			return adjusted;
		}
		/// <summary>
		/// Creates the full-size window used for the Normal layout and its fallback cases, then
		/// fills it with the Normal controls.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionNormal(Engine.GUI.Collection c)
		{
			_mainWinWindow=null;
			// The window is 640 wide, and Y plus H is 480 (30 + 450). The other window builders
			// keep the same 480 total with a different Y: 50 + 430, 55 + 425, 35 + 445 and 40 +
			// 440.
			Engine.GUI.Window.CreateInfo ci=new Engine.GUI.Window.CreateInfo {Type=Engine.GUI.Window.WindowType.Normal,X=0.00f,Y=30.00f,W=640.00f,H=450.00f,Moveable=Engine.GUI.Window.MoveableType.NotMoveable,HasHideButton=true,HasExtraButton=false,HasTitleBar=true,TitleTexbutId="MWIN_TEXBUT_DEFAULT",HideTexbutId="MWIN_TEXBUT_DEFAULT",ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",TitleFontId="Main",TitleStr="Also by TelriLia",HideButtonStr="Back",ExtraButtonStr=null,TitleLangToken="GameAds_AlsoText",HideButtonLangToken="Common_ButtonGoBack",ExtraButtonLangToken=null};
			// The collection's layout tag becomes Desktop, not Normal, replacing the Normal value
			// set in AddCollectionToDesktop.
			c.SetScreenLayout(Engine.Program.Layout.Desktop);
			_mainWinWindow=c.AddWindow("MainWin",ci);
			if (_mainWinWindow==null)
			{
				Engine.Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(1.00f,1.00f,1.00f,0.70f);
			_mainWinWindow.SetTitleTextScale(1.00f,1.00f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.00f,0.00f);
			// Failing to add controls is only logged; the window still gets its controller and is
			// returned, possibly with only some of its buttons.
			if (!AddMainWinWindowButtonsToWindowNormal(_mainWinWindow))
			{
				Engine.Log.Error("Could not add buttons to window");
			}
			// Makes this controller the window's controller; the empty callbacks above are what it
			// receives.
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		/// <summary>
		/// Adds thirteen controls to the window's first group, a larger set than the other layouts
		/// use: a note, a title, two side-by-side pictures and a wide center picture, each with a
		/// background, plus a description script and four push buttons.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Engine.GUI.Window w)
		{
			// Clears only the fields this layout fills. _mainWinDescText, _mainWinPlatformButton,
			// _mainWinGetAppButton and _mainWinBackButton are left as they were.
			_mainWinNoteTextText=null;
			_mainWinTitleText=null;
			_mainWinPic1BgText=null;
			_mainWinPic1Text=null;
			_mainWinPic2BgText=null;
			_mainWinPic2Text=null;
			_mainWinPicCenBgText=null;
			_mainWinPicCenText=null;
			_mainWinDescriptionScript=null;
			_mainWinDownloadButton=null;
			_mainWinTellAFriendButton=null;
			_mainWinPrevButton=null;
			_mainWinNextButton=null;
			if (w==null)
			{
				Engine.Log.Error("No window");
				return false;
			}
			// A failed control only clears this flag, and the remaining controls are still added.
			// The caller gets false only after every control has been attempted.
			bool success=true;
			// This line of text sits at y 395 with height 9, just above the button row at y 410.
			// Its text scale of 0.6 by 0.7 and alpha of 0.4 keep it fainter than the rest.
			_mainWinNoteTextText=w.GetFirstGroup().AddButton("NoteText",Engine.GUI.Button.ButtonType.Text,"MWIN_TEXBUT_NONE","NOTE: THIS SCREEN DOES NOT APPEAR IN THE REGISTERED VERSION OF THE GAME",63.00f,395.00f,509.00f,9.00f);
			if (_mainWinNoteTextText!=null)
			{
				_mainWinNoteTextText.SetFont("Main");
				_mainWinNoteTextText.SetTextColour(1.00f,1.00f,1.00f,0.40f);
				_mainWinNoteTextText.SetTextScale(0.60f,0.70f);
				_mainWinNoteTextText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The title spans x 150 to 491 and is centered. The screen code that fills it is not
			// in this controller; here it only gets its literal text.
			_mainWinTitleText=w.GetFirstGroup().AddButton("Title",Engine.GUI.Button.ButtonType.Text,"MWIN_TEXBUT_NONE","GAME TITLE",150.00f,3.00f,341.00f,31.00f);
			if (_mainWinTitleText!=null)
			{
				_mainWinTitleText.SetFont("Main");
				_mainWinTitleText.SetTextColour(1.00f,1.00f,1.00f,0.80f);
				_mainWinTitleText.SetTextScale(1.60f,1.74f);
				_mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// Each picture sits inside a slightly larger background control. Here the background
			// is at 50,118 with size 261 by 266, and Pic1 is at 52,120 with size 257 by 262, which
			// leaves a 2-unit border on every side.
			_mainWinPic1BgText=w.GetFirstGroup().AddButton("Pic1Bg",Engine.GUI.Button.ButtonType.Text,"Back1","",50.00f,118.00f,261.00f,266.00f);
			if (_mainWinPic1BgText!=null)
			{
				_mainWinPic1BgText.SetFont("Main");
				_mainWinPic1BgText.SetTextColour(0.00f,0.00f,0.00f,0.70f);
				_mainWinPic1BgText.SetTextScale(1.00f,1.00f);
				_mainWinPic1BgText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			_mainWinPic1Text=w.GetFirstGroup().AddButton("Pic1",Engine.GUI.Button.ButtonType.Text,"Back3","",52.00f,120.00f,257.00f,262.00f);
			if (_mainWinPic1Text!=null)
			{
				_mainWinPic1Text.SetFont("Main");
				_mainWinPic1Text.SetTextColour(0.00f,0.00f,0.00f,0.70f);
				_mainWinPic1Text.SetTextScale(1.00f,1.00f);
				_mainWinPic1Text.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The second pair mirrors the first at x 329/331 with the same sizes. With Pic1Bg
			// ending at 311, the gap between the two frames is 18.
			_mainWinPic2BgText=w.GetFirstGroup().AddButton("Pic2Bg",Engine.GUI.Button.ButtonType.Text,"Back1","",329.00f,118.00f,261.00f,266.00f);
			if (_mainWinPic2BgText!=null)
			{
				_mainWinPic2BgText.SetFont("Main");
				_mainWinPic2BgText.SetTextColour(0.00f,0.00f,0.00f,0.70f);
				_mainWinPic2BgText.SetTextScale(1.00f,1.00f);
				_mainWinPic2BgText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// Unlike Pic1 and the center picture, Pic2 uses the MWIN_TEXBUT_NONE texture id rather
			// than Back3.
			_mainWinPic2Text=w.GetFirstGroup().AddButton("Pic2",Engine.GUI.Button.ButtonType.Text,"MWIN_TEXBUT_NONE","",331.00f,120.00f,257.00f,262.00f);
			if (_mainWinPic2Text!=null)
			{
				_mainWinPic2Text.SetFont("Main");
				_mainWinPic2Text.SetTextColour(0.00f,0.00f,0.00f,0.70f);
				_mainWinPic2Text.SetTextScale(1.00f,1.00f);
				_mainWinPic2Text.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The center pair overlaps the area used by the two side pictures. Its background is
			// at 125,118 with size 390 by 266, and PicCen at 126,121 with size 388 by 260, so the
			// border is 1 horizontally and 3 vertically.
			_mainWinPicCenBgText=w.GetFirstGroup().AddButton("PicCenBg",Engine.GUI.Button.ButtonType.Text,"Back1","",125.00f,118.00f,390.00f,266.00f);
			if (_mainWinPicCenBgText!=null)
			{
				_mainWinPicCenBgText.SetFont("Main");
				_mainWinPicCenBgText.SetTextColour(0.00f,0.00f,0.00f,0.70f);
				_mainWinPicCenBgText.SetTextScale(1.00f,1.00f);
				_mainWinPicCenBgText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			_mainWinPicCenText=w.GetFirstGroup().AddButton("PicCen",Engine.GUI.Button.ButtonType.Text,"Back3","",126.00f,121.00f,388.00f,260.00f);
			if (_mainWinPicCenText!=null)
			{
				_mainWinPicCenText.SetFont("Main");
				_mainWinPicCenText.SetTextColour(1.00f,1.00f,1.00f,1.00f);
				_mainWinPicCenText.SetTextScale(1.00f,1.00f);
				_mainWinPicCenText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The description is a script button rather than a text button and gets no literal
			// text. It spans x 49.78 to 590.21, about the same outer edges as the two side picture
			// frames (50 to 590).
			_mainWinDescriptionScript=w.GetFirstGroup().AddScriptButton("Description","Back4",49.78f,37.00f,540.43f,67.00f);
			if (_mainWinDescriptionScript!=null)
			{
				_mainWinDescriptionScript.SetFont("Main");
				_mainWinDescriptionScript.SetTextColour(1.00f,1.00f,1.00f,1.00f);
				_mainWinDescriptionScript.SetTextScale(1.00f,1.00f);
				_mainWinDescriptionScript.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The four push buttons share y 410 and height 30. Download runs from 77.88 to 207.88,
			// TellAFriend from 219.76 to 349.76, Prev from 361.38 to 456.38 and Next from 467.13
			// to 562.13.
			_mainWinDownloadButton=w.GetFirstGroup().AddButton("Download",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Instant Download",77.88f,410.00f,130.00f,30.00f);
			if (_mainWinDownloadButton!=null)
			{
				_mainWinDownloadButton.SetFont("Main");
				_mainWinDownloadButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinDownloadButton.SetTextScale(1.00f,1.00f);
				_mainWinDownloadButton.SetTextAlign(Engine.Font.TextAlign.Center);
				// The language token is set after the literal text, so the token can supply the
				// translated label for this button.
				_mainWinDownloadButton.SetTextLanguageToken("GameAds_Download");
			}
			else
			{
				success=false;
			}
			_mainWinTellAFriendButton=w.GetFirstGroup().AddButton("TellAFriend",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Tell A Friend",219.76f,410.00f,130.00f,30.00f);
			if (_mainWinTellAFriendButton!=null)
			{
				_mainWinTellAFriendButton.SetFont("Main");
				_mainWinTellAFriendButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinTellAFriendButton.SetTextScale(1.00f,1.00f);
				_mainWinTellAFriendButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinTellAFriendButton.SetTextLanguageToken("GameAds_TellAFriend");
			}
			else
			{
				success=false;
			}
			_mainWinPrevButton=w.GetFirstGroup().AddButton("Prev",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Previous",361.38f,410.00f,95.00f,30.00f);
			if (_mainWinPrevButton!=null)
			{
				_mainWinPrevButton.SetFont("Main");
				_mainWinPrevButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPrevButton.SetTextScale(1.00f,1.00f);
				_mainWinPrevButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinPrevButton.SetTextLanguageToken("Common_Previous");
			}
			else
			{
				success=false;
			}
			_mainWinNextButton=w.GetFirstGroup().AddButton("Next",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Next",467.13f,410.00f,95.00f,30.00f);
			if (_mainWinNextButton!=null)
			{
				// Only the Normal layout marks a button as the window's focus button, and it marks
				// Next.
				_mainWinNextButton.SetFocusButtonForParentWindow();
				_mainWinNextButton.SetFont("Main");
				_mainWinNextButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinNextButton.SetTextScale(1.00f,1.00f);
				_mainWinNextButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinNextButton.SetTextLanguageToken("Common_Next");
			}
			else
			{
				success=false;
			}
			if (!success)
			{
				Engine.Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Builds the phone-portrait window: the same 640-wide window with a hide button and a
		/// title bar, placed lower at Y 50.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPhonePortrait(Engine.GUI.Collection c)
		{
			_mainWinWindow=null;
			Engine.GUI.Window.CreateInfo ci=new Engine.GUI.Window.CreateInfo {Type=Engine.GUI.Window.WindowType.Normal,X=0.00f,Y=50.00f,W=640.00f,H=430.00f,Moveable=Engine.GUI.Window.MoveableType.NotMoveable,HasHideButton=true,HasExtraButton=false,HasTitleBar=true,TitleTexbutId="MWIN_TEXBUT_DEFAULT",HideTexbutId="MWIN_TEXBUT_DEFAULT",ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",TitleFontId="Main",TitleStr="Also by TelriLia",HideButtonStr="Back",ExtraButtonStr=null,TitleLangToken="GameAds_AlsoText",HideButtonLangToken="Common_ButtonGoBack",ExtraButtonLangToken=null};
			c.SetScreenLayout(Engine.Program.Layout.PhonePortrait);
			_mainWinWindow=c.AddWindow("MainWin",ci);
			if (_mainWinWindow==null)
			{
				Engine.Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(1.00f,1.00f,1.00f,0.70f);
			_mainWinWindow.SetTitleTextScale(1.00f,1.00f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.00f,0.00f);
			if (!AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow))
			{
				Engine.Log.Error("Could not add buttons to window");
			}
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		/// <summary>
		/// Adds seven controls: a platform line, a title, one large picture, a description text,
		/// and Prev, Get App and Next buttons. There are no picture backgrounds, note text or
		/// description script.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Engine.GUI.Window w)
		{
			// Clears only the seven fields refilled below. The Normal-only fields and
			// _mainWinBackButton keep any earlier references.
			_mainWinTitleText=null;
			_mainWinPic1Text=null;
			_mainWinDescText=null;
			_mainWinPlatformButton=null;
			_mainWinPrevButton=null;
			_mainWinNextButton=null;
			_mainWinGetAppButton=null;
			if (w==null)
			{
				Engine.Log.Error("No window");
				return false;
			}
			bool success=true;
			// The title spans the full window width (0 to 640) at y 10, and is drawn at 1.30 by
			// 1.42 scale with alpha 0.75.
			_mainWinTitleText=w.GetFirstGroup().AddButton("Title",Engine.GUI.Button.ButtonType.Text,"MWIN_TEXBUT_NONE","GAME TITLE",0f,10.00f,640.00f,30.00f);
			if (_mainWinTitleText!=null)
			{
				_mainWinTitleText.SetFont("Main");
				_mainWinTitleText.SetTextColour(1.00f,1.00f,1.00f,0.75f);
				_mainWinTitleText.SetTextScale(1.30f,1.42f);
				_mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// Here Pic1 uses the Back1 texture, which the Normal layout gives to the background
			// controls. It is 620 wide with a 10-unit margin each side, at y 100 to 320.
			_mainWinPic1Text=w.GetFirstGroup().AddButton("Pic1",Engine.GUI.Button.ButtonType.Text,"Back1","",10.00f,100.00f,620.00f,220.00f);
			if (_mainWinPic1Text!=null)
			{
				_mainWinPic1Text.SetFont("Main");
				_mainWinPic1Text.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPic1Text.SetTextScale(1.00f,1.00f);
				_mainWinPic1Text.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The description is a plain text control with a literal text, placed between the
			// picture (ending at 320) and the buttons (starting at 380).
			_mainWinDescText=w.GetFirstGroup().AddButton("Desc",Engine.GUI.Button.ButtonType.Text,"MWIN_TEXBUT_NONE","Game description text.",0f,330.00f,639.00f,40.00f);
			if (_mainWinDescText!=null)
			{
				_mainWinDescText.SetFont("Main");
				_mainWinDescText.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinDescText.SetTextScale(1.00f,1.00f);
				_mainWinDescText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The platform line is a push button with no texture, sitting between the title (10 to
			// 40) and the picture (from 100).
			_mainWinPlatformButton=w.GetFirstGroup().AddButton("Platform",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_NONE","PLATFORM",0f,50.00f,640.00f,30.41f);
			if (_mainWinPlatformButton!=null)
			{
				_mainWinPlatformButton.SetFont("Main");
				_mainWinPlatformButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPlatformButton.SetTextScale(0.90f,0.90f);
				_mainWinPlatformButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinPlatformButton.SetColour(1.00f,1.00f,1.00f,0.794f);
			}
			else
			{
				success=false;
			}
			// The bottom row is symmetric in the 640 width. Prev runs from 10 to 180, Get App from
			// 220 to 420 and Next from 460 to 630, so both edge margins are 10 and both gaps are
			// 40.
			_mainWinPrevButton=w.GetFirstGroup().AddButton("Prev",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Previous",10.00f,380.00f,170.00f,45.00f);
			if (_mainWinPrevButton!=null)
			{
				_mainWinPrevButton.UseStandardHeight(true);
				_mainWinPrevButton.SetFont("Main");
				_mainWinPrevButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPrevButton.SetTextScale(0.90f,0.90f);
				_mainWinPrevButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinPrevButton.SetTextLanguageToken("Common_Previous");
			}
			else
			{
				success=false;
			}
			_mainWinNextButton=w.GetFirstGroup().AddButton("Next",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Next",460.00f,380.00f,170.00f,45.00f);
			if (_mainWinNextButton!=null)
			{
				_mainWinNextButton.UseStandardHeight(true);
				_mainWinNextButton.SetFont("Main");
				_mainWinNextButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinNextButton.SetTextScale(0.90f,0.90f);
				_mainWinNextButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinNextButton.SetTextLanguageToken("Common_Next");
			}
			else
			{
				success=false;
			}
			_mainWinGetAppButton=w.GetFirstGroup().AddButton("GetApp",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Get App!",220.00f,380.00f,200.00f,45.00f);
			if (_mainWinGetAppButton!=null)
			{
				_mainWinGetAppButton.UseStandardHeight(true);
				_mainWinGetAppButton.SetFont("Main");
				_mainWinGetAppButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinGetAppButton.SetTextScale(0.90f,0.90f);
				_mainWinGetAppButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGetAppButton.SetTextLanguageToken("GameAds_GetApp");
			}
			else
			{
				success=false;
			}
			if (!success)
			{
				Engine.Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Builds the phone-landscape window. It is the only one created with an extra button,
		/// which carries the Get App label and language token.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPhoneLandscape(Engine.GUI.Collection c)
		{
			_mainWinWindow=null;
			// HasExtraButton and its texture, string and token are set only here; the other four
			// create infos pass false and nulls.
			Engine.GUI.Window.CreateInfo ci=new Engine.GUI.Window.CreateInfo {Type=Engine.GUI.Window.WindowType.Normal,X=0.00f,Y=55.00f,W=640.00f,H=425.00f,Moveable=Engine.GUI.Window.MoveableType.NotMoveable,HasHideButton=true,HasExtraButton=true,HasTitleBar=true,TitleTexbutId="MWIN_TEXBUT_DEFAULT",HideTexbutId="MWIN_TEXBUT_DEFAULT",ExtraTexbutId="MWIN_TEXBUT_DEFAULT",BackTexbutId="MWIN_TEXBUT_NONE",TitleFontId="Main",TitleStr="Also by TelriLia",HideButtonStr="Back",ExtraButtonStr="Get App!",TitleLangToken="GameAds_AlsoText",HideButtonLangToken="Common_ButtonGoBack",ExtraButtonLangToken="GameAds_GetApp"};
			c.SetScreenLayout(Engine.Program.Layout.PhoneLandscape);
			_mainWinWindow=c.AddWindow("MainWin",ci);
			if (_mainWinWindow==null)
			{
				Engine.Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(1.00f,1.00f,1.00f,0.70f);
			_mainWinWindow.SetTitleTextScale(1.00f,1.00f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.00f,0.00f);
			if (!AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow))
			{
				Engine.Log.Error("Could not add buttons to window");
			}
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		/// <summary>
		/// Adds eight controls, but four of them (title, Back, Get App, Platform) are hidden right
		/// after creation. Visible are the picture, the description and the two arrow buttons.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Engine.GUI.Window w)
		{
			// This is the only builder that refills _mainWinBackButton. The Normal-only fields and
			// _mainWinDescriptionScript keep their old values.
			_mainWinPic1Text=null;
			_mainWinTitleText=null;
			_mainWinDescText=null;
			_mainWinPrevButton=null;
			_mainWinNextButton=null;
			_mainWinBackButton=null;
			_mainWinGetAppButton=null;
			_mainWinPlatformButton=null;
			if (w==null)
			{
				Engine.Log.Error("No window");
				return false;
			}
			bool success=true;
			// The picture fills most of the window: x 100 to 540, y 25 to 370. This leaves
			// 100-unit side strips for the arrows and room for the description below it.
			_mainWinPic1Text=w.GetFirstGroup().AddButton("Pic1",Engine.GUI.Button.ButtonType.Text,"Back1","",100.00f,25.00f,440.00f,345.00f);
			if (_mainWinPic1Text!=null)
			{
				_mainWinPic1Text.SetFont("Main");
				_mainWinPic1Text.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPic1Text.SetTextScale(1.00f,1.00f);
				_mainWinPic1Text.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The title is created left-aligned and hidden. Showing it later puts it at the top
			// left (5 to 375), where it would overlap the picture's upper edge.
			_mainWinTitleText=w.GetFirstGroup().AddButton("Title",Engine.GUI.Button.ButtonType.Text,"MWIN_TEXBUT_NONE","GAME TITLE",5.00f,0.00f,370.00f,40.00f);
			if (_mainWinTitleText!=null)
			{
				_mainWinTitleText.SetFont("Main");
				_mainWinTitleText.SetTextColour(1.00f,1.00f,1.00f,0.75f);
				_mainWinTitleText.SetTextScale(1.30f,1.42f);
				_mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Left);
				_mainWinTitleText.Hide();
			}
			else
			{
				success=false;
			}
			// The description spans the full width from y 380 to 420 and, unlike in phone
			// portrait, gets a control colour with alpha 0.752.
			_mainWinDescText=w.GetFirstGroup().AddButton("Desc",Engine.GUI.Button.ButtonType.Text,"MWIN_TEXBUT_NONE","Game description text.",0f,380.00f,640.00f,40.00f);
			if (_mainWinDescText!=null)
			{
				_mainWinDescText.SetFont("Main");
				_mainWinDescText.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinDescText.SetTextScale(1.00f,1.00f);
				_mainWinDescText.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDescText.SetColour(1.00f,1.00f,1.00f,0.752f);
			}
			else
			{
				success=false;
			}
			// Prev and Next use "<" and ">" without language tokens. At y 173 with height 50 their
			// center is 198, level with the picture's center of 197.5 (25 + 345 / 2).
			_mainWinPrevButton=w.GetFirstGroup().AddButton("Prev",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","<",15.00f,173.00f,70.00f,50.00f);
			if (_mainWinPrevButton!=null)
			{
				_mainWinPrevButton.UseStandardHeight(true);
				_mainWinPrevButton.SetFont("Main");
				_mainWinPrevButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPrevButton.SetTextScale(1.00f,1.00f);
				_mainWinPrevButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			_mainWinNextButton=w.GetFirstGroup().AddButton("Next",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT",">",555.00f,173.00f,70.00f,50.00f);
			if (_mainWinNextButton!=null)
			{
				_mainWinNextButton.UseStandardHeight(true);
				_mainWinNextButton.SetFont("Main");
				_mainWinNextButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinNextButton.SetTextScale(1.00f,1.00f);
				_mainWinNextButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The Back button is labeled "Done", uses a standard width rather than a standard
			// height, and starts hidden.
			_mainWinBackButton=w.GetFirstGroup().AddButton("Back",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Done",10.00f,65.00f,60.00f,30.00f);
			if (_mainWinBackButton!=null)
			{
				_mainWinBackButton.UseStandardWidth(true);
				_mainWinBackButton.SetFont("Main");
				_mainWinBackButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinBackButton.SetTextScale(1.00f,1.00f);
				_mainWinBackButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinBackButton.SetTextLanguageToken("Common_ButtonDone");
				_mainWinBackButton.Hide();
			}
			else
			{
				success=false;
			}
			// Created hidden; in this layout Get App is normally offered by the window's extra
			// button.
			_mainWinGetAppButton=w.GetFirstGroup().AddButton("GetApp",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Get App!",255.00f,10.00f,130.00f,65.00f);
			if (_mainWinGetAppButton!=null)
			{
				_mainWinGetAppButton.SetFont("Main");
				_mainWinGetAppButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinGetAppButton.SetTextScale(0.90f,0.90f);
				_mainWinGetAppButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGetAppButton.SetTextLanguageToken("GameAds_GetApp");
				_mainWinGetAppButton.Hide();
			}
			else
			{
				success=false;
			}
			// Right-aligned and hidden. If shown, it sits at the top right from x 385 to 632.5,
			// next to the hidden title.
			_mainWinPlatformButton=w.GetFirstGroup().AddButton("Platform",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_NONE","PLATFORM",385.00f,0.00f,247.50f,40.00f);
			if (_mainWinPlatformButton!=null)
			{
				_mainWinPlatformButton.SetFont("Main");
				_mainWinPlatformButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPlatformButton.SetTextScale(0.90f,0.90f);
				_mainWinPlatformButton.SetTextAlign(Engine.Font.TextAlign.Right);
				_mainWinPlatformButton.SetColour(1.00f,1.00f,1.00f,0.701f);
				_mainWinPlatformButton.Hide();
			}
			else
			{
				success=false;
			}
			if (!success)
			{
				Engine.Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Builds the tablet-portrait window at Y 35, with a hide button but no extra button.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPadPortrait(Engine.GUI.Collection c)
		{
			_mainWinWindow=null;
			Engine.GUI.Window.CreateInfo ci=new Engine.GUI.Window.CreateInfo {Type=Engine.GUI.Window.WindowType.Normal,X=0.00f,Y=35.00f,W=640.00f,H=445.00f,Moveable=Engine.GUI.Window.MoveableType.NotMoveable,HasHideButton=true,HasExtraButton=false,HasTitleBar=true,TitleTexbutId="MWIN_TEXBUT_DEFAULT",HideTexbutId="MWIN_TEXBUT_DEFAULT",ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",TitleFontId="Main",TitleStr="Also by TelriLia",HideButtonStr="Back",ExtraButtonStr=null,TitleLangToken="GameAds_AlsoText",HideButtonLangToken="Common_ButtonGoBack",ExtraButtonLangToken=null};
			c.SetScreenLayout(Engine.Program.Layout.TabletPortrait);
			_mainWinWindow=c.AddWindow("MainWin",ci);
			if (_mainWinWindow==null)
			{
				Engine.Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(1.00f,1.00f,1.00f,0.70f);
			_mainWinWindow.SetTitleTextScale(1.00f,1.00f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.00f,0.00f);
			if (!AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow))
			{
				Engine.Log.Error("Could not add buttons to window");
			}
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		/// <summary>
		/// Adds eight controls: a platform line, a title, a picture inside a "Box" background,
		/// Prev, Get App and Next buttons, and a description script. There are no text description,
		/// Back button or second and center pictures.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Engine.GUI.Window w)
		{
			_mainWinPlatformButton=null;
			_mainWinTitleText=null;
			_mainWinPic1BgText=null;
			_mainWinPic1Text=null;
			_mainWinPrevButton=null;
			_mainWinNextButton=null;
			_mainWinGetAppButton=null;
			_mainWinDescriptionScript=null;
			if (w==null)
			{
				Engine.Log.Error("No window");
				return false;
			}
			bool success=true;
			// The platform line spans x 70 to 570 at the very top (y 0 to 27), above the title at
			// y 35.
			_mainWinPlatformButton=w.GetFirstGroup().AddButton("Platform",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_NONE","NoteText",70.00f,0.00f,500.00f,27.00f);
			if (_mainWinPlatformButton!=null)
			{
				_mainWinPlatformButton.SetFont("Main");
				_mainWinPlatformButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPlatformButton.SetTextScale(1.00f,1.00f);
				_mainWinPlatformButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			_mainWinTitleText=w.GetFirstGroup().AddButton("Title",Engine.GUI.Button.ButtonType.Text,"MWIN_TEXBUT_NONE","GAME TITLE",0f,35.00f,640.00f,27.00f);
			if (_mainWinTitleText!=null)
			{
				_mainWinTitleText.SetFont("Main");
				_mainWinTitleText.SetTextColour(1.00f,1.00f,1.00f,0.75f);
				_mainWinTitleText.SetTextScale(1.30f,1.42f);
				_mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// Border between frame and picture: the background is at 47.5,181 with size 545 by
			// 205.01, and Pic1 at 55,186 with size 530 by 195.01. That gives 7.5 horizontally and
			// 5 vertically.
			_mainWinPic1BgText=w.GetFirstGroup().AddButton("Pic1Bg",Engine.GUI.Button.ButtonType.Text,"Box","",47.50f,181.00f,545.00f,205.01f);
			if (_mainWinPic1BgText!=null)
			{
				_mainWinPic1BgText.SetFont("Main");
				_mainWinPic1BgText.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPic1BgText.SetTextScale(1.00f,1.00f);
				_mainWinPic1BgText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			_mainWinPic1Text=w.GetFirstGroup().AddButton("Pic1",Engine.GUI.Button.ButtonType.Text,"Back3","",55.00f,186.00f,530.00f,195.01f);
			if (_mainWinPic1Text!=null)
			{
				_mainWinPic1Text.SetFont("Main");
				_mainWinPic1Text.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPic1Text.SetTextScale(1.00f,1.00f);
				_mainWinPic1Text.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The buttons are evenly spaced in 640. Prev runs from 30 to 190, Get App from 240 to
			// 400 and Next from 450 to 610, giving 30-unit margins and 50-unit gaps.
			_mainWinPrevButton=w.GetFirstGroup().AddButton("Prev",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Previous",30.00f,410.00f,160.00f,30.00f);
			if (_mainWinPrevButton!=null)
			{
				_mainWinPrevButton.UseStandardHeight(true);
				_mainWinPrevButton.SetFont("Main");
				_mainWinPrevButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPrevButton.SetTextScale(1.00f,1.00f);
				_mainWinPrevButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinPrevButton.SetTextLanguageToken("Common_Previous");
			}
			else
			{
				success=false;
			}
			_mainWinNextButton=w.GetFirstGroup().AddButton("Next",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Next",450.00f,410.00f,160.00f,30.00f);
			if (_mainWinNextButton!=null)
			{
				_mainWinNextButton.UseStandardHeight(true);
				_mainWinNextButton.SetFont("Main");
				_mainWinNextButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinNextButton.SetTextScale(1.00f,1.00f);
				_mainWinNextButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinNextButton.SetTextLanguageToken("Common_Next");
			}
			else
			{
				success=false;
			}
			_mainWinGetAppButton=w.GetFirstGroup().AddButton("GetApp",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Get App!",240.00f,410.00f,160.00f,30.00f);
			if (_mainWinGetAppButton!=null)
			{
				_mainWinGetAppButton.UseStandardHeight(true);
				_mainWinGetAppButton.SetFont("Main");
				_mainWinGetAppButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinGetAppButton.SetTextScale(1.00f,1.00f);
				_mainWinGetAppButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGetAppButton.SetTextLanguageToken("GameAds_GetApp");
			}
			else
			{
				success=false;
			}
			// The description script is added last but sits near the top, from y 75.01 to 160.02,
			// between the title and the picture frame. It is drawn at 0.8 text scale.
			_mainWinDescriptionScript=w.GetFirstGroup().AddScriptButton("Description","Back4",10.00f,75.01f,620.00f,85.01f);
			if (_mainWinDescriptionScript!=null)
			{
				_mainWinDescriptionScript.SetFont("Main");
				_mainWinDescriptionScript.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinDescriptionScript.SetTextScale(0.80f,0.80f);
				_mainWinDescriptionScript.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDescriptionScript.SetColour(1.00f,1.00f,1.00f,0.80f);
			}
			else
			{
				success=false;
			}
			if (!success)
			{
				Engine.Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Builds the tablet-landscape window at Y 40; apart from Y and H its create info matches
		/// the tablet-portrait one.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPadLandscape(Engine.GUI.Collection c)
		{
			_mainWinWindow=null;
			Engine.GUI.Window.CreateInfo ci=new Engine.GUI.Window.CreateInfo {Type=Engine.GUI.Window.WindowType.Normal,X=0.00f,Y=40.00f,W=640.00f,H=440.00f,Moveable=Engine.GUI.Window.MoveableType.NotMoveable,HasHideButton=true,HasExtraButton=false,HasTitleBar=true,TitleTexbutId="MWIN_TEXBUT_DEFAULT",HideTexbutId="MWIN_TEXBUT_DEFAULT",ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",TitleFontId="Main",TitleStr="Also by TelriLia",HideButtonStr="Back",ExtraButtonStr=null,TitleLangToken="GameAds_AlsoText",HideButtonLangToken="Common_ButtonGoBack",ExtraButtonLangToken=null};
			c.SetScreenLayout(Engine.Program.Layout.TabletLandscape);
			_mainWinWindow=c.AddWindow("MainWin",ci);
			if (_mainWinWindow==null)
			{
				Engine.Log.Error("Could not add window");
				return null;
			}
			_mainWinWindow.SetTitleTextColour(1.00f,1.00f,1.00f,0.70f);
			_mainWinWindow.SetTitleTextScale(1.00f,1.00f);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Center);
			_mainWinWindow.SetExtraSize(0.00f,0.00f);
			if (!AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow))
			{
				Engine.Log.Error("Could not add buttons to window");
			}
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		/// <summary>
		/// Fills the same eight fields as the tablet-portrait builder, with wider, shorter
		/// placements and a Back3 texture for the picture background instead of "Box".
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Engine.GUI.Window w)
		{
			_mainWinPlatformButton=null;
			_mainWinTitleText=null;
			_mainWinPic1BgText=null;
			_mainWinPic1Text=null;
			_mainWinPrevButton=null;
			_mainWinNextButton=null;
			_mainWinGetAppButton=null;
			_mainWinDescriptionScript=null;
			if (w==null)
			{
				Engine.Log.Error("No window");
				return false;
			}
			bool success=true;
			// The platform line spans x 10 to 630 at the top and is drawn at 0.9 scale, not 1.0 as
			// in portrait.
			_mainWinPlatformButton=w.GetFirstGroup().AddButton("Platform",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_NONE","NoteText",10.00f,0.00f,620.00f,27.00f);
			if (_mainWinPlatformButton!=null)
			{
				_mainWinPlatformButton.SetFont("Main");
				_mainWinPlatformButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPlatformButton.SetTextScale(0.90f,0.90f);
				_mainWinPlatformButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			_mainWinTitleText=w.GetFirstGroup().AddButton("Title",Engine.GUI.Button.ButtonType.Text,"MWIN_TEXBUT_NONE","GAME TITLE",10.00f,30.00f,620.00f,25.00f);
			if (_mainWinTitleText!=null)
			{
				_mainWinTitleText.SetFont("Main");
				_mainWinTitleText.SetTextColour(1.00f,1.00f,1.00f,0.75f);
				_mainWinTitleText.SetTextScale(1.30f,1.42f);
				_mainWinTitleText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// Border between frame and picture: the background is at 149,155 with size 342 by 235,
			// and Pic1 at 152,160 with size 336 by 225. That gives 3 horizontally and 5
			// vertically, and both are centered on x 320.
			_mainWinPic1BgText=w.GetFirstGroup().AddButton("Pic1Bg",Engine.GUI.Button.ButtonType.Text,"Back3","",149.00f,155.00f,342.00f,235.00f);
			if (_mainWinPic1BgText!=null)
			{
				_mainWinPic1BgText.SetFont("Main");
				_mainWinPic1BgText.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPic1BgText.SetTextScale(1.00f,1.00f);
				_mainWinPic1BgText.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			_mainWinPic1Text=w.GetFirstGroup().AddButton("Pic1",Engine.GUI.Button.ButtonType.Text,"Back3","",152.00f,160.00f,336.00f,225.00f);
			if (_mainWinPic1Text!=null)
			{
				_mainWinPic1Text.SetFont("Main");
				_mainWinPic1Text.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPic1Text.SetTextScale(1.00f,1.00f);
				_mainWinPic1Text.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
			{
				success=false;
			}
			// The row sits at y 398 with height 35. Prev runs from 10 to 130, Get App from 260 to
			// 380 (centered on 320) and Next from 510 to 630.
			_mainWinPrevButton=w.GetFirstGroup().AddButton("Prev",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Previous",10.00f,398.00f,120.00f,35.00f);
			if (_mainWinPrevButton!=null)
			{
				_mainWinPrevButton.UseStandardHeight(true);
				_mainWinPrevButton.SetFont("Main");
				_mainWinPrevButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinPrevButton.SetTextScale(1.00f,1.00f);
				_mainWinPrevButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinPrevButton.SetTextLanguageToken("Common_Previous");
			}
			else
			{
				success=false;
			}
			_mainWinNextButton=w.GetFirstGroup().AddButton("Next",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Next",510.00f,398.00f,120.00f,35.00f);
			if (_mainWinNextButton!=null)
			{
				_mainWinNextButton.UseStandardHeight(true);
				_mainWinNextButton.SetFont("Main");
				_mainWinNextButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinNextButton.SetTextScale(1.00f,1.00f);
				_mainWinNextButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinNextButton.SetTextLanguageToken("Common_Next");
			}
			else
			{
				success=false;
			}
			_mainWinGetAppButton=w.GetFirstGroup().AddButton("GetApp",Engine.GUI.Button.ButtonType.PushButton,"MWIN_TEXBUT_DEFAULT","Get App!",260.00f,398.00f,120.00f,35.00f);
			if (_mainWinGetAppButton!=null)
			{
				_mainWinGetAppButton.UseStandardHeight(true);
				_mainWinGetAppButton.SetFont("Main");
				_mainWinGetAppButton.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinGetAppButton.SetTextScale(1.00f,1.00f);
				_mainWinGetAppButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGetAppButton.SetTextLanguageToken("GameAds_GetApp");
			}
			else
			{
				success=false;
			}
			// The description script spans y 59 to 149, below the title (30 to 55) and above the
			// picture frame starting at 155.
			_mainWinDescriptionScript=w.GetFirstGroup().AddScriptButton("Description","Back4",10.00f,59.00f,620.00f,90.00f);
			if (_mainWinDescriptionScript!=null)
			{
				_mainWinDescriptionScript.SetFont("Main");
				_mainWinDescriptionScript.SetTextColour(1.00f,1.00f,1.00f,0.70f);
				_mainWinDescriptionScript.SetTextScale(0.90f,0.90f);
				_mainWinDescriptionScript.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDescriptionScript.SetColour(1.00f,1.00f,1.00f,0.81f);
			}
			else
			{
				success=false;
			}
			if (!success)
			{
				Engine.Log.Error("Could not add button(s) to window");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Nulls the collection, the window and all seventeen control fields, so none keeps a
		/// reference to old GUI objects. _program is not cleared, which is why the constructors
		/// null it separately.
		/// </summary>
		public override void RemoveVars()
		{
			_collection=null;
			_mainWinWindow=null;
			_mainWinNoteTextText=null;
			_mainWinTitleText=null;
			_mainWinPic1BgText=null;
			_mainWinPic1Text=null;
			_mainWinPic2BgText=null;
			_mainWinPic2Text=null;
			_mainWinPicCenBgText=null;
			_mainWinPicCenText=null;
			_mainWinDescriptionScript=null;
			_mainWinDownloadButton=null;
			_mainWinTellAFriendButton=null;
			_mainWinPrevButton=null;
			_mainWinNextButton=null;
			_mainWinDescText=null;
			_mainWinPlatformButton=null;
			_mainWinGetAppButton=null;
			_mainWinBackButton=null;
		}
	}
}
