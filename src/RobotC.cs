/*
 * Boss AI with the same RELAX, NORMAL, ALERTED and CHASE flow as the Robot boss. Here ALERTED
 * follows the player's horizontal speed scaled by moveSpeedAlertedRatio instead of using a fixed
 * speed. Delayed transitions share one timer. The driving loop stops when the boss is beaten or
 * the stage ends.
 */
using UnityEngine;

public class RobotC : BossBase
{
    [SerializeField] private GameObject player;
    [SerializeField] AudioSource drivingSound;
    private bool soundStopped = false;

    /// <summary>
    /// Counts seconds toward a pending state change. It is reset whenever a state is entered.
    /// </summary>
    private float timer = 0;
    [SerializeField] private GameObject treasure;
    [SerializeField] private string treasureString;

    [SerializeField] private float moveSpeedNormal = 4.0f;
    [SerializeField] private float moveSpeedAlertedRatio = 0.75f;
    /// <summary>
    /// Read from the main camera each active frame; 21 applies only before the first Update.
    /// </summary>
    private float cameraSize = 21;

    private float DETECTION_DISTANCE = 40.0f; // プレイヤー探知を始める距離
    private float ALERTED_DISTANCE = 15.0f; // プレイヤー追跡を開始する距離

    private bool enableMotion = true;
    private bool goLeft = true;
    /// <summary>
    /// Sets the clip before Start plays it.
    /// </summary>
    void Awake()
    {
        drivingSound.clip = CacheLoader.Load<AudioClip>("Sound/se/wc2_se_robotloop");
    }
    void Start()
    {
        ChangeState(AI_STATE.RELAX);
        drivingSound.Play();

        // treasureString picks the sprite file under Textures/Home/treasure.
        treasure.GetComponent<SpriteRenderer>().sprite = CacheLoader.LoadSprite("Textures/Home/treasure/" + treasureString);
    }

    void Update()
    {
        // After Beaten, both the AI and the stage-end sound stop check are skipped.
        if (!enableMotion) return;
        cameraSize = Camera.main.orthographicSize;
        switch (aiState)
        {
            case AI_STATE.RELAX: moveRelax(); break;
            case AI_STATE.NORMAL: moveNormal(); break;
            case AI_STATE.ALERTED: moveAlerted(); break;
            case AI_STATE.CHASE: moveChase(); break;
        }

        if (ClearJudge.IsStageEnded())
        {
            stopDrivingSound();
        }
    }
    void moveRelax()
    {
        if (Vector3.Distance(transform.position, player.transform.position) <= DETECTION_DISTANCE)
        {
            ChangeState(AI_STATE.NORMAL);
            timer = 0;
        }
    }
    /// <summary>
    /// Steps toward the patrol target at moveSpeedNormal. The scroll speed is added per frame, not
    /// scaled by deltaTime.
    /// </summary>
    void moveNormal()
    {
        float s = Mathf.Sign(transform.position.x - getTargetPosX());
        transform.Translate(Vector3.left * moveSpeedNormal * Time.deltaTime * s + Vector3.right * StageScrollManager.Instance.getScrollSpeed());

        // Alerts after more than 0.5 s within 15 units. Falling left of the left line gives CHASE
        // on the first frame.
        if (Vector3.Distance(transform.position, player.transform.position) <= ALERTED_DISTANCE)
        {
            processChangeState(AI_STATE.ALERTED, 0.50f);
        }
        else if (transform.position.x < getLeftLine())
        {
            processChangeState(AI_STATE.CHASE, 0);
        }
    }

    /// <summary>
    /// Going left, it aims at camera x + 0.8 size and turns below 0.9 size. Going right, it aims at
    /// 1.7 size and turns past 1.6 size. Example: size 21 gives targets 16.8 and 35.7.
    /// </summary>
    float getTargetPosX()
    {
        if (goLeft)
        {
            if (transform.position.x < Camera.main.transform.position.x + cameraSize * 0.9f)
            {
                goLeft = false;
            }

            return Camera.main.transform.position.x + cameraSize * 0.8f;
        }
        else
        {
            if (transform.position.x > Camera.main.transform.position.x + cameraSize * 1.6f)
            {
                goLeft = true;
            }

            return Camera.main.transform.position.x + cameraSize * 1.7f;
        }
    }

    void moveAlerted()
    {
        // At least 5, so it keeps moving while the player stands still.
        float speed = Mathf.Max(Mathf.Abs(player.rigidbody2D.velocity.x), 5.0f);

        // Example: player vx 12 with ratio 0.75 gives 9 per second, so the boss falls slowly
        // behind a running player.
        transform.Translate(Vector3.right * speed * Time.deltaTime * moveSpeedAlertedRatio + Vector3.right * StageScrollManager.Instance.getScrollSpeed());

        if (Vector3.Distance(transform.position, player.transform.position) > ALERTED_DISTANCE)
        {
            // Returns to NORMAL after more than 2 s beyond 15 units.
            processChangeState(AI_STATE.NORMAL, 2.0f);
        }
        else if (transform.position.x < getLeftLine())
        {
            processChangeState(AI_STATE.CHASE, 0);
        }
    }

    void moveChase()
    {
        // Twice max(|vx|, 5), so CHASE always outruns ALERTED at ratio below 2.
        float speed = Mathf.Max(Mathf.Abs(player.rigidbody2D.velocity.x), 5.0f);
        transform.Translate(Vector3.right * speed * Time.deltaTime * 2 + Vector3.right * StageScrollManager.Instance.getScrollSpeed());

        //画面外から撃ったら
        if (transform.position.x >= getLeftLine())
        {
            // Back at or right of the left line, it returns to NORMAL after more than 2 s.
            processChangeState(AI_STATE.NORMAL, 2.0f);
        }
    }

    /// <summary>
    /// The shared timer keeps time from an earlier pending change if the branch changes before it
    /// fires.
    /// </summary>
    void processChangeState(AI_STATE state, float stateChangeTime)
    {
        timer += Time.deltaTime;
        if (timer > stateChangeTime)
        {
            ChangeState(state);
            timer = 0;
        }
    }

    /// <summary>
    /// Example: size 21 at 16:9 places the line about 14.9 units left of the camera, which is 40%
    /// of the half-width.
    /// </summary>
    float getLeftLine()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        return Camera.main.transform.position.x - cameraSize * aspect * 0.4f;
    }

    void checkMoveLimit()
    {
        //プレイヤーが逃げられないように画面外にいかないように
        float aspect = (float)Screen.width / (float)Screen.height;
        float min_x = Camera.main.transform.position.x - cameraSize * aspect;
        float max_x = Camera.main.transform.position.x + cameraSize * aspect;

        float xPos = Mathf.Max(Mathf.Min(transform.position.x, max_x), min_x);

        transform.position = new Vector3(xPos, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Runs Stop only once, although both Update and Beaten call it.
    /// </summary>
    private void stopDrivingSound()
    {
        if (soundStopped)
        {
            return;
        }
        drivingSound.Stop();
        soundStopped = true;
    }

    /// <summary>
    /// Plays the Beaten trigger on the AnimationObjects child, stops the loop and freezes the AI.
    /// </summary>
    public override void Beaten()
    {
        Animator anim = transform.Find("AnimationObjects").GetComponent<Animator>();
        anim.SetTrigger("Beaten");

        stopDrivingSound();

        enableMotion = false;
    }
}
