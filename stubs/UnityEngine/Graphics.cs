// Stand-in for the Unity engine: sprites, the camera, 2D colliders and the mouse. Nothing is drawn.
namespace UnityEngine {
	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
		public int sortingOrder;
	}

	public class Camera : Component {
		public static Camera main => System.Linq.Enumerable.FirstOrDefault(FindObjectsOfType<Camera>());

		//240 x 360 ピクセルの画面、1 単位 100 ピクセル、中心がカメラ
		public Vector3 ScreenToWorldPoint (Vector3 p) {
			// The screen is fixed here at 240 x 360 pixels, where Unity takes it from the camera's
			// size, and z always comes back 0.
			return new Vector3((p.x - 120) / 100 + transform.position.x, (p.y - 180) / 100 + transform.position.y, 0);
		}
	}

	public class Collider2D : Component {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint (Vector2 p) {
			foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>()) {
				Transform t = box.transform;
				if (System.Math.Abs(p.x - t.position.x) <= box.size.x * t.localScale.x / 2
					&& System.Math.Abs(p.y - t.position.y) <= box.size.y * t.localScale.y / 2) {
					return box;
				}
			}
			return null;
		}
	}

	public static class Input {
		public static Vector3 mousePosition => Engine.mouse;

		//ホストが押した次のフレームだけ真
		public static bool GetMouseButtonDown (int button) => button == 0 && Engine.down;
	}
}
