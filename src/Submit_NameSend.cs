/*
 * Shows the player's score and, when NSend is called, sends the typed name with
 * Game_FinishJudge.score to the online ranking through QuickRanking.
 */
using UnityEngine;
using UnityEngine.UI;

public class Submit_NameSend : MonoBehaviour {
	
	//共有変数
	bool submitf;
	string name;
	
	//オブジェクト取得用
	InputField nameIF;
	Text yscoreT;
	QuickRanking rankQR;
	
	// Use this for initialization
	void Start () {
		//初期化
		nameIF = GameObject.Find("NameSpace").GetComponent<InputField>();
		yscoreT = GameObject.Find("YourScore").GetComponent<Text>();
		rankQR = GameObject.Find("QuickRanking").GetComponent<QuickRanking>();
		rankQR.FetchRanking(null);
		yscoreT.text = "あなたのスコア : " + Game_FinishJudge.score.ToString("D6");
		submitf = false;
	}
	
	public void NSend() {
		// submitf allows one submission per scene, so repeated NSend calls send nothing more.
		if (!submitf) {
			submitf = true;
			//ネットワークランキングに送信
			name = nameIF.text;
			rankQR.SaveRanking(name, Game_FinishJudge.score, null);
		}
	}
}
