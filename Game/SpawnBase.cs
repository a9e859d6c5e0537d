/*
 * Component holding spawn settings; type stays serialized but hidden in the Inspector.
 */
using UnityEngine;

public class SpawnBase : MonoBehaviour
{
    [HideInInspector]
    public SpawnType type;

    public int spawnID = 1;

    //出现概率
    public float showRate = 1f;

    //持续时间
    public float duration;
}
