/*
 * One frame after start, sends the message orderName with paramObject to this object's components.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SendShipOrder : MonoBehaviour
{
	public string orderName;
	public GameObject paramObject;
	public IEnumerator Start () {
		yield return null;
		gameObject.SendMessage( orderName, paramObject);
	}

}
