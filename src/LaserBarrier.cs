/*
 * Builds a two-post laser barrier from pooled objects. SpawnBarrierChild sets the layout and the
 * gap between posts and spawns the posts, two sparks and a beam. It then starts the shake tweens
 * and two repeating invokes: a collider pulse and a check for leaving the screen. The posts become
 * children of this object; the sparks and beam are not, so they are recycled one by one.
 * DestroyLaser tears down the beam when a post reports by its child number, and DestroyOutofScreen
 * recycles everything once the barrier is 10 units left of or below the camera. SpawnBarrierChild
 * must run first, since it sets every reference the other methods use.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;


public class LaserBarrier : MonoBehaviour
{
    /// <summary>
    /// Found by name in Awake; only DestroyOutofScreen reads it.
    /// </summary>
    GameObject cam;
    public GameObject LaserBarrierBody;
    GameObject laserBarrier1, laserBarrier2;
    public GameObject LaserBarrierSpark;
    GameObject laserBarrierSpark1, laserBarrierSpark2;
    public GameObject Laser;
    /// <summary>
    /// 1 selects a horizontal layout; any other value selects a vertical one. FiringLaser branches
    /// on it the same way.
    /// </summary>
    private int arrangement;
    /// <summary>
    /// World-unit distance between the two posts, taken straight from length.
    /// </summary>
    private int gap;
    /// <summary>
    /// The spawned beam. It is public, but this class overwrites it on each FiringLaser.
    /// </summary>
    public GameObject laserRef;
    BoxCollider laserColliderRef;
    Sequence laserSequence, laserBarrier1Sequence, laserBarrier2Sequence;

    private void Awake()
    {
        cam = GameObject.Find("Main Camera");
    }
    void OnEnable()
    {
    }

    /// <summary>
    /// layout 1 lays the pair out horizontally, going left by length; any other value lays it
    /// out vertically, going up by length.
    /// </summary>
    public void SpawnBarrierChild(int layout, int length)
    {
        arrangement = layout;

        if (arrangement == 1) {
            gap = length; // length = how many wide shielding space
            laserBarrier1 = ObjectPoolExtensions.Spawn(LaserBarrierBody, this.transform.position, Quaternion.Euler(0, 0, 180));
            // Example with length 5: post 1 sits at this position facing 180 degrees, and post 2
            // sits 5 units to the left facing 0 degrees, so the two face each other.
            laserBarrier2 = ObjectPoolExtensions.Spawn(LaserBarrierBody, this.transform.position - (Vector3.right * gap), Quaternion.Euler(0, 0, 0));

            laserBarrier1.GetComponent<LaserBarrierChild>().SetChildNumber(1);
            laserBarrier2.GetComponent<LaserBarrierChild>().SetChildNumber(2);

            laserBarrier1.transform.SetParent(this.gameObject.transform);
            laserBarrier2.transform.SetParent(this.gameObject.transform);

            // Each spark sits 0.5 inside its post: with gap 5, at x -0.5 and -4.5 from this
            // position. The sparks are not parented.
            laserBarrierSpark1 = ObjectPoolExtensions.Spawn(LaserBarrierSpark, this.transform.position  - (Vector3.right * .5f),
                Quaternion.Euler(0, 0, 0));
            laserBarrierSpark2 = ObjectPoolExtensions.Spawn(LaserBarrierSpark, this.transform.position - (Vector3.right * gap) + (Vector3.right * 0.5f),
                Quaternion.Euler(0, 180, 0));
        }
        else
        {
            gap = length; // length = how many wide shielding space
            laserBarrier1 = ObjectPoolExtensions.Spawn(LaserBarrierBody, this.transform.position, Quaternion.Euler(0, 0, 90));
            // Post 2 sits gap units above post 1, and the two are turned 90 and -90 degrees to
            // face each other.
            laserBarrier2 = ObjectPoolExtensions.Spawn(LaserBarrierBody, this.transform.position + (Vector3.up * gap), Quaternion.Euler(0, 0, -90));

            laserBarrier1.GetComponent<LaserBarrierChild>().SetChildNumber(1);
            laserBarrier2.GetComponent<LaserBarrierChild>().SetChildNumber(2);

            laserBarrier1.transform.SetParent(this.gameObject.transform);
            laserBarrier2.transform.SetParent(this.gameObject.transform);

            laserBarrierSpark1 = ObjectPoolExtensions.Spawn(LaserBarrierSpark, this.transform.position + (Vector3.up * .5f),
                Quaternion.Euler(0, 0, 90));
            // The second spark sits 0.5 below post 2, mirroring the first spark's 0.5 above post
            // 1.
            laserBarrierSpark2 = ObjectPoolExtensions.Spawn(LaserBarrierSpark, this.transform.position + (Vector3.up * gap) - (Vector3.up * 0.5f),
                Quaternion.Euler(0, 0, -90));
        }


        // FiringLaser reads arrangement and gap, so it must follow the layout above.
        FiringLaser();
        // The screen check first runs after 2 s, then every 2 s. The collider pulse starts at once
        // and repeats every 0.5 s.
        InvokeRepeating("DestroyOutofScreen", 2, 2);
        InvokeRepeating("LaserColliderFlash", 0, 0.5f);



    }

    void FiringLaser()
    {
        if (arrangement == 1) {
            laserRef = ObjectPoolExtensions.Spawn(Laser, this.transform.position - (Vector3.right * .55f),
                Quaternion.Euler(0, 0, 180));
            // The x-scale is gap minus 1.1, the 0.55 start offset taken off at each end; gap 5
            // gives 3.9.
            laserRef.transform.localScale = new Vector3(gap - 1.1f, .6f, 1);
            laserColliderRef = laserRef.GetComponent<BoxCollider>();
            LaserAttack(new Vector3(0, 0.1f, 0));

            // The posts shake across the beam axis, here along y by 0.1, for 2 s per loop, with
            // vibrato 150 and randomness 90.
            laserBarrier1Sequence = DOTween.Sequence().SetLoops(-1);
            laserBarrier2Sequence = DOTween.Sequence().SetLoops(-1);
            laserBarrier1Sequence.Append(laserBarrier1.transform.DOShakePosition(2, new Vector3(0, 0.1f, 0), 150, 90, false, false));
            laserBarrier2Sequence.Append(laserBarrier2.transform.DOShakePosition(2, new Vector3(0, 0.1f, 0), 150, 90, false, false));
        }
        else
        {
            // The beam starts 0.55 below post 2 and is turned 270 degrees, so its local x points
            // down toward post 1.
            laserRef = ObjectPoolExtensions.Spawn(Laser, this.transform.position + (Vector3.up * (gap - .55f)),
                Quaternion.Euler(0, 0, 270));
            laserRef.transform.localScale = new Vector3(gap - 1.1f, .6f, 1);
            laserColliderRef = laserRef.GetComponent<BoxCollider>();
            LaserAttack(new Vector3(0.1f, 0, 0));

            laserBarrier1Sequence = DOTween.Sequence().SetLoops(-1);
            laserBarrier2Sequence = DOTween.Sequence().SetLoops(-1);
            laserBarrier1Sequence.Append(laserBarrier1.transform.DOShakePosition(2, new Vector3(0.1f, 0, 0), 150, 90, false, false));
            laserBarrier2Sequence.Append(laserBarrier2.transform.DOShakePosition(2, new Vector3(0.1f, 0, 0), 150, 90, false, false));
        }
    }

    /// <summary>
    /// Loops a 0.1 s shake of the beam along direction, which is always across its length.
    /// </summary>
    void LaserAttack(Vector3 direction)
    {
        laserSequence = DOTween.Sequence().SetLoops(-1);
        laserSequence.Append(laserRef.transform.DOShakePosition(0.1f, direction, 150, 90, false, false));
    }

    /// <summary>
    /// Called every 0.5 s. Each call starts a MEC coroutine tied to this gameObject through
    /// CancelWith.
    /// </summary>
    void LaserColliderFlash()
    {
        Timing.RunCoroutine(LaserColliderFlashCo().CancelWith(gameObject));
    }

    /// <summary>
    /// The collider is on for 0.05 s of each 0.5 s cycle, so hits register only in short bursts.
    /// </summary>
    IEnumerator<float> LaserColliderFlashCo()
    {
        laserColliderRef.enabled = true;
        yield return Timing.WaitForSeconds(0.05f);
        laserColliderRef.enabled = false;
        yield return Timing.WaitForSeconds(0.05f);
    }

    /// <summary>
    /// Acts only while this object has exactly two children, so it runs again only after the child
    /// count returns to two.
    /// </summary>
    public void DestroyLaser(int childNumber)
    {
        if (this.transform.childCount == 2)
        {
            // Stopping the invoke ends the collider pulses before the beam is recycled.
            CancelInvoke("LaserColliderFlash");
            laserSequence.Kill();
            laserBarrier1Sequence.Kill();
            laserBarrier2Sequence.Kill();

            laserBarrierSpark1.Recycle();
            laserBarrierSpark2.Recycle();
            laserRef.Recycle();

            if (childNumber == 1)
            {
                // With both posts parented in order, index 1 is post 2. The post that did not
                // report gets enemyLife 0.5, and then EnemyHealth and EnemyFall are called on it.
                this.transform.GetChild(1).GetComponent<LaserBarrierChild>().enemyLife = 0.5f;
                this.transform.GetChild(1).GetComponent<LaserBarrierChild>().EnemyHealth();
                this.transform.GetChild(1).GetComponent<LaserBarrierChild>().EnemyFall();
            }
            else
            {
                this.transform.GetChild(0).GetComponent<LaserBarrierChild>().enemyLife = 0.5f;
                this.transform.GetChild(0).GetComponent<LaserBarrierChild>().EnemyHealth();
                this.transform.GetChild(0).GetComponent<LaserBarrierChild>().EnemyFall();
            }

        }
    }

    void DestroyOutofScreen()
    {
        // The barrier counts as gone once it is more than 10 units left of or below the camera; no
        // check is made to the right or above.
        if (this.transform.position.x < cam.transform.position.x - 10 || this.transform.position.y < cam.transform.position.y - 10)
        {

            if (this.transform.childCount > 0)
            {
                laserBarrier1Sequence.Kill();
                laserBarrier2Sequence.Kill();
                // Calls DestroyThis on every post still parented here.
                for (int i = 0; i < this.transform.childCount; i++) { this.transform.GetChild(i).GetComponent<LaserBarrierChild>().DestroyThis(); }

            }

            // The beam's pulse runs until DestroyLaser or this recycles the laser and sparks, so
            // they are not recycled again, even once the pool has given them to another barrier.
            if (IsInvoking("LaserColliderFlash")) {
                CancelInvoke("LaserColliderFlash");
                laserSequence.Kill();
                laserRef.Recycle(); 
                laserBarrierSpark1.Recycle();
                laserBarrierSpark2.Recycle();
            }

            // This object is recycled only once it has no children and the pulse has stopped.
            // Otherwise the 2 s invoke tries again.
            if (this.transform.childCount == 0 && !IsInvoking("LaserColliderFlash"))  this.gameObject.Recycle();
        }
    }
}
