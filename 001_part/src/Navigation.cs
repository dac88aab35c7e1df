/*
 * Drives hyperjumps between locations. GetLocationsAround spawns one gate per location in range.
 * CheckFlight polls every 0.05 s and picks a gate the ship aims at closely enough while going fast
 * enough. It then fills a charge bar, pulls in a warp tunnel and starts ProceedHiperjump once the
 * charge passes 1, or aborts if a failure was set. ProceedHiperjump swaps the loaded location,
 * places the ship and rebuilds the gates. Static methods act on the instance set in Awake, so
 * Awake must have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Navigation : MonoBehaviour {

    public GameObject
    gatePrefab, longRangeGatePrefab;
    public ParticleSystem flyPrt;
    public Transform shipPivot;
    public float flySpeed = 50, landSpeed = 20, range = 10;
    public TextMesh text;
    public GameObject hiperspace, progress, speedWarning, warpTunnelPrefab;

    [System.NonSerialized]
    public static Navigation instance;

    private Location[] locAround;
    private GameObject[] gate;
    private bool canJump = true;
    private int locIndex = -1, onlyOne = -1;
    private bool busy = false;
    private bool forceJump = false;
    private int forceJumpTo = -1;
    private bool failure = false;
    private bool jumpReady = false;
    private bool skipLoading = false;
    private Renderer progressBarRenderer;
    private GameObject warpTunnel;
    private bool awaitJump = false;

public virtual void Awake()	{
		instance = this;
		flyPrt.Stop();
		text.text = string.Empty;
		progressBarRenderer = progress.GetComponent<Renderer>();
		progress.SetActive(false);
		speedWarning.SetActive(false);
		hiperspace.SetActive(false);
	}

/// <summary>
/// Defers the poll loop by one frame.
/// </summary>
public virtual IEnumerator Start()	{
		yield return null;

		StartCoroutine(CheckFlight());
	}

/// <summary>
/// busy rejects overlapping jumps and also makes CheckFlight idle while a jump runs.
/// </summary>
public virtual IEnumerator ProceedHiperjump(int id)	{
		if (busy) yield break;

		busy = true;

		ClearGates();

		Player.TurnOff();

		// Taken before the current location is unloaded.
		Vector3 dir = LocationsManager.DirectionTo(id);
		yield return new WaitForSeconds(0.2f);

		SendMessage("FlashJumpStart", 0.5f);

		PilotVoiceManager.ResetDelay();

		yield return new WaitForSeconds(0.6f);
		Player.FaceTowardPosition(Vector3.zero);

		LocationsManager.Unload();
		Destroy(warpTunnel);
		yield return null;
		LocationsManager.Load(id);

		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		// The ship starts 2000 units behind the origin along the jump direction. It faces along
		// that direction and moves at 1.5 times max speed, so it arrives flying toward the new
		// location.
		transform.position = dir * -2000;
		shipPivot.LookAt(transform.position + dir);

		GetComponent<Rigidbody>().velocity = dir * Player.GetMaxSpeed() * 1.5f;

		SendMessage("FlashJumpEnd", 1.5f);

		PilotVoiceManager.ResetDelay();

		yield return new WaitForSeconds(1f);

		UpdateGates();

		Voice.Play("u Jump complete");


		Player.SetSpeed(1);

		Player.TurnOn();

		busy = false;

		Profile.GetCrew().DoHyperjump();
	}

public static void Disable()	{
		instance.onlyOne = -1;
		instance.canJump = false;
		instance.locIndex = - 1;
		instance.text.text = string.Empty;
		instance.progress.SetActive(false);

		// gate is null before the first UpdateGates and right after ClearGates.
		if (instance.gate != null)
			foreach (GameObject o in instance.gate)
				o.SetActive(false);
	}

public static void AddLocations(int[] id)	{
		foreach (int i in id)
			LocationsManager.AddLocation(i);

		UpdateGates();
	}

public static void AddLocation(int id)	{

		LocationsManager.AddLocation(id);

		UpdateGates();

	}

public static void UpdateGates()	{
		instance.ClearGates();
		instance.GetLocationsAround();
	}

public static void RemoveLocation(int i)	{
		LocationsManager.RemoveLocation(i);
		UpdateGates();
	}

public static void Enable()	{
		instance.onlyOne = -1;
		instance.canJump = true;
		instance.text.text = string.Empty;
		instance.progress.SetActive(false);

		if (instance.gate != null)
			foreach (GameObject o in instance.gate)
				o.SetActive(true);
	}

public static void EnableOne(int id)	{
		// Rebuilding the gates leaves only the one whose location id matches active.
		instance.onlyOne = id;
		instance.canJump = true;
		instance.text.text = string.Empty;
		instance.progress.SetActive(false);
		UpdateGates();
	}

public static void ForceJump(int id)	{
		instance.forceJump = true;
		instance.forceJumpTo = id;
		instance.SetupWarpTunnel();
	}

public static void SkipLoading(bool skip)	{
		instance.skipLoading = skip;
	}

public static void SetFailure(bool failed)	{
		instance.failure = failed;
		instance.jumpReady = false;
	}

public static bool IsJumpReady () {
		return instance.jumpReady;
	}

public static bool IsAwaitingJump()	{
		return instance.awaitJump;
	}

public virtual IEnumerator CheckFlight () {

		float jumpProgress = 0;

		string gateName = string.Empty;

		yield return new WaitForSeconds(2);

		while (true) {
			yield return new WaitForSeconds(0.05f);
			// Any blocking state cancels a charge in progress, unless a forced jump overrides it.
			if ((ShipConsole.IsVisible() || !canJump || busy || Player.lookBehind) && !forceJump) {
					locIndex = -1;
					if (jumpProgress != 0) {
						CancelJump();
						jumpProgress = 0;
					}
				} else {
					if (locIndex >= 0 || forceJump) {

						// Charge grows only while the dot of ship forward and gate direction is
						// above 0.99, about 8 degrees, and a forced jump ignores aim. Each 0.05 s
						// tick adds 0.015: the tunnel appears after 0.3 (20 ticks), the player
						// locks on at 0.7, and the charge passes 1 after 67 ticks, about 3.4 s.
						if (!skipLoading) if (forceJump || !(Vector3.Dot(shipPivot.forward, locAround[locIndex].dir) <= 0.99f)) {
								jumpProgress += 0.015f;

								if(jumpProgress > 0.3f && !forceJump)
									SetupWarpTunnel();

								progress.SetActive(true);
								progressBarRenderer.material.SetFloat("_progress", jumpProgress);
								jumpReady = false;

								if (jumpProgress > 0.7f  && !awaitJump) {
									warpTunnel.transform.parent = null;
									Player.FaceTowardPosition(warpTunnel.transform.position);
									Player.TurnOff();
									awaitJump = true;
								}

								// Dropping below half speed mid-charge aborts the jump.
								if (Player.GetCurrentSpeedPercent() < 0.5f) {
									CancelJump();
									jumpProgress = 0;
								}

							}
						else
							if (!skipLoading) {
								CancelJump();
								jumpProgress = 0;
							}

						// skipLoading jumps at once without building a charge.
						if (skipLoading || jumpProgress > 1) {
							jumpReady = true;
							// A failure set by SetFailure aborts the jump and disables navigation.
							// The flag is cleared so the next attempt can succeed.
							if (!failure) {
								Player.FaceTowardPosition(warpTunnel.transform.position);
								if (forceJump) {
										StartCoroutine(ProceedHiperjump(forceJumpTo));
										forceJump = false;
									} else StartCoroutine(ProceedHiperjump(locAround[locIndex].id));
							} else {
								failure = false;
								Destroy(warpTunnel);
								Player.WarpSpeed(1);
								Player.FaceTowardPosition(Vector3.zero);
								Player.TurnOn();
								Disable();
								Voice.Play("u Jump failure");
							}
							skipLoading = false;
							awaitJump = false;

							progress.SetActive(false);
							text.text = string.Empty;
							locIndex = -1;
							jumpProgress = 0;

						}
					} else {
						// With no gate selected, the first active gate the ship aims at is chosen.
						// Below half speed the speed warning shows instead and nothing is chosen.
						if (locAround != null)
							for (int i = 0; i < locAround.Length; i++)
								if (gate[i].activeSelf && !(Vector3.Dot(shipPivot.forward, locAround[i].dir) <= 0.99f))
								{
									if (Player.GetCurrentSpeedPercent() < 0.5f) {
										speedWarning.SetActive(true);
										break;
									}
									speedWarning.SetActive(false);

									locIndex = i;

									gateName = locAround[locIndex].GetName();
									text.text = gateName;
									jumpProgress = 0;

									Voice.Play("u Warp Drive Activated");
									break;
								} else if (speedWarning.activeInHierarchy) speedWarning.SetActive(false);
					}
				}
		}
	}

public virtual void CancelJump()	{
		text.text = string.Empty;
		progress.SetActive(false);
		locIndex = -1;

		if (warpTunnel)
			warpTunnel.SetActive(false);

		Player.WarpSpeed(1);
		Player.FaceTowardPosition(Vector3.zero);

		Player.TurnOn();

		awaitJump = false;

		Voice.PlayOne("u Jump canceled");
	}

/// <summary>
/// Reuses one tunnel object. It is created once and skipped while active. Otherwise it is placed
/// 200 units ahead and parented to the ship pivot until CheckFlight detaches it at 0.7 charge.
/// </summary>
public virtual void SetupWarpTunnel()	{
		if (!warpTunnel) warpTunnel = Instantiate(warpTunnelPrefab, Player.Pos() + Player.Forward() * 200, Quaternion.identity) as GameObject;
		if (warpTunnel.activeSelf)return;
		Player.WarpSpeed(2);
		warpTunnel.SetActive(true);
		warpTunnel.transform.position = Player.Pos() + Player.Forward() * 200;
		warpTunnel.transform.parent = shipPivot;
		warpTunnel.transform.localRotation = Quaternion.identity;
	}

public virtual void GetLocationsAround()	{
		locAround = LocationsManager.GetLocationsInRange(range);
		gate = new GameObject[locAround.Length];

		for (int i = 0; i < locAround.Length; i++) {
			if (locAround[i].IsLongRange())
				gate[i] = Instantiate(longRangeGatePrefab) as GameObject;
			else
				gate[i] = Instantiate(gatePrefab) as GameObject;
			gate[i].name = "Gate_" + i;
			gate[i].transform.position = transform.position + (locAround[i].dir * 100);
			gate[i].transform.parent = transform;
			// A negative onlyOne opens every gate when jumping is allowed. Otherwise only the gate
			// with the matching id opens.
			if (onlyOne < 0)
				gate[i].SetActive(canJump);
			else
				gate[i].SetActive(canJump && locAround[i].id == onlyOne);

		}
	}

public virtual void ClearGates()	{
		if (gate != null)
			foreach (GameObject o in gate)
				Destroy(o);

		// Null marks that no gates exist, which Disable and Enable check.
		gate = null;
	}
}
