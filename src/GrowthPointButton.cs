/*
 * Lets a debug input field set the growth point total directly. InputGrowthPoint turns the typed
 * value into a difference from CommonData's current growth point, so with 40 current and 250 typed
 * it adds 210. Unparsable text adds 0. It then hides the panel, refreshes CheatController and
 * shows the level-up popup and sound when a level was gained.
 */
using UnityEngine;

public class GrowthPointButton : MonoBehaviour {
	
	public GameObject growthpointSettingObj;
	public GameObject growthpointInputFieldObj;
	
	[SerializeField]
	private LvUpPopUp lvUpPopUp;
	
	/**
	 * user editing のGrowthPoint をGameDataへ格納する
	 */
	public void InputGrowthPoint()
	{
		UnityEngine.UI.InputField inputField = growthpointInputFieldObj.GetComponent<UnityEngine.UI.InputField>();
		string textField = inputField.text;
		int intValue;

		bool isParseSuccess = int.TryParse( textField, out intValue );
		if( !isParseSuccess ){
			intValue = CommonData.Instance.GetCurrentGrowthPoint();
		}
		
		int rewardedPoint = intValue - CommonData.Instance.GetCurrentGrowthPoint();

		bool isLevelUpped = CommonData.Instance.AddGrowthPoint( rewardedPoint );
		
		growthpointSettingObj.SetActive(false);
		
		CheatController.Instance.UpdateAllData();
		
		if(isLevelUpped)
		{
			// ポップアップ
			lvUpPopUp.Open();
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_LEVEL_UP);
		}
	}
}
