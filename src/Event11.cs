/*
 * Plays a seven-step home-screen dialogue. Start uses BGM_HOME1, shows the informer and balloon
 * with talk00, and sets T_Count to 1. Each release, once both are displayed, raises the flag that
 * matches T_Count. The block for that flag then changes the informer surface or shakes the
 * balloon, sets the next localized line and advances T_Count by one. The closing step waits two
 * seconds, marks event 11 complete and returns home.
 */
using UnityEngine;

public class Event11 : MonoBehaviour {
	float Timer = 0;
	int T_Count= 0;
	bool flg = false;
	bool flg1 = false;
	bool flg2 = false;
	bool flg3 = false;
	bool flg4 = false;
	bool flg5 = false;
	bool flg6 = false;
	bool flg7 = false;
	GameObject explanation;
	UnityEngine.UI.Text explanationtext;
	GameObject Balloon;
	
	// イベントがスタートした時にまず最初に呼ばれるメソッド
	void Start() {
		
		SoundManager.Instance.PlayBGM( SoundManager.Instance.BGM_HOME1 );
		explanation = GameObject.Find("InfomerDescription");
		explanationtext = explanation.GetComponent<UnityEngine.UI.Text>();
		this.Balloon = GameObject.Find("Balloon");
		
		HomeCanvasManager.Instance.InfomerAppear();
		HomeCanvasManager.Instance.BalloonAppear();
		explanationtext.text = Wire.Util.Localize("event11:talk00");
		flg = false;
		// With T_Count at 1, the first release raises flg1 and shows talk01.
		T_Count += 1;
	}
	
	// イベントが起動している間はループして呼ばれるメソッド
	void Update() {
		
		// Releases made before both elements report as displayed are dropped.
		if( HomeCanvasManager.Instance.IsDisplayBalloon == false ||
		   HomeCanvasManager.Instance.IsDisplayInfomer == false ) {
			
			return;
		}
		
		if( InputManager.Released() ) {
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
			if (T_Count == 7){
				flg7 = true;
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
			explanationtext.text = Wire.Util.Localize("event11:talk01");
			flg1 = false;
			T_Count += 1;
		}
		
		if( flg2 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(2);  
			explanationtext.text = Wire.Util.Localize("event11:talk02");
			flg2 = false;
			T_Count += 1;
		}
		
		if( flg3 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(1);  
			explanationtext.text = Wire.Util.Localize("event11:talk03");
			flg3 = false;
			T_Count += 1;
		}
		if( flg4 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(0);   
			iTween.ShakePosition(
				this.Balloon,
				iTween.Hash(
					"x", -1f, "y", -1f,
					"time", 0.5f
			)
			);
			explanationtext.text = Wire.Util.Localize("event11:talk04");
			flg4 = false;
			T_Count += 1;
		}
		
		if( flg5 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(1); 
			// The localized stage:treasure10 name fills the placeholder in talk05.
			explanationtext.text = string.Format(Wire.Util.Localize( "event11:talk05" ),Wire.Util.Localize("stage:treasure10"));
			flg5 = false;
			T_Count += 1;
		}
		
		if( flg6 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(2);  
			explanationtext.text = Wire.Util.Localize("event11:talk06");
			flg6 = false;
			T_Count += 1;
			// The music stops with talk06, one tap before the closing step.
			SoundManager.Instance.StopBGM();
		}
		
		// Runs on every frame after the closing release. Timer grows only here, so the wait counts
		// from that release.
		if( flg7 ) {
			HomeCanvasManager.Instance.InfomerGetout();
			HomeCanvasManager.Instance.BalloonGetout();
			Timer += Time.deltaTime;
			if (Timer >= 2.0f) {
				
				EventController.Instance.SetEventCompletedByEventId( 11 );
				
				CanvasTalk.Instance.gotoHomeScne();
				flg7 = false;
				// T_Count becomes 8, which no branch matches.
				T_Count += 1;
				
			}
		}
	}

}
