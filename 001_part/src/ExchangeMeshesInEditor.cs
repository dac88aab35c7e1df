/*
 * Edit-mode utility that runs outside play. ChangeMeshes loads the eight asteroid meshes from
 * Resources, then scans every MeshFilter in the scene. It works only on grandchildren of this
 * transform whose shared mesh name matches an asteroid instance name. For each match it replaces
 * both the filter's mesh and the MeshCollider's mesh with the loaded resource.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ExchangeMeshesInEditor : MonoBehaviour {

	public int ver5;

	public bool updateNow;

	virtual public void Update () {

		if(updateNow)
		{
			updateNow = false;

		}

	}


	public string[] names = new string[]{"Asteroid_7"};

	virtual public void ChangeMeshes()
	{

		MeshFilter[] filters = FindObjectsOfType(typeof(MeshFilter)) as MeshFilter[];

		Debug.Log("Found MeshFilters: "+ filters.Length);

		// Slot j-1 holds asteroid j, so asteroids 1 to 8 fill indices 0 to 7.
		Mesh[] meshes = new Mesh[8];

		int j;
		for(j = 1; j < 9; j++){
			meshes[j-1] = Resources.Load("Asteroids/Asteroid_"+j+"_MD") as Mesh;
		}

		foreach(MeshFilter m in filters)
		{

			if(m.transform.parent && m.transform.parent.parent && 
				m.transform.parent.parent == transform)

			{

				var name = m.sharedMesh.name;
				Debug.Log(string.Empty + name);

				// The loop stops at the matching number: "Asteroid_3 Instance" leaves j at 3 and
				// uses meshes[2]. If nothing matches, j ends at 9 and the filter is skipped.
				for( j = 1; j < 9; j++) if(name == "Asteroid_"+j+" Instance") {break;}

				if(j < 9)
				{

					Debug.Log("Found "+ j);

					m.mesh = meshes[j-1];

					var col = m.transform.GetComponent(typeof(MeshCollider)) as MeshCollider;

					if(!col) Debug.LogError("MeshCollider Not Found");
					else col.sharedMesh = meshes[j-1];

				}
			}
		}

	}
}
