/*
 * One breakable piece. It is held kinematic until it explodes. Explosion spawns an effect sized by
 * the piece's mesh, then JustExplosion frees the body and launches it with a small random spin.
 * OnDestroyObjective counts down objectivesToExplode and blows the piece once the last objective
 * is reported. Pieces farther than 6000 units from the origin destroy themselves.
 */
using UnityEngine;
using System.Collections;



[System.Serializable]
public class DestructionPart : MonoBehaviour {

	private Rigidbody rb;
	private float addForce = 20;
	private Collider col;

    private Mesh partMesh;

	public Vector3 forceVector;
	public GameObject explPrefab;
	public Collider[] ignoreCollision;

	public float explosionForce = 5000.0f;
	public float explosionRadius = 200.0f;
	public int objectivesToExplode;
	public bool debugExplodeNow;

	virtual public void Awake () {
	
		rb = GetComponent(typeof(Rigidbody)) as Rigidbody;
		col = GetComponent(typeof(Collider)) as Collider;

		partMesh = (GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;

		// The piece stays kinematic, and so is unaffected by physics, until JustExplosion releases
		// it.
		rb.isKinematic = true;
	
	}


	virtual public void Start () {
		
		if(ignoreCollision != null && col)
		{
			for(var i = 0; i < ignoreCollision.Length; i++)
			{
				Physics.IgnoreCollision(col, ignoreCollision[i]);
			}
		}
	}
	

	virtual public void Update () {
	
		// This compares squared distance against 6000 squared.
		if(transform.position.sqrMagnitude > 6000*6000)
		{
			Destroy(this.gameObject);
		}

		if(debugExplodeNow)
		{
			Explosion(Vector3.zero);
			debugExplodeNow = false;
		}

	}

	virtual public void SetForce(float force)
	{
		explosionForce = force;
	}

	virtual public void Explosion(Vector3 point)
	{


		if(explPrefab)
		{

			FX_Manager.Get(explPrefab, transform.position, 
				new Vector3(1,1,1), partMesh.bounds.size);


		}

		JustExplosion(point);
	}

	virtual public void JustExplosion(Vector3 point)
	{

		rb.isKinematic = false;

		float value = 0.2f;

		// With a zero forceVector the piece flies straight away from the blast point: a piece at
		// (10,0,0) and a point at the origin get velocity (20,0,0). Otherwise forceVector is
		// scaled by 20 without being normalised.
		if(forceVector.magnitude == 0) rb.velocity = (transform.position - point).normalized * 20; else 
		rb.velocity = forceVector * 20;
		
		rb.angularVelocity = new Vector3(Rnd.R(-value, value), Rnd.R(-value, value), Rnd.R(-value, value));
	}


	virtual public IEnumerator OnDestroyObjective(GameObject go)
	{

		// A counter that is already zero ignores further messages, so it never goes negative.
		if(objectivesToExplode == 0) yield break;

		if(--objectivesToExplode == 0)
		{

			// Waits one frame before exploding, where the objective was: it may be gone by then.
			Vector3 point = go.transform.position;
			yield return null;

			Explosion(point);

			if(go)
			{
				// Detaching first keeps this piece from being destroyed along with go, in case go
				// is one of its ancestors.
				transform.parent = null;

				Destroy(go);
			}

		}

	}

	virtual public void OnCollisionEnter (Collision other) 
	{

	}
}
