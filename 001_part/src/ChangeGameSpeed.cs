/*
 * Applies gameSpeed to Time.timeScale whenever it changes. The P key, PauseGame and UnpauseGame
 * switch gameSpeed between 0 and 1, and a change made by the key takes effect on the next Update.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeGameSpeed : MonoBehaviour
{
	public float gameSpeed;

	private float _gameSpeed;

	public ChangeGameSpeed()
	{
		gameSpeed = 1f;
		_gameSpeed = 1f;
	}

	public virtual void Update()
	{
		if (gameSpeed != _gameSpeed)
		{
			_gameSpeed = gameSpeed;
			Time.timeScale = _gameSpeed;
		}
		if (Input.GetKeyDown(KeyCode.P))
		{
			if (gameSpeed > 0f)
			{
				gameSpeed = 0f;
			}
			else
			{
				gameSpeed = 1f;
			}
		}
	}

	public virtual void PauseGame()
	{
		gameSpeed = 0f;
	}

	public virtual void UnpauseGame()
	{
		gameSpeed = 1f;
	}

	public virtual void Main()
	{
	}
}
