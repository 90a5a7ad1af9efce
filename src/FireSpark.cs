/*
 * Returns the spark to its pool 0.04 seconds after each enable.
 */
using UnityEngine;
using MovementEffects;

public class FireSpark : MonoBehaviour
{
    private void OnEnable()
    {
        Invoke("RecycleThis", 0.04f);
    }

    void RecycleThis()
    {
        gameObject.Recycle();
    }

}
