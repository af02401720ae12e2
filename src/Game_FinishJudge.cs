/*
 * Runs one play scene as a state machine held in the static gamef. State 0 counts down a stage
 * intro, state 1 is play until blockc reaches zero, and state 2 is the stage clear. In state 3 a
 * life is removed once a timer runs out, and state 4 is game over. The statics are shared with
 * other scripts: the title and stage select screens set gamem, stage, score, zanki and extends
 * before this scene loads, and Game_StageInit.MapInit sets blockc. Start finds the HUD text
 * objects, loads the current stage and draws the counters. Update then ticks the timers and, once
 * a fade has finished, loads the next stage or another scene.
 */
using UnityEngine;

public class Game_FinishJudge : MonoBehaviour {
	
	//共有変数
	public static int gamem;
	public static int gamef;
	public static bool pausef;
	public static int loop;
	public static int stage;
	public static int score;
	public static int rate;
	public static int zanki;
	public static int clearc;
	public static int blockc;
	/// <summary>
	/// Score threshold for the next extra life.
	/// </summary>
	public static int extends;

	//オブジェクト取得用
	CharParent charSt, charSc, charRa, charZa, charStI;
	BGParent mainBGP;
	Game_BallBorn ballBB;
	SoundManager soundM;
	
	// Use this for initialization
	void Start () {
		//キャラ生成
		GameObject.Find("CharParent_StageNC").GetComponent<CharParent>().SetText("STAGE:", 1.0f, 1.0f, 1.0f);
		GameObject.Find("CharParent_ScoreNC").GetComponent<CharParent>().SetText("SCORE:", 1.0f, 1.0f, 1.0f);
		GameObject.Find("CharParent_RateNC").GetComponent<CharParent>().SetText("RATE :", 1.0f, 1.0f, 1.0f);
		GameObject.Find("CharParent_LivesNC").GetComponent<CharParent>().SetText("LIVES:", 1.0f, 1.0f, 1.0f);
		charSt = GameObject.Find("CharParent_Stage").GetComponent<CharParent>();
		charSc = GameObject.Find("CharParent_Score").GetComponent<CharParent>();
		charRa = GameObject.Find("CharParent_Rate").GetComponent<CharParent>();
		charZa = GameObject.Find("CharParent_Lives").GetComponent<CharParent>();
		charStI = GameObject.Find("CharParent_StageI").GetComponent<CharParent>();
		mainBGP = GameObject.Find("BGParent_Main").GetComponent<BGParent>();
		ballBB = GameObject.Find("BallParent").GetComponent<Game_BallBorn>();
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		//初期化(前のシーンで設定したものはそのまま)
		clearc = 120;
		gamef = 0;
		pausef = false;
		// MapInit sets blockc, which state 1 compares with zero; it runs here during the 120-frame
		// intro, before state 1 is reached.
		GetComponent<Game_StageInit>().MapInit(stage);
		charStI.transform.position = new Vector3(-0.56f, 0.00f, 0.00f);
		charStI.SetText("STAGE " + (stage + 1).ToString("D2"), 1.0f, 1.0f, 1.0f);
		//点数表示
		charSt.SetText((stage + 1).ToString("D2"), 1.0f, 1.0f, 1.0f);
		DrawScore(score);
		DrawRate(rate);
		DrawZanki(zanki);
		//画面のフェード
		FadeChange.isFadeIn = true;
	}
	
