/*
 * Runs the in-game button menu of the solitaire game: it binds to the collection that owns the
 * main window's buttons, lays those buttons out as a right-hand column on desktop or as the menu
 * bar on mobile, and sends each button press to a game-menu action. Most actions pass the tutorial
 * gate first and then call DoDoneCB, which on mobile records a highlight rectangle and may close
 * the status bar, before handing off to the game menu. New and Restart share DoNewCB, and
 * _restartGameSeed carries the seed picked after the restart popup into the game menu's NewCB.
 * RenderHighlightMobile draws the rectangle DoDoneCB recorded and darkens disabled undo and redo
 * buttons.
 */
using Microsoft.Xna.Framework;
using Engine;
using Solitaire.Core;
using Engine.GUI;
using static Engine.Graphics;

namespace Solitaire.GUI
{
	public class InGameCC : InGame2CollectionController
	{
		private SolGame _game;

		/// <summary>
		/// When true, RenderHighlightMobile draws the highlight texture at _highButDim; only the
		/// mobile branch of DoDoneCB sets it, and each action clears it.
		/// </summary>
		private bool _highButOn;
		private Dimension _highButDim;

		/// <summary>
		/// The next three hold the undo button's text scale and area and the frame's area as first
		/// read on desktop; Vector2.Zero means they have not been read yet.
		/// </summary>
		private Vector2 _buttonFontScale;
		private Dimension _frameArea;
		private Dimension _buttonArea;

		/// <summary>
		/// Seed handed to the game menu's NewCB: null after NewCB, or the seed chosen in
		/// AfterRestartPopup.
		/// </summary>
		private uint? _restartGameSeed;

		public Collection InGameColl;      //This is what we use.  



		public override void TickCB()
		{
		}

		public override void RenderCB(RenderStage renderStage)
		{
		}

		public InGameCC(SolGame game, Screens screens)
			: base(screens)
		{
			_game = game;

			InGameColl = null;
			_highButOn = false;
			_buttonFontScale = Vector2.Zero;
			_buttonArea = new Dimension();
		}

		public override void StartingCB(object extraData = null)
		{
			// On mobile the status bar collection is created first if the desktop lacks it.
			if (Platform.IsMobile())
			{
				//Need to add this first.
				if (!_mwin.GetDesktop().DoesCollectionExist("Statbar"))
					_game.GetScreens().GetStatbarCC().CreateCollection(_mwin);
			}
			// The collection is found through the main button's window, so that button must
			// already exist when this runs.
			InGameColl = _mainWinMainButton.GetWindow()._parent;
			InGameColl.SetOverallAreaToSizeOfFirstWindow();

			ActivateUndoButtons();

			_mainWinTutorialButton?.Enable(_game.GetTutorials().DoesCurrentGameHaveATutorial(true));

			if(Platform.IsDesktop())
			{
				// The base values are read only once, so later layouts start from the original
				// areas and scale rather than from values SetButtonSizes has already changed.
				if(_mainWinUndoButton!=null && _mainWinFrame1Text!=null)
				if(_buttonFontScale==Vector2.Zero)
				{
					_buttonFontScale=_mainWinUndoButton.GetTextScaleNoOrientation();
					_buttonArea=_mainWinUndoButton.GetOrigAreaCopy();
					_frameArea=_mainWinFrame1Text.GetOrigAreaCopy();
				}
			}
			SetButtonSizes();

			_game.GetMisc().TurnOnMenuButton(true);
		}

