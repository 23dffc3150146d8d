/*
 * Plays a six-step home-screen dialogue that also drives PlayerCatHome. Start uses BGM_HOME1,
 * shows the informer and balloon with talk00, and sets T_Count to 1. Each release, once both are
 * displayed, raises the flag that matches T_Count. That flag's block sets the next line, may
 * change the informer surface or the player's state, and advances T_Count. The closing step
 * reveals informer mission 4 and marks event 12 complete. It then loads the scene EventController
 * reports, or returns home.
 */
using UnityEngine;

public class Event12 : MonoBehaviour {
	float Timer = 0;
	int T_Count= 0;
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
		
		SoundManager.Instance.PlayBGM( SoundManager.Instance.BGM_HOME1 );
		explanation = GameObject.Find("InfomerDescription");
		explanationtext = explanation.GetComponent<UnityEngine.UI.Text>();
		this.Balloon = GameObject.Find("Balloon");
		
		HomeCanvasManager.Instance.InfomerAppear();
		HomeCanvasManager.Instance.BalloonAppear();
		explanationtext.text = Wire.Util.Localize("event12:talk00");
		// With T_Count at 1, the first release raises flg1.
		T_Count += 1;
	}
	
	// イベントが起動している間はループして呼ばれるメソッド
	void Update() {
		
		// Releases are ignored until both the balloon and the informer report as displayed.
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
			
		}
		
		if( flg1 ) {
			// The player's suprize reaction starts in the same frame as the shake and talk01. The
			// talk04 step switches the player to wait.
			PlayerCatHome.Instance.suprize();
            iTween.ShakePosition(
				this.Balloon,
				iTween.Hash(
					"x", -1f, "y", -1f,
					"time", 0.5f
			)
			);
			explanationtext.text = Wire.Util.Localize("event12:talk01");
			flg1 = false;
			T_Count += 1;
		}
		
		if( flg2 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(2); 
			explanationtext.text = Wire.Util.Localize("event12:talk02");
			flg2 = false;
			T_Count += 1;
		}
		
		if( flg3 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(1); 
			explanationtext.text = Wire.Util.Localize("event12:talk03");
			flg3 = false;
			T_Count += 1;
		}
		if( flg4 ) {
			PlayerCatHome.Instance.wait();
			HomeCanvasManager.Instance.InfomerChangeSurface(0);  
			iTween.ShakePosition(
				this.Balloon,
				iTween.Hash(
					"x", -1f, "y", -1f,
					"time", 0.5f
			)
			);
			explanationtext.text = Wire.Util.Localize("event12:talk04");
			flg4 = false;
			T_Count += 1;
		}

		if( flg5 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(1); 
			explanationtext.text = Wire.Util.Localize("event12:talk05");
			flg5 = false;
			T_Count += 1;
			// The music stops with talk05, one tap before the closing step.
			SoundManager.Instance.StopBGM();
		}
		
		if( flg6 ) {
			HomeCanvasManager.Instance.InfomerGetout();
			HomeCanvasManager.Instance.BalloonGetout();
			// Timer grows only here, so the two seconds count from the closing release.
			Timer += Time.deltaTime;
			if (Timer >= 2.0f) {

				// インフォーマーミッション状況を解放
				CommonData.Instance.RevealInformerMission(4);

				EventController.Instance.SetEventCompletedByEventId( 12 );

				// Any name other than "Home" is loaded through ApplicationManager. "Home" goes
				// back through CanvasTalk.
				string eventSceneName = EventController.Instance.GetEventSceneName();

				if( eventSceneName != "Home" ) {
					ApplicationManager.Instance.Load( eventSceneName );			
				} else {
					CanvasTalk.Instance.gotoHomeScne();
				}
				flg6 = false;
				// T_Count becomes 7, past the last value that raises a flag.
				T_Count += 1;
				
			}
		}
	}

}
