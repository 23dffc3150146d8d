/*
 * Controls the player character. Until the intro camera scroll ends, Update keeps the body
 * kinematic and only refreshes the animation. After that, Update reads touch input, sends a wire
 * toward an anchor on the touched side and picks the visible child sprite, while FixedUpdate pulls
 * along the attached wire, applies hover, dive and fever forces, and refreshes the ground flag.
 * Boolean flags such as onTouch, isWired, hovering, diving, piyori, warp and feverState are shared
 * by input, physics and animation selection. Setup must run before everything else, because every
 * other method uses the children, growth data and base forces it caches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/*
 * プレイヤー猫のコントロールを行うクラス
 */
public class PlayerCat : MonoBehaviour
{

	/// <summary>
	/// Setup adds the growth bonus to these forces and stores them as the base; updateWireForce
	/// then rescales them every physics step, so values set here are only the starting base.
	/// </summary>
	[SerializeField]
	private float wireForceX = 10f; //ワイヤーの引っ張る強さ
	[SerializeField]
	private float wireForceY = 10f; //ワイヤーの引っ張る強さ
	[SerializeField]
	private float wireSpeed = 100f; //ワイヤーの速さ
	/// <summary>
	/// Fraction of velocity removed on each Update while no wire touch is active; 0.01 turns an x
	/// speed of 10 into 9.9.
	/// </summary>
	[SerializeField]
	private float decrementVelocityX = 0.01f;  //ワイヤー外しているときの横の移動力
	[SerializeField]
	private float decrementVelocityY = 0.01f;  //ワイヤー外しているときの縦の移動力
	/// <summary>
	/// Stun length for ordinary damage. execDamageAnimation also subtracts it from
	/// noReceivedDamageTime, so with the default values the invulnerability after any stun lasts
	/// 1.5 - 0.5 = 1.0 seconds more.
	/// </summary>
	[SerializeField]
	private float piyoriTime = 0.5f;

	[SerializeField]
	private float electricDamagedTime = 0.5f;
	[SerializeField]
	private float noReceivedDamageTime = 1.5f;

	[SerializeField]
	private float maxSpeed = 50f; //速度上限

    private bool isWired;
    private bool onTouch;
	private Vector3 touchPoint;  //タッチの落ちた位置
	protected LineRenderer lineWire;
    private GameObject touchPointObj;
	private GrowthData growth;
	
	// 現在のアニメーション
	private int currentAnimationType = 0;
	// 次のアニメーション
	private int nextAnimationType = WAIT;

	public GameObject armObj;

	/// <summary>
	/// Incremented once for each accepted single-touch wire shot in doWireAction.
	/// </summary>
	[System.NonSerialized]
	public int touchCount = 0;

	/// <summary>
	/// Player position at the end of the last full doWireAction, used to carry the wire target
	/// along with the player's movement in each frame.
	/// </summary>
	private Vector3 prevPlayerPos;
	
	private float wireForceBaseX;
	private float wireForceBaseY;
	/// <summary>
	/// Offset from the player to the wire target, mirrored in x for left-side touches; its length
	/// also sets wireWholeLengthBase.
	/// </summary>
	private Vector2 ANCHOR_POS = new Vector2 (9, 7);
	private Vector2 anchorPosLocal;
	
	//スター用
	private bool diving = false;
	/// <summary>
	/// Horizontal dive push set by DiveEnabled and scaled by growth data in goDown.
	/// </summary>
	private float diveSideForce = 0f;
	/// <summary>
	/// Captured in Setup so fever, electric damage and stopMotion can restore gravity after setting
	/// it to 0.
	/// </summary>
	private float initGravityScale = 1f;

	//ボーナス用エフェクト
	public GameObject staraura;
	public GameObject staraura2;

	/// <summary>
	/// Arm-to-anchor distance, recorded when the wire sticks and recomputed every FixedUpdate while
	/// wired.
	/// </summary>
	float wireWholeLength = 0;
	
	private Vector3 anchorPos;

	private bool hovering = false;
	private bool forceHovering = false;
	private bool rotating = false;
	private bool piyori = false;
	private bool electricDamaged = false;
	private bool noReceivedDamage = false;
	private bool noReceivedDamageForCleared = false;
	private bool stageCleared = false;
	protected bool scrollDone = false;

	private bool feverState = false;
	
	private string lineLayerName = "playerwire";
	private int linesortingOrder = -1;

	//ロックシステムフラグ
	private bool lockDiving = false;
	private bool lockHovering = false;

	/// <summary>
	/// Animation ids compared in changeAnimation. currentAnimationType starts at 0, which matches
	/// none of them, so the first call always switches sprites.
	/// </summary>
	const int WAIT = 1;
	const int FALLING = 2;
	const int FALLING_DOWN = 3;
	const int FALLING_FLIP = 4;
	const int HOVERING = 5;
	const int DIVE = 6;	
	const int PUT_WIRE = 7;
	const int RELEASE_WIRE = 8;
	const int PIYORI = 9;
	const int ELECTRIC_DAMAGED = 10;
	const int CLEAR = 11;
	
