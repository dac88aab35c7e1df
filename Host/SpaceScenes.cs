// The flying scenes: "space" (a mission) and "SpaceBattle".
using UnityEngine;

static partial class Scenes
{
	static void Space()
	{
	}

	static void SpaceBattleScene()
	{
	}
}
