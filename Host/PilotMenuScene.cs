// The pilot menu's ship upgrade and crew screens.
using UnityEngine;

static partial class Scenes
{
	static void PilotMenuExtras(GameObject menu, MenuControl control)
	{
	}
}
