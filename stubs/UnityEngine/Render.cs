// Stands in for Unity's rendering, animation and sound: they hold what the game sets and draw or play nothing.
// An AudioSource counts as playing for its clip's length (or until stopped when it loops).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float> ();

		public void SetFloat (string propertyName, float value) { floats [propertyName] = value; }

		public float GetFloat (string propertyName)
		{
			float v;
			return floats.TryGetValue (propertyName, out v) ? v : 0f;
		}
	}

	public class Renderer : Behaviour
	{
		[NonSerialized] Material ownMaterial;
		public string sortingLayerName = "Default";

		// Each renderer has its own material, as Renderer.material gives in Unity.
		public Material material {
			get { return ownMaterial ?? (ownMaterial = new Material ()); }
			set { ownMaterial = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer { }

	public class Animator : Behaviour
	{
		/// <summary>
		/// Stand-in only: every trigger set, in order.
		/// </summary>
		[NonSerialized] public List<string> triggers = new List<string> ();
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float> ();

		public void SetTrigger (string name) { triggers.Add (name); }
		public void SetFloat (string name, float value) { floats [name] = value; }

		public float GetFloat (string name)
		{
			float v;
			return floats.TryGetValue (name, out v) ? v : 0f;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		AudioClip () { }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float endsAt, left;

		// Sound runs in real time; with no clip nothing plays.
		public void Play ()
		{
			if (clip == null) return;
			playing = true;
			paused = false;
			endsAt = Time.realtimeSinceStartup + clip.length;
		}

		public void Stop () { playing = paused = false; }

		public void Pause ()
		{
			if (!isPlaying) return;
			paused = true;
			left = endsAt - Time.realtimeSinceStartup;
		}

		public void UnPause ()
		{
			if (!paused) return;
			paused = false;
			endsAt = Time.realtimeSinceStartup + left;
		}

		public bool isPlaying { get { return playing && !paused && (loop || Time.realtimeSinceStartup < endsAt); } }
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float> ();

		public bool SetFloat (string name, float value) { values [name] = value; return true; }
		public bool GetFloat (string name, out float value) { return values.TryGetValue (name, out value); }
	}
}
