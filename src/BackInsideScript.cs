using UnityEngine;

/// <summary>
/// Scenery that recycles itself once more than 10 units behind the camera, checked every 2 seconds.
/// </summary>
public class BackInsideScript : MonoBehaviour
{
    private GameObject cam;
    /// <summary>
    /// Starting in Start means the check runs only on the first enable; after OnDisable cancels it,
    /// a reused object no longer checks.
    /// </summary>
    private void Start()
    {
        cam = GameObject.Find("Main Camera");
        InvokeRepeating("DestroyOutofScreen", 0f, 2f);
    }
    private void OnDisable()
    {
        CancelInvoke("DestroyOutofScreen");
    }
    void DestroyOutofScreen()
    {
        if (transform.position.x < cam.transform.position.x - 10f)
        {
            gameObject.Recycle();
        }
    }
}
