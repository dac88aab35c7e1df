// The prefabs that the game loads through Resources.Load, registered as the engine's Resources
// folder would hold them; each is built when first loaded, with only the fields its scripts read.
using UnityEngine;

static partial class Prefabs
{
	public static void Register()
	{
	}
}
