/*
 * Runs a lighting options screen. On start it fetches a Lights.Options object through a callback
 * and binds each scrollbar, choice and colour picker to one of its fields, so each edit writes
 * into that object and then calls Update. Update greys out the point-light-only controls when the
 * directional system is selected, then asks the host to reapply lights through the update
 * callback. ButtonsCallback routes button events to handlers, including rebinding the ambient
 * scrollbar when the system changes. The live game preview is drawn only while in the main menu,
 * and closing goes through the done callback or back to the previous screen.
 */
using Microsoft.Xna.Framework;

#nullable enable

namespace BrasaRix.Modules.GUI
{
	// ================================================================
	// ================================================================
	// ================================================================
	// ================================================================
	// ================================================================

	public class LightsCC : LightsCollectionController
	{
		/// <summary>
		/// Supplies the options object that every control lambda in StartingCB reads and writes.
		/// </summary>
		public delegate Lights.Options GetLightOptionsDelegate();
		/// <summary>
		/// Invoked through UpdateLights after each edit so the host can apply the changed options.
		/// </summary>
		public delegate void UpdateLightsDelegate();
		
		/// <summary>
		/// Every callback may be null: a missing getter aborts StartingCB, and the others are
		/// skipped or treated as a default where they are used.
		/// </summary>
		private GetLightOptionsDelegate? _getLightOptionsCB;
		private UpdateLightsDelegate? _updateLightsCB;
		private ModulesScreens.RenderGameDelegate? _renderGameCB;
		private OptionsCC.IsInMainMenuDelegate? _isInMainMenuCB;
		private OptionsCC.OptionsScreenDoneDelegate? _optionsDoneCB;

		//---------------------------------

		private Lights.Options? _lightsOptions;

		//---------------------------------

		public LightsCC(
			Engine.GUI.MWin mwin,
			Engine.GUI.Screens screens,
			GetLightOptionsDelegate? getLightOptionsCB,
			UpdateLightsDelegate? updateLightsCB,
			ModulesScreens.RenderGameDelegate? renderGameCB,
			OptionsCC.IsInMainMenuDelegate? isInMainMenuCB,
			OptionsCC.OptionsScreenDoneDelegate? optionsDoneCB)
			: base(mwin,screens)
		{
			_getLightOptionsCB = getLightOptionsCB;
			_updateLightsCB = updateLightsCB;
			_renderGameCB = renderGameCB;
			_isInMainMenuCB = isInMainMenuCB;
			_optionsDoneCB = optionsDoneCB;
		}
		
		//---------------------------------
		//---------------------------------
		//---------------------------------

