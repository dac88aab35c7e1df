/*
 * Each frame, finds which of three invisible boxes holds the player's position, testing the dock
 * box, then the inside box, then the outside box, so the first match wins. It then sets the
 * player's speed, docking, inBase and canJump to suit. In a hangar's inside box, a charger mode
 * drives the rigidbody velocity directly while ChargerDistortion sways the pivot, and ClearCharger
 * restores control in the dock or outside box. The resulting position then steps a blast door
 * through its open and close cycle.
 */
using UnityEngine;

[System.Serializable]
public class BaseGate : MonoBehaviour {

	public GameObject baseInterior;
	public Transform blastDoor;
	public Transform dockCube;
	public Transform insideBaseCube;
	public Transform outsideBaseCube;

	public float offsetY = 10;
	public bool dockable;
	public bool friendly = true;
	public bool isHangar;

	private float startY;
	private float speed = 5F;
	private Rigidbody movingRb;
	private bool busyCharger;

	GateState state = GateState.closed;
	/// <summary>
	/// Raised in every box, so only the first frame back in open space resets speed, inBase and
	/// canJump; later frames in space leave them alone.
	/// </summary>
	private bool setFullspeed;

	private float angleDistortion;
	private float angleOnTurn;
	private float angleInited;

	public void Start(){
		dockCube.GetComponent<Renderer> ().enabled=false;
		insideBaseCube.GetComponent<Renderer> ().enabled=false;
		outsideBaseCube.GetComponent<Renderer> ().enabled=false;

		if (blastDoor) {
			startY = blastDoor.position.y;
		}

		Radar.Add(gameObject,15,(friendly?eParty.friend:eParty.enemy));
	}

	public void OnDisable(){
		Radar.Remove(gameObject);
	}

	/// <summary>
	/// World-space, axis-aligned test with localScale as the size, so rotation is ignored: clamping
	/// the offset to half the size per axis leaves it unchanged only if already inside. Example:
	/// scale x 10 and offset x 6 clamps to 5, so the player is outside.
	/// </summary>
	public bool IsPlayerInCube(Transform cube) {
		Vector3 dir = Player.Pos() - cube.position;
		Vector3 clampedLocal = new Vector3 (Mathf.Clamp (dir.x, -cube.localScale.x / 2, cube.localScale.x / 2),
		                               Mathf.Clamp (dir.y, -cube.localScale.y / 2, cube.localScale.y / 2),
		                               Mathf.Clamp (dir.z, -cube.localScale.z / 2, cube.localScale.z / 2)
		                               );
		return clampedLocal == dir;
	}

