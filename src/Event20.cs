/*
 * Runs the longest tap-through conversation here: thirteen spoken steps plus an exit. Start shows
 * talk00 and sets T_Count to 1. Each tap sets the flag matching T_Count, and that flag's block
 * picks an informer surface, may switch or shake the balloon, sometimes changes the player cat's
 * behaviour, shows the next line from talk01 to talk13 and increments T_Count. Step 13 calls
 * InfomerAppear again with an argument and stops the music. Step 14 hides the informer and balloon
 * and waits two seconds of guarded frames. It then reveals informer mission 1, marks event id 10
 * complete and leaves for the scene EventController names, or for home.
 */
using UnityEngine;

public class Event20 : MonoBehaviour {

    private bool flg = false;
    private bool flg1 = false;
    private bool flg2 = false;
	private bool flg3 = false;
    private bool flg4 = false;
    private bool flg5 = false;
    private bool flg6 = false;
    private bool flg7 = false;
    private bool flg8 = false;
    private bool flg9 = false;
    private bool flg10 = false;
    private bool flg11 = false;
    private bool flg12 = false;
    private bool flg13 = false;
    private bool flg14 = false;
    /// <summary>
    /// Seconds summed during the exit step; the scene changes when it reaches 2.0.
    /// </summary>
    private float Timer = 0;
    /// <summary>
    /// Step counter: 1 after Start, rising to 15 once the exit has fired. Every change to it in
    /// this script is an increment.
    /// </summary>
    private int T_Count = 0;

	GameObject explanation = null;
	UnityEngine.UI.Text explanationtext = null;
	private GameObject Balloon;
	
	void Start()
	{
        // BGM_HOME0 plays throughout the talk until step 13 stops it.
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME0);
        explanation = GameObject.Find("InfomerDescription");
		explanationtext = explanation.GetComponent<UnityEngine.UI.Text> ();
		Balloon = GameObject.Find("Balloon");
		HomeCanvasManager.Instance.InfomerAppear();
		HomeCanvasManager.Instance.BalloonAppear();