		public override void StartingCB(object? extraData)
		{
			// Without the getter there is nothing to bind, so start returns early and leaves every
			// control unbound.
			if (_getLightOptionsCB == null)
			{
				Engine.Log.ErrorNotSetup(null);
				return;
			}

			// The lambdas below write into whatever object this returns, so it must remain the
			// object the host reads when the update callback runs.
			_lightsOptions = _getLightOptionsCB();
			
			if (_lightsOptions == null)
			{
				Engine.Log.Error("No light options.");
				return;
			}

			//------------

			_mainWinWindow = _mainWinAmbientLevelHScrollbar!.GetWindow()!;
			
			_mainWinAmbientLevelHScrollbar!.SetValues(0f,1f,0f,0f);
			// The single ambient scrollbar edits a different field per lighting system; SystemCB
			// repeats this binding whenever the system changes.
			if (_lightsOptions.System == Lights.System.Directional)
			{
				_mainWinAmbientLevelHScrollbar!.SetPosAndUpdateCallback(_lightsOptions.DirectionalAmbientLevel,
					
					(Engine.GUI.HorzScrollbar x) =>
					{
						_lightsOptions!.DirectionalAmbientLevel = x.GetPosFloat();
						Update();
					}
				);
			}
			else
			{
				_mainWinAmbientLevelHScrollbar!.SetPosAndUpdateCallback(_lightsOptions.PointAmbientLevel,
					
					(Engine.GUI.HorzScrollbar x) =>
					{
						_lightsOptions!.PointAmbientLevel = x.GetPosFloat();
						Update();
					}
				);
			}
			
			// Labels are produced on demand for indices below Lights.System.MAX through
			// LightsSystemFillListCB.
			_mainWinSystemChoice!.ChoiceSetStringsCallback((int)Lights.System.MAX,LightsSystemFillListCB);
			// The stored system is cast to sbyte for the selection; ButtonsCallback also routes
			// this button to SystemCB.
			_mainWinSystemChoice!.ChoiceSetSelAndUpdateCallback<sbyte>((sbyte)_lightsOptions.System,
				
				(Engine.GUI.Button x) =>
				{
					_lightsOptions!.System = (Lights.System)x.ChoiceGetSel();
					Update();
				}
			);
			
			
			// Intensity, Y position and height only apply to point lights; Update disables these
			// rows under the directional system.
			_mainWinIntensityHScrollbar!.SetValues(0.1f,2f,-1f,-1f);
			_mainWinIntensityHScrollbar!.SetPosAndUpdateCallback(_lightsOptions.PointIntensity,
				
				(Engine.GUI.HorzScrollbar x) =>
				{
					_lightsOptions!.PointIntensity = x.GetPosFloat();
					Update();
				}
			);
			
			_mainWinYPosHScrollbar!.SetValues(-50,50,-1,-1);
			_mainWinYPosHScrollbar!.SetPosAndUpdateCallback(_lightsOptions.PointYPos,
				
				(Engine.GUI.HorzScrollbar x) =>
				{
					_lightsOptions!.PointYPos = x.GetPosFloat();
					Update();
				}
			);
			
			_mainWinHeightHScrollbar!.SetValues(5f,50f,0f,0f);
			_mainWinHeightHScrollbar!.SetPosAndUpdateCallback(_lightsOptions.PointHeight,
				
				(Engine.GUI.HorzScrollbar x) =>
				{
					_lightsOptions!.PointHeight = x.GetPosFloat();
					Update();
				}
			);
			
			
			_mainWinColourSetChoice!.ChoiceAdjustWidthsUsingTextsWidths(true);
			// Labels for the colour set list come from LightsColSetFillListCB, one per index below
			// Lights.ColourSet.MAX.
			_mainWinColourSetChoice!.ChoiceSetStringsCallback((int)Lights.ColourSet.MAX,LightsColSetFillListCB);
			_mainWinColourSetChoice!.ChoiceSetSelAndUpdateCallback<sbyte>((sbyte)_lightsOptions.ColourSet,
				
				(Engine.GUI.Button x) =>
				{
					_lightsOptions!.ColourSet = (Lights.ColourSet)x.ChoiceGetSel();
					Update();
				}
			);
			
			// ButtonsCallback routes this picker to CustomColourCB, which also switches the colour
			// set choice to Custom.
			_mainWinCustomColourColour!.SetColourAndUpdateCallback(_lightsOptions.MainColour,
			
				(Engine.GUI.ColourPicker x) =>
				{
					_lightsOptions!.MainColour = x.GetCopy();
					Update();
				}
			);
			
			//------------
			
			if (_isInMainMenuCB == null || _isInMainMenuCB() == false)
			{
				// When not in the main menu, or when the callback is missing, the preview takes
				// the background text's original area and is hidden, which makes RenderCB skip it.
				Engine.Dimension bgText_origArea = _mainWinBgText!.GetOrigAreaCopy();
				_mainWinRenderBgText!.SetOrigArea(bgText_origArea);
				_mainWinRenderBgText.Hide();
			}

			// The first Update sets the enabled state of the point-only rows and pushes the lights
			// once before any edit.
			Update();
		}
		
		//---------------------------------
		//---------------------------------
		//---------------------------------
		
