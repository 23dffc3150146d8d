/*
 * Runs a six-step tap-through conversation to BGM_HOME3, with the player cat set to relax. Start
 * shows talk00 and sets T_Count to 1. Each tap sets the flag matching T_Count, and that flag's
 * block may call InfomerAppear again, change the informer surface or shake the balloon before
 * showing the next line and incrementing T_Count. Step 5 stops the music. Step 6 hides the
 * informer and balloon, waits two seconds, marks event id 19 complete and returns home through
 * CanvasTalk.
 */
using UnityEngine;

public class Event21 : MonoBehaviour {

    private bool flg = false;
    private bool flg1 = false;
    private bool flg2 = false;
	private bool flg3 = false;
    private bool flg4 = false;
    private bool flg5 = false;
    private bool flg6 = false;
    private float Timer = 0;
    private int T_Count = 0;

	GameObject explanation = null;
	UnityEngine.UI.Text explanationtext = null;
	private GameObject Balloon;
	
	void Start()
	{
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME3);
        explanation = GameObject.Find("InfomerDescription");
        explanationtext = explanation.GetComponent<UnityEngine.UI.Text>();
		Balloon = GameObject.Find("Balloon");
		HomeCanvasManager.Instance.InfomerAppear();
		HomeCanvasManager.Instance.BalloonAppear();
        // The cat is set to relax before the first tap, and no later step changes its behaviour.
        PlayerCatHome.Instance.relax();
		
		explanationtext.text = Wire.Util.Localize("event21:talk00");
		flg = false;
		T_Count ++;

	}
	void Update()
	{
		if(!HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer)
		{
			return;
		}

		// A tap with T_Count at 3 sets flg3, whose block later in this frame raises T_Count to 4,
		// so each tap advances one line.
		if(InputManager.Released()){
            if (T_Count == 0)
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

		}
        //イベント２１
        if (flg)
        {
            flg = false;
        }
        if (flg1)
        {
            // Step 1 calls InfomerAppear again with argument 1 rather than changing the surface.
            HomeCanvasManager.Instance.InfomerAppear(1);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event21:talk01");
			flg1 = false;
			T_Count ++;
		}
		if (flg2) {
			explanationtext.text = Wire.Util.Localize("event21:talk02");
			flg2 = false;
			T_Count ++;
		}
		if (flg3) {
			HomeCanvasManager.Instance.InfomerChangeSurface(2);
            explanationtext.text = Wire.Util.Localize("event21:talk03");
			flg3 = false;
			T_Count ++;
		}
		if (flg4) {
			HomeCanvasManager.Instance.InfomerChangeSurface(1);
            explanationtext.text = Wire.Util.Localize("event21:talk04");
			flg4 = false;
			T_Count ++;
		}
		if (flg5) {
			HomeCanvasManager.Instance.InfomerChangeSurface(0);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event21:talk05");
			flg5 = false;
			T_Count ++;
            // BGM stops on the last spoken line.
            SoundManager.Instance.StopBGM();
        }
		if (flg6) {
			HomeCanvasManager.Instance.InfomerGetout();
			HomeCanvasManager.Instance.BalloonGetout();
			// Timer only advances in frames that get past the guard; the exit fires when it
			// reaches 2.0.
			Timer += Time.deltaTime;
            if (Timer >= 2.0f)
            {
                EventController.Instance.SetEventCompletedByEventId(19);
                //■ターミナルへ
                CanvasTalk.Instance.gotoHomeScne();
                // T_Count ends at 7, past every tap test.
                flg6 = false;
                T_Count++;
            }
        }

    }
}
