/*
 * Lists its object on Radar as a portal for all parties only while enabled.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    public Gate() { }

    public virtual void OnEnable()
    {
        Radar.Add(gameObject, (int)RadarType.portal, eParty.all);
    }

    public virtual void OnDisable()
    {
        Radar.Remove(gameObject);
    }
}
