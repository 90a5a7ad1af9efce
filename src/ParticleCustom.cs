/*
 * Turns a destroyed enemy at this object's position into physics debris, coins, pickups, smoke and
 * sound. Each Explode method spawns a fixed set of part prefabs in random right-angle poses, and
 * most then choose a force pattern from damageType. Type 1 throws parts hard to the right with a
 * modest lift, type 2 mostly scatters them gently sideways, and type 3 lofts them high with a
 * smaller rightward push. Types 1 and 3 also drop coins and play the Punch sound. Every Explode
 * method calls SpawnPickUp, which may add life or fuel items.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
 

public class ParticleCustom : MonoBehaviour
{
	/// <summary>
	/// Part prefabs handed to Spawn by the Explode methods. Each spawned copy needs a Rigidbody,
	/// because it gets GetComponent&lt;Rigidbody&gt;().AddForce whenever a damage branch runs.
	/// EnemyHead is reused by the human, unarmed and grenadier sets, and EnemyLegs by the human,
	/// grenadier and warrior sets.
	/// </summary>
	public GameObject EnemyHead;
	public GameObject EnemyGun;
	public GameObject EnemyLegs;
	public GameObject EnemyGrenadeLauncher;
	public GameObject EnemySeniorHead;
	public GameObject EnemySeniorGun;
	public GameObject EnemySeniorLegs;
	public GameObject EnemyDroneRotor;
	public GameObject EnemyDroneBody;
	public GameObject EnemyDroneGun;
	public GameObject EnemyWarriorHead;
	public GameObject EnemyWarriorBlade;
	public GameObject EnemySpiderHead;
	public GameObject EnemySpiderBody;	
	/// <summary>
	/// Parts for ExplodeAssistFX, which takes no damageType and always applies the gentle scatter
	/// force.
	/// </summary>
	public GameObject AssistBody1;
	public GameObject AssistBody2;
	public GameObject AssistBody3;
	public GameObject AssistBody4;
	public GameObject AssistBody5;
	/// <summary>
	/// ExplodeFloatFX spawns two copies of each of these two prefabs, so there are four pieces in
	/// all.
	/// </summary>
	public GameObject EnemyFloatBody1;
	public GameObject EnemyFloatBody2;
	/// <summary>
	/// Smoke effects spawned by the drone, senior and float explosions. Each caller then sets the
	/// emission rate on the spawned copy: 8 for the drone and 25 for the other two.
	/// </summary>
	public GameObject SmokeExplosion;
	public GameObject SmokeExplosion2;
	/// <summary>
	/// Pickup prefabs, all spawned at this object's x and y but at z -0.5 with no rotation. Coin
	/// comes from damage types 1 and 3. Life, BigLife, Fuel and BigFuel come only from SpawnPickUp.
	/// </summary>
	public GameObject Coin;
	public GameObject BigCoin;
	public GameObject Life;
	public GameObject BigLife;
	public GameObject Fuel;
	public GameObject BigFuel;
	
	[MasterCustomEvent]
    public string CustomParticleEvent;
	
	/// <summary>
	/// Every force range is a multiple of one of these two values: horizontal ranges of magx and
	/// vertical ranges of magy. Changing either one rescales all explosions at once.
	/// </summary>
	private int magx = 200;
	private int magy = 300;
	
	void Awake () 
	{
		
	}
	
	/// <summary>
	/// Breaks a human enemy into head, gun and legs. Only types 1 and 3 drop a coin and play Punch.
	/// </summary>
	public void ExplodeHumanFX(int damageType)
	{
		int rot;
		
		// Picks the gun's z rotation. On a coin flip it is -90, 0 or 90 degrees, otherwise 0 or
		// 180. It always lands on a right angle, and 0 is the most likely result (5 in 12).
		if (Random.Range(0,2) == 1)
		{rot = Random.Range(-1,2) * 90;}
		else
		{rot = Random.Range(0,2) * 180;}
		
		// Each part spawns at exactly this object's position. The x and y rotations are 0 or 180
		// degrees and z is -90, 0 or 90. Random.Range with int arguments excludes its upper bound,
		// which is why (0,2) and (-1,2) are used.
		GameObject myHead = EnemyHead.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myGun = EnemyGun.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,rot));
		GameObject myLegs = EnemyLegs.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		
		// Any damageType other than 1, 2 or 3 skips every branch. The parts then stay where they
		// spawned with no force, and there is no coin or sound, but SpawnPickUp still runs.
		if(damageType == 1)
		{
			// The int overload is chosen for x, giving 400 to 799. The float overload is chosen
			// for y, because magy*1.5f is a float, giving 300 to 450 inclusive.
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx  * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			MasterAudio.PlaySound("Punch");
			
			
		} 
		else if(damageType == 2)
		{
			// Random.Range(magy, magy) has equal bounds, so the upward push is always 300. Only
			// the sideways push varies, from -200 to 199.
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			
		}
		else if(damageType == 3)
		{
			// Type 3 trades sideways distance for height: 200 to 399 to the right and 600 to 1199
			// upward.
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2),Random.Range(magy * 2,magy * 4), 0);
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			MasterAudio.PlaySound("Punch");
		}
		// Runs after the forces, so about one explosion in four also drops extra life or fuel
		// pickups.
		SpawnPickUp();
	}
	
	/// <summary>
	/// Same flow as ExplodeHumanFX, but it spawns only the EnemyHead and EnemyGun prefabs. The
	/// damage branches therefore push two parts instead of three, with unchanged force ranges, coin
	/// and sound.
	/// </summary>
	public void ExplodeHumanUnarmedFX(int damageType)
	{
		int rot;
		
		if (Random.Range(0,2) == 1)
		{rot = Random.Range(-1,2) * 90;}
		else
		{rot = Random.Range(0,2) * 180;}
		
		GameObject myHead = EnemyHead.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myGun = EnemyGun.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,rot));
		
		
		if(damageType == 1)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx  * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			MasterAudio.PlaySound("Punch");
			
			
		} 
		else if(damageType == 2)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			
		}
		else if(damageType == 3)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			MasterAudio.PlaySound("Punch");
		}
		SpawnPickUp();
	}

	/// <summary>
	/// Breaks a drone into rotor, body and gun and spawns both smoke effects. It then applies the
	/// same three force patterns, coin and sound as the human version.
	/// </summary>
	public void ExplodeDroneFX(int damageType)
	{
		int rot;
		
		if (Random.Range(0,2) == 1)
		{rot = Random.Range(-1,2) * 90;}
		else
		{rot = Random.Range(0,2) * 180;}
		
		// The rotor keeps x and y at 0 and only flips between 0 and 180 degrees about z. The body
		// and gun can flip on every axis.
		GameObject myRotor = EnemyDroneRotor.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0,0, Random.Range(0,2) * 180));
		GameObject myBody = EnemyDroneBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myGun = EnemyDroneGun.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,rot));
		
		// The emission rate is set right after Spawn, before any force or pickup. This means the
		// smoke runs for every damageType, including values with no branch.
		GameObject mySmoke = SmokeExplosion.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0,0,0));
		mySmoke.GetComponent<ParticleSystem>().emissionRate = 8;
		
		GameObject mySmoke2 = SmokeExplosion2.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0,0,0));
		mySmoke2.GetComponent<ParticleSystem>().emissionRate = 8;
		
		
		if(damageType == 1)
		{
			myRotor.GetComponent<Rigidbody>().AddForce(Random.Range(magx  * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myBody.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			MasterAudio.PlaySound("Punch");
			
			
		} 
		else if(damageType == 2)
		{
			myRotor.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myBody.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			
		}
		else if(damageType == 3)
		{
			myRotor.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myBody.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			MasterAudio.PlaySound("Punch");
		}
		SpawnPickUp();
	}
	
	/// <summary>
	/// Breaks a senior enemy into its own head, gun and legs. Unlike the human version, it drops
	/// three coins on types 1 and 3, plays Long Explosion on type 2, and spawns rate-25 smoke after
	/// SpawnPickUp.
	/// </summary>
	public void ExplodeSeniorFX(int damageType)
	{
		int rot;
		
		if (Random.Range(0,2) == 1)
		{rot = Random.Range(-1,2) * 90;}
		else
		{rot = Random.Range(0,2) * 180;}
		
		GameObject myHead = EnemySeniorHead.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myGun = EnemySeniorGun.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,rot));
		GameObject myLegs = EnemySeniorLegs.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		
		if(damageType == 1)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx  * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			 
			  // The loop runs for i = 1, 2 and 3, so three coins spawn, all at the same point with
			  // the same rotation.
			  for (int i = 1; i <= 3; i++) {
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			}
			MasterAudio.PlaySound("Punch");
			
			
		} 
		else if(damageType == 2)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			// Only this senior explosion plays a sound on type 2; the other methods stay silent on
			// that type.
			MasterAudio.PlaySound("Long Explosion");
			
		}
		else if(damageType == 3)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2),Random.Range(magy * 2,magy * 4), 0);
			 for (int i = 1; i <= 3; i++) {
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			}
			MasterAudio.PlaySound("Punch");
		}
		SpawnPickUp();
		// Smoke comes after SpawnPickUp and outside the branches, so it appears for every
		// damageType.
		GameObject mySmoke = SmokeExplosion.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0,0,0));
		mySmoke.GetComponent<ParticleSystem>().emissionRate = 25;
		
		GameObject mySmoke2 = SmokeExplosion2.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0,0,0));
		mySmoke2.GetComponent<ParticleSystem>().emissionRate = 25;
	}
	
	/// <summary>
	/// Grenadier version: same force, coin and sound handling as ExplodeHumanFX, but the middle
	/// part comes from EnemyGrenadeLauncher instead of EnemyGun.
	/// </summary>
	public void ExplodeGrenadierFX(int damageType)
	{
		int rot;
		
		if (Random.Range(0,2) == 1)
		{rot = Random.Range(-1,2) * 90;}
		else
		{rot = Random.Range(0,2) * 180;}
		
		GameObject myHead = EnemyHead.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myGun = EnemyGrenadeLauncher.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,rot));
		GameObject myLegs = EnemyLegs.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		
		if(damageType == 1)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx  * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			MasterAudio.PlaySound("Punch");
			
			
		} 
		else if(damageType == 2)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			
		}
		else if(damageType == 3)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myGun.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2),Random.Range(magy * 2,magy * 4), 0);
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			MasterAudio.PlaySound("Punch");
		}
		SpawnPickUp();
	}

	/// <summary>
	/// Warrior version: the head comes from EnemyWarriorHead, the middle part from
	/// EnemyWarriorBlade using the random right-angle rot, and the legs from the shared EnemyLegs.
	/// Forces, coin and sound match ExplodeHumanFX.
	/// </summary>
	public void ExplodeWarriorFX(int damageType)
	{
		int rot;
		
		if (Random.Range(0,2) == 1)
		{rot = Random.Range(-1,2) * 90;}
		else
		{rot = Random.Range(0,2) * 180;}
		
		GameObject myHead = EnemyWarriorHead.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myBlade = EnemyWarriorBlade.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,rot));
		GameObject myLegs = EnemyLegs.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		
		if(damageType == 1)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx  * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myBlade.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			MasterAudio.PlaySound("Punch");
			
			
		} 
		else if(damageType == 2)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myBlade.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			
		}
		else if(damageType == 3)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myBlade.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myLegs.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2),Random.Range(magy * 2,magy * 4), 0);
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			MasterAudio.PlaySound("Punch");
		}
		SpawnPickUp();
	}
	
	/// <summary>
	/// Breaks a floating enemy into four pieces, using float ranges that include their upper bound.
	/// Type 1 pushes 400 to 800 right and 300 to 900 up, and type 3 pushes 200 to 400 right and 600
	/// to 1200 up. Both types drop three coins.
	/// </summary>
	public void ExplodeFloatFX(int damageType)
	{
		int rot;
		
		if (Random.Range(0,2) == 1)
		{rot = Random.Range(-1,2) * 90;}
		else
		{rot = Random.Range(0,2) * 180;}
		
		// Float pieces keep x rotation at 0 and vary only y (0 or 180) and z (-90, 0 or 90).
		// Bodies 1 and 3 share one prefab, and bodies 2 and 4 share the other.
		GameObject myBody1 = EnemyFloatBody1.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myBody2 = EnemyFloatBody2.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myBody3 = EnemyFloatBody1.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myBody4 = EnemyFloatBody2.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		
		if(damageType == 1)
		{
			myBody1.GetComponent<Rigidbody>().AddForce(Random.Range(magx  * 2f, magx *4f  ),Random.Range(magy,magy*3f  ), 0);
			myBody2.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2f, magx *4f  ),Random.Range(magy,magy*3f  ), 0);
			myBody3.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2f, magx *4f  ),Random.Range(magy,magy*3f  ), 0);
			myBody4.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2f, magx *4f  ),Random.Range(magy,magy*3f  ), 0);
			for (int i = 1; i <= 3; i++) {
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			}
			
			MasterAudio.PlaySound("Punch");
			
			
		} 
		else if(damageType == 2)
		{
			// The -3f lower bound selects the float overload, so the sideways push covers -600 to
			// 600 inclusive. That is about three times wider than the gentle scatter in the other
			// explosions.
			myBody1.GetComponent<Rigidbody>().AddForce(Random.Range(-3f * magx ,magx * 3 ),Random.Range(magy,magy*3f  ), 0);
			myBody2.GetComponent<Rigidbody>().AddForce(Random.Range(-3f * magx ,magx * 3  ),Random.Range(magy,magy*3f ), 0);
			myBody3.GetComponent<Rigidbody>().AddForce(Random.Range(-3f * magx ,magx * 3 ),Random.Range(magy,magy*3f  ), 0);
			myBody4.GetComponent<Rigidbody>().AddForce(Random.Range(-3f * magx ,magx *  3 ),Random.Range(magy,magy*3f  ), 0);
			
		}
		else if(damageType == 3)
		{
			myBody1.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 1f ,magx * 2f ),Random.Range(magy * 2f,magy * 4f ), 0);
			myBody2.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 1f ,magx * 2f ),Random.Range(magy * 2f,magy * 4f ), 0);
			myBody3.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 1f ,magx * 2f ),Random.Range(magy * 2f,magy * 4f ), 0);
			myBody4.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 1f ,magx * 2f),Random.Range(magy * 2f,magy * 4f), 0);
			for (int i = 1; i <= 3; i++) {
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			}
			MasterAudio.PlaySound("Punch");
		}
		SpawnPickUp();
		// As in the senior version, rate-25 smoke is spawned after the pickups for every
		// damageType.
		GameObject mySmoke = SmokeExplosion.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0,0,0));
		mySmoke.GetComponent<ParticleSystem>().emissionRate = 25;
		
		GameObject mySmoke2 = SmokeExplosion2.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0,0,0));
		mySmoke2.GetComponent<ParticleSystem>().emissionRate = 25;
	}
	
	/// <summary>
	/// Spider version: all five parts use the same independent random rotation formula, with no
	/// separate rot value. The usual three force patterns then apply, with three coins and Punch on
	/// types 1 and 3.
	/// </summary>
	public void ExplodeSpiderFX(int damageType)
	{

		GameObject myHead = EnemySpiderHead.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myBody = EnemySpiderBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		// myArm1 to myArm3 are further copies of EnemySpiderBody, so that one prefab supplies four
		// of the five pieces.
		GameObject myArm1 = EnemySpiderBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myArm2 = EnemySpiderBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myArm3 = EnemySpiderBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		
		
		if(damageType == 1)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx  * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myBody.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myArm1.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myArm2.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			myArm3.GetComponent<Rigidbody>().AddForce(Random.Range(magx * 2, magx *4  ),Random.Range(magy,magy*1.5f  ), 0);
			 for (int i = 1; i <= 3; i++) {
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			}
			MasterAudio.PlaySound("Punch");
			
			
		} 
		else if(damageType == 2)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myBody.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myArm1.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myArm2.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
			myArm3.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
		}
		else if(damageType == 3)
		{
			myHead.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myBody.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myArm1.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myArm2.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			myArm3.GetComponent<Rigidbody>().AddForce(Random.Range(magx ,magx * 2 ),Random.Range(magy * 2,magy * 4 ), 0);
			 for (int i = 1; i <= 3; i++) {
			 Coin.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));
			}
			MasterAudio.PlaySound("Punch");
		}
		SpawnPickUp();
	}
	
	/// <summary>
	/// Spawns four assist parts and always gives each the gentle scatter: -200 to 199 sideways and
	/// exactly 300 up. There is no coin or sound, and pickups may still drop afterwards.
	/// </summary>
	public void ExplodeAssistFX()
	{
		GameObject myBody1 = AssistBody1.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myBody2 = AssistBody2.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myBody3 = AssistBody4.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		GameObject myBody4 = AssistBody5.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0,2) * 180, Random.Range(0,2) * 180,Random.Range(-1,2) * 90));
		
		
		
		myBody1.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
		myBody2.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
		myBody3.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
		myBody4.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * magx,magx),Random.Range(magy,magy), 0);
		
		SpawnPickUp();
		
		
	}
	
	/// <summary>
	/// Rolls random pickups at this object's x and y, at z -0.5. Each Explode method calls it once,
	/// so each explosion gets at most one roll.
	/// </summary>
	void SpawnPickUp()
	{
		
		// The int Range excludes 5 and yields 1 to 4, so pickups drop on one call in four.
		// Otherwise nothing spawns.
		if(Random.Range(1,5) ==1)
		{
		// Yields 1 to 3 items because 4 is excluded. Each item is rolled separately, so a single
		// drop can mix life and fuel.
		int count = Random.Range(1,4);
		for (int i = 1; i <= count ; i++) 
				{
				// Range(1,3) yields 1 or 2, giving even odds between a life item and a fuel item.
				if (Random.Range(1,3)==1)
				{
				// Range(1,20) yields 1 to 19, so the big variant appears once in 19 rolls and the
				// normal one otherwise.
				if (Random.Range(1,20)==1)
				{BigLife.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));}
				else
				{Life.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));}
				}
				else
				{
				// The fuel branch uses the same 1-in-19 odds for the big variant as the life
				// branch.
				if (Random.Range(1,20) == 1)
				{BigFuel.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));}
				else
				{Fuel.Spawn(new Vector3(transform.position.x, transform.position.y,-0.5f), Quaternion.Euler(0, 0,0 ));}
					}
				}
		}
		
	}
}
