/*
 * Stands in for a friends screen: opening it logs that it is not implemented and immediately
 * returns to the previous screen. Its queries report no user set up, no connected friends and a
 * null extra id, and its graphics and exit hooks do nothing.
 */
using Engine;
using Engine.GUI;

using Solitaire.Core;

namespace Solitaire.GUI
{
	public class FriendsCC : FriendsCollectionController
	{
		#region init
		public FriendsCC(SolGame game, Screens screens)
			: base(screens)
		{
		}//FriendsCC
		#endregion //init

		#region base overrides
		public override void StartingCB(object extraData)
		{
			Log.ErrorNotImplemented();
			_mwin.GoBackToPreviousScreen();
		}//StartingCB

		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			// Returns false, so this screen handles no buttons.
			return false;
		}//ButtonsCallback

		public override void TickCB()
		{
		}//TickCB

		public override void RenderCB(RenderStage renderStage)
		{
		}//RenderCB
		#endregion //base overrides

		public void AfterUserLoaded()
		{
		}//AfterUserLoaded

		public bool IsUserSetup()
		{
			return false;
		}//IsUserSetup

		public bool DoesUserHaveAnyConnectedFriends()
		{
			return false;
		}//DoesUserHaveAnyConnectedFriends

		public string GetUsersExtraId()
		{
			return null;
		}//GetUsersExtraId

		#region init
		public bool CreateGraphics()
		{
			return true;
		}//CreateGraphics

		public void DestroyGraphics()
		{
		}//DestroyGraphics
		#endregion //init

		public void Exit()
		{
		}//Exit
	}//end class
}//end namespace
