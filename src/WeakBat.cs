/*
 * Boss bat AI with RELAX, NORMAL, ALERTED and CHASE states, patrolling close around the camera
 * centre. In NORMAL and ALERTED it clamps itself inside the camera view. It finds the player by
 * name at Start and has no driving sound.
 */
using UnityEngine;

public class WeakBat : BossBase
{
    [SerializeField] private GameObject player;

    /// <summary>
    /// Counts seconds toward a pending state change. It is reset when a state is entered.
    /// </summary>
    private float timer = 0;
    [SerializeField] private GameObject treasure;
    [SerializeField] private string treasureString;

    [SerializeField] private float moveSpeedNormal = 10.0f;
    [SerializeField] private float moveSpeedAlerted = 27.0f;
    private float cameraSize = 21;

    /// <summary>
    /// Both distances are set in the inspector. RELAX ends within DETECTION_DISTANCE, and NORMAL
    /// alerts within ALERTED_DISTANCE.
    /// </summary>
    [SerializeField]
    private float DETECTION_DISTANCE = 40.0f; // プレイヤー探知を始める距離
    [SerializeField]
    private float ALERTED_DISTANCE = 20.0f; // プレイヤー追跡を開始する距離

    private bool enableMotion = true;
    private bool goLeft = true;

    /// <summary>
    /// Virtual so that subclasses can add to Start. The scene object named Player replaces any
    /// player set in the inspector.
    /// </summary>
    protected virtual void Start()
    {
        ChangeState(AI_STATE.RELAX);
        player = GameObject.Find("Player");

        treasure.GetComponent<SpriteRenderer>().sprite = CacheLoader.LoadSprite("Textures/Home/treasure/" + treasureString);
    }

    void Update()
    {
        // Once Beaten sets this false, the bat stops moving.
        if (!enableMotion) return;
        cameraSize = Camera.main.orthographicSize;
        switch (aiState)
        {
            case AI_STATE.RELAX: moveRelax(); break;
            case AI_STATE.NORMAL: moveNormal(); break;
            case AI_STATE.ALERTED: moveAlerted(); break;
            case AI_STATE.CHASE: moveChase(); break;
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
    void moveNormal()
    {
        // Sign picks the direction toward the patrol target: +1 when right of it moves left.
        float s = Mathf.Sign(transform.position.x - getTargetPosX());
        transform.Translate(Vector3.left * moveSpeedNormal * Time.deltaTime * s + Vector3.right * StageScrollManager.Instance.getScrollSpeed());
        // Clamped after each step so the patrol stays inside the view before the distance checks.
        checkMoveLimit();

        if (Vector3.Distance(transform.position, player.transform.position) <= ALERTED_DISTANCE)
        {
            // Alerts after more than 0.5 s within ALERTED_DISTANCE. Left of the left line, CHASE
            // starts on the first frame.
            processChangeState(AI_STATE.ALERTED, 0.50f);
        }
        else if (transform.position.x < getLeftLine())
        {
            processChangeState(AI_STATE.CHASE, 0);
        }
    }

    /// <summary>
    /// Going left, it aims 0.3 size left of the camera and turns below 0.2 size left. Going right,
    /// it aims at 0.6 size and turns past 0.5 size. Example: size 21 gives targets −6.3 and +12.6.
    /// </summary>
    float getTargetPosX()
    {
        if (goLeft)
        {
            if (transform.position.x < Camera.main.transform.position.x - cameraSize * 0.2f)
            {
                goLeft = false;
            }

            return Camera.main.transform.position.x - cameraSize * 0.3f;
        }
        else
        {
            if (transform.position.x > Camera.main.transform.position.x + cameraSize * 0.5f)
            {
                goLeft = true;
            }

            return Camera.main.transform.position.x + cameraSize * 0.6f;
        }
    }

    void moveAlerted()
    {
        float s = 1.0f;
        // Runs right at moveSpeedAlerted plus per-frame scroll, held inside the view by the clamp.
        transform.Translate(Vector3.right * moveSpeedAlerted * Time.deltaTime * s + Vector3.right * StageScrollManager.Instance.getScrollSpeed());
        checkMoveLimit();

        if (Vector3.Distance(transform.position, player.transform.position) > ALERTED_DISTANCE)
        {
            // Calms to NORMAL after more than 2 s beyond ALERTED_DISTANCE.
            processChangeState(AI_STATE.NORMAL, 2.0f);
        }
        else if (transform.position.x < getLeftLine())
        {
            processChangeState(AI_STATE.CHASE, 0);
        }
    }

    void moveChase()
    {
        // Twice max(|vx|, 5). CHASE has no clamp, so the bat can re-enter from beyond the left
        // edge.
        float speed = Mathf.Max(Mathf.Abs(player.rigidbody2D.velocity.x), 5.0f);
        transform.Translate(Vector3.right * speed * Time.deltaTime * 2 + Vector3.right * StageScrollManager.Instance.getScrollSpeed());

        //画面外から撃ったら
        if (transform.position.x >= getLeftLine())
        {
            // Returns to NORMAL after more than 2 s at or right of the left line.
            processChangeState(AI_STATE.NORMAL, 2.0f);
        }
    }

    /// <summary>
    /// One shared timer: time counted toward one pending change carries over if another branch
    /// starts first.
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
    /// Example: size 21 at 16:9 gives a line about 14.9 units left of the camera, which is 0.4 of
    /// the half-width.
    /// </summary>
    float getLeftLine()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        return Camera.main.transform.position.x - cameraSize * aspect * 0.4f;
    }
    /// <summary>
    /// Keeps x within size × aspect and y within size of the camera centre, which is the whole
    /// orthographic view. Example: size 21 at 16:9 allows about ±37.3 in x and ±21 in y.
    /// </summary>
    void checkMoveLimit()
    {
        //プレイヤーが逃げられないように画面外にいかないように
        float aspect = (float)Screen.width / (float)Screen.height;

        float min_x = Camera.main.transform.position.x - cameraSize * aspect;
        float max_x = Camera.main.transform.position.x + cameraSize * aspect;

        float max_y = Camera.main.transform.position.y + cameraSize;
        float min_y = Camera.main.transform.position.y - cameraSize;

        float xPos = Mathf.Max(Mathf.Min(transform.position.x, max_x), min_x);
        float yPos = Mathf.Max(Mathf.Min(transform.position.y, max_y), min_y);

        transform.position = new Vector3(xPos, yPos, transform.position.z);
    }

    /// <summary>
    /// Plays the Beaten trigger on the AnimationObjects child and stops all movement.
    /// </summary>
    public override void Beaten()
    {
        Animator anim = transform.Find("AnimationObjects").GetComponent<Animator>();
        anim.SetTrigger("Beaten");

        enableMotion = false;
    }
}
