// What the Unity editor would hold for the game: each scene's objects, with the values set on them,
// and the prefabs. Positions are given in screen pixels (240 x 360, 0,0 bottom left). Art and sound
// are blank placeholders: sprites and clips with a name and nothing else.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builders for each scene, stored in Engine.scenes under the names the game loads. Engine.Load
/// clears the objects that are not kept before it runs one, so a builder only adds objects.
/// </summary>
public static class Scenes {
	
	//キャラ(フォントは文字、チップは番号の名前)
	static Sprite[] font = Sprites(95, i => ((char)(' ' + i)).ToString());
	/// <summary>
	/// Codes 0 to 81 are named "0" to "81", so Show prints each chip's block code.
	/// </summary>
	static Sprite[] chips = Sprites(82, i => i.ToString());
	
	//シーンとプレハブの登録
	public static void Setup () {
		Engine.scenes["logo"] = Logo;
		Engine.scenes["title"] = Title;
		Engine.scenes["ssel"] = SSel;
		Engine.scenes["stest"] = STest;
		Engine.scenes["game"] = Game;
		Engine.scenes["ranking"] = Ranking;
		Engine.scenes["manual"] = Manual;
		Engine.scenes["submit"] = Submit;
		Engine.scenes["ending"] = () => Common(false);
		// Prefabs are built as ordinary objects and then taken out of the scene by Engine.Prefab,
		// so they never run Awake, Start or Update. Resources.Load returns them by path for
		// Instantiate to copy.
		GameObject ball = new GameObject("Ball");
		ball.AddComponent<SpriteRenderer>();
		ball.AddComponent<Game_BallCtrl>().Chr = Sprites(2, i => "ball" + i);
		Engine.Prefab("Prefabs/Ball", ball);
		foreach (string kind in new[] {"CS", "CL", "BS", "BL"}) {
			GameObject effect = new GameObject("Effect_" + kind);
			effect.AddComponent<SpriteRenderer>();
			// Five sprites per kind; for CS they are effectCS0 to effectCS4.
			effect.AddComponent<Game_EffectCtrl>().Chr = Sprites(5, i => "effect" + kind + i);
			Engine.Prefab("Prefabs/Effect_" + kind, effect);
		}
	}
	
	static void Logo () {
		Common(false);
		new GameObject("QuickRanking").AddComponent<QuickRanking>();
		new GameObject("RogoTimer").AddComponent<RogoTimer>();
	}
	
	static void Title () {
		Common(true);
		Add<Text>("Copyright", 120, 20);
		Button("Button_NewGame", 120, 200);
		Button("Button_Continue", 120, 160);
		Button("Button_Ranking", 120, 120);
		Button("Button_STest", 120, 80);
		new GameObject("Title").AddComponent<Title_ButtonCtrl>();
	}
	
	static void SSel () {
		Common(true);
		Chars("CharParent_SSelNC", 32, 320);
		Chars("CharParent_StageNC", 56, 260);
		Chars("CharParent_StageTrack", 152, 260);
		Button("Button_BPrev", 40, 200);
		Button("Button_BNext", 200, 200);
		Button("Button_BPlay", 120, 120);
		Button("Button_OK", 120, 40);
		new GameObject("SSel").AddComponent<SSel_ButtonCtrl>();
	}
	
	static void STest () {
		Common(true);
		Chars("CharParent_STestNC", 48, 320);
		Chars("CharParent_BGMNC", 40, 280);
		Chars("CharParent_BGMTrack", 168, 280);
		Chars("CharParent_SENC", 40, 200);
		Chars("CharParent_SETrack", 168, 200);
		Button("Button_BPrev", 40, 240);
		Button("Button_BPlay", 120, 240);
		Button("Button_BNext", 200, 240);
		Button("Button_SPrev", 40, 160);
		Button("Button_SPlay", 120, 160);
		Button("Button_SNext", 200, 160);
		Button("Button_OK", 120, 40);
		new GameObject("STest").AddComponent<STest_ButtonCtrl>();
	}
	
