/*
 * Sets the strings of the two text meshes, which must be assigned first.
 */
using UnityEngine;

public class GateInfo : MonoBehaviour {
    public TextMesh text1, text2;

    public GateInfo() { }

    public void SetText1(string s)
    {
        text1.text = s;
    }

    public void SetText2(string s)
    {
        text2.text = s;
    }
}
