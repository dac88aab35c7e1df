/*
 * When Escape is pressed, loads the scene with build index levelToLoad if it is 0 or more; the
 * default of -1 quits the application instead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class BackButton : MonoBehaviour
{
	public int levelToLoad;

	public BackButton()
	{
		levelToLoad = -1;
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (levelToLoad > -1)
			{
				SceneManager.LoadScene(levelToLoad);
			}
			else
			{
				Application.Quit();
			}
		}
	}

	public virtual void Main()
	{
	}
}
