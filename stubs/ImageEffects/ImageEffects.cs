// Stand-ins for the Standard Assets image effects that the scripts look up (not their code): plain
// components that keep their settings; nothing is rendered.
using UnityEngine;

public class NoiseEffect : MonoBehaviour
{
	public float grainIntensityMin = 0.2f;
}

public class AmbientObscurance : MonoBehaviour { }
public class BloomAndLensFlares : MonoBehaviour { }
public class Vignetting : MonoBehaviour { }
public class DepthOfFieldScatter : MonoBehaviour { }