	// Update is called once per frame
	void Update () {
		//エクステンド
		if (score >= extends) {
			// At most one extra life is granted per frame, and the threshold then moves up 2500
			// (1000, 3500, 6000, ...). A score that jumps past several thresholds is paid out over
			// the following frames.
			soundM.sePlay(6, 0.75f);
			zanki++;
			DrawZanki(zanki);
			extends += 2500;
		}
		//ゲームの進行
		if (gamef == 0) {
			//開始中
			clearc--;
			if (clearc <= 0) {
				charStI.ClrText();
				gamef = 1;
			}
		} else if (gamef == 1) {
			//進行中
			//ブロックが無くなったらクリア
			if (blockc <= 0) {
				charStI.transform.position = new Vector3(-0.80f, 0.00f, 0.00f);
				charStI.SetText("STAGE CLEAR", 1.0f, 1.0f, 1.0f);
				soundM.bgmPlay(12, 0.5f);
				// clearc is the shared frame countdown for every state: 120 for the intro, 240
				// here after a clear, and 450 for game over.
				clearc = 240;
				gamef = 2;
			}
			//盤面更新
			for (int i = 0; i < Game_StageInit.fldw * Game_StageInit.fldh; i++) {
				// Each nonzero fldmut cell in the current fldw by fldh area drops by one per frame
				// of play.
				if (Game_StageInit.fldmut[i] > 0) {
					Game_StageInit.fldmut[i]--;
				}
			}
		} else if (gamef == 2) {
			//ステージクリア(終了?次へ)
			if (clearc > 0) {
				clearc--;
				// The fade-out starts on the frame clearc reaches zero. The branch below then
				// waits while FadeChange.isFadeOut stays true before moving on.
				if (clearc == 0) {
					charStI.ClrText();
					FadeChange.isFadeOut = true;
				}
			} else if (!FadeChange.isFadeOut) {
				//メインの場合
				if (gamem == 0) {
					//次ステージ
					stage++;
					// stage counts from 0, so clearing stage 46 makes it 47 and loads the ending
					// instead of a further map.
					charSt.SetText((stage + 1).ToString("D2"), 1.0f, 1.0f, 1.0f);
					//ゲーム終了
					if (stage == 47) {
						// Keeps SoundManager through the scene load.
						DontDestroyOnLoad(GameObject.Find("SoundManager"));
						Application.LoadLevel("ending");
					} else {
						//再開処理
						clearc = 120;
						gamef = 0;
						GetComponent<Game_StageInit>().MapInit(stage);
						charStI.transform.position = new Vector3(-0.56f, 0.00f, 0.00f);
						charStI.SetText("STAGE " + (stage + 1).ToString("D2"), 1.0f, 1.0f, 1.0f);
						FadeChange.isFadeIn = true;
					}
				} else {
					//タイトルへ戻る
					DontDestroyOnLoad(GameObject.Find("SoundManager"));
					Application.LoadLevel("title");
				}
			}
		} else if (gamef == 3) {
			//ミス
			if (clearc > 0) {
				clearc--;
			} else {
				//残機を減らす
				zanki--;
				DrawZanki(zanki);
				ballBB.DestroyBalls();
				if (zanki > 0) {
					// The last argument is loop*1.5+2, capped at 6: it is 2 when loop is 0 and 5
					// when loop is 2. This matches the first ball spawned in MapInit.
					ballBB.BallBorn(0, 73, 23, -45, Mathf.Min(loop * 1.5f + 2, 6.0f));
					GameObject.Find("Pad").GetComponent<Game_PadCtrl>().ChangePad(2);
					clearc = 120;
					gamef = 0;
				} else {
					soundM.bgmPlay(13, 0.5f);
					charStI.transform.position = new Vector3(-0.64f, 0.00f, 0.00f);
					charStI.SetText("GAME OVER", 1.0f, 1.0f, 1.0f);
					clearc = 450;
					gamef = 4;
				}
			}
		} else if (gamef == 4) {
			//ゲームオーバー
			if (clearc > 0) {
				clearc--;
				if (clearc == 0) {
					FadeChange.isFadeOut = true;
				}
			} else if (!FadeChange.isFadeOut) {
				//スコア登録に飛ぶ
				DontDestroyOnLoad(GameObject.Find("SoundManager"));
				// gamem 0 is the run started by New Game, which goes to submit. Any other value
				// returns to title, as it also does after a clear.
				if (gamem == 0) {
					Application.LoadLevel("submit");
				} else {
					Application.LoadLevel("title");
				}
			}
		}
	}
	
	//点数処理
	public void DrawScore(int score) {
		// Score is clamped to 0-999999 and padded to six digits, so 1234 shows as 001234.
		charSc.SetText(Mathf.Min(Mathf.Max(0, score), 999999).ToString("D6"), 1.0f, 1.0f, 1.0f);
	}
	
	//レート処理
	public void DrawRate(int rate) {
		// rate is displayed one-based.
		charRa.SetText((rate + 1).ToString("D1"), 1.0f, 1.0f, 1.0f);
	}
	
	//残機処理
	public void DrawZanki(int zanki) {
		// Shows zanki minus one, clamped to 0-99, so the starting value 6 shows as 05.
		charZa.SetText(Mathf.Min(Mathf.Max(0, zanki - 1), 99).ToString("D2"), 1.0f, 1.0f, 1.0f);
	}
}
