// The objects of the scene "SpaceBattle" beside the ship and the map: the SpaceBattle object with
// the ships, station, asteroids and crates it places, and its eight sectors (its children in
// sectorParent), lying on a ring around the player, who starts at its centre.
using UnityEngine;

static partial class Scenes
{
	static void BattleObjects()
	{
		var battle = Make.Add<SpaceBattle>("SpaceBattle");
		battle.location = new[] { 101, 103, 104, 105 };
		battle.minorShips = new[] { Prefabs.Get("Ships/Fighter") };
		battle.stations = new[] { Prefabs.Get("SpaceBattle/Station") };
		battle.shieldPrefab = Prefabs.Get("Drops/PowerCell");
		battle.rocketPrefab = Prefabs.Get("Drops/Rockets");
		battle.boxesPrefab = Prefabs.Get("SpaceBattle/Boxes");
		battle.asteroids = new[] { Prefabs.Get("SpaceBattle/Asteroid") };
		battle.sectorParent = Make.Obj("Sectors").transform;
		for (int i = 0; i < 8; i++)
		{
			Transform sector = Make.Obj("Sector" + i, battle.sectorParent.gameObject).transform;
			sector.position = Quaternion.Euler(0f, i * 45f, 0f) * new Vector3(0f, 0f, 1000f);
			sector.localScale = Vector3.one * 400f;
		}
	}
}
