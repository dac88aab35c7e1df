/*
 * Builds the mission map by cloning a template item at the child positions of positions, one clone
 * per unlocked mission. The template is active only while cloning, so the clones start active.
 * Each clone gets its index as the button parameter, a 1-based number label, a translated title
 * key, and a line to the next position.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissionSelectBuilder : MonoBehaviour {
	
	public GameObject prefab;
	public int displayAtOnce;
	public Transform positions;
	
	private int page;
	private int maxPages;
	private float sphereSize = 0.25f;	
	

	public MissionSelectBuilder () {
		displayAtOnce = 5;
	}
	
	public virtual void Awake () {
		BuildList();
	}
	
	
	public virtual void Start () {
	}
	
	
	public virtual void BuildList(){
		
		prefab.SetActive(true);
		
		maxPages = (int)Mathf.Ceil(Profile.maxMission/6f)-1;
		
		// Calculamos la página actual a mostrar:
		page = (int)Mathf.Ceil(((Profile.currentMissionIndex)+1)/6f)-1;
		page=0;
		
		// With page at 0, index equals i. The inclusive bound gives displayAtOnce + 1 items, and a
		// locked game stops after index 3.
		for( int i = 0; i <= displayAtOnce; i++ ){
			
			int index = i + (page*displayAtOnce);
			
			if( index < Profile.maxMission ){

				if (index >= positions.childCount){
					break;
				}
				
				if( index > 3 ){
					if( !Profile.IsGameUnlocked() ){
						break;
					}
				}
				
				GameObject itemObject = Instantiate(prefab, this.transform);		
				
				LinePath path = (LinePath) itemObject.GetComponent(typeof(LinePath));
				MissionItem item = (MissionItem) itemObject.GetComponent(typeof(MissionItem));
				
				itemObject.transform.position = positions.GetChild(index).position;
				
				if( index+1 < positions.childCount && index+1 < Profile.maxMission ){
					
					if( index >= 3 && !Profile.IsGameUnlocked() ){
				
					} else {
						Vector3 dirToNextPos = (positions.GetChild(index+1).position - positions.GetChild(index).position);
						float lineLenght = dirToNextPos.magnitude;
			
						// Moving both ends by sphereSize along the direction makes the line run
						// between the edges of the two spheres rather than their centres.
						path.lineStart.transform.position += dirToNextPos.normalized * sphereSize;
						path.lineEnd.transform.position += (dirToNextPos.normalized*lineLenght) - (dirToNextPos.normalized*sphereSize);
					}
				}
				
				itemObject.SendMessage("MUI_SetFunctionParam",index);
				
				item.textNumber.text = String.Empty+(index+1);
				item.textTitle.text = "tMission"+MissionSelect.GetMissionNumber(index);
				
				item.textTitle.SendMessage("TranslateFromStart");
			}
		}
		
		prefab.SetActive(false);
	} 	
}
