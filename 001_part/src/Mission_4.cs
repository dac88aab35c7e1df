/*
 * Scripts one mission as a single long coroutine. Awake keeps only a spawned copy, Start loads the
 * magazines and launches Flow, and Flow advances stage by stage by polling the console, docking,
 * the player's location and distances. Its stages are: follow the Rosynant through a jump, hack
 * the Achilles in four progress segments with enemies released between them, then escort a
 * transporter to a jump point while DropRockets spawns pickups. TheEnd then saves and leaves the
 * scene. loc1 and loc2 are swapped as the player changes location.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

[Serializable]
public class Mission_4 : MonoBehaviour
{
    /// <summary>
    /// Flow reads indices 0, 1 and 2: the start location, the first jump target and the final jump
    /// target. The array needs at least three entries.
    /// </summary>
    public int[] location;
    public Transform start;
    public GameObject loc1;
    public GameObject loc2;
    public Spawner achilles;
    public Spawner briseis;
    public Spawner rosynant;
    public Squadron[] sqEnemy;
    public Spawner frigate;
    public Spawner transporter;
    /// <summary>
    /// Each in-range hacking tick adds hackingSpeed and then waits hackingDelay seconds. At 1 and 2
    /// s, going from 0 to 100 takes at least 200 s plus the 5 s pauses. Values below 1 are
    /// truncated away by the int cast, so progress would not grow.
    /// </summary>
    private float hackingSpeed = 1f;
    private float hackingDelay = 2f;
    public CargoHolder achillesCargo;
    public CargoHolder endHolder;
    public Transform jumpPoint;
    [Header("Calipoly transporters")]
    public CargoHolder magazineA;
    public CargoHolder magazineB;
    public CargoHolder magazineC;
    public Spawner sTransporterAB;
    public Spawner sTransporterBC;
    public ShipPath pathAB;
    public ShipPath pathBC;
    public GameObject dropRockets;
    /// <summary>
    /// Resolved from the spawners' ships inside Flow, not in Awake or Start.
    /// </summary>
    private ShipAI transporterAB;
    private ShipAI transporterBC;

    public virtual void Awake()
    {
        // Only instantiated copies carry "(Clone)" in their name, so an instance placed directly
        // in a scene destroys itself and never runs the mission.
        if (this.gameObject.name.Contains("(Clone)"))
        {
            LocationsManager.startLocation = this.location[0];
            this.loc1.SetActive(true);
            this.loc2.SetActive(false);
        }
        else
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public virtual void Start()
    {
        // Start runs before Flow's first resumed frame, so the magazines already hold cargo when
        // the transporters get their CargoJob.
        this.magazineA.AddCargo(2, 2);
        this.magazineA.AddCargo(1, 2);
        this.magazineA.AddCargo(5, 3);
        this.magazineB.AddCargo(3, 3);
        this.StartCoroutine(this.Flow());
    }

    public virtual IEnumerator Flow()
    {
        // Waits one frame before touching the spawners' ships and the player.
        yield return null;
        MusicManager.Exploration();
        Player.SetMaxRockets();
        Navigation.Disable();
        Navigation.AddLocations(this.location);
        this.transporterAB = (ShipAI)this.sTransporterAB.ship.GetComponent(typeof(ShipAI));
        this.transporterBC = (ShipAI)this.sTransporterBC.ship.GetComponent(typeof(ShipAI));
        this.transporterAB.pathParent = this.pathAB;
        this.transporterBC.pathParent = this.pathBC;
        this.transporterAB.CargoJob(this.magazineA, this.magazineB);
        this.transporterBC.CargoJob(this.magazineB, this.magazineC);
        ShipAI rosynantAI = (ShipAI)this.rosynant.ship.GetComponent(typeof(ShipAI));
        // Holds the Rosynant in place until the player undocks.
        rosynantAI.engine.hold = true;
        Player.SetSpeed(1);
        Player.SetPos(this.start.position);
        Player.SetRotation(this.start.rotation);
        ShipConsole.Show("tM4_C1");
        while (ShipConsole.IsVisible())
        {
            yield return new WaitForSeconds(0.3f);
        }
        Message.Show("tM4_1");
        while (Player.docked)
        {
            yield return new WaitForSeconds(0.1f);
        }
        rosynantAI.engine.Forward();
        rosynantAI.engine.hold = false;
        rosynantAI.hull.immune = true;
        yield return new WaitForSeconds(5f);
        this.rosynant.ship.SendMessage("JumpOut", (object)0.0f);
        yield return new WaitForSeconds(3f);
        Message.Show("tExecuteJump");
        Voice.Play("u Execute hiperjump");
        Navigation.EnableOne(this.location[1]);
        // Only location[1] is enabled, and arrival is polled ten times per second.
        while (Player.GetLocation() != this.location[1])
        {
            yield return new WaitForSeconds(0.1f);
        }
        Message.Hide();
        // The first area is destroyed only after arrival, and the second is shown in its place.
        UnityEngine.Object.Destroy(this.loc1);
        this.loc2.SetActive(true);
        yield return null;
        ShipAI achillesAI = (ShipAI)this.achilles.ship.GetComponent(typeof(ShipAI));
        achillesAI.hull.myName = Trl.Get("tAchilles");
        achillesAI.engine.hold = true;
        achillesAI.hull.childrens = 100;
        yield return new WaitForSeconds(0.3f);
        this.rosynant.ship.SetActive(true);
        // Puts the Rosynant 300 units ahead of the player, 90 below and 30 to the right, facing
        // the same way.
        this.rosynant.ship.transform.position = Player.Pos() + (Player.Forward() * 300.0f) - (Player.Up() * 90f) + (Player.Right() * 30f);
        this.rosynant.ship.transform.eulerAngles = Player.Rot().eulerAngles;
        rosynantAI.engine.hold = true;
        rosynantAI.engine.Forward();
        yield return new WaitForSeconds(0.9f);
        ShipConsole.Show("tM4_C2");
        while (ShipConsole.IsVisible())
        {
            yield return new WaitForSeconds(0.3f);
        }
        rosynantAI.engine.hold = false;
        MusicManager.Battle();
        // progress is shared by four loops ending at 30, 50, 70 and 100. Beyond 500 units from the
        // Achilles, tM4_2 is shown and progress pauses. For example, at 29 a tick in range gives
        // 30 and the first loop exits.
        int progress = 0;
        while (progress < 30)
        {
            if (!((Player.Pos() - this.achilles.ship.transform.position).magnitude <= 500))
            {
                Message.Show("tM4_2");
            }
            else
            {
                progress = (int)(progress + this.hackingSpeed);
                Message.Show("tM4_3", progress + "%");
            }
            yield return new WaitForSeconds(this.hackingDelay);
        }
        Message.Show("tM4_3_1");
        // At 30% the first enemy squadron is released and the frigate appears.
        this.sqEnemy[0].hold = false;
        this.frigate.gameObject.SetActive(true);
        yield return new WaitForSeconds(5f);
        while (progress < 50)
        {
            if (!((Player.Pos() - this.achilles.ship.transform.position).magnitude <= 500))
            {
                Message.Show("tM4_2");
            }
            else
            {
                progress = (int)(progress + this.hackingSpeed);
                Message.Show("tM4_3", progress + "%");
            }
            yield return new WaitForSeconds(this.hackingDelay);
        }
        Message.Show("tM4_4");
        // At 50% every CannonAI under the Achilles is switched off along with its cannon.
        Component[] cannons = this.achilles.ship.GetComponentsInChildren(typeof(CannonAI));
        int i = 0;
        int length = cannons.Length;
        while (i < length)
        {
            CannonAI cannonAI = (CannonAI)cannons[i];
            cannonAI.cannon.enabled = false;
            cannonAI.enabled = false;
            i++;
        }
        yield return new WaitForSeconds(5f);
        while (progress < 70)
        {
            if (!((Player.Pos() - this.achilles.ship.transform.position).magnitude <= 500))
            {
                Message.Show("tM4_2");
            }
            else
            {
                progress = (int)(progress + this.hackingSpeed);
                Message.Show("tM4_3", progress + "%");
            }
            yield return new WaitForSeconds(this.hackingDelay);
        }
        // At 70% the second squadron is released.
        this.sqEnemy[1].hold = false;
        Message.Show("tM4_3_1");
        yield return new WaitForSeconds(5f);
        while (progress < 100)
        {
            if (!((Player.Pos() - this.achilles.ship.transform.position).magnitude <= 500))
            {
                Message.Show("tM4_2");
            }
            else
            {
                progress = (int)(progress + this.hackingSpeed);
                Message.Show("tM4_3", progress + "%");
            }
            yield return new WaitForSeconds(this.hackingDelay);
        }
        Message.Show("tM4_5");
        yield return new WaitForSeconds(5f);
        this.transporter.gameObject.SetActive(true);
        this.achillesCargo.AddCargo(1, 4);
        yield return null;
        // Six drops, 30 s apart, follow the transporter for as long as it exists and is active.
        this.StartCoroutine(this.DropRockets(this.transporter.ship.transform, 6, 30f));
        ShipAI tAI = (ShipAI)this.transporter.ship.GetComponent(typeof(ShipAI));
        tAI.CargoJob(this.achillesCargo, this.endHolder);
        tAI.SetCargoAttachCount(4);
        tAI.hull.immune = true;
        ((ScreenQuad)this.transporter.ship.AddComponent(typeof(ScreenQuad))).type = eQuadType.protect;
        Message.Show("tM4_6");
        yield return new WaitForSeconds(5f);
        Message.Show("tM4_7");
        // Polls once per second until the Achilles holder is empty.
        while (this.achillesCargo.Count() != 0)
        {
            yield return new WaitForSeconds(1f);
        }
        tAI.StopCargo();
        yield return null;
        // The job may stop while it holds the engine for loading, so the flow releases it.
        tAI.engine.hold = false;
        tAI.engine.TowardPosition(this.jumpPoint.position);
        Message.Show("tM4_3_1");
        this.briseis.gameObject.SetActive(true);
        yield return null;
        Voice.Play("u Enemy spotted u Destroyer ahead");
        ((ShipAI)this.briseis.ship.GetComponent(typeof(ShipAI))).hull.myName = Trl.Get("tBriseis");
        yield return new WaitForSeconds(5f);
        Message.Show("tM4_7");
        // Measured from the transporter's front collide point, so it jumps once that point is
        // within 200 units of the jump point.
        while ((tAI.engine.frontCollidePoint.position - this.jumpPoint.position).magnitude > 200f)
        {
            Debug.Log((tAI.engine.frontCollidePoint.position - this.jumpPoint.position).magnitude);
            yield return new WaitForSeconds(1f);
        }
        this.transporter.ship.SendMessage("JumpOut", (object)0.0f);
        yield return new WaitForSeconds(2f);
        Message.Show("tM4_8");
        Voice.Play("u Execute hiperjump");
        Navigation.EnableOne(this.location[2]);
        while (Player.GetLocation() != this.location[2])
        {
            yield return new WaitForSeconds(0.1f);
        }
        Message.Hide();
        UnityEngine.Object.Destroy(this.loc2);
        // TheEnd starts only after the player reaches location[2] and the second area is
        // destroyed.
        this.StartCoroutine(this.TheEnd());
    }

    /// <summary>
    /// Spawns one dropRockets prefab 50 units below t along its up axis, then waits delay seconds.
    /// It stops early if t is destroyed or deactivated. With count 6 and delay 30, drops land at 0,
    /// 30, 60, 90, 120 and 150 s.
    /// </summary>
    public virtual IEnumerator DropRockets(Transform t, int count, float delay)
    {
        while (count > 0)
        {
            if (!t || !t.gameObject.activeSelf)
                break;

            count += -1;
            UnityEngine.Object.Instantiate(this.dropRockets, t.position - t.up * 50f, Quaternion.identity);
            yield return new WaitForSeconds(delay);
        }
    }

    public virtual IEnumerator TheEnd()
    {
        // The next mission is unlocked before saving, so the save includes it. The 1 s wait
        // matches the fade length, so the scene loads once the screen is dark.
        MissionSelect.ActivateNextMission();
        Profile.Save();
        FadeInOut.Out(1f);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
    }
}
