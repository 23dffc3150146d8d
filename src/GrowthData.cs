/*
 * Tracks player level, growth points and the life, item and action levels that derive gameplay
 * values. Points added through AddGrowthPoint raise the level while enough remain, with level n
 * costing n times 100. Each new level reads its life, item and action values from a 20-row CSV
 * table loaded in the constructor. State is saved to PlayerPrefs as one comma-separated string,
 * and LoadGrowthData must be called separately to restore it over the constructor defaults.
 */
using System;
using UnityEngine;


public class GrowthData {
	private const string PREFS_KEY_LOCK_DIVING = "LockDiving";
	private const string PREFS_KEY_LOCK_HOVERING = "LockHovering";
	private const string PREFS_KEY_GROWTH_DATA = "GrowthData";
	private const int CSV_COLUMN_NUM = 3;
	private const int REQUIRED_UNIT_POINT = 100;

	public int playerLevel;
	private int playerLevelMax;

	/* ピンのLv */
	public int lifeLevel;
	/* アイテムのLv */
	public int itemLevel;
	/* アクションのLv */
	public int actionLevel;

	/* 成長ポイント */
	public int growthPoint;

	/* 入手した合計ポイント */
	public int growthPointTotal;
	

	private int[] lifeLevelTable;
	private int[] itemLevelTable;
	private int[] actionLevelTable;
	
	private bool lockDiving;
	private bool lockHovering;

	public GrowthData()
	{
		playerLevel = 1;
		// playerLevelMax must be set before loadLevelTableCsv runs, because it sizes the tables.
		playerLevelMax = 20;

		lifeLevel = 1;
		itemLevel = 1;
		actionLevel = 1;

		growthPoint = 0;
		growthPointTotal = 0;

		/* CSVから初期化 */
		this.loadLevelTableCsv( "GameData/GrowthData/LevelTable" );
	}

	public bool AddGrowthPoint( int addedPoint )
	{
		bool result = false;

		// Added as given, so a negative value lowers both counters but never lowers the level.
		this.growthPoint += addedPoint;

		this.growthPointTotal += addedPoint;

		if( this.playerLevel < this.playerLevelMax ){
			//check for level up
			while ( this.playerLevel < this.playerLevelMax && this.growthPoint >= this.GetRequiredPoint( this.playerLevel )) {
				this.levelUp();
				result = true;
			}
		}

		// Saved even when no level was gained.
		this.SaveGrowthData(); 
		return result;
	}

	private void levelUp()
	{
		this.growthPoint -= this.GetRequiredPoint( this.playerLevel );

		this.playerLevel = Mathf.Min( (this.playerLevel + 1), this.playerLevelMax);

		// Tables are 0-based, so CSV row n gives the values for level n + 1; row 0 is never
		// applied because levels start at 1.
		this.lifeLevel = lifeLevelTable [ this.playerLevel - 1 ];
		this.itemLevel = itemLevelTable [ this.playerLevel - 1 ];
		this.actionLevel = actionLevelTable [ this.playerLevel - 1 ];
	}
	
	public int GetRequiredPoint( int level)
	{
		return level * REQUIRED_UNIT_POINT;
	}
	
	/**
	 * ライフ
	 */
	public int GetLifePoint()
	{
		return this.lifeLevel;
	}
	
	/**
	 * FEVER
	 */
	public float GetFeverTime()
	{
		return this.GetMagnetTime() * 2;
	}
	
	/**
	 * ちいさくなる
	 */
	public float GetMagnetTime()
	{
		// Grows 0.2 seconds per item level: level 1 gives 3.0, level 6 gives 4.0, and GetFeverTime
		// doubles that to 8.0.
		return 3.0f + ((float)this.itemLevel - 1.0f) * 0.2f;
	}
	
	/**
	 * 帽子
	 */
	public float GetHatTime()
	{
		return 3.0f + ((float)this.itemLevel - 1.0f) * 0.2f;
	}
	
	/**
	 * DIVE
	 */
	public float GetDiveForce()
	{
		// Action level 1 gives 80 and level 6 gives 100, so GetDiveForceIncreaseRate returns 1.25
		// there.
		return 80f + ((float)this.actionLevel - 1.0f) * 4f;
	}
	
