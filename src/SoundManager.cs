/*
 * Keeps one persistent audio object that loads named music and effect clips into per-group
 * template AudioSources and plays them through its own pools: one looping BGM source, 16 effect
 * sources and 16 voice sources. Callers pass a template such as SE_HIT, and PlayBGM or PlaySE
 * copies its clip into a pooled source instead of playing the template. Each frame Update
 * reapplies the shared SoundVolume mute and levels to the pooled sources and advances the timer
 * that _PlaySE uses to drop quick repeats. The playingBGM flag links PlayBGM to StopBGM and lets a
 * new PlayBGM cancel a fade-out that is still running.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Manage all sounds
/// </summary>
public class SoundManager : MonoBehaviour
{
  /// <summary>
  /// Prefix for the child objects that hold each group's templates; the group name "se" becomes
  /// "SoundGroup_se".
  /// </summary>
  private const string SoundGroupNID = "SoundGroup_";

  [SerializeField]
  private string SoundFolder = string.Empty; // Sound Data Folder

  /// <summary>
  /// Update copies these into the pooled sources every frame; an effect's is scaled by the volume
  /// it was played at.
  /// </summary>
  public SoundVolume volume = new SoundVolume();

  #region BGM

  [System.NonSerialized]
  public AudioSource BGM_HOME0;
  [System.NonSerialized]
  public AudioSource BGM_HOME1;
  [System.NonSerialized]
  public AudioSource BGM_HOME2;
  [System.NonSerialized]
  public AudioSource BGM_HOME3;
  [System.NonSerialized]
  public AudioSource BGM_STAGE;
  [System.NonSerialized]
  public AudioSource BGM_BOSS;
  [System.NonSerialized]
  public AudioSource BGM_RESULT;

  #endregion

  #region Sound Effect

  [System.NonSerialized]
  public AudioSource SE_CLEAR;
  [System.NonSerialized]
  public AudioSource SE_FAIL;
  [System.NonSerialized]
  public AudioSource SE_PLASMA;
  [System.NonSerialized]
  public AudioSource SE_PLASMA_HIT;
  [System.NonSerialized]
  public AudioSource SE_BUTTON;
  [System.NonSerialized]
  public AudioSource SE_RING_TONE;
  [System.NonSerialized]
  public AudioSource SE_ROBOT_BREAK;
  [System.NonSerialized]
  public AudioSource SE_TRANSITION;
  [System.NonSerialized]
  public AudioSource SE_WIPE;
  [System.NonSerialized]
  public AudioSource SE_CLEAR2;
  [System.NonSerialized]
  public AudioSource SE_RANK;
  [System.NonSerialized]
  public AudioSource SE_GAUGE_UP;
  [System.NonSerialized]
  public AudioSource SE_LEVEL_UP;
  [System.NonSerialized]
  public AudioSource SE_HIT;
  [System.NonSerialized]
  public AudioSource SE_BAT;
  [System.NonSerialized]
  public AudioSource SE_DIAMOND04;
  [System.NonSerialized]
  public AudioSource SE_SURPRISED01;
  [System.NonSerialized]
  public AudioSource SE_SURPRISED02;
  [System.NonSerialized]
  public AudioSource SE_TREASURE;
  [System.NonSerialized]
  public AudioSource SE_CELLPHONE;
  [System.NonSerialized]
  public AudioSource SE_INVINCIBLE;
  [System.NonSerialized]
  public AudioSource SE_MAGNET;
  [System.NonSerialized]
  public AudioSource SE_DOGDEFEAT;
  [System.NonSerialized]
  public AudioSource SE_ITEMGET;
  [System.NonSerialized]
  public AudioSource SE_GRASS_BREAK;
  [System.NonSerialized]
  public AudioSource SE_GRASS_CRACK;

  #endregion

  // ボイス 再生するための列挙用変数
  private AudioSource[] SEsources = new AudioSource[16];
  /// <summary>
  /// Volume each effect slot was last played at, matched to SEsources by index; Update multiplies
  /// it by volume.SE, so a slot that has never played stays at 0.
  /// </summary>
  private float[] SEvolumes = new float[16];
  private AudioSource[] VoiceSources = new AudioSource[16];
  /// <summary>
  /// Static, so the cached reference outlives scene loads along with the DontDestroyOnLoad object.
  /// </summary>
  protected static SoundManager instance;

  /// <summary>
  /// The one source that every BGM plays through; a new track replaces the current one instead of
  /// mixing with it.
  /// </summary>
  private AudioSource BGMsource;
  /// <summary>
  /// Clips that PlayVoice picks by index; they are set in the inspector and not loaded in Awake.
  /// </summary>
  public AudioClip[] Voice;
  private AudioClip prevSEClip;
  /// <summary>
  /// Seconds since the last effect was accepted; Update adds deltaTime and _PlaySE resets it to 0.
  /// </summary>
  private float timer;
  private int prevSEIndex = -1;
  /// <summary>
  /// In seconds: a second request for the same clip under 0.2 s after the first is dropped.
  /// </summary>
  private float sameSEInterval = 0.2f;

  // BGMの再生停止用フラグ
  private bool playingBGM = false;

  // Singleton method
  public static SoundManager Instance
  {
    get
    {
      if (instance == null)
      {
        // With no SoundManager in the scene this logs an error and returns null, so callers then
        // get a NullReferenceException.
        instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
        if (instance == null)
        {
          Debug.LogError("SoundManager Instance Error");
        }
      }
      return instance;
    }
  }

  // OnInitialized(AWake)
  void Awake()
  {
    // SoundManagerが存在してるとき
    GameObject[] objs = GameObject.FindGameObjectsWithTag("SoundManager");
    // The tag search also finds this object, so a count above 1 means an earlier manager already
    // exists.
    if (objs.Length > 1)
    {
      // 新しい方のSoundManagerは削除
      Destroy(gameObject);
    }
    else
    {
      // Keeps the manager, its pools and its templates alive across scene loads.
      DontDestroyOnLoad(gameObject);
    }

    // The pools sit on the manager itself, not in a group, so FindAudioSource never returns them,
    // but StopAllSound does stop them.
    BGMsource = base.gameObject.AddComponent<AudioSource>();
    BGMsource.loop = true;

    // SE用AudioSource
    for (int i = 0; i < SEsources.Length; i++)
    {
      SEsources[i] = base.gameObject.AddComponent<AudioSource>();
    }
    // VOICE用AudioSource
    for (int i = 0; i < VoiceSources.Length; i++)
    {
      VoiceSources[i] = base.gameObject.AddComponent<AudioSource>();
    }

    #region Load BGM Data From Resource Forlder

    // BGM
    CreateGroup("bgm");
    // LoadResourcesSound prefixes SoundFolder to each file name, so the folder must be set before
    // each group's loads.
    SoundFolder = "Sound/";

    // Each call adds a template AudioSource with its clip to the "bgm" group object and stores it
    // for callers to pass to PlayBGM.
    BGM_HOME0 = LoadResourcesSound("bgm", "wc2_bgm_home0");
    BGM_HOME1 = LoadResourcesSound("bgm", "wc2_bgm_home1");
    BGM_HOME2 = LoadResourcesSound("bgm", "wc2_bgm_home2");
    BGM_HOME3 = LoadResourcesSound("bgm", "wc2_bgm_home3");
    BGM_STAGE = LoadResourcesSound("bgm", "wc_bgm_stage");
    BGM_BOSS = LoadResourcesSound("bgm", "wc2_bgm_boss");
    BGM_RESULT = LoadResourcesSound("bgm", "wc_bgm_result");
    #endregion

    #region Load Sound Effect From Resource Folder

    // Sound Effect
    CreateGroup("se");
    // Effects live in a subfolder, so the folder is switched before the "se" loads.
    SoundFolder = "Sound/se/";

    SE_CLEAR = LoadResourcesSound("se", "wc_se_clear");
    SE_FAIL = LoadResourcesSound("se", "wc_se_fail");
    SE_PLASMA = LoadResourcesSound("se", "wc_se_plasma");
    SE_PLASMA_HIT = LoadResourcesSound("se", "wc_se_plasmahit");
    SE_BUTTON = LoadResourcesSound("se", "wc_se_button");
    SE_RING_TONE = LoadResourcesSound("se", "Cell_Phone-Ringtone02-1L");
    SE_ROBOT_BREAK = LoadResourcesSound("se", "wc2_se_robotbreak");
    SE_TRANSITION = LoadResourcesSound("se", "wc2_se_transition");
    SE_WIPE = LoadResourcesSound("se", "wc2_se_wipe");
    SE_CLEAR2 = LoadResourcesSound("se", "wc2_se_clear2");
    SE_RANK = LoadResourcesSound("se", "wc2_se_rank");
    SE_GAUGE_UP = LoadResourcesSound("se", "wc2_se_gaugeup");
    SE_LEVEL_UP = LoadResourcesSound("se", "wc2_se_levelup");
    SE_HIT = LoadResourcesSound("se", "wc_se_hit");
    SE_BAT = LoadResourcesSound("se", "wc_se_bat");
    SE_DIAMOND04 = LoadResourcesSound("se", "wc2_se_diamond04");
    SE_SURPRISED01 = LoadResourcesSound("se", "wc2_se_surprised01");
    SE_SURPRISED02 = LoadResourcesSound("se", "wc2_se_surprised02");
    SE_TREASURE = LoadResourcesSound("se", "wc2_se_treasure");
    SE_CELLPHONE = LoadResourcesSound("se", "wc2_se_cellphone");
    SE_INVINCIBLE = LoadResourcesSound("se", "wc_se_invincible");
    SE_MAGNET = LoadResourcesSound("se", "wc_se_magnet");
    SE_DOGDEFEAT = LoadResourcesSound("se", "wc_se_dogdefeat");
    SE_ITEMGET = LoadResourcesSound("se", "wc_se_itemget");
    SE_GRASS_CRACK = LoadResourcesSound("se", "wc2_se_glasscrack");
    SE_GRASS_BREAK = LoadResourcesSound("se", "wc2_se_glassbreak");
    #endregion
  }

  // Update is called once per frame
  void Update()
  {
    // ミュート設定
    BGMsource.mute = volume.Mute;
    // Mute is applied each frame, so toggling volume.Mute affects sounds that are already playing.
    foreach (AudioSource source in SEsources)
    {
      source.mute = volume.Mute;
    }
    foreach (AudioSource source in VoiceSources)
    {
      source.mute = volume.Mute;
    }

    // ボリューム設定
    BGMsource.volume = volume.BGM;
    foreach (AudioSource source in SEsources)
    {
      // For example, volume.SE 0.5 and an effect played at 0.8 give 0.4; this overwrites the raw
      // volume that _PlaySE set.
      source.volume = volume.SE * SEvolumes[System.Array.IndexOf(SEsources, source)];
    }
    foreach (AudioSource source in VoiceSources)
    {
      source.volume = volume.Voice;
    }

    // タイマー
    timer += Time.deltaTime;
  }

  #region Util Method

  // グループ作成
  public bool CreateGroup(string name)
  {
    GameObject group = new GameObject();
    group.name = SoundGroupNID + name;
    // Parenting the group under the manager lets transform lookups find it by name and keeps it
    // alive across loads with the manager.
    group.transform.parent = this.transform;
    return false;
  }

  // グループ取得
  public GameObject GetGroup(string name)
  {
    // GameObject.Find searches the whole scene by name, not just this manager's children.
    return GameObject.Find(SoundGroupNID + name);
  }

  public AudioSource FindAudioSource(string groupName, string soundName)
  {
    // Finds the group among the manager's direct children; a group that CreateGroup never made
    // leaves null here, and the .gameObject access throws.
    GameObject groupObj = transform.FindChild(SoundGroupNID + groupName).gameObject;
    AudioSource[] audioSources = groupObj.GetComponents<AudioSource>();

    foreach (var soundSource in audioSources)
    {
      // Returns the first template on the group whose clip name equals soundName.
      if (soundSource.clip.name == soundName)
      {
        return soundSource;
      }
    }
    return null;
  }

  /// <summary>
  /// Load Sound File From Resource Folder
  /// </summary>
  public AudioSource LoadResourcesSound(string groupName, string fileName)
  {
    // CreateGroup must have been called for groupName first, as Awake does before each block of
    // loads.
    GameObject groupObj = transform.FindChild(SoundGroupNID + groupName).gameObject;
    AudioSource source = groupObj.AddComponent<AudioSource>();
    // Templates never sound by themselves on load; they are played only on request.
    source.playOnAwake = false;

    var clip = CacheLoader.Load<AudioClip>(SoundFolder + fileName);
    source.clip = clip;
    return source;
  }

  // Set BGM Volume
  public void SetVolume(float v)
  {
    // Sets the shared BGM level, which Update copies into the BGM source on the next frame.
    volume.BGM = v;
  }

  // Set AudioSource Volume
  public void SetVolume(AudioSource audioSource, float v)
  {
    // On a pooled source this value lasts only until Update overwrites it next frame; on a
    // template it stays.
    audioSource.volume = v;
  }

  // Stop AudioSource
  public void Stop(AudioSource audioSource)
  {
    audioSource.Stop();
  }

  // Stop AudioSource
  public void Stop(string groupName, string soundName)
  {
    // Only stops the template itself; a copy of its clip playing in a pooled source keeps going.
    AudioSource audioSource = FindAudioSource(groupName, soundName);
    if (audioSource)
    {
      Stop(audioSource);
    }
  }

  /// <summary>
  /// Stop All Sound
  /// </summary>
  public void StopAllSound()
  {
    // Covers the pooled sources on the manager and every template in the groups.
    AudioSource[] sources = transform.GetComponentsInChildren<AudioSource>();
    foreach (var source in sources)
    {
      source.Stop();
    }
  }
  #endregion

  /// <summary>
  /// 再生
  /// </summary>
  public void Play(AudioSource source, bool loop)
  {
    // Plays the given source directly, bypassing the pools and the repeat throttle.
    source.loop = loop;
    source.Play();
  }

  #region BGM

  /// <summary>
  /// BGM 再生
  /// </summary>
  public void PlayBGM(AudioSource source)
  {
    // Setting the flag first lets StopBGM act later and tells a running fade-out to stop.
    playingBGM = true;
    _PlayBGM(source);
  }

  /// <summary>
  /// BGM フェードインしながら再生
  /// </summary>
  public void PlayBGM(AudioSource source, float fadeInterval)
  {
    playingBGM = true;
    // Fades over fadeInterval seconds; with 2 seconds, after 1 second the volume is halfway to its
    // starting level.
    StartCoroutine(_FadeInBGM(source, fadeInterval));
  }

  /// <summary>
  /// BGM フェードインしながら再生(非ループ)
  /// </summary>
  public void PlayBGMWithNoLoop(AudioSource audioSource, float fadeInterval)
  {
    playingBGM = true;
    StartCoroutine(_FadeInBGM(audioSource, fadeInterval, loop:false));
  }

  private void _PlayBGM(AudioSource source, bool loop = true)
  {
    // The same clip still playing is a no-op, so the current music keeps its position and loop
    // setting.
    if (BGMsource.clip == source.clip && BGMsource.isPlaying)
    {
      // 同じBGMなら再生しない
      return;
    }
    BGMsource.loop = loop;
    BGMsource.Stop();
    BGMsource.clip = source.clip;
    BGMsource.Play();
  }
  private IEnumerator _FadeInBGM(AudioSource audioSource, float fadeInterval, bool loop=true)
  {
    // The starting level is the current BGM volume, which Update keeps equal to volume.BGM, so
    // that level is the fade target.
    float volumeOrg = BGMsource.volume;
    BGMsource.volume = 0;
    _PlayBGM(audioSource, loop);
    float time = 0.0f;
    while (time <= fadeInterval)
    {
      // The coroutine resumes after Update each frame, so this lerped value replaces the one
      // Update just wrote.
      BGMsource.volume = Mathf.Lerp(0, volumeOrg, time / fadeInterval);
      time += Time.deltaTime;
      yield return 0;
    }
  }

  /// <summary>
  /// BGM 停止
  /// </summary>
  public void StopBGM()
  {
    // Stopping without arguments still fades, over one second.
    StopBGM(1f);
  }
  /// <summary>
  /// BGM フェード停止
  /// </summary>
  public void StopBGM(float fadeInterval)
  {
    // Without a PlayBGM call since the last stop, there is nothing to stop and the call is
    // ignored.
    if (!playingBGM)
    {
      return;
    }

    playingBGM = false;

    // A zero interval stops at once and skips the coroutine.
    if (fadeInterval == 0f)
    {
      _StopBGM();
      return;
    }
    StartCoroutine(_FadeOutBGM(fadeInterval));
  }
  private void _StopBGM()
  {
    BGMsource.Stop();
    // Clearing the clip means the next PlayBGM never matches it as the same track and always
    // restarts.
    BGMsource.clip = null;
  }
  private IEnumerator _FadeOutBGM(float fadeInterval)
  {
    float volumeOrg = BGMsource.volume;
    float time = 0.0f;
    while (time <= fadeInterval)
    {
      // フェード停止中にSoundManager::PlayBGM()から再生中フラグが立った時はフェード停止を止める
      if (playingBGM)
      {
        // Leaves the clip playing at whatever volume the fade had reached.
        yield break;
      }

      BGMsource.volume = Mathf.Lerp(volumeOrg, 0, time / fadeInterval);
      time += Time.deltaTime;
      yield return 0;
    }
    _StopBGM();
    // Restores the pre-fade level so the next track is not silent.
    BGMsource.volume = volumeOrg;
  }

  /// <summary>
  /// 一時停止
  /// </summary>
  public void PauseBGM()
  {
    BGMsource.Pause();
  }

  /// <summary>
  /// 再開
  /// </summary>
  public void ResumeBGM()
  {
    BGMsource.Play();
  }
  #endregion

  #region SE
  /// <summary>
  /// SE再生(recursion restrict)
  /// </summary>
  public void PlaySE(AudioSource source)
  {
    _PlaySE(source);
  }

  /// <summary>
  /// SE 再生(ループ)
  /// </summary>
  public void PlaySEWithLoop(AudioSource src, float volume=1f)
  {
    // A looping effect keeps its pool slot until StopSE or StopAllSound stops it.
    _PlaySE(src, true, volume);
  }

  private void _PlaySE(AudioSource asource, bool loop = false, float volume = 1f)
  {
    // Only repeats of the same clip are limited; with SE_HIT at 0 s and again at 0.1 s, the second
    // is dropped, and at 0.25 s it plays.
    if (prevSEClip == asource.clip && timer < sameSEInterval)
    { // 再帰呼び出し制限
      return;
    }
    prevSEClip = asource.clip;
    // Any accepted request restarts the timer, whether or not a free slot is found below.
    timer = 0.0f;

    foreach (AudioSource source in SEsources)
    {
      // Takes the first idle slot; when all 16 are busy the effect is silently dropped.
      if (!source.isPlaying)
      {
        source.clip = asource.clip;
        source.loop = loop;
        source.volume = volume;
        // Records the play volume for this slot so Update can scale it by volume.SE.
        SEvolumes[System.Array.IndexOf(SEsources, source)] = volume;
        source.Play();
        return;
      }
    }
  }

  /// <summary>
  /// SE 強制停止
  /// </summary>
  public void StopSE()
  {
    foreach (AudioSource source in SEsources)
    {
      source.Stop();
      // Clearing the clip leaves each slot empty for the next effect.
      source.clip = null;
    }
  }

  /// <summary>
  /// SE 一時停止
  /// </summary>
  public void PauseSE()
  {
    foreach (AudioSource source in SEsources)
    {
      source.Pause();
    }
  }
  /// <summary>
  /// SE 再開
  /// </summary>
  public void ResumeSE()
  {
    foreach (AudioSource source in SEsources)
    {
      // Only a paused source plays on; an idle one keeps still.
      source.UnPause();
    }
  }

  /// <summary>
  /// 電話の着信音
  /// </summary>
  public void PhoneCallSE()
  {
    // Goes through Instance rather than this, so it plays on the surviving manager's templates.
    PlaySE(Instance.SE_RING_TONE);
  }
  #endregion

  #region UI Sound

  /// <summary>
  /// ボタン押した時の音
  /// </summary>
  public void ButtonClickedSound()
  {
    PlaySE(Instance.SE_BUTTON);
  }
  #endregion

  #region Voice
  public void PlayVoice(int index)
  {
    // An index outside the Voice array is ignored instead of throwing.
    if (0 > index || Voice.Length <= index)
    {
      return;
    }

    foreach (AudioSource source in VoiceSources)
    {
      // Voices use their own 16-slot pool and have no repeat throttle; when every slot is busy the
      // request is dropped.
      if (!source.isPlaying)
      {
        source.clip = Voice[index];
        source.Play();
        return;
      }
    }
  }

  public void StopVoice()
  {
    foreach (AudioSource source in VoiceSources)
    {
      source.Stop();
      source.clip = null;
    }
  }
  #endregion
}
//=============================
// ボリューム情報
//=============================
[System.Serializable]
public class SoundVolume
{
  /// <summary>
  /// Holds the levels Update applies each frame; BGM is also set by SetVolume.
  /// </summary>
  public bool Mute;
  public float BGM = 1.0f;
  public float Voice = 1.0f;
  public float SE = 1.0f;
  /// <summary>
  /// Resets the levels to the same defaults as the field initializers and clears Mute.
  /// </summary>
  public void Init()
  {
    BGM = 1.0f;
    Voice = 1.0f;
    SE = 1.0f;
    Mute = false;
  }
}
