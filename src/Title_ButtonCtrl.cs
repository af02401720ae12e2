/*
 * Title menu: a click on one of four buttons stores the choice in pbn. The shared countdown then
 * flashes that button, fades out, sets the statics needed by the next scene and loads it. New Game
 * and Continue both reset the run statics: New Game starts at stage 0 in mode 0, while Continue
 * sets mode 1 and leaves the stage to stage select.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Title_ButtonCtrl : MonoBehaviour {
	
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

		//年号表示
		GameObject.Find("Copyright").GetComponent<Text>().text = "(C) Sample Studio 2019-" + System.DateTime.Now.Year.ToString();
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
				if (col != null) {
					if (col.gameObject.tag == "Button_NewGame") {
						buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
						soundM.sePlay(1, 0.75f);
						pbn = 0;
					} else if (col.gameObject.tag == "Button_Continue") {
						buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
						soundM.sePlay(1, 0.75f);
						pbn = 1;
					} else if (col.gameObject.tag == "Button_Ranking") {
						buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
						soundM.sePlay(1, 0.75f);
						pbn = 2;
					} else if (col.gameObject.tag == "Button_STest") {
						buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
						soundM.sePlay(1, 0.75f);
						pbn = 3;
					}
				}
			}
		} else {
			pbc--;
			// pbc starts at 105. The 60 frames above 45 flash the pressed button, 45 starts the
			// fade, and 0 changes the scene.
			if (pbc > 45) {
				if ((pbc - 45) % 10 == 9) {buttonSR.color = new Color(0.50f, 0.50f, 0.50f, 1.0f);}
				else if ((pbc - 45) % 10 == 4) {buttonSR.color = new Color(1.00f, 1.00f, 1.00f, 1.0f);}
			} else if (pbc == 45) {
				FadeChange.isFadeOut = true;
			} else if (pbc <= 0) {
				DontDestroyOnLoad(GameObject.Find("SoundManager"));
				switch (pbn) {
				case 0:
					soundM.bgmStop();
					// gamem 0 makes Game_FinishJudge go through all stages and on to submit. zanki
					// 6 displays as 05, and the first extra life comes at score 1000.
					Game_FinishJudge.gamem = 0;
					Game_FinishJudge.loop = 0;
					Game_FinishJudge.stage = 0;
					Game_FinishJudge.score = 0;
					Game_FinishJudge.rate = 0;
					Game_FinishJudge.zanki = 6;
					Game_FinishJudge.extends = 1000;
					Application.LoadLevel("game");
					break;
				case 1:
					// gamem 1 plays the chosen stage, then returns to title; the stage static is
					// left for stage select to set.
					Game_FinishJudge.gamem = 1;
					Game_FinishJudge.loop = 0;
					Game_FinishJudge.score = 0;
					Game_FinishJudge.rate = 0;
					Game_FinishJudge.zanki = 6;
					Game_FinishJudge.extends = 1000;
					Application.LoadLevel("ssel");
					break;
				case 2:
					// Music is not stopped here, because the ranking scene's Start stops it.
					Application.LoadLevel("ranking");
					break;
				case 3:
					soundM.bgmStop();
					Application.LoadLevel("stest");
					break;
				}
			}
		}
	}
}
