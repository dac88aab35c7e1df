/*
 * Pulls collectibles that enter its trigger into a slot array, parents them to the hook, then
 * animates and credits them in Update. Each capture spins toward the hook's origin for 0.8 s, then
 * drifts toward a fixed local point for 1 s. After that, Player receives the item and the object
 * is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class MagneticHook : MonoBehaviour 
{
    MagnetickHookItem[] entities;

    public void Start ()
    {
        // Four slots, so at most four items are in flight at once.
        entities = new MagnetickHookItem[4];
    }

	public void OnTriggerEnter (Collider other)
    {
        // Check if even a collectible
        Collectible collectible = other.gameObject.GetComponent<Collectible>();
        if (!collectible) return;

        var capturedSomething = false;

        for (var i = 0; i < entities.Length; i++)
        {
            if (entities[i].captured == null)
            {
                // Only the first free slot is filled; if none is free, the item is left alone and
                // OnHook is not called.
                if (capturedSomething)
                {
                    continue;
                }

                entities[i].type = collectible.type;
                entities[i].captured = other.transform;
                entities[i].captured.parent = transform;
                entities[i].time = Time.time + 0.8f;
                entities[i].phase = 0;

                capturedSomething = true;
            }
        }

        if (capturedSomething)
            collectible.OnHook ();
    }

    public void Update ()
    {
        for (var i = 0; i < entities.Length; i++)
        {
            if (entities[i].captured == null)
            {
                continue;
            }

            if (entities[i].phase == 1)
            {
                if (entities[i].time < Time.time)
                {
                    Player.AddCollectible(entities[i].type);
                    if (entities[i].type == CollectibleType.powerCell) Player.Flash ();

                    Object.Destroy(entities[i].captured.gameObject);
                    entities[i].captured = null;
                }
                else
                {
                    // Lerping by deltaTime times a rate moves a share of the remaining distance
                    // each frame, about 5% at 60 fps here, so items approach the point without
                    // landing exactly on it.
                    entities[i].captured.localPosition = Vector3.Lerp(entities[i].captured.localPosition, new Vector3(0, -4, -14), Time.deltaTime * 3.0f);
                }
            }
            else
            {
                if (entities[i].time < Time.time)
                {
                    // Phase 0 ends, and the slot switches to the drift phase with a fresh
                    // one-second timer.
                    entities[i].phase = 1;
                    entities[i].time = Time.time + 1;
                }
                else
                {
                    entities[i].captured.Rotate(300 * Time.deltaTime, 0, 0);
                    entities[i].captured.localPosition = Vector3.Lerp(entities[i].captured.localPosition, Vector3.zero, Time.deltaTime * 7.0f);
                }
            }
        }
    }
}
