// The prefabs that the game loads through Resources.Load, registered as the engine's Resources
// folder would hold them; each is built when first loaded, with only the fields its scripts read.
// Prefabs that a scene or another prefab names directly (a missile, a ship of a squadron) are
// assets too: the stand-in makes assets only through Resources, so they are registered the same
// way, under plain paths of their own.
using System;
using UnityEngine;

static partial class Prefabs
{
	public static void Register()
	{
		RegisterSpace();
		RegisterMissions();
		RegisterBattle();
		RegisterHelpers();
	}

	static void Add(string path, Func<UnityEngine.Object> build) { Engine.AddResource(path, build); }

	/// <summary>The registered prefab of that path (built on first use).</summary>
	public static GameObject Get(string path) { return Resources.Load(path) as GameObject; }
}
