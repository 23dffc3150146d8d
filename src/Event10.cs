/*
 * Stages a longer home-screen scene that opens with a button prompt instead of dialogue. On the
 * first Update it spawns the cached cellphone effect and slides InfoMissionButton in to local x
 * 320. Nothing advances until ButtonDown slides the button back out, brings up the balloon,
 * deactivates the effect and sets T_Count to 1. After that, each release raises the flag that
 * matches T_Count, and the matching block plays one beat and advances T_Count. A beat may move
 * inugata_01, show or hide inugata_02, swap the balloon, change the informer's surface or set a
 * line. Update has no display check here, and Timer runs on every frame. The last beat waits two
 * seconds from its release, marks event 10 complete and returns home.
 */
using UnityEngine;

public class Event10 : MonoBehaviour {
	float Timer = 0;
	int T_Count= 0;
	bool flg_info = false;
	bool flg = false;
	bool flg1 = false;
	bool flg2 = false;
	bool flg3 = false;
	bool flg4 = false;
	bool flg5 = false;
	bool flg6 = false;
	bool flg7 = false;
	bool flg8 = false;
	bool flg9 = false;
	bool flg10 = false;

	GameObject InfoMissionButton;
	GameObject explanation;
	GameObject arrow_eff_m4;
	GameObject Balloon;
	GameObject Blackpanel;
	GameObject Player;
	GameObject inugata_01;
	GameObject inugata_02;
	GameObject wc2_se_cellphone;
	UnityEngine.UI.Text explanationtext;
	float alpha_point;
	
	void Awake() {

		// This holds the prefab at first. The first Update overwrites the field with the spawned
		// instance, which is what ButtonDown later deactivates.
		wc2_se_cellphone = CacheLoader.Load<GameObject>( "wc2_se_cellphone" );

	}

	
	// イベントがスタートした時にまず最初に呼ばれるメソッド
	void Start() {

		InfoMissionButton = GameObject.Find("InfoMissionButton");
		explanation = GameObject.Find("InfomerDescription");
		this.arrow_eff_m4 = GameObject.Find("arrow_eff_m4");
		this.Balloon = GameObject.Find("Balloon");
		Blackpanel = GameObject.Find("Blackpanel");
		Player = GameObject.Find("PlayerPosition");
		inugata_01 = GameObject.Find("inugata_01");
		inugata_02 = GameObject.Find("inugata_02");
		// inugata_02 stays hidden until the talk03 beat shows it, and the talk04 beat hides it
		// again.
		this.arrow_eff_m4.SetActiveRecursively( false );
		inugata_02.SetActiveRecursively( false );

		explanationtext = explanation.GetComponent<UnityEngine.UI.Text>();
		
		PlayerCatHome.Instance.walkAround();
	}
	
