/*
 * Static state shared across scenes: the inverted Y axis option, a dead flag and the survival
 * timer.
 */
using UnityEngine;

public static class GlobalVars {
	public static bool invertedAxeY = false;

	public static bool Dead = false;
	/// <summary>
	/// Slot 0 counts total seconds and slot 1 counts seconds within the minute; LvlInit fills both
	/// and DeathMenu reads them.
	/// </summary>
	public static int[] time = new int[2];
}
