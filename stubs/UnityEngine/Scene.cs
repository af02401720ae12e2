// Stand-in for the Unity engine: resources, scene loading, UI text and sound. Sounds print a line
// instead of playing.
using System;
using System.IO;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		//登録されたプレハブ、なければ Resources/ のファイル(拡張子は問わない)
		public static Object Load (string path) {
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) {
				return prefab;
			}
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			return files.Length > 0 ? new TextAsset { name = path, text = File.ReadAllText(files[0]) } : null;
		}
	}

	public static class Application {
		//フレームの終わりに読み込む
		public static void LoadLevel (string name) {
			Engine.next = name;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
			Console.WriteLine("play " + clip.name + " volume " + volume + (loop ? " loop" : ""));
		}

		public void Stop () {
			isPlaying = false;
			Console.WriteLine(("stop " + clip?.name).Trim());
		}

		public void PlayOneShot (AudioClip c, float volumeScale) {
			// Prints volumeScale alone. In Unity, a one-shot's loudness is this scale times the
			// source's volume, which the stub leaves out.
			Console.WriteLine("play " + c.name + " volume " + volumeScale);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		public static Scene GetActiveScene () => new Scene { name = Engine.scene };
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class InputField : Component {
		public string text = "";
	}
}
