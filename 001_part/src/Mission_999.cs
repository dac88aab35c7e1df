/*
 * An empty mission. It sets the start location (101 by default) before its first yield. One frame
 * later, it sets exploration music and the maximum number of rockets, turns navigation off, and
 * puts the player at start with its rotation, finishing at speed 1.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class Mission_999 : MonoBehaviour
{
	[Header("Empty mission script")]
	public Transform start;

	public int location;

	public Mission_999()
	{
		location = 101;
	}

	public virtual void Start()
	{
		StartCoroutine(Flow());
	}

	public virtual IEnumerator Flow()
	{
		LocationsManager.startLocation = location;
		yield return null;
		MusicManager.SetType(MusicType.exploration);
		Player.SetMaxRockets();
		Navigation.Disable();
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		Player.SetSpeed(0.5f);
		Player.SetSpeed(1f);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
