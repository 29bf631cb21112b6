/*
 * A poolable scene object that remembers the parent it was created under and starts out
 * deactivated. Activate moves it to the end of its siblings, and Deactivate hands it back to
 * PoolMgr and moves it to the front. Destruction raises OnObjectDestroyed so listeners can drop
 * it.
 */
using UnityEngine;

public class IPooleableObject : MonoBehaviour {

    private Transform m_parent;

    #region Events
    public event System.Action<IPooleableObject> OnObjectDestroyed;
    #endregion Events
    #region Module life-cycle
    private void OnDestroy() {
        if (OnObjectDestroyed != null) {
            OnObjectDestroyed(this);
        }
    }
    #endregion Module life-cycle

    #region Getters/Setters
    public Transform Parent {
        get { return m_parent; }
    }
    #endregion Getters/Setters

    #region Public methods
    public virtual void Create(Transform parent) {
        m_parent = parent;

        Deactivate();
    }

    public virtual void Activate(PoolMgr.ParamsObject paramsObj) {
        transform.SetAsLastSibling();
    }

    public virtual void Deactivate() {
        PoolMgr.GetInstance().DeactivateObject(this);
        transform.SetAsFirstSibling();
    }
    #endregion Public methods
}