	[SerializeField]
	private float wireLength = 0.8f;
    
	private float wireWholeLengthBase = 1;

	/// <summary>
	/// playerAngleSetting is true while a tilt coroutine runs; playerAngleSet becomes true once
	/// setPlayerAngle finishes and the body should then follow the wire on each step.
	/// </summary>
	private bool playerAngleSet = false;
	private bool playerAngleSetting = false;
	private float prevWireAngle = 0f;
	private GameObject waitObj;
	private GameObject wireObj;
	private GameObject damage1Obj;
	private GameObject damage2Obj;
	private GameObject hoverObj;
	private GameObject diveObj;
	private GameObject putWireObj;
	private GameObject releaseWireObj;
	private GameObject piyoriObj;
	private GameObject electricObj;
	private GameObject clearObj;
	private GameObject trailObj;
	private GameObject touchPointPrefab;

    [SerializeField]
    private GameObject startPositionEffect ;
    private GameObject startPosEff;

	[SerializeField]
	private GameObject playerClearEffect;

	private GameObject groundCheck;

	private Image damageImage;

	private bool grounding = false;

	private bool warp = false;

	[System.NonSerialized]
	public float deadforce = 20f;

	[System.NonSerialized]
	public Vector3 deadPosition = new Vector3(0f, 0f, 0f);

	protected void Setup()
	{
		// 描画するために存在しないワイヤーも描画されてしまうのの対応
		lineWire = gameObject.GetComponent<LineRenderer>();
		lineWire.sortingLayerName = lineLayerName;
		lineWire.sortingOrder = linesortingOrder;
		
		prevPlayerPos = transform.position;
		
		// Growth data is read before the bases are stored, so the bonus becomes part of the base
		// that updateWireForce scales.
		growth = CommonData.Instance.GetGrowthData();
		wireForceX += growth.GetWireAddingForce();
		wireForceY += growth.GetWireAddingForce();
		wireForceBaseX = wireForceX;
		wireForceBaseY = wireForceY;
		
		anchorPosLocal = ANCHOR_POS;
		// sqrt(9*9 + 7*7) * 0.3 ≈ 3.42; a wire of this length pulls with exactly the base force.
		wireWholeLengthBase = anchorPosLocal.magnitude * 0.3f;
		
		groundCheck = transform.FindChild("GroundCheck").gameObject;
		
		lockDiving = growth.IsLockDiving();
		lockHovering = growth.IsLockHovering();

		waitObj = transform.FindChild ("wait").gameObject;
		wireObj = transform.FindChild ("wirestate").gameObject;
		damage1Obj = transform.FindChild ("damage1").gameObject;
		damage2Obj = transform.FindChild ("damage2").gameObject;
		hoverObj = transform.FindChild ("hovering").gameObject;
		diveObj = transform.FindChild ("dive").gameObject;
		putWireObj = transform.FindChild ("putwire").gameObject;
		releaseWireObj = transform.FindChild ("releasewire").gameObject;
		piyoriObj = transform.FindChild ("piyori").gameObject;
		electricObj = transform.FindChild ("electric").gameObject;
		clearObj = transform.FindChild ("clear").gameObject;
		trailObj = transform.FindChild ("Trail").gameObject;

		//ダメージエフェクト用UI
		GameObject mainCanvas = GameObject.FindGameObjectWithTag("maincanvas");
        if (mainCanvas != null){
            damageImage = mainCanvas.GetComponent<Image>();
        }

		// Because currentAnimationType is still 0, this call always hides every sprite and shows
		// the one for the initial state.
		changeAnimation ();

        // Kept so that DispatchPlayer can destroy it.
        startPosEff = (GameObject)Instantiate(startPositionEffect, transform.position, Quaternion.identity);

		initGravityScale = rigidbody2D.gravityScale;

		// Moves the player to z -10 until DispatchPlayer calls appear.
		hide ();

		touchPointPrefab = CacheLoader.Load<GameObject> ("TouchPoint");
	}
	
	// Update is called once per frame
	void Update () {
		
		// Until the scroll is done, the body stays kinematic and input is neither read nor
		// cleared.
		if (!isScrollDone()) {
			changeAnimation();
			rigidbody2D.isKinematic = true;
			return;
		}
		
		// Every touch query made in this frame falls between preUpdateTouch and postUpdateTouch.
		PlayerInput.Instance.preUpdateTouch();
		
		doWireAction();
		
		starMode();
		
		checkFeverState();

		//アニメーション
		changeAnimation();

		PlayerInput.Instance.postUpdateTouch();
    }
	