	/**
	 * DIVEの計算式の為のギア比
	 */
	public float GetDiveForceIncreaseRate()
	{
		return this.GetDiveForce () / 80.0f;
	}
	
	/**
	 * HOVER
	 */
	public float GetHoverForce()
	{
		// Zero at action level 1, so hovering and GetWireAddingForce add nothing until the first
		// action level increase.
		return ((float)this.actionLevel - 1.0f) * 0.4f;
	}
	
	/**
	 * ワイヤー自体の引く力
	 */
	public float GetWireAddingForce()
	{
		return ((float)this.actionLevel - 1.0f) * 0.5f;
	}

	public void SaveGrowthData()
	{
		PlayerPrefs.SetString( PREFS_KEY_GROWTH_DATA, this.getGrowthDataString() );
	}

	public void UnlockDiving()
	{
		this.lockDiving = false;
		PlayerPrefs.SetInt( PREFS_KEY_LOCK_DIVING, 1 );
	}

	public void UnlockHovering()
	{
		this.lockHovering = false;
		PlayerPrefs.SetInt( PREFS_KEY_LOCK_HOVERING, 1 );
	}


	public bool IsLockDiving()
	{
		// Returns false regardless of the stored lockDiving flag, as IsLockHovering does for
		// hovering.
		return false;
	}

	public bool IsLockHovering()
	{
		return false;
	}

	public void LoadGrowthData()
	{
		// The fallback is the current values in serialized form, so on first run the constructor
		// defaults are kept; saved fields are read in order: level, life, item, action, points,
		// total.
		string growthDataString = PlayerPrefs.GetString( PREFS_KEY_GROWTH_DATA, this.getGrowthDataString() );
		string[] growthData = growthDataString.Split( ',' );

		this.playerLevel = int.Parse( growthData[0] );
		this.lifeLevel = int.Parse( growthData[1] );
		this.itemLevel = int.Parse( growthData[2] );
		this.actionLevel = int.Parse( growthData[3] );
		this.growthPoint = int.Parse( growthData[4] );
		this.growthPointTotal = int.Parse( growthData[5] );

		// A stored 1 means unlocked; with no stored key the flag stays locked.
		this.lockDiving = PlayerPrefs.GetInt( PREFS_KEY_LOCK_DIVING, 0 ) == 0;
		this.lockHovering = PlayerPrefs.GetInt( PREFS_KEY_LOCK_HOVERING, 0 ) == 0;
	}

	private string getGrowthDataString()
	{
		string[] growthData = new string[]{ this.playerLevel.ToString(),
											this.lifeLevel.ToString(),
											this.itemLevel.ToString(),
											this.actionLevel.ToString(),
											this.growthPoint.ToString(),
											this.growthPointTotal.ToString() };

		string growthDataString = string.Join( ",", growthData );

		return growthDataString;
	}

	private void loadLevelTableCsv( string filePath )
	{
		this.lifeLevelTable = new int[this.playerLevelMax];
		this.itemLevelTable = new int[this.playerLevelMax];
		this.actionLevelTable = new int[this.playerLevelMax];

		// If the resource is missing, the cast yields null and reading text throws.
		string csv = ( Resources.Load( filePath, typeof(TextAsset) ) as TextAsset ).text;

		//Windows系改行をLinux系改行に変更
		csv = csv.Trim().Replace( "\r", string.Empty );
		string[] lineDatas = csv.Split( '\n' );
		int lineNum = 0;

		foreach( string lineData in lineDatas ){
			// Rows past the 20th are ignored, and if there are fewer rows the remaining levels
			// keep 0.
			if( lineNum >= this.playerLevelMax ){
				break;
			}

			string[] lineColumns = lineData.Split( ',' );
			if( lineColumns.Length != CSV_COLUMN_NUM ){
				throw new Exception( "invalid column num. lineNum=" + lineNum );
			}

			this.lifeLevelTable[lineNum] = int.Parse( lineColumns[0] );
			this.itemLevelTable[lineNum] = int.Parse( lineColumns[1] );
			this.actionLevelTable[lineNum] = int.Parse( lineColumns[2] );
			
			++lineNum;
		}
	}
}
