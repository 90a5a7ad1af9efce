/*
 * Spawns pooled smoke and flame, stops each, and checks how long it stays and that the pool reuses
 * it. The flame test also stops twice, to show that the pool receives it only once.
 */
using UnityEngine;
using Xunit;

/// <summary>The smoke of a dying enemy and the flame of a fire trap go back to their pools.</summary>
public class TrailTests
{
    [Fact]
    public void StoppedSmokeFadesThenReturnsToItsPool()
    {
        Game.Play();
        GameObject prefab = Game.Pool.SmokeFX;
        GameObject smoke = prefab.Spawn(Vector3.zero, Quaternion.identity);
        ParticleSystem particles = smoke.GetComponent<ParticleSystem>();
        particles.startLifetime = 0;

        smoke.GetComponent<SmokeTrail>().SmokeTrailStop();
        // Emission stops at once. The smoke is still active at 1.9 s and gone by 2.1 s.
        Assert.False(particles.enableEmission);
        Game.Do("wait 1.9");
        Assert.True(smoke.activeInHierarchy);
        Game.Do("wait 0.2");
        Assert.False(smoke.activeInHierarchy);
        // The pool hands back the same smoke instance.
        Assert.Same(smoke, prefab.Spawn(Vector3.zero, Quaternion.identity));
    }

    [Fact]
    public void AStoppedFlameLeavesItsTrapAtOnceAndReturnsToItsPoolOnce()
    {
        Game.Play();
        GameObject prefab = Game.Pool.BurningFire;
        GameObject trap = new GameObject("Trap");
        GameObject flame = prefab.Spawn(Vector3.zero, Quaternion.identity);
        flame.transform.SetParent(trap.transform);

        BurningFire fire = flame.GetComponent<BurningFire>();
        // The flame is stopped twice, and both calls must act as one.
        fire.FireTrailStop();
        fire.FireTrailStop();
        // The flame leaves its trap at once, without waiting for the fade.
        Assert.Null(flame.transform.parent);
        Assert.Equal(0, trap.transform.childCount);
        Game.Do("wait 1.1");
        Assert.False(flame.activeInHierarchy);

        GameObject again = prefab.Spawn(Vector3.zero, Quaternion.identity);
        Assert.Same(flame, again);
        // The reused flame has emission on again.
        Assert.True(again.GetComponent<ParticleSystem>().enableEmission);
        // The next spawn is a different object, so the flame went into the pool only once.
        Assert.NotSame(flame, prefab.Spawn(Vector3.zero, Quaternion.identity));
    }
}