		public string LightsSystemFillListCB(int num, Engine.GUI.Button unusedParameter1)
		{
			// Maps a list index to a localized label, with the English word as the fallback; any
			// index other than the two systems yields the placeholder "XXX".
			if (num == (int)Lights.System.Directional)
			{
				return Engine.Languages.LSE("Lights_SystemList",(int)Lights.System.Directional,"Directional",false).Text;
			}
			
			if (num == (int)Lights.System.Point)
			{
				return Engine.Languages.LSE("Lights_SystemList",(int)Lights.System.Point,"Point",false).Text;
			}

			return "XXX";
		}
		
		//---------------------------------

		public string LightsColSetFillListCB(int num, Engine.GUI.Button unusedParameter1)
		{
			// Covers five named colour sets, each localized under the same key with its index;
			// other indices give "XXX".
			if (num == (int)Lights.ColourSet.White)
			{
				return Engine.Languages.LSE("Lights_ColList",(int)Lights.ColourSet.White,"White",false).Text;
			}
			
			if (num == (int)Lights.ColourSet.Yellow)
			{
				return Engine.Languages.LSE("Lights_ColList",(int)Lights.ColourSet.Yellow,"Yellow",false).Text;
			}
			
			if (num == (int)Lights.ColourSet.Blue)
			{
				return Engine.Languages.LSE("Lights_ColList",(int)Lights.ColourSet.Blue,"Blue",false).Text;
			}
			
			if (num == (int)Lights.ColourSet.Red)
			{
				return Engine.Languages.LSE("Lights_ColList",(int)Lights.ColourSet.Red,"Red",false).Text;
			}
			
			if (num == (int)Lights.ColourSet.Custom)
			{
				return Engine.Languages.LSE("Lights_ColList",(int)Lights.ColourSet.Custom,"Custom",false).Text;
			}

			return "XXX";
		}
		
		//---------------------------------
		
		public string LightsPosFillListCB(int num, Engine.GUI.Button unusedParameter1)
		{
			// Labels positions by letter from the index, for example 0 gives "A" and 2 gives "C".
			return ((char)('A'+num)).ToString();
		}

		//---------------------------------
		
		private void Update(bool fromSetSelection = false)
		{
			//--------
			//--------
			//--------
			
			if (fromSetSelection)
			{
				// Only a colour set change passes true. It overwrites MainColour with the preset
				// for the selected set and refreshes the picker so it shows that colour.
				Lights.SetColourForSet((Lights.ColourSet)_mainWinColourSetChoice!.ChoiceGetSel(),ref _lightsOptions!.MainColour);
				_mainWinCustomColourColour!.Set(_lightsOptions.MainColour,false);
			}
			
			bool enablePointLightText;
			// Directional disables the three point-only rows; every other system enables them.
			if (_mainWinSystemChoice!.ChoiceGetSel() == (int)Lights.System.Directional)
				enablePointLightText = false;
			else
				enablePointLightText = true;
			
			_mainWinIntensityTextText!.Enable(enablePointLightText);
			_mainWinIntensityHScrollbar!.Enable(enablePointLightText);
			
			_mainWinYPosTextText!.Enable(enablePointLightText);
			_mainWinYPosHScrollbar!.Enable(enablePointLightText);

			_mainWinHeightTextText!.Enable(enablePointLightText);
			_mainWinHeightHScrollbar!.Enable(enablePointLightText);

			//--------
			//--------
			//--------

			UpdateLights();
		}

		//---------------------------------

		public void UpdateLights()
		{
			// No-op when the host gave no update callback.
			if (_updateLightsCB != null)
				_updateLightsCB();
		}
		
		//---------------------------------
		//---------------------------------
		//---------------------------------
		
		public override void TickCB()
		{
		}

		//---------------------------------
		//---------------------------------
		//---------------------------------
		
		public override void RenderCB(Engine.GUI.RenderStage renderStage)
		{
			// Draws only in the PostMWin stage.
			if (renderStage != Engine.GUI.RenderStage.PostMWin)
				return;

			// A hidden preview means StartingCB found the screen was opened outside the main menu.
			if (_mainWinRenderBgText == null || _mainWinRenderBgText.IsHidden())
				return;
			
			// Re-checks the main menu state on every render; with no callback the preview still
			// draws.
			if (_isInMainMenuCB != null && _isInMainMenuCB() == false)
				return;
			
			//----------

			if (_renderGameCB == null)
				return;
			
			// The game renders into the preview's current area shrunk by an inner margin of 10.
			Engine.Dimension area = _mainWinRenderBgText.GetActualAreaCopy();
			Engine.Dimension inner = Engine.DimensionExtensions.AddInnerMargin(area,10f);
			_renderGameCB(inner,true);
		}

