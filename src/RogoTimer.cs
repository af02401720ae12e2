using UnityEngine;

public class RogoTimer : MonoBehaviour {
	
	//カウンタ
	int rogocnt;
	
	// Use this for initialization
	void Start () {
		GameObject.Find("QuickRanking").GetComponent<QuickRanking>().FetchRanking(null);
		rogocnt = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Starts the ranking fetch early, fades in, fades out at frame 200 and loads the title at
		// frame 240.
		rogocnt++;
		if (rogocnt == 1) {
			FadeChange.isFadeIn = true;
		} else if (rogocnt == 200) {
			FadeChange.isFadeOut = true;
		} else if (rogocnt == 240) {
			Application.LoadLevel("title");
		}
	}
}
