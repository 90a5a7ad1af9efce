/*
 * Lets the boss body kill a side part without knowing its type: bossIdentifier chooses the
 * component whose life is set to 0 before its EnemyHealth runs. Values 5, 6 and any others do
 * nothing.
 */
using UnityEngine;

public class BossCommonTrigger : MonoBehaviour
{
    /// <summary>
    /// Must match the part's component: 1 side laser, 2 outer stone, 3 side turret, 4 outer
    /// dropper.
    /// </summary>
    public int bossIdentifier;

    public void KillThis()
    {
        switch (bossIdentifier)
        {
            case 1:
                gameObject.GetComponent<BossSideLaser>().enemyLife = 0;
                gameObject.GetComponent<BossSideLaser>().EnemyHealth();
                break;

            case 2:
                gameObject.GetComponent<BossOuterStone>().enemyLife = 0;
                gameObject.GetComponent<BossOuterStone>().EnemyHealth();
                break;

            case 3:
                gameObject.GetComponent<BossSideTurret>().enemyLife = 0;
                gameObject.GetComponent<BossSideTurret>().EnemyHealth();
                break;

            case 4:
                gameObject.GetComponent<BossOuterDropper>().enemyLife = 0;
                gameObject.GetComponent<BossOuterDropper>().EnemyHealth();
                break;

            case 5:
                break;

            case 6:
                break;
        }
    }
}
