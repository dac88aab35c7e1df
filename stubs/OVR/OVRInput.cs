// Stand-in for the Oculus utilities' OVRInput (absent here): no controller is ever connected, so
// rotations are identity and axes rest at zero.
using UnityEngine;

public static class OVRInput
{
    [System.Flags]
    public enum Controller { None = 0, LTrackedRemote = 0x01000000, RTrackedRemote = 0x02000000 }
    public enum Axis2D { PrimaryTouchpad }

    public static void Update() { }
    public static void FixedUpdate() { }
    public static bool IsControllerConnected(Controller controller) { return false; }
    public static Quaternion GetLocalControllerRotation(Controller controller) { return Quaternion.identity; }
    public static Vector2 Get(Axis2D axis, Controller controller) { return Vector2.zero; }
}
