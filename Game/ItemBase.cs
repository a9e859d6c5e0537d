/*
 * Base for pooled items. Awake calls CopyToAwake, and every enable calls Reset to refresh curAtt
 * from itemAtt. Update calls CopyToUpdate only while the game state is START, so items freeze
 * otherwise.
 */
using UnityEngine;

public class ItemBase : MonoBehaviour {

    //类型
    public ItemKind item;
    public ItemAttribute itemAtt;
    //每次获得具体值
    [HideInInspector]
    public ItemAttribute curAtt;

    //复写Awake
    void Awake() {
        CopyToAwake();
    }
    //复写Awake
    public virtual void CopyToAwake() { }
    //OnEnable()可以重写
    public void OnEnable() {
        Reset();
    }
    //Reset可以重写
    public virtual void Reset() {
        curAtt = itemAtt.Clone();
    }
    //Update可以重写
    void Update() {
        if (GameManager.gameState != GameState.START) return;
        CopyToUpdate();
    }
    //CopyToUpdate()可以重写
    public virtual void CopyToUpdate() { }
}
