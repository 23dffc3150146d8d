/*
 * Turns stage scene names into analytics event names. A static table maps each scene name to a
 * label, and the two public methods add "_Tap" or a leading "Result_". For example, "Stage_VR_9"
 * becomes "VR_Stage_04_Tap" and "Result_VR_Stage_04". Any scene name not in the table throws an
 * Exception whose message holds the method name and the scene name, so a new stage needs an entry
 * here before these methods are called for it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FlurryLog {

	/* 全タップイベント */
	public const string CLEAR_RANK = "CLEAR_RANK";
	public enum HOME{
		/// <summary>
		/// Members start at 0 and count upward in declaration order.
		/// </summary>
		Home_VR_Tap = 0,
		Home_Information_Tap,
		Home_Challenge_Tap,
		Home_PUZZQUE_Tap,
		Home_Information_PUZZQUE_Tap
	};
	private const string TAP = "_Tap";
	private const string RESULT = "Result_";
	private static readonly Dictionary<string,string> STAGE;

	/// <summary>
	/// Runs once before first use; a repeated key in Add would throw and make the type unusable.
	/// </summary>
	static FlurryLog(){
		Dictionary<string,string> tmpStage = new Dictionary<string, string>();

		// Labels are fixed in this table and not derived from the scene number, so "Stage_VR_5"
		// maps to stage 08 while "Stage_VR_9" maps to 04.
		tmpStage.Add( "Stage_VR_2", "VR_Stage_01" );
		tmpStage.Add( "Stage_VR_3", "VR_Stage_02" );
		tmpStage.Add( "Stage_VR_4", "VR_Stage_03" );
		tmpStage.Add( "Stage_VR_9", "VR_Stage_04" );
		tmpStage.Add( "Stage_VR_6", "VR_Stage_05" );
		tmpStage.Add( "Stage_VR_10", "VR_Stage_06" );
		tmpStage.Add( "Stage_VR_7", "VR_Stage_07" );
		tmpStage.Add( "Stage_VR_5", "VR_Stage_08" );
		tmpStage.Add( "Stage_VR_8", "VR_Stage_09" );
		tmpStage.Add( "Stage_VR_11", "VR_Stage_10" );
		tmpStage.Add( "Stage_VR_12", "VR_Stage_11" );
		tmpStage.Add( "Stage_VR_13", "VR_Stage_12" );
		tmpStage.Add( "Stage_VR_14", "VR_Stage_13" );
		tmpStage.Add( "Stage_VR_15", "VR_Stage_14" );
		tmpStage.Add( "Stage_VR_16", "VR_Stage_15" );
		tmpStage.Add( "Stage_VR_17", "VR_Stage_16" );
		tmpStage.Add( "Stage_VR_18", "VR_Stage_17" );
		tmpStage.Add( "Stage_VR_19", "VR_Stage_18" );
		tmpStage.Add( "Stage_VR_20", "VR_Stage_19" );
		tmpStage.Add( "Stage_VR_21", "VR_Stage_20" );
		tmpStage.Add( "Stage_VR_22", "VR_Stage_21" );
		tmpStage.Add( "Stage_VR_23", "VR_Stage_22" );
		tmpStage.Add( "Stage_VR_24", "VR_Stage_23" );
		tmpStage.Add( "Stage_VR_25", "VR_Stage_24" );
		tmpStage.Add( "Stage_VR_26", "VR_Stage_25" );
		tmpStage.Add( "Stage_Informer_1", "Information_Stage_1" );
		tmpStage.Add( "Stage_Informer_2", "Information_Stage_2" );
		tmpStage.Add( "Stage_Informer_3", "Information_Stage_3" );
		tmpStage.Add( "Stage_Informer_4", "Information_Stage_4" );
		tmpStage.Add( "Stage_Informer_5", "Information_Stage_5" );
		tmpStage.Add( "Stage_Informer_6", "Information_Stage_6" );
		tmpStage.Add( "Stage_Informer_7", "Information_Stage_PUZZQUE" );
		tmpStage.Add( "Stage_Challenge_1", "Challenge_Stage_1" );
		tmpStage.Add( "Stage_Challenge_2", "Challenge_Stage_2" );
		tmpStage.Add( "Stage_Challenge_3", "Challenge_Stage_3" );
		tmpStage.Add( "Stage_Challenge_4", "Challenge_Stage_4" );
		tmpStage.Add( "Stage_Challenge_5", "Challenge_Stage_5" );
		STAGE = tmpStage;
	}

	public static string GetStageTapName( string loadedLevelName ){
		// Checked first so an unknown scene fails with a message naming it, not a bare
		// KeyNotFoundException.
		if( !STAGE.ContainsKey( loadedLevelName ) ){
			throw new Exception( "GetStageTapName " + loadedLevelName );
		}
		
		return STAGE[ loadedLevelName ] + TAP;
	}
	
	public static string GetStageClearLogName( string loadedLevelName ){
		if( !STAGE.ContainsKey( loadedLevelName ) ){
			throw new Exception( "GetStageClearLogName " + loadedLevelName );
		}
		
		return RESULT + STAGE[ loadedLevelName ];
	}
}
