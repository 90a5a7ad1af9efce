/*
 * Bobs a rigidbody up and down by setting only the y part of its velocity in one-second steps,
 * keeping whatever x and z velocity it already has. Each enable picks a new speed and starts the
 * loop after a random delay of up to 1s, so copies enabled together do not move in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class FloatBody : MonoBehaviour
{
    float BodyYSpeed;
    void OnEnable()
    {
        // The speed lies between 0.5 and 1.5 units per second.
        BodyYSpeed = Random.Range(0.5f, 1.5f);
        Timing.RunCoroutine(BodyMoveUpOnly().CancelWith(gameObject));
    }

    IEnumerator<float> BodyMove()
    {
        yield return Timing.WaitForSeconds(Random.Range(0f, 1f));
        while (true)
        {
            Vector3 tempVel = GetComponent<Rigidbody>().velocity;
            tempVel.y = BodyYSpeed;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            tempVel.y = 0;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            tempVel.y = BodyYSpeed * -1;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            tempVel.y = 0;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            tempVel.y = BodyYSpeed * -1;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            tempVel.y = 0;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            tempVel.y = BodyYSpeed;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            yield return 0f;
        }
    }

    IEnumerator<float> BodyMoveUpOnly()
    {
        yield return Timing.WaitForSeconds(Random.Range(0f, 1f));
        while (true)
        {
            // Velocity is read again each cycle, so x and z changes made elsewhere are kept.
            Vector3 tempVel = GetComponent<Rigidbody>().velocity;
            tempVel.y = BodyYSpeed;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            tempVel.y = 0;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            // Rising and falling last equally long at the same speed, so there is no net drift: at
            // speed 1, with no other forces, the body rises 1 unit and returns.
            tempVel.y = BodyYSpeed * -1;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            tempVel.y = 0;
            GetComponent<Rigidbody>().velocity = tempVel;
            yield return Timing.WaitForSeconds(1f);
            yield return 0f;
        }
    }
}
