/*
 * Moves the object along its local x axis every frame and, when turning is enabled, reverses
 * direction every turnTime seconds, mirroring the sprite as it turns.
 */
using UnityEngine;

/// <summary>
/// 疲れない飛行船です。
/// </summary>
public class Airship : MonoBehaviour
{
	/// <summary>経過時間</summary>
	private float totalTime = 0f;
	
	/// <summary>移動速度</summary>
	public float speed = 0.2f;
	
	/// <summary>反復時間</summary>
	public float turnTime = 10.0f;

	/// <summary>進む方向フラグ</summary>
	private int directFlag = -1;
	
	/// <summary>折り返しフラグ</summary>
	[SerializeField] private bool isTurnable = true;
	
	/// <summary>
	/// オブジェクトの初期化を行います
	/// </summary>
	void Start ()
	{
	}

	/// <summary>
	/// フレーム処理
	/// </summary>
	void Update ()
	{
		transform.Translate (directFlag * speed * Time.deltaTime, 0.0f, 0.0f);
		
		if (this.isTurnable) {
			totalTime += Time.deltaTime;
			if (totalTime > turnTime) {
				// The sign flip reverses travel and the negated x scale mirrors the sprite to
				// match. With speed 0.2 and turnTime 10 it travels about 2 units before each turn.
				directFlag *= -1;
				transform.localScale = new Vector3 (transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				totalTime = 0;
			}
		}
	}
}
