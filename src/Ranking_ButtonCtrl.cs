/*
 * Drives both the ranking and the manual scenes. In the ranking scene, a frame counter first
 * requests the ranking and later copies it into a text object, and clicks are ignored until then.
 * After that, any click plays a sound, starts the fade-out and returns to title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Ranking_ButtonCtrl : MonoBehaviour {
	
	//カウンタ
	int pbn;
	int pbc;
	int ranklc;
	
	//座標と回転
	float scrx, scry, scrz;

	//オブジェクト取得用
	SoundManager soundM;
	
	// Use this for initialization
	void Start () {
		//キャラ生成
		if (SceneManager.GetActiveScene().name == "ranking") {
			GameObject.Find("CharParent_SimpleMNC").GetComponent<CharParent>().SetText("SCORE RANKING", 1.0f, 1.0f, 1.0f);
		} else {
			GameObject.Find("CharParent_SimpleMNC").GetComponent<CharParent>().SetText("SIMPLE MANUAL", 1.0f, 1.0f, 1.0f);
		}
		//初期化
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		soundM.bgmStop();
		pbn = -1;
		pbc = 46;
		//ランキング画面では取得を待ってから表示 or 通常は待たない
		if (SceneManager.GetActiveScene().name == "ranking") {
			// ranklc counts down from 47: the fetch starts at 46 and the text is filled in at 1,
			// giving the request 45 frames.
			ranklc = 47;
		} else {
			ranklc = 0;
		}
		//画面のフェード
		FadeChange.isFadeIn = true;
	}
	
	// Update is called once per frame
	void Update () {
		//ランキング取得カウンタ
		if (ranklc > 0) {
			ranklc--;
			if (ranklc == 46) {
				GameObject.Find("QuickRanking").GetComponent<QuickRanking>().FetchRanking(null);
			} else if (ranklc == 1) {
				GameObject.Find("Game_Ranking").GetComponent<Text>().text = GameObject.Find("QuickRanking").GetComponent<QuickRanking>().GetRankingByText();
			}
		} else if (pbn == -1) {
			//クリック判定
			if(Input.GetMouseButtonDown(0)) {
				soundM.sePlay(2, 0.75f);
				pbn = 0;
			}
		} else {
			// After a click, pbc drops from 46 to 45 on the first frame and starts the fade, then
			// reaches 0 45 frames later and loads title.
			pbc--;
			if (pbc == 45) {
				FadeChange.isFadeOut = true;
			} else if (pbc <= 0) {
				DontDestroyOnLoad(GameObject.Find("SoundManager"));
				Application.LoadLevel("title");
			}
		}
	}
}
