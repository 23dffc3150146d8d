/*
 * Counts hits on a robot shield. The first hit that leaves life at 1 or less plays a hitstop, then
 * spawns the damage effect and trigger. Reaching zero plays the break sound, a hitstop, the break
 * effect and trigger. Each sequence runs once.
 */
using UnityEngine;
using System.Collections;

public class RobotShield : MonoBehaviour
{
    [SerializeField] private GameObject arm;
    [SerializeField] private Animator animator;
    [SerializeField] private GameObject damageEffect;
    [SerializeField] private GameObject breakEffect;

    [SerializeField] private int life = 2;
    bool broken = false;
    bool damage = false;

    public void Damaged()
    {
        life -= 1;
        // Example with life 2: the first hit gives 1 and starts the damage sequence. The second
        // gives 0 and starts the break. With life 1, a single hit starts both.
        if (life <= 1 && !damage)
        {
            damage = true;
            // Started by string name, so the coroutine's method name must match.
            StartCoroutine("processDamage");
        }
        if (life <= 0 && !broken)
        {
            broken = true;
            SoundManager.Instance.PlaySE(SoundManager.Instance.SE_ROBOT_BREAK);
            StartCoroutine("processBreak");
        }
    }

    /// <summary>
    /// Slows time to 1% for 0.25 real seconds before the effect. It waits on realtimeSinceStartup
    /// because scaled time barely moves.
    /// </summary>
    IEnumerator processDamage()
    {
        Time.timeScale = 0.01f;
        float pauseEndTime = Time.realtimeSinceStartup + 0.25f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        Time.timeScale = 1;

        Instantiate(damageEffect, transform.position, Quaternion.identity);

        animator.SetTrigger("Damage");
    }

    /// <summary>
    /// Same hitstop, then spawns breakEffect and sets the Break trigger.
    /// </summary>
    IEnumerator processBreak()
    {
        Time.timeScale = 0.01f;
        float pauseEndTime = Time.realtimeSinceStartup + 0.25f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        Time.timeScale = 1;

        Instantiate(breakEffect, transform.position, Quaternion.identity);

        animator.SetTrigger("Break");
    }
}
