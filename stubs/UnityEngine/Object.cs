// Stand-in for the Unity engine: objects, components and the scene hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		//フレームの終わりに子と一緒に削除
		public static void Destroy (GameObject obj) {
			obj.destroyed = true;
			foreach (Transform child in obj.transform) {
				Destroy(child.gameObject);
			}
		}

		//シーンへ複製(コンポーネントの値と子も)
		public static GameObject Instantiate (GameObject original) {
			// Unity names the copy with a (Clone) suffix. Here the copy keeps the original name,
			// so GameObject.Find finds copies by the prefab's name.
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.transform.position = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (!(c is Transform)) {
					Component k = (Component)c.MemberwiseClone();
					k.gameObject = copy;
					copy.components.Add(k);
				}
			}
			foreach (Transform child in original.transform) {
				Instantiate(child.gameObject).transform.SetParent(copy.transform);
			}
			return copy;
		}

		public static void DontDestroyOnLoad (GameObject obj) {
			obj.kept = true;
		}

		public static T[] FindObjectsOfType<T> () where T : Component {
			return Engine.objects.Where(o => !o.destroyed).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool destroyed, kept;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) {
				if (c is T t) {
					return t;
				}
			}
			return null;
		}

		//シーンの中だけを探す
		public static GameObject Find (string name) {
			return Engine.objects.Find(o => !o.destroyed && o.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component, IEnumerable {
		/// <summary>
		/// This is a plain field: unlike Unity, children do not move with their parent and do not
		/// inherit its scale.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
		internal List<Transform> children = new List<Transform>();
		public int childCount => children.Count;

		public void SetParent (Transform p) {
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		public IEnumerator GetEnumerator () {
			return new List<Transform>(children).GetEnumerator();
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoke, started;

		//Awake, Start, Update は private なので名前で呼ぶ
		internal void Call (string method) {
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}
}
