using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds one vertical stack of pooled ground pieces under this object and recycles them once the
/// stack falls 15 units behind the camera. A carrier stack can drop its top piece when it meets an
/// obstacle.
/// </summary>
public class PlatformRandomParent : MonoBehaviour {


	// References ==========
	private GameData gameDataRef;
	public GameObject gameManagerRef;
	private GameObject cam;

	// Variables ==========

	// Counting the child in Spawned objects
	public static int ObjectTotalHeight;
	/// <summary>
	/// Public field, but the spawn methods take their own fullLength parameter, which hides this
	/// field inside them.
	/// </summary>
	public int fullLength;

	//
	private bool canDrop = true;
	/// <summary>
	/// Effect spawned at the dropped piece when a carried load is released.
	/// </summary>
	public GameObject puff;
	private bool isCarrying = true;

	// Chances of spawning randomly
	public List<GameObject> groundArrayList;

	public GameObject GroundTop;
	public GameObject GroundMid;
	public GameObject Bush;
	public GameObject Stone1;
	public GameObject Stone2;
	public GameObject Crate;
	public GameObject Chest;
	public GameObject BombCrate;
	public GameObject EnemyTurret;


	/// <summary>
	/// References are taken in Awake, so they are already set when OnEnable runs, including on
	/// reuse from the pool.
	/// </summary>
	void Awake () 
	{
		// Getting References
		gameDataRef = gameManagerRef.GetComponent<GameData>();
		cam = GameObject.Find ("Main Camera");
		groundArrayList = new List<GameObject>();
	}

	void OnEnable() 
	{
		// Checks once a second, starting after 2 seconds, whether the stack has scrolled off
		// screen.
		InvokeRepeating ("DestroyOutofScreen", 2.0f, 1.0f);

		// Chances to appear, filled afresh on each enable so a reused stack keeps 100 entries
		groundArrayList.Clear();
		ChanceToAppear(GroundMid, 80);
		ChanceToAppear(Stone1, 4);
		ChanceToAppear(Stone2, 4);
		ChanceToAppear(Crate, 4);
		ChanceToAppear(Chest, 4);
		ChanceToAppear(BombCrate, 4);
		// Reset on every enable, because a pooled stack may be reused after it has already dropped
		// its load.
		canDrop = true;
		isCarrying = true;

	}

	/// <summary>
	/// Adds groundObject max times, so its chance of being picked is max divided by the list size.
	/// For example, GroundMid gets 80 of 100 entries.
	/// </summary>
	void ChanceToAppear (GameObject groundObject, int max) 
	{
		// This loop adds 'max' entries of the object to groundArrayList
		for (int i = 1; i <= max; i++) 
		{
			groundArrayList.Add (groundObject);
		}
	}

	/// <summary>
	/// Builds fullLength pieces, one unit apart, upward from this object's position, with index 0
	/// at the bottom. About half the stacks use the mixed "holes" layout and the rest use the
	/// turret layout.
	/// </summary>
	public void SpawnRandomGround (int fullLength)
	{
		// Ground with holes
		int layoutRoll = Random.Range (1,100);
		// Random.Range with int arguments excludes the max, so layoutRoll is 1..99 and this branch is
		// taken with 49 of 99 values.
		if (layoutRoll < 50) 
		{

			// For loop length with vertical height
			GameObject randomGround;
			// Stays true until a GroundTop has been placed below the top. After that, the top slot
			// and slot 1 avoid the GroundMid entries.
			bool TopRemoved = true;

			// Slot order matters. The slot below the top and slot 0 can set TopRemoved, and the
			// checks for the top slot and slot 1 read it later in the same loop.
			for (int i = 0; i <= fullLength-1; i++) 
			{
				// TopGround Object Spawn
				if (i == fullLength-1) 
				{
					// 'Top ground' without random
					if (TopRemoved == false) 
					{
						// 'Top ground' with random
						// Spawning random GameObjects by Random count!
						randomGround = groundArrayList[Random.Range(81,groundArrayList.Count)]; // Don't Spawn 'Top ground' here
					} 
					else 
					{
						// Normal top cap when no early GroundTop was placed.
						randomGround = GroundTop;
					}
					// Spawning 'Random ground' GameObject
					// randomGround is a variable,to see which GameObject is Spawned at that moment
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));

					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);

				}

