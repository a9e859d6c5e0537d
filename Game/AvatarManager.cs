/*
 * Base behaviour that forwards Unity lifecycle callbacks to virtual CopyTo hooks that subclasses
 * override. Start resets curAtt before CopyToStart runs. The update hook runs only while
 * GameManager.gameState is START.
 */
using UnityEngine;

public class AvatarManager : MonoBehaviour
{
    public CharacterController charControl;

    public AvatarAttribute avaAtt;
    public AvatarAttribute curAtt;
    #region Awake

    void Awake()
    {
        CopyToAwake();
    }

    public virtual void CopyToAwake()
    {
    }
    #endregion

    #region Start

    void Start()
    {
        Reset();
        CopyToStart();
    }

    public virtual void CopyToStart()
    {
    }
    #endregion

    /// <summary>
    /// 复位该组件
    /// </summary>
    public virtual void Reset()
    {
        // Cloning lets run-time changes to curAtt leave the configured avaAtt untouched.
        curAtt = avaAtt.Clone();
    }
    #region Update
    void Update()
    {
        if (GameManager.gameState != GameState.START)
            return;
        CopyToUpdate();
    }

    public virtual void CopyToUpdate()
    {

    }
    #endregion

    #region OnEnable

    public void OnEnable()
    {
        CopyToOnEnable();
    }

    public virtual void CopyToOnEnable()
    {
    }
    #endregion

   
}
