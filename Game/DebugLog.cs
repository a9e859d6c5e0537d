/*
 * Draws the current ground's obstacle name, followed by the ground's moveSpeed, as a 35-point
 * label in the top-left corner on every GUI pass. groundManager is cached from
 * GroundManager.instance the first time OnGUI runs.
 */
using UnityEngine;

/// <summary>
/// Debug log. use for show player's single state.
/// </summary>
// 测试用脚本。
public partial class DebugLog : MonoBehaviour
{

    private GroundManager groundManager;

    void Start()
    {
    }

    void OnGUI()
    {
        if (groundManager == null)
            groundManager = GroundManager.instance;

        // The loop runs once. Its index would place each further label 100 pixels lower.
        for (int i = 0; i < 1; i++) {
            if (groundManager.curGround != null) {
                Obstacles obs = groundManager.curGround.GetComponent<Obstacles> ();
                if (obs != null) {
                    GUI.skin.label.fontSize = 35;
                    string name = obs.GetObstacleName ();
                    name += "_" + GroundManager.instance.curGround.GetComponent<Ground> ().moveSpeed;
                    GUI.Label (new Rect (0, 0 + i * 100, 800, 100), name);
                }
            }
        }
    }
}
