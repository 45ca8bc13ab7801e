/*
 * Adds nothing to its debug base controller; it only forwards the screens collection.
 */
using Engine;
using Engine.GUI;
using BrasaRix;
using Solitaire.Core;

namespace Solitaire.GUI
{
	public class DebugCC : DebugCollectionController
	{


public DebugCC(Engine.GUI.Screens screens)
: base(screens)
{
}


	}
}