		/// <summary>
		/// On desktop, pins the frame to the right edge of its original area, makes it as wide as
		/// the menu button, and keeps the buttons' original side margins inside it. Example: frame
		/// X 100..300, undo button X 110..290, menu width 150 gives a frame at X 150 of width 150
		/// and buttons at X 160 of width 130.
		/// </summary>
		private void SetButtonSizes()
		{
			if(Platform.IsMobile())
			{
				_game.GetScreens().GetInGameCC().SetButtonHeightsMobile();
				if(_game.GetScreens().GetStatbarCC()._collection!=null)
					_game.GetScreens().GetStatbarCC().StartingCB();
			}
			else
			{
				if(_mainWinWindow!=null && _mainWinUndoButton!=null && _mainWinFrame1Text!=null)
				{
					float menuButtonWidth=_game.GetMisc().GetMenuButtonWidth();
					float newFrameX=_frameArea.X2-menuButtonWidth;
					// Left and right gaps between the frame and the buttons, taken from the saved
					// original layout.
					float currentFrameSpaceToButtonArea=_buttonArea.X1-_frameArea.X1;
					float currentButtonArea2ToFrameSpace=_frameArea.X2-_buttonArea.X2;

					var button=_mainWinFrame1Text;
					Dimension newArea=new Dimension(newFrameX,_mainWinFrame1Text.GetOrigAreaYPos(),
								menuButtonWidth,_mainWinFrame1Text.GetOrigAreaHeight());
					button.SetOrigArea(newArea);

					// Buttons lose both margins from the width and start one left margin inside
					// the frame.
					menuButtonWidth-=currentFrameSpaceToButtonArea+currentButtonArea2ToFrameSpace;
					newFrameX+=currentFrameSpaceToButtonArea;
					var nb=_mainWinFrame1Text.GetNextButton();
					while(nb!=null)
					{
						// Text scale is recomputed from the saved base times the window's current
						// ratios, so repeated calls do not compound.
						nb.SetTextScale(_buttonFontScale.X*_program._window._xWidescreenRatioForTexts,
								_buttonFontScale.Y*_program._window._yNarrowscreenRatioForGUI);

						newArea=new Dimension(newFrameX,nb.GetOrigAreaYPos(),
								menuButtonWidth,nb.GetOrigAreaHeight());
						nb.SetOrigArea(newArea);

						nb=nb.GetNextButton();
					}
				}
			}
		}


		/// <summary>
		/// Moves the frame's bottom up so it sits below the main button by the gap it had below the
		/// exit button. Example: frame Y2 500, exit Y2 480, main Y2 440 gives a new frame bottom of
		/// 460. The IsShown check stops a second call from shrinking the frame again.
		/// </summary>
		public void HideExitButton()
		{
			if(_mainWinWindow!=null && _mainWinMainButton!=null && _mainWinExitButton!=null && _mainWinFrame1Text!=null && _mainWinExitButton.IsShown())
			{
				Dimension dim=_mainWinFrame1Text.GetOrigAreaCopy();
				float heightDif=dim.Y2-_mainWinExitButton.GetOrigAreaY2();

				_mainWinFrame1Text.MoveButtonY2(_mainWinMainButton.GetOrigAreaY2()+heightDif);
				_mainWinExitButton.Hide();
			}
		}

		public void CenterCursorToMainButton()
		{
			if(_mainWinWindow!=null && _mainWinMainButton!=null)
				_mainWinWindow.MoveCursorToButtonCenter(_mainWinMainButton);
		}

		public void ResolutionChanged()
		{
			if(_collection==null)
				return;

			SetButtonSizes();
		}


		/// <summary>
		/// Returns true when the press belongs to one of these buttons, and false for any other
		/// button.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			if(b==_mainWinMainButton) 
				MainCB();
			else if(b==_mainWinUndoButton) 
				UndoCB();
			else if(b==_mainWinRedoButton) 
				RedoCB();
			else if(b==_mainWinAutoplayButton) 
				AutoplayCB();
			else if(b==_mainWinNewButton) 
				NewCB();
			else if(b==_mainWinRestartButton) 
				RestartCB();
			else if(b==_mainWinOptionsButton) 
				OptionsCB();
			else if(b==_mainWinRulesButton) 
				RulesCB();
			else if(b==_mainWinTutorialButton) 
				TutorialsCB();
			else if(b==_mainWinScoresButton) 
				ScoresCB();
			else if(b==_mainWinPauseButton) 
				PauseCB();
			else if(b==_mainWinExitButton) 
				ExitCB();
			else
				return false;

