/*
 * Turns a ship pivot every frame from either a VR head's orientation or 2D input (gamepad axes,
 * device tilt or a touch-driven virtual joystick). The input becomes a smoothed turn vector, dot,
 * which rotates the pivot, sets the thruster flames, tilts the engine, aims the guns and sets the
 * engine audio pitch. When an aim-assist target exists, the guns turn toward a predicted intercept
 * point instead. While looking behind, stick or tilt input moves the head through
 * BackCannonControl rather than turning the ship. Settings are read in Start and must be re-read
 * through SensitivityChanged and AxesChanged after they change.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShipControl : MonoBehaviour
{
    /// <summary>
    /// In VR, head steering of pitch and yaw applies only when the cosine between head forward and
    /// pivot forward is above this value.
    /// </summary>
    public float dotXVal = 0.08f;
    /// <summary>
    /// pHead is compared with pShipPivot through dot products to decide how the head steers;
    /// pCursor is shown while the head faces within about 49 degrees of the pivot.
    /// </summary>
    public Transform pHead;
    public Transform pShipPivot;
    public GameObject pCursor;

    /// <summary>
    /// Only the local z scale of these thruster transforms is changed, so it acts as flame length.
    /// </summary>
    public Transform trusterR, trusterL, trusterRU, trusterLU;
    public Transform engineB;
    public Transform[] guns;
    public Transform cursor2D;
    public Rigidbody shipRb;

    bool rotateShip = true;
    /// <summary>
    /// True while VR steering is suspended; it stays set until the head realigns with the pivot or
    /// a joystick is in use.
    /// </summary>
    bool locked = false;


    private AudioSource audios;

    /// <summary>
    /// Turn vector: x pitch, y yaw, z roll, in local Euler terms, multiplied by speed before
    /// rotating the pivot.
    /// </summary>
    Vector3 dot = Vector3.zero;

    /// <summary>
    /// Kept within (0, 1] by SensitivityChanged.
    /// </summary>
    float sensitivity = 1f;

    private bool useAccelerometer = false;

    Renderer trusterR_Rend, trusterL_Rend, trusterRU_Rend, trusterLU_Rend;

    /// <summary>
    /// Default axis names, replaced by AxesChanged during Start.
    /// </summary>
    private string axis_V = "Axis1";
    private string axis_H = "Axis2";
    private string axis_Barrel = "Axis3";
    /// <summary>
    /// -1 flips pitch input for the gamepad and tilt paths, not for the touch joystick.
    /// </summary>
    private float inverseV = 1f;

    public float speed = 100f;
    public Vector2 stick = new Vector2(0,0);

    private Cannon frontCannon;

    public virtual void Start()
    {
        // Cached renderers let TrustersChange hide a flame without deactivating its object, which
        // TrustersOff does instead.
        trusterR_Rend = trusterR.GetComponent<Renderer>();
        trusterL_Rend = trusterL.GetComponent<Renderer>();
        trusterRU_Rend = trusterRU.GetComponent<Renderer>();
        trusterLU_Rend = trusterLU.GetComponent<Renderer>();

        audios = GetComponent(typeof(AudioSource)) as AudioSource;

        cursor2D.gameObject.SetActive(false);

        SensitivityChanged();
        AxesChanged();

        // The first entry from Player.GetCannon(0) supplies the aim-assist target and the origin
        // for intercept prediction.
        frontCannon = Player.GetCannon(0)[0];
    }


    public virtual void SensitivityChanged()
    {
        sensitivity = MUI_data.GetFloat(eSettingsSlider.Sensitivity);

        // Out-of-range values fall back to 1 rather than clamping, so 1.5 and 0 both become 1.
        if (sensitivity <= 0 || sensitivity > 1)
            sensitivity = 1f;

        useAccelerometer = MUI_data.Get(eSettingsCheck.UseAccelerometer);

        // A joystick always overrides the tilt setting.
        if (Player.useJoystick)
            useAccelerometer = false;
    }

    public virtual void AxesChanged()
    {
        axis_V = MUI_data.GetAxis(eSettingsAxes.pitch);
        axis_H = MUI_data.GetAxis(eSettingsAxes.yaw);
        axis_Barrel = MUI_data.GetAxis(eSettingsAxes.barrelRoll);

        inverseV = MUI_data.Get(eSettingsCheck.inverseV) ? -1f : 1f;
    }




    

    /// <summary>
    /// Guards TrustersOff and TrustersOn, so repeated calls skip the SetActive calls.
    /// </summary>
    bool trusters = true;

    public virtual void TrustersOff()
    {
        if (trusters)
        {
            trusters = false;

            trusterR.gameObject.SetActive(false);
            trusterL.gameObject.SetActive(false);

            trusterRU.gameObject.SetActive(false);
            trusterLU.gameObject.SetActive(false);
        }
    }

    public virtual void TrustersOn()
    {
        if (!trusters)
        {
            trusters = true;

            trusterR.gameObject.SetActive(true);
            trusterL.gameObject.SetActive(true);

            trusterRU.gameObject.SetActive(true);
            trusterLU.gameObject.SetActive(true);
        }
    }


    public virtual void TrustersChange(Vector3 dot)
    {
        // Only a negative pitch tilts the engine: dot.x = -0.2 gives 30 degrees. A positive pitch
        // leaves the last angle in place.
        if (dot.x < 0)
        {
            Vector3 v = engineB.localEulerAngles;
            v.x = -dot.x * 150;
            engineB.localEulerAngles = v;
        }

        GameObject g = frontCannon.GetAimAssistentTarget();

        // A new target discards the old sample, so velocity is never taken from two different
        // objects' positions.
        if (lastAimTarget != g)
        {
            lastAimTarget = g;
            targetAimLastPosition = Vector3.zero;
        }

        if (g == null)
        {
            // With no target, the guns follow the stick: pitch and yaw are clamped to ±0.3, giving
            // at most ±15 degrees. Each frame the guns move a fraction Time.deltaTime * 5 of the
            // way there, and roll is then zeroed.
            float x = Mathf.Clamp(dot.x, -0.3f, 0.3f);
            float y = Mathf.Clamp(dot.y, -0.3f, 0.3f);
            Quaternion[] lastRot = new Quaternion[guns.Length];
            for (int i = 0; i < guns.Length; i++)
            {
                lastRot[i] = guns[i].rotation;
                guns[i].localEulerAngles = new Vector3(x*50, y*50, 0);
                guns[i].rotation = Quaternion.Lerp(lastRot[i], guns[i].rotation, Time.deltaTime * 5);

                float z = 0;
                Vector3 v = guns[i].localEulerAngles;
                v.z = z;
                guns[i].localEulerAngles = v;
            }
        }
        else//Aim assistent
        {
            if (targetAimLastPosition.magnitude != 0 && !fixedFrameUsed)
            {
                // Ships move in physics steps, so the position is sampled on the first call after
                // one, and the difference is divided by the time since the last sample.
                lastAimVelocity = (g.transform.position - targetAimLastPosition) / (Time.time - targetAimLastTime);


                // Bullet speed relative to the ship: 600 along the cannon's forward direction.
                float Vbullet = (frontCannon.transform.forward * 600f).magnitude;

                // The target's velocity is taken relative to the ship too, since the bullets inherit
                // the ship's velocity.
                Vector3 predictVector = Player.PredictTarget(frontCannon.transform.position, g.transform.position, lastAimVelocity - shipRb.velocity, Vbullet);

                // A zero prediction leaves the guns where they are for this frame.
                if (predictVector.magnitude != 0)
                {
                    // Every gun gets the same direction from the front cannon, so the guns stay
                    // parallel rather than converging.
                    Vector3 forward = predictVector - frontCannon.transform.position;

                    for (int i = 0; i < guns.Length; i++)
                    {
                        guns[i].rotation = Quaternion.Lerp(guns[i].rotation, Quaternion.LookRotation(forward, guns[i].up), Time.deltaTime * 5);

                        float z = 0;
                        Vector3 v = guns[i].localEulerAngles;
                        v.z = z;
                        guns[i].localEulerAngles = v;
                    }
                }
            }


            // Paired with the check above: one sample is stored per physics step, and its
            // timestamp is the divisor for the next velocity.
            if (!fixedFrameUsed)
            {
                targetAimLastPosition = g.transform.position;
                targetAimLastTime = Time.time;
            }
        }
        // Set on every call, so later Updates in the same physics step skip sampling until
        // FixedUpdate clears it.
        fixedFrameUsed = true;

        // The upper flames mix pitch with roll: RU uses x - z and LU uses x + z, with a 0.1 dead
        // zone. With x = 0.2 and z = 0.05, RU gets 0.15 and LU gets 0.25. A negative mix past the
        // dead zone shows the renderer at zero length.
        if (Mathf.Abs(-dot.z + dot.x) < 0.1f)
            trusterRU_Rend.enabled = false;
        else
        {
            trusterRU_Rend.enabled = true;
            float z = Mathf.Clamp(-dot.z + dot.x, 0, 1f);
            Vector3 v = trusterRU.localScale;
            v.z = z;
            trusterRU.localScale = v;
        }

        if (Mathf.Abs(dot.z + dot.x) < 0.1f)
            trusterLU_Rend.enabled = false;
        else
        {
            trusterLU_Rend.enabled = true;
            float z = Mathf.Clamp(dot.z + dot.x, 0, 1f);
            Vector3 v = trusterLU.localScale;
            v.z = z;
            trusterLU.localScale = v;
        }

        // Yaw lights both side flames but lengthens one only: dot.y = 0.3 gives R length 0
        // (clamped from -0.6) and L length 0.6.
        if (Mathf.Abs(dot.y) < 0.1f)
        {
            trusterR_Rend.enabled = false;
            trusterL_Rend.enabled = false;
        }
        else
        {
            trusterR_Rend.enabled = true;
            trusterL_Rend.enabled = true;
            float z = Mathf.Clamp(-dot.y * 2, 0, 2f);
            Vector3 v = trusterR.localScale;
            v.z = z;
            trusterR.localScale = v;


            float z2 = Mathf.Clamp(dot.y  * 2, 0, 2f);
            Vector3 v2 = trusterL.localScale;
            v2.z = z2;
            trusterL.localScale = v2;
        }
    }


    private Vector3 lastJoystick = Vector3.zero;
    /// <summary>
    /// Each BackCannonControl call in absolute mode moves the filtered tilt 1/15 of the way toward
    /// the new reading.
    /// </summary>
    private float lowPassAccelerometerFactor = (1f / 15f) / 1f;




    public virtual void Update() 
    {
        // The previous vector is kept so the new one can be blended from it near the end of
        // Update.
        Vector3 lastDot = dot;

        if (Player.VR)
        {
            // While turning is blocked or the console is open, the turn vector decays toward zero.
            // On the first such frame the ship locks, its thrusters are switched off and any touch
            // joystick is released.
            if (!Player.CanTurn() || ShipConsole.IsVisible())
            {
                dot = Vector3.Lerp(dot, Vector3.zero, Time.deltaTime * 10);

                if (!locked)
                {
                    if (pCursor)
                        pCursor.SetActive(true);

                    locked = true;
                    TrustersOff();


                    if (!Player.useJoystick && VirtualJoystick.IsVisible())
                    {
                        VirtualJoystick.HideJoystick();
                        joystickFingerId = -1;
                    }
                }
            }
            else if (locked)
            {
                if (pCursor)
                    pCursor.SetActive(true);

                dot = Vector3.Lerp(dot, Vector3.zero, Time.deltaTime * 10);

                // Unlocking needs the head within about 3.6 degrees of the pivot's forward
                // direction (cosine 0.998), unless a joystick is in use.
                if (Vector3.Dot(pHead.forward, pShipPivot.forward) > 0.998f || Player.useJoystick)
                {
                    locked = false;
                    TrustersOn();
                }
            }

            float dotToIndicator = Vector3.Dot(pHead.forward, pShipPivot.forward);

            // This runs after the SetActive(true) calls above, so it decides the cursor's state
            // for the frame.
            if (pCursor)
                pCursor.SetActive(dotToIndicator > 0.65f);

            // A head yaw from 70 to 300 degrees counts as looking behind. headAngles is reset on
            // the change in either direction.
            if (pHead.localEulerAngles.y <= 300 && pHead.localEulerAngles.y >= 70)
            {
                if (!Player.lookBehind)
                {
                    headAngles = new Vector3(0, 180, 0);

                    Player.lookBehind = true;
                }
            }
            else
            {
                if (Player.lookBehind)
                {
                    headAngles = new Vector3(0, 180, 0);

                    Player.lookBehind = false;
                }
            }


            if (Player.useJoystick)
                dot = Control2D();
            else
                Player.VirtualHead().rotation = pHead.rotation;


            if (!locked)
            {
                // With the head turned back (cosine below -0.7), only pitch is steered, from head
                // tilt, and it is clamped to [-0.5, 0], so the ship can only take negative pitch.
                if (dotToIndicator < -0.7f)//Cursor is behind you
                {
                    if (!Player.useJoystick)
                    {
                        dot.x = (Vector3.Dot(pHead.up, pShipPivot.forward));
                        dot.y = 0;
                        dot.z = 0;

                        dot.x = Mathf.Clamp(dot.x, -0.5f, 0);
                    }

                }
                else if (Mathf.Abs(dotToIndicator) < 0.6f && Player.headBarrelRoll)
                {
                    if (!Player.useJoystick)
                    {
                        dot.x = 0;
                        dot.y = 0;
                    }
                    // Looking sideways, head tilt steers roll only, capped at 0.3. Its sign is
                    // limited by which side the head faces.
                    dot.z = -(Vector3.Dot(pHead.up, pShipPivot.right));
                    if (Vector3.Dot(pHead.forward, pShipPivot.right) > 0)
                        dot.z = Mathf.Clamp(dot.z, -0.3f, 0);
                    else
                        dot.z = Mathf.Clamp(dot.z, 0, 0.3f);
                }
                else if (dotToIndicator > dotXVal)
                {
                    // Facing forward, head tilt steers pitch and yaw, each clamped to ±0.3.
                    float a = 0.3f;
                    if (!Player.useJoystick)
                    {
                        dot.x = (Vector3.Dot(pHead.up, pShipPivot.forward));
                        dot.x = Mathf.Clamp(dot.x, -a, a);
                        dot.y = -(Vector3.Dot(pHead.right, pShipPivot.forward));
                        dot.y = Mathf.Clamp(dot.y, -a, a);
                    }
                    if (Player.headBarrelRoll)
                    {
                        dot.z = -(Vector3.Dot(pHead.up, pShipPivot.right));
                        // Roll has a 0.1 dead zone: a raw 0.25 becomes 0.15, and 0.05 becomes 0.
                        if (dot.z > 0)
                            dot.z = Mathf.Max(0, dot.z - 0.1f);
                        else
                            dot.z = Mathf.Min(0, dot.z + 0.1f);

                        dot.z = Mathf.Clamp(dot.z, -a, a);
                        // Copying into lastDot makes roll skip the smoothing below and respond at
                        // once.
                        lastDot.z = dot.z;
                    }
                }
                else
                {
                    if (!Player.useJoystick)
                    {
                        // Between the zones, head steering aims at zero, which is still reached
                        // gradually through the smoothing.
                        dot = Vector3.zero;
                    }
                }
            }
        }
        else
        {
            dot = Control2D();

            Player.VirtualHead().rotation = pHead.rotation;
        }




        // Pitch rises with pitch and yaw input: x = 0.3 and y = 0.3 give 0.74, with a base of 0.5.
        audios.pitch = 0.5f + 0.4f * (Mathf.Abs(dot.x) + Mathf.Abs(dot.y));


        // Head steering is smoothed at half the rate of stick input. At 60 fps, each frame covers
        // about 3% of the gap in VR, against about 7%.
        if (Player.VR && Player.useJoystick)
            dot = Vector3.Lerp(lastDot, dot, Time.deltaTime * 4);
        else if (Player.VR)
            dot = Vector3.Lerp(lastDot, dot, Time.deltaTime * 2);
        else
            dot = Vector3.Lerp(lastDot, dot, Time.deltaTime * 4);

        // Degrees per second: dot.x = 0.1 at speed 100 pitches the pivot 10 degrees each second.
        pShipPivot.Rotate(dot * speed * Time.deltaTime);
        


        TrustersChange(dot);



        if (Player.VR && Player.useJoystick)
            Player.shiftJoystick = Input.GetKey(MUI_data.GetButton(eSettingsButtons.R2));
    }

    private bool fixedFrameUsed = true;//let the system to know if the target position was updated during the fixedupdate or the update

    /// <summary>
    /// Marks a new physics step, letting the next TrustersChange take one aim sample.
    /// </summary>
    public virtual void FixedUpdate()
    {
        fixedFrameUsed = false;
    }



    public virtual bool IsLocked()
    {
        return locked;
    }



    public virtual void LookForward()
    {
        // Turns the head forward only if it is currently turned back; otherwise nothing changes.
        if (Player.lookBehind)
        {
            Player.lookBehind = false;

            headAngles = new Vector3(0, 180, 0);
            pHead.localEulerAngles = Vector3.zero;
        }
    }




    /// <summary>
    /// Head Euler angles used while looking behind, written by BackCannonControl.
    /// </summary>
    private Vector3 headAngles = Vector3.zero;
    /// <summary>
    /// -1 means no touch owns the on-screen joystick.
    /// </summary>
    private int joystickFingerId = -1;


    public virtual Vector3 Control2D()
    {
        Vector3 accelerometerVector = Vector3.zero;

        // L2 in VR, fire button 3 or the C key switches between looking forward and behind, and
        // turns the VR camera 180 degrees each time.
        if ((Player.VR && Input.GetKeyDown(MUI_data.GetButton(eSettingsButtons.L2))) || (Buttons.GetFireButton(3) || Input.GetKeyDown(KeyCode.C)))
        {
            if (Player.lookBehind)
            {
                Player.lookBehind = false;

                headAngles = new Vector3(0, 180, 0);
                pHead.localEulerAngles = Vector3.zero;
            }
            else
            {
                Player.lookBehind = true;

                headAngles = new Vector3(0, 180, 0);
                pHead.localEulerAngles = new Vector3(0, 180, 0);
            }


            VRCamera.Rotate180();
        }


        if (useAccelerometer)
        {
            if (!ShipConsole.IsVisible())
            {
                Vector2 axis = InputAccelerometer.GetAxis();
                accelerometerVector.x = -axis.y * inverseV;
                accelerometerVector.y = axis.x;
                accelerometerVector *= sensitivity;

                if (Player.lookBehind)
                {
                    // Tilt while looking behind aims the head, and the ship gets only a
                    // head-derived pitch clamped to [-0.5, 0].
                    BackCannonControl(accelerometerVector, false);


                    accelerometerVector.x = (Vector3.Dot(pHead.up, pShipPivot.forward));
                    accelerometerVector.y = 0;
                    accelerometerVector.z = 0;

                    accelerometerVector.x = Mathf.Clamp(accelerometerVector.x, -0.5f, 0);
                }


                if (!Player.CanTurn())
                    accelerometerVector = Vector3.zero;
            }
        }
        else if (Player.VR && Player.useJoystick)
        {
  
            if (Player.shiftJoystick)
            {
                // With the shift button held, the stick's yaw axis becomes roll and pitch and yaw
                // stay zero.
                accelerometerVector.z = -Input.GetAxis(axis_H);

                accelerometerVector *= sensitivity;
            }
            else
            {
                accelerometerVector.x = -Input.GetAxis(axis_V) * inverseV;
                accelerometerVector.y = Input.GetAxis(axis_H);

                // The barrel-roll axis is read only when head roll is off.
                if (!Player.headBarrelRoll && axis_Barrel != null)
                    accelerometerVector.z = -Input.GetAxis(axis_Barrel);

                accelerometerVector *= sensitivity;

                if (Player.lookBehind)
                {
                    // Looking behind, the stick moves the head by increments, and the ship does
                    // not turn.
                    BackCannonControl(accelerometerVector, true);

                    accelerometerVector = Vector3.zero;
                }
            }


            if (ShipConsole.IsVisible() || !Player.CanTurn())
                accelerometerVector = Vector3.zero;
        }
        else
        {
            // While MUI_Input.MUIObject is set, the touch joystick is released. Otherwise the
            // first touch beginning this frame that is not over a UI object takes ownership.
            if (MUI_Input.MUIObject != null)
            {
                if (joystickFingerId != -1)
                    VirtualJoystick.HideJoystick();

                joystickFingerId = -1;
            }
            else if (joystickFingerId == -1)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.touches[i];

                    if (touch.phase == TouchPhase.Began)
                    {
                        if (MUI_Input_Multi.MUIObjects[touch.fingerId] != null)
                            continue;

                        joystickFingerId = touch.fingerId;
                        break;
                    }
                }
            }


            if (joystickFingerId != -1)
            {
                // The touch is found by finger id because its index in Input.touches can change
                // between frames.
                int id = MUI_Input_Multi.TouchIndexFromFinger(joystickFingerId);
                Touch touch = Input.touches[id];

                if (touch.phase == TouchPhase.Began)
                    VirtualJoystick.ShowJoystick(touch.position);
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    VirtualJoystick.HideJoystick();
                    joystickFingerId = -1;
                }
                else if (!ShipConsole.IsVisible())
                {
                    VirtualJoystick.UpdateJoystick(touch.position);

                    Vector2 axis = VirtualJoystick.GetAxis();
                    // Dragging up gives negative pitch, and inverseV is not applied here.
                    accelerometerVector.x = -axis.y;
                    accelerometerVector.y = axis.x;
                    accelerometerVector *= sensitivity;

                    if (Player.lookBehind)
                    {
                        BackCannonControl(accelerometerVector, true);

                        accelerometerVector.x = (Vector3.Dot(pHead.up, pShipPivot.forward));
                        accelerometerVector.y = 0;
                        accelerometerVector.z = 0;
                        accelerometerVector.x = Mathf.Clamp(accelerometerVector.x, -0.5f, 0);
                    }


                    if (!Player.CanTurn())
                        accelerometerVector = Vector3.zero;
                }
            }
        }




        // Every path is halved: a full stick deflection at sensitivity 1 yields 0.5.
        return accelerometerVector / 2f;
    }


    


    /// <summary>
    /// Delta mode adds 1.5 degrees per unit of input on each call. Absolute mode low-pass filters
    /// the input and maps -1..1 to pitch -60..60 and yaw 71..289, so 0 gives yaw 180. Both modes
    /// clamp to these ranges, which lie inside the 70 to 300 degree look-behind zone.
    /// </summary>
    void BackCannonControl(Vector3 joystick, bool useDelta)
    {
        if (useDelta)
            headAngles = new Vector3(headAngles.x, headAngles.y, 0) + joystick * 1.5f;
        else
        {
            lastJoystick = Vector3.Lerp(lastJoystick, joystick, lowPassAccelerometerFactor);

            headAngles = new Vector3(0, 180, 0);
            headAngles.x = Mathf.Lerp(-60, 60, (lastJoystick.x + 1) / 2);
            headAngles.y = Mathf.Lerp(71, 289, (lastJoystick.y + 1) / 2);
        }


        headAngles.x = Mathf.Clamp(headAngles.x, -60, 60);
        headAngles.y = Mathf.Clamp(headAngles.y, 71, 289);
        headAngles.z = 0;


        // With a VR joystick the virtual head is aimed instead of the real head.
        if (Player.VR && Player.useJoystick)
            Player.VirtualHead().localEulerAngles = headAngles;
        else
            pHead.localEulerAngles = headAngles;
    }





    //Aim assistent
    private Vector3 targetAimLastPosition = Vector3.zero;
    /// <summary>
    /// Time of the last position sample, used as the divisor for velocity.
    /// </summary>
    private float targetAimLastTime;
    private GameObject lastAimTarget = null;
    /// <summary>
    /// Target velocity in world units per second, from the last two samples.
    /// </summary>
    private Vector3 lastAimVelocity;
    //Aim assistent end
}

/// <summary>
/// Swaps two indicator objects to show whether steering is locked: inactiveShow appears while
/// ShipControl is locked and the console is hidden, and activeShow otherwise. It checks every half
/// second and only when no joystick is used.
/// </summary>
[System.Serializable]
public class ShipControlMessage : MonoBehaviour
{
    public GameObject activeShow;
    public GameObject inactiveShow;

    public ShipControl shipControl;

    public virtual void Awake()
    {
        // Starts in the unlocked display until the first check runs.
        activeShow.SetActive(true);
        inactiveShow.SetActive(false);
    }

    public virtual void Start()
    { StartCoroutine(CheckCo()); }

    IEnumerator CheckCo()
    {
        while (true)
        {
            if (!Player.useJoystick)
            {
                if (shipControl.IsLocked())
                {
                    if (!ShipConsole.IsVisible())
                    {
                        activeShow.SetActive(false);
                        inactiveShow.SetActive(true);
                    }
                    else if (inactiveShow.activeInHierarchy)
                    {
                        activeShow.SetActive(true);
                        inactiveShow.SetActive(false);
                    }
                }
                else if (inactiveShow.activeInHierarchy)
                {
                    activeShow.SetActive(true);
                    inactiveShow.SetActive(false);
                }
            }


            // Polling every half second keeps the check cheap, but the display can trail the lock
            // state by up to that long.
            yield return new WaitForSeconds(0.5f);
        }
    }
}
