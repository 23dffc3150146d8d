/*
 * Delays the conversation behind a timed opening. After 4.2 seconds the wc2_se_cellphone object is
 * spawned and InfoMissionButton slides to local x 320. Talk only begins when ButtonDown runs,
 * which slides the button away, shows the informer and balloon and sets T_Count to 1. Timer has
 * two roles: it gates tap reading at 4.2 seconds, and after being reset it times the two-second
 * exit. Each tap sets the flag matching T_Count, and the flag's block shows the next line; steps 3
 * and 5 also move Timer to shorten or restart the tap delay.
 */
using UnityEngine;

public class Event18 : MonoBehaviour {

    private bool flg = false;
    private bool flg1 = false;
    private bool flg2 = false;
    private bool flg2_2 = false;
    private bool flg3 = false;
    private bool flg4 = false;
    private bool flg5 = false;
    private bool flg6 = false;
    private bool flg_info = false;
    private float Timer = 0;
    private float Timer2 = 0;
    private float Timer3 = 0;
    private int T_Count = 0;

    private GameObject InfoMissionButton;
	GameObject explanation = null;
	GameObject arrow_eff_m4 = null;
	private GameObject Balloon;
	private GameObject Blackpanel;
	private GameObject Player;
	UnityEngine.UI.Text explanationtext = null;
	private float alpha_point = 0;
	private GameObject wc2_se_cellphone;
	void Awake()
	{
		// Awake loads the asset through CacheLoader; Update later replaces this field with the
		// instance it spawns.
		wc2_se_cellphone = CacheLoader.Load<GameObject> ("wc2_se_cellphone");
	}

	void Start()
    {
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME0);
        InfoMissionButton = GameObject.Find("InfoMissionButton");
        explanation = GameObject.Find("InfomerDescription");
		arrow_eff_m4 = GameObject.Find("arrow_eff_m4");
		Balloon = GameObject.Find("Balloon");
		Blackpanel = GameObject.Find("Blackpanel");
		Player = GameObject.Find("PlayerPosition");
		// The reference is taken first and the object is then deactivated; nothing else in this
		// script turns it back on.
		arrow_eff_m4.SetActiveRecursively (false);
		explanationtext = explanation.GetComponent<UnityEngine.UI.Text> ();
		PlayerCatHome.Instance.walkAround();
	}
    /// <summary>
    /// Starts the conversation. Start leaves T_Count at 0, which no tap test matches, so taps do
    /// nothing until this sets T_Count to 1.
    /// </summary>
    public void ButtonDown()
    {
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_BUTTON);
        //移動
        iTween.MoveTo(InfoMissionButton, iTween.Hash("x", 600, "time", 0.25f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
        HomeCanvasManager.Instance.InfomerAppear();
        HomeCanvasManager.Instance.BalloonAppear();
		explanationtext.text = Wire.Util.Localize("event18:talk00");
		T_Count = 1;
		// This deactivates whatever the field holds at the time. After Update's Instantiate at 4.2
		// seconds, that is the spawned copy rather than the loaded asset.
		wc2_se_cellphone.SetActiveRecursively (false);

    }

    void Update()
    {
        // Timer runs from scene start. Below 4.2 seconds, neither the guard nor the tap tests run,
        // but the flag blocks after this if still run on every frame.
        Timer += Time.deltaTime;
        if (Timer >= 4.2f)
        {
			// flg_info makes the spawn and the button slide happen only once.
			if(!flg_info)
			{
				// Instantiate returns the clone, and storing it in the same field makes later
				// calls act on that copy.
				wc2_se_cellphone = Instantiate(wc2_se_cellphone, transform.position, Quaternion.identity) as GameObject;
                iTween.MoveTo(InfoMissionButton, iTween.Hash("x", 320, "time", 1, "easetype", iTween.EaseType.easeInBack, "islocal", true));
                flg_info = true;
			}
            if (!HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer)
            {
                return;
            }

            if (InputManager.Released())
            {
                if (T_Count == 1)
                {
                    flg = true;

                }
                if (T_Count == 2)
                {
                    flg1 = true;
                }
                if (T_Count == 3)
                {
                    flg2 = true;
                }
				if (T_Count == 4)
				{
					flg3 = true;
				}
				if (T_Count == 5)
				{
					flg4 = true;
				}
				if (T_Count == 6)
				{
					flg5 = true;
				}
				if (T_Count == 7)
				{
					flg6 = true;
					// The exit's 2-second wait counts from this tap.
					Timer = 0;
				}

            }
        }
        if (flg)
        {
            explanationtext.text = Wire.Util.Localize("event18:talk00");
            flg = false;
			T_Count ++;
		}
		if (flg1)
		{
			HomeCanvasManager.Instance.InfomerChangeSurface (2);
			explanationtext.text = Wire.Util.Localize("event18:talk01");
			flg1 = false;
			T_Count ++;
		}
		if (flg2)
		{
			// With Timer set to 3, taps are read again once it reaches 4.2, about 1.2 seconds
			// later.
			Timer = 3;
			flg2 = false;
			flg2_2 = true;
			// The value 100 lasts only a moment: the flg2_2 block below runs in this same frame
			// and sets T_Count to 4.
			T_Count = 100;
		}
		if(flg2_2)
		{
			Timer2 += Time.deltaTime;
			HomeCanvasManager.Instance.InfomerChangeSurface (1);
			explanationtext.text = Wire.Util.Localize("event18:talk02");
			flg2_2 = false;
			T_Count = 4;
		}
		if (flg3)
		{
			Timer3 += Time.deltaTime;
			explanationtext.text = Wire.Util.Localize("event18:talk03");
            flg3 = false;
            T_Count++;
        }
		if (flg4)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(0);
            HomeCanvasManager.Instance.BalloonChange(0);
            explanationtext.text = Wire.Util.Localize("event18:talk04");
			PlayerCatHome.Instance.wait();
			flg4 = false;
            T_Count++;
        }
		if (flg5)
		{
			iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
			explanationtext.text = Wire.Util.Localize("event18:talk05");
			flg5 = false;
			T_Count ++;
			// Timer restarts at 0, so the next tap is read 4.2 seconds after this line.
			Timer = 0;
		}
        if (flg6)
        {
            // Timer was just reset to 0, so the 4.2-second block and its guard are skipped. This
            // step therefore keeps running after Getout hides the informer and balloon.
            SoundManager.Instance.StopBGM();
            HomeCanvasManager.Instance.InfomerGetout();
            HomeCanvasManager.Instance.BalloonGetout();
            // T_Count rises on every frame of this step; no tap test matches above 7, and it is
            // set to 10 when the step ends.
            T_Count++;
            // The anime_00 trigger is set again on every frame until Timer reaches 2.0.
            Blackpanel.GetComponent<Animator>().SetTrigger("anime_00");
			if(Timer >= 2.0f)
            {
                // flg6 is cleared first, so the unlock, the completion and the scene change below
                // happen once.
                flg6 = false;
                //■チャレンジミッション開放
                CommonData.Instance.UnlockAllChallengeMission();
                int eventId = 18;
                EventController.Instance.SetEventCompletedByEventId(eventId);
                //■ターミナルへ
                CanvasTalk.Instance.gotoHomeScne();
                T_Count = 10;
            }
        }


    }
}
