/*
 * Sound test screen: two counters pick a music track and a sound effect, shown as two-digit
 * numbers, and the Play buttons send them to SoundManager. OK runs the same flashing exit as the
 * other menus and returns to title.
 */
using UnityEngine;

public class STest_ButtonCtrl : MonoBehaviour {
	
	//カウンタ
	int bgmtrack;
	int setrack;

	//座標と回転
	float scrx, scry, scrz;
	int pbn;
	int pbc;
	
	//クリック判定
	Vector2 tp;
	Collider2D col;
	
	//オブジェクト取得用
	CharParent charPBGM, charPSE;
	SpriteRenderer buttonSR;
	SoundManager soundM;

	// Use this for initialization
	void Start () {
		//キャラ生成
		GameObject.Find("CharParent_STestNC").GetComponent<CharParent>().SetText("SOUND TEST", 1.0f, 1.0f, 1.0f);
		GameObject.Find("CharParent_BGMNC").GetComponent<CharParent>().SetText("BGM", 0.50f, 0.50f, 0.75f);
		GameObject.Find("CharParent_SENC").GetComponent<CharParent>().SetText("SE", 0.75f, 0.50f, 0.50f);
		charPBGM = GameObject.Find("CharParent_BGMTrack").GetComponent<CharParent>();
		charPSE = GameObject.Find("CharParent_SETrack").GetComponent<CharParent>();
		//初期化
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		soundM.bgmStop();
		bgmtrack = 0;
		setrack = 0;
		charPBGM.SetText(bgmtrack.ToString("D2"), 1.0f, 1.0f, 1.0f);
		charPSE.SetText(setrack.ToString("D2"), 1.0f, 1.0f, 1.0f);
		pbn = -1;
		pbc = 105;
		FadeChange.isFadeIn = true;
	}
	
	// Update is called once per frame
	void Update () {
		//クリック判定
		if (pbn == -1) {
			if(Input.GetMouseButtonDown(0)) {
				tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				col = Physics2D.OverlapPoint(tp);
				if (col != null) {
					if (col.gameObject.tag == "Button_OK") {
						buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
						soundM.sePlay(2, 0.75f);
						pbn = 0;
					} else if (col.gameObject.tag == "Button_BNext") {
						// bgmtrack cycles 0-15. Value 0 stops the music, and 1-15 play track
						// bgmtrack-1, so 15 music tracks can be reached.
						bgmtrack = (bgmtrack + 1) % 16;
						charPBGM.SetText(bgmtrack.ToString("D2"), 1.0f, 1.0f, 1.0f);
					} else if (col.gameObject.tag == "Button_BPrev") {
						// Adding 15 modulo 16 steps back one without going negative, so 0 becomes
						// 15.
						bgmtrack = (bgmtrack + 15) % 16;
						charPBGM.SetText(bgmtrack.ToString("D2"), 1.0f, 1.0f, 1.0f);
					} else if (col.gameObject.tag == "Button_BPlay") {
						if (bgmtrack == 0) {
							soundM.bgmStop();
						} else {
							soundM.bgmPlay(bgmtrack - 1, 0.5f);
						}
					} else if (col.gameObject.tag == "Button_SNext") {
						// setrack cycles 0-13 and is passed directly as the sound effect index.
						setrack = (setrack + 1) % 14;
						charPSE.SetText(setrack.ToString("D2"), 1.0f, 1.0f, 1.0f);
					} else if (col.gameObject.tag == "Button_SPrev") {
						// Adding 13 modulo 14 steps back one, so 0 becomes 13.
						setrack = (setrack + 13) % 14;
						charPSE.SetText(setrack.ToString("D2"), 1.0f, 1.0f, 1.0f);
					} else if (col.gameObject.tag == "Button_SPlay") {
						soundM.sePlay(setrack, 0.75f);
					}
				}
			}
		} else {
			pbc--;
			if (pbc > 45) {
				// The button goes grey at offsets 59, 49, ... and white at 54, 44, ..., then the
				// fade starts at 45.
				if ((pbc - 45) % 10 == 9) {buttonSR.color = new Color(0.50f, 0.50f, 0.50f, 1.0f);}
				else if ((pbc - 45) % 10 == 4) {buttonSR.color = new Color(1.00f, 1.00f, 1.00f, 1.0f);}
			} else if (pbc == 45) {
				FadeChange.isFadeOut = true;
			} else if (pbc <= 0) {
				// SoundManager is kept across the load, so a track playing here would otherwise
				// keep playing into title.
				soundM.bgmStop();
				DontDestroyOnLoad(GameObject.Find("SoundManager"));
				Application.LoadLevel("title");
			}
		}
	}
}