	static void Game () {
		Common(true);
		//表示(フィールドは画面の y 40 から 320)
		Chars("CharParent_StageNC", 8, 352);
		Chars("CharParent_Stage", 104, 352);
		Chars("CharParent_RateNC", 136, 352);
		Chars("CharParent_Rate", 232, 352);
		Chars("CharParent_ScoreNC", 8, 336);
		Chars("CharParent_Score", 104, 336);
		Chars("CharParent_LivesNC", 8, 6);
		Chars("CharParent_Lives", 104, 6);
		Chars("CharParent_StageI", 120, 200);
		Add<SpriteRenderer>("backg", 120, 180);
		//盤面
		GameObject main = Obj("BGParent_Main", 120, 200);
		main.AddComponent<BGParent>().Chr = chips;
		main.AddComponent<Game_StageInit>().Chr = Sprites(12, i => "bg" + i);
		main.AddComponent<Game_FinishJudge>();
		Add<Game_BallBorn>("BallParent", 120, 200);
		//パッド(コライダーの大きさはフィールドの単位)
		GameObject pad = Obj("Pad", 120, 18);
		pad.tag = "Pad";
		// Only the collider's extent is scaled. The pad's position stays in world units, (0,
		// -1.82), which is field y -22.
		pad.transform.localScale = new Vector3(0.01f, 0.01f, 1);
		pad.AddComponent<SpriteRenderer>();
		pad.AddComponent<BoxCollider2D>();
		pad.AddComponent<Game_PadCtrl>().Chr = Sprites(5, i => "pad" + i);
		// At half scale, the pause button's box is 30 x 15 pixels around (220, 333).
		Button("Button_Pause", 220, 333, 0.5f);
	}
	
	static void Ranking () {
		// The ranking scene starts from the manual scene's objects, so it also has that heading
		// and Ranking_ButtonCtrl.
		Manual();
		new GameObject("QuickRanking").AddComponent<QuickRanking>();
		Add<Text>("Game_Ranking", 120, 200);
	}
	
	static void Manual () {
		Common(true);
		Chars("CharParent_SimpleMNC", 24, 320);
		new GameObject("Ranking").AddComponent<Ranking_ButtonCtrl>();
	}
	
	static void Submit () {
		Common(true);
		Chars("CharParent_SScoreNC", 32, 320);
		Add<Text>("YourScore", 120, 240);
		Add<InputField>("NameSpace", 120, 200);
		new GameObject("QuickRanking").AddComponent<QuickRanking>();
		new GameObject("Submit").AddComponent<Submit_NameSend>();
		Button("Button_OK", 120, 40);
		new GameObject("SubmitButton").AddComponent<Submit_ButtonCtrl>();
	}
	
	//どのシーンにもあるもの
	static void Common (bool sound) {
		Add<Camera>("Main Camera", 120, 180);
		GameObject fade = Obj("FadeChange", 120, 180);
		// A scale of 2.4 by 3.6 world units matches the 240 x 360 pixel screen.
		fade.transform.localScale = new Vector3(2.4f, 3.6f, 1);
		fade.AddComponent<SpriteRenderer>();
		fade.AddComponent<FadeChange>();
		//前のシーンから残っていなければ作る
		if (sound && GameObject.Find("SoundManager") == null) {
			GameObject o = new GameObject("SoundManager");
			SoundManager soundM = o.AddComponent<SoundManager>();
			soundM.bgmSource = o.AddComponent<AudioSource>();
			soundM.seSource = o.AddComponent<AudioSource>();
			// Clips get two-digit numbers: bgm00 to bgm14 and se00 to se13.
			soundM.bgmtrack = Enumerable.Range(0, 15).Select(i => new AudioClip { name = "bgm" + i.ToString("D2") }).ToArray();
			soundM.setrack = Enumerable.Range(0, 14).Select(i => new AudioClip { name = "se" + i.ToString("D2") }).ToArray();
			// Only bgm00 to bgm11 loop; bgm12 to bgm14 play once.
			soundM.bgmloopf = Enumerable.Range(0, 15).Select(i => i < 12).ToArray();
		}
	}
	
	//画面のピクセルに置く(カメラは (0, -0.2))
	static GameObject Obj (string name, float x, float y) {
		GameObject o = new GameObject(name);
		// For example, pixel (220, 333) becomes world (1.0, 1.33). Camera.ScreenToWorldPoint gives
		// the same point for it with the camera built at (120, 180), so clicks land on objects
		// placed at their pixels.
		o.transform.position = new Vector3((x - 120) / 100, (y - 200) / 100, 0);
		return o;
	}
	
	static T Add<T> (string name, float x, float y) where T : Component, new() {
		return Obj(name, x, y).AddComponent<T>();
	}
	
	static void Chars (string name, float x, float y) {
		Add<CharParent>(name, x, y).Chr = font;
	}
	
	//60 x 30 ピクセルのボタン
	static void Button (string tag, float x, float y, float scale = 1) {
		GameObject o = Obj(tag, x, y);
		o.tag = tag;
		o.AddComponent<SpriteRenderer>();
		// 0.6 x 0.3 world units is 60 x 30 pixels. OverlapPoint tests half of each side around the
		// centre, so a button at (120, 200) takes clicks from x 90 to 150 and y 185 to 215.
		o.AddComponent<BoxCollider2D>().size = new Vector2(0.6f * scale, 0.3f * scale);
	}
	
	static Sprite[] Sprites (int n, Func<int, string> name) {
		return Enumerable.Range(0, n).Select(i => new Sprite { name = name(i) }).ToArray();
	}
}