	/// <summary>
	/// Damps velocity only while no wire touch is active, then caps speed in any direction: with
	/// maxSpeed 50, a velocity of (60, 80) has magnitude 100 and is scaled to (30, 40).
	/// </summary>
	private void addRegistanceForce () {
		if (!onTouch) {
			float dvx = decrementVelocityX;
			float dvy = decrementVelocityY;
			Vector2 vel = rigidbody2D.velocity;

			rigidbody2D.velocity = new Vector2(vel.x * (1f - dvx), vel.y * (1f - dvy));
		}
		
		if (rigidbody2D.velocity.magnitude > maxSpeed) {
			rigidbody2D.velocity = rigidbody2D.velocity.normalized * maxSpeed;
		}
	}

	/// <summary>
	/// Scales the pull by wire length over wireWholeLengthBase. A wire of about 6.84, twice the
	/// base, doubles both forces.
	/// </summary>
	private void updateWireForce () {
		wireForceX = wireForceBaseX * wireWholeLength / wireWholeLengthBase;
		wireForceY = wireForceBaseY * wireWholeLength / wireWholeLengthBase;
	}
	
	/** ワイヤーの動作(タッチして出す、はずす)タッチしていない場合はワイヤー外しているときの落ちていく速さを変化させる **/
    private void doWireAction()
    {	
		if (warp) {
			return;
		}

        // A multi-touch drops any wire and dive and asks for hover. If hovering is locked, the
        // wire and dive are still dropped.
        if(isTouchable() && PlayerInput.Instance.isMultiTouchPressed()){
			resetTouch();
			DiveDisabled ();
			hoverEnabled(true);
		}
        
        if(PlayerInput.Instance.isTouchPressed())
        {
            if (!isTouchable()) {
                return;
            }

			if (hovering) {  //誤動作防止
				return;
			}
			
			//複数タッチを中断
			resetTouch();
			//タッチ回数カウント
			touchCount++;
			
			//反対側のタッチ点の取得
			if (isTouchLeft()) {
				// The target lies ANCHOR_POS away on the touched side, clamped inside the stage
				// frame's side edge and top.
				touchPoint = new Vector3(Mathf.Max (transform.position.x - anchorPosLocal.x, StageScrollManager.Instance.GetFrameSizeLeft()), Mathf.Min(transform.position.y + anchorPosLocal.y, StageScrollManager.Instance.GetFrameSizeTop() ), 0f);
				setFlip(true);
			} else {
				touchPoint = new Vector3(Mathf.Min (transform.position.x + anchorPosLocal.x, StageScrollManager.Instance.GetFrameSizeRight()), Mathf.Min(transform.position.y + anchorPosLocal.y, StageScrollManager.Instance.GetFrameSizeTop() ), 0f);
				setFlip(false);
			}
			// Subtracts this frame's player movement, because the extension block below adds it
			// straight back. The first frame therefore uses the target as computed, and later
			// frames carry the target along with the player.
			touchPoint -= transform.position - prevPlayerPos;
            
            //タッチ位置に生成
            touchPointObj = (GameObject)Instantiate(touchPointPrefab, new Vector3(transform.position.x, transform.position.y, -3f), Quaternion.identity);

			// adjustWire rotates touchPointObj, so it must run after the Instantiate.
			adjustWire();
			
            onTouch = true;
			isWired = false;

        }

        // Extension phase: the marker travels toward the target until it reaches it exactly.
        if (onTouch && !isWired) {
			
			touchPoint += transform.position - prevPlayerPos;
            
			//タッチ点に伸ばす
			float step = wireSpeed * Time.deltaTime;
			
			// MoveTowards returns the target itself once it is within one step, which lets the
			// exact x and y equality checks below succeed.
			touchPointObj.transform.position = Vector3.MoveTowards( touchPointObj.transform.position, new Vector3 (touchPoint.x, touchPoint.y, -2), step );
			
			anchorPos = new Vector3(touchPointObj.transform.position.x, touchPointObj.transform.position.y, 0f);
			
			Vector3 armPos = getArmPos();
			
            lineWire.SetPosition(0, anchorPos);
            lineWire.SetPosition(1, armPos);
			lineWire.enabled = true;

			// Stores an initial value so that the first comparison in adjustPlayerAngle has a
			// previous angle.
			prevWireAngle = getPlayerAngle(anchorPos, armPos);

            //目的地に到達した場合
            if (touchPointObj.transform.position.x == touchPoint.x)
            {
				if (touchPointObj.transform.position.y == touchPoint.y)
				{
                    isWired = true;
					touchPointObj.SendMessage("Stickon");
					wireWholeLength = (armPos - anchorPos).magnitude;
					// One-off push toward the anchor, weighted 30 in x and 1 in y, so the grab
					// mostly throws the player sideways.
					rigidbody2D.AddForce(new Vector2((anchorPos.x - armPos.x) * 30, (anchorPos.y - armPos.y) * 1));
				}
            }
        }

        if (PlayerInput.Instance.isTouchReleased())
        {
            //ワイヤーを外す
            resetTouch();
			// Also eases any wire tilt back to 0 degrees.
			resetPlayerAngleState();
        }
		
        // While attached, only the arm end follows the player; the anchor end stays where the
        // extension left it.
        if (onTouch && isWired)
        {
			//アームの位置を再計算
			Vector3 armPos = getArmPos();
			
            lineWire.SetPosition(1, armPos);
        }
		
		// The early returns above skip this update and the damping for that frame.
		prevPlayerPos = transform.position;
		
		addRegistanceForce();
    }
	
