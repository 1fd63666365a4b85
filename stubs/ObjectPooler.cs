// Replacement of the MyPooler asset's object pool, which no registry serves: the pooled objects are
// the pooler's children, found by tag. Written from what SoundsManager calls; not the asset's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MyPooler
{
    public class ObjectPooler : MonoBehaviour
    {
        public static ObjectPooler Instance { get; private set; }
        private readonly List<GameObject> handedOut = new();

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Hands out an inactive child with that tag first, else the one handed out longest ago, placed
        /// there and active.
        /// </summary>
        public GameObject GetFromPool(string tag, Vector3 position, Quaternion rotation)
        {
            var pooled = Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i).gameObject).Where(g => g.CompareTag(tag)).ToList();
            GameObject obj = pooled.FirstOrDefault(g => !g.activeSelf) ?? pooled.OrderBy(handedOut.IndexOf).First();
            handedOut.Remove(obj);
            handedOut.Add(obj);
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
            return obj;
        }
    }
}
