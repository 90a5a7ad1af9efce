using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    /// <summary>A boss put into the run, built from its parts.</summary>
    static BossParent Boss()
    {
        Game.Play();
        Game.Do("wait 0.5");
        GameObject prefab = Game.Find<PlatformSpawner>("Platform Spawner").Boss;
        BossParent boss = prefab.Spawn(new Vector3(8, 6, -0.3f), Quaternion.identity).GetComponent<BossParent>();
        Game.Do("wait 0.1");
        return boss;
    }

    [Fact]
    public void ADeadSidePartLeavesTheBossWithinHalfASecond()
    {
        BossParent boss = Boss();
        int parts = boss.transform.childCount;
        MonoBehaviour side = boss.GetComponentsInChildren<MonoBehaviour>()
            .First(b => b is BossSideLaser || b is BossSideTurret);

        side.GetComponent<BossCommonTrigger>().KillThis();
        Game.Do("wait 0.5");

        Assert.NotSame(boss.transform, side.transform.parent);
        Assert.False(side.gameObject.activeInHierarchy);
        Assert.Equal(parts - 1, boss.transform.childCount);
    }
}
