/*
 * Stands in for a friends list screen: opening it logs that it is not implemented and returns to
 * the previous screen, and it handles no buttons.
 */
using Engine;
using Engine.GUI;

using Solitaire.Core;

namespace Solitaire.GUI
{
	public class FriendsListCC : FriendsListCollectionController
	{
		#region init
		public FriendsListCC(SolGame game, Screens screens)
			: base(screens)
		{
		}//FriendsListCC
		#endregion //init

		#region base overrides
		public override void StartingCB(object extraData)
		{
			Log.ErrorNotImplemented();
			_mwin.GoBackToPreviousScreen();
		}//StartingCB

		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			return false;
		}//ButtonsCallback

		public override void TickCB()
		{
		}//TickCB

		public override void RenderCB(RenderStage renderStage)
		{
		}//RenderCB
		#endregion //base overrides
	}//end class
}//end namespace
