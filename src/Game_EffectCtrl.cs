/*
 * Plays a five-frame sprite animation once and then destroys its own object.
 */
using UnityEngine;

public class Game_EffectCtrl : MonoBehaviour {
	
	//カウンタ
	int anit;

	//キャラ
	public Sprite[] Chr;
	
	// Update is called once per frame
	void Update () {
		// Frames change only when anit is a multiple of 3, so each of Chr[0] to Chr[4] shows for
		// three Update calls, and count 15 ends the effect.
		switch (anit) {
		case 0:
			GetComponent<SpriteRenderer>().sprite = Chr[0];
			break;
		case 3:
			GetComponent<SpriteRenderer>().sprite = Chr[1];
			break;
		case 6:
			GetComponent<SpriteRenderer>().sprite = Chr[2];
			break;
		case 9:
			GetComponent<SpriteRenderer>().sprite = Chr[3];
			break;
		case 12:
			GetComponent<SpriteRenderer>().sprite = Chr[4];
			break;
		case 15:
			Destroy (gameObject);
			return;
		}
		anit++;
	}
}
