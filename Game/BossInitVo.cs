/*
 * Plain container of public fields with no logic; callers set each field directly after
 * construction.
 */
using UnityEngine;

public class BossInitVo
{
    public GameManager.OnPlayerInitCallback _callback;
    public GameObject messageTarget;
    public int playerlife;
    public bool musicSound;
    public int playerId;
    public int skinId;
    /// <summary>
    /// Only field with a default; all others start at zero, false or null.
    /// </summary>
    public int level = 1;
    public int _levelSelect;
    public float _bulletAddition;
    public GameObject roleModel;

    public BossInitVo()
    {
    }
}
