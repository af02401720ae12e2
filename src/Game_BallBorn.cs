/*
 * Spawns balls from the Ball prefab as children and keeps ballc as their count. BallBorn raises it
 * at once, DestroyBalls zeroes it, and each Update re-reads childCount. Finding no balls while
 * gamef is 1 starts a miss.
 */
using UnityEngine;

public class Game_BallBorn : MonoBehaviour {
	
	//共有変数
	public static int ballc;
	
	// Update is called once per frame
	void Update () {
		//残りのボールを数える
		ballc = transform.childCount;
		//ボールが無くなったらミス
		if (ballc == 0 && Game_FinishJudge.gamef == 1) {
			Game_FinishJudge.gamef = 3;
			Game_FinishJudge.clearc = 60;
		}
	}
	
	//ボール生成処理
	public void BallBorn(int n, float x, float y, float a, float s) {
		GameObject o = Instantiate(Resources.Load("Prefabs/Ball") as GameObject);
		o.transform.SetParent(transform);
		o.GetComponent<Game_BallCtrl>().BBorn(n, x, y, a, s);
		ballc++;
	}
	
	//ボール全消去処理
	public void DestroyBalls() {
		foreach (Transform ball in transform) {
			Destroy(ball.gameObject);
		}
		ballc = 0;
	}
}
