// The offer wall of the main menu.
using UnityEngine;

static partial class Scenes
{
	static void OfferWallObjects(MainMenu menu, GameObject camera)
	{
	}
}