	/// <summary>
	/// Point wireLength from the player toward touchPoint, shifted 0.3 toward the facing side and
	/// 0.2 up. For a player at (0,0) facing right with the target straight right, the result is
	/// (1.1, 0.2, 0).
	/// </summary>
	private Vector3 getArmPos() {
		float angle = getAngle(transform.position, touchPoint);
		int flip = isPlayerDirectionLeft() ? -1 : 1;
		return new Vector3( transform.position.x + wireLength * Mathf.Cos(angle * Mathf.Deg2Rad) + flip  * 0.3f, transform.position.y + wireLength * Mathf.Sin(angle * Mathf.Deg2Rad) + 0.2f, 0f );
	}
	
	/// <summary>
	/// The exact screen middle counts as left.
	/// </summary>
	protected virtual bool isTouchLeft() {
		return PlayerInput.Instance.getTouchPosition().x <= Screen.width * 0.5f;
	}

	/// <summary>
	/// setFlip uses a y rotation of 180 for left and 0 for right.
	/// </summary>
	private bool isPlayerDirectionLeft() {
		return transform.eulerAngles.y >= 180f;
	}

	/// <summary>
	/// Drag of three times the velocity plus a constant lift from growth data, so speed settles
	/// toward a balance instead of growing.
	/// </summary>
	public void hover() {
		float A = 3f;
		float F = growth.GetHoverForce();
		rigidbody2D.AddForce(-rigidbody2D.velocity * A + Vector2.up * F);	
    }

	/// <summary>
	/// Same drag pattern with factor 5, plus a downward dive force and a sideways force of
	/// diveSideForce times the growth rate; a side force of 0 gives a straight drop.
	/// </summary>
	private void goDown() {
		Vector2 verticalF = -Vector2.up * growth.GetDiveForce();
		Vector2 horizontalF = Vector2.right * diveSideForce * growth.GetDiveForceIncreaseRate();

		float A = 5f;
		rigidbody2D.AddForce(-rigidbody2D.velocity * A + verticalF + horizontalF);	
	}
	
	/// <summary>
	/// Acts only when the magnet switch's fever flag changes. Entering fever stops the body,
	/// removes gravity and notifies the star switch; leaving it stops the body again and restores
	/// gravity.
	/// </summary>
	private void checkFeverState() {
		if (!feverState && MagnetSwitch.Instance.IsFeverState()) {
			feverState = true;
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.gravityScale = 0f;
			StarSwitch.Instance.DoFever();
		} else if (feverState && !MagnetSwitch.Instance.IsFeverState()) {
			feverState = false;
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.gravityScale = initGravityScale;
		}
	}
	
	/// <summary>
	/// Runs every physics step during fever and overwrites the velocity with 60 to the right.
	/// </summary>
	private void moveInFeverState() {
		rigidbody2D.velocity = Vector2.right * 60f;
	}
	
	/// <summary>
	/// setFlip receives the current facing, so it keeps the side and only clears the tilt. Five
	/// frames of -72 degrees then spin the body one full turn, and the rotating flag blocks setFlip
	/// during the spin.
	/// </summary>
	IEnumerator turnAround() {
		setFlip(isPlayerDirectionLeft());
		rotating = true;
		int frameCount = 5; 
		for (int i = 0; i < frameCount; i++) {
			transform.Rotate (new Vector3(0f, 0f, -360f / frameCount) );
			yield return null;
		}
		rotating = false;
	}

	/// <summary>
	/// Stun with invulnerability: input is blocked for freezeTime, gravity is restored, then damage
	/// stays off for noReceivedDamageTime - piyoriTime more.
	/// </summary>
	IEnumerator execDamageAnimation(float freezeTime) {
		piyori = true;
		noReceivedDamage = true;
        if (damageImage != null)
        {
            damageImage.enabled = true;
        }

		yield return new WaitForSeconds(freezeTime);
		piyori = false;
		electricDamaged = false;
		
        if (damageImage != null)
        {
            damageImage.enabled = false;
        }

		// For ordinary damage, gravity was never removed; for electric damage, stopMotion(true)
		// removed it.
		stopMotion (false);
		
		yield return new WaitForSeconds(noReceivedDamageTime - piyoriTime);
		noReceivedDamage = false;
	}
		
