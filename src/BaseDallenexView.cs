/*
 * Base class for overlay panels: on wake it caches the shared client and overlay instances and
 * sets isAlive, and Closed clears that flag before destroying its own game object, so late
 * callbacks can tell the panel is gone.
 */
using UnityEngine;
using ZenroRa;

public abstract class BaseDallenexView : MonoBehaviour, IDallenexOverlayView {
    protected DallenexClientAPI client;
    protected DallenexOverlay overlay;
    protected bool isAlive;

    protected virtual void Awake() {
        client = DallenexClientAPI.instance;
        overlay = DallenexOverlay.instance;
        isAlive = true;
    }

    public virtual void Closed() {
        isAlive = false;
        Destroy(gameObject);
    }

    public virtual void Opened() {
    }

    public virtual GameObject GetParent() {
        return gameObject;
    }

    void OnDrawGizmos() {
        Gizmos.DrawWireCube(transform.position, new Vector3(1.6f, 1.95f, 1));
    }

}
