// The console host: does the part of the engine that Unity would. It registers the scenes and
// prefabs, loads the first scene, then runs frames and works the pointer as typed commands say.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	
	/// <summary>
	/// Scenes must be registered before the first load, since Engine.Load looks the name up in
	/// Engine.scenes; after that, each input line runs as one command until input ends.
	/// </summary>
	public static void Main (string[] args) {
		Scenes.Setup();
		// The pointer starts at the middle of the 240 x 360 screen until a mouse or click command
		// moves it.
		Engine.mouse = new Vector3(120, 180, 0);
		Engine.Load(args.Length > 0 ? args[0] : "logo");
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Console.Write(Command(line));
			} catch (Exception e) {
				// Awake, Start and Update are called by reflection, which wraps what they throw,
				// so the inner message is the one printed; the bad line is reported and reading
				// goes on.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}
	
	//コマンド一行
	public static string Command (string line) {
		// Splitting into at most two parts lets name keep its spaces, so "name A B" sets "A B"; an
		// empty line falls through to the help text.
		string[] arg = line.Trim().Split(' ', 2);
		string[] num = arg.Length > 1 ? arg[1].Split(' ') : new string[0];
		switch (arg[0]) {
		case "frames":
			for (int i = int.Parse(num[0]); i > 0; i--) {
				Engine.Frame();
			}
			return "";
		case "mouse":
			Engine.mouse = new Vector3(Num(num[0]), Num(num[1]), 0);
			return "";
		case "click":
			// This only arms the press, which the next Engine.Frame takes up, so frames must
			// follow a click.
			Engine.Click(Num(num[0]), Num(num[1]));
			return "";
		case "name":
			GameObject.Find("NameSpace").GetComponent<InputField>().text = arg.Length > 1 ? arg[1] : "";
			return "";
		case "send":
			//送信ボタンの onClick
			UnityEngine.Object.FindObjectsOfType<Submit_NameSend>()[0].NSend();
			return "";
		case "show":
			return Show();
		}
		return "commands: frames N, mouse X Y, click X Y, name TEXT, send, show\n";
	}
	
	//画面を文字で
	public static string Show () {
		StringBuilder s = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
		foreach (CharParent c in UnityEngine.Object.FindObjectsOfType<CharParent>()) {
			s.Append(c.gameObject.name + ": " + string.Concat(Children(c.transform).Select(o => o.GetComponent<SpriteRenderer>().sprite.name)) + "\n");
		}
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) {
			s.Append(t.gameObject.name + ": " + t.text + "\n");
		}
		foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>()) {
			s.Append(f.gameObject.name + ": " + f.text + "\n");
		}
		if (GameObject.Find("Pad") != null) {
			s.Append("pad " + Game_PadCtrl.padx + "\n");
			foreach (GameObject b in Children(GameObject.Find("BallParent").transform)) {
				s.Append("ball " + Field(b.transform.position.x, 120) + " " + Field(b.transform.position.y, 160) + "\n");
			}
			GameObject[] chip = Children(GameObject.Find("BGParent_Main").transform);
			// The top row prints first. Row j is chips j * fldw up to the next row's start, the
			// order BGParent.ChangeScr creates them in.
			for (int j = Game_StageInit.fldh - 1; j >= 0 && chip.Length > 0; j--) {
				s.Append("row " + j + ": " + string.Join(" ", chip.Skip(j * Game_StageInit.fldw).Take(Game_StageInit.fldw).Select(o => o.GetComponent<SpriteRenderer>().sprite.name.PadLeft(2))) + "\n");
			}
		}
		return s.ToString();
	}
	
	static GameObject[] Children (Transform t) {
		return t.Cast<Transform>().Select(c => c.gameObject).ToArray();
	}
	
	static float Num (string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
	
	//ワールド座標をフィールドの単位に
	static string Field (float w, float o) {
		// With offset 160, a world y of -1.82 gives -182 + 160 = -22; "0.##" keeps at most two
		// decimals.
		return (w * 100 + o).ToString("0.##", CultureInfo.InvariantCulture);
	}
}
