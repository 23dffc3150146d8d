/*
 * Runs a four-step tap-through conversation. Start shows talk01, not talk00, and sets T_Count to
 * 1. Taps one to three show talk02 to talk04 while switching informer surfaces, and the fourth tap
 * starts the exit. Each tap sets the flag matching T_Count, and its block increments T_Count. Step
 * 3 stops the music. The exit hides the informer and balloon, waits two seconds, marks event id 20
 * complete and returns home.
 */
using UnityEngine;

public class Event22 : MonoBehaviour {

    private bool flg = false;
    private bool flg1 = false;
    private bool flg2 = false;
	private bool flg3 = false;
    private bool flg4 = false;
    private float Timer = 0;
    private int T_Count = 0;

	GameObject explanation = null;
	UnityEngine.UI.Text explanationtext = null;
	private GameObject Balloon;
	
	void Start()
	{
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME0);
        explanation = GameObject.Find("InfomerDescription");
		explanationtext = explanation.GetComponent<UnityEngine.UI.Text> ();
		Balloon = GameObject.Find("Balloon");
		HomeCanvasManager.Instance.InfomerAppear();
		HomeCanvasManager.Instance.BalloonAppear();

		explanationtext.text = Wire.Util.Localize("event22:talk01");
		flg = false;
		T_Count ++;

	}
	void Update()
	{
		if(!HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer)
		{
			return;
		}

		// With T_Count at 2, a tap sets flg2, and its block raises T_Count to 3 in this frame, so
		// flg3 needs the next tap.
		if(InputManager.Released()){
			if(T_Count == 1){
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
		}
        //イベント２２
        if (flg1)
        {
			HomeCanvasManager.Instance.InfomerChangeSurface(1);
            explanationtext.text = Wire.Util.Localize("event22:talk02");
            flg1 = false;
			T_Count ++;
		}
		if (flg2) {
			HomeCanvasManager.Instance.InfomerChangeSurface(2);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event22:talk03");
			flg2 = false;
			T_Count ++;
		}
		if (flg3) {
			HomeCanvasManager.Instance.InfomerChangeSurface(1);
            explanationtext.text = Wire.Util.Localize("event22:talk04");
			flg3 = false;
			T_Count ++;
            SoundManager.Instance.StopBGM();
        }
        if (flg4)
        {
			HomeCanvasManager.Instance.InfomerGetout();
			HomeCanvasManager.Instance.BalloonGetout();
			// Timer sums only frames that pass the guard; after 2.0 seconds of them, completion is
			// recorded and the scene changes.
			Timer += Time.deltaTime;
            if (Timer >= 2.0f)
            {
                EventController.Instance.SetEventCompletedByEventId(20);
                CanvasTalk.Instance.gotoHomeScne();
                // T_Count becomes 5, which no tap test matches.
                flg4 = false;
                T_Count++;
            }
        }

    }
}
