/*
 * Draws a beam between the child nodes node0 and node1 with the LineRenderer. It stretches the
 * child collider across the same span. When that collider reports the player, it takes a point of
 * electric damage.
 */
using UnityEngine;

public class ElectricBar : EnemyBase
{

    private ElectricBarCollider ebCollider;

    void Start()
    {
        Setup();
        LineRenderer plasm = gameObject.GetComponent<LineRenderer>();
        Transform node0 = transform.Find("node0");
        Transform node1 = transform.Find("node1");

        plasm.SetPosition(0, node0.localPosition);
        plasm.SetPosition(1, node1.localPosition);

        ebCollider = transform.Find("collider").GetComponent<ElectricBarCollider>();
        ebCollider.SetPosition(node0.position, node1.position);

    }
    public void CollideToPlayer()
    {
        // Contact during the player's no-damage window does nothing.
        if (Life.Instance.IsNoReceievedDamageState())
        {
            return;
        }

        // Star state or a finished stage also blocks the hit. If life is at or below zero after
        // the hit, the electric death is started.
        if (!StarSwitch.Instance.IsStarState() && !ClearJudge.IsStageEnded())
        {
            Life.Instance.DecrementLife(Life.PLAYER_DAMAGE_TYPE.ELECTRIC);
            SoundManager.Instance.PlaySE(SoundManager.Instance.SE_PLASMA_HIT);

            if (Life.Instance.GetLifePoint() <= 0)
            {
                Life.Instance.DeadByElectricBarOn();
            }
        }
    }

    /// <summary>
    /// Empty override, so Vanish leaves the bar active instead of deactivating it as the base does.
    /// </summary>
    public override void Vanish()
    {
    }
}
