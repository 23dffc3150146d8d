/*
 * Holds a stage's clear condition as inspector fields and turns it into a localized description.
 * OnValidate clamps the diamond count for REQUIRED, and GetDescription picks a localization key by
 * condition type; the REQUIRED case also reads the mission mode and playing stage from CommonData.
 */
using UnityEngine;

public class ClearCondition : MonoBehaviour {
	
	
	public enum	CONDITION_TYPE {
		COMPLETE,		// 完全クリア
		REQUIRED,		// 必要ダイヤ数
		TARGET,			// ターゲット
		CHALLENGE,		// チャレンジクリア
		INFINITY,		// 無限モード
	};
	
	public ClearCondition.CONDITION_TYPE conditionType = ClearCondition.CONDITION_TYPE.COMPLETE;
	public int requiredDiamond = 0;
	public HomeSceneData.TREASURE treasure;

    /// <summary>
    /// Runs when inspector values change. Only REQUIRED is clamped, so -3 becomes 1 there, while
    /// other types keep any count.
    /// </summary>
    private void OnValidate()
    {
        if( conditionType == CONDITION_TYPE.REQUIRED )
        {
            // 0以下のバリューは認めない
            requiredDiamond = Mathf.Max( 1 , requiredDiamond );
        }
    }

    public string GetDescription()
	{
		// クリア条件(表示用)
		string	description = string.Empty;
		switch( conditionType )
		{
		case ClearCondition.CONDITION_TYPE.COMPLETE:
			description = Wire.Util.Localize( "stage:clearConditionComplete" );
			break;
		case ClearCondition.CONDITION_TYPE.REQUIRED:
			// BOSS with stage index 6 is tested before plain BOSS, which would otherwise catch it.
			// Only the non-boss text formats requiredDiamond into the string.
			if( CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.BOSS && CommonData.Instance.GetCurrentPlayingStage().stageIndex == 6 )
			{
				description = Wire.Util.Localize("stage:clearConditionPuzzque");
			}
			else if( CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.BOSS )
			{
				description	= Wire.Util.Localize( "stage:clearConditionBoss" );
			}
			else
			{
				description	= string.Format( Wire.Util.Localize( "stage:clearConditionRequired" ), requiredDiamond );
			}
			break;
		case ClearCondition.CONDITION_TYPE.TARGET:
			description = Wire.Util.Localize( "stage:clearConditionRedGem" );
			break;
		case ClearCondition.CONDITION_TYPE.CHALLENGE:
			description = Wire.Util.Localize( "stage:clearConditionChallenge" );
			break;
		case ClearCondition.CONDITION_TYPE.INFINITY:
			description = Wire.Util.Localize( "stage:clearConditionTimeComplete" );
			break;
		}
		return description;
	}
}
