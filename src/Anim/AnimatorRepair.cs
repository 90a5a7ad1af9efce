/*
 * Snapshots the active state of each direct child of a target transform in Awake and puts those
 * states back whenever this component is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Anim
{
    public class AnimatorRepair : MonoBehaviour
    {
        [Tooltip("Defaults to self")]
        [SerializeField] Transform target;

        Dictionary<Transform, bool> transRecord = new Dictionary<Transform, bool>();

        void Awake()
        {
            if (target == null)
            {
                target = transform;
            }

            foreach (Transform trans in target)
            {
                transRecord[trans] = trans.gameObject.activeInHierarchy;
            }
        }
        private void OnDisable()
        {
            foreach (Transform trans in target)
            {
                // Children added after Awake have no record and are left as they are.
                if (transRecord.ContainsKey(trans))
                {
                    trans.gameObject.SetActive(transRecord[trans]);
                }
            }
        }
    }
}