			return true;
		}


		/// <summary>
		/// Stretches the first window to the full menu bar position and height, then gives every
		/// button in its first group Y 0, the full bar height and a black back texture. The
		/// collection's overall area is taken from the window again afterwards because the window
		/// has changed. Does nothing once Cleanup has cleared InGameColl.
		/// </summary>
		public void SetButtonHeightsMobile()
		{
			if(InGameColl==null)
				return;

			Window w=InGameColl.GetFirstWindow(_mwin.GetScreenLayout());
			if(w==null)
				return;

			//Set the overall statBar area.
			Dimension area=w.GetOrigAreaCopy();
			area.Y=_game.GetViewport().GetMenuBarFullYPos();
			area.H=_game.GetViewport().GetMenuBarFullHeight();
			w.SetOrigArea(area);

			Button b=w.GetFirstGroup().GetFirstButton();
			while(b!=null)
			{
				area=b.GetOrigAreaCopy();
				area.Y=0;
				area.H=_game.GetViewport().GetMenuBarFullHeight();
				b.SetBackTexButToTexBut("Black");
				b.SetOrigArea(area);

				b=b.GetNextButton();
			}

			InGameColl.SetOverallAreaToSizeOfFirstWindow();
		}

		public void ActivateUndoButtons()
		{
			// Button states are left alone while an animation is on.
			if(_game.GetAnim().IsOn())
				return;

			bool canUndo=_game.GetGen().CanUndo(out bool b);
			// Undo stays enabled when it is not possible but the out flag is set, the undo level
			// is 1 and ShowUndoPopup is on.
			if(!canUndo && b && _game.GetUserOptions().Misc.UndoLevel==1 && _game.GetUserOptions().Misc.ShowUndoPopup)	//UndoPopup.
				canUndo=true;

			bool canRedo=_game.GetGen().CanRedo();

			_mainWinUndoButton?.Enable(canUndo);
			_mainWinRedoButton?.Enable(canRedo);
		}

