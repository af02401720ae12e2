/*
 * Drives the game through Program.Command as the console host does, loading scenes with
 * Engine.Load. The tests check the active scene, the text Show prints, the lines the stubs print
 * and the game's static fields. They run one at a time because they share Engine's object list,
 * the console writer and that static state. Play, Ball and BallAt start a stage, put one chosen
 * ball in it and read its position in field pixels.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the host runs it: its scenes and prefabs, typed commands, the real stage files.
public class GameTests {
	/// <summary>
	/// A fresh file per run keeps rankings from other runs, or the host's ranking.txt, out of the
	/// tests.
	/// </summary>
	static readonly string rankingFile = Path.Combine(Path.GetTempPath(), "ranking-" + Guid.NewGuid() + ".txt");

	static GameTests () {
		Environment.SetEnvironmentVariable("RANKING_FILE", rankingFile);
		Scenes.Setup();
	}

	// Runs typed commands and returns all they printed.
	static string Run (string commands) {
		StringWriter output = new StringWriter();
		// Stub lines such as load, play and stop go to the same writer as what Command returns.
		Console.SetOut(output);
		foreach (string line in commands.Split('\n')) {
			output.Write(Program.Command(line));
		}
		return output.ToString();
	}

	static string Scene => SceneManager.GetActiveScene().name;

	// New Game from the title, up to the end of the stage banner.
	static void Play () {
		Engine.Load("title");
		// The click on New Game at (120, 200) loads the game at the end of the 106th frame. 120
		// more frames run out the stage banner, leaving gamef at 1.
		Run("mouse 120 180\nframes 1\nclick 120 200\nframes 106\nframes 120");
	}

	static Game_BallBorn Balls => GameObject.Find("BallParent").GetComponent<Game_BallBorn>();

	static void Ball (int n, float x, float y, float a, float s) {
		// The old balls are only marked by Destroy and stay children until a frame ends, so BallAt
		// is read only after frames have run.
		Balls.DestroyBalls();
		Balls.BallBorn(n, x, y, a, s);
	}

	static float[] BallAt () {
		Transform ball = Balls.transform.Cast<Transform>().First();
		return new[] {ball.position.x * 100 + 120, ball.position.y * 100 + 160};
	}

	[Fact]
	public void LogoLoadsTheTitleAtFrame240 () {
		Engine.Load("logo");
		Run("frames 239");
		Assert.Equal("logo", Scene);
		Run("frames 1");
		Assert.Equal("title", Scene);
	}

	[Theory]
	[InlineData(120, 200, "game", 0)]
	[InlineData(120, 160, "ssel", 1)]
	[InlineData(120, 120, "ranking", -1)]
	[InlineData(120, 80, "stest", -1)]
	public void TitleButtonsLeadToTheirScenes (int x, int y, string scene, int mode) {
		Engine.Load("title");
		// The fields are set nonzero first, so New Game is seen to set stage 0 while Continue
		// keeps 9; mode -1 skips the field checks.
		Game_FinishJudge.gamem = Game_FinishJudge.stage = 9;
		Game_FinishJudge.zanki = Game_FinishJudge.extends = 0;
		Assert.Contains("Copyright: (C) Sample Studio 2019-" + DateTime.Now.Year, Run($"frames 1\nclick {x} {y}\nframes 105\nshow"));
		Assert.Equal("title", Scene);
		Run("frames 1");
		Assert.Equal(scene, Scene);
		if (mode >= 0) {
			Assert.Equal(mode, Game_FinishJudge.gamem);
			Assert.Equal(mode == 0 ? 0 : 9, Game_FinishJudge.stage);
			Assert.Equal(6, Game_FinishJudge.zanki);
			Assert.Equal(1000, Game_FinishJudge.extends);
		}
	}

	[Fact]
	public void StageSelectWrapsAndPlaysTheStageShown () {
		Engine.Load("ssel");
		// Shown numbers are the stage index plus one. Prev from the first stage wraps to 47, next
		// wraps back to 01, and playing 02 sets stage 1.
		Assert.Contains("CharParent_StageTrack: 47", Run("frames 1\nclick 40 200\nframes 1\nshow"));
		Assert.Contains("CharParent_StageTrack: 01", Run("click 200 200\nframes 1\nshow"));
		Run("click 200 200\nframes 1\nclick 120 120\nframes 106");
		Assert.Equal("game", Scene);
		Assert.Equal(1, Game_FinishJudge.stage);
		Engine.Load("ssel");
		Run("frames 1\nclick 120 40\nframes 106");
		Assert.Equal("title", Scene);
	}

	[Fact]
	public void SoundTestStepsWrapsAndPlays () {
		Engine.Load("stest");
		// BGM numbers run 00 to 15: n plays bgm(n - 1) and 00 stops the music, so prev gives 15,
		// which is bgm14. SE numbers 00 to 13 name se00 to se13.
		string shown = Run("frames 1\nclick 40 240\nframes 1\nclick 40 160\nframes 1\nshow");
		Assert.Contains("CharParent_BGMTrack: 15", shown);
		Assert.Contains("CharParent_SETrack: 13", shown);
		Assert.Contains("play bgm14 volume 0.5\n", Run("click 120 240\nframes 1"));
		Assert.Contains("play se13 volume 0.75", Run("click 120 160\nframes 1"));
		shown = Run("click 200 240\nframes 1\nclick 200 160\nframes 1\nshow");
		Assert.Contains("CharParent_BGMTrack: 00", shown);
		Assert.Contains("CharParent_SETrack: 00", shown);
		Assert.Equal("stop bgm14\n", Run("click 120 240\nframes 1"));
		Run("click 120 40\nframes 106");
		Assert.Equal("title", Scene);
	}

	[Fact]
	public void StageStartLoadsAndDrawsTheStage () {
		Engine.Load("title");
		string shown = Run("frames 1\nclick 120 200\nframes 106\nframes 1\nshow");
		Assert.Contains("play bgm00 volume 0.5 loop", shown);
		// Row 3 is the top row, fld cells 45 to 59 of a 15-wide field, and its 15 codes match
		// blockc.
		Assert.Contains("row 3:  1  2  3  4  5  6  7  8  9 10 11 12  1  2  3\nrow 2:  0", shown);
		foreach (string hud in new[] {"StageNC: STAGE:", "Stage: 01", "ScoreNC: SCORE:", "Score: 000000", "RateNC: RATE :", "Rate: 1", "LivesNC: LIVES:", "Lives: 05", "StageI: STAGE 01"}) {
			Assert.Contains("CharParent_" + hud + "\n", shown);
		}
		Assert.Equal(15, Game_FinishJudge.blockc);
		Assert.Equal(new[] {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 1, 2, 3}, Game_StageInit.fld.Skip(45).Take(15));
		// The banner lasts 120 frames from the load: gamef is still 0 after 119 and becomes 1
		// after the 120th.
		Run("frames 118");
		Assert.Equal(0, Game_FinishJudge.gamef);
		Assert.Contains("CharParent_StageI: \n", Run("frames 1\nshow"));
		Assert.Equal(1, Game_FinishJudge.gamef);
	}

	[Fact]
	public void PadChasesThePointerAndPauseStopsPlay () {
		Play();
		Ball(0, 120, 150, 90, 2);
		Run("mouse 240 180\nframes 1");
		// The pad follows the pointer in steps rather than jumping: it is at 130 one frame after
		// the pointer moves to 240, and it stops at 224 and 16.
		Assert.Equal(130, Game_PadCtrl.padx);
		Run("frames 20");
		Assert.Equal(224, Game_PadCtrl.padx);
		Run("mouse 0 180\nframes 1");
		Assert.Equal(212, Game_PadCtrl.padx);
		Run("frames 30");
		Assert.Equal(16, Game_PadCtrl.padx);
		Ball(0, 120, 150, 0, 2);
		// (220, 333) is the pause button. The rightward ball is at 122 one frame after resuming,
		// one step of 2 from 120, so it did not move while paused.
		Run("click 220 333\nframes 5");
		Assert.True(Game_FinishJudge.pausef);
		Assert.Equal(150, BallAt()[1], 3);
		Assert.Equal(16, Game_PadCtrl.padx);
		Run("click 220 333\nframes 1");
		Assert.False(Game_FinishJudge.pausef);
		Assert.Equal(122, BallAt()[0], 3);
		Assert.Equal(26, Game_PadCtrl.padx);
	}

	[Fact]
	public void BallBouncesOffWallsAndPad () {
		Play();
		Ball(0, 239, 150, 0, 2);
		Assert.Contains("play se05", Run("frames 1"));
		Assert.Equal(238, BallAt()[0], 3);
		// 170 / 32 = 5 degrees a unit from the pad's centre: 8 units left gives 130 degrees.
		Ball(0, 112, -20, -90, 2);
		Assert.Contains("play se04", Run("frames 1"));
		// That is about (110.714, -18.468). The ball starts 2 above the pad's centre, which sits
		// at field y -22.
		Assert.Equal(112 + 2 * Math.Cos(130 * Math.PI / 180), BallAt()[0], 3);
		Assert.Equal(-20 + 2 * Math.Sin(130 * Math.PI / 180), BallAt()[1], 3);
	}

	[Theory]
	[InlineData(1, 0, 3, 14)]
	[InlineData(25, 13, 0, 15)]
	[InlineData(81, 81, 0, 15)]
	public void BlocksBounceTheBallAndStepDown (int code, int after, int gain, int blocks) {
		Play();
		Game_StageInit.fld[45] = code;
		GameObject.Find("BGParent_Main").GetComponent<BGParent>().SetChip(0, 3, code, 1, 1, 1);
		Game_FinishJudge.rate = 2;
		// Cell 45 is column 0 of row 3, whose chips sit at field y 24. The ball rising from y 20
		// hits it and is back at 22 after two frames.
		Ball(0, 8, 20, 90, 2);
		Run("frames 2");
		// Code 1 breaks, scoring 3 at rate 2 and leaving 14 blocks; code 25 steps down to 13 with
		// no score; code 81 is unchanged.
		Assert.Equal(after, Game_StageInit.fld[45]);
		Assert.Equal(gain, Game_FinishJudge.score);
		Assert.Equal(blocks, Game_FinishJudge.blockc);
		Assert.Equal(22, BallAt()[1], 3);
		Assert.StartsWith("row 3: " + after.ToString().PadLeft(2) + "  2", Regex.Match(Run("show"), "row 3:.*").Value);
	}

	// Each of the sixteen kinds, as a two-cell special over the stage's eighth block, hit from below.
	[Theory]
	[InlineData(0, "lives 7 rate 1 balls 1 kind 0 speed 2.0 pad 2 block 1 hard 81")]
	[InlineData(1, "lives 6 rate 1 balls 1 kind 0 speed 2.0 pad 2 block 1 hard 0")]
	[InlineData(2, "lives 6 rate 1 balls 2 kind 0 speed 2.0 pad 2 block 1 hard 81")]
	[InlineData(3, "lives 6 rate 1 balls 1 kind 1 speed 2.0 pad 2 block 1 hard 81")]
	[InlineData(4, "lives 6 rate 1 balls 1 kind 2 speed 2.0 pad 2 block 1 hard 81")]
	[InlineData(5, "lives 6 rate 1 balls 1 kind 3 speed 2.1 pad 2 block 1 hard 81")]
	[InlineData(6, "lives 6 rate 1 balls 1 kind 4 speed 2.0 pad 2 block 1 hard 81")]
	[InlineData(7, "lives 6 rate 1 balls 1 kind 5 speed 2.0 pad 2 block 1 hard 81")]
	[InlineData(8, "lives 6 rate 1 balls 1 kind [1-5] speed 2.[01] pad 2 block 1 hard 81")]
	[InlineData(9, "lives 6 rate 1 balls 1 kind 0 speed 2.5 pad 2 block 1 hard 81")]
	[InlineData(10, "lives 6 rate 1 balls 1 kind 0 speed 1.5 pad 2 block 1 hard 81")]
	[InlineData(11, "lives 6 rate 1 balls 1 kind 0 speed 2.0 pad 3 block 1 hard 81")]
	[InlineData(12, "lives 6 rate 1 balls 1 kind 0 speed 2.0 pad 1 block 1 hard 81")]
	[InlineData(13, "lives 6 rate 1 balls 1 kind 0 speed 2.0 pad 2 block 13 hard 81")]
	[InlineData(14, "lives 6 rate 1 balls 1 kind 0 speed 2.0 pad 2 block 37 hard 81")]
	[InlineData(15, "lives 6 rate 2 balls 1 kind 0 speed 2.0 pad 2 block 1 hard 81")]
	public void SpecialBlocksDoWhatTheirKindSays (int kind, string expected) {
		Play();
		Game_StageInit.fld[59] = 81;
		// Cells 52 and 37 are column 7 of rows 3 and 2, holding codes 49 and 50 for kind 0 up to
		// 79 and 80 for kind 15. Cell 59 holds block 81, so any change to it shows.
		Game_StageInit.fld[52] = 49 + kind * 2;
		Game_StageInit.fld[37] = 50 + kind * 2;
		Ball(0, 120, 12, 90, 2);
		Run("frames 3");
		float[] from = BallAt();
		Run("frames 1");
		float[] to = BallAt();
		Color c = Balls.transform.Cast<Transform>().First().GetComponent<SpriteRenderer>().color;
		int[] colour = {(int)Math.Round(c.r * 255), (int)Math.Round(c.g * 255), (int)Math.Round(c.b * 255)};
		// The ball's tint, scaled to 0 to 255, is looked up in this list of six colours; the index
		// is -1 when none matches.
		int ballKind = Array.FindIndex(new[] {"248 248 160", "248 160 248", "160 248 248", "248 160 160", "160 160 248", "160 248 160"}, s => s == string.Join(" ", colour));
		Assert.Matches(expected, $"lives {Game_FinishJudge.zanki} rate {Game_FinishJudge.rate + 1} balls {Balls.transform.childCount} kind {ballKind}"
			+ $" speed {Math.Sqrt(Math.Pow(to[0] - from[0], 2) + Math.Pow(to[1] - from[1], 2)):0.0} pad {Game_PadCtrl.padn} block {Game_StageInit.fld[45]} hard {Game_StageInit.fld[59]}");
	}

	[Fact]
	public void ExtendGivesALifeAt1000AndEvery2500After () {
		Play();
		// Lives shows zanki minus one. Reaching 1000 takes zanki from 6 to 7, 3499 is short of the
		// next threshold at 3500, and reaching 3500 makes 8, shown as 07.
		Game_FinishJudge.score = 1000;
		Run("frames 1");
		Assert.Equal(7, Game_FinishJudge.zanki);
		Game_FinishJudge.score = 3499;
		Run("frames 1");
		Assert.Equal(7, Game_FinishJudge.zanki);
		Game_FinishJudge.score = 3500;
		Assert.Contains("CharParent_Lives: 07", Run("frames 1\nshow"));
	}

	[Theory]
	[InlineData(0, "submit")]
	[InlineData(1, "title")]
	public void MissLosesALifeAndTheLastEndsTheGame (int mode, string scene) {
		Play();
		Game_FinishJudge.gamem = mode;
		Game_FinishJudge.rate = 3;
		// The ball starts at y -38, below the pad at -22, and moves down, so it is lost. Rate
		// resets and shows as 1, and gamef becomes 3 with clearc 60.
		Ball(0, 120, -38, -90, 2);
		Assert.Contains("CharParent_Rate: 1\n", Run("frames 3\nshow"));
		Assert.Equal(3, Game_FinishJudge.gamef);
		Run("frames 60");
		Assert.Equal(6, Game_FinishJudge.zanki);
		// The life goes when that count runs out, on the 61st frame, and play restarts with a new
		// ball at x 73.
		Run("frames 1");
		Assert.Equal(5, Game_FinishJudge.zanki);
		Assert.Equal(0, Game_FinishJudge.gamef);
		Assert.Equal(73, BallAt()[0], 3);
		Run("frames 120");
		Game_FinishJudge.zanki = 1;
		Ball(0, 120, -38, -90, 2);
		// With one life left, the miss shows GAME OVER. 500 frames later, mode 0 goes to name
		// entry and mode 1 to the title.
		Assert.Contains("CharParent_StageI: GAME OVER", Run("frames 64\nshow"));
		Run("frames 500");
		Assert.Equal(scene, Scene);
	}

	[Theory]
	[InlineData(0, 0, "game")]
	[InlineData(1, 0, "title")]
	[InlineData(0, 46, "ending")]
	public void StageClearLeadsOn (int mode, int stage, string scene) {
		Play();
		Game_FinishJudge.gamem = mode;
		Game_FinishJudge.stage = stage;
		// With blockc 1, breaking the block at cell 45 clears the stage. Stage 46, the last of 47,
		// leads to the ending instead of a next stage.
		Game_FinishJudge.blockc = 1;
		Ball(0, 8, 20, 90, 2);
		string shown = Run("frames 3\nshow");
		Assert.Contains("CharParent_StageI: STAGE CLEAR", shown);
		Assert.Contains("play bgm12 volume 0.5\n", shown);
		Run("frames 280");
		Assert.Equal(scene, Scene);
		if (scene == "game") {
			Assert.Equal(1, Game_FinishJudge.stage);
			Assert.Equal(0, Game_FinishJudge.gamef);
			Assert.Equal(15, Game_FinishJudge.blockc);
			shown = Run("show");
			Assert.Contains("CharParent_StageI: STAGE 02", shown);
			Assert.Equal(4, Regex.Matches(shown, "row").Count);
			Assert.Contains("row 3:  1  2", shown);
			// The old chips were dropped from the child list at a frame's end, leaving only the
			// new 15 x 4 = 60.
			Assert.Equal(60, GameObject.Find("BGParent_Main").transform.childCount);
		}
	}

	[Fact]
	public void ScoreSubmitSendsOnceThenRankingListsIt () {
		File.Delete(rankingFile);
		Game_FinishJudge.score = 1234;
		Engine.Load("submit");
		Assert.Contains("YourScore: あなたのスコア : 001234", Run("frames 1\nshow"));
		Run("name BOB\nsend\nsend\nclick 120 40\nframes 106");
		Assert.Equal("title", Scene);
		Assert.Equal(new[] {"1234\tBOB"}, File.ReadAllLines(rankingFile));
		Engine.Load("ranking");
		Assert.Contains("Game_Ranking: 1. BOB 001234\n", Run("frames 46\nshow"));
	}

	[Fact]
	public void RankingShowsAfterTheFetchAndAClickGoesBack () {
		// The file stores the low score first; the list comes back highest first, zero-padded to
		// six digits, and only from frame 46. A click away from any button then returns to the
		// title.
		File.WriteAllLines(rankingFile, new[] {"100\tANN", "300\tCAT"});
		Engine.Load("ranking");
		Assert.Contains("CharParent_SimpleMNC: SCORE RANKING", Run("frames 45\nshow"));
		Assert.Contains("Game_Ranking: 1. CAT 000300\n2. ANN 000100\n", Run("frames 1\nshow"));
		Run("frames 1\nclick 10 10\nframes 47");
		Assert.Equal("title", Scene);
		Engine.Load("manual");
		Assert.Contains("CharParent_SimpleMNC: SIMPLE MANUAL", Run("frames 1\nshow"));
	}

	[Fact]
	public void EffectShowsFiveSpritesThenGoes () {
		Play();
		Ball(0, 239, 150, 0, 2);
		Run("frames 1");
		GameObject effect = GameObject.Find("Effect_CS");
		string seen = "";
		// The wall bounce creates the effect. Each of its five sprites shows for three frames, and
		// it is gone on the sixteenth; Find works because Instantiate keeps the prefab's name.
		for (int i = 0; i < 15; i++) {
			Run("frames 1");
			seen += effect.GetComponent<SpriteRenderer>().sprite.name.Last();
		}
		Assert.Equal("000111222333444", seen);
		Run("frames 1");
		Assert.Null(GameObject.Find("Effect_CS"));
	}

	// 1 passes through blocks below 53, 2 is the large ball (also at the right wall beside a block row), 3 falls, 4 wobbles, 5 sweeps the column.
	[Theory]
	[InlineData(1, 8, 20, 90, 3, 8, 26, 0)]
	[InlineData(2, 235, 150, 0, 1, 234.5, 150, 1)]
	[InlineData(2, 239, 20, 180, 1, 238.5, 20, 1)]
	[InlineData(3, 120, 150, 0, 1, 122, 149.96875, 1)]
	[InlineData(4, 120, 150, 0, 1, 121.98904, 149.79094, 1)]
	[InlineData(5, 8, -20, -90, 1, 6.71443, 21.96791, 0)]
	public void BallKindsMoveTheirOwnWay (int kind, float x, float y, float a, int frames, float toX, float toY, int block) {
		Play();
		Run($"mouse {x} 180\nframes 12");
		Ball(kind, x, y, a, 2);
		Run("frames " + frames);
		// Kind 3 at angle 0 drops 1/32 of a pixel in its first frame, and kind 5 ends in row 3,
		// breaking cell 45.
		Assert.Equal(toX, BallAt()[0], 3);
		Assert.Equal(toY, BallAt()[1], 3);
		Assert.Equal(block, Game_StageInit.fld[45]);
	}
}
