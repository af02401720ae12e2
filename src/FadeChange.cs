using UnityEngine;

public class FadeChange : MonoBehaviour {
	
	//共有変数
	public static bool isFadeIn;
	public static bool isFadeOut;
	
	//カウンタ(30 で真っ黒)
	int fadec = 30;
	
	// Update is called once per frame
	void Update () {
		//フェードイン
		if (isFadeIn) {
			fadec--;
			if (fadec <= 0) {
				fadec = 0;
				isFadeIn = false;
			}
		//フェードアウト
		} else if (isFadeOut) {
			fadec++;
			if (fadec >= 30) {
				fadec = 30;
				isFadeOut = false;
			}
		}
		GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.0f, 0.0f, fadec / 30.0f);
	}
}
