/*
 * Moves a background piece sideways: when a RectTransform is attached it shifts anchoredPosition,
 * otherwise the plain transform; ScrollBack adds an offset, and Activate sets x to a given line
 * while keeping y.
 */
using UnityEngine;

public class BackParts : MonoBehaviour {
	//初期位置格納用
	private Vector3 initPos;				
	private RectTransform rectTrans;
	public float width;
	
	void Awake () {
		//初期化
		rectTrans = GetComponent<RectTransform>();
		if(rectTrans != null)
		{
			//初期位置を格納
			initPos = rectTrans.anchoredPosition;
		}
		else
		{
			initPos = transform.position;
		}
	}
	
	public void ScrollBack(float x){
		// The branch depends on rectTrans set in Awake, so Awake must run before this is called.
		if(rectTrans != null)
		{
			rectTrans.anchoredPosition += Vector2.right * x;
		}
		else
		{
			transform.localPosition += Vector3.right * x;
		}
	}
	
		public void Activate(float createdLine){
			if(rectTrans != null)
			{
				rectTrans.anchoredPosition = new Vector2(createdLine,rectTrans.anchoredPosition.y);
			}
			else
			{
				transform.localPosition = new Vector3(createdLine,transform.localPosition.y,transform.localPosition.z);
			}
		}
}
