/*
 * Keeps a global registry of Hull components in one static array and answers targeting queries
 * over it. Add puts a hull into the first empty slot and grows the array when none is free. Every
 * query walks all slots in order and skips nulls. Before the first Add, queries return null, false
 * or zero. Party filters test bitwise overlap, so a hull matches when it shares any flag with the
 * requested party mask.
 */
using System;
using UnityEngine;

[Serializable]
public class ShipsManager : MonoBehaviour  {

	/// <summary>
	/// The static methods share this array. It starts at 16 slots on the first Add and only ever
	/// grows.
	/// </summary>
	[NonSerialized]
	private static Hull[] ship;
	
	/// <summary>
	/// A slot holding null is reused. So is a destroyed Hull, because Unity compares destroyed
	/// objects equal to null. A new hull can therefore land before hulls that were added earlier.
	/// </summary>
	public static void Add( Hull hull ) {
		if( ship == null )
			ship = new Hull[16];
		
		for( int i=0; i<ship.Length; i++ )
			if( ship[i] == null ) {
			ship[i] = hull;
			return;
			}
		
		// When every slot is taken, the array grows by 8. For example, 16 becomes 24, the old
		// entries are copied across, and the new hull lands at index 16.
		Hull[] tmp = ship;
		ship = new Hull[ tmp.Length+8 ];
		for( int i=0; i<tmp.Length; i++ )
			ship[i] = tmp[i];
		
		ship[tmp.Length] = hull;
	}

	/// <summary>
	/// Returns the first match in slot order, not the nearest or best aimed one. minDot is the cosine
	/// threshold against canonDir, and range is a plain distance.
	/// </summary>
	public static GameObject GetShip( Vector3 canonPos, Vector3 canonDir, float minDot, eParty party, bool player_only, float range ) {
		if( ship == null )
			return null;
		
		// Range and distances are both compared squared, so range 50 becomes 2500.
		range *= range;
		foreach( Hull hull in ship ) {
			if( hull == null )
				continue;
			// A hull flagged dontTarget is still eligible when its party is friend.
			if( hull.gameObject != null )
				if( !hull.dontTarget || hull.party == eParty.friend )
					if( hull.gameObject.activeInHierarchy && (hull.party&party) > 0 ) {
					if( !player_only && hull.onlyForPlayer == true )
						continue;
					if( hull.immune )
						continue;
					
					Vector3 pos = hull.gameObject.transform.position-canonPos;
					// pos points from the cannon to the hull, so a positive dot with the hull's up
					// axis means the cannon is below it. Such hulls can only be picked from their
					// up side.
					if( hull.targetUpOnly && Vector3.Dot( hull.gameObject.transform.up, pos ) > 0 )
						continue;
					
					if( pos.sqrMagnitude < range ) {
						pos = Vector3.Normalize( pos );
						if( Vector3.Dot( canonDir, pos ) > minDot )
							return hull.gameObject;
					}
				}
		}
		
		return null;
	}

	/// <summary>
	/// Returns the nearest eligible hull other than myShip. Unlike GetShip, hulls marked
	/// onlyForPlayer are always skipped here.
	/// </summary>
	public static GameObject GetShipInRange( Vector3 pos, float range, GameObject myShip, eParty party ) {
		if( ship == null )
			return null;

		GameObject cur = null;
		range *= range;
		foreach( Hull hull in ship ) {
			if( hull != null )
				if( !hull.dontTarget || hull.party == eParty.friend )
					if( hull.gameObject.activeInHierarchy && (hull.party&party) > 0 && hull.gameObject != myShip ) {
					if( hull.onlyForPlayer == true )
						continue;
					if( hull.immune )
						continue;
					
					float sqrDistance = (hull.gameObject.transform.position-pos).sqrMagnitude;

					if( sqrDistance < range ) {
						// range shrinks to each hit, so a later hull must be strictly closer. With
						// range 100 (10000 squared), a hull at squared distance 2500 wins, and the
						// next must be under 2500. Ties keep the earlier slot.
						range = sqrDistance;
						cur = hull.gameObject;
					}
				}
		}
		
		return cur;
	}

	/// <summary>
	/// bestDot rises to each better dot product, so the hull closest to the aim direction within 1000
	/// units (1000000 squared) wins.
	/// </summary>
	public static Hull GetBestHullForInfoCursor( Vector3 canonPos, Vector3 canonDir, float bestDot, eParty party ) {
		if( ship == null )
			return null;

		Hull bestHull = null;
		foreach( Hull hull in ship ) {
			if( hull != null && hull.addToInfoCursor )
				if( hull.gameObject.activeInHierarchy && (hull.party&party) > 0 ) {
					Vector3 pos = hull.gameObject.transform.position-canonPos;
					if( hull.targetUpOnly && Vector3.Dot( hull.gameObject.transform.up, pos ) > 0 )
						continue;
					
					if( pos.sqrMagnitude < 1000000 ) {
						pos = Vector3.Normalize( pos );
						float v = Vector3.Dot( canonDir, pos );
						if( v > bestDot ) {
							bestDot = v;
							bestHull = hull;
						}
					}
				}
		}

		return bestHull;
	}

	/// <summary>
	/// Here and in GetShipsCount, a registered matching hull counts on its slot alone. Active
	/// state, immunity and targeting flags are not checked.
	/// </summary>
	public static bool IsAnyShipAlive( eParty party ) {
		if( ship == null )
			return false;
		
		foreach( Hull hull in ship )
			if( hull != null && (hull.party&party) > 0 )
				return true;
		
		return false;
	}


	public static int GetShipsCount( eParty party ) {
		int count = 0;
		if( ship == null )
			return count;

		foreach( Hull hull in ship )
			if( hull != null && (hull.party&party) > 0 )
				count++;

		return count;
	}
}
