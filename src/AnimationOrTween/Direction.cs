/*
 * Signed play direction: negative reverses, positive plays forward, zero toggles.
 */
using UnityEngine;
using AnimationOrTween;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
