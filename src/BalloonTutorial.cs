/*
 * Runs a step-by-step tutorial balloon whose text and surface depend on which home menu is active.
 * Start fills two localized message tables. Update redraws the balloon every frame from the active
 * menu's table at the shared index. nextMsg advances that index, asks HomeCanvasManager to switch
 * surfaces at set steps, and ends the tutorial when the index runs past a table.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Localization;

public class BalloonTutorial : MonoBehaviour {
    /// <summary>
    /// Seven info-tutorial messages keyed 0 to 6; its Count of 7 is also the step at which nextMsg
    /// ends the tutorial.
    /// </summary>
    private Dictionary<int, string> msgInfoList;
    /// <summary>
    /// Six VR-tutorial messages keyed 0 to 5; Count 6 is the VR end step.
    /// </summary>
    private Dictionary<int, string> msgVRList;
    private Text infomerMsg;
    /// <summary>
    /// Current step, shared by Update and nextMsg; it is never clamped, so it can reach or pass a
    /// table's Count.
    /// </summary>
    private int index = 0;

    public BalloonTutorial ()
    {
    }

    public void resetIndex ()
    {
        // Update picks up the new index on the next frame and shows message 0 of the active menu.
        index = 0;
    }

    // Use this for initialization
    void Start ()
    {
        index = 0;
        infomerMsg = gameObject.FindDeep ("InfomerDescriptionTutorial", true).GetComponent<Text> ();

        //engine informer tutorial
        msgInfoList = new Dictionary<int, string> ();
        msgInfoList [0] = Wire.Util.Localize ("tutorial01:talk00");
        msgInfoList [1] = Wire.Util.Localize ("tutorial01:talk01");
        msgInfoList [2] = Wire.Util.Localize ("tutorial01:talk02");
        msgInfoList [3] = Wire.Util.Localize ("tutorial01:talk03");
        msgInfoList [4] = Wire.Util.Localize ("tutorial01:talk04");
        msgInfoList [5] = Wire.Util.Localize ("tutorial01:talk05");
        msgInfoList [6] = Wire.Util.Localize ("tutorial01:talk06");

        infomerMsg.text = msgInfoList [index];

        //vr tutorial
        msgVRList = new Dictionary<int, string> ();
        msgVRList [0] = Wire.Util.Localize ("tutorial02:talk00");
        msgVRList [1] = Wire.Util.Localize ("tutorial02:talk01");
        msgVRList [2] = Wire.Util.Localize ("tutorial02:talk02");
        msgVRList [3] = Wire.Util.Localize ("tutorial02:talk03");
        msgVRList [4] = Wire.Util.Localize ("tutorial02:talk04");
        msgVRList [5] = Wire.Util.Localize ("tutorial02:talk05");

        infomerMsg.text = msgVRList [index];
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The Count guards keep the last message on screen once index reaches the end, instead of
        // reading a missing key. When the menu is neither VR nor INFO, the text is left unchanged.
        if (HomeCanvasManager.Instance.menu == HomeCanvasManager.SELECTED_MENU.VR && index < msgVRList.Count)
        {
            infomerMsg.text = msgVRList[index];
        }
        else if (HomeCanvasManager.Instance.menu == HomeCanvasManager.SELECTED_MENU.INFO && index < msgInfoList.Count)
        {
            infomerMsg.text = msgInfoList[index];
        }
	}

    public void nextMsg ()
    {
        // The index is bumped first, so the checks below see the step being entered; e.g. from 0
        // on the INFO menu it becomes 1 and the surface switches to 1.
        index++;

        //change surface.
        //engine infomer
        if (index == 1 && HomeCanvasManager.Instance.menu == HomeCanvasManager.SELECTED_MENU.INFO)
        {
            HomeCanvasManager.Instance.InfomerTutorialChangeSurface (1);
        }

        if (index == 2 && HomeCanvasManager.Instance.menu == HomeCanvasManager.SELECTED_MENU.INFO)
        {
            HomeCanvasManager.Instance.InfomerTutorialChangeSurface (2);
        }

        if (index == 3 && HomeCanvasManager.Instance.menu == HomeCanvasManager.SELECTED_MENU.INFO)
        {
            HomeCanvasManager.Instance.InfomerTutorialChangeSurface (0);
        }

        if (index == 4 && HomeCanvasManager.Instance.menu == HomeCanvasManager.SELECTED_MENU.INFO)
        {
            HomeCanvasManager.Instance.InfomerTutorialChangeSurface (2);
        }

        //vr
        if (index == 0 && HomeCanvasManager.Instance.menu == HomeCanvasManager.SELECTED_MENU.VR)
        {
            HomeCanvasManager.Instance.InfomerTutorialChangeSurface (0);
        }

        if (index == 1 && HomeCanvasManager.Instance.menu == HomeCanvasManager.SELECTED_MENU.VR)
        {
            HomeCanvasManager.Instance.InfomerTutorialChangeSurface (1);
        }

        if (index == 2 && HomeCanvasManager.Instance.menu == HomeCanvasManager.SELECTED_MENU.VR)
        {
            HomeCanvasManager.Instance.InfomerTutorialChangeSurface (0);
        }

        if (index == 4 && HomeCanvasManager.Instance.menu == HomeCanvasManager.SELECTED_MENU.VR)
        {
            HomeCanvasManager.Instance.InfomerTutorialChangeSurface (2);
        }

        //tutorial end
        if (index == msgInfoList.Count)
        {
            // On INFO, steps 1,2,3,4 switch to surfaces 1,2,0,2 and the run ends at 7; this test
            // ignores the menu, so reaching 7 ends the tutorial on any menu.
            HomeCanvasManager.Instance.TutorialEnd ();
        }
        else if (index == msgVRList.Count && HomeCanvasManager.Instance.menu != HomeCanvasManager.SELECTED_MENU.INFO)
        {
            // On VR, steps 1,2,4 switch to surfaces 1,0,2 and the run ends at 6; the INFO
            // exclusion stops an INFO run from ending one step early at 6.
            HomeCanvasManager.Instance.TutorialEnd ();
        }
    }
}
