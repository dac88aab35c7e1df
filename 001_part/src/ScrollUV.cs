/*
 * Scrolls the main texture offset by scrollSpeed per second of game time.
 */
using UnityEngine;

[System.Serializable]
public class ScrollUV : MonoBehaviour
{
	public Vector2 scrollSpeed = new Vector2( 0, 1 );
	private Renderer rend;

	public void Start ()
	{
		rend = GetComponent<Renderer>();
	}

	public void Update ()
	{
		rend.material.SetTextureOffset ("_MainTex", Time.time * scrollSpeed);
	}
}
