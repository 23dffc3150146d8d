/*
 * Holds one staff-roll entry and parses a CSV text asset from Resources into a list of entries, in
 * file order. Every line must have the form "category:index,name", and any line that does not fit
 * throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// スタッフロール用のデータクラス。カテゴリ、インデックス、スタッフ名を格納する。
/// </summary>
public class StaffRoll
{
	/// <summary>データ列の数</summary>
	private const int CSV_COLUMN_NUM = 2;
	
	/// <summary>スタッフカテゴリ</summary>
	public string staffCategory;
	
	/// <summary>インデックス</summary>
	public int index;
	
	/// <summary>スタッフ名</summary>
	public string staffName;

	/// <summary>
	/// スタッフロール用のデータのコンストラクタ
	/// </summary>
	public StaffRoll (string category, int idx, string name)
	{
		this.staffCategory = category;
		this.index = idx;
		this.staffName = name;
	}

	/// <summary>
	/// スタッフロール用のデータを読み込む
	/// </summary>
	public static List<StaffRoll> LoadCsv (string filePath)
	{
		List<StaffRoll> ret = new List<StaffRoll>();
		
		// 読み込む
		string csv = (Resources.Load(filePath, typeof(TextAsset)) as TextAsset).text;
		
		// 改行ごとに分ける
		csv = csv.Trim().Replace("\r", string.Empty);
		// Carriage returns are removed first so CRLF files split the same way as LF files, and
		// Trim drops the trailing newline so no empty last line is parsed.
		string[] lines = csv.Split('\n');
		
		// 値を詰める
		int lineNum = 0;
		foreach (string line in lines) {
			string[] columns = line.Split(',');
			// Exactly two columns are required, so a name containing a comma also fails. lineNum
			// in the message counts from 0.
			if (columns.Length != CSV_COLUMN_NUM) {
				throw new Exception("invalid column num. lineNum=" + lineNum);
			}
			string[] ids = columns[0].Split(':');
			// The first column is split on ':', and its second part is parsed as an int;
			// "cat:3,name" becomes category "cat", index 3, name "name".
			ret.Add(new StaffRoll(ids[0], int.Parse(ids[1]), columns[1]));
			lineNum++;
		}
		
		return ret;
	}
}
