/*
 * Runs a loading-screen transition with two EMTransitionCustom components. Start hides the
 * scenario objects and both transitions, then looks up the loading, tap-to-start and loading-image
 * objects by name. OnStartAnimation shows the loading screen and plays both transitions on a
 * rising curve. OnEndAnimation hides the loading screen, plays the transitions on a falling curve
 * with flip set, and a coroutine deactivates them later. OnTransitionComplete toggles isCloseScene
 * and schedules OnStartAnimation on every other call, and ShowTapToStart swaps the loading image
 * for the tap-to-start image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeManager : MonoBehaviour
{
    private static FadeManager instance;

    public EMTransitionCustom transition1;
    public EMTransitionCustom transition2;

    public GameObject NowLoading;
    public GameObject scenarioObj;
    public GameObject scenarioRightObj;
    public GameObject scenarioLeftObj;
    public GameObject scenarioUpRightObj;

    private GameObject tapToStart;
    private GameObject nowLoadingImage;

    float delay = 0.5f;

    /// <summary>
    /// Finds the first active FadeManager in the scene on first use and caches it; returns null
    /// when there is none.
    /// </summary>
    public static FadeManager Instance
    {
        get
        {
            if (null == instance)
            {
                instance = (FadeManager)FindObjectOfType(typeof(FadeManager));
                if (null == instance)
                {
                }
            }
            return instance;
        }
    }

    public Image nextLoadingImage { get; private set; }

    /// <summary>
    /// Toggled by OnTransitionComplete: true means the next completion starts the loading sequence,
    /// and false means the next completion only sets it back to true.
    /// </summary>
    bool isCloseScene = true;

    //終了アニメーション開始時の コールバック
    public void OnTransitionStart()
    {
        if (isCloseScene)
        {

        }
    }

    //終了アニメーションが完了した時の コールバック
    public void OnTransitionComplete()
    {
        if (isCloseScene)
        {
            isCloseScene = false;
            // Invoke calls the method by its name, so renaming OnStartAnimation breaks this call,
            // which runs after a half-second delay.
            Invoke("OnStartAnimation", delay);
        }
        else
        {
            isCloseScene = true;
        }
    }


    [ContextMenu("OnStartAnimation")]
    public void OnStartAnimation()
    {
        // tapToStart and nowLoadingImage are assigned in Start, so this must run after Start.
        NowLoading.SetActive(true);
        NowLoading.GetComponent<Animator>().SetBool("Enabled", true);

        tapToStart.SetActive(false);
        nowLoadingImage.SetActive(true);

        transition1.gameObject.SetActive(true);
        transition2.gameObject.SetActive(true);
        //終了アニメーションを始める
        transition1.threshold = 0;
        transition2.threshold = 0;
        transition1.flip = false;
        transition2.flip = false;

        // Builds a linear curve from 0 to 1 over normalized time, the reverse of the one built in
        // OnEndAnimation; both transitions share the same curve instance.
        AnimationCurve animationCurve = new AnimationCurve();
        //新規キーを生成
        Keyframe beginKeyframe = new Keyframe(0.0f, 0.0f);
        Keyframe endKeyframe = new Keyframe(1.0f, 1.0f);
        animationCurve.AddKey(beginKeyframe);
        animationCurve.AddKey(endKeyframe);
        transition1.curve = animationCurve;
        transition2.curve = animationCurve;

        transition1.PlayCustom(false);
        transition2.PlayCustom(true);

    }

    void Awake()
    {


    }

    // Use this for initialization
    void Start()
    {

        // Makes the Image on transition2 available through the public getter.
        nextLoadingImage = transition2.GetComponent<Image>();

        if (scenarioObj != null)
        {
            scenarioObj.SetActive(false);
        }

        if (scenarioRightObj != null)
        {
            scenarioRightObj.SetActive(false);
        }
        if (scenarioLeftObj != null)
        {
            scenarioLeftObj.SetActive(false);
        }
        if (scenarioUpRightObj != null)
        {
            scenarioUpRightObj.SetActive(false);
        }


        transition1.gameObject.SetActive(false);
        transition2.gameObject.SetActive(false);



        // Replaces any NowLoading value set in the Inspector with the object found by name.
        NowLoading = gameObject.FindDeep("NowLoading", true);
        NowLoading.SetActive(true);

        tapToStart = gameObject.FindDeep("TapToStartImage", true);
        nowLoadingImage = gameObject.FindDeep("NowLoadingImage", true);

    }

    // Update is called once per frame
    void Update()
    {

    }

    //終了アニメーションが完了した時の コールバック
    [ContextMenu("OnEndAnimation")]
    public void OnEndAnimation()
    {
        NowLoading.SetActive(false);
        //終了アニメーションを始める
        transition1.threshold = 1;
        transition2.threshold = 1;
        transition1.flip = true;
        transition2.flip = true;

        AnimationCurve animationCurve = new AnimationCurve();
        //新規キーを生成
        Keyframe beginKeyframe = new Keyframe(0.0f, 1.0f);
        Keyframe endKeyframe = new Keyframe(1.0f, 0.0f);
        animationCurve.AddKey(beginKeyframe);
        animationCurve.AddKey(endKeyframe);
        transition1.curve = animationCurve;
        transition2.curve = animationCurve;

        transition1.PlayCustom(false);
        transition2.PlayCustom(false);

        // The coroutine is started by its name, so it must keep the name DelayGameObject.
        StartCoroutine("DelayGameObject");
    }

    IEnumerator DelayGameObject()
    {
        if (scenarioObj != null)
        {
            scenarioObj.SetActive(false);
        }

        if (scenarioRightObj != null)
        {
            scenarioRightObj.SetActive(false);
        }
        if (scenarioLeftObj != null)
        {
            scenarioLeftObj.SetActive(false);
        }
        if (scenarioUpRightObj != null)
        {
            scenarioUpRightObj.SetActive(false);
        }

        // The scenario objects are hidden at once, while the transition objects stay active for
        // two seconds of scaled time after the end animation starts.
        yield return new WaitForSeconds(2.0f);
        transition1.gameObject.SetActive(false);
        transition2.gameObject.SetActive(false);

    }

    public void ShowTapToStart()
    {
        // The activeSelf check means repeated calls do nothing after the first switch; the
        // Animator flag set to true in OnStartAnimation is cleared here.
        if (!tapToStart.activeSelf)
        {
            nowLoadingImage.SetActive(false);
            tapToStart.SetActive(true);
            NowLoading.GetComponent<Animator>().SetBool("Enabled", false);
        }
    }

}
