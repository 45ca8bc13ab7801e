using System;
using Engine;
using Engine.GUI;
using BrasaRix;

using Solitaire.Core;


namespace Solitaire.GUI
{
public class DesignerCC : DesignerCollectionController
{


public DesignerCC(Engine.GUI.Screens screens) : base(screens)
{
}

/// <summary>
/// Always reports success, since there are no graphics to create.
/// </summary>
public bool CreateGraphics()
{
	return true;
}


public void DestroyGraphics()
{
}








public override void StartingCB(Object extraData = null)
{
}




/// <summary>
/// Returns false for every button, so all clicks are left to other handlers.
/// </summary>
override public bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
{
return false;
}


/// <summary>
/// Called by the Game Screen tick routine to
/// execute any regular processing that the
/// controller has to do when one of its screens
/// is visible and active.
/// </summary>
public override void TickCB()
{
}



/// <summary>
/// Called by the Sceen Draw function.
/// </summary>
public override void RenderCB(Engine.GUI.RenderStage renderStage)
{
}
	}
}
