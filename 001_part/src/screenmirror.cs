/*
 * Every tenth OnGUI call captures an 858 by 480 region centred on the main camera's screen,
 * encodes it as a quality-50 JPEG and posts it with the frame count to screenShotURL.
 */
using UnityEngine;

[System.Serializable]
public class ScreenMirror : MonoBehaviour {
	
	public string screenShotURL = "http://192.168.1.100:3000";
	public int skip = 10;
	public void Start () {
	
	}
	
	public void OnGUI () {
		// OnGUI can run several times per frame, so this counts calls, not frames.
		skip--;
		if(skip==0) {
			Mirror();
			skip = 10;
		}
	}
	
	public void Mirror () {
		const int width = 858;
		const int height = 480;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect((Camera.main.pixelWidth - width) / 2, (Camera.main.pixelHeight - height) / 2, width, height), 0, 0, false);
		tex.Apply();
		byte[] bytes = tex.EncodeToJPG(50);
		Destroy(tex);
		WWWForm form = new WWWForm();
		form.AddField("frameCount", Time.frameCount.ToString());
        form.AddBinaryData("file", bytes, "frame.jpg", "image/jpg");
        WWW w = new WWW(screenShotURL, form);
   }
}