	/// <summary>
	/// Started by hoverEnabled to hold the camera size for the given number of seconds.
	/// </summary>
	IEnumerator stayFixedCameraSize(float duration) {
		//カメラサイズの変更を禁止
		Camera.main.gameObject.SendMessage("SetFixCameraSize", true);

		yield return new WaitForSeconds(duration);

		//カメラサイズの変更を許可
		Camera.main.gameObject.SendMessage("SetFixCameraSize", false);
	}

	/// <summary>
	/// Clears both wire phases, hides the line and destroys the anchor marker. Called on release,
	/// multi-touch, every new shot, warp and captureDeadPosition.
	/// </summary>
	private void resetTouch() {
		onTouch = false;
		isWired = false;
		touchPoint = Vector3.zero;
        if( lineWire != null)
        {
		    lineWire.enabled = false;
        }
        Destroy(touchPointObj);
	}
	
	private void FixedUpdate () {

        // AddForce runs before updateWireForce, so each step pulls with the forces scaled in the
        // previous step.
        if (onTouch && isWired)
        {
			//ワイヤーが見えなくなるバグへの対応
			Vector3 armPos = getArmPos();
			wireWholeLength = (armPos - anchorPos).magnitude;

            Vector3 vect = (touchPoint - transform.position).normalized;
			rigidbody2D.AddForce(new Vector3(vect.x * wireForceX, vect.y * wireForceY, vect.z));		
			
			updateWireForce();
            adjustWire();		  
			adjustPlayerAngle(anchorPos, armPos);
        }
		
		if (hovering) {
			hover ();
			// Hover ends when the finger lifts, unless forceHoverEnabled set forceHovering.
			if (!PlayerInput.Instance.isTouching() && !forceHovering) {
				hoverEnabled(false);
			}
		}
		
		if (diving) {
			goDown ();
			
			if (isGrounding() ) {
				// The grounding value here comes from the previous step, because checkGrounding
				// runs at the end of this method.
				Invoke("DiveDisabled", 0.1f);
			}
		}
		
		if (feverState) {
			moveInFeverState();
		}
		
		// Runs last, so the next Update's changeAnimation sees this step's ground state.
		checkGrounding ();
		
	}
	