	public void Update(){
		// Out of all three cubes the player is in open space.
		Position currentPosition = Position.space;

		// Above 0.7 the ship points within about 45 degrees of the dock box's forward axis; below
		// -0.9 it faces within about 26 degrees of the opposite way, which allows docking.
		float dot = Vector3.Dot (Player.instance.shipPivot.forward, dockCube.forward);
		
		if(IsPlayerInCube(dockCube)) {
			if(busyCharger) ClearCharger();
			setFullspeed = true;
			if(dot > 0.7f) {
				if(Player.docked) {
					Player.SetSpeed(0.2f);
					Player.Undock();
				} 
				else if(Player.GetSpeed() == 0) Player.SetSpeed(0.2f);
			} 
			else {
				Player.SetSpeed(0);
				if(dockable && dot < -0.9f) { // docking maneouvr
					if(!Player.docked) { 
						Player.Dock();
						Voice.Play("u Docking manoeuvre complete");
					}
				} 
			}
			
			Player.inBase = true;
			Player.canJump = false;
			currentPosition = Position.inside;
		} 
		else if(IsPlayerInCube(insideBaseCube)) {
			if(isHangar) {
				if(!busyCharger) {
					Player.TurnOff();
					Player.SetAutoSpeed(false);
					if(dot > 0.7f) {
						Player.SetSpeed(1);
						Player.FaceTowardPosition(outsideBaseCube.position, 2/1000f);
					} 
					else {
						Player.SetSpeed(0.2f);
						Player.FaceTowardPosition(dockCube.position, 2/1000f);
					}
					movingRb = (Rigidbody) Player.gameObj.GetComponent(typeof(Rigidbody));
					busyCharger = true;
				} 
				
				if(busyCharger) {
					if(dot > 0.7f) {
						// Speed grows 1.05 times per frame along the ship's forward axis up to the
						// 80 cap, about 29 frames from 20; braking by 0.9995 below takes about
						// 2770 frames from 80 to 20.
						if(movingRb.velocity.magnitude < 80) {
							ChargerDistortion();
							movingRb.velocity = Player.Forward() * movingRb.velocity.magnitude * 1.05f;
						} 
						else movingRb.velocity = Player.Forward() * 80;
					} 
					else {
						if(movingRb.velocity.magnitude > 20) {
							ChargerDistortion();
							movingRb.velocity = Player.Forward() * movingRb.velocity.magnitude * 0.9995f;
						} 
						else movingRb.velocity = Player.Forward() * 20;
					}
				}
			} 
			else {
				if(dot > 0.7f) Player.SetSpeed(1);
				else Player.SetSpeed(0.2f);
			}

			Player.inBase = true;
			Player.canJump = false;
			currentPosition = Position.inside;
			setFullspeed = true;
		} 
		else if(IsPlayerInCube(outsideBaseCube)) {
			if(busyCharger) ClearCharger();
			setFullspeed = true;
			if(dot > 0.7f) Player.SetSpeed(1);
			else Player.SetSpeed(0.5f);

			Player.inBase = false;
			currentPosition = Position.near;
			Player.canJump = false;
		} 
		else if(setFullspeed) {
			setFullspeed = false;
			Player.SetSpeed(1);
			Player.inBase = false;
			Player.canJump = true;
			currentPosition = Position.space;
		}
	
		if(!blastDoor) return;

		// A player who turns back while the door is opening still lets it open fully before
		// closing starts; at speed 5 and offsetY 10 each travel takes about two seconds.
		switch(state) {
			case GateState.open: 
				if(currentPosition == Position.space) state = GateState.closing;
				break;
			case GateState.closing:
				blastDoor.position = blastDoor.position + -Vector3.up * speed * Time.deltaTime;
				if(blastDoor.position.y < startY) {
					blastDoor.position = new Vector3(blastDoor.position.x, startY, blastDoor.position.z);
					state = GateState.closed;
					baseInterior.SetActive(false);
				}
				break;
			case GateState.closed :
				if(currentPosition != Position.space) {
					Player.inBase = true;
					state = GateState.opening;
					baseInterior.SetActive(true);
				}
				break;
			case GateState.opening :
				blastDoor.position = blastDoor.position + Vector3.up * speed * Time.deltaTime;
				if(blastDoor.position.y > startY + offsetY) state = GateState.open;
				break;
		}
	}

	/// <summary>
	/// The first call takes the sign of the pivot's roll and aims opposite it with a size from
	/// Rnd.R(6,10). Once angleOnTurn, eased toward it, passes about 91 percent, the sign flips and
	/// a new size is drawn.
	/// </summary>
	private void ChargerDistortion() {
		if(angleDistortion == 0) {
			angleInited = Mathf.Sign(Mathf.DeltaAngle(0, Player.Pivot().transform.localEulerAngles.z));
			angleDistortion = Rnd.R(6f, 10f) * angleInited * -1;
		}
		angleOnTurn = Mathf.Lerp (angleOnTurn, angleDistortion, 20/2 * Time.deltaTime);
		
		if(Mathf.Abs (angleOnTurn)*1.1f > Mathf.Abs (angleDistortion)) {
			angleOnTurn = 0;
			angleInited *= -1;
			angleDistortion = Rnd.R(6f, 10f) * angleInited * -1;
		}
		
		Player.Pivot().transform.Rotate (Player.Right() * angleDistortion * Time.deltaTime);
	}

	private void ClearCharger() {
		angleDistortion = 0;
		angleOnTurn = 0;
		Player.TurnOn();
		Player.FaceTowardPosition(Vector3.zero);
		Player.SetAutoSpeed(true);
		busyCharger = false;
	}
}