		//---------------------------------
		//---------------------------------
		//---------------------------------
		
		public override bool ButtonsCallback(Engine.GUI.Button? b, Engine.GUI.Button.CallbackInfo ci)
		{
			// Buttons are matched by reference and the first match wins; true marks the event as
			// handled. Only the colour set branch passes true to Update, so a preset colour is
			// applied.
			if (b == _mainWinSystemChoice)
			{
				SystemCB();
				return true;
			}
			
			else if (b == _mainWinColourSetChoice)
			{
				Update(true);
				return true;
			}
			
			else if (b == _mainWinIntensityHScrollbar)
			{
				Update();
				return true;
			}
			
			else if (b == _mainWinYPosHScrollbar)
			{
				Update();
				return true;
			}

			else if (b == _mainWinAmbientLevelHScrollbar)
			{
				AmbientLevelCB();
				return true;
			}
			
			else if (b == _mainWinCustomColourColour)
			{
				CustomColourCB();
				return true;
			}
			
			else if (b == _mainWinHeightHScrollbar)
			{
				HeightCB();
				return true;
			}

			else if (b != null && b.GetWindow() is var win && win != null && win.IsButtonHideButton(b))
			{
				// The window's hide button acts as Done.
				DoneCB();
				return true;
			}
			
			return false;
		}
	
		//---------------------------------
		
		private void SystemCB()
		{
			// The old callback is cleared first so the scrollbar writes only into the ambient
			// field of the newly selected system.
			_mainWinAmbientLevelHScrollbar!.ClearUpdateCallback();
			if (_lightsOptions!.System == Lights.System.Directional)
			{
				_mainWinAmbientLevelHScrollbar!.SetPosAndUpdateCallback(_lightsOptions!.DirectionalAmbientLevel,
					
					(Engine.GUI.HorzScrollbar x) =>
					{
						_lightsOptions!.DirectionalAmbientLevel = x.GetPosFloat();
						Update();
					}
				);
			}
			else
			{
				_mainWinAmbientLevelHScrollbar!.SetPosAndUpdateCallback(_lightsOptions!.PointAmbientLevel,
					
					(Engine.GUI.HorzScrollbar x) =>
					{
						_lightsOptions!.PointAmbientLevel = x.GetPosFloat();
						Update();
					}
				);
			}
			
			Update();
		}
		
		//---------------------------------

		public void AmbientLevelCB()
		{
			// Update ends with another UpdateLights call, so the host callback runs twice for this
			// event; the same holds for CustomColourCB and HeightCB.
			UpdateLights();
			Update();
		}
		
		//---------------------------------
		
		public void CustomColourCB()
		{
			// Editing the colour makes the set Custom. Update is called without fromSetSelection,
			// so the edited colour is not replaced by a preset.
			_mainWinColourSetChoice!.ChoiceSetSel((int)Lights.ColourSet.Custom,(sbyte)0);
			UpdateLights();
			Update();
		}

		//---------------------------------
		
		public void HeightCB()
		{
			UpdateLights();
			Update();
		}
		
		//---------------------------------
		
		public void OptionsMenuClosingCB(bool fromBackButtonPress,out bool canLeaveScreenFromBackButtonPress)
		{
			// Leaving by the back button is always allowed.
			canLeaveScreenFromBackButtonPress = true;
		}
		
		//---------------------------------
		
		public void DoneCB()
		{
			// A done callback that returns true has handled closing itself; otherwise the screen
			// goes back to the previous one.
			if (_optionsDoneCB != null && _optionsDoneCB() == true)
				return;
				
			_mwin!.GoBackToPreviousScreen();
		}
	}
}
