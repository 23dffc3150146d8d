/*
 * Plays the home screen, talk scenes, the ending and the debug scene from start to finish. Every
 * test resets through Fresh.Start, often by way of Home, which seeds PlayerPrefs before loading
 * the scene. The tests then drive the game by invoking buttons' onClick listeners, holding mouse
 * or key input for single frames, and advancing time with Engine.Run or Engine.Step. They check
 * the currency, saved PlayerPrefs strings, the loaded scene name, and the engine log lines written
 * for sound, social, URL and analytics output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The home jobs, played through the host's Home, talk and debug scene setups.</summary>
public class HomeTests
{
	/// <summary>Presses the n-th active button of that name and lets its slides finish.</summary>
	static void Press(string name, int nth = 1)
	{
		// Which button counts as the n-th follows the order of FindObjectsOfType, and ElementAt
		// throws when there are fewer matches.
		Object.FindObjectsOfType<Button>().Where(b => b.name == name).ElementAt(nth - 1).onClick.Invoke();
		Engine.Run(1.5f);
	}

	static void Tap()
	{
		// The button is held for one frame and released in the next, so a script that polls input
		// sees a press and then a release.
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	/// <summary>The Android back key for one frame: the quit dialog opens.</summary>
	static void Back()
	{
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		// The key is released without another step, so the next frame the test runs sees it up
		// again.
		Input.SetKey(KeyCode.Escape, false);
		Assert.True(DialogManager.Instance.HasOpenDialog);
	}

	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	/// <summary>Home with these diamonds and a stage's saved state, the info list open (event 2) and both tutorials seen.</summary>
	static void Home(int diamonds, string scene = "-", int state = 0)
	{
		Fresh.Start();
		foreach (string k in new[] { "Event0", "Event1", "Event2", "HomeVRFirstVisit", "HomeInfoFirstVisit" }) PlayerPrefs.SetInt(k, 1);
		// With the default scene "-", the state goes under an unused key. The value uses the saved
		// state,score,rank format.
		PlayerPrefs.SetString(scene, state + ",0,0");
		PlayerPrefs.SetInt("Currency", diamonds);
		Fresh.Load("Home");
		Engine.Run(1f);
	}

	[Fact]
	public void HomeShowsTheCurrencyPlaysTheHomeMusicAndTheCatWalks()
	{
		Home(300);
		// The currency text shows the seeded PlayerPrefs value.
		Assert.Equal("300", Text("CurrencyText"));
		Assert.Contains("[sound] wc2_bgm_home0 (loop)", Fresh.Log);
		Assert.Equal("walk", GameObject.Find("PlayerCatHome").GetComponent<SkeletonAnimation>().AnimationName);
		Assert.Same(GameObject.Find("ArrowUp"), HomeCanvasManager.Instance.ArrowUpButton.gameObject);
		Fresh.Log.Clear();
		Fresh.Load("Home");	// Home again: its StopAllSound stops home0, which must then play again
		Assert.Contains("[sound] wc2_bgm_home0 (loop)", Fresh.Log);
	}

	[Fact]
	public void ResumedEffectsArePausedOnesOnlyAndTheStagePopupPausesTime()
	{
		Home(0);
		SoundManager sm = SoundManager.Instance;
		sm.PlaySE(sm.SE_BUTTON);
		sm.PlaySE(sm.SE_HIT);
		// SE_HIT finishes within these 1.5 seconds, so it is not among the sounds PauseSE pauses.
		Engine.Run(1.5f);
		sm.PlaySEWithLoop(sm.SE_MAGNET);
		sm.PauseSE();
		Fresh.Log.Clear();
		sm.ResumeSE();
		// Only the looping magnet effect, which was paused, starts again.
		Assert.DoesNotContain("[sound] wc_se_hit", Fresh.Log);
		Assert.Contains(sm.GetComponents<AudioSource>(), s => s.isPlaying && s.clip == sm.SE_MAGNET.clip);
		HomeCanvasManager.Instance.stagePopupAppear();
		Engine.Run(0.6f);
		// The popup has appeared within 0.6 seconds, and it holds time at scale 0.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(HomeCanvasManager.Instance.anyFlag);
	}

	[Fact]
	public void TheInfoTutorialShowsItsSevenLinesThenFreesTheInfoList()
	{
		Fresh.Start();
		foreach (string k in new[] { "Event0", "Event1", "Event2" }) PlayerPrefs.SetInt(k, 1);
		Fresh.Load("Home");
		Engine.Run(1f);
		Press("InfoMissionButton");
		// Six taps step the tutorial to talk06, and the seventh tap ends it.
		for (int i = 0; i < 6; i++) Tap();
		Engine.Run(3f);
		Assert.Equal(Wire.Util.Localize("tutorial01:talk06"), Text("InfomerDescriptionTutorial"));
		Tap();
		Engine.Run(3f);
		Assert.Equal(1, PlayerPrefs.GetInt("HomeInfoFirstVisit"));
		// Ending the tutorial saves the first visit and frees every list node from blockMode.
		Assert.All(Object.FindObjectsOfType<Node>(), n => Assert.False(n.blockMode));
	}

	[Fact]
	public void ListsShowOneAtATimeAndRestoreTheSavedPosition()
	{
		Home(0);
		HomeCanvasManager h = HomeCanvasManager.Instance;
		// The position is saved before the list opens, because opening the list is what restores
		// it.
		PlayerPrefs.SetFloat("INFO_MISSION_SELECTED_POSITION", 120f);
		Press("VRMissionButton");
		Assert.True(h.contentVR.activeSelf && !h.contentInfo.activeSelf && !h.contentChallenge.activeSelf);
		Press("ReturnButton");
		Press("InfoMissionButton");
		Assert.True(h.contentInfo.activeSelf && !h.contentVR.activeSelf);
		// Opening the info list restores the saved scroll position of 120.
		Assert.Equal(120f, h.infoTransform.anchoredPosition.y);
	}

	[Fact]
	public void BuyingAnInformerStageSpendsItsCostAndSavesItUnlocked()
	{
		Home(12000, "Stage_Informer_2", 1);
		Press("InfoMissionButton");
		// With these diamonds, pressing the second label only shows the failed-purchase text.
		Press("Label", 2);
		Assert.Equal(Wire.Util.Localize("purchase:fail"), Text("InfomerDescription"));
		Engine.Run(1f);
		Press("Label");
		Press("BuyButton");
		// Buying stage 1 takes 12000 down to 2000, a cost of 10000, and its saved state becomes 2.
		Assert.Equal(2000, CommonData.Instance.currency);
		Assert.StartsWith("2,", PlayerPrefs.GetString("Stage_Informer_1"));
		Node node = Object.FindObjectsOfType<Node>().First();
		Assert.Equal(MissionStageData.MISSION_STATE.UNLOCKED, node.stageData.missionState);
		node.blockMode = true;	// the unlock has played: the list's block holds again
		Engine.Step();
		Assert.False(node.GetComponent<Button>().interactable);
	}

	[Fact]
	public void TheCheatSetsDiamondsAndALevelUpOpensThePopUp()
	{
		Fresh.Start();
		Fresh.Load("PlayerPrefsCheat");
		// The cheat button reads the field's text when it is pressed.
		GameObject.Find("DiamondInputField").GetComponent<InputField>().text = "5000";
		Press("DiamondButton");
		Assert.Equal(5000, CommonData.Instance.currency);
		GameObject.Find("GrowthPointInputField").GetComponent<InputField>().text = "1000";
		Press("GrowthPointButton");
		// 1000 growth points are more than level 2 and level 3 need, so the level rises and the
		// level-up popup opens.
		Assert.True(CommonData.Instance.GetPlayerLevel() > 1);
		Assert.True(Object.FindObjectOfType<LvUpPopUp>().IsOpen());
	}

	[Fact]
	public void AnUnlockedNodeShowsTheLoadingScreenAndATapStartsItsStage()
	{
		Home(0, "Stage_Informer_1", 2);
		Press("InfoMissionButton");
		Press("Node(Clone)");
		// Four seconds are enough for the loading screen to show its tap prompt.
		Engine.Run(4f);
		Assert.True(GameObject.Find("TapToStartImage").activeSelf);
		Tap();
		Engine.Step();
		Assert.Equal("Stage_Informer_1", Application.loadedLevelName);
		// Starting the stage rewrites its saved state from 2 to 3.
		Assert.StartsWith("3,", PlayerPrefs.GetString("Stage_Informer_1"));
	}

	[Fact]
	public void ATalkSceneCompletesItsEventStoresItsTreasureAndGoesHome()
	{
		Fresh.Start();
		Fresh.Load("Event_01");
		// The loop taps once a second until Home loads, at most ten times, so a talk that never
		// ends fails the test instead of looping forever.
		for (int i = 0; i < 10 && Application.loadedLevelName != "Home"; i++) {
			Engine.Run(1f);
			Tap();
		}
		Engine.Run(3f);
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.True(EventController.Instance.IsEventCompleted(1));
		// Event 1 stores the treasure at index 0.
		Assert.Equal("1", HomeSceneData.Instance.treasureStockGet()[0]);
	}

	[Fact]
	public void TheEndingCompletesEvent17AndEvent18IsNext()
	{
		Fresh.Start();
		// Events 0 to 16 and event 20 are marked completed and event 17 is not, so after the
		// ending completes 17, event 18 is the one picked.
		for (int i = 0; i <= 20; i++) if (i < 17 || i == 20) PlayerPrefs.SetInt("Event" + i, 1);
		Fresh.Load("Ending");
		Tap();
		Engine.Step();
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.Equal("Event_18", EventController.Instance.GetEventSceneName());
	}

	[Fact]
	public void ThePhoneCallTalkFadesOutForTwoSecondsAfterItsLastTap()
	{
		Fresh.Start();
		Fresh.Load("Event_18");
		Engine.Run(4.5f);
		Press("InfoMissionButton");
		// Each line waits 4.2 seconds before it reads the next tap
		for (int i = 0; i < 6; i++) {
			Tap();
			// Each wait of 4.5 seconds is longer than the 4.2-second line delay, so every tap is
			// read.
			Engine.Run(4.5f);
		}
		Tap();
		Engine.Run(1f);
		// One second after the last tap the fade is still running, and by 2.5 seconds Home has
		// loaded.
		Assert.Equal("Event_18", Application.loadedLevelName);
		Engine.Run(1.5f);
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.True(EventController.Instance.IsEventCompleted(18));
	}

	[Fact]
	public void TheTVAdAndTheTweetAddDiamondsAndEscapeOpensTheQuitDialog()
	{
		Home(0);
		AdvertisingTV.Instance.PlayAd();
		// The stub reports the ad's Finished result one frame later, so a step is needed before
		// the reward of 10 diamonds shows.
		Engine.Step();
		Assert.Equal(10, CommonData.Instance.currency);
		Object.FindObjectOfType<WebTwitter>().OnClickButton();
		Engine.Step();
		// The tweet adds another 10 diamonds.
		Assert.Equal(20, CommonData.Instance.currency);
		typeof(Advertisement).GetProperty("isInitialized").SetValue(null, false);	// no video ready
		AdvertisingTV.Instance.PlayAd();
		// When no video plays, the sound manager stays active.
		Assert.True(SoundManager.Instance.gameObject.activeSelf);
		Back();
		DialogManager.Instance.Answer(false);
		// Answering no to the quit dialog requests no quit.
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void YesInTheQuitDialogQuitsAndAnUnansweredOneCloses()
	{
		Home(0);
		Back();
		// A dialog left unanswered for 3.5 seconds closes by itself.
		Engine.Run(3.5f);
		Assert.False(DialogManager.Instance.HasOpenDialog);
		Back();
		DialogManager.Instance.Answer(true);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TheSocialPanelSignsInShowsAchievementsAndTheLeaderboardAndSignsOut()
	{
		Home(0);
		HomeCanvasManager h = HomeCanvasManager.Instance;
		// The crown is stocked before sign-in, and signing in sends its achievement again.
		PlayerPrefs.SetString(HomeSceneData.TREASURE_KEY, "1,0,0,0,0,0,0,0,0,1,0,0");
		Press("SocialButton");
		Assert.True(h.SocialLoginPanel.activeSelf);
		Press("LoginButton");
		Assert.True(Social.localUser.authenticated && h.SocialButton.activeSelf && !h.SocialLoginPanel.activeSelf);
		Assert.Contains("[social] achievement ACHIEVEMENT_ID_09 100", Fresh.Log);	// the stocked crown is resent
		// Each panel button closes the panel, so SocialButton is pressed again before the next
		// one.
		Press("SocialButton");
		Press("AchievementButton");
		Press("SocialButton");
		Press("RankingButton");
		Assert.Contains("[social] achievements shown", Fresh.Log);
		Assert.Contains("[social] leaderboard shown", Fresh.Log);
		Press("SocialButton");
		Press("LogOut");
		Assert.False(Social.localUser.authenticated);
		Press("SocialButton");
		// After logging out, SocialButton opens the login panel instead of the button panel.
		Assert.True(h.SocialLoginPanel.activeSelf && !h.SocialButtonPanel.activeSelf);
	}

	[Fact]
	public void HomeShowsTheStockedTreasuresAndItsInstrumentsPickTheMusic()
	{
		Fresh.Start();
		PlayerPrefs.SetString(HomeSceneData.TREASURE_KEY, "1,0,1,1,0,0,0,0,1,0,0,0");	// fish, white cat, piano, contrabass
		Fresh.Load("Home");
		foreach (string t in new[] { "FishFigure", "WhiteCatPosition", "GrandPiano", "Contrabass" }) Assert.NotNull(GameObject.Find(t));
		foreach (string t in new[] { "BlackCatPosition", "TutanNyamen", "Trumpet", "Crown", "Chair" }) Assert.Null(GameObject.Find(t));
		Assert.Contains("[sound] wc2_bgm_home2 (loop)", Fresh.Log);
		// No other home track plays, even for a moment.
		Assert.DoesNotContain(Fresh.Log, l => l.StartsWith("[sound] wc2_bgm_home") && !l.Contains("home2"));
	}

	[Fact]
	public void ThePuzzleButtonsOpenTheStore()
	{
		Home(0, "Stage_Informer_7", 1);
		Press("PuzzqueButton");
		Assert.Contains("[url] " + Wire.Define.STORE_URL, Fresh.Log);
		Press("InfoMissionButton");
		Press("PuzzqueIcon");
		// The list's icon opens a different Play store link and also logs a Flurry event.
		Assert.Contains(Fresh.Log, l => l.StartsWith("[url] https://play.google.com/store/") && l != "[url] " + Wire.Define.STORE_URL);
		Assert.Contains("Flurry event: Home_Information_PUZZQUE_Tap", Fresh.Log);
	}
}
