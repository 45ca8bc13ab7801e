/*
 * Wires the card-deck settings UI into the screen system. The constructor builds one DecksCC
 * controller. AddScreens then registers that controller as a full screen under DecksScreenId and
 * as a "Decks" sub-screen of the modules options menu, and every sub-screen callback routes to the
 * same DecksCC. CreateGraphics, DestroyGraphics and ResetAllVars forward to that controller.
 * AddScreens needs the modules options controller to exist already, or the sub-screen is skipped.
 */
using Engine;
using Engine.GUI;
using BrasaRix.Cards.GUI;
using BrasaRix.Modules;
using BrasaRix.Modules.GUI;
using static BrasaRix.Modules.GUI.OptionsCC;
using BrasaRix.Cards;
using CardsCore;
using Microsoft.Xna.Framework;

namespace BrasaRix.Cards.GUI
{
	public class CardsScreens
	{
		public static readonly FourCharId DecksScreenId = new FourCharId("cDEK");
		public static readonly FourCharId DecksOptionsSubScreenId = new FourCharId("DEKo");

		public delegate CardsCore.Cards GetCardsDelegate();
		public delegate Decks GetDecksDelegate();
		public delegate LoadCards GetLoadCardsDelegate();
		
		private Screens _screens;
		private ModulesScreens _modulesScreens;
		public DecksCC _decksCC;

		/// <summary>
		/// The constructor always assigns _decksCC, so the assert only fires if the public field
		/// has been cleared since.
		/// </summary>
		public DecksCC GetDecksCC()
		{
			Log.Assert(_decksCC != null, "");
			return _decksCC;
		}

		public CardsScreens(Screens screens, Modules.Modules modules, ModulesScreens modulesScreens,
			Controllers controllers, bool showControllerButtons, GetCardsDelegate getCardsCB,
			GetDecksDelegate getDecksCB, GetLoadCardsDelegate getLoadCardsCB, bool useFourColourDecks,
			bool canLockFourColourDecks, string fourColoursInfoMessage, DecksCC.UnlockCardDeckDelegate unlockCardDeckCB)
		{
			Log.Assert(screens != null, "No screens");
			_screens = screens;
			_modulesScreens = modulesScreens;
			_decksCC = new DecksCC(screens, modules, modulesScreens, controllers, showControllerButtons, 
				getCardsCB, getDecksCB, getLoadCardsCB, useFourColourDecks, canLockFourColourDecks, 
				fourColoursInfoMessage, unlockCardDeckCB);
		}

		private void AddOptionsScreens()
		{
			// Without an options controller the sub-screen has nowhere to go, so this logs a setup
			// error and adds nothing.
			if( _modulesScreens == null || _modulesScreens.GetOptionsCC(false) == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			if( _decksCC != null)
			{
				_modulesScreens.GetOptionsCC(false).AddSubScreen(
				new OptionsSubScreen() {
					SubScreenId = DecksOptionsSubScreenId,
					TitleShort = new TextOrToken("Decks", "Options_DecksTitleShort"),
					TitleLong = new TextOrToken("Card Decks", "Options_DecksTitle"),
					AddMainWinWindowButtonsToWindowCB = new AddMainWinWindowButtonsToWindowDelegate(_decksCC.AddMainWinWindowButtonsToWindowForLayout),
					StartingCB =  new StartingCallbackDelegate(_decksCC.StartingCB),
					TickCB = new TickCallbackDelegate(_decksCC.TickCB),
					RenderCB = new RenderCallbackDelegate(_decksCC.RenderCB),
					ButtonsCB = new ButtonsCallbackDelegate(_decksCC.ButtonsCallback),
					OptionsMenuClosingCB = new OptionsMenuDoneDelegate(_decksCC.OptionsMenuClosingCB),
				});
			}
		}

		public bool AddScreens() 
		{
			// The result reflects only the main screen registration; adding the options sub-screen
			// reports no failure.
			bool result = true;

			if (!_screens.AddScreen(DecksScreenId, _decksCC)) {
				result = false;
			}

			AddOptionsScreens();

			return result;
		}

		public void ResetAllVars() {
			if (_decksCC != null) {
				_decksCC.RemoveVars();
			}
		}

		public bool CreateGraphics() 
		{
			// Graphics are built only while the decks screen is current; on any other screen this
			// succeeds without loading anything.
			if( _screens.GetCurrentScreen() == DecksScreenId)
			{
				if( _decksCC.CreateGraphics() == false)
				{
					return false;
				}
			}
			return true;
		}

		public void DestroyGraphics() {
			_decksCC.DestroyGraphics();
		}
	}
}
