/*
 * Shows a string as one tinted child sprite per character, each 0.16 world units (16 pixels) right
 * of the last, after destroying the previous characters. A character picks Chr[c - ' '], so 'A'
 * takes index 33.
 */
using UnityEngine;

public class CharParent : MonoBehaviour {
	
	//キャラ(' ' から '~' まで)
	public Sprite[] Chr;
	
	//文字列表示処理
	public void SetText(string str, float r, float g, float b) {
		//前の文字を消す
		ClrText();
		//一文字ずつ右へ並べる
		for (int i = 0; i < str.Length; i++) {
			GameObject o = new GameObject("Char");
			o.transform.SetParent(transform);
			o.transform.position = new Vector3(transform.position.x + i * 0.16f, transform.position.y, transform.position.z);
			SpriteRenderer charSR = o.AddComponent<SpriteRenderer>();
			charSR.sprite = Chr[str[i] - ' '];
			charSR.color = new Color(r, g, b);
		}
	}
	
	//文字列消去処理
	public void ClrText() {
		foreach (Transform child in transform) {
			Destroy(child.gameObject);
		}
	}
}
