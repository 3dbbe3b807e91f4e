/*
 * Numbering starts at 1, so AlienGame is 2 and Final 5.
 */
using UnityEngine;

public enum GameState
{
	AlienMenu = 1,
	AlienGame,
	AstronautMenu,
	AstronautGame,
	Final
}
