/*
 * Moves one ball across a 240 by 280 unit field, where rows are 8 units tall and columns 16 units
 * wide, bouncing it off the screen edges, the pad and the block codes in Game_StageInit.fld. BBorn
 * must be called first: it looks up the scene objects the other methods use and sets the starting
 * state. After that, Update advances the ball one step per frame while Game_FinishJudge.gamef is 1
 * and the game is not paused. Each step applies steering for the ball type, tests the edges and
 * the pad, then lets HitBlock probe the cells ahead. HitBlock calls EraseBlock to clear or change
 * blocks and to trigger their item effects. Field units map to world space by subtracting (120,
 * 160) and dividing by 100.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Game_BallCtrl : MonoBehaviour {
	/// <summary>
	/// Ball type 0 to 5, set by ChangeBall. Type 2 is the larger ball with 3.5 unit offsets, and
	/// types 1, 3, 4 and 5 each get special handling below.
	/// </summary>
	private int balln;	// ボール数字
	/// <summary>
	/// Frames moved since BBorn; drives the wobble cycle of type 4.
	/// </summary>
	private int ballt;	// 経過時間
	/// <summary>
	/// Frames since the last pad contact; once it reaches 3600, each block reflection adds 0.5
	/// degrees.
	/// </summary>
	private int ballpt;	// パッド経過時間
	/// <summary>
	/// Field units, with y growing upward: the wall is at 280, the pad line at -20, and the ball is
	/// lost below -40.
	/// </summary>
	private float ballx;	// X座標
	private float bally;	// Y座標
	/// <summary>
	/// Degrees, with 0 along +x; each frame moves the ball balls units along cos and sin of this
	/// angle.
	/// </summary>
	private float balla;	// 角度
	private float balls;	// スピード
	/// <summary>
	/// Index 0 is used for every type except 2, which uses index 1.
	/// </summary>
	public Sprite[] Chr;	// スプライト

	private SpriteRenderer ballSR;	// スプライトレンダラ
	private BGParent mainBGP;	// BGP取得用
	private Game_FinishJudge bgFJ;	// Game_FinishJudge取得用
	private Game_PadCtrl padPC;	// Game_PadCtrl取得用
	private Game_BallBorn ballBB;	// Game_BallBorn取得用
	private SoundManager soundM;	// SoundManager取得用

	/// <summary>
	/// Four pad-probe results, reused every frame.
	/// </summary>
	private Collider2D[] col = new Collider2D[4];	// あたり判定用コライダー

	// Update is called once per frame
	void Update () {
		int i;
		int eb = 0;
		bool ef = false;

		// Nothing runs while gamef is 2 or more or while paused; any other gamef below 2 only
		// re-syncs the transform without moving.
		if (Game_FinishJudge.gamef < 2 && Game_FinishJudge.pausef == false) {
			if (Game_FinishJudge.gamef == 1) {
				float calc_x, calc_y;


				// 角度、スピード変更（特殊処理）
				if (balln == 3) {
					// Type 3 gravity: the velocity is split into x and y, 0.03125 is taken from y,
					// then the angle and speed are rebuilt. For example, speed 2 at 90 degrees
					// becomes speed 1.96875, still at 90.
					calc_x = balls * Mathf.Cos(balla * Mathf.Deg2Rad);
					calc_y = balls * Mathf.Sin(balla * Mathf.Deg2Rad) - 0.03125f;
					balla = Mathf.Atan2(calc_y, calc_x) * Mathf.Rad2Deg;
					balls = Mathf.Sqrt(calc_x * calc_x + calc_y * calc_y);
				} else if (balln == 4) {
					// Type 4 wobble over a 600-frame cycle: at ballt 0 the angle changes by -6
					// degrees, at 150 by 0, at 299 by +5.96, and in frames 300 to 599 the sign is
					// flipped.
					if (ballt % 600 < 300) {
						balla += ((ballt % 300) - 150) * 0.04f;
					} else {
						balla -= ((ballt % 300) - 150) * 0.04f;
					}
				}


				// 下端判定
				if (bally + balls * Mathf.Sin(balla * Mathf.Deg2Rad) < -40.0f) {
					// 効果音（落下時）再生
					soundM.sePlay(13, 0.75f);

					// レート変更（１まで下げる）
					Game_FinishJudge.rate = 0;
					// Rate 0 means later blocks score rate + 1 = 1 point each in EraseBlock.
					bgFJ.DrawRate(Game_FinishJudge.rate);

					// エフェクト（消滅時）生成
					GameObject o = Instantiate(Resources.Load("Prefabs/Effect_CL") as GameObject);
					o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);

					// 自身を削除
					Destroy(gameObject);
					// Returning here keeps a destroyed ball from moving or colliding this frame.
					return;
				}


				// 四方の画面端判定
				if ((balln !=2 && bally + balls * Mathf.Sin(balla * Mathf.Deg2Rad) > 280.0f)
					|| (balln == 2 && bally + balls * Mathf.Sin(balla * Mathf.Deg2Rad) > 276.5f)) {
					// 効果音（跳ね返り時）再生
					soundM.sePlay(5, 0.75f);

					// 反射する
					if (balln == 2) {
						// Type 2 is clamped 3.5 units inside, so its edge rather than its centre
						// meets the wall.
						bally = 276.5f;
					} else {
						bally = 280.0f;
					}
					// Negating the angle flips only the vertical direction: 30 becomes -30.
					balla = -balla;

					// エフェクト（跳ね返り時）生成
					GameObject o = Instantiate(Resources.Load("Prefabs/Effect_CS") as GameObject);
					// The effect sits on the wall line y 280 for every type.
					o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (280.0f - 160.0f) / 100.0f, 0.0f);
				}
				if ((balln !=2 && ballx + balls * Mathf.Cos(balla * Mathf.Deg2Rad) < 0.0f)
					|| (balln == 2 && ballx + balls * Mathf.Cos(balla * Mathf.Deg2Rad) < 3.5f)) {
					// 効果音（跳ね返り時）再生
					soundM.sePlay(5, 0.75f);

					// 反射する
					if (balln == 2) {
						ballx = 3.5f;
					} else {
						ballx = 0.0f;
					}
					// 180 minus the angle mirrors the horizontal direction: 30 becomes 150, -30
					// becomes 210. The three edge tests are independent, so a corner flips both
					// axes.
					balla = -(balla - 90) + 90;

					// エフェクト（跳ね返り時）生成
					GameObject o = Instantiate(Resources.Load("Prefabs/Effect_CS") as GameObject);
					o.transform.position = new Vector3((0.0f - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
				}
				if ((balln !=2 && ballx + balls * Mathf.Cos(balla * Mathf.Deg2Rad) > 240.0f)
					|| (balln == 2 && ballx + balls * Mathf.Cos(balla * Mathf.Deg2Rad) > 236.5f)) {
					// 効果音（跳ね返り時）再生
					soundM.sePlay(5, 0.75f);

					// 反射する
					if (balln == 2) {
						ballx = 236.5f;
					} else {
						ballx = 240.0f;
					}
					balla = -(balla - 90) + 90;

					// エフェクト（跳ね返り時）生成
					GameObject o = Instantiate(Resources.Load("Prefabs/Effect_CS") as GameObject);
					o.transform.position = new Vector3((240.0f - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
				}


				// 当たり判定取得
				if (balln == 2) {
					// Type 2 samples the four corners of its 7 by 7 box; the other types sample
					// their centre four times so the same loop handles both.
					col[0] = Physics2D.OverlapPoint(new Vector2((ballx - 3.5f - 120) / 100, (bally - 3.5f - 160) / 100));
					col[1] = Physics2D.OverlapPoint(new Vector2((ballx + 3.5f - 120) / 100, (bally - 3.5f - 160) / 100));
					col[2] = Physics2D.OverlapPoint(new Vector2((ballx - 3.5f - 120) / 100, (bally + 3.5f - 160) / 100));
					col[3] = Physics2D.OverlapPoint(new Vector2((ballx + 3.5f - 120) / 100, (bally + 3.5f - 160) / 100));
				} else {
					for (i = 0; i < 4; i++) {
						col[i] = Physics2D.OverlapPoint(new Vector2((ballx - 120) / 100, (bally - 160) / 100));
					}
				}

				// あたり判定チェック
				for (i = 0; i < 4; i++) {
					// Any probe landing on an object tagged Pad counts; the break below limits
					// this to one pad response per frame.
					if (col[i] != null && col[i].gameObject.tag == "Pad") {
						// ----- 以下、ボール情報変更 -----

						// 効果音（パッド接触時）再生
						soundM.sePlay(4, 0.75f);

						// The ball is placed on the pad line (-20, raised 3.5 for type 2), and the
						// 3600-frame counter restarts.
						ballpt = 0;
						if (balln == 2) {
							bally = -20.0f + 3.5f;
						} else {
							bally = -20.0f;
						}
						// The angle comes from the offset to the pad centre, and the factor uses
						// integer division: 170 / ((padn + 2) * 8) is 10 for padn 0 and 5 for padn
						// 2. With padn 0 and the ball 4 units right of padx, 10 * -4 + 90 = 50
						// degrees, up and to the right.
						balla = ((180 - 10) / ((Game_PadCtrl.padn + 2) * 8)) * (Game_PadCtrl.padx - ballx) + 90.0f;

						if (balln == 3) {
							// 角度、スピード変更（特殊処理）
							calc_x = balls * Mathf.Cos(balla * Mathf.Deg2Rad);
							// No y adjustment is made here, so this only brings the angle into the
							// range of Atan2; the speed stays the same.
							calc_y = balls * Mathf.Sin(balla * Mathf.Deg2Rad);
							balla = Mathf.Atan2(calc_y, calc_x) * Mathf.Rad2Deg;
							balls = Mathf.Sqrt(calc_x * calc_x + calc_y * calc_y);
						} else if (balln == 5) {
							// 縦一列のブロックを消す（特殊処理）
							ef = true;
							// Type 5 sweeps straight up the ball's column from row 0, and rows -2
							// and -1 only get effects. Each row's block goes through EraseBlock
							// with its sound off, and bally is left 0.5 below the row being
							// tested. The first code of 53 or more stops the sweep and flips the
							// vertical direction.
							for (i = -2; i < Game_StageInit.fldh; i++) {
								// エフェクト（跳ね返り時）生成
								GameObject lineEffect = Instantiate(Resources.Load("Prefabs/Effect_CS") as GameObject);
								lineEffect.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (i * 8 - 160) / 100.0f, 0.0f);

								if (i >= 0) {
									bally = i * 8 - 0.5f;
									eb = EraseBlock(ballx, i * 8, false);
									if (eb >= 53) {
										balla = -balla;
										break;
									}
								}
							}
							// If no stopper was found, the sweep ran past the last row and the
							// ball reflects from just below that row.
							if (i >= Game_StageInit.fldh) {
								balla = -balla;
							}
						}

						// エフェクト（跳ね返り時）生成
						GameObject o = Instantiate(Resources.Load("Prefabs/Effect_CS") as GameObject);
						o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (-20.0f - 160.0f) / 100.0f, 0.0f);
						break;
					}
				}


				// ブロック当たり判定チェック
				if (!ef) {
					// Skipped on a type 5 sweep frame, since the sweep has already placed and
					// reflected the ball.
					HitBlock();
				}


				// 上記で処理するものを除いて、次の座標になる
				ballx += balls * Mathf.Cos(balla * Mathf.Deg2Rad);
				// The ball advances after all reflections, using any snapped coordinates and the
				// new angle.
				bally += balls * Mathf.Sin(balla * Mathf.Deg2Rad);


				// 経過時間
				ballt++;
				// Both counters advance only on frames where the ball moves.
				ballpt++;
			}

			// 座標反映
			gameObject.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
		}
	}



	// ブロック当たり判定
	void HitBlock() {
		// Vertical hits are probed at (tempx, tempy2) and horizontal hits at (tempx2, tempy), so
		// each axis is tested as if the ball had moved along it alone.
		int eb = 0;
		GameObject o;

		// 地上であれば何もしない
		float tempx = ballx;
		float tempy = bally;
		float tempx2 = ballx + balls * Mathf.Cos(balla * Mathf.Deg2Rad);
		float tempy2 = bally + balls * Mathf.Sin(balla * Mathf.Deg2Rad);
		// A ball below the field bottom (y < 0, the pad area) has no blocks to hit.
		if (tempy < 0.0f || tempy2 < 0.0f) {
			return;
		}


		// 8ドット単位、16ドット単位に置き換え、範囲チェック
		tempy = Mathf.Min(tempy, 279.0f);
		tempy2 = Mathf.Min(tempy2, 279.0f);
		// Clamping keeps the probes inside the field: for example, tempx2 -1.2 becomes 0, which is
		// column 0.
		tempx = Mathf.Min(Mathf.Max(0.0f, tempx), 239.0f);
		tempx2 = Mathf.Min(Mathf.Max(0.0f, tempx2), 239.0f);
		// fa holds block codes read before any EraseBlock call below, so a reflection uses the
		// code a cell had before it was cleared. tb picks the fa entry for each direction: [0]
		// moving down, [1] up, [2] left, [3] right.
		int[] fa;
		int[] tb;


		// ボール数字によって変化する計算
		if (balln == 2) {
			// 2の場合は16ドット単位か8ドット単位かでデータ配列が違う
			fa = new int[]{
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempy2 - 3.5f) / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt(tempx / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempy2 - 3.5f) / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempx - 3.5f) / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempy2 - 3.5f) / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempx + 3.5f) / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempy2 + 3.5f) / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt(tempx / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempy2 + 3.5f) / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempx - 3.5f) / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempy2 + 3.5f) / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempx + 3.5f) / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt(tempy / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempx2 - 3.5f) / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempy - 3.5f) / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempx2 - 3.5f) / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempy + 3.5f) / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempx2 - 3.5f) / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt(tempy / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempx2 + 3.5f) / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempy - 3.5f) / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempx2 + 3.5f) / 16.0f)), 14)],
				Game_StageInit.fld
					[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempy + 3.5f) / 8.0f)), 34) * Game_StageInit.fldw
					 + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((tempx2 + 3.5f) / 16.0f)), 14)]
			};

			// For type 2, fa comes in threes (centre, minus 3.5, plus 3.5): 0–2 lower edge, 3–5
			// upper, 6–8 left, 9–11 right, with row and column clamped to 34 and 14. Each side
			// erases at its centre first and tries the offset probes only on a 0 result, adding 1
			// or 2 to tb so the reflection reads the probe that hit.
			tb = new int[]{0, 3, 6, 9};
			eb = EraseBlock(tempx, tempy2 - 3.5f, true);
			if (eb == 0) {
				eb = EraseBlock(tempx - 3.5f, tempy2 - 3.5f, true);
				if (eb != 0) {
					tb[0] += 1;
				} else {
					eb = EraseBlock(tempx + 3.5f, tempy2 - 3.5f, true);
					if (eb != 0) {
						tb[0] += 2;
					}
				}
			}
			eb = EraseBlock(tempx, tempy2 + 3.5f, true);
			if (eb == 0) {
				eb = EraseBlock(tempx - 3.5f, tempy2 + 3.5f, true);
				if (eb != 0) {
					tb[1] += 1;
				} else {
					eb = EraseBlock(tempx + 3.5f, tempy2 + 3.5f, true);
					if (eb != 0) {
						tb[1] += 2;
					}
				}
			}
			eb = EraseBlock(tempx2 - 3.5f, tempy, true);
			if (eb == 0) {
				eb = EraseBlock(tempx2 - 3.5f, tempy - 3.5f, true);
				if (eb != 0) {
					tb[2] += 1;
				} else {
					eb = EraseBlock(tempx2 - 3.5f, tempy + 3.5f, true);
					if (eb != 0) {
						tb[2] += 2;
					}
				}
			}
			eb = EraseBlock(tempx2 + 3.5f, tempy, true);
			if (eb == 0) {
				eb = EraseBlock(tempx2 + 3.5f, tempy - 3.5f, true);
				if (eb != 0) {
					tb[3] += 1;
				} else {
					eb = EraseBlock(tempx2 + 3.5f, tempy + 3.5f, true);
					if (eb != 0) {
						tb[3] += 2;
					}
				}
			}
		} else {
			// 16ドット単位か8ドット単位かでデータ配列が違う
			fa = new int[]{
				Game_StageInit.fld[Mathf.FloorToInt(tempy2 / 8.0f) * Game_StageInit.fldw + Mathf.FloorToInt(tempx / 16.0f)],
				Game_StageInit.fld[Mathf.FloorToInt(tempy / 8.0f) * Game_StageInit.fldw + Mathf.FloorToInt(tempx2 / 16.0f)]
			};

			// Other types: fa[0] is the vertical probe and fa[1] the horizontal one. Both are
			// erased every frame whatever the direction, and eb keeps only the last result.
			tb = new int[]{0, 0, 1, 1};
			eb = EraseBlock(tempx, tempy2, true);
			eb = EraseBlock(tempx2, tempy, true);
		}


		// 各ブロック毎に当たり判定
		if (fa[tb[0]] != 0 && Mathf.Sin(balla * Mathf.Deg2Rad) < 0.0f) {
			// Type 1 passes through codes below 53, which EraseBlock has already handled, and
			// reflects only on 53 or more; the other types reflect on any non-zero code. The
			// effect appears either way.
			if (
				(balln != 1)
				|| (53 <= fa[tb[0]])
			) {
				if (balln == 2) {
					// Moving down snaps the ball to the top edge of the hit row: tempy2 83.2 gives
					// ceil(10.4) * 8 = 88. Type 2 adds 3.5 so its lower edge rests there.
					bally = Mathf.Ceil((tempy2 - 3.5f) / 8.0f) * 8.0f + 3.5f;
				} else {
					bally = Mathf.Ceil(tempy2 / 8.0f) * 8.0f;
				}
				balla = -balla;
				// After 3600 frames without pad contact, every reflection nudges the angle by 0.5
				// degrees.
				if (ballpt >= 60 * 60) {
					balla += 0.5f;
				}
			}

			o = Instantiate(Resources.Load("Prefabs/Effect_CS") as GameObject);
			// Type 1 shows the effect at the ball, since it may not have reflected; the others
			// show it at the snapped edge.
			if (balln == 1) {
				o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
			} else if (balln == 2) {
				o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (Mathf.Ceil((tempy2 - 3.5f) / 8.0f) * 8.0f - 160.0f) / 100.0f, 0.0f);
			} else {
				o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (Mathf.Ceil(tempy2 / 8.0f) * 8.0f - 160.0f) / 100.0f, 0.0f);
			}
		} else if (fa[tb[1]] != 0 && Mathf.Sin(balla * Mathf.Deg2Rad) > 0.0f) {
			if (
				(balln != 1)
				|| (53 <= fa[tb[1]])
			) {
				if (balln == 2) {
					// Moving up snaps the ball to the lower edge of the hit row: tempy2 83.2 gives
					// floor(10.4) * 8 = 80.
					bally = Mathf.Floor((tempy2 + 3.5f) / 8.0f) * 8.0f - 3.5f;
				} else {
					bally = Mathf.Floor(tempy2 / 8.0f) * 8.0f;
				}
				balla = -balla;
				if (ballpt >= 60 * 60) {
					balla += 0.5f;
				}
			}

			o = Instantiate(Resources.Load("Prefabs/Effect_CS") as GameObject);
			if (balln == 1) {
				o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
			} else if (balln == 2) {
				o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (Mathf.Floor((tempy2 + 3.5f) / 8.0f) * 8.0f - 160.0f) / 100.0f, 0.0f);
			} else {
				o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (Mathf.Floor(tempy2 / 8.0f) * 8.0f - 160.0f) / 100.0f, 0.0f);
			}
		}
		// Horizontal hits are tested separately from vertical ones rather than as an else-if, so a
		// corner hit can flip both axes in one frame.
		if (fa[tb[2]] != 0 && Mathf.Cos(balla * Mathf.Deg2Rad) < 0.0f) {
			if (
				(balln != 1)
				|| (53 <= fa[tb[2]])
			) {
				if (balln == 2) {
					ballx = Mathf.Ceil((tempx2 - 3.5f) / 16.0f) * 16.0f + 3.5f;
				} else {
					// Moving left snaps the ball to the right edge of the hit column: tempx2 37
					// gives ceil(2.3125) * 16 = 48.
					ballx = Mathf.Ceil(tempx2 / 16.0f) * 16.0f;
				}
				balla = -(balla - 90) + 90;
				if (ballpt >= 60 * 60) {
					balla += 0.5f;
				}
			}

			o = Instantiate(Resources.Load("Prefabs/Effect_CS") as GameObject);
			if (balln == 1) {
				o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
			} else if (balln == 2) {
				o.transform.position = new Vector3((Mathf.Ceil((tempx2 - 3.5f) / 16.0f) * 16.0f - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
			} else {
				o.transform.position = new Vector3((Mathf.Ceil(tempx2 / 16.0f) * 16.0f - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
			}
		} else if (fa[tb[3]] != 0 && Mathf.Cos(balla * Mathf.Deg2Rad) > 0.0f) {
			if (
				(balln != 1)
				|| (53 <= fa[tb[3]])
			) {
				if (balln == 2) {
					ballx = Mathf.Floor((tempx2 + 3.5f) / 16.0f) * 16.0f - 3.5f;
				} else {
					// Moving right snaps the ball to the left edge of the column: tempx2 37 gives
					// floor(2.3125) * 16 = 32.
					ballx = Mathf.Floor(tempx2 / 16.0f) * 16.0f;
				}
				balla = -(balla - 90) + 90;
				if (ballpt >= 60 * 60) {
					balla += 0.5f;
				}
			}

			o = Instantiate(Resources.Load("Prefabs/Effect_CS") as GameObject);
			if (balln == 1) {
				o.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
			} else if (balln == 2) {
				o.transform.position = new Vector3((Mathf.Floor((tempx2 + 3.5f) / 16.0f) * 16.0f - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
			} else {
				o.transform.position = new Vector3((Mathf.Floor(tempx2 / 16.0f) * 16.0f - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
			}
		}
	}



	//  ブロックを消去する
	int EraseBlock(float x, float y, bool sef) {
		// Handles the cell containing (x, y) and returns its code as read on entry, or 0 outside
		// the field. Callers treat non-zero as a hit and 53 or more as a stopper. Codes 1–48 are
		// normal blocks, 49–80 are two-row item blocks, and 81 or more only count as hits here.
		// sef only controls the erase sound.
		int i, j;
		int ei = 0;
		float ex = 0.0f, ey = 0.0f, ez = 0.0f;
		GameObject o;


		// 取得し判定チェック
		if (x < 0.0f || x >= 240.0f || y < 0.0f || y >= 280.0f) {
			return 0;
		}


		// 当たり判定取得
		int ef = Game_StageInit.fld[Mathf.FloorToInt(y / 8.0f) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)];
		// A positive fldmut entry makes the call return the code with no effect. Marking it 0xf
		// below means the other probes that hit this block in the same frame do not trigger it
		// again.
		if (1 <= ef && ef < 81) {
			if (Game_StageInit.fldmut[(Mathf.FloorToInt(y / 8.0f)) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)] > 0) {
				return ef;
			}

			Game_StageInit.fldmut[(Mathf.FloorToInt(y / 8.0f)) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)] = 0xf;
			// Item blocks span two rows: an even (ef - 49) pairs with the row index one lower, an
			// odd one with the row one higher, and both cells are marked.
			if (49 <= ef && ef < 81) {
				if ((ef - 49) % 2 == 0) {
					Game_StageInit.fldmut[(Mathf.FloorToInt(y / 8.0f) - 1) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)] = 0xf;
				} else {
					Game_StageInit.fldmut[(Mathf.FloorToInt(y / 8.0f) + 1) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)] = 0xf;
				}
			}
		}


		// For an empty cell nothing happens and 0 is returned.
		if (ef < 1) {
			// ブロックが無い場合
		} else if (ef < 49) {
			// 効果音（ブロック処理時）再生
			if (sef) {
				soundM.sePlay(6, 0.75f);
			}

			// エフェクト（消滅時）生成
			o = Instantiate(Resources.Load("Prefabs/Effect_BS") as GameObject);
			o.transform.position = new Vector3((Mathf.FloorToInt(x / 16.0f) * 16 - 120.0f) / 100.0f, (Mathf.FloorToInt(y / 8.0f) * 8 - 160.0f) / 100.0f, 0.0f);

			// メインブロック
			if (ef < 13) {
				// ブロック無しに変更
				Game_FinishJudge.blockc--;
				// Codes 1–12 are the last hit of a block: blockc drops by one and the score gains
				// rate + 1, so rate 2 gives 3 points.
				Game_FinishJudge.score += Game_FinishJudge.rate + 1;
				bgFJ.DrawScore(Game_FinishJudge.score);
				Game_StageInit.fld[Mathf.FloorToInt(y / 8.0f) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)] = 0;
			} else {
				// メインブロック変更
				Game_StageInit.fld[Mathf.FloorToInt(y / 8.0f) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)] = ef - 12;
			}
			// Codes 13–48 drop by 12 instead, so a block takes up to four hits: 40, 28, 16, 4,
			// then cleared. SetChip redraws the cell from its new code.
			mainBGP.SetChip(Mathf.FloorToInt(x / 16.0f), Mathf.FloorToInt(y / 8.0f), Game_StageInit.fld[Mathf.FloorToInt(y / 8.0f) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)], 1.0f, 1.0f, 1.0f);
		} else if (ef < 81) {
			// エフェクト（消滅時）生成
			o = Instantiate(Resources.Load("Prefabs/Effect_BL") as GameObject);
			// The effect is anchored at the lower row of the pair.
			if ((ef - 49) % 2 == 0) {
				o.transform.position = new Vector3((Mathf.FloorToInt(x / 16.0f) * 16 - 120.0f) / 100.0f, ((Mathf.FloorToInt(y / 8.0f) - 1) * 8 - 160.0f) / 100.0f, 0.0f);
			} else {
				o.transform.position = new Vector3((Mathf.FloorToInt(x / 16.0f) * 16 - 120.0f) / 100.0f, (Mathf.FloorToInt(y / 8.0f) * 8 - 160.0f) / 100.0f, 0.0f);
			}

			// ブロックの色によって処理
			switch((ef - 49) / 2) {
			// (ef - 49) / 2 joins each pair of codes into one item kind from 0 to 15: 49 and 50
			// are case 0, and 79 and 80 are case 15.
			case 0:
				// 効果音（残機ブロック）再生
				soundM.sePlay(7, 0.75f);

				// 残機増加
				Game_FinishJudge.zanki++;
				bgFJ.DrawZanki(Game_FinishJudge.zanki);
				break;
			// Clears every cell coded exactly 81, without scoring or changing blockc.
			case 1:
				// 効果音（画面消しブロック）再生
				soundM.sePlay(8, 0.75f);

				// 全てのブロックを消す
				for (i = 0; i < Game_StageInit.fldh; i++) {
					for (j = 0; j < Game_StageInit.fldw; j++) {
						if (Game_StageInit.fld[i * Game_StageInit.fldw + j] == 81) {
							// エフェクト（消滅時）生成
							o = Instantiate(Resources.Load("Prefabs/Effect_BS") as GameObject);
							o.transform.position = new Vector3((j * 16 - 120.0f) / 100.0f, (i * 8 - 160.0f) / 100.0f, 0.0f);

							// 画面消しブロック消す
							Game_StageInit.fld[i * Game_StageInit.fldw + j] = 0;
							mainBGP.SetChip(j, i, 0, 1.0f, 1.0f, 1.0f);
						}
					}
				}


				// 演出用エフェクト生成
				for (i = 0; i < 30; i++) {
					o = Instantiate(Resources.Load("Prefabs/Effect_CL") as GameObject);
					o.transform.position = new Vector3((Random.Range(0, 241) - 120.0f) / 100.0f, (Random.Range(0, 281) - 160.0f) / 100.0f, 0.0f);
				}
				break;
			case 2:
				// 効果音（ボール生成ブロック）再生
				soundM.sePlay(9, 0.75f);

				// ボールが多すぎない場合に生成
				if (Game_BallBorn.ballc < 10) {
					// ボール生成
					for (i = 0; i < 1000; i++) {
						// At most 10 balls are allowed. Up to 1000 tries pick a side of the item
						// block: 0 below, aimed -165 to -15 degrees; 1 above, 15 to 165; 2 left,
						// 105 to 255; 3 right, -75 to 75.
						ei = Random.Range(0, 4);
						switch (ei) {
						case 0:
							ex = Mathf.FloorToInt(x / 16.0f) * 16 + 8.0f;
							if ((ef - 49) % 2 == 0) {
								ey = (Mathf.FloorToInt(y / 8.0f) - 1) * 8 - 0.0001f;
							} else {
								ey = Mathf.FloorToInt(y / 8.0f) * 8 - 0.0001f;
							}
							ez = Random.Range(-180.0f + 15.0f, 0.0f - 15.0f);
							break;
						case 1:
							ex = Mathf.FloorToInt(x / 16.0f) * 16 + 8.0f;
							if ((ef - 49) % 2 == 0) {
								ey = Mathf.CeilToInt(y / 8.0f) * 8;
							} else {
								ey = (Mathf.CeilToInt(y / 8.0f) + 1) * 8;
							}
							ez = Random.Range(0.0f + 15.0f, 180.0f - 15.0f);
							break;
						case 2:
							ex = Mathf.FloorToInt(x / 16.0f) * 16 - 0.0001f;
							if ((ef - 49) % 2 == 0) {
								ey = Mathf.FloorToInt(y / 8.0f) * 8;
							} else {
								ey = (Mathf.FloorToInt(y / 8.0f) + 1) * 8;
							}
							ez = Random.Range(90.0f + 15.0f, 270.0f - 15.0f);
							break;
						default:
							ex = Mathf.CeilToInt(x / 16.0f) * 16;
							if ((ef - 49) % 2 == 0) {
								ey = Mathf.FloorToInt(y / 8.0f) * 8;
							} else {
								ey = (Mathf.FloorToInt(y / 8.0f) + 1) * 8;
							}
							ez = Random.Range(-90.0f + 15.0f, 90.0f - 15.0f);
							break;
						}
						// A spot is accepted if it lies at least 1 unit inside the field on an
						// empty or breakable cell (code below 53). If every try fails, the last
						// candidate is used.
						if (0.0f + 1.0f <= ex && ex < 240.0f - 1.0f && 0.0f + 1.0f <= ey && ey < 280.0f - 1.0f && Game_StageInit.fld[Mathf.FloorToInt(ey / 8.0f) * Game_StageInit.fldw + Mathf.FloorToInt(ex / 16.0f)] < 53) {
							break;
						}
					}
					// The integer Random.Range(0, 2) yields 0 or 1, so the new speed is balls ±
					// 0.5 clamped to 1.5–6: balls 3 gives 2.5 or 3.5.
					ballBB.BallBorn(0, ex, ey, ez, Mathf.Min(Mathf.Max(1.5f, balls + Random.Range(0, 2) - 0.5f), 6.0f));
				}
				break;
			// Kinds 3–7 map to types 1–5 through (ef - 49) / 2 - 2.
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
				// 効果音（ボール変更ブロック）再生
				soundM.sePlay(10, 0.75f);

				// ボール変更
				ChangeBall((ef - 49) / 2 - 2);
				break;
			// Integer Random.Range(1, 6) picks a type from 1 to 5.
			case 8:
				// 効果音（ボール変更ブロック）再生
				soundM.sePlay(10, 0.75f);

				// ボール変更
				ChangeBall(Random.Range(1, 6));
				break;
			// The speed steps by 0.5, capped at 6 here and floored at 1.5 in case 10.
			case 9:
				// 効果音（装備上昇系ブロック）再生
				soundM.sePlay(11, 0.75f);

				// スピード変化
				balls = Mathf.Min(balls + 0.5f, 6.0f);
				break;
			case 10:
				// 効果音（装備低下系ブロック）再生
				soundM.sePlay(11, 0.75f);

				// スピード変化
				balls = Mathf.Max(balls - 0.5f, 1.5f);
				break;
			// Pad size steps by one within 0–4.
			case 11:
				// 効果音（装備上昇系ブロック）再生
				soundM.sePlay(11, 0.75f);

				// パッドサイズ変化
				padPC.ChangePad(Mathf.Min(Game_PadCtrl.padn + 1, 4));
				break;
			case 12:
				// 効果音（装備低下系ブロック）再生
				soundM.sePlay(11, 0.75f);

				// パッドサイズ変化
				padPC.ChangePad(Mathf.Max(Game_PadCtrl.padn - 1, 0));
				break;
			// Shifts every normal block code by +12, wrapping within 1–48 (40 → 52 → 4); case 14
			// shifts by -12 (5 → -7 → 41). blockc and the score are untouched.
			case 13:
				// 効果音（特殊ブロック）再生
				soundM.sePlay(11, 0.75f);

				// ブロック切替
				for (i = 0; i < Game_StageInit.fldh; i++) {
					for (j = 0; j < Game_StageInit.fldw; j++) {
						if (1 <= Game_StageInit.fld[i * Game_StageInit.fldw + j] && Game_StageInit.fld[i * Game_StageInit.fldw + j] < 49) {
							// エフェクト（消滅時）生成
							o = Instantiate(Resources.Load("Prefabs/Effect_BS") as GameObject);
							o.transform.position = new Vector3((j * 16 - 120.0f) / 100.0f, (i * 8 - 160.0f) / 100.0f, 0.0f);

							// ブロック切替
							Game_StageInit.fld[i * Game_StageInit.fldw + j] += 12;
							if (49 <= Game_StageInit.fld[i * Game_StageInit.fldw + j]) {
								Game_StageInit.fld[i * Game_StageInit.fldw + j] -= 48;
							}
							mainBGP.SetChip(j, i, Game_StageInit.fld[i * Game_StageInit.fldw + j], 1.0f, 1.0f, 1.0f);
						}
					}
				}
				break;
			case 14:
				// 効果音（特殊ブロック）再生
				soundM.sePlay(11, 0.75f);

				// ブロック切替
				for (i = 0; i < Game_StageInit.fldh; i++) {
					for (j = 0; j < Game_StageInit.fldw; j++) {
						if (1 <= Game_StageInit.fld[i * Game_StageInit.fldw + j] && Game_StageInit.fld[i * Game_StageInit.fldw + j] < 49) {
							// エフェクト（消滅時）生成
							o = Instantiate(Resources.Load("Prefabs/Effect_BS") as GameObject);
							o.transform.position = new Vector3((j * 16 - 120.0f) / 100.0f, (i * 8 - 160.0f) / 100.0f, 0.0f);

							// ブロック切替
							Game_StageInit.fld[i * Game_StageInit.fldw + j] -= 12;
							if (Game_StageInit.fld[i * Game_StageInit.fldw + j] < 1) {
								Game_StageInit.fld[i * Game_StageInit.fldw + j] += 48;
							}
							mainBGP.SetChip(j, i, Game_StageInit.fld[i * Game_StageInit.fldw + j], 1.0f, 1.0f, 1.0f);
						}
					}
				}
				break;
			// The rate is capped at 5.
			case 15:
				// 効果音（レート上昇系ブロック）再生
				soundM.sePlay(12, 0.75f);

				// レート上昇
				Game_FinishJudge.rate = Mathf.Min(Game_FinishJudge.rate + 1, 5);
				bgFJ.DrawRate(Game_FinishJudge.rate);
				break;
			}

			// Only codes 49–52 (kinds 0 and 1) are used up, with both cells cleared. Codes 53–80
			// stay in place as stoppers, play only the bounce sound, and fire again on a later
			// contact that fldmut does not block.
			if (ef < 53) {
				// 効果音（ブロック処理時）再生
				if (sef) {
					soundM.sePlay(6, 0.75f);
				}

				// ７色ブロック
				Game_StageInit.fld[Mathf.FloorToInt(y / 8.0f) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)] = 0;
				mainBGP.SetChip(Mathf.FloorToInt(x / 16.0f), Mathf.FloorToInt(y / 8.0f), 0, 1.0f, 1.0f, 1.0f);

				if ((ef - 49) % 2 == 0) {
					// The partner row is cleared only if it exists: row 1 or more for a lower
					// partner, row 33 or less (y < 272) for an upper one.
					if (y >= 8.0f) {
						Game_StageInit.fld[(Mathf.FloorToInt(y / 8.0f) - 1) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)] = 0;
						mainBGP.SetChip(Mathf.FloorToInt(x / 16.0f), Mathf.FloorToInt(y / 8.0f) - 1, 0, 1.0f, 1.0f, 1.0f);
					}
				} else {
					if (y < 272.0f) {
						Game_StageInit.fld[(Mathf.FloorToInt(y / 8.0f) + 1) * Game_StageInit.fldw + Mathf.FloorToInt(x / 16.0f)] = 0;
						mainBGP.SetChip(Mathf.FloorToInt(x / 16.0f), Mathf.FloorToInt(y / 8.0f) + 1, 0, 1.0f, 1.0f, 1.0f);
					}
				}
			} else {
				// 効果音（跳ね返り時）再生
				soundM.sePlay(5, 0.75f);
			}
		} else {
			// 効果音（跳ね返り時）再生
			soundM.sePlay(5, 0.75f);
		}
		// Returning the entry code rather than the updated one lets HitBlock and the type 5 sweep
		// treat a block cleared here as a hit.
		return ef;
	}



	// ボール生成時
	public void BBorn(int n, float x, float y, float a, float s) {
		// ゲームオブジェクト取得
		ballSR = gameObject.GetComponent<SpriteRenderer>();
		// Must run before the ball's first moving Update, because every reference used by Update,
		// HitBlock and EraseBlock is looked up here by object name, and ChangeBall below needs
		// ballSR.
		mainBGP = GameObject.Find("BGParent_Main").GetComponent<BGParent>();
		bgFJ = GameObject.Find("BGParent_Main").GetComponent<Game_FinishJudge>();
		padPC = GameObject.Find("Pad").GetComponent<Game_PadCtrl>();
		ballBB = GameObject.Find("BallParent").GetComponent<Game_BallBorn>();
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		// ボール状態の初期化
		ballt = 0;
		// Both counters restart, so the wobble cycle and the 3600-frame count begin fresh.
		ballpt = 0;
		ballx = x;
		bally = y;
		balla = a;
		balls = s;

		// ボール切り替え
		ChangeBall(n);

		// ボール座標反映
		gameObject.transform.position = new Vector3((ballx - 120.0f) / 100.0f, (bally - 160.0f) / 100.0f, 0.0f);
	}



	// ボール切替用
	public void ChangeBall(int num) {
		// The type is stored even for numbers outside 0–5, which leave the sprite and tint
		// unchanged. Only type 2 uses Chr[1]. Tints are 8-bit RGB values divided by 255.
		balln = num;
		switch(num) {
		case 0:
			ballSR.sprite = Chr[0];
			ballSR.color = new Color(248.0f / 255.0f, 248.0f / 255.0f, 160.0f / 255.0f);
			break;
		case 1:
			ballSR.sprite = Chr[0];
			ballSR.color = new Color(248.0f / 255.0f, 160.0f / 255.0f, 248.0f / 255.0f);
			break;
		case 2:
			ballSR.sprite = Chr[1];
			ballSR.color = new Color(160.0f / 255.0f, 248.0f / 255.0f, 248.0f / 255.0f);
			break;
		case 3:
			ballSR.sprite = Chr[0];
			ballSR.color = new Color(248.0f / 255.0f, 160.0f / 255.0f, 160.0f / 255.0f);
			break;
		case 4:
			ballSR.sprite = Chr[0];
			ballSR.color = new Color(160.0f / 255.0f, 160.0f / 255.0f, 248.0f / 255.0f);
			break;
		case 5:
			ballSR.sprite = Chr[0];
			ballSR.color = new Color(160.0f / 255.0f, 248.0f / 255.0f, 160.0f / 255.0f);
			break;
		}
	}
}
