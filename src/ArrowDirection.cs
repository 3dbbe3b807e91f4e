/*
 * Four arrow directions; their underlying values run 0 (Up) to 3 (Right).
 */
using UnityEngine;

public enum ArrowDirection
	{
		Up,
		Down,
		Left,
		Right
	};
