/*
 * Wraps a RecommendCC controller and registers it with the screen manager under the RECM id, so
 * callers can open the recommendation screen with startup data. AddScreen must succeed before
 * GotoScreen is called. A failed AddScreen discards the controller, so later GotoScreen calls
 * report it as not set up.
 */
using Engine;
using Engine.GUI;
using static BrasaRix.GameAds;
using BrasaRix.ContactsGUI;

namespace BrasaRix.RecommendGUI
{
	public class RecommendScreen
	{
		public static readonly FourCharId RecommendScreenId = new FourCharId("RECM");

		private Screens _screens;
		private RecommendCC _recCC;


		public RecommendScreen(Screens screens, ContactsScreens contactsScreens, RecommendCC.GetUserNameDelegate getUserNameDelegate, 
			GameId callerGameId, float callerVersion, Engine.Encryption encryption, Contacts optionalContacts)
		{
			_screens = screens;
		
			_recCC = new RecommendCC(screens, contactsScreens, getUserNameDelegate, callerGameId, callerVersion, encryption, optionalContacts);
		}

		public bool AddScreen()
		{
			if (_screens == null || _recCC == null)
			{
				Log.ErrorNotSetup(null);
				return false;
			}

			if (!_screens.AddScreen(RecommendScreenId, _recCC))
			{
				_recCC = null;
				return false;
			}

			return true;
		}

		public bool GotoScreen(RecommendCC.StartupCBData startupCBData, RecommendCC.ScreenDoneDelegate doneCB = null)
		{
			if (_recCC == null || _screens == null)
			{
				Log.ErrorNotSetup(null);
				return false;
			}

			if (!_screens.AreOn())
			{
				Log.Error("Screens are not on.");
				return false;
			}

			// A null callback keeps any callback set earlier.
			if (doneCB != null)
			{
				_recCC.SetOnDoneCB(doneCB);
			}
			
			_screens.GotoScreen(RecommendScreenId, startupCBData);
			return true;
		}
	}
}
