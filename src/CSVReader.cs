/*
 * Reads a text resource by path and keeps each line as its comma-split fields in csvDatas,
 * replacing the rows of any earlier read.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CSVReader {
	
	//読み込んだ行
	public List<string[]> csvDatas = new List<string[]>();
	
	//CSV読み込み処理
	public void CSVRead(string path) {
		//前のデータを消す
		csvDatas.Clear();
		//一行ずつカンマで分ける
		StringReader reader = new StringReader((Resources.Load(path) as TextAsset).text);
		string line;
		while ((line = reader.ReadLine()) != null) {
			csvDatas.Add(line.Split(','));
		}
	}
}
