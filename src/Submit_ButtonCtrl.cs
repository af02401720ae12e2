/*
 * Exit button for the score submit screen. Clicking OK plays a sound and starts the shared pbc
 * countdown, which flashes the button, starts the fade at 45 and loads title at 0.
 */
using UnityEngine;

public class Submit_ButtonCtrl : MonoBehaviour {
	
	//カウンタ
	int pbn;
	int pbc;
	
	//座標と回転
	float scrx, scry, scrz;

	//クリック判定
	Vector2 tp;
	Collider2D col;
	
	//オブジェクト取得用
	SpriteRenderer buttonSR;
	SoundManager soundM;
	
	// Use this for initialization
	void Start () {

		//キャラ生成
		GameObject.Find("CharParent_SScoreNC").GetComponent<CharParent>().SetText("SCORE SUBMIT", 1.0f, 1.0f, 1.0f);
		//初期化
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		soundM.bgmStop();
		pbn = -1;
		pbc = 105;
		//画面のフェード
		FadeChange.isFadeIn = true;
	}
	
	// Update is called once per frame
	void Update () {
		//クリック判定
		if (pbn == -1) {
			if(Input.GetMouseButtonDown(0)) {
				tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				col = Physics2D.OverlapPoint(tp);
				// Only the OK button is handled, and pbn stays -1 until it is clicked.
				if (col != null && col.gameObject.tag == "Button_OK") {
					buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
					soundM.sePlay(2, 0.75f);
					pbn = 0;
				}
			}
		} else {
			pbc--;
			if (pbc > 45) {
				// The offset pbc-45 runs 59 to 1, so the button goes grey on 59, 49, ... and white
				// on 54, 44, ..., six flashes before the fade.
				if ((pbc - 45) % 10 == 9) {buttonSR.color = new Color(0.50f, 0.50f, 0.50f, 1.0f);}
				else if ((pbc - 45) % 10 == 4) {buttonSR.color = new Color(1.00f, 1.00f, 1.00f, 1.0f);}
			} else if (pbc == 45) {
				FadeChange.isFadeOut = true;
			} else if (pbc <= 0) {
				// Music is stopped before the load because SoundManager is carried into title.
				soundM.bgmStop();
				DontDestroyOnLoad(GameObject.Find("SoundManager"));
				Application.LoadLevel("title");
			}
		}
	}
}
