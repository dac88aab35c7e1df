/*
 * Plain data for one hit: the damage amount, the weapon, its issuer and the world point of impact.
 */
using UnityEngine;

[System.Serializable]
public class DamageInfo {

	public float damage;
	public Weapon weapon;
	public WeaponIssuer issuer;
	public Vector3 point;


}
