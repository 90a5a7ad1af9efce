/*
 * Returns the spark to its pool one second after each enable.
 */
using UnityEngine;
using MovementEffects;

public class FireSparkLong : MonoBehaviour
{
    private void OnEnable()
    {
        Invoke("RecycleThis", 1f);
    }

    void RecycleThis()
    {
        gameObject.Recycle();
    }

}
