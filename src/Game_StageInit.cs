/*
 * Builds a stage from a CSV file. MapLoad fills the static fld grid with fldw and fldh. MapInit
 * draws that grid, clears old balls, resets the pad, spawns a ball, clears fldmut, counts the
 * blocks into Game_FinishJudge.blockc, and picks the backdrop and music. Awake gathers references
 * so MapInit can run from Game_FinishJudge.Start.
 */
using UnityEngine;

public class Game_StageInit : MonoBehaviour {
	
	//共有変数
	public static int[] fld = new int[16383];
	/// <summary>
	/// fld and fldmut are row-major grids indexed j*fldw+i, with room for fldw*fldh up to 16383
	/// cells.
	/// </summary>
	public static int[] fldmut = new int[16383];
	public static int fldw, fldh;
	
	//キャラ
	public Sprite[] Chr;
	
	//オブジェクト取得用
	CSVReader csvCB = new CSVReader();
	BGParent mainBGP;
	Game_BallBorn ballBB;
	SoundManager soundM;
	
	// Use this for initialization
	void Awake () {
		//オブジェクト取得
		mainBGP = GameObject.Find("BGParent_Main").GetComponent<BGParent>();
		ballBB = GameObject.Find("BallParent").GetComponent<Game_BallBorn>();
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
	}
	
	//盤面初期化処理
	public void MapInit(int stage) {
		//ステージの番号から盤面情報をロードする
		MapLoad(stage);
		//前のボールを全消去してから盤面を出現させる
		ballBB.DestroyBalls();
		mainBGP.ChangeScr(fldw, fldh);
		for (int j = 0; j < fldh; j++) {
			for (int i = 0; i < fldw; i++) {
				mainBGP.SetChip(i, j, fld[j * fldw + i], 1.0f, 1.0f, 1.0f);
			}
		}
		mainBGP.PrioBG(180);
		//パッドを出現させる
		Game_PadCtrl.padx = 120.0f;
		Game_PadCtrl.padvx = 0.0f;
		GameObject.Find("Pad").GetComponent<Game_PadCtrl>().ChangePad(2);
		//ボールを出現させる
		ballBB.BallBorn(0, 73, 23, -45, Mathf.Min(Game_FinishJudge.loop * 1.5f + 2, 6.0f));
		//ブロック数を数え挙げる
		Game_FinishJudge.blockc = 0;
		// fldmut is zeroed across the new map area, because Game_FinishJudge only counts it down.
		for (int i = 0; i < fldw * fldh; i++) {
			fldmut[i] = 0;
		}
		for (int i = 0; i < fldw * fldh; i++) {
			// Only cell codes 1 to 48 count toward blockc; 0 and codes of 49 and up are not needed
			// to clear the stage.
			if (1 <= fld[i] && fld[i] < 49) {
				Game_FinishJudge.blockc++;
			}
		}
		//背景を変える
		GameObject.Find("backg").GetComponent<SpriteRenderer>().sprite = Chr[stage / 4];
		// The backdrop above and the music here both use stage/4, so each group of four stages
		// shares them: stages 0-3 use index 0, and stage 5 uses 1.
		soundM.bgmPlay(stage / 4, 0.5f);
	}
	
	//外部CSVファイルを読み込んでfldに格納
	public void MapLoad(int stage) {
		// The file name is f plus the one-based stage number in two digits, so stage 0 reads
		// Stages/f01.
		csvCB.CSVRead("Stages/f" + (stage + 1).ToString("D2"));
		// Row 0 holds the width in column 1 and the height in column 2.
		fldw = int.Parse(csvCB.csvDatas[0][1]);
		fldh = int.Parse(csvCB.csvDatas[0][2]);
		for (int j = 0; j < fldh; j++) {
			for (int i = 0; i < fldw; i++) {
				// Each cell takes three CSV columns, and its code is column 3i+2 times 8 plus
				// column 3i+1; values 1 and 2 give 10. CSV row j is stored at grid row fldh-1-j,
				// so the file's rows are reversed.
				fld[(fldh - 1 - j) * fldw + i] = int.Parse(csvCB.csvDatas[j + 1][i * 3 + 2]) * 8 + int.Parse(csvCB.csvDatas[j + 1][i * 3 + 1]);
			}
		}
	}
}
