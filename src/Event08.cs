/*
 * Runs a six-line home-screen dialogue in which some lines get values inserted through
 * string.Format. Start shows talk00 and sets T_Count to 1. Each release, once the balloon and
 * informer are both displayed, raises the flag that matches T_Count. That block updates the
 * informer surface, the balloon shake and the text, then advances T_Count. The closing step sets
 * HomeCanvasManager.ShowOnlyMissionOnce, waits two seconds, marks event 8 complete and returns
 * home.
 */
using UnityEngine;

public class Event08 : MonoBehaviour {
	float Timer = 0;
	int T_Count= 0;
	bool flg = false;
	bool flg1 = false;
	bool flg2 = false;
	bool flg3 = false;
	bool flg4 = false;
	bool flg5 = false;
	bool flg6 = false;
	GameObject explanation;
	UnityEngine.UI.Text explanationtext;
	GameObject Balloon;
	
	// イベントがスタートした時にまず最初に呼ばれるメソッド
	void Start() {
		
		SoundManager.Instance.PlayBGM( SoundManager.Instance.BGM_HOME0 );
		explanation = GameObject.Find("InfomerDescription");
		explanationtext = explanation.GetComponent<UnityEngine.UI.Text>();
		this.Balloon = GameObject.Find("Balloon");
		
		HomeCanvasManager.Instance.BalloonAppear(0);
		HomeCanvasManager.Instance.InfomerAppear(2);
		// 20000 is the single format argument, so it appears only where the localized talk00 holds
		// a {0} placeholder.
		explanationtext.text = string.Format(Wire.Util.Localize( "event08:talk00" ), 20000);
		flg = false;
		T_Count += 1;
	}
	
	// イベントが起動している間はループして呼ばれるメソッド
	void Update() {
		
		if( HomeCanvasManager.Instance.IsDisplayBalloon == false ||
		   HomeCanvasManager.Instance.IsDisplayInfomer == false ) {
			
			return;
		}

		// This local id is read only when the closing step marks completion.
		int EventId = 8;

		if( InputManager.Released() ) {
			if (T_Count == 0){
				flg = true;
			}
			if (T_Count == 1){
				flg1 = true;
			}
			if (T_Count == 2){
				flg2 = true;
			}
			if (T_Count == 3){
				flg3 = true;
			}
			if (T_Count == 4){
				flg4 = true;
			}
			if (T_Count == 5){
				flg5 = true;
			}
			if (T_Count == 6){
				flg6 = true;
			}
		}
		
		if( flg1 ) {
			iTween.ShakePosition(
				this.Balloon,
				iTween.Hash(
					"x", -1f, "y", -1f,
					"time", 0.5f
			)
			);
			HomeCanvasManager.Instance.InfomerChangeSurface(0);
			// The localized name under stage:treasure01 fills the placeholder in talk01.
			explanationtext.text = string.Format(Wire.Util.Localize( "event08:talk01" ),Wire.Util.Localize("stage:treasure01"));
			flg1 = false;
			T_Count += 1;
		}
		
		if( flg2 ) {
			explanationtext.text = Wire.Util.Localize("event08:talk02");
			flg2 = false;
			T_Count += 1;
		}
		
		if( flg3 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(2); 
			explanationtext.text = Wire.Util.Localize("event08:talk03");
			flg3 = false;
			T_Count += 1;
		}
		
		if( flg4 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(0);
			explanationtext.text = Wire.Util.Localize("event08:talk04");
			flg4 = false;
			T_Count += 1;
		}
		
		if( flg5 ) {
			iTween.ShakePosition(
				this.Balloon,
				iTween.Hash(
					"x", -1f, "y", -1f,
					"time", 0.5f
			)
			);
			HomeCanvasManager.Instance.InfomerChangeSurface(2); 
			explanationtext.text = Wire.Util.Localize("event08:talk05");
			flg5 = false;
			T_Count += 1;
			// The music stops with talk05, one tap before the closing step.
			SoundManager.Instance.StopBGM();
		}
		
		if( flg6 ) {
			HomeCanvasManager.Instance.InfomerGetout();
			HomeCanvasManager.Instance.BalloonGetout();
			// This static flag is set on every frame of the closing wait, so it is already true
			// before gotoHomeScne is called.
			HomeCanvasManager.ShowOnlyMissionOnce = true;  // 初回のみこのやり取り
			// Timer starts at 0 and is touched only here, so the wait counts from the closing
			// release.
			Timer += Time.deltaTime;
			if (Timer >= 2.0f) {

				EventController.Instance.SetEventCompletedByEventId(EventId);

				CanvasTalk.Instance.gotoHomeScne();
				flg6 = false;
			}
		}
	}

}
