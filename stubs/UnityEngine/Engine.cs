// Stand-in for the Unity engine: the engine's own part that Unity doesn't expose to scripts. The host
// registers the scene builders and prefabs here, runs each frame and presses the mouse button.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static Vector3 mouse;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static string scene, next;
		internal static bool press, down;

		//プレハブはシーンに置かない
		public static void Prefab (string path, GameObject prefab) {
			objects.Remove(prefab);
			prefabs[path] = prefab;
		}

		//次のフレームでボタンを押す
		public static void Click (float x, float y) {
			mouse = new Vector3(x, y, 0);
			press = true;
		}

		//残すもの以外を消してシーンを組み立てる
		public static void Load (string name) {
			objects.RemoveAll(o => !o.kept);
			scene = name;
			next = null;
			Console.WriteLine("load " + name);
			scenes[name]();
		}

		public static void Frame () {
			down = press;
			press = false;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoke)) {
				b.awoke = true;
				b.Call("Awake");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				b.Call("Start");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) {
				if (!b.gameObject.destroyed) {
					b.Call("Update");
				}
			}
			//フレームの終わり
			foreach (GameObject o in objects.Where(o => o.destroyed).ToList()) {
				o.transform.SetParent(null);
				objects.Remove(o);
			}
			if (next != null) {
				Load(next);
			}
		}

		static List<MonoBehaviour> Behaviours () {
			return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}
	}
}
