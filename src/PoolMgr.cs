/*
 * Reuses GameObjects loaded from Resources and keeps one pool for each parent Transform. The first
 * GetPoolObject call for a parent creates a PoolMap with 15 instances. After that, each call hands
 * out an available object, or instantiates a new one when none remain. DeactivateObject returns an
 * object to its parent's pool, and objects that report their own destruction are dropped from both
 * lists. Start must run before either call, because it creates the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolMgr : ILogicMgr {

    /// <summary>
    /// String-keyed bag passed to IPooleableObject.Activate. AddParam overwrites an existing id,
    /// and GetParam throws KeyNotFoundException for an id that was never added.
    /// </summary>
    public class ParamsObject {
        Dictionary<string, object> m_params = new Dictionary<string, object>();
        public void AddParam(string id, object value)
        {
            m_params[id] = value;
        }

        public object GetParam(string id)
        {
            return m_params[id];
        }
    }

    /// <summary>
    /// Holds the instances of one prefab path, split into an available list and an in-use list.
    /// </summary>
    public class PoolMap
    {
        private string m_path;
        private List<GameObject> m_availableObjects;
        private List<GameObject> m_usedObjects;
        private Transform m_parent;

        public void Create(string path, int initialObjects, Transform parent = null)
        {
            m_path = path;
            m_parent = parent;
            m_availableObjects = new List<GameObject>();
            m_usedObjects = new List<GameObject>();
            for (var i = 0; i < initialObjects; i++)
            {
                var obj = CreateObject();
                if (!m_availableObjects.Contains(obj))
                {
                    m_availableObjects.Add(obj);
                }
            }
        }

        /// <summary>
        /// Moves the object from in-use to available; the Contains checks keep a repeated
        /// deactivation from adding it twice.
        /// </summary>
        public void Deactivate(IPooleableObject obj)
        {
            if (m_usedObjects.Contains(obj.gameObject))
            {
                m_usedObjects.Remove(obj.gameObject);
            }

            if (!m_availableObjects.Contains(obj.gameObject))
            {
                m_availableObjects.Add(obj.gameObject);
            }
        }

        /// <summary>
        /// Subscribed to each instance's OnObjectDestroyed in CreateObject, so a destroyed object
        /// is forgotten instead of being handed out again.
        /// </summary>
        public void ObjectDestroyed(IPooleableObject obj)
        {
            if (m_usedObjects.Contains(obj.gameObject))
            {
                m_usedObjects.Remove(obj.gameObject);
            }

            if (m_availableObjects.Contains(obj.gameObject))
            {
                m_availableObjects.Remove(obj.gameObject);
            }
        }

        public GameObject GetAvailableObject(ParamsObject paramsObj = null)
        {
            GameObject obj = null;

            if (m_availableObjects.Count > 0)
            {
                // Deactivate appends to the end and objects are taken from the front, so the
                // longest-idle object is reused first.
                obj = m_availableObjects[0];
                m_availableObjects.Remove(obj);
            }
            else
            {
                obj = CreateObject();
                if (m_availableObjects.Contains(obj))
                {
                    m_availableObjects.Remove(obj);
                }
            }

            m_usedObjects.Add(obj);
            // Activate runs on every hand-out, for reused and new objects alike, and receives
            // paramsObj, which may be null.
            obj.GetComponent<IPooleableObject>().Activate(paramsObj);

            return obj;
        }

        private GameObject CreateObject()
        {
            var prefab = Resources.Load<GameObject>(m_path);
            if (prefab != null)
            {
                var newObject = GameObject.Instantiate<GameObject>(prefab);
                // With worldPositionStays false, the instance keeps its prefab local position,
                // rotation and scale under the parent.
                newObject.transform.SetParent(m_parent, false);
                var pooleable = newObject.GetComponent<IPooleableObject>();
                if (pooleable != null)
                {
                    pooleable.Create(m_parent);
                    pooleable.OnObjectDestroyed += ObjectDestroyed;
                }
                return newObject;
            }

            return null;
        }
    }

    Dictionary<Transform, PoolMap> m_poolMap;

    public static PoolMgr GetInstance()
    {
        return AppMgr.GetInstance().GetPoolMgr();
    }

    public override void Start()
    {
        m_poolMap = new Dictionary<Transform, PoolMap>();
    }

    public GameObject GetPoolObject(string path, ParamsObject paramsObj, Transform parent)
    {
        // Pools are keyed only by parent, so the path is read only when a parent is first seen.
        // Later calls with that parent get objects from the first path.
        if (!m_poolMap.ContainsKey(parent))
        {
            m_poolMap[parent] = new PoolMap();
            m_poolMap[parent].Create(path, 15, parent);
        }

        return m_poolMap[parent].GetAvailableObject(paramsObj);
    }

    public void DeactivateObject(IPooleableObject obj)
    {
        // An object whose Parent has no pool is ignored.
        if (m_poolMap.ContainsKey(obj.Parent))
        {
            m_poolMap[obj.Parent].Deactivate(obj);
        }
    }
}
