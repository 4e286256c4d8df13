// Stand-in for Unity (UnityEngine): GUI kept as the screen that the start prints, input as the start tells it, blank art, and PlayerPrefs in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object {}
	public class Texture2D : Texture {}
	public class AudioClip : Object {}
	public class GUISkin : Object {}

	public class Sprite : Object {
		public Texture2D texture;
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUI {
		public static GUISkin skin;
		public static Color color = Color.white;
		// What this frame's OnGUI drew, a line a control.
		public static List<string> screen = new List<string>();
		// The caption the start clicked and the text it typed, for the next frame.
		public static string clicked, typed;

		static void Draw (string what, Rect r) {
			screen.Add(what + " @ " + r.x + "," + r.y + "," + r.width + "," + r.height + (color == Color.white ? "" : " " + color));
		}

		public static void Label (Rect position, string text, string style) { Label(position, text, (GUIStyle)null); }
		public static void Label (Rect position, string text, GUIStyle style) { Draw("label \"" + text + "\"" + (style?.normal.background ? " " + style.normal.background.name : ""), position); }
		public static void Label (Rect position, Texture image) { Draw("label " + image.name, position); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { Draw("texture " + image.name, position); }

		public static bool Button (Rect position, string text) {
			Draw("button \"" + text + "\"", position);
			if (text != clicked) return false;
			clicked = null;
			return true;
		}

		public static string TextField (Rect position, string text) {
			text = typed ?? text;
			Draw("textfield \"" + text + "\"", position);
			return text;
		}
	}

	public enum KeyCode { K = 107 }

	public static class Input {
		public static Vector3 mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		// The mouse buttons and keys pressed this frame.
		public static HashSet<object> down = new HashSet<object>();
		public static bool GetMouseButtonDown (int button) => down.Contains(button);
		public static bool GetKeyDown (KeyCode key) => down.Contains(key);
	}

	// Keeps its keys in a file in the working folder, so that they last between runs.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, string> Read () => File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(kv => kv[0], kv => kv[1]) : new Dictionary<string, string>();

		static void Write (string key, string value) {
			Dictionary<string, string> keys = Read();
			keys[key] = value;
			File.WriteAllLines(file, keys.Select(kv => kv.Key + "\t" + kv.Value));
		}

		public static bool HasKey (string key) => Read().ContainsKey(key);
		public static string GetString (string key) => Read().GetValueOrDefault(key, "");
		public static int GetInt (string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static void SetString (string key, string value) { Write(key, value); }
		public static void SetInt (string key, int value) { Write(key, value.ToString()); }
	}
}
