// Stands in for Unity's input, camera, display, cursor, PlayerPrefs and Debug. Input is fed by the host
// through the stand-in-only setters; the display is a fixed list of modes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
		Mouse0, Mouse1, Mouse2
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode> ();

		public static Vector3 mousePosition { get; set; }

		/// <summary>
		/// Stand-in only: the host holds or releases a key.
		/// </summary>
		public static void SetKey (KeyCode key, bool down)
		{
			if (down) held.Add (key);
			else held.Remove (key);
		}

		/// <summary>
		/// Stand-in only: the host holds or releases mouse button 0, 1 or 2.
		/// </summary>
		public static void SetMouseButton (int button, bool down) { SetKey (KeyCode.Mouse0 + button, down); }

		public static bool GetKey (KeyCode key) { return held.Contains (key); }
		public static bool GetKeyDown (KeyCode key) { return held.Contains (key) && !heldLastFrame.Contains (key); }
		public static bool GetMouseButton (int button) { return GetKey (KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown (int button) { return GetKeyDown (KeyCode.Mouse0 + button); }

		public static float GetAxisRaw (string axisName)
		{
			if (axisName == "Horizontal") return Axis (KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
			if (axisName == "Vertical") return Axis (KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
			throw new ArgumentException ("Input Axis " + axisName + " is not setup.");
		}

		static float Axis (KeyCode plus, KeyCode plusArrow, KeyCode minus, KeyCode minusArrow)
		{
			return (GetKey (plus) || GetKey (plusArrow) ? 1f : 0f) - (GetKey (minus) || GetKey (minusArrow) ? 1f : 0f);
		}

		internal static void EndFrame () { heldLastFrame = new HashSet<KeyCode> (held); }

		internal static void Reset ()
		{
			held.Clear ();
			heldLastFrame.Clear ();
			mousePosition = Vector3.zero;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The enabled camera tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in Engine.all)
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera cam = go.GetComponent<Camera> ();
						if (cam != null && cam.enabled) return cam;
					}
				return null;
			}
		}

		float unitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		/// <summary>
		/// Treats every camera as orthographic, whatever orthographic holds, unlike Unity, which
		/// projects perspective cameras differently.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 ((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	// A display with a fixed list of modes, smallest first as in Unity.
	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }

		public static Resolution[] resolutions {
			get {
				return new[] { Mode (1280, 720), Mode (1600, 900), Mode (1920, 1080) };
			}
		}

		static Resolution Mode (int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }

		public static void SetResolution (int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}

		static Screen () { Reset (); }

		internal static void Reset () { SetResolution (1920, 1080, true); }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	// Kept in a plain text file in the working folder, one "key<TAB>i|f<TAB>value" a line.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object> ();
				if (File.Exists (file))
					foreach (string line in File.ReadAllLines (file)) {
						string[] parts = line.Split ('\t');
						if (parts.Length != 3) continue;
						if (parts [1] == "i") values [parts [0]] = int.Parse (parts [2], CultureInfo.InvariantCulture);
						else values [parts [0]] = float.Parse (parts [2], CultureInfo.InvariantCulture);
					}
				return values;
			}
		}

		public static bool HasKey (string key) { return Values.ContainsKey (key); }

		public static int GetInt (string key) { return GetInt (key, 0); }
		public static int GetInt (string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat (string key) { return GetFloat (key, 0f); }
		public static float GetFloat (string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue (key, out v) && v is float ? (float)v : defaultValue;
		}

		/// <summary>
		/// Each set rewrites the whole file at once in this stub, unlike Unity, which keeps changes
		/// in memory until Save or quit.
		/// </summary>
		public static void SetInt (string key, int value) { Values [key] = value; Save (); }
		public static void SetFloat (string key, float value) { Values [key] = value; Save (); }

		public static void DeleteAll ()
		{
			Values.Clear ();
			Save ();
		}

		public static void Save ()
		{
			File.WriteAllLines (file, Values.Select (p => p.Key + "\t" + (p.Value is int ? "i" : "f") + "\t" + Convert.ToString (p.Value, CultureInfo.InvariantCulture)));
		}
	}

	// Writes to standard error.
	public static class Debug
	{
		public static void Log (object message) { Console.Error.WriteLine (message); }
		public static void LogWarning (object message) { Console.Error.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { Console.Error.WriteLine ("Error: " + message); }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end) { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}
}
