/*
 * Gives each mission item's sphere a random rotation and, in VR, orients its number and title
 * labels using the world origin. LookAt aims each label's forward axis at the origin; adding 180
 * to y turns the label around, and negating x mirrors its pitch. The title uses the number's up
 * vector as its hint.
 */
using UnityEngine;

[System.Serializable]
public class MissionItem : MonoBehaviour {
	
	public GameObject visibleSphere;
	public TextMesh textNumber;
	public TextMesh textTitle;
	

	public virtual void Start () {		
		visibleSphere.transform.localEulerAngles = new Vector3(Rnd.R(0,360), Rnd.R(0,360), Rnd.R(0,360));
		
		if( Player.VR ){
			textNumber.transform.LookAt(Vector3.zero, textNumber.transform.up);
			Vector3 numberAngles = textNumber.transform.localEulerAngles;
			numberAngles.y += 180;
			textNumber.transform.localEulerAngles = numberAngles;
			numberAngles = textNumber.transform.localEulerAngles;
			numberAngles.x *= -1;
			textNumber.transform.localEulerAngles = numberAngles;
			
			textTitle.transform.LookAt(Vector3.zero, textNumber.transform.up);
			Vector3 titleAngles = textTitle.transform.localEulerAngles;
			titleAngles.x *= -1;
			textTitle.transform.localEulerAngles = titleAngles;
			titleAngles = textTitle.transform.localEulerAngles;
			titleAngles.y += 180;
			textTitle.transform.localEulerAngles = titleAngles;
		}
	}
}
