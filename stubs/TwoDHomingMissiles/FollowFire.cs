// Replacement for the TwoDHomingMissiles package: a projectile that turns toward its target each
// frame and flies ahead at its speed; the enemies' kind is spent on reaching its target.
using UnityEngine;

namespace TwoDHomingMissiles
{
    public class FollowFireController : MonoBehaviour
    {
        public GameObject target;
        public float speed = 8f;
        public float turnSpeed = 360f;

        protected void Steer(GameObject goal)
        {
            if (goal != null && goal.activeInHierarchy)
            {
                Vector3 to = goal.transform.position - transform.position;
                float want = Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg;
                float now = transform.eulerAngles.z;
                float turn = ((want - now) % 360 + 540) % 360 - 180;
                float step = turnSpeed * Time.deltaTime;
                transform.rotation = Quaternion.Euler(0, 0, now + Mathf.Clamp(turn, -step, step));
            }
            transform.position += transform.right * speed * Time.deltaTime;
        }

        void Update() => Steer(target);
    }

    public class FollowFireEnemyController : FollowFireController
    {
        public GameObject mainTarget;

        void Update() => Steer(mainTarget);

        // The missile is spent on reaching its target.
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject == mainTarget) gameObject.Recycle();
        }
    }
}
