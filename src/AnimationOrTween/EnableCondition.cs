/*
 * Two-choice enum, numbered 0 and 1, for enabling before playing.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}
}
