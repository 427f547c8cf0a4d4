/*
 * Shows the game time in the Text on this object. When the game starts, a coroutine copies the
 * time each frame with two decimals. When it finishes, the coroutine stops and the text reads
 * FINISHED.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeState : MonoBehaviour
{
	private Text timeText;
	private GameStateNB _gameState;
	private Coroutine _timeCoroutine;

	void Start()
	{
		timeText = GetComponent<Text>();
		
		// Needs an object tagged GameState that has a GameStateNB component.
		_gameState = GameObject.FindGameObjectWithTag("GameState").GetComponent<GameStateNB>();
		_gameState.OnGameStarted += () =>
		{
			Debug.Log("Game started");
			_timeCoroutine = StartCoroutine(UpdateTime());
		};

		_gameState.OnGameFinished += () =>
		{
			Debug.Log("Game finished");
			StopCoroutine(_timeCoroutine);
			timeText.text = "FINISHED";
		};
	}

	void Update()
	{
	}

	private IEnumerator UpdateTime()
	{
		while (true)
		{
			SetTime(_gameState.GetTime());
			yield return null;
		}
	}

	public void SetTime(float time)
	{
		timeText.text = time.ToString("F2");
	}
	
}