				// 'Middile & Top Ground' BEFORE the final Top Ground
				else if (i == fullLength-2 && fullLength != 2) 
				{
					// Spawn 'Top ground' instead of 'Middle Ground' in 10% chance
					if (TopRemoved && Random.Range (1,10) == 1) 
					{
						// Random.Range(1,10) is 1..9, so this early top cap appears 1 time in 9.
						randomGround = GroundTop;
						TopRemoved = false;
					} 
					else 
					{
						// Starting at index 71 keeps 9 GroundMid entries, 71..79, among the
						// choices, so this slot is mostly props.
						randomGround = groundArrayList[Random.Range(71,groundArrayList.Count)]; // Don't spawn Middle and Top Here
					}

					// Spawning 'Random ground' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);

				} 

				// First 'Middle Ground'
				else if (i == 0) 
				{
					// If length is 2, then spawn Top/Middle 10%/90%
					if (Random.Range (1, 10) == 1 && fullLength == 2) 
					{
						randomGround = GroundTop;
						TopRemoved = false;
					} 
					else 
					{
						randomGround = GroundMid;
					}
					
					// Spawning 'GroundMid' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround,
						new Vector3(this.gameObject.transform.position.x,
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);

					// 'Middle Ground' in First has no Rigibody & Platform components
					MyGround.GetComponent<Platform>().isThisKinematic = true;
					// The bottom piece is frozen in place so the stack stands on it instead of
					// falling under gravity.
					MyGround.GetComponent<Rigidbody>().isKinematic = true;
					MyGround.GetComponent<Rigidbody>().useGravity = false;

				}

				// Second 'Middinle' or 'TopRemoved ground'(only objects up/mid, no mid)
				else if (i == 1 && TopRemoved == false) 
				{
					// and then spawn random list objects without 'top & middle'
					randomGround = groundArrayList [Random.Range (81, groundArrayList.Count)];

					// Spawning 'Random' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
				}

