/*
 * Pooled meteor enemy. Each time it is enabled it resets its life to 3, gets a random spin and
 * schedules its own recycle after 5 s. A bullet trigger flashes the sprite and subtracts the
 * hero's attack, read from GameData. EnemyHealth then spawns an explosion and recycles the meteor
 * once life reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;


public class Meteor : MonoBehaviour
{
    float enemyLife;
    GameData gameDataRef;

    SpriteRenderer thisRender;

    Rigidbody thisRigid;


	public Material AtlasMaterial;

	public GameObject SlashParticle;
	public GameObject RedExplosion;

    void Awake()
    {
        gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
        thisRender = gameObject.GetComponent<SpriteRenderer>();
        thisRigid = gameObject.GetComponent<Rigidbody>();
    }

    void OnEnable(){
        // Life is reset here rather than in Awake because pooled meteors are re-enabled, not
        // recreated.
        enemyLife = 3;
        // The integer overload of Range gives a z torque between -100 and 99.
        thisRigid.AddTorque(new Vector3(0f, 0f, (float)UnityEngine.Random.Range(-100, 100)));

		Invoke("DestroyOutofScreen", 5f);
    }

    // A meteor shot down early must not be recycled by its old 5 s timer once reused.
    void OnDisable(){
        CancelInvoke("DestroyOutofScreen");
    }



    IEnumerator<float> SpriteFlash()
    {
        // Color components above 1 overbright the sprite, producing two bright and normal pulses
        // 0.02 s apart; reassigning AtlasMaterial then drops the per-instance copy that accessing
        // .material creates.
        thisRender.material.color = new Color(10f, 10f, 10f, 10f);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1f, 1f, 1f, 1f);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(10f, 10f, 10f, 10f);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1f, 1f, 1f, 1f);
        thisRender.material = AtlasMaterial;
        yield return 0f;
    }


    public void EnemyHealth()
    {
		if(enemyLife <= 0)
        {
            thisRender = GetComponent<SpriteRenderer>();
            RedExplosion.Spawn(transform.position, Quaternion.Euler(0f, -180f, 0f));
            thisRender.material = AtlasMaterial;
            gameObject.Recycle();
        }
    }



    private void OnTriggerEnter(Collider other) {
        // Any tag containing Bullet matches here. For example, with HeroAttack at 1, the third hit
        // takes life from 3 to 0.
        if(other.tag.Contains("Bullet"))
        {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            enemyLife -= gameDataRef.HeroAttack;
        }
        // This check runs for every trigger, not only bullets, and does nothing while life is
        // above zero.
        EnemyHealth();
    }

     void DestroyOutofScreen()
    {
        gameObject.Recycle();
    }



}
