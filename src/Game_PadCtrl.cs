/*
 * Moves the pad toward the mouse each frame unless play is paused or over, and toggles the pause
 * when the pause button is clicked during play. Its position lives in the statics padx and padvx,
 * which MapInit resets. ChangePad sets the sprite and collider width from padn.
 */
using UnityEngine;

public class Game_PadCtrl : MonoBehaviour {
	
	//キャラ
	public Sprite[] Chr;
	
	//共有変数
	public static float padx;
	public static float padvx;
	public static int padn;
	
	//クリック判定
	Vector2 tp;
	Collider2D col;
	SoundManager soundM;
	
	// Use this for initialization
	void Start () {
		//初期化
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
	}
	
	// Update is called once per frame
	void Update () {
		//ポーズ切り替え
		if (Game_FinishJudge.gamef == 1 && Input.GetMouseButtonDown(0)) {
			//取得
			tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			col = Physics2D.OverlapPoint(tp);
			//判定
			if (col != null && col.gameObject.tag == "Button_Pause") {
				soundM.sePlay(3, 0.75f);
				// pausef only toggles while gamef is 1; while it is set, the pad stops following
				// the mouse.
				Game_FinishJudge.pausef = !Game_FinishJudge.pausef;
			}
		}
		//ポーズ中でなければ
		if (Game_FinishJudge.gamef < 2 && !Game_FinishJudge.pausef) {
			//マウスポジションに追従
			tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// padx is in units where 120 is the centre, and world x is (padx-120)/100. The step
			// toward the mouse is capped between -12 and +10: with the mouse at world x 0.5 and
			// padx 120, the raw step of 50 becomes 10.
			padvx = Mathf.Max(-12.0f, Mathf.Min(tp.x * 100 - (padx - 120.0f), 10.0f));
			padx += padvx;
			// The half-width is (padn+2)*4, half of the collider width set in ChangePad, so the
			// pad stays within 0-240. For padn 2, padx is kept within 16-224.
			if (padx < (padn + 2) * 4) {
				padx = (padn + 2) * 4;
			}
			if (padx > 240 - (padn + 2) * 4) {
				padx = 240 - (padn + 2) * 4;
			}
			//パドル座標に反映
			transform.position = new Vector3((padx - 120.0f) / 100, -1.82f, 0.00f);
		}
	}
	
	//状態変化処理
	public void ChangePad(int num) {
		padn = num;
		GetComponent<SpriteRenderer>().sprite = Chr[num];
		GetComponent<BoxCollider2D>().size = new Vector2((num + 2) * 8, 6);
	}
}
