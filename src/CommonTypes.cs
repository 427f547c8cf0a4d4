/*
 * Delegate signatures for game events; only the player-added one carries a PlayerInfo.
 */
using UnityEngine;

public delegate void OnStateChanged();

public delegate void OnPlayerAdded(PlayerInfo playerInfo);

public delegate void OnGameStarted();

public delegate void OnGameFinished();
