/*
 * Runs one capture progress bar through a static instance: Capture and StopCapturing toggle
 * filling, a coroutine raises the material's _progress every 0.1 s, and IsDone reports completion
 * until Reset.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CaptureSystem : MonoBehaviour
{
  public TextMesh captureText;
  public GameObject progressBar;
  [System.NonSerialized]
  private static CaptureSystem instance;
  
  public virtual void Awake()
  {
    // Every static method goes through this instance, so they need this Awake to have run.
    instance = this;
    progressBarRenderer = progressBar.GetComponent<Renderer>();
    progressBarRenderer.material.SetFloat("_progress", 0);
  }
  
  public virtual void Start()
  {
    captureText.gameObject.SetActive(false);
    StartCoroutine(CaptureProcess());
  }
  
  public virtual IEnumerator CaptureProcess()
  {
    float prog = 0;
    
    while(true)
    {
      yield return new WaitForSeconds(0.1f);    
      
      if(capturing)
      {
        // 0.005 per 0.1 s needs just over 200 ticks, about 20 s, to pass 1.
        prog += 0.005f;
        progressBarRenderer.material.SetFloat("_progress", prog);
        
        if(prog > 1)
        {
          prog = 0;
          CaptureDone();
        } 
      }
    }
  }
  
  private void CaptureDone()
  {
    // capturing stays set, so filling starts again from zero until StopCapturing or Reset.
    done = true;
    progressBarRenderer.material.SetFloat("_progress", 0);
    captureText.gameObject.SetActive(false);
    Voice.Play("u Point captured");
  }

  public static void Capture()
  {
    instance.captureText.gameObject.SetActive(true);
    instance.capturing = true;
  }
  
  public static void StopCapturing()
  {
    instance.capturing = false;
    instance.captureText.gameObject.SetActive(false);
  }
  
  public static void Reset()
  {
    instance.capturing = false;
    instance.done = false;
  }
  
  private Renderer progressBarRenderer;
  
  public static bool IsDone()
  {
    return instance.done;
  }

  private bool capturing;
  private bool done;

  public static bool IsCapturing()
  {
    return instance.capturing;
  }
  
  public virtual void Main () 
	{
	}

}
