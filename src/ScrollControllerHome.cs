/*
 * Builds the home scene's stage list when the object starts. It sorts the screen into an aspect
 * class, gets the mission list for selectedMode, and fills its own transform with a leading
 * spacer, one node per revealed stage and a trailing spacer. Each of these gets its minHeight
 * scaled by 16:9 over the real aspect. The two context-menu methods switch blockMode on the active
 * child nodes and turn vertical scrolling of the parent ScrollRect off or on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollControllerHome : MonoBehaviour {
	[SerializeField]
	private RectTransform dummyPrefab;
	[SerializeField]
	private RectTransform prefab;
	[SerializeField]
	private RectTransform prefabPuzzque;
	
	
	List<Node> nodeListVR;
	List<Node> nodeListMission;

	public int NodeCount {get; private set;}
	List<MissionStageData> missionStageList;
	public HomeSceneData.STAGE_MISSION_CATEGORY selectedMode;
	public ASPECT_CATEGORY deviceAspect;

	public enum ASPECT_CATEGORY
	{
		IPHONE4,
		IPHONE5,
		IPAD
	}

	private const float DEFAULT_ASPECT_RATIO = 16.0f / 9.0f;

	private bool isHomeScene()
	{
		return ( Application.loadedLevelName == "Home" );
	}

	private static ScrollControllerHome _instance = null;
	public static ScrollControllerHome Instance
	{
		get{ return _instance;}
	}

	public float aspectRatio
	{
		get;
		private set;
	}

	void Start () 
	{
		// The first instance to start becomes Instance and later ones never replace it. It is set
		// before the scene check, so it exists outside Home too.
		if(!_instance) _instance = this;

		if(!isHomeScene()) return;

		aspectRatio = (float)Screen.width/Screen.height;
		// A 2048×1536 screen (1.333) becomes IPAD and 1136×640 (1.775) becomes IPHONE5. A ratio of
		// exactly 1.4 or 1.7 matches no branch and keeps the serialized value.
		if( aspectRatio < 1.4f)
		{
			deviceAspect = ASPECT_CATEGORY.IPAD;
		}
		else if( 1.4f < aspectRatio && aspectRatio < 1.7f)
		{
			deviceAspect = ASPECT_CATEGORY.IPHONE4;
		}
		else if( aspectRatio > 1.7f)
		{
			deviceAspect = ASPECT_CATEGORY.IPHONE5;
		}
		
		// missionStageList is only assigned here, so selectedMode must be one of these three
		// categories.
		if(selectedMode == HomeSceneData.STAGE_MISSION_CATEGORY.VR_MISSION)
		{
			missionStageList = CommonData.Instance.GetVRMissionList();
		}
		else if(selectedMode == HomeSceneData.STAGE_MISSION_CATEGORY.INFO_MISSION)
		{
			missionStageList = CommonData.Instance.GetInformerMissionList();
		}
		else if(selectedMode == HomeSceneData.STAGE_MISSION_CATEGORY.CHALLENGE_MISSION)
		{
			missionStageList = CommonData.Instance.GetChallengeMissionList();
		}

		nodeListVR = new List<Node>();
		nodeListMission = new List<Node>();

		RectTransform myLoad = Instantiate(this.dummyPrefab) as RectTransform;
		// With a 4:3 screen the factor is 1.778/1.333 ≈ 1.333, so a minHeight of 100 becomes about
		// 133. On 16:9 it is unchanged.
		myLoad.GetComponent<UnityEngine.UI.LayoutElement>().minHeight *= DEFAULT_ASPECT_RATIO / aspectRatio;
		myLoad.SetParent(this.transform, false);

		foreach(MissionStageData each in missionStageList)
		{
			// Unrevealed stages get no node and are not counted in NodeCount.
			if(each.missionState == MissionStageData.MISSION_STATE.UNREVEALED)
			{
				continue;
			}


			RectTransform pre = null;
			// Only this scene name uses the NodePuzzque prefab.
			if(each.sceneName != "Stage_Informer_7")
			{
				pre = this.prefab;
			}
			else
			{
				pre = this.prefabPuzzque;
			}

			RectTransform myLoad2 = Instantiate(pre) as RectTransform;
			
			myLoad2.GetComponent<UnityEngine.UI.LayoutElement>().minHeight *= DEFAULT_ASPECT_RATIO / aspectRatio;
			
			Node n = myLoad2.gameObject.GetComponent<Node>();
			// Instantiate has already run the node's Awake, so its child references are set before
			// setStageData uses them.
			n.setStageData(each);
			myLoad2.SetParent(this.transform, false);
			NodeCount++;
		}

		RectTransform myLoad3 = Instantiate(this.dummyPrefab) as RectTransform;
		myLoad3.GetComponent<UnityEngine.UI.LayoutElement>().minHeight *= DEFAULT_ASPECT_RATIO / aspectRatio;
		myLoad3.SetParent(this.transform, false);
	}
	
	[ContextMenu ("disableChildrenNodes")]
	public void disableChildrenNodes()
	{
		// Passing false gathers only active objects, this one included. Inactive nodes keep their
		// blockMode.
		Transform[] eachChild = this.gameObject.GetComponentsInChildren<Transform>(false);
		
		for(int i = 0; i < eachChild.Length; ++i)
		{
			Node n = eachChild[i].GetComponent<Node>();
			if(n != null)
			{
				n.blockMode = true;
			}
		}
		this.gameObject.transform.parent.GetComponent<UnityEngine.UI.ScrollRect>().vertical = false;
	}
	
	[ContextMenu ("interractableChildrenNodes")]
	public void interractableChildrenNodes()
	{
		Transform[] eachChild = this.gameObject.GetComponentsInChildren<Transform>(false);
		
		for(int i = 0; i < eachChild.Length; ++i)
		{
			Node n = eachChild[i].GetComponent<Node>();
			if(n != null)
			{
				n.blockMode = false;
			}
		}
		this.gameObject.transform.parent.GetComponent<UnityEngine.UI.ScrollRect>().vertical = true;
	}
}
