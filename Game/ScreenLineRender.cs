/*
 * Parents this object to the main camera, 3.3 units ahead, and enables its TrailRenderer.
 * startTrail must run before stopTrail and destroyThis, which use the renderer it fetches.
 */
using UnityEngine;

public class ScreenLineRender : MonoBehaviour {
    private Transform mTrans;
    private bool isStart = false;
    private TrailRenderer liner;
    private Transform cameraTrans;
    public void startTrail() {
        mTrans = transform;
        cameraTrans = Camera.mainCamera ? Camera.mainCamera.transform : null;
        if (Camera.mainCamera)
            mTrans.parent = cameraTrans;
        // Without a main camera the object keeps its current parent, so this offset is relative to
        // that parent instead.
        mTrans.localPosition = new Vector3(0, 0, 3.3f);
        liner = gameObject.GetComponent<TrailRenderer>();
        liner.enabled = true;
        isStart = true;
    }

    public void stopTrail() {
        liner.enabled = false;
    }

    public void destroyThis() {
        isStart = false;
        Destroy(liner);
        liner = null;
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update() {
        if (isStart) {
        }
    }
}
