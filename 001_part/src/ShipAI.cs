/*
 * Drives an AI ship through timed coroutines that pick enemy targets, steer around obstacles, turn
 * back toward the world origin when far out, follow a node path and shuttle cargo between two
 * holders. Awake caches the sibling components, Start hands this object to the ShipEngine and may
 * begin a path, and OnEnable runs AfterJumpSetup to restart the polling loops. All steering goes
 * through engine calls, and engine.hold pauses movement during cargo handling and at the end of a
 * non-looping path. Path and cargo work share pathIdx, pathReverse and cargoDirection, which
 * OnPositionReached flips on arrival while no path is being followed, and that flip wakes CargoCo.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShipAI : MonoBehaviour {
	public int crewMemberID;
	public Cannon cannon;
	
	public bool findTargets = true;
	public bool findCollision = true;
	public bool hitVurnelable = true;
	
	[Header("Path Config")]
	public bool followPath = false;
	public bool loopPath = false;
	public ShipPath pathParent;
	public Transform startFromNode;
	public bool pathReverse = false;
	
	public GameObject listener;
	
	Hull _hull;
	public virtual Hull hull { get { return _hull; } }
	ShipEngine _engine;
	public virtual ShipEngine engine { get { return _engine; } }
	
	GameObject target;
	GameObject lastTarget;
	/// <summary>
	/// Set once a non-null target has been seen, so that ForceTarget reacts one extra time after
	/// the target becomes null.
	/// </summary>
	bool gotLastNotNull = false;
	
	/// <summary>
	/// -1 means no current node; SetPathIndex(-1) steers toward the world origin.
	/// </summary>
	int pathIdx = -1;
	bool pathCoroutine = false;
	
	CargoHolder fromCargo;
	CargoHolder toCargo;
	
	/// <summary>
	/// -1 while travelling empty to the source holder and 1 while travelling loaded to the
	/// destination; the flip on arrival selects the load or unload branch in CargoCo.
	/// </summary>
	int cargoDirection = 1;
	CargoHolder cargoHolder;
	bool cargoCoroutine = false;
	Vector3 cargoPos;
	Vector3 cargoHelpPos;
	
	CargoHolder tempCargoHolder;
	Cargo tempCargo;
	/// <summary>
	/// Number of attach attempts made per load, and the count passed to DetachCargo on unload.
	/// </summary>
	int cargoAttachCount = 1;
	
	
	Vector3 meshSize;
	
	bool startPathReverse;
	CrewMemberBehaviour crewBehaviour;
	
	
	public virtual void Awake () {
		_hull = GetComponent(typeof(Hull)) as Hull;
		_engine = GetComponent(typeof(ShipEngine)) as ShipEngine;
		cargoHolder = GetComponent(typeof(CargoHolder)) as CargoHolder;
		
		if(!engine)
			Debug.LogError(transform.name+" missing ShipEngine script");
			
		if(!cannon)
			cannon = GetComponent(typeof(Cannon)) as Cannon;
		
		startPathReverse = pathReverse;
		
		var meshCollider = GetComponent(typeof(MeshCollider)) as MeshCollider;
		if(meshCollider)
			meshSize = meshCollider.bounds.size;
		
		if(crewMemberID > 0)
			crewBehaviour = GetComponent(typeof(CrewMemberBehaviour)) as CrewMemberBehaviour;
	}
	
	public virtual void Start () {
		if(!engine)
			return;
		
		engine.SetShipAI(this);
		
		if(followPath)
			StartCoroutine(StartPath());
	}
	
	/// <summary>
	/// Tracks whether TurnBack(true) is active, so the engine is only called when the state
	/// changes.
	/// </summary>
	bool turnBack = false;
	public virtual void AfterJumpSetup () {
		StartCoroutine(FindCollisionThreadCo());
		StartCoroutine(FindTargetCo());
		StartCoroutine(TurnBackCo());
		
		cargoCoroutine = false;
		
		if(pathCoroutine)
			StartCoroutine(PathFollowing());
	}

	public virtual void OnEnable () {
		AfterJumpSetup();
	}
	
	public virtual IEnumerator FindCollisionThreadCo () {
		// Half the diagonal of the mesh bounds; this stays zero when there is no MeshCollider.
		float castSize = meshSize.magnitude / 2;
		// Corvettes and transporters sphere-cast every 0.31 s over a range equal to the current
		// speed. This loop never exits, so the proximity loop below runs only for other hull
		// types.
		if(hull.type == hullType.Corvette || hull.type == hullType.Transporter) {
			while(true) {
				yield return new WaitForSeconds(0.31f);
				
				if(!findCollision)
					continue;
				
				float castRange = engine.GetCurrentSpeed();
				
				RaycastHit hit = new RaycastHit();
				Vector3 p1 = engine.frontCollidePoint.position;
				if(Physics.SphereCast(p1, castSize, transform.forward, out hit, castRange)) {
					// Skipping here leaves the previous avoidance target in place rather than
					// clearing it.
					if(hull.type == hullType.Transporter && hit.collider.gameObject.tag == "Cargo")
						continue;
					
					engine.AvoidCollision(hit.collider.gameObject);
				} else {
					engine.AvoidCollision(null);
				}
			}
		}
		
		while(true) {
			// The poll interval shrinks as speed grows, e.g. a speed of 35 gives a check every 2
			// s.
			yield return new WaitForSeconds(70/engine.speed);
			
			if(!findCollision)
				continue;
			
			if(crewMemberID > 0 && !target) {
				engine.AvoidCollision(null);
				continue;
			} 
			
			// Looks ahead three times the current speed and considers ships of every party.
			GameObject colisionTarget = ShipsManager.GetShipInRange(engine.frontCollidePoint.position, engine.GetCurrentSpeed()*3, gameObject, eParty.all);
			engine.AvoidCollision(colisionTarget);
		}
	}
		
	public virtual IEnumerator FindTargetCo () {
		// The delay is drawn once per coroutine start, so ships search at different moments.
		float delaySec = Random.Range(2f, 3f);
		while(true) {
			yield return new WaitForSeconds(delaySec);
			
			if(!findTargets)
				continue;
			
			// A null result is passed on as well, which clears the target.
			GameObject nearest = ShipsManager.GetShipInRange(engine.frontCollidePoint.position, 4000, gameObject, (eParty)(3-(int)hull.party) );
			ForceTarget(nearest);
		}
	}
	
	/// <summary>
	/// Reacts only on a change, plus one repeat after losing a target. For the calls A, null, null:
	/// the first null differs from A, and gotLastNotNull stays true because lastTarget was A. The
	/// second null matches the extra clause and clears the flag, so any later null calls do
	/// nothing.
	/// </summary>
	public virtual void ForceTarget (GameObject go) {
		target = go;
		if(cannon)
			cannon.SetTarget(target);
		
		if(target != lastTarget || ( gotLastNotNull && lastTarget == null && target == null ) ) {
			if(crewMemberID != 0) {
				if(target != null) {
					PilotVoiceManager.Play( ePilotVoiceType.attack );
					engine.TowardShip(target);
				} else {
					crewBehaviour.UpdateFollowing();
				}
			} else {
				engine.TowardShip(target);
			}
			
			if(target != null)
				gotLastNotNull = true;
			else if(gotLastNotNull && lastTarget == null)
				gotLastNotNull = false;
				
			lastTarget = target;
		}
	}
	
	public virtual IEnumerator TurnBackCo () {
		for(;;) {
			yield return new WaitForSeconds(5);
			
			// Squared distances avoid a square root. The gap between 2500 and 3000 keeps the state
			// from toggling on every check near one radius.
			if(turnBack && transform.position.sqrMagnitude < 2500*2500) {
				engine.TurnBack(false);
				turnBack = false;
			} else if(!turnBack && transform.position.sqrMagnitude > 3000*3000) {
				engine.TurnBack(true);
				turnBack = true;
			}
		}
	}
	
	
	/// <summary>
	/// Waits one frame after computing nodes, then starts at the first node, or the last when
	/// reversed, or at startFromNode's sibling index. The pathCoroutine flag keeps to one
	/// PathFollowing loop.
	/// </summary>
	public virtual IEnumerator StartPath () {
		if(pathParent.pathNodes == null)
			pathParent.CalculatePath();
		
		yield return null;
		
		if(!startFromNode) {
			SetPathIndex(!pathReverse ? 0 : pathParent.pathNodes.Length - 1);
		} else {
			SetPathIndex(startFromNode.GetSiblingIndex());
		}
		
		if(!pathCoroutine) {
			StartCoroutine(PathFollowing());
			pathCoroutine = true;
		}
	}
	
	public virtual void FollowClosestPathNode () {
		int idx = GetClosestPathNode(transform.position);
		if(idx != -1) 
			SetPathIndex(idx);
		
		// StartPath would set the index back to the route's start, so the following is started
		// here.
		if(!pathCoroutine) {
			StartCoroutine(PathFollowing());
			pathCoroutine = true;
		}
	}
	
	int GetClosestPathNode (Vector3 pos) {
		// Nodes 99999 or more away are never chosen, so -1 is returned if every node is that far.
		float dist = 99999;
		float tDist = 0;
		int idx = -1;
		for(int i=0; i<pathParent.pathNodes.Length; i++) {
			tDist = Vector3.Distance(pos, pathParent.pathNodes[i].position);
			if(tDist < dist) {
				dist = tDist;
				idx = i;
			}
		}
		
		return idx;
	}
	
	public virtual float GetPathRemainingDistance() {
		// Measures to the final node in the travel direction, which is the first node when
		// reversed.
		return pathReverse ? Vector3.Distance(engine.frontCollidePoint.position, pathParent.pathNodes[0].position) : Vector3.Distance(engine.frontCollidePoint.position, pathParent.pathNodes[pathParent.pathNodes.Length-1].position);
	}
	
	public virtual void OnPositionReached () {
		if(pathCoroutine)
			return;
		
		if(cargoCoroutine) {
			if(cargoDirection == 1)
				cargoDirection = -1;
			else
				cargoDirection = 1;
		}
	}
	
	public virtual void CargoJob (CargoHolder from, CargoHolder to) {
		fromCargo = from;
		toCargo = to;
	
		// Starting at -1 targets the source's detach position; the arrival flip to 1 then triggers
		// loading.
		cargoDirection = -1;
		tempCargoHolder = fromCargo;
		tempCargo = null;
		
		RecalculateCargoPosition();
	
		engine.TowardPosition(cargoPos, cargoHelpPos, true);
	
		// Started by name so that StopCargo can stop it by name.
		if(!cargoCoroutine)
			StartCoroutine("CargoCo");
	}
	
	public virtual void StopCargo() {
		cargoCoroutine = false;
		StopCoroutine("CargoCo");
	}
	
	public virtual void SetCargoAttachCount (int count) {
		cargoAttachCount = count;
	}
	
	IEnumerator CargoCo () {
		cargoCoroutine = true;
		int lastDir = cargoDirection;
		
		while(cargoCoroutine) {
			
			// A held engine only adds one frame of delay; the rest of the iteration still runs.
			if(engine.hold) yield return null;
			
			if(cargoDirection == 1) {
				// Comparing with lastDir makes each branch run once per arrival.
				if(lastDir != cargoDirection) {
					engine.hold = true;
					lastDir = cargoDirection;
							
					Cargo c = null;
					// c keeps only the last attempt's result, so tempCargo can be null even when
					// earlier attempts attached cargo.
					for(int i=0; i<cargoAttachCount; i++) {
						c = fromCargo.RequestAttach(cargoHolder);
						if(c != null) {
							yield return new WaitForSeconds(0.1f);
							cargoHolder.AttachCargo(c);
						}
					}
					
							
					// Settles, backs away for 1.5 s, holds for 1 s, then releases and heads to the
					// next holder.
					yield return new WaitForSeconds(1);
					engine.SetAcceleration(0);
					engine.hold = false;
					engine.Backward();
							
					yield return new WaitForSeconds(1.5f);
							
					engine.hold = true;
							
					yield return new WaitForSeconds(1);
								
					engine.hold = false;
							
					tempCargoHolder = toCargo;
					tempCargo = c;
						
					RecalculateCargoPosition();
					// With a path, the route is walked first and OnPathEnd resumes the direct
					// approach to cargoPos.
					if(pathParent != null)
						CargoPathSetup();
					else
						engine.TowardPosition(cargoPos, cargoHelpPos, true);
				}
			} else {
				if(lastDir != cargoDirection) {
					engine.hold = true;
					lastDir = cargoDirection;
				
					
					yield return new WaitForSeconds(1);
					
					cargoHolder.DetachCargo(cargoAttachCount, toCargo);
					
					yield return new WaitForSeconds(0.1f);
					engine.SetAcceleration(0);
					engine.hold = false;
					engine.Backward();
							
					yield return new WaitForSeconds(1.5f);
							
					engine.hold = true;
							
					yield return new WaitForSeconds(1);
								
					engine.hold = false;
					tempCargoHolder = fromCargo;
					tempCargo = null;
						
					RecalculateCargoPosition();
					if(pathParent != null)
						CargoPathSetup();
					else
						engine.TowardPosition(cargoPos, cargoHelpPos, true);
				}
			}
				
			yield return new WaitForSeconds(1f);
		
		}	
	}
	
	void RecalculateCargoPosition () {
		if(cargoDirection == 1)
			cargoPos = tempCargoHolder.GetCargoHolderPosition(tempCargo, true);
		else
			cargoPos = tempCargoHolder.GetCargoDetachPosition();
			
		// The helper point lies 200 units along the holder's forward axis.
		cargoHelpPos = cargoPos + (tempCargoHolder.transform.forward*200); 
	}
	
	void CargoPathSetup () {
		int closestIdx;
		int tempIdx;
	
		closestIdx = GetClosestPathNode(transform.position);
	
		tempIdx = GetClosestPathNode(tempCargoHolder.transform.position);
				
		// If the ship's nearest node comes after the holder's nearest node, the path is walked
		// backward.
		if(closestIdx > tempIdx)
			pathReverse = true;
		else
			pathReverse = false;	
	
		StartCoroutine(StartPath());
	}
	
	
	IEnumerator PathFollowing () {
		
		// The node count is read once, when the loop starts.
		int max = pathParent.pathNodes.Length;
		while(true) {
			yield return new WaitForSeconds(1);
			
			if(engine.hold) yield return null;
			
			// Advances when within min(50, speed), e.g. 30 units at speed 30 or 50 units at speed
			// 80.
			if(Vector3.Distance(engine.frontCollidePoint.position, pathParent.pathNodes[pathIdx].position) < Mathf.Min(50, engine.speed) )
				pathIdx += !pathReverse ? 1 : -1;
			
			// && binds tighter than ||, so this is the reversed walk passing node 0 or the forward
			// walk passing the last node.
			if(pathReverse && pathIdx == -1 || pathIdx == max) {
				if(loopPath) {
					SetPathIndex(!pathReverse ? 0 : max-1 );
				} else {
					SetPathIndex(-1);
					engine.hold = true;
					// Clearing the flag lets OnPositionReached flip cargoDirection again and lets
					// StartPath launch a new loop.
					pathCoroutine = false;
					
					if(listener != null)
						listener.SendMessage("OnPathEnd", gameObject, SendMessageOptions.DontRequireReceiver);
					
					OnPathEnd(gameObject);
					yield break;
				}
			} else {
				SetPathIndex(pathIdx);
			}
		}
		
	}
	
	void SetPathIndex (int idx) {
		pathIdx = idx;
		// Index -1 steers toward the world origin.
		if(idx == -1)
			engine.TowardPosition(Vector3.zero);
		else
			engine.TowardPosition(pathParent.pathNodes[idx].position);
	}

	void OnPathEnd (GameObject go) {
		if(cargoCoroutine) {  // if use for cargo
			// Acts only when a cargo position has been computed. Releasing hold undoes the hold
			// set when the path ended.
			if(cargoPos.magnitude != 0 || cargoHelpPos != Vector3.zero) {
				RecalculateCargoPosition();
			
				engine.hold = false;
				engine.TowardPosition(cargoPos, cargoHelpPos, true);
			}
		}
	}
		
	public virtual void Main () {}
}
