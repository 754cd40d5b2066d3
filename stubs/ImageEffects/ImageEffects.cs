// Stands in for the camera effects (Kino AnalogGlitch and the Standard Assets image effects): renderers
// are not rebuilt, so each holds what the game sets and draws nothing.
using UnityEngine;

namespace Kino
{
	public class AnalogGlitch : MonoBehaviour
	{
		public float colorDrift;
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class Fisheye : MonoBehaviour
	{
		public float strengthX = 0.05f;
		public float strengthY = 0.05f;
	}

	public class BloomOptimized : MonoBehaviour { }

	public class VignetteAndChromaticAberration : MonoBehaviour { }
}
