/*
 * Boss AI that starts in RELAX and moves to NORMAL when the player comes within 40 units. In
 * NORMAL it patrols ahead of the camera. Within 15 units it becomes ALERTED and runs right; if it
 * falls left of the left line it enters CHASE and catches up. Delayed transitions share one timer.
 * The driving loop plays until the boss is beaten or the stage ends.
 */
using UnityEngine;

public class Robot : BossBase
{
    [SerializeField] private GameObject player;
    [SerializeField] AudioSource drivingSound;
    private bool soundStopped = false;

    /// <summary>
    /// Counts seconds toward a pending state change in processChangeState. It is reset whenever a
    /// state is entered.
    /// </summary>
    private float timer = 0;
    [SerializeField] private GameObject treasure;
    [SerializeField] private string treasureString;
    [SerializeField] private GameObject pinohelp;

    [SerializeField] private float moveSpeedNormal = 4.0f;
    [SerializeField] private float moveSpeedAlerted = 9.0f;
    /// <summary>
    /// Read from the main camera each active frame, so 21 applies only before the first Update.
    /// </summary>
    private float cameraSize = 21;

    private float DETECTION_DISTANCE = 40.0f; // プレイヤー探知を始める距離
    private float ALERTED_DISTANCE = 15.0f; // プレイヤー追跡を開始する距離

    private bool enableMotion = true;
    private bool goLeft = true;
    /// <summary>
    /// Sets the loop clip in Awake so it is ready before Start plays it.
    /// </summary>
    void Awake()
    {
        drivingSound.clip = CacheLoader.Load<AudioClip>("Sound/se/wc2_se_robotloop");
        //pinohelp
        if (pinohelp != null)
        {
            SpriteRenderer helpsprite = pinohelp.GetComponent<SpriteRenderer>();
            helpsprite.sprite = CacheLoader.LoadSprite("Textures/pino_help");
        }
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
        // After Beaten, both the AI and the stage-end sound check stop.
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
    /// Steps toward the getTargetPosX target at moveSpeedNormal. The scroll speed is added per
    /// frame, not scaled by deltaTime, so the boss keeps pace with the scrolling view.
    /// </summary>
    void moveNormal()
    {
        float s = Mathf.Sign(transform.position.x - getTargetPosX());
        transform.Translate(Vector3.left * moveSpeedNormal * Time.deltaTime * s + Vector3.right * StageScrollManager.Instance.getScrollSpeed());

        // The player must stay within 15 units for more than 0.5 s to alert. Falling left of the
        // left line gives CHASE on the first frame, because any deltaTime exceeds 0.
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
    /// Patrol between two points right of the camera. Going left, it aims at 0.8 size and turns
    /// once below 0.9 size. Going right, it aims at 1.7 size and turns once past 1.6 size. Example:
    /// size 21 gives targets 16.8 and 35.7 units right of the camera.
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

    /// <summary>
    /// Runs right at moveSpeedAlerted plus scroll. It calms back to NORMAL after more than 2 s
    /// beyond 15 units.
    /// </summary>
    void moveAlerted()
    {
        float s = 1.0f;
        transform.Translate(Vector3.right * moveSpeedAlerted * Time.deltaTime * s + Vector3.right * StageScrollManager.Instance.getScrollSpeed());

        if (Vector3.Distance(transform.position, player.transform.position) > ALERTED_DISTANCE)
        {
            processChangeState(AI_STATE.NORMAL, 2.0f);
        }
        else if (transform.position.x < getLeftLine())
        {
            processChangeState(AI_STATE.CHASE, 0);
        }
    }

    void moveChase()
    {
        // Twice the player's horizontal speed, at least 5, so it catches up from the left edge.
        // Example: player vx 3 gives 2 × 5 = 10 per second.
        float speed = Mathf.Max(Mathf.Abs(player.rigidbody2D.velocity.x), 5.0f);
        transform.Translate(Vector3.right * speed * Time.deltaTime * 2 + Vector3.right * StageScrollManager.Instance.getScrollSpeed());

        //画面外から撃ったら
        if (transform.position.x >= getLeftLine())
        {
            // Once at or right of the left line, it returns to NORMAL after more than 2 s.
            processChangeState(AI_STATE.NORMAL, 2.0f);
        }
    }

    /// <summary>
    /// The timer is shared and only reset when a switch happens. Time counted toward one pending
    /// change carries over if a different branch starts before the switch.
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
    /// An orthographic half-width is size × aspect. This line sits 40% of that half-width left of
    /// the camera centre. Example: size 21 at 16:9 gives about 14.9 units left.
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
    /// Guarded so that Stop runs once, even though both Update and Beaten call it.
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
    /// It also hides the help sprite if one is set.
    /// </summary>
    public override void Beaten()
    {
        Animator anim = transform.Find("AnimationObjects").GetComponent<Animator>();
        anim.SetTrigger("Beaten");

        stopDrivingSound();

        enableMotion = false;

        if (pinohelp != null)
        {
            pinohelp.SetActive(false);
        }
    }
}
