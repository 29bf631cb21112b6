/// <summary>
/// Base of the plain (non MonoBehaviour) managers owned by AppMgr. AppMgr calls Start once when it
/// creates a manager and Update every frame after that. Both do nothing unless overridden.
/// </summary>
public abstract class ILogicMgr {

	public virtual void Start() {
	}

	public virtual void Update() {
	}
}
