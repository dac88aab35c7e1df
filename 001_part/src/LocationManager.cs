/*
 * Manages the current location and builds its surroundings. Start gathers the objects tagged
 * Location, Planet and Star, spawns nebulas around the stars, and loads startLocation. The static
 * methods work through the single instance set in Start, so calling them before Start finds it
 * null. Loading instantiates the location's prefab and finds its Portal. It moves the cube camera
 * to the location and shows nearby planets, stars and nebulas. It lights the scene from the
 * nearest star. Then RenderSkyBox renders two cubemap passes over the next frames and hides all of
 * them again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlanetU {
	public GameObject go;
	public GameObject atm;
	public virtual void Init(GameObject igo) {
		// Only the object is stored; atm is not set here.
		go = igo;
	}
}
[System.Serializable]
public class LocationsManager : MonoBehaviour {
	[System.NonSerialized]
	public static int  startLocation = 100;//current location id
	public  GameObject starlightS;
	public  GameObject starlightN;
	public GameObject spaceBox;
	public GameObject bkgStars;
	public Transform cubeCamera;
	
	public GameObject nebulaPrefab;
	public Material[] nebulaMaterial;
	
	private Location[] loc;
	private PlanetU[] planets;
	private GameObject[] stars;
	private GameObject[] nebulas;
	
	[System.NonSerialized]
	public static float lightIntensityCubemap = 1.2f;
	[System.NonSerialized]
	public static float lightIntensityMission = 1.8f;
	[System.NonSerialized]
	public static float backLightIntensity = 0.7f;
	
	[System.NonSerialized]
	private static int currentID;
	[System.NonSerialized]
	private static int lastID;
	
	[System.NonSerialized]
	private static GameObject currentGO;
	[System.NonSerialized]
	private static Portal portal;
	/// <summary>
	/// Distance to the nearest star found during LoadLocal; RenderSkyBox also uses it as the sun's
	/// temporary scale, then resets it to 500.
	/// </summary>
	private float nearest = 500;
	private Transform theSun;
	
	public int nebulaNum = 2;
	public Vector2 nebulaRadius = new Vector2(20, 50);
	public Vector2 nebulaScale = new Vector2(40, 80);
	[System.NonSerialized]
	private static LocationsManager instance;
	
	
	
	
	public virtual void Awake() {	
	}
	public virtual void Start() {
		instance = this;
		
		// gather all locations between 100-599
		GameObject[] allLoc;
		allLoc =  GameObject.FindGameObjectsWithTag("Location");
		
		loc = new Location[allLoc.Length];
		for(int i = 0; i < allLoc.Length; i++) {
			loc[i] = new Location();
			loc[i].Init(allLoc[i]);
			// The marker objects are switched off; only their positions and names are kept.
			allLoc[i].SetActive(false);
		}
		
		GameObject[] allPln;
		allPln =  GameObject.FindGameObjectsWithTag("Planet");
		planets = new PlanetU[allPln.Length];
		for(int i = 0; i < allPln.Length; i++) {
			planets[i] = new PlanetU();
			planets[i].Init(allPln[i]);
			
		}
		stars =  GameObject.FindGameObjectsWithTag("Star");
		
		GenerateNebulas();
		
		
		Load(startLocation);
	}
	
	
	
	/// <summary>
	/// Linear search returning the first location with the id, or null when none has it.
	/// </summary>
	public static Location GetByID(int id) {
		foreach(Location l in instance.loc) {
			if(l.id == id)
				return l;
		}
		return null;
	}
	public static int GetCurrentID() {
		return currentID;
	}
	public static void AddLocation(int id) {
		Location l = GetByID(id);
		if(l != null)
			l.available = true;
	}
	public static void RemoveLocation(int id) {
		Location l = GetByID(id);
		if(l != null)
			l.available = false;
	}
	
	
	public static Location[] GetLocationsInRange(float range) {
		// Requires currentID to match a gathered location; otherwise curr is null.
		Location curr = GetByID(currentID);
		bool isLong = curr.IsLongRange();
		if(isLong)
			range = 100;
		else
			range = 15;
		
		// The radius actually applied is 1000 units, compared squared.
		range = 1000;
		range *= range;
		
		Location[] result = new Location[instance.loc.Length];
		int counter = 0;
		foreach(Location l in instance.loc) {
			// A long-range current location accepts long-range targets within 1000 units and other
			// targets within 100. Any other current location accepts only non-long-range targets
			// within 100. From 100, a 200 at 300 units passes, but a 105 at 150 does not.
			if(l.available && l != curr && (l.pos - curr.pos).sqrMagnitude < range) {
				
				// long range planets
				if( isLong && l.IsLongRange())
				{}
				//jupiter to jupiter
				else if( !l.IsLongRange() && (l.pos - curr.pos).sqrMagnitude < 100 * 100)
				{}
				
				else
					continue;
				result[counter++] = l;
				// Writes dir and dist into the shared Location objects, so each call overwrites
				// the values from the previous call.
				l.CalculateDirTo(curr);
			}
		}
		// Trimmed to the number of matches.
		Location[] finalArr = new Location[ counter];
		for(int i = 0; i < counter; i++)
			finalArr[i] = result[i];
		return finalArr;
	}
	public static Vector3 DirectionTo(int id) {
		// Both ids must exist when currentID is non-negative and differs from id; otherwise the
		// fixed forward vector (0,0,1) is returned.
		if( currentID >= 0 && currentID != id)
			return (GetByID(id).pos - GetByID(currentID).pos).normalized;
		else
			return new Vector3(0 , 0, 1);
	}
	public static Portal GetPortal() {
		return portal;
	}
	public static void Load( int id) {
		instance.LoadLocal( id);
	}
	public virtual void  LoadLocal(int id) {
		
		Location l = GetByID(id);
		if(l != null) {
			// Cleared first so that a location without a prefab leaves no Portal from the previous
			// one.
			portal = null;
			currentID = id;
			if( !l.prefab)
				l.prefab = Resources.Load("Locations/Location_" + id) as GameObject;
			if(l.prefab != null) {
				
				// Overwrites currentGO; Unload destroys only the instance referenced at the time
				// it runs.
				currentGO = (GameObject)Instantiate(l.prefab);
				portal = (Portal)currentGO.GetComponentInChildren(typeof(Portal));
			}
		}
		else {
			// An unknown id still becomes currentID, but the camera, lights and sky are left
			// unchanged.
			currentID = id;
			Debug.LogError("Location not found ID=" + id);
			return;
		}
		// The skybox is rendered from the location's position.
		cubeCamera.position = l.pos;
		
		//PLANETS
		float maxPlanetDist = 20;
		float minPlanetDist = 2;
		foreach(PlanetU p in planets) {
			Vector3 vect = p.go.transform.position - l.pos;
			var dist = vect.magnitude;
			// Only planets within 20 units of the location are shown.
			if( dist > maxPlanetDist) {
				p.go.SetActive(false);
				continue;
			}
			else {
				p.go.SetActive(true);
			}
		}
		//STARS
		float maxStarDist = 500;
		float minStarDist = 4000;
		starlightS.SetActive(false);
		// With nearest reset to 500, the sun must be closer than 500 units; a star at exactly 500
		// is shown but never chosen. If no star qualifies, starlightS stays off and theSun keeps
		// its earlier value.
		nearest = 500;
		foreach(GameObject p in stars) {
			Vector3 vect = p.transform.position - l.pos;
			var dist = vect.magnitude;
			
			if( dist > maxStarDist) {
				p.SetActive(false);
				continue;
			}
			else {
				p.SetActive(true);
				
				// Each visible star is turned to face the location.
				p.transform.LookAt(l.pos);
				
				if(dist < nearest) {
					nearest = dist;
					theSun = p.transform;
					
					Star stSc =(Star)theSun.gameObject.GetComponent(typeof(Star));
					if(!stSc) Debug.LogError("Missing Star script on  object: " +  theSun.gameObject.name);
					
					starlightS.SetActive(true);
					starlightS.transform.rotation = p.transform.rotation;
					((Light)starlightS.GetComponent(typeof(Light))).color = stSc.lightColor;
					((Light)starlightS.GetComponent(typeof(Light))).intensity = lightIntensityCubemap;
					
					
					starlightN.SetActive(true);
					starlightN.transform.rotation = starlightS.transform.rotation;
					// The fill light points the opposite way from the sun light. Its color times
					// backLightIntensity, 0.7 by default, becomes the global _lightAmbient shader
					// color.
					starlightN.transform.Rotate(0, 180, 0);
					
					Shader.SetGlobalColor("_lightAmbient", ((Light)starlightN.GetComponent(typeof(Light))).color * backLightIntensity);
				}
			}
		}
		
		//NEBULAS
		float maxNebDist = 850;
		float minNebDist = 1;
		foreach(GameObject p in nebulas) {
			Vector3 vect = p.transform.position - l.pos;
			var dist = vect.magnitude;
			// Every nebula is switched off first, and only those between 1 and 850 units are
			// switched back on.
			p.SetActive(false);
			
			if( dist > maxNebDist || dist < minNebDist) {
				continue;
			}
			else {
				p.SetActive(true);
				p.transform.LookAt(cubeCamera);
				// Each load also gives each visible nebula a fresh random roll around its facing
				// axis.
				p.transform.Rotate(0, 0, Rnd.R(0, 360));
			}
			
		}
		
		
		StartCoroutine(RenderSkyBox());
		
		
	}
	public virtual IEnumerator RenderSkyBox() {
		bkgStars.SetActive(true);
		bkgStars.transform.position = cubeCamera.position;
		yield return null;
		
		// The cast makes 0 go to SendMessage's object overload; a plain 0 literal would bind to
		// SendMessageOptions. The literal 1 below has no such conversion.
		spaceBox.SendMessage("RenderCubemap", (object)0);
		
		yield return null;
		
		Vector3 tmpScale = theSun.localScale;
		// For the second pass only, the sun is scaled to its distance, e.g. 120 units away gives a
		// scale of 120; its scale is restored right after.
		theSun.localScale = new Vector3(1,1,1) * nearest;
		
		spaceBox.SendMessage("RenderCubemap", 1);
		
		theSun.localScale = tmpScale;
		nearest = 500;
		
		
		yield return null;
		
		// After both passes, everything used for the cubemap is hidden again and the sun light
		// switches to the mission intensity.
		bkgStars.SetActive(false);
		
		foreach(GameObject p in nebulas)
			p.SetActive(false);
		
		foreach(GameObject p in stars)
			p.SetActive(false);
		
		foreach(PlanetU p in planets)
			p.go.SetActive(false);
		
		((Light)starlightS.GetComponent(typeof(Light))).intensity = lightIntensityMission;
		starlightN.SetActive(false);
	}
	public static void Unload() {
		if(currentGO)
			Destroy(currentGO);
		// currentID becomes -1, which DirectionTo reads as no current location.
		currentID = -1;
	}
	private void  GenerateNebulas() {
		// nebulaNum clones per star; star s, clone i sits at index s*nebulaNum+i, so with 2 per
		// star, star 1 fills indices 2 and 3.
		nebulas = new GameObject[stars.Length * nebulaNum];
		for(int s = 0; s < stars.Length; s++) {
			GameObject star = stars[s];
			
			Star sScr = (Star)star.GetComponent(typeof(Star));
			
			Vector3 centerP = star.transform.position;
			for(int i = 0; i < nebulaNum; i++) {
				int idx = s * nebulaNum + i;
				nebulas[idx] = (GameObject)Instantiate(nebulaPrefab , centerP, Quaternion.identity);
				// A random yaw and a pitch within ±90 degrees, then a push along forward, place
				// each clone at a random point on a shell around the star.
				nebulas[idx].transform.Rotate(0, Rnd.R(0, 360), 0);
				nebulas[idx].transform.Rotate(Rnd.R(-90, 90), 0, 0);
				
				
				float dist = Rnd.R(nebulaRadius.x, nebulaRadius.y);
				nebulas[idx].transform.position += nebulas[idx].transform.forward * dist;
				
				dist -= nebulaRadius.x;
				dist /= (nebulaRadius.y - nebulaRadius.x);
				// Normalised shell distance times 3. With radius 20–50, a push of 25 gives 0.5,
				// scale 60 and alpha 0.5; pushes of 30 or more give 1, scale 80 and alpha 0.3.
				dist *= 3;
				// Clamped to 1, so the scale never goes past nebulaScale.y.
				dist = Mathf.Clamp(dist, 0f, 1f);
				
				
				float scaleXY = 1f;
				scaleXY = nebulaScale.x +  dist * (nebulaScale.y - nebulaScale.x);
				
				
				nebulas[idx].transform.localScale = new Vector3(scaleXY, scaleXY, scaleXY);
				// Sets one of the properties _T1 to _T4, chosen by idx % 4, to 1 on the clone's
				// own material instance.
				nebulas[idx].GetComponent<Renderer>().material.SetFloat("_T" + (1 + idx % 4), 1);
				
				Color col = Color.Lerp(sScr.nebulaColor1, sScr.nebulaColor2, Rnd.R(0f, 1f));
				// Alpha falls with distance but never below 0.3.
				col.a = Mathf.Clamp(1 - dist, 0.3f, 1f);
				nebulas[idx].GetComponent<Renderer>().material.SetColor("_Color", col);
				
				nebulas[idx].transform.parent = this.transform;
			}
		}
		// The prefab is switched off only after cloning, so the clones keep their active state.
		nebulaPrefab.SetActive(false);
	}
}