		explanationtext.text = Wire.Util.Localize("event20:talk00");
		flg = false;
		T_Count ++;

	}
	void Update()
	{
		if(!HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer)
		{
			return;
		}

		// With T_Count at 11, a tap sets flg11; its block shows talk11 and makes T_Count 12, so
		// talk12 needs another tap.
		if(InputManager.Released()){
            if(T_Count == 0)
            {
                flg = true;
            }
            if (T_Count == 1){
				flg1 = true;
			}
			if(T_Count == 2){
				flg2 = true;
			}
			if(T_Count == 3){
				flg3 = true;
			}
			if(T_Count == 4){
				flg4 = true;
			}
			if(T_Count == 5){
				flg5 = true;
			}
			if(T_Count == 6){
				flg6 = true;
			}
			if(T_Count == 7){
				flg7 = true;
			}
			if(T_Count == 8){
				flg8 = true;
			}
			if(T_Count == 9){
				flg9 = true;
			}
			if(T_Count == 10){
				flg10 = true;
			}
			if(T_Count == 11){
				flg11 = true;
			}
            if (T_Count == 12)
            {
                flg12 = true;
            }
            if (T_Count == 13)
            {
                flg13 = true;
            }
            if (T_Count == 14)
            {
                flg14 = true;
            }
		}
        // flg is only cleared here and causes no visible change.
        if (flg)
        {
            flg = false;
        }
        //イベント20
        if (flg1) {
			HomeCanvasManager.Instance.InfomerChangeSurface(1);
			explanationtext.text = Wire.Util.Localize("event20:talk01");
			flg1 = false;
			T_Count ++;
		}
		if (flg2) {

			HomeCanvasManager.Instance.InfomerChangeSurface(0);
			// BalloonChange(1) here is reversed by BalloonChange(0) at step 3; the same pair
			// repeats at steps 7 and 8.
			HomeCanvasManager.Instance.BalloonChange(1);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event20:talk02");
			flg2 = false;
			T_Count ++;
		}
		if (flg3) {
			HomeCanvasManager.Instance.InfomerChangeSurface(2);
			HomeCanvasManager.Instance.BalloonChange(0);
            explanationtext.text = Wire.Util.Localize("event20:talk03");
			flg3 = false;
			T_Count ++;
		}
		if (flg4) {
			HomeCanvasManager.Instance.InfomerChangeSurface (3);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event20:talk04");
			flg4 = false;
			T_Count ++;
		}
		if (flg5) {
			// The player cat's behaviour changes at step 5 (suprize), step 10 (wait) and step 12
			// (walkAround).
			PlayerCatHome.Instance.suprize();
			HomeCanvasManager.Instance.InfomerChangeSurface(4);
            explanationtext.text = Wire.Util.Localize("event20:talk05");
			flg5 = false;
			T_Count ++;
		}
		if (flg6) {
			HomeCanvasManager.Instance.InfomerChangeSurface(5);
            explanationtext.text = Wire.Util.Localize("event20:talk06");
			flg6 = false;
			T_Count ++;
		}
		if (flg7) {
			HomeCanvasManager.Instance.InfomerChangeSurface(3);
			HomeCanvasManager.Instance.BalloonChange(1);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event20:talk07");
			flg7 = false;
			T_Count ++;
		}
		if (flg8) {
			HomeCanvasManager.Instance.InfomerChangeSurface(3);
			HomeCanvasManager.Instance.BalloonChange(0);
            explanationtext.text = Wire.Util.Localize("event20:talk08");
			flg8 = false;
			T_Count ++;
		}
		if (flg9) {
			HomeCanvasManager.Instance.InfomerChangeSurface(1);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event20:talk09");
			flg9 = false;
			T_Count ++;
		}
		if (flg10) {
			PlayerCatHome.Instance.wait();
			HomeCanvasManager.Instance.InfomerChangeSurface(0);
            explanationtext.text = Wire.Util.Localize("event20:talk10");
			flg10 = false;
			T_Count ++;
		}
		if (flg11) {
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
			// The localized treasure01 stage name fills the first placeholder of talk11.
			explanationtext.text = string.Format(Wire.Util.Localize("event20:talk11"), Wire.Util.Localize("stage:treasure01"));
            flg11 = false;
			T_Count ++;
		}
		if (flg12) {
			PlayerCatHome.Instance.walkAround();
			HomeCanvasManager.Instance.InfomerChangeSurface(1);
            explanationtext.text = Wire.Util.Localize("event20:talk12");
			flg12 = false;
			T_Count ++;
		}
		if (flg13) {
			// Step 13 calls InfomerAppear again with argument 2 instead of changing the surface.
			HomeCanvasManager.Instance.InfomerAppear (2);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event20:talk13");
			flg13 = false;
			T_Count ++;
            // Music stops on the last spoken line, so the exit runs without BGM.
            SoundManager.Instance.StopBGM();
        }
		if (flg14) {
			HomeCanvasManager.Instance.InfomerGetout();
			HomeCanvasManager.Instance.BalloonGetout();
			// Timer grows only in frames that pass the guard at the top of Update; at 60 frames
			// per second it reaches 2.0 after about 120 such frames.
			Timer += Time.deltaTime;
            if (Timer >= 2.0f)
            {
                //■必要報酬額の公開
                CommonData.Instance.RevealInformerMission(1);
                // Completion is recorded under event id 10, after informer mission 1 has been
                // revealed.
                EventController.Instance.SetEventCompletedByEventId(10);

                // 遷移先が指定されていない時はターミナルに戻る
                string sceneName = EventController.Instance.GetEventSceneName();
                // Any named scene other than Home is loaded directly; Home is reached through
                // CanvasTalk.
                if (sceneName != "Home")
                {
                    ApplicationManager.Instance.Load(sceneName);
                }
                else
                {
                    CanvasTalk.Instance.gotoHomeScne();
                }
                // T_Count becomes 15, which no tap test matches, so this block and the tap tests
                // stay idle.
                flg14 = false;
                T_Count++;
            }
        }

    }
}
