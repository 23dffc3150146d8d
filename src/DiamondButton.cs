/*
 * Sets the diamond count to the number typed in the field by adding the difference to the current
 * count. It keeps the current count when parsing fails, then closes the panel and refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondButton : MonoBehaviour {

	public GameObject diamondSettingObj;
	public GameObject diamondInputFieldObj;

	public void InputDiamondCurrency() {
		InputField inputField = diamondInputFieldObj.GetComponent<InputField>();
		string dstr = inputField.text;

		// 数値変換が出来ない場合は、現在のダイヤを入力状態のままとする
		int currency;
		bool result = int.TryParse(dstr, out currency);
		if (result == false) {
			currency = CommonData.Instance.currency;
		}

		// 入力されたダイヤを現在のダイヤに取得させる
		int disPlayCurrency = currency - CommonData.Instance.currency;
		// With 500 held and 800 typed, 300 is added; typing 200 adds -300.
		CommonData.Instance.AddCurrency(disPlayCurrency);

		diamondSettingObj.SetActive(false);
		CheatController.Instance.UpdateAllData();
	}
}
