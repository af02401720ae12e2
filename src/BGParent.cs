/*
 * Builds a w by h grid of chip sprites as children, then sets one chip's block sprite and tint, or
 * the sorting order of all chips. Chips are kept row by row at index j * w + i, with row 0 at the
 * bottom.
 */
using UnityEngine;

public class BGParent : MonoBehaviour {
	
	//キャラ(ブロック番号ごと、0 は空)
	public Sprite[] Chr;
	
	//チップ
	SpriteRenderer[] chipSR = new SpriteRenderer[0];
	int scrw;
	
	//画面生成処理
	public void ChangeScr(int w, int h) {
		//前のチップを消す
		foreach (Transform child in transform) {
			Destroy(child.gameObject);
		}
		//w x h のチップを並べる
		scrw = w;
		chipSR = new SpriteRenderer[w * h];
		for (int j = 0; j < h; j++) {
			for (int i = 0; i < w; i++) {
				GameObject o = new GameObject("Chip");
				o.transform.SetParent(transform);
				// Chip (0, 0) lands at world (-1.2, -1.6); each step is 16 pixels across or 8 up.
				o.transform.position = new Vector3((i * 16 - 120) / 100.0f, (j * 8 - 160) / 100.0f, 0.0f);
				chipSR[j * w + i] = o.AddComponent<SpriteRenderer>();
				chipSR[j * w + i].sprite = Chr[0];
			}
		}
	}
	
	//チップ設定処理
	public void SetChip(int i, int j, int code, float r, float g, float b) {
		chipSR[j * scrw + i].sprite = Chr[code];
		chipSR[j * scrw + i].color = new Color(r, g, b);
	}
	
	//表示優先度処理
	public void PrioBG(int n) {
		foreach (SpriteRenderer sr in chipSR) {
			sr.sortingOrder = n;
		}
	}
}
