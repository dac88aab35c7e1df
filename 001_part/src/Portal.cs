/*
 * Moves ships and the player through a rotating portal. Once the portal is enabled, the Idle
 * coroutine polls every 0.1 seconds. A player within 70 units starts a jump that ends 0.6 seconds
 * later with a ProceedHiperjump message. Queued ships within that range start moving through the
 * portal. Ships come in from ShipIn, which queues an entering ship, and from ShipOut, which ejects
 * one from the tunnel. Each ship takes one of ten slots. Update moves each moving slot: entering
 * ships speed up and shrink toward their target, and ejected ships slow down and grow back.
 * ShipJumpEnd then re-enables the ship's engine and frees its slot. TriggerEffect shows the tunnel
 * above or below the portal for four seconds.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One ship slot: a null ship marks it free, and moving stays false while an entering ship is
/// queued or while ShipOut holds the slot during its wait.
/// </summary>
[Serializable]
public class PortalMovableShip
{
    public bool moving;
    public GameObject ship;
    public Transform shipTransform;

    public Rigidbody rb;
    public Vector3 toPosition;

    public float speedMul;
    public float totalSpeed;
    public bool jumpOut;

    public Vector3 startScale;

    public PortalMovableShip()
    {
        speedMul = 1;
    }
}

[Serializable]
public class Portal : MonoBehaviour
{
    public GameObject auraObject;
    public GameObject tunnelPrefab;
    public int location;
    public bool isEnabled;
    public bool allowPlayerJump = true;

    /// <summary>
    /// Set while the tunnel is shown; for four seconds TriggerEffect returns false without moving
    /// the tunnel.
    /// </summary>
    private bool busy;
    private bool portalActivated;
    private float rotateSpeed = 3f;
    private GameObject innerTunnel;
    /// <summary>
    /// True between the player trigger in Idle and PlayerJumpEnd; Update then accelerates the
    /// player's rigidbody, and ShipIn and ShipOut take the player's max speed.
    /// </summary>
    private bool isPlayer;
    private float tunnelDistance;
    private float startTime;
    private GameObject moveShipObject;
    private Rigidbody moveRigidbody;
    private AudioSource _audio;

    private PortalMovableShip[] moveShips;
    /// <summary>
    /// Counts moving slots plus one for a player jump in progress; Update moves nothing while it is
    /// zero.
    /// </summary>
    private int currentMovingShips;

    /// <summary>
    /// Ejected ships start at speedMul 30 and lose speedSub 0.5 per frame down to 1, so 30 × 60 =
    /// 1800 units per second falls to 60 after 58 frames; entering ships start at 1 and gain 0.5
    /// per frame.
    /// </summary>
    private float startSpeedMul = 30f;
    private float speedSub = .5f;
    private float distanceBetween;
    private float moveSpeed = 60f;

    /// <summary>
    /// Read and reset by the ShipOut coroutine before its first yield, so a reverse jump applies
    /// only to the call that set it.
    /// </summary>
    private float jumpOutDir = 1f;

    public virtual void Awake()
    {
        if (!auraObject) Debug.LogWarning("Portal '" + transform.name + "' missing aura object");
        if (!tunnelPrefab) Debug.LogWarning("Portal '" + transform.name + "' missing tunnel prefab");

        _audio = (AudioSource) GetComponent(typeof(AudioSource));

        // Ten fixed slots; ShipIn and ShipOut ignore a ship when all are taken.
        moveShips = new PortalMovableShip[10];
        for (var i = 0; i < moveShips.Length; i++) moveShips[i] = new PortalMovableShip();

        innerTunnel = Instantiate(tunnelPrefab, transform.position, Quaternion.identity);
        if (innerTunnel)
        {
            innerTunnel.transform.parent = transform;
            innerTunnel.transform.localScale = tunnelPrefab.transform.localScale;
            // The tunnel sits 13 local units below the portal, pointing down, and stays hidden
            // until TriggerEffect shows it.
            innerTunnel.transform.localEulerAngles = new Vector3(90,
                innerTunnel.transform.localEulerAngles.y, innerTunnel.transform.localEulerAngles.z);
            innerTunnel.transform.localPosition = new Vector3(innerTunnel.transform.localPosition.x, -13,
                innerTunnel.transform.localPosition.z);
            innerTunnel.SetActive(false);

            tunnelDistance = (innerTunnel.transform.position - transform.position).sqrMagnitude;
        }

        // This straight distance from the tunnel to the portal sets the entering target offset and
        // the ejection start and end points.
        distanceBetween = Vector3.Distance(innerTunnel.transform.position, transform.position);

        if (isEnabled) EnablePortal();
    }

    public virtual void Update()
    {
        if (portalActivated)
        {
            // Spins 3 degrees per second around the portal's up axis while active.
            transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);

            if (currentMovingShips > 0)
            {
                var dif = 0f;
                for (var idx = 0; idx < moveShips.Length; idx++)
                {
                    if (!moveShips[idx].ship) continue;
                    if (!moveShips[idx].moving) continue;

                    var moveShip = moveShips[idx].ship;

                    if (!moveShips[idx].jumpOut)
                    {
                        // The roll is saved and put back, so the ship turns toward its target
                        // without rolling.
                        var z = moveShip.transform.localEulerAngles.z;
                        moveShip.transform.rotation = Quaternion.Lerp(moveShip.transform.rotation,
                            Quaternion.LookRotation(moveShips[idx].toPosition - moveShip.transform.position),
                            Time.deltaTime * 50f);
                        moveShip.transform.localEulerAngles = moveShip.transform.localEulerAngles =
                            new Vector3(moveShip.transform.localEulerAngles.x, moveShip.transform.localEulerAngles.y, z);

                        // Rigidbody ships are driven by velocity; kinematic ones are moved
                        // directly by their transform.
                        if (!moveShips[idx].rb.isKinematic)
                            moveShips[idx].rb.velocity = moveShip.transform.forward * moveSpeed *
                                                         moveShips[idx].speedMul;
                        else
                            moveShip.transform.position = moveShip.transform.position +
                                                          moveShip.transform.forward * moveSpeed *
                                                          moveShips[idx].speedMul * Time.deltaTime;

                        moveShips[idx].speedMul += speedSub;
                        // The shrink rate rises as speedMul grows: at speedMul 1.5, dif is 28.5 ×
                        // 60 = 1710, and with distanceBetween 20 the lerp factor is 40 / 1710 per
                        // second.
                        dif = (startSpeedMul - moveShips[idx].speedMul) * moveSpeed;
                        dif = distanceBetween * 2 / dif;

                        moveShip.transform.localScale = Vector3.Lerp(moveShip.transform.localScale, Vector3.zero,
                            Time.deltaTime * dif);
                    }
                    else
                    {
                        if (!moveShips[idx].rb.isKinematic)
                            moveShips[idx].rb.velocity = moveShip.transform.forward * moveSpeed *
                                                         moveShips[idx].speedMul;
                        else
                            moveShip.transform.position = moveShip.transform.position +
                                                          moveShip.transform.forward * moveSpeed *
                                                          moveShips[idx].speedMul * Time.deltaTime;

                        // Ejected ships slow toward the floor of 1, and their scale returns toward
                        // startScale ten times faster than the matching entering rate.
                        moveShips[idx].speedMul = Mathf.Max(moveShips[idx].speedMul - speedSub, 1);
                        dif = (moveShips[idx].speedMul) * moveSpeed;
                        dif = distanceBetween * 2 / dif;

                        moveShip.transform.localScale = Vector3.Lerp(moveShip.transform.localScale,
                            moveShips[idx].startScale, Time.deltaTime * dif * 10f);
                    }

                    // 2500 is 50 squared; for ejected ships toPosition is the portal centre.
                    if ((moveShips[idx].toPosition - moveShip.transform.position).sqrMagnitude < 2500)
                        ShipJumpEnd(idx);
                }

                if (isPlayer)
                {
                    // The player's speed grows by 1.2 per frame, e.g. 100 then 120 then 144, until
                    // it reaches 500.
                    if (!(moveRigidbody.velocity.magnitude < 500)) return;
                    moveRigidbody.velocity = moveRigidbody.velocity * 1.2f;
                }
            }
        }
    }

    public virtual void EnablePortal()
    {
        // A second call does nothing, so only one Idle loop runs per activation.
        if (portalActivated) return;

        auraObject.SetActive(true);
        portalActivated = true;
        _audio.Play();

        StartCoroutine(Idle());
    }

    public virtual void DisablePortal()
    {
        if (!portalActivated) return;

        _audio.Stop();
        portalActivated = false;
        auraObject.SetActive(false);
        // Moving ships are finished at once; Idle ends at its next poll because portalActivated is
        // false.
        EmptyShipQueue();
    }

    public virtual void ShipIn(GameObject go)
    {
        if (go == null) return;

        // The ship is queued with moving false; Idle starts its move and replaces the zero
        // toPosition once the ship comes within 70 units.
        var i = PortalMovableGetIndex();
        if (i == -1) return;
        moveShips[i].moving = false;

        moveShips[i].ship = go;
        moveShips[i].shipTransform = go.transform;
        moveShips[i].rb = (Rigidbody) go.GetComponent(typeof(Rigidbody));
        moveShips[i].toPosition = Vector3.zero;
        moveShips[i].speedMul = 1;
        moveShips[i].jumpOut = false;
        moveShips[i].startScale = go.transform.localScale;

        if (isPlayer)
        {
            moveShips[i].totalSpeed = Player.GetMaxSpeed();
        }
        else
        {
            var sEngine = (ShipEngine) go.GetComponent(typeof(ShipEngine));
            if (sEngine)
            {
                moveShips[i].totalSpeed = sEngine.speed;
                // Distances are measured from the engine's front point instead of the ship's
                // origin.
                moveShips[i].shipTransform = sEngine.frontCollidePoint;
                sEngine.TowardPortal(gameObject);
            }
        }
    }

    public virtual void ShipOut(GameObject go, bool reverseJump)
    {
        if (reverseJump) jumpOutDir = -1;
        else jumpOutDir = 1;

        // StartCoroutine runs the coroutine up to its first yield at once, so it reads jumpOutDir
        // before this method returns.
        StartCoroutine(ShipOut(go));
    }

    public virtual IEnumerator ShipOut(GameObject go)
    {
        if (go == null) yield break;

        var idx = PortalMovableGetIndex();
        if (idx == -1) yield break;
        // The slot is held through the wait, as an ejection not yet moving, so no other ship
        // takes it.
        moveShips[idx].ship = go;
        moveShips[idx].moving = false;
        moveShips[idx].jumpOut = true;

        go.SetActive(false);

        // With jumpOutDir 1 the ship faces from distanceBetween above the portal to the same
        // distance below it, and the tunnel is shown above.
        var toPos = transform.position + transform.up * -distanceBetween * jumpOutDir;
        var fromPos = transform.position + transform.up * distanceBetween * jumpOutDir;

        go.transform.position = fromPos;
        go.transform.rotation = Quaternion.LookRotation(toPos - fromPos);

        TriggerEffect(transform.up * jumpOutDir);

        // The ship starts at the tunnel, so if TriggerEffect returned false it starts wherever the
        // tunnel last was.
        go.transform.position = innerTunnel.transform.position;
        jumpOutDir = 1f;

        yield return new WaitForSeconds(.5f);

        go.SetActive(true);
        moveShips[idx].moving = true;
        moveShips[idx].ship = go;
        moveShips[idx].shipTransform = go.transform;
        moveShips[idx].rb = (Rigidbody) go.GetComponent(typeof(Rigidbody));
        moveShips[idx].toPosition = transform.position;
        // The ship starts at full speed and zero scale, and Update grows it back to startScale as
        // it slows toward the portal centre.
        moveShips[idx].speedMul = startSpeedMul;
        moveShips[idx].jumpOut = true;
        moveShips[idx].startScale = go.transform.localScale;
        go.transform.localScale = Vector3.zero;

        if (isPlayer)
        {
            moveShips[idx].totalSpeed = Player.GetMaxSpeed();
        }
        else
        {
            var sEngine = (ShipEngine) go.GetComponent(typeof(ShipEngine));
            if (sEngine)
            {
                moveShips[idx].totalSpeed = sEngine.speed;
                sEngine.TowardPosition(Vector3.zero);
                sEngine.SetAcceleration(1f);
                moveShips[idx].shipTransform = sEngine.frontCollidePoint;
                // The engine stays off during the move; ShipJumpEnd turns it back on.
                sEngine.enabled = false;
            }
        }

        go.SetActive(true);
        currentMovingShips++;
    }

    private int PortalMovableGetIndex()
    {
        for (var i = 0; i < moveShips.Length; i++)
        {
            // Unity's bool check on a GameObject also treats a destroyed ship as an empty slot.
            if (!moveShips[i].ship)
            {
                return (i);
            }
        }

        return (-1);
    }

    public virtual bool TriggerEffect(Vector3 _forward)
    {
        if (busy) return false;

        // A positive dot means travel toward the portal's down side, so the tunnel goes below at
        // -13; otherwise it is flipped to +13 above.
        var dot = Vector3.Dot(_forward, -transform.up);
        if (innerTunnel)
        {
            if (dot > 0)
            {
                innerTunnel.transform.localEulerAngles = new Vector3(90,
                    innerTunnel.transform.localEulerAngles.y, innerTunnel.transform.localEulerAngles.z);
                innerTunnel.transform.localPosition = new Vector3(innerTunnel.transform.localPosition.x, -13f,
                    innerTunnel.transform.localPosition.z);
            }
            else
            {
                innerTunnel.transform.localEulerAngles = new Vector3(-90,
                    innerTunnel.transform.localEulerAngles.y, innerTunnel.transform.localEulerAngles.z);
                innerTunnel.transform.localPosition = new Vector3(innerTunnel.transform.localPosition.x, 13f,
                    innerTunnel.transform.localPosition.z);
            }

            innerTunnel.SetActive(true);
            busy = true;
        }

        // This clears isPlayer, so Idle sets the player's flag only after calling it.
        isPlayer = false;
        startTime = Time.time;
        StartCoroutine(WaitForJump());

        return true;
    }

    private IEnumerator WaitForJump()
    {
        yield return new WaitForSeconds(4);
        busy = false;
        innerTunnel.SetActive(false);
    }

    private void ShipJumpEnd(int idx)
    {
        // Entering ships are hidden with acceleration 1, while ejected ships keep their momentum
        // as extra acceleration.
        var sEngine = (ShipEngine) moveShips[idx].ship.GetComponent(typeof(ShipEngine));

        if (!moveShips[idx].jumpOut)
        {
            if (sEngine)
            {
                sEngine.SetAcceleration(1);
                sEngine.enabled = true;
            }
            moveShips[idx].ship.SetActive(false);
        }
        else
        {
            var accelleration = 0f;
            // With a rigidbody, 120 units per second divided by 60 gives 2, so SetAcceleration
            // receives 3.
            if (!moveShips[idx].rb.isKinematic) accelleration = moveShips[idx].rb.velocity.magnitude / moveSpeed;
            else accelleration = (moveShips[idx].speedMul + speedSub) * moveSpeed * Time.deltaTime;

            if (sEngine)
            {
                sEngine.SetAcceleration(1 + accelleration);
                sEngine.enabled = true;
            }
        }

        // The scale is restored and the slot is freed for every ship, whichever way it moved.
        moveShips[idx].ship.transform.localScale = moveShips[idx].startScale;
        moveShips[idx].ship = null;
        currentMovingShips--;
    }

    private IEnumerator PlayerJumpEnd()
    {
        yield return new WaitForSeconds(.6f);
        isPlayer = false;
        // This releases the count that Idle added for the player.
        currentMovingShips--;

        Player.SetAutoSpeed(true);
        Player.gameObj.SendMessage("ProceedHiperjump", location);
    }

    private IEnumerator Idle()
    {
        // Both the player and ships trigger within 70 units, compared as squared distances to
        // avoid a square root.
        var distSquared = 70f * 70f;

        while (portalActivated)
        {
            yield return new WaitForSeconds(.1f);
            if (allowPlayerJump)
                if ((Player.Pos() - transform.position).sqrMagnitude < distSquared)
                {
                    // Cleared so the player branch does not repeat until something sets
                    // allowPlayerJump again; continue skips the ship check on this poll.
                    allowPlayerJump = false;

                    // TriggerEffect clears isPlayer, so the player's flag is set after it.
                    TriggerEffect(Player.Forward());
                    isPlayer = true;
                    moveRigidbody = (Rigidbody) Player.gameObj.GetComponent(typeof(Rigidbody));
                    currentMovingShips++;
                    // The player is aimed at a point 20 units along the tunnel's forward
                    // direction.
                    Player.FaceTowardPosition(innerTunnel.transform.position + innerTunnel.transform.forward * 20f);
                    Player.SetAutoSpeed(false);
                    StartCoroutine(PlayerJumpEnd());
                    continue;
                }

            for (var idx = 0; idx < moveShips.Length; idx++)
            {
                if (!moveShips[idx].ship) continue;
                if (moveShips[idx].moving) continue;
                // Only queued entering ships are started; this skips slots that ShipOut is holding
                // during its wait.
                if (moveShips[idx].jumpOut) continue;

                var go = moveShips[idx].ship;
                if ((moveShips[idx].shipTransform.position - transform.position).sqrMagnitude < distSquared)
                {
                    var sEngine = (ShipEngine) go.GetComponent(typeof(ShipEngine));
                    if (sEngine) sEngine.enabled = false;

                    moveShips[idx].moving = true;
                    TriggerEffect(go.transform.forward);

                    var dot = Vector3.Dot(go.transform.forward, transform.up);

                    var reverseJump = 1f;
                    // A ship heading along the portal's up axis targets the up side, otherwise the
                    // down side, at distanceBetween in each case.
                    if (dot <= 0) reverseJump = -1f;

                    moveShips[idx].toPosition = transform.position + transform.up * distanceBetween * reverseJump;
                    currentMovingShips++;
                }
            }
        }
    }

    public virtual void OnDestroy()
    {
        // Moving ships are finished so their engines and scales are restored; queued ships are
        // left as they are.
        EmptyShipQueue();
    }

    private void EmptyShipQueue()
    {
        for (var idx = 0; idx < moveShips.Length; idx++)
        {
            if (!moveShips[idx].ship) continue;
            if (!moveShips[idx].moving) continue;
            ShipJumpEnd(idx);
        }
    }
}