		public void MainCB()
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			// The notice is skipped when a popup is already showing.
			if(!_mwin.PopupIsOn())
				_mwin.PopupNoticeShowItAndRemoveIt(null, Languages.LS("Misc_ReturningToMenus")?.Text);
			DoDoneCB(true, _mainWinMainButton, false);
			_game.GetGameMenu().ReturnToMainMenu(SolGameMenu.GameMenuRmmType.FromInGameMenu);
			_highButOn=false;
		}

		public void UndoCB()
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			if(Platform.IsMobile())
				DoDoneCB(false, _mainWinUndoButton, true);
			_game.GetGameMenu().UndoCB();
			// Undo changes the history, so both buttons are checked again.
			ActivateUndoButtons();
			if(Platform.IsMobile())
				_game.GetViewport().ShowMenuAndStatsbar(-1);
			_highButOn=false;
		}

		public void RedoCB()
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			if(Platform.IsMobile())
				DoDoneCB(false, _mainWinRedoButton, true);
			_game.GetGameMenu().RedoCB();
			ActivateUndoButtons();
			if(Platform.IsMobile())
				_game.GetViewport().ShowMenuAndStatsbar(-1);
			_highButOn=false;
		}

		public void AutoplayCB()
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			DoDoneCB(false, _mainWinAutoplayButton, true);
			_game.GetGameMenu().ChangeAutoplayCB();
			_highButOn=false;
		}

		public void NewCB()
		{
			// Clears any seed left by a restart so a plain New does not reuse it.
			_restartGameSeed = null;
			DoNewCB(false);
		}

		/// <summary>
		/// Works only in a normal game and not over an open popup. On mobile MWin must already be
		/// on, otherwise an internal error is logged. It sets the restart flag and then opens the
		/// popup screen, starting the screens if needed.
		/// </summary>
		public void RestartCB()
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			if(!_game.GetGen().IsNormalGame())
				return;

			_game.GetGen().RemoveAnyUnusedQuickMovePopup();

			if(_mwin.IsOn() && _mwin.PopupIsOn())
				return;
			if(Platform.IsMobile() && !_mwin.IsOn())
			{
				Log.ErrorInternalError();
				return;
			}

			_game.GetScreens().GetPopupCC().ShowRestartMsg=true;

			if(!_mwin.IsOn())
				_mwin.StartScreensAtScreen(SolScreens.PopupScreenId);
			else
				_mwin.GotoScreen(SolScreens.PopupScreenId);
		}

		public void AfterRestartPopup(bool restartCurrentNotPrevious)
		{
			// True restarts the current deal with its shuffle seed; false uses the last game seed
			// stored in the options.
			if(restartCurrentNotPrevious)
				_restartGameSeed=_game.GetGen().GenCurrent.Vars.ShuffleSeed;
			else
				_restartGameSeed=_game.GetOptions().GetOptions().LastGameSeedNumber;
			DoNewCB(true);
		}

		private void DoNewCB(bool fromRestartPopup=false)
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			if(!_game.GetGen().IsNormalGame())
				return;

			// A confirmation is asked only on a phone with MWin on, no popup showing, the menu not
			// hidden and the call not coming from the restart popup; every other case goes
			// straight to AfterNewPopupCB as Ok.
			if(!_mwin.IsOn() || _mwin.PopupIsOn() || !Platform.IsPhone())
			{
				AfterNewPopupCB(MWin.PopupResult.Ok);
				return;
			}
			
			if(_game.IsMenuHidden() || fromRestartPopup)			//HiddenPT
			{
				AfterNewPopupCB(MWin.PopupResult.Ok);
				return;
			}

			DoDoneCB(true, _mainWinNewButton, true);
			// The pause screen is opened behind the yes/no popup; AfterNewPopupCB closes it
			// whatever the answer.
			_mwin.StartScreensAtScreen(SolScreens.PauseScreenId);
			_highButOn=false;
			_mwin.PopupYesNo(Languages.LS("Misc_EndGame")?.Text, Languages.LS("Misc_EndGameMsg")?.Text, AfterNewPopupCB);
		}

		private void AfterNewPopupCB(MWin.PopupResult popupResult)
		{
			if(_mwin.GetCurrentScreen()==SolScreens.PauseScreenId)
				_game.GetScreens().GetPauseCC().DoneCB();

			// Only an Ok answer starts the new game.
			if(popupResult!=MWin.PopupResult.Ok)
				return;

			if(Platform.IsMobile())
				DoDoneCB(false, _mainWinNewButton, _game.IsMenuHidden());
			else
				DoDoneCB(false, _mainWinNewButton, false);
			_game.GetGameMenu().NewCB(_restartGameSeed);
			_highButOn=false;
			_game.GetViewport().HideMenuAndStatsbar(1);
		}

		public void OptionsCB()
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			DoDoneCB(true, _mainWinOptionsButton, true);
			_game.GetGameMenu().OptionsCB();
			_highButOn=false;
		}

		public void RulesCB()
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			DoDoneCB(true, _mainWinRulesButton, true);
			_game.GetGameMenu().HelpCB();
			_highButOn=false;
		}

		public void TutorialsCB()
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			DoDoneCB(true, _mainWinTutorialButton, true);
			_game.GetGameMenu().HelpCB();
			_game.GetScreens().GetHelpCC().TutorialsCB();
			_highButOn=false;
		}

		public void ScoresCB()
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			DoDoneCB(true, _mainWinScoresButton, true);
			_game.GetGameMenu().ScoresCB();
			_highButOn=false;
		}

		public void PauseCB()
		{
			if(!_game.GetTutorials().AllowGameMenuToOperate())
				return;

			DoDoneCB(true, _mainWinPauseButton, true);
			_mwin.StartScreensAtScreen(SolScreens.PauseScreenId);
			_highButOn=false;
		}

		public void ExitCB()
		{
			DoneCB();
			Misc.CloseProgram(_program);
		}

		public void DoneCB()
		{
			DoDoneCB(false, null, true);
		}

		/// <summary>
		/// On desktop it always ends in Cleanup and the help screen's DoneCB. On mobile it records
		/// the highlight for b and clears tutorials, and it cleans up only when fullClose is true,
		/// which also closes the status bar.
		/// </summary>
		public void DoDoneCB(bool fullClose, Button b, bool doRender)
		{
			_game.GetGen().RemoveAnyUnusedQuickMovePopup();
			if(Platform.IsMobile())
			{
				_highButOn=false;

				//There may not be an actual game at the main menu level.
				if(!_game.GetGen().GenCurrent.Vars.TutorialGame)
				{
					_game.GetTutorials().TurnOff();
				}

				if(b!=null)
				{
					_highButDim=b.GetActualAreaCopy();

					if(Platform.IsTablet())
					{
						// The highlight is inset vertically by equal amounts top and bottom.
						// Example: on a phone, Y 10 and H 60 become Y 14 and H 52.
						_highButDim.Y+=2.0f;
						_highButDim.H-=4.0f;
					}
					else
					{
						_highButDim.Y+=4.0f;
						_highButDim.H-=8.0f;
					}

					_highButOn=true;
				
					if(doRender)
					{
						// Two frames are rendered and presented so the highlight is on screen
						// before the action runs.
						for(int i=0;i<2;i++)
						{
							_game.RenderMobile();
							_program.PresentDisplay();
						}

						//So the GUI highlight can show.  Don't make the user wait for the full fade out if they don't want to.
						Misc.SleepWithHang(0.06f);
					}

				}

				if(!fullClose)
					return;

				_game.GetScreens().GetStatbarCC().Cleanup();
			}


			Cleanup();
			_game.GetScreens().GetHelpCC().DoneCB();
		}


		/// <summary>
		/// After this SetButtonHeightsMobile returns early until StartingCB binds the collection
		/// again.
		/// </summary>
		public void Cleanup()
		{
			InGameColl=null;
			_program._graphics?.SetViewportFullScreen();
		}

		public void RenderHighlightMobile(float transparency)
		{
			if(_game._menuBarHighTex == null || !_game._menuBarHighTex.IsOk())
				return;

			// Above 0.4 transparency, disabled undo and redo buttons are darkened.
			if(transparency>0.4f)
			{
				//Need this little hack since part of the highlight comes through the buttons to highlight those that won't actually
				//do anything when clicked.
				if(_mainWinUndoButton!=null && !_mainWinUndoButton.IsEnabled())
				{
					RenderDarkButtonOverlay(_mainWinUndoButton);
				}
				if(_mainWinRedoButton!=null && !_mainWinRedoButton.IsEnabled())
				{
					RenderDarkButtonOverlay(_mainWinRedoButton);
				}
			}

			if(_highButOn)
			{
				_program._graphics.EnableBlendingType(BlendStateType.SourceAlpha_SourceAlpha);
				_game._menuBarHighTex.SetPosition(_highButDim);
				_program._graphics.BeginRendering();
				_game._menuBarHighTex.Draw();
				_program._graphics.EndRendering();
				_program._graphics.EnableDefaultBlendingType();
			}
		}

		private void RenderDarkButtonOverlay(Button button)
		{
			// This blend multiplies the screen by the inverse of the texture's colour, so drawing
			// the texture darkens the button instead of lighting it.
			_program._graphics.EnableBlendingType(BlendStateType.Zero_InverseSourceColor);
			
			Dimension dim=button.GetActualAreaReference();
			_game._menuBarHighTex.SetPosition(dim);
			_program._graphics.BeginRendering();
			_game._menuBarHighTex.Draw();
			_program._graphics.EndRendering();
			_program._graphics.EnableDefaultBlendingType();
		}
	}
}
