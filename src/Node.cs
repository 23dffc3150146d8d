/*
 * A stage-select list entry that shows one mission stage and starts it. setStageData stores the
 * stage and sets the first look: rank badges when cleared, a non-interactive button when locked, a
 * hidden object when unrevealed. Each frame Update checks whether the node's screen y lies inside
 * HomeCanvasManager's enable band, then scales it up or down and switches the button, label and
 * New mark by mission state. A tap runs callConfirmDialog, then OnClickNodeButton, then the
 * OnClickNodeButtonContinue coroutine, which picks the loading image and text, records the current
 * stage and starts the scene change. StartMissionUnlockAnimation sets inInfoBuyAnim, and Update
 * then drives processInfoBuyAnim every frame until the label fade ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

using System;

public class Node : MonoBehaviour {

	/// <summary>
	/// Null until setStageData runs, so Update checks for null before reading it.
	/// </summary>
	public MissionStageData stageData { get; private set; }

	/// <summary>
	/// All durations are in seconds; with every fade set to 1.0 the pin, label and overlay phases
	/// all finish in the same frame.
	/// </summary>
	const float LabelFadeTime = 1.0f;
	const float PinDropTime = 1.0f;
	/// <summary>
	/// FallSpeed is anchored units per second. The swing has amplitude SwingRange and a period of
	/// SwingTerm seconds: at t=0.5 it gives sin(0.5/2·2π)=1, an x offset of +100.
	/// </summary>
	const float FallSpeed = 200.0f;
	const float SwingRange = 100.0f;
	const float SwingTerm = 2.0f;
	const float FadeTime = 1.0f;
	
	[SerializeField]
	public HomeSceneData.STAGE_MISSION_CATEGORY category;

	Button selfButton;
	Button labelButton;
	public bool selected = false;

	Text debugText;
	ScrollView view;
	Image nodeImage;
	Image disableImage;
	Image pinImage;
	Image labelImage;
	Image newImage;
	Text LabelCost;
	Animator anim;

	protected float normalizeTate = 0.012f;
	protected float normalizeYoko = 0.030f;
	
	/// <summary>
	/// The localScale used by Update: 0.9 while the node is inside the enable band, 0.5 outside it.
	/// </summary>
	private float minX = 0.5f;
	private float maxX = 0.9f;
	
	private float minY = 0.5f;
	private float maxY = 0.9f;
	
	private GameObject rankBase;
	private GameObject rankS;
	private GameObject rankA;
	private GameObject rankB;
	private GameObject rankC;
	private bool inInfoBuyAnim = false;
	private GraphicRaycaster stageSelectCanvasRayCaster;
	/// <summary>
	/// Set by ScrollControllerHome for every active child node. While true, Update keeps the button
	/// non-interactive even when the node is in the band.
	/// </summary>
	public bool blockMode { get; set; }
	
	/// <summary>
	/// Maps the chosen loading image name to localization keys. The lookup in
	/// OnClickNodeButtonContinue throws KeyNotFoundException for a name missing here.
	/// "Loading_Story_01" has two keys, filling the left and right text objects in that order.
	/// </summary>
	private Dictionary<string, List<string>> scenarioString = new Dictionary<string, List<string>>
	{
		{"Loading_Action_00", new List<string> {"loading:action00"}},
		{"Loading_Action_01", new List<string> {"loading:action01"}},
		{"Loading_Action_02", new List<string> {"loading:action02"}},
		{"Loading_Action_03", new List<string> {"loading:action03"}},
		{"Loading_Action_04", new List<string> {"loading:action04"}},
		{"Loading_Action_05", new List<string> {"loading:action05"}},
		{"Loading_Story_00", new List<string> {"loading:story00"}},
		{"Loading_Story_01", new List<string> {"loading:story01left", "loading:story01right"}},
		{"Loading_Story_02", new List<string> {"loading:story02"}},
		{"Loading_Story_03", new List<string> {"loading:story03"}},
		{"tips10", new List<string> {"loading:tips10"}}
	};
	
	float sinceInfoBuyAnimBegin = 0.0f;
	
	/// <summary>
	/// Start positions are captured once when the unlock animation begins. Each frame then offsets
	/// from them instead of adding to the last position.
	/// </summary>
	Vector2 pinStartPos;
	Vector2 labelStartPos;

	RectTransform pinRect;
	RectTransform labelRect;

	// Use this for initialization
	protected virtual void Awake()
	{
		// Children are found by name, so the prefab must contain every one of these children, or
		// GetComponent on the result fails.
		debugText = this.gameObject.FindDeep("DebugText", false).GetComponent<Text>();
		selfButton = this.gameObject.GetComponent<Button>();
		selected = false;
		// Needs scene objects named "ScrollView" and "StageSelectCanvas". The raycaster is turned
		// off later to block taps during the scene change.
		view = GameObject.Find("ScrollView").GetComponent<ScrollView>();
		disableImage = this.gameObject.FindDeep("DisableImage",true).GetComponent<Image>();
		nodeImage = this.gameObject.GetComponent<Image>();
		pinImage = this.gameObject.FindDeep("Pin",true).GetComponent<Image>();
		labelImage = this.gameObject.FindDeep("Label",true).GetComponent<Image>();
		newImage = this.gameObject.FindDeep("New",true).GetComponent<Image>();
		LabelCost = this.gameObject.FindDeep("LabelCost",true).GetComponent<Text>();
		labelButton = this.gameObject.FindDeep("Label",true).GetComponent<Button>();
		anim = this.gameObject.GetComponent<Animator>();
		stageSelectCanvasRayCaster = GameObject.Find("StageSelectCanvas").GetComponent<GraphicRaycaster>();
		rankBase = this.gameObject.FindDeep("RankBase",true);
		rankA =  this.gameObject.FindDeep("RankA",true);
		rankB =  this.gameObject.FindDeep("RankB",true);
		rankC =  this.gameObject.FindDeep("RankC",true);
		rankS =  this.gameObject.FindDeep("RankS",true);


		// All badges start hidden; setStageData shows the base plus at most one rank badge, and
		// only for cleared stages.
		rankBase.SetActive(false);
		rankA.SetActive(false);
		rankB.SetActive(false);
		rankC.SetActive(false);
		rankS.SetActive(false);

	}
	
	// Update is called once per frame
	protected virtual void Update()
	{
		// Unrevealed stages stop here every frame, so neither scaling nor the unlock animation
		// runs for them.
		if(this.stageData != null && this.stageData.missionState == MissionStageData.MISSION_STATE.UNREVEALED)
		{
			this.selfButton.interactable = false;
			return;
		}

		if(isSelected())
		{
			transform.localScale = new Vector3(maxX, maxY, 1.0f);
			
			if(this.stageData != null)
			{
				// ロックのステージ
				if(stageData.missionState == MissionStageData.MISSION_STATE.LOCKED)
				{
					// Locked and in the band: the node itself can't be pressed, but the label
					// button is enabled so the label can take clicks.
					HomeCanvasManager.Instance.overlayInfomerDescription(stageData.stageLockedDescription);
					selfButton.interactable = false;
					newImage.enabled = true;
					labelButton.enabled = true;
				}
				// 解除済み、プレイ済み、クリア済みのステージ
				else if(stageData.missionState == MissionStageData.MISSION_STATE.UNLOCKED || 
				        stageData.missionState == MissionStageData.MISSION_STATE.PLAYED || 
				        stageData.missionState == MissionStageData.MISSION_STATE.CLEARED)
				{
					// Skipped while the unlock animation runs, because activate() would hide the
					// pin and label mid-animation. The state handling resumes once
					// processInfoBuyAnim clears the flag.
					if(inInfoBuyAnim == false)
					{
						activate();
						HomeCanvasManager.Instance.overlayInfomerDescription(stageData.stageDescription);

						// blockMode=trueなら操作できなくBUTTONオフ
						if(blockMode == false)
						{
							selfButton.interactable = true;
						}
						else if(blockMode == true)
						{
							if(inInfoBuyAnim == false)
							{
								selfButton.interactable = false;
							}
						}
						
						labelButton.enabled = false;
						newImage.enabled = false;
						
						// Only UNLOCKED (never played) shows the New mark; PLAYED and CLEARED keep
						// it hidden.
						if(stageData.missionState == MissionStageData.MISSION_STATE.UNLOCKED)
						{
							newImage.enabled = true;
						}
					}
				}
			}
		}
		else 
		{
			// ロックステージの場合
			if(stageData != null && stageData.missionState == MissionStageData.MISSION_STATE.LOCKED)
			{
				if(stageData != null) selfButton.interactable = false;
				if(labelButton != null) labelButton.enabled = false;
				newImage.enabled = true;
			}
			else if(stageData != null)
			{
				// Outside the band, cleared stages get no state changes, only the smaller scale
				// below.
				if(stageData.missionState == MissionStageData.MISSION_STATE.UNLOCKED ||
				   stageData.missionState == MissionStageData.MISSION_STATE.PLAYED)
				{
					activate();
					selfButton.interactable = false;
					labelButton.enabled = false;
					newImage.enabled = true;

					if(stageData.missionState == MissionStageData.MISSION_STATE.PLAYED)
					{
						newImage.enabled = false;
					}
				}
			}
			transform.localScale = new Vector3(minX, minY, 1.0f);
		}

		// Runs after the state block whether or not the node is in the band, so the animation
		// keeps advancing while scrolled away.
		if(inInfoBuyAnim == true)
		{
			processInfoBuyAnim();
		}
	}
	
	public bool isSelected()
	{
		// Both bounds are strict, so a node exactly on a band edge counts as not selected.
		return transform.position.y < HomeCanvasManager.Instance.buttonEnableRangeByScreenEndY && transform.position.y > HomeCanvasManager.Instance.buttonEnableRangeByScreenStartY;
	}
	
	public void activate()
	{
		// Removes the lock visuals only; selfButton.interactable is left for the caller to set.
		this.disableImage.sprite = null;
		this.disableImage.enabled = false;
		this.labelImage.enabled = false;
		this.LabelCost.enabled = false;
		this.labelButton.enabled = false;
		this.pinImage.enabled = false;
		this.newImage.enabled = false;
	}
	
	public void inActivate()
	{
		this.selfButton.interactable = false;
	}
	
	public void unRevealed()
	{
		// Hides everything, including the node image and name text, unlike activate.
		this.inActivate();
		this.disableImage.sprite = null;
		this.nodeImage.sprite = null;
		this.disableImage.enabled = false;
		this.nodeImage.enabled = false;
		this.debugText.enabled = false;
		this.labelImage.enabled = false;
		this.LabelCost.enabled = false;
		this.pinImage.enabled = false;
		this.newImage.enabled = false;
	}
	
	public void setStageData(MissionStageData param)
	{
		this.stageData = param;
		// The name text is written before the state checks, so every state gets it.
		this.debugText.text = stageData.name;
		
		// PLAYED matches none of the inner branches, so its button look is left to Update.
		if(stageData.missionState != MissionStageData.MISSION_STATE.CLEARED)
		{
			if(stageData.missionState == MissionStageData.MISSION_STATE.LOCKED)
			{
				this.inActivate();
			}
			else if(stageData.missionState == MissionStageData.MISSION_STATE.UNLOCKED)
			{
				this.selfButton.interactable = true;
				this.labelButton.enabled = false;
			}
			else if(stageData.missionState == MissionStageData.MISSION_STATE.UNREVEALED)
			{
				// Deactivating the object also stops its Update. ScrollControllerHome already
				// skips unrevealed stages when it builds the list.
				this.gameObject.SetActive(false);
			}

		}
		else if(stageData.missionState == MissionStageData.MISSION_STATE.CLEARED)
		{
			activate();

			rankBase.SetActive(true);

			// A rank with no case here, such as NONE, leaves only the empty badge base showing.
			switch(stageData.clearRank)
			{
				case MissionStageData.CLEAR_RANK.A:
					this.rankA.SetActive(true);
					break;
				
				case MissionStageData.CLEAR_RANK.B	:
					this.rankB.SetActive(true);
					break;
				
				case MissionStageData.CLEAR_RANK.C	:
					this.rankC.SetActive(true);
					break;
				
				case MissionStageData.CLEAR_RANK.S:
					this.rankS.SetActive(true);
					break;
			}
		}
		
		if(category == HomeSceneData.STAGE_MISSION_CATEGORY.CHALLENGE_MISSION)
		{
			// Challenge stages also fill a separate "ChallengeCost" child text through CommonData.
			CommonData.Instance.SetChallengeCostToText(stageData.stageIndex, this.gameObject.FindDeep("ChallengeCost",false).GetComponent<Text>());
		}
		this.LabelCost.text = "" + stageData.unlockCost;
	}
	public void display()
	{
		this.debugText.text = stageData.name;
	}
	
	public void OnClickNodeButton()
	{
		// VR and informer stages always proceed. Challenge stages need unlockCost ≤ currency: with
		// cost 100 and currency 80 the node vibrates and the description overlay runs instead.
		// Other categories do nothing.
		if(category == HomeSceneData.STAGE_MISSION_CATEGORY.VR_MISSION ||
		   category == HomeSceneData.STAGE_MISSION_CATEGORY.INFO_MISSION)
		{
			StartCoroutine("OnClickNodeButtonContinue");
		}
		else if(category == HomeSceneData.STAGE_MISSION_CATEGORY.CHALLENGE_MISSION)
		{
			if(stageData.unlockCost <= CommonData.Instance.currency)
			{
				StartCoroutine("OnClickNodeButtonContinue");
			}
			else
			{
				anim.SetTrigger("Vibration");
				HomeCanvasManager.Instance.StartCoroutine("overlayDescription");
			}
		}
	}

	private void CheckCurrencyForChallengeStage()
	{
	}
	
	private IEnumerator OnClickNodeButtonContinue()
	{
		// Turning off canvas raycasts stops further taps while the transition runs. The 0.5 s wait
		// lets the Selected animation play first.
		stageSelectCanvasRayCaster.enabled = false;
		this.anim.SetTrigger("Selected");
		SoundManager.Instance.ButtonClickedSound();

		HomeCanvasManager.ShowOnlyMissionOnce = false;
		
		yield return new WaitForSeconds(0.5f);
		
		string imgName = string.Empty;

		// A stage with a fixed entry uses it. Otherwise a random key is used, so
		// randomContrastGraph must have string keys "0" to Count-1. Random.Range excludes its
		// upper bound: with Count 3, r is 0, 1 or 2.
		if(HomeSceneData.Instance.contrastGraph.ContainsKey(stageData.sceneName))
		{
			imgName = HomeSceneData.Instance.contrastGraph[stageData.sceneName];
		}
		else
		{
			int r = UnityEngine.Random.Range(0, HomeSceneData.Instance.randomContrastGraph.Count - 0);
			imgName = HomeSceneData.Instance.randomContrastGraph["" + r];
		}
		
		List<string> langstr;

		langstr = this.scenarioString[imgName];

		// Text is set and scenarioObjects replaced only when all four FadeManager text objects
		// exist; otherwise the previous scenarioObjects stays.
		if(FadeManager.Instance.scenarioObj != null && FadeManager.Instance.scenarioUpRightObj != null && 
		   FadeManager.Instance.scenarioRightObj != null && FadeManager.Instance.scenarioLeftObj != null)
		{
			if(imgName == "Loading_Story_01")
			{
				GameObject ssRight = FadeManager.Instance.scenarioRightObj;
				GameObject ssLeft = FadeManager.Instance.scenarioLeftObj;
				
				// Key 0 goes to the left text and any later key to the right one. The stored list
				// is ordered right, then left.
				for(int i = 0; i < langstr.Count; ++i)
				{
					if(i == 0)
					{
						ssLeft.GetComponent<Text>().text = Wire.Util.Localize(langstr[i]);
					}
					else
					{
						ssRight.GetComponent<Text>().text = Wire.Util.Localize(langstr[i]);
					}
				}
				
				HomeSceneData.Instance.scenarioObjects = new List<GameObject>{ssRight, ssLeft};
			}
			else if(imgName == "Loading_Story_02")
			{
				GameObject ss = FadeManager.Instance.scenarioUpRightObj;
				
				ss.GetComponent<Text>().text = Wire.Util.Localize(langstr[0]);
				
				HomeSceneData.Instance.scenarioObjects = new List<GameObject>{ss};
			}
			else
			{
				GameObject ss = FadeManager.Instance.scenarioObj;
				
				ss.GetComponent<Text>().text = Wire.Util.Localize(langstr[0]);
				
				HomeSceneData.Instance.scenarioObjects = new List<GameObject>{ss};
			}
		}
		
		// Array.Find returns null when no sprite has this name, and the loading image is then
		// given a null sprite.
		Sprite sp = System.Array.Find(HomeCanvasManager.Instance.allSprites, sprite => sprite.name.Equals(imgName));
		FadeManager.Instance.nextLoadingImage.sprite = sp;
		
		// The current stage index is recorded before isMissionStateCleared and saveStageStatus are
		// called. Stages not yet cleared are saved as PLAYED with score 0 and rank NONE.
		if(category == HomeSceneData.STAGE_MISSION_CATEGORY.VR_MISSION)
		{
			CommonData.Instance.SetCurrentVRMissionStage(stageData.stageIndex);
		}
		else if(category == HomeSceneData.STAGE_MISSION_CATEGORY.INFO_MISSION)
		{
			CommonData.Instance.SetCurrentInformerMissionStage(stageData.stageIndex);
		}
		else if(category == HomeSceneData.STAGE_MISSION_CATEGORY.CHALLENGE_MISSION)
		{
			CommonData.Instance.SetCurrentChallengeMissionStage(stageData.stageIndex);
		}

		if(CommonData.Instance.isMissionStateCleared() == false)
		{
			CommonData.Instance.saveStageStatus(MissionStageData.MISSION_STATE.PLAYED, 0, MissionStageData.CLEAR_RANK.NONE);
		}

		// The scroll position is saved for this category before the scene transition begins.
		HomeCanvasManager.Instance.view.saveScrollPosition(category);
		HomeCanvasManager.Instance.transitionStartAndGotoScene(stageData.sceneName);

		yield return null;
	}
	
	public void callConfirmDialog()
	{
		// The visible disable overlay decides the path. Without it the tap goes straight to
		// OnClickNodeButton; with it HomeCanvasManager.callConfirmCheck decides, and a false
		// result makes the node vibrate.
		this.view.index = this.stageData.stageIndex;

		if(this.disableImage.enabled == false)
		{
			OnClickNodeButton();
		}
		else
		{
			if(HomeCanvasManager.Instance.callConfirmCheck(this.stageData) == false)
			{
				anim.SetTrigger("Vibration");
			}
		}
	}
	
	public void unlockStageDataState()
	{
		// Changes only the data; the visuals follow on the next Update that reaches the state
		// handling.
		this.stageData.missionState = MissionStageData.MISSION_STATE.UNLOCKED;
	}
	
	public void purgeLock()
	{
		// Like activate, but it also makes the node image and name text visible again, undoing
		// unRevealed.
		this.activate();
		this.disableImage.sprite = null;
		this.disableImage.enabled = false;
		this.nodeImage.enabled = true;
		this.debugText.enabled = true;
		this.labelImage.enabled = false;
		this.LabelCost.enabled = false;
		this.labelButton.enabled = false;
		this.pinImage.enabled = false;
		this.newImage.enabled = false;
	}

	public void StartMissionUnlockAnimation()
	{
		this.inInfoBuyAnim = true;
		this.sinceInfoBuyAnimBegin = 0.0f;

		pinRect = pinImage.gameObject.GetComponent<RectTransform>();
		labelRect = labelImage.gameObject.GetComponent<RectTransform>();

		pinStartPos = pinRect.anchoredPosition;
		labelStartPos = labelRect.anchoredPosition;
		
		// unlock状態にする
		this.stageData.missionState = MissionStageData.MISSION_STATE.UNLOCKED;
	}
	
	private void processInfoBuyAnim()
	{
		// One timer drives all three phases. At t=0.25 the pin has moved (-2.5, +12.5) with alpha
		// 0.75, the label has fallen 50 and swung about +70.7, and the overlay alpha is 0.75.
		sinceInfoBuyAnimBegin += Time.deltaTime;
		
		// まず、ピン
		if(sinceInfoBuyAnimBegin < PinDropTime)
		{
			Vector2 posPin = pinStartPos;
			posPin.x += - 10.0f * sinceInfoBuyAnimBegin;
			posPin.y += 50.0f * sinceInfoBuyAnimBegin;
			
			pinRect.anchoredPosition = posPin;
			
			Color cPin = pinImage.color;
			cPin.a = 1.0f - sinceInfoBuyAnimBegin / LabelFadeTime;
			pinImage.color = cPin;
		}
		else
		{
			pinImage.enabled = false;
		}

		// 次、ラベルをくるくる
		if(sinceInfoBuyAnimBegin < LabelFadeTime)
		{
			Color c = labelImage.color;
			c.a = 1.0f - sinceInfoBuyAnimBegin / LabelFadeTime;
			labelImage.color = c;

			Color cr = LabelCost.color;
			cr.a = 1.0f - sinceInfoBuyAnimBegin / LabelFadeTime;
			LabelCost.color = cr;

			Vector2 pos = labelStartPos;
			pos.y -= sinceInfoBuyAnimBegin * FallSpeed;
			pos.x += SwingRange * Mathf.Sin(sinceInfoBuyAnimBegin / SwingTerm * Mathf.PI * 2);
			
			labelRect.anchoredPosition = pos;
		}
		else
		{
			labelImage.enabled = false;
			// The node becomes pressable only once the label fade ends; from then on Update's
			// selected-state handling (blockMode included) takes over again.
			selfButton.interactable = true;
			inInfoBuyAnim = false;
		}

		// 次、disableImageのfade
		if(sinceInfoBuyAnimBegin < FadeTime)
		{
			Color cDis = disableImage.color;
			cDis.a = 1.0f - sinceInfoBuyAnimBegin / FadeTime;
			disableImage.color = cDis;
		}
		else
		{
			// Once disabled, callConfirmDialog sends taps directly to OnClickNodeButton.
			disableImage.enabled = false;
		}
	}
}