				// Other middles spawns here! Even "Top" comes here sometimes
				else 
				{
					// Whole-table pick: about 80% GroundMid.
					randomGround = groundArrayList[Random.Range(0, groundArrayList.Count)];

					// Spawning 'Random' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);

				}
			}

		// End of Ground with holes
		}



		// Ground with stack of big ground
		if (layoutRoll >= 50) 
		{
			
			// For loop length with vertical height
			GameObject randomGround1;
			bool TopRemoved1 = true;
			// Int Random.Range excludes the max, so Turret is always fullLength-2, the slot just
			// below the top. For example, fullLength 5 gives Turret 3.
			int Turret = Random.Range (fullLength - 2, fullLength - 1);

			for (int i = 0; i <= fullLength-1; i++) 
			{
				// TopGround Object Spawn
				if (i == fullLength-1) 
				{
					// 'Top ground' without random
					if (TopRemoved1 == false) 
					{
						// i here is fullLength-1, which never equals Turret, so this branch is not
						// taken.
						if (i == Turret) 
						{
							randomGround1 = EnemyTurret;
						} 
						else 
						{
							randomGround1 = groundArrayList [Random.Range (81, groundArrayList.Count)]; // Don't Spawn 'Top ground' here
						}
					} 
					else 
					{
						randomGround1 = GroundTop;
					}
					// Spawning 'Random ground' GameObject
					// randomGround is a variable,to see which GameObject is Spawned at that moment
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround1, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));

					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);

				}

					// 'Middile & Top Ground' BEFORE the final Top Ground
				else if (i == fullLength-2 && fullLength != 2) 
				{
					// Spawn 'Top ground' instead of 'Middle Ground' in 10% chance
					if (TopRemoved1 && Random.Range (1,10) == 1) 
					{
						randomGround1 = GroundTop;
						TopRemoved1 = false;
					} 
					else if (i == Turret) 
					{
						// Reached only when no early GroundTop was rolled, so a turret and an
						// early top never share the slot.
						randomGround1 = EnemyTurret;
					} 
					else if (Random.Range (1,4) == 1) 
					{
						// Random.Range(1,4) is 1..3, so a table prop appears 1 time in 3 and plain
						// GroundMid otherwise.
						randomGround1 = groundArrayList[Random.Range(71,groundArrayList.Count)]; // 'Random ground' here
					}
					else 
					{
						randomGround1 = GroundMid;
					}

					// Spawning 'Random ground' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround1, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));

					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
				} 

					// First 'Middle Ground'
				else if (i == 0) 
				{
					// If length is 2, then spawn Top/Middle 10%/90%
					if (Random.Range (1, 10) == 1 && fullLength == 2) 
					{
						randomGround1 = GroundTop;
						TopRemoved1 = false;
					} 
					else 
					{
						randomGround1 = GroundMid;
					}
					
					// Spawning 'GroundMid' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround1,
						new Vector3(this.gameObject.transform.position.x,
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);

					// 'Middle Ground' in First has no Rigibody & Platform components
					MyGround.GetComponent<Platform>().isThisKinematic = true;
					// The bottom piece is anchored as in the other layout.
					MyGround.GetComponent<Rigidbody>().isKinematic = true;
					MyGround.GetComponent<Rigidbody>().useGravity = false;

				}

					// Second 'Middinle' or 'TopRemoved ground'(only objects up/mid, no mid)
				else if (i == 1 && TopRemoved1 == false) 
				{
					if (i == Turret) 
					{
						randomGround1 = EnemyTurret;
					} 
					else if (Random.Range (1,4) == 1) 
					{
						// and then spawn random list objects without 'top & middle'
						randomGround1 = groundArrayList [Random.Range (81, groundArrayList.Count)];
					}
					else 
					{
						randomGround1 = GroundMid;
					}

					// Spawning 'Random' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround1, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));

					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
				}

					// Other middles spawns here! Even "Top" comes here sometimes
				else 
				{
					if (i == Turret) 
					{
						randomGround1 = EnemyTurret;
					} 
					else if (Random.Range (1,4) == 1) 
					{
						randomGround1 = groundArrayList [Random.Range (0, groundArrayList.Count)];
					}
					else 
					{
						randomGround1 = GroundMid;
					}

					// Spawning 'Random' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround1, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));

					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);

				}
			}

			// End of Ground with holes
		}
	}

	/// <summary>
	/// Same layouts as SpawnRandomGround, but the top piece is frozen instead of the bottom one.
	/// The carried load then stays put until DropObject releases it.
	/// </summary>
	public void SpawnRandomGroundCarrier(int fullLength)
	{
		// Ground with holes
		int layoutRoll = Random.Range (1,100);
		if (layoutRoll < 50) 
		{
			
			// For loop length with vertical height
			GameObject randomGround;
			bool TopRemoved = true;
			
			for (int i = 0; i <= fullLength-1; i++) 
			{
				// TopGround Object Spawn
				if (i == fullLength-1) 
				{
					// 'Top ground' without random
					if (TopRemoved == false) 
					{
						// 'Top ground' with random
						// Spawning random GameObjects by Random count!
						randomGround = groundArrayList[Random.Range(81,groundArrayList.Count)]; // Don't Spawn 'Top ground' here
					} 
					else 
					{
						randomGround = GroundTop;
					}
					// Spawning 'Random ground' GameObject
					// randomGround is a variable,to see which GameObject is Spawned at that moment
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));

					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);

					// The top piece is made kinematic so it rides along with the carrier.
					// DropObject later switches it back to physics.
					MyGround.GetComponent<Platform>().isThisKinematic = true;
					MyGround.GetComponent<Rigidbody>().isKinematic = true;
					MyGround.GetComponent<Rigidbody>().useGravity = false;

				}
					
				// 'Middile & Top Ground' BEFORE the final Top Ground
				else if (i == fullLength-2 && fullLength != 2) 
				{
					// Spawn 'Top ground' instead of 'Middle Ground' in 10% chance
					if (TopRemoved && Random.Range (1,10) == 1) 
					{
						randomGround = GroundTop;
						TopRemoved = false;
					} 
					else 
					{
						randomGround = groundArrayList[Random.Range(71,groundArrayList.Count)]; // Don't spawn Middle and Top Here
					}

					// Spawning 'Random ground' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
					
				} 
					
					// First 'Middle Ground'
				else if (i == 0) 
				{
					// If length is 2, then spawn Top/Middle 10%/90%
					if (Random.Range (1, 10) == 1 && fullLength == 2) 
					{
						randomGround = GroundTop;
						TopRemoved = false;
					} 
					else 
					{
						randomGround = GroundMid;
					}
					
					// Spawning 'GroundMid' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround,
						new Vector3(this.gameObject.transform.position.x,
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
					
				}
					
					// Second 'Middinle' or 'TopRemoved ground'(only objects up/mid, no mid)
				else if (i == 1 && TopRemoved == false) 
				{
					// and then spawn random list objects without 'top & middle'
					randomGround = groundArrayList [Random.Range (81, groundArrayList.Count)];
					
					// Spawning 'Random' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
				}
					
					// Other middles spawns here! Even "Top" comes here sometimes
				else 
				{
					randomGround = groundArrayList[Random.Range(0, groundArrayList.Count)];
					
					// Spawning 'Random' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
					
				}
			}
		}

		// End of Ground with holes






		// Ground with stack of big ground
		if (layoutRoll >= 50) 
		{
			
			// For loop length with vertical height
			GameObject randomGround1;
			bool TopRemoved1 = true;
			// Always fullLength-2, as in SpawnRandomGround.
			int Turret = Random.Range (fullLength - 2, fullLength - 1);
			
			for (int i = 0; i <= fullLength-1; i++) 
			{
				// TopGround Object Spawn
				if (i == fullLength-1) 
				{
					// 'Top ground' without random
					if (TopRemoved1 == false) 
					{
						if (i == Turret) 
						{
							randomGround1 = EnemyTurret;
						} 
						else 
						{
							randomGround1 = groundArrayList [Random.Range (81, groundArrayList.Count)]; // Don't Spawn 'Top ground' here
						}
					} 
					else 
					{
						randomGround1 = GroundTop;
					}
					// Spawning 'Random ground' GameObject
					// randomGround is a variable,to see which GameObject is Spawned at that moment
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround1, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));

					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);

					// The carried top piece is frozen until dropped.
					MyGround.GetComponent<Platform>().isThisKinematic = true;
					MyGround.GetComponent<Rigidbody>().isKinematic = true;
					MyGround.GetComponent<Rigidbody>().useGravity = false;
					
				}
					
					// 'Middile & Top Ground' BEFORE the final Top Ground
				else if (i == fullLength-2 && fullLength != 2) 
				{
					// Spawn 'Top ground' instead of 'Middle Ground' in 10% chance
					if (TopRemoved1 && Random.Range (1,10) == 1) 
					{
						randomGround1 = GroundTop;
						TopRemoved1 = false;
					} 
					else if (i == Turret) 
					{
						randomGround1 = EnemyTurret;
					} 
					else if (Random.Range (1,4) == 1) 
					{
						randomGround1 = groundArrayList[Random.Range(71,groundArrayList.Count)]; // 'Random ground' here
					}
					else 
					{
						randomGround1 = GroundMid;
					}
					
					// Spawning 'Random ground' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround1, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
				} 
					
					// First 'Middle Ground'
				else if (i == 0) 
				{
					// If length is 2, then spawn Top/Middle 10%/90%
					if (Random.Range (1, 10) == 1 && fullLength == 2) 
					{
						randomGround1 = GroundTop;
						TopRemoved1 = false;
					} 
					else 
					{
						randomGround1 = GroundMid;
					}
					
					// Spawning 'GroundMid' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround1,
						new Vector3(this.gameObject.transform.position.x,
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
					
				}
					
					// Second 'Middinle' or 'TopRemoved ground'(only objects up/mid, no mid)
				else if (i == 1 && TopRemoved1 == false) 
				{
					if (i == Turret) 
					{
						randomGround1 = EnemyTurret;
					} 
					else if (Random.Range (1,4) == 1) 
					{
						// and then spawn random list objects without 'top & middle'
						randomGround1 = groundArrayList [Random.Range (81, groundArrayList.Count)];
					}
					else 
					{
						randomGround1 = GroundMid;
					}
					
					// Spawning 'Random' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround1, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
				}
					
					// Other middles spawns here! Even "Top" comes here sometimes
				else 
				{
					if (i == Turret) 
					{
						randomGround1 = EnemyTurret;
					} 
					else if (Random.Range (1,4) == 1) 
					{
						randomGround1 = groundArrayList [Random.Range (0, groundArrayList.Count)];
					}
					else 
					{
						randomGround1 = GroundMid;
					}
					
					// Spawning 'Random' GameObject
					GameObject MyGround = ObjectPoolExtensions.Spawn(randomGround1, 
						new Vector3(this.gameObject.transform.position.x, 
							this.gameObject.transform.position.y + i, 
							this.gameObject.transform.position.z),Quaternion.Euler(0, 0, 0));
					
					// Placing all Spawned GameObjects under parent GameObject(here)
					MyGround.transform.SetParent(gameObject.transform);
					
				}
			}
			
			// End of Ground with holes
		}
	}

	/// <summary>
	/// Pooled objects are disabled rather than destroyed. Without this, both repeating checks would
	/// keep running on an inactive stack.
	/// </summary>
	void OnDisable () 
	{
		CancelInvoke ("DestroyOutofScreen");
		CancelInvoke ("CheckCollisionRepeat");
	}

	/// <summary>
	/// Releases the children by type. Bomb crates and chests are matched by their pooled clone
	/// names, and every other child is expected to have a Platform component.
	/// </summary>
	public void CheckVelocity() 
	{
		// Detach from parent
		int childCount = gameObject.transform.childCount;
		// The loop stops at childCount-2, so the last child is not released here.
		for (int i = 0; i < childCount-1; i++) 
		{
			// Name matching depends on the prefab names and on the "(Clone)" suffix that
			// Instantiate adds.
			if (this.transform.GetChild(i).gameObject.name == "Bomb Crate M(Clone)") 
			{
				transform.GetChild(i).GetComponent<BombCrate>().DetachFall();
			}
			else if (this.transform.GetChild(i).gameObject.name == "Chest M(Clone)") 
			{
				transform.GetChild(i).GetComponent<Chest>().DetachFall();
			}
			else 
			{
				transform.GetChild(i).GetComponent<Platform>().DetachFall();
			}
		}
	}

	/// <summary>
	/// Drops the last child, which is the top piece in spawn order, at most once per enable.
	/// </summary>
	public void DropObject() 
	{
		if (canDrop) 
		{
			// The piece is taken before the stack is unparented, since the child order has not
			// changed yet.
			Rigidbody topPiece = transform.GetChild(gameObject.transform.childCount-1).GetComponent<Rigidbody>();
			topPiece.isKinematic = false;
			topPiece.useGravity = true;
			// The puff is placed 0.4 units above the dropped piece.
			ObjectPoolExtensions.Spawn(puff, transform.GetChild(gameObject.transform.childCount-1).position + Vector3.up * 0.4f, Quaternion.Euler(0, 0, 0));
			// Unparenting frees this stack from whatever transform was carrying it.
			transform.parent = null;
			canDrop = false;
		}
	}

	/// <summary>
	/// Starts the obstacle check right away and repeats it every 0.2 seconds until OnDisable
	/// cancels it.
	/// </summary>
	public void CheckCollision() 
	{
		InvokeRepeating ("CheckCollisionRepeat", 0.0f, 0.2f);
	}

	void CheckCollisionRepeat() 
	{
		// Cleared after the first drop, so later ticks do nothing.
		if (isCarrying) 
		{
			// Checking Vectors Directions for obstacle

			// Raycast Variables
			RaycastHit leftbackground,groundbackground;
			// This mask makes the raycasts hit only layer 9.
			int hitLayers =  (1<<9);

			// Looks 1 unit ahead to the left and 0.8 units down. A hit in either direction counts
			// as an obstacle.
			Physics.Raycast(transform.position, Vector3.left, out leftbackground, 1.0f, hitLayers);
			Physics.Raycast(transform.position, -Vector3.up, out groundbackground, 0.8f, hitLayers);
			// A RaycastHit that found nothing has a null transform, so both unused results can be
			// tested the same way.
			if (leftbackground.transform != null || groundbackground.transform != null) 
			{
				DropObject();
				isCarrying = false;
			}
		}
	}

	/// <summary>
	/// Fires once the stack is more than 15 units left of the camera.
	/// </summary>
	void DestroyOutofScreen () 
	{
		// Getting all child GameObject under Spawned parent GameObejct
		if (transform.position.x < cam.transform.position.x-15.0f) 
		{
			// Children are recycled first. The parent is recycled only on a later tick, once it
			// has no children left.
			if (transform.childCount > 0) 
			{
				for (int i = 0; i < transform.childCount; i++) 
				{
					ObjectPoolExtensions.Recycle (this.transform.GetChild(i).gameObject);
				}
			}
			else 
			{
				ObjectPoolExtensions.Recycle (this.gameObject);
			}
		}
	}
}
