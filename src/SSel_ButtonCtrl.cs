/*
 * Stage select screen: the arrow buttons cycle stagetrack through 47 stages, shown one-based. OK
 * or Play starts a timed exit that flashes the pressed button, fades out, and then loads title or
 * the game at the chosen stage. pbn records the chosen exit, and -1 means input is still awaited.
 */
using UnityEngine;

public class SSel_ButtonCtrl : MonoBehaviour {
	
	//カウンタ
	int stagetrack;

	//座標と回転
	float scrx, scry, scrz;
	int pbn;
	int pbc;
	
	//クリック判定
	Vector2 tp;
	Collider2D col;
	
	//オブジェクト取得用
	CharParent charPSTG;
	SpriteRenderer buttonSR;
	SoundManager soundM;

	// Use this for initialization
	void Start () {
		//キャラ生成
		GameObject.Find("CharParent_SSelNC").GetComponent<CharParent>().SetText("STAGE SELECT", 1.0f, 1.0f, 1.0f);
		GameObject.Find("CharParent_StageNC").GetComponent<CharParent>().SetText("STAGE", 0.625f, 0.625f, 0.625f);
		charPSTG = GameObject.Find("CharParent_StageTrack").GetComponent<CharParent>();
		//初期化
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		soundM.bgmStop();
		stagetrack = 0;
		charPSTG.SetText((stagetrack + 1).ToString("D2"), 1.0f, 1.0f, 1.0f);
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
					} else if (col.gameObject.tag == "Button_BPlay") {
						buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
						soundM.sePlay(1, 0.75f);
						pbn = 1;
					} else if (col.gameObject.tag == "Button_BNext") {
						// stagetrack wraps within 0-46.
						stagetrack = (stagetrack + 1) % 47;
						charPSTG.SetText((stagetrack + 1).ToString("D2"), 1.0f, 1.0f, 1.0f);
					} else if (col.gameObject.tag == "Button_BPrev") {
						// Adding 46 steps back one without a negative modulo, so 0 goes to 46.
						stagetrack = (stagetrack + 46) % 47;
						charPSTG.SetText((stagetrack + 1).ToString("D2"), 1.0f, 1.0f, 1.0f);
					}
				}
			}
		} else {
			pbc--;
			if (pbc > 45) {
				// For pbc 104 down to 46, the offset pbc-45 runs 59 to 1. The button turns grey
				// when the offset ends in 9 and white when it ends in 4, a flash every 10 frames;
				// pbc 45 starts the fade, and 0 loads the scene.
				if ((pbc - 45) % 10 == 9) {buttonSR.color = new Color(0.50f, 0.50f, 0.50f, 1.0f);}
				else if ((pbc - 45) % 10 == 4) {buttonSR.color = new Color(1.00f, 1.00f, 1.00f, 1.0f);}
			} else if (pbc == 45) {
				FadeChange.isFadeOut = true;
			} else if (pbc <= 0) {
				DontDestroyOnLoad(GameObject.Find("SoundManager"));
				switch (pbn) {
				case 0:
					Application.LoadLevel("title");
					break;
				case 1:
					soundM.bgmStop();
					// Only the stage is set here; score, zanki and the other statics keep the
					// values the title's Continue path set.
					Game_FinishJudge.stage = stagetrack;
					Application.LoadLevel("game");
					break;
				}
			}
		}
	}
}
