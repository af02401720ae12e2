// Replacement for the online ranking service that the game sends its scores to: a small working
// version that keeps the scores in a local text file, one "score<TAB>name" line each. The file's path
// is the environment variable RANKING_FILE, or ranking.txt in the current folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class QuickRanking : MonoBehaviour {
	
	//取得したスコア
	List<KeyValuePair<string, int>> records = new List<KeyValuePair<string, int>>();
	
	static string FilePath => Environment.GetEnvironmentVariable("RANKING_FILE") ?? "ranking.txt";
	
	//ランキング取得
	public void FetchRanking(Action callback) {
		records = File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).Select(f => new KeyValuePair<string, int>(f[1], int.Parse(f[0]))).ToList()
			: new List<KeyValuePair<string, int>>();
		callback?.Invoke();
	}
	
	//スコア送信
	public void SaveRanking(string name, int score, Action callback) {
		FetchRanking(null);
		records.Add(new KeyValuePair<string, int>(name, score));
		File.WriteAllLines(FilePath, records.Select(r => r.Value + "\t" + r.Key));
		callback?.Invoke();
	}
	
	//上位 10 件を高い順に
	public string GetRankingByText() {
		return string.Join("\n", records.OrderByDescending(r => r.Value).Take(10).Select((r, i) => (i + 1) + ". " + r.Key + " " + r.Value.ToString("D6")));
	}
}