	/// <summary>
	/// T_Count leaves 0 only here, and it is assigned rather than incremented, so the release chain
	/// always begins at the flg beat.
	/// </summary>
	public void ButtonDown(){
		
		SoundManager.Instance.PlaySE( SoundManager.Instance.SE_BUTTON );
		
		// Slides the button off to local x 600, the reverse of the slide-in at 320 in Update.
		iTween.MoveTo(
			InfoMissionButton,
			iTween.Hash(
				"x", 600,
				"time", 0.25f,
				"easetype", iTween.EaseType.easeInBack,
				"islocal", true
			)
		);

		HomeCanvasManager.Instance.BalloonAppear();
		wc2_se_cellphone.SetActiveRecursively( false );

		T_Count = 1;
	}
	
	
	// イベントが起動している間はループして呼ばれるメソッド
	void Update() {
		
		// Timer starts at 0, and deltaTime is never negative, so the check below holds on every
		// frame.
		Timer += Time.deltaTime;
		
		if (Timer >= 0) {

			// flg_info ensures the spawn and the slide-in run only on the first frame.
			if( flg_info == false ) {
				wc2_se_cellphone = (GameObject)GameObject.Instantiate(
					wc2_se_cellphone,
					transform.position,
					Quaternion.identity
				);
				iTween.MoveTo(
					InfoMissionButton,
					iTween.Hash(
						"x", 320,
						"time", 1,
						"easetype", iTween.EaseType.easeInBack,
						"islocal", true
					)
				);

				flg_info = true;
			}

			if( InputManager.Released() ) {
				// The numbering is offset by one from the other events: T_Count 1 raises flg, 2
				// raises flg1, and so on up to 11 raising flg10. Before ButtonDown, T_Count is 0
				// and releases match nothing.
				if (T_Count == 1){
					flg = true;
				}
				if (T_Count == 2){
					flg1 = true;
				}
				if (T_Count == 3){
					flg2 = true;
				}
				if (T_Count == 4){
					flg3 = true;
				}
				if (T_Count == 5){
					flg4 = true;
				}
				if (T_Count == 6){
					flg5 = true;
				}
				if (T_Count == 7){
					flg6 = true;
				}

				if (T_Count == 8){
					flg7 = true;
				}

				if (T_Count == 9){
					flg8 = true;
				}

				if (T_Count == 10){
					flg9 = true;
				}
				if (T_Count == 11){
					flg10 = true;
					// Resetting here makes the closing two-second wait start from this release.
					Timer = 0;
				}
			}
		}

		if( flg ) {
			
			// Brings inugata_01 in to local x 262. The flg5 beat later slides it back out to 600.
			iTween.MoveTo(
				inugata_01,
				iTween.Hash(
					"x", 262,
					"time", 0.25f,
					"easetype", iTween.EaseType.easeInBack,
					"islocal", true
				)
			);

			PlayerCatHome.Instance.suprize(); 
			explanationtext.text = Wire.Util.Localize("event10:talk00");
			flg = false;
			T_Count += 1;
		}
		
		if( flg1 ) {
			iTween.ShakePosition(
				this.Balloon,
				iTween.Hash(
					"x", -1f, "y", -1f,
					"time", 0.5f
				)
			);
			// The music starts at this second beat, not in Start.
			SoundManager.Instance.PlayBGM( SoundManager.Instance.BGM_HOME0 );
			explanationtext.text = Wire.Util.Localize("event10:talk01");
			flg1 = false;
			T_Count += 1;
		}

		// A stronger shake than elsewhere: offsets of 4 over 1 second, against 1 over 0.5 seconds.
		if( flg2 ) {
			iTween.ShakePosition(
				this.Balloon,
				iTween.Hash(
					"x", -4f, "y", -4f,
					"time", 1f
				)
			);

			HomeCanvasManager.Instance.BalloonChange(1);

			explanationtext.text = Wire.Util.Localize("event10:talk02");
			flg2 = false;
			T_Count += 1;
		}
		
		if( flg3 ) {
			explanationtext.text = Wire.Util.Localize("event10:talk03");
			inugata_02.SetActiveRecursively( true );
			iTween.ShakePosition(
				this.Balloon,
				iTween.Hash(
					"x", -4f, "y", -4f,
					"time", 1f
				)
			);
			flg3 = false;
			T_Count += 1;
		}
		
		if( flg4 ) {            
			iTween.ShakePosition(
				this.Balloon,
				iTween.Hash(
					"x", -1f, "y", -1f,
					"time", 0.5f
			)
			);
			HomeCanvasManager.Instance.BalloonChange(0);
			inugata_02.SetActiveRecursively( false );
			explanationtext.text = Wire.Util.Localize("event10:talk04");
			flg4 = false;
			T_Count += 1;
		}
		
		if( flg5 ) {
			iTween.MoveTo(
				inugata_01,
				iTween.Hash(
					"x", 600,
					"time", 0.25f,
					"easetype", iTween.EaseType.easeInBack,
					"islocal", true
				)
			);
			// This beat only hides the balloon. The next release brings the informer and balloon
			// back with talk05.
			HomeCanvasManager.Instance.BalloonGetout();
			flg5 = false;
			T_Count += 1;
		}
		
		if( flg6 ) {
			HomeCanvasManager.Instance.InfomerAppear();
			HomeCanvasManager.Instance.BalloonAppear();
			explanationtext.text = Wire.Util.Localize("event10:talk05");
			flg6 = false;
			T_Count += 1;
		}
		if( flg7 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(3); 
			iTween.ShakePosition(
				this.Balloon,
				iTween.Hash(
					"x", -1f, "y", -1f,
					"time", 0.5f
			)
			);
			explanationtext.text = Wire.Util.Localize("event10:talk06");
			flg7 = false;
			T_Count += 1;
		}
		
		if( flg8 ) {
			HomeCanvasManager.Instance.InfomerChangeSurface(1); 
			explanationtext.text = Wire.Util.Localize("event10:talk07");
			flg8 = false;
			Timer = 0;
			T_Count += 1;
		}
		
		if( flg9 ) {
			PlayerCatHome.Instance.walkAround();
			HomeCanvasManager.Instance.InfomerChangeSurface(2); 
			explanationtext.text = Wire.Util.Localize("event10:talk08");
			flg9 = false;
			Timer = 0;
			T_Count += 1;
		}
		
		if( flg10 ) {
			HomeCanvasManager.Instance.InfomerGetout();
			HomeCanvasManager.Instance.BalloonGetout();
			// Timer keeps rising at the top of Update, so completion happens two seconds after the
			// release at T_Count 11.
			if (Timer >= 2.0f) {
				
				EventController.Instance.SetEventCompletedByEventId(10);
				
				CanvasTalk.Instance.gotoHomeScne();
				flg10 = false;
			}
		}
	}

}