	/// <summary>
	/// getPlayerAngle is 0 when the arm hangs straight below the anchor. The body tilts by 40% of
	/// it, mirrored when facing left, so 50 degrees gives 20 or -20. A rising angle, or a drop
	/// beyond -200 from wrap-around, uses the range -90 to under 70; a falling angle uses over -70
	/// to 90. Inside the range a tilt starts; outside it, an existing tilt resets.
	/// </summary>
	private void adjustPlayerAngle(Vector3 anchor, Vector3 arm) {
		
		float magicNumber1 = 90; //正面を0として上90度までは傾きOK
		float magicNumber2 = 70; //正面を0として下70度までは傾きOK

		float angle = getPlayerAngle(anchor, arm);
		float rotateAngle = angle * 0.4f;
		
		int flip = isPlayerDirectionLeft() ? -1 : 1;
		
		if (angle - prevWireAngle > 0 || angle - prevWireAngle < - 200) {  //身体を0度に戻す過程
			if (angle >= -magicNumber1 && angle < magicNumber2 ) {  //傾きOKの場合
				if ( !playerAngleSet && !playerAngleSetting ) {
					StartCoroutine("setPlayerAngle", rotateAngle * flip);
				}
			} else {
				if ( playerAngleSet && !playerAngleSetting ) {
					StartCoroutine("resetPlayerAngle", rotateAngle * flip);
				}
			}
		} else { //身体を0度から離す過程
			if (angle <= magicNumber1 && angle > -magicNumber2 ) {  //傾きOKの場合
				if ( !playerAngleSet && !playerAngleSetting ) {
					StartCoroutine("setPlayerAngle", rotateAngle * flip);
				}
			} else {
				if ( playerAngleSet && !playerAngleSetting ) {
					StartCoroutine("resetPlayerAngle", rotateAngle * flip);
				}
			}
		}
		
		prevWireAngle = angle;

		//毎フレームはここで処理しておく
		if (playerAngleSet) {
			// Once set, the tilt follows the wire directly instead of through the coroutines.
			transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, rotateAngle * flip);
		}
	}
	
	/// <summary>
	/// Sets absolute z values over five frames: a target of 20 gives 4, 8, 12, 16, 20.
	/// </summary>
	IEnumerator setPlayerAngle(float angle) {
		playerAngleSetting = true;
		int frameCount = 5; 
		float da = angle / frameCount;
		for (int i = 1; i <= frameCount; i++) {
			transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, da * i);
			yield return null;
		}
		playerAngleSetting = false;
		playerAngleSet = true;
	}

	/// <summary>
	/// Eases back over ten frames, starting at 9/10 of the angle: -20 gives -18, -16 and so on down
	/// to 0. playerAngleSet clears first, so adjustPlayerAngle stops overriding z during the reset.
	/// </summary>
	IEnumerator resetPlayerAngle(float angle) {
		playerAngleSetting = true;
		playerAngleSet = false;
		int frameCount = 10; 
		float da = angle / frameCount;
		for (int i = frameCount - 1; i >= 0 ; i--) {
			transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, da * i);

			yield return null;
		}
		playerAngleSetting = false;
	}

	/// <summary>
	/// These coroutines are stopped by name; each is started by name in this class.
	/// </summary>
	private void resetRotationFlags() {
		playerAngleSetting = false;
		playerAngleSet = false;
		StopCoroutine("setPlayerAngle");
		StopCoroutine("resetPlayerAngle");
		rotating = false;
		StopCoroutine("turnAround");
	}

	private void resetPlayerAngleState() {
		resetRotationFlags();
		if (transform.eulerAngles.z != 0f) {
			// Euler z is reported from 0 to 360, so 340 becomes -20 before easing back.
			float rotateAngle = transform.eulerAngles.z >= 180f ? transform.eulerAngles.z - 360f : transform.eulerAngles.z;
			StartCoroutine("resetPlayerAngle", rotateAngle );
		}
	}
	
	private void starMode(){
        if (staraura2 != null)
        {
			staraura2.SetActive(StarSwitch.Instance.IsStarState());
		}
	}
	  
	protected bool isGrounding() {
		return grounding;
	}

	/// <summary>
	/// Grounded when any non-trigger collider tagged Ground overlaps the GroundCheck child's point.
	/// </summary>
	private void checkGrounding() {
		grounding = false;
		Collider2D[] cols = Physics2D.OverlapPointAll(groundCheck.transform.position);
		foreach (Collider2D col in cols) {
			if (col != null && !col.isTrigger && col.tag == "Ground") {
				grounding = true;
			}
		}
	}
	
	/// <summary>
	/// Later checks override earlier ones. Priority from highest: clear, electric, life at or below
	/// 0, stun, wire extending, hover, then dive, fall or wait.
	/// </summary>
	private void changeAnimation(){

		//次のアニメーションの種類
		
		if (!isGrounding ()) {
			nextAnimationType = FALLING;
			if (diving) {
				nextAnimationType = DIVE;
			}
		} else {
			nextAnimationType = WAIT;
		}
		
		if (hovering) {
			nextAnimationType = HOVERING;
		}
		
		if ( onTouch && !isWired ) {
			nextAnimationType = PUT_WIRE;
		}
		
		if (piyori) {
			nextAnimationType = PIYORI;
		}
		
		if (Life.Instance.GetLifePoint() <= 0) { // 痛がる
			if (!isGrounding()) {
				nextAnimationType = FALLING_DOWN;
			} else {
				nextAnimationType = FALLING_FLIP;
			}
		}
		
		if (electricDamaged) {
			nextAnimationType = ELECTRIC_DAMAGED;
		}
		
		if (stageCleared) {
			nextAnimationType = CLEAR;
		}
		
		// When the type is unchanged, nothing is re-enabled and no skeleton animation is
		// restarted.
		if (nextAnimationType == currentAnimationType) {
			return;
		}

		//アニメーションを切り替える
		waitObj.renderer.enabled = false;
		// The falling pose is made of the renderers on wirestate's children.
		foreach (Transform wireTransform in wireObj.transform) {
			wireTransform.GetComponent<Renderer>().enabled = false;
		}
		damage1Obj.renderer.enabled = false;
		damage2Obj.renderer.enabled = false;
		hoverObj.renderer.enabled = false;
		diveObj.renderer.enabled = false;
		putWireObj.renderer.enabled = false;
		releaseWireObj.renderer.enabled = false;
		piyoriObj.renderer.enabled = false;
		//電撃エフェクト
		electricObj.SetActive(false);
		foreach (Transform electTransform in electricObj.transform) {
			electTransform.gameObject.SetActive(false);
		}
		clearObj.renderer.enabled = false;
		
		if (nextAnimationType == WAIT) {
			waitObj.renderer.enabled = true;
		}
		else if (nextAnimationType == FALLING) {
			foreach (Transform wireTransform in wireObj.transform) {
				wireTransform.GetComponent<Renderer>().enabled = true;
			}
		}
		else if (nextAnimationType == FALLING_DOWN) {
			damage1Obj.renderer.enabled = true;
		} else if (nextAnimationType == FALLING_FLIP) {
			damage2Obj.renderer.enabled = true;
			SkeletonAnimation skelAnim = (SkeletonAnimation)damage2Obj.GetComponent("SkeletonAnimation");
			skelAnim.Reset();
		} else if (nextAnimationType == HOVERING) {
			hoverObj.renderer.enabled = true;
		} else if (nextAnimationType == DIVE) {
			diveObj.renderer.enabled = true;
		}  else if (nextAnimationType == PUT_WIRE) {
			putWireObj.renderer.enabled = true;
			putWireObj.GetComponent<SkeletonAnimation>().Reset();
		}  else if (nextAnimationType == RELEASE_WIRE) {
			releaseWireObj.renderer.enabled = true;
			releaseWireObj.GetComponent<SkeletonAnimation>().Reset();
		}  else if (nextAnimationType == PIYORI) {
			piyoriObj.renderer.enabled = true;
		}  else if (nextAnimationType == ELECTRIC_DAMAGED) {
			//電撃エフェクト
			electricObj.SetActive(true);
			foreach (Transform electTransform in electricObj.transform) {
				electTransform.gameObject.SetActive(true);
			}
		} else if (nextAnimationType == CLEAR) {
			clearObj.renderer.enabled = true;
			clearObj.GetComponent<SkeletonAnimation>().Reset();
		}
		
		currentAnimationType = nextAnimationType;
		
	}
	
	/// <summary>
	/// Also gates DiveEnabled and forceHoverEnabled. A life of exactly 0 blocks input.
	/// </summary>
	private bool isTouchable() {
		if (Time.timeScale == 0f) {
			return false;
		}
		if (Life.Instance.GetLifePoint() == 0) {
			return false;
		}
		if (warp) {
			return false;
		}
		if (piyori) {
			return false;
		}
		if (noReceivedDamageForCleared) {
			return false;
		}
		if (feverState) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Direction from p1 to p2 in degrees, from -180 to 180, with 0 pointing right and 90 pointing
	/// up.
	/// </summary>
	private float getAngle (Vector3 p1, Vector3 p2) 
	{
        float dx = p2.x - p1.x;
        float dy = p2.y - p1.y;
		float rad = Mathf.Atan2( dy, dx );
        float angle = rad * Mathf.Rad2Deg;
		return angle;
	}
	
	/// <summary>
	/// Same as getAngle plus 90 degrees: an arm directly below the anchor gives -90 + 90 = 0.
	/// </summary>
	private float getPlayerAngle (Vector3 p1, Vector3 p2) 
	{
        float dx = p2.x - p1.x;
        float dy = p2.y - p1.y;
		float rad = Mathf.Atan2( dy, dx ) + Mathf.Deg2Rad * 90f;
        float angle = rad * Mathf.Rad2Deg;
		return angle;
	}
	
	/** ワイヤーの向き調整 **/
	private void adjustWire()
	{
        // The marker sprite is rotated 90 degrees less than the wire direction, and the arm is
        // mirrored on y with z at -angle + 30.
        float angle = getAngle(transform.position, touchPoint);
		touchPointObj.transform.rotation = Quaternion.Euler(0f, 0f, angle - 90f);
		armObj.transform.rotation = Quaternion.Euler(0f, 180f, -angle + 30f );
	}
	
	private void setFlip(bool left)
	{
		// Ignored during the turnAround spin.
		if (rotating) {
			return;
		}
		
		if (left)
		{
			transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		} else
		{
			transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// Impulse of deadDir times deadforce; a unit direction gives a kick of 20.
	/// </summary>
	private void Deadmotion(Vector2 deadDir){
		rigidbody2D.AddForce(deadDir * deadforce, ForceMode2D.Impulse);
	}
	
	/// <summary>
	/// Latches scrollDone the first frame the camera reports the intro scroll finished. That frame
	/// performs the one-time switch: camera scrolling is enabled for forced-scroll stages, the body
	/// becomes dynamic, and the dive buttons are hidden when diving is locked.
	/// </summary>
	protected virtual bool isScrollDone() {
		if (scrollDone) {
			return true;
		}
		
		if (CameraMotionManager.Instance.IsScrollDone() ) {
			if (StageScrollManager.Instance.IsForcedScroll()) {
				Camera.main.gameObject.SendMessage("setScrollEnabled", true);
			}
			rigidbody2D.isKinematic = false;
			scrollDone = true;
			
			if (lockDiving == true) {
				GameObject.Find ("DiveButton").SetActive(false);
				GameObject.Find ("DiveButtonLeft").SetActive(false);
				GameObject.Find ("DiveButtonRight").SetActive(false);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Consumes the retry flag once and turns on star mode.
	/// </summary>
	public void doBoostRetry() {
		if ( CommonData.Instance.pushedBoostRetryButton == true ) {
			StarSwitch.Instance.SetStarFlag(true);
			CommonData.Instance.pushedBoostRetryButton = false;
		}
	}

	/// <summary>
	/// Also drops any wire so that nothing keeps pulling after death.
	/// </summary>
	public void captureDeadPosition() {
		deadPosition = transform.position;
		resetTouch();
	}

	/// <summary>
	/// warp blocks doWireAction and isTouchable until WarpEnd. WarpEnd leaves PlayerInput.enabled
	/// unchanged.
	/// </summary>
	public void WarpStart() {
		resetTouch();
		warp = true;
		rigidbody2D.isKinematic = true;
		rigidbody2D.fixedAngle = false;
		gameObject.GetComponent<CircleCollider2D>().enabled = false;
		PlayerInput.Instance.enabled = false;
	}

	public void WarpEnd() {
		warp = false;
		// Always faces right after a warp.
		setFlip ( false );
		rigidbody2D.isKinematic = false;
		rigidbody2D.fixedAngle = true;
		gameObject.GetComponent<CircleCollider2D>().enabled = true;
	}

	/// <summary>
	/// Stops the body but leaves gravity on, so the stunned player falls.
	/// </summary>
	public void SetDamageState() {
		rigidbody2D.velocity = Vector2.zero;
		StartCoroutine ("execDamageAnimation", piyoriTime);
	}

	public void SetElectricDamageState() {
		electricDamaged = true;
		stopMotion (true);
		StartCoroutine ("execDamageAnimation", electricDamagedTime);
	}

	/// <summary>
	/// true stops the body and removes gravity; false restores the gravity captured in Setup
	/// without touching velocity.
	/// </summary>
	private void stopMotion(bool enabled) {
		if (enabled) {
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.gravityScale = 0f;
		} else {
			rigidbody2D.gravityScale = initGravityScale;
		}
	}

	/// <summary>
	/// The clear flag overrides the timed invulnerability.
	/// </summary>
	public bool IsNoReceievedDamageState() {
		if (noReceivedDamageForCleared) {
			return true;
		}
		return noReceivedDamage;
	}
	
	/// <summary>
	/// Refused when input is blocked or the player is grounded. The spin's setFlip works because
	/// resetRotationFlags clears rotating first.
	/// </summary>
	public void DiveEnabled(float sideForce) {
		if ( !isTouchable() ) {
			return;
		}
		
		if ( isGrounding() ) {
			return;
		}

		diving = true;
		diveSideForce = sideForce;
		resetRotationFlags();
		StartCoroutine ("turnAround");
		CameraMotionManager.Instance.SetCameraPositionBelow(true);
	}

	public void DiveDisabled() {
		diving = false;
		CameraMotionManager.Instance.SetCameraPositionBelow(false);
	}

	/// <summary>
	/// lockHovering blocks both turning hover on and turning it off. On enable, the player faces
	/// its horizontal motion, loses vertical speed and gets an upward push of 600, halved to 300 at
	/// speeds of 20 or more.
	/// </summary>
	public void hoverEnabled(bool enabled) {
		if (lockHovering) {
			return;
		}
		hovering = enabled;
		if (enabled) {
			StartCoroutine("stayFixedCameraSize", 0.5f);
			setFlip( rigidbody2D.velocity.x < 0f );
			float multiple = 600f;
			if (rigidbody2D.velocity.magnitude >= 20f) {
				multiple *= 0.5f;
			}
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0f);
			rigidbody2D.AddForce ( Vector2.up * multiple );
		}
	}

	public bool IsHoverEnabled() {
		return hovering;
	}

	/// <summary>
	/// hoverEnabled runs first, then forceHovering is set, so FixedUpdate keeps hovering without a
	/// touch until this is called with false.
	/// </summary>
	public void forceHoverEnabled(bool enabled) {
		if (!isTouchable() || lockHovering) {
			return;
		}
		hoverEnabled ( enabled );
		forceHovering = enabled;
	}
	
	public void SetStageCleared(bool enabled) {
		stageCleared = enabled;
		// The trail is hidden while cleared and shown again when set to false.
		trailObj.SetActive(!enabled);
		if (stageCleared) {
			SoundManager.Instance.PlaySE (SoundManager.Instance.SE_CLEAR2);
		}
	}
	
	public void SetNoReceivedDamageForCleared(bool enabled) {
		noReceivedDamageForCleared = enabled;
		if (enabled) {
			// Disabling leaves isKinematic as it is.
			rigidbody2D.isKinematic = true;
		}
	}
	
	public void ShowClearEffect() {
		Instantiate(playerClearEffect, transform.position, Quaternion.identity);
	}
	
	/// <summary>
	/// Setup calls this so the player stays pushed back until DispatchPlayer.
	/// </summary>
	private void hide () {
		transform.position = new Vector3(transform.position.x, transform.position.y, -10f);
	}
	
	private void appear () {
		transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
	}
	/// <summary>
	/// Replaces the waiting start-position effect from Setup with a one-shot start effect.
	/// </summary>
	public void DispatchPlayer() {
		appear();
		Instantiate(CacheLoader.Load<GameObject>("Eff_Start_Pos"), transform.position, Quaternion.identity);
		Destroy(startPosEff);
	}
	
	/// <summary>
	/// Dives with no side force and polls each frame until grounded; there is no 0.1 second delay
	/// as in FixedUpdate.
	/// </summary>
	IEnumerator startDive() {
		DiveEnabled(0f);
		while(!isGrounding()){		    yield return null;
		}
			DiveDisabled();
	}
}
