using UnityEngine;

/// <summary>
/// Scenery that recycles itself once more than 10 units behind the camera, checked every 2 seconds.
/// </summary>
public class BackInsideScript : MonoBehaviour
{
    private GameObject cam;
    /// <summary>
    /// Started on every enable, so a reused object checks again after OnDisable cancelled it.
    /// </summary>
    private void OnEnable()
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
