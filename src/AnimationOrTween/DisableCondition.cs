/*
 * Uses the same signs as Direction: -1 reverse, 1 forward, 0 none.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DoNotDisable = 0,
		DisableAfterForward = 1,
		DisableAfterReverse = -1,
	}
}
