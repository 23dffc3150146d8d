/*
 * Animates each direct child (one per character) by sliding it from an offset and scaling it, with
 * characters staggered over a shared progress value from 0 to 1. Awake records each child's
 * anchored position and scale. Play starts a coroutine that advances progress once or in a loop.
 * While isPlaying is set, Update maps progress through SeparationRate and the two curves onto
 * every child. Inactivate restores positions, sets scale to scaleFrom and zeroes progress before
 * stopping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextImageAnimation : MonoBehaviour
{
    public enum ANIMATION_PATTERN
    {
        PATTERN01
    }

    public enum ANIMATION_STYLE
    {
        ONCE,
        LOOP
    }

    [SerializeField]
    private ANIMATION_PATTERN animationPattern;

    [SerializeField]
    private ANIMATION_STYLE animationStyle;

    [SerializeField]
    private float delay;

    [SerializeField]
    private float loopDelay;

    /// <summary>
    /// Seconds for progress to go from 0 to 1: each frame adds Time.deltaTime / duration, so 1.0 at
    /// 60 fps takes about 60 frames.
    /// </summary>
    [SerializeField]
    private float duration = 1.0f;

    /// <summary>
    /// Offsets added to each child's recorded anchored position, not absolute positions; with both
    /// zero the children stay in place.
    /// </summary>
    public Vector2 positionFrom = Vector2.zero;
    public Vector2 positionTo = Vector2.zero;

    public AnimationCurve positionAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);

    // progressの値によらず全文字移動を終了するまでの時間（progress単位）
    public float positionSeparation = 0.5f;

    /// <summary>
    /// Uniform x and y scale at progress 0; the default 0 keeps characters invisible until they
    /// grow, and it replaces the child's own scale rather than multiplying it.
    /// </summary>
    public float scaleFrom;
    public float scaleTo = 1f;

    public AnimationCurve scaleAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);

    // progressの値によらず全文字スケール変化を終了するまでの時間（progress単位）
    public float scaleSeparation = 0.5f;

    /// <summary>
    /// Parallel lists filled once in Awake in child order, so index i of each refers to the same
    /// child and children added later are not animated.
    /// </summary>
    List<GameObject> textImages;
    List<Vector2> initPositions;
    List<Vector3> initScales;

    float progress;
    bool isPlaying;
    Coroutine playCoroutine;

    void Awake()
    {
        textImages = new List<GameObject>();
        initPositions = new List<Vector2>();
        initScales = new List<Vector3>();

        foreach (Transform textImage in transform)
        {
            textImages.Add(textImage.gameObject);
            initPositions.Add(textImage.GetComponent<RectTransform>().anchoredPosition);
            initScales.Add(textImage.localScale);
        }
    }

    void Update()
    {
        if (isPlaying)
        {
            for (int i = 0; i < textImages.Count; i++)
            {
                updatePosition(i);
                updateScale(i);
            }
        }
    }

    public void Activate()
    {
        Play();
    }

    public void Inactivate()
    {
        reset();
        Stop();
    }

    void updatePosition( int idx )
    {
        // Index is 0-based here, so the first character starts at once and the last ends at progress 1.
        float offsetRate = positionAnimationCurve.Evaluate(SeparationRate(progress, idx, textImages.Count, positionSeparation));
        // Blend with the curve's output, which can leave 0..1 if the curve overshoots; e.g.
        // positionFrom (0,-50), positionTo zero and rate 0.5 give offset (0,-25).
        var position = ( positionTo - positionFrom ) * offsetRate + positionFrom;

        textImages[ idx ].GetComponent<RectTransform>().anchoredPosition = initPositions[ idx ] + position;
    }

    void updateScale( int idx )
    {
        float scaleRate = scaleAnimationCurve.Evaluate(SeparationRate(progress, idx, textImages.Count, scaleSeparation));
        var scale = ( scaleTo - scaleFrom ) * scaleRate + scaleFrom;

        textImages[ idx ].transform.localScale = new Vector3( scale, scale, 1 );
    }

    void resetPosition( int idx )
    {
        textImages[ idx ].GetComponent<RectTransform>().anchoredPosition = initPositions[ idx ];
    }

    void resetScale( int idx )
    {
        // Uses scaleFrom, the progress-0 pose, not the scale recorded in Awake.
        textImages[ idx ].transform.localScale = new Vector3( scaleFrom, scaleFrom, 1 );
    }

    void reset()
    {
        for (int i = 0; i < textImages.Count; i++)
        {
            resetPosition( i );
            resetScale( i );
        }

        progress = 0;
    }

    public void Play()
    {
        // Stopping first keeps only one coroutine running; progress is not reset, so a ONCE run
        // already at 1 animates again only after Inactivate.
        Stop();
        switch ( animationStyle )
        {
            case ANIMATION_STYLE.ONCE:
                playCoroutine = StartCoroutine(PlayOnceCoroutine());
                break;
            case ANIMATION_STYLE.LOOP:
                playCoroutine = StartCoroutine(PlayLoopCoroutine());
                break;
        }
    }

    public void Stop()
    {
        if (playCoroutine != null)
        {
            StopCoroutine(playCoroutine);
        }
        isPlaying = false;
        playCoroutine = null;
    }

    void modifyText(int idx)
    {
        switch ( animationPattern )
        {
            case ANIMATION_PATTERN.PATTERN01:
                pattern01( idx );
                break;
        }
    }

    void pattern01( int idx )
    {
        textImages[ idx ].transform.localScale = new Vector3( 0.8f, 0.8f, 1 );
    }

    IEnumerator PlayOnceCoroutine()
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        // Play has stopped any earlier run, so only this run goes on after the delay.
        if (isPlaying)
        {
            yield break;
        }
        isPlaying = true;

        while (progress < 1)
        {
            // The last step can push progress past 1; SeparationRate clamps, so every character
            // still reaches its end pose before progress is pinned to 1.
            progress += Time.deltaTime / duration;
            yield return null;
        }
        isPlaying = false;
        progress = 1;
    }

    IEnumerator PlayLoopCoroutine()
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        if (isPlaying)
        {
            yield break;
        }
        isPlaying = true;

        while (true)
        {
            progress += Time.deltaTime / duration;
            if (progress > 1)
            {
                // The overshoot is kept, e.g. 1.03 becomes 0.03; isPlaying stays true during
                // loopDelay, so Update keeps drawing that wrapped value and characters hold near
                // their start pose.
                progress--;
                yield return new WaitForSeconds(loopDelay);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Character n of N (counted from 0) begins at progress n*s/N and rises over a window of s/N+1-s.
    /// With N=4 and s=0.5, character 0 runs from 0 to 0.625 and character 3 from 0.375 to 1.
    /// </summary>
    private static float SeparationRate(float progress, int currentCharacterNumber, int characterNumber, float separation)
    {
        // Separation 0 gives every character the same 0..1 window; separation 1 gives each a
        // window of 1/N in turn, e.g. with N=4 character 2 runs from 0.5 to 0.75.
        return Mathf.Clamp01((progress - currentCharacterNumber * separation / characterNumber) / (separation / characterNumber + 1 - separation));
    }
}
