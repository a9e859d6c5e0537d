/*
 * Keeps one scene-wide SoundManager reachable through a static field and plays clips on
 * sound-source objects fetched from GameObjectDiction by the soundResouse prefab's tag. Awake must
 * run before other scripts call instance.GetCurSound. A clip is heard only while GameManager's
 * sound state is OPEN, but the fetched object always receives the clip and transform.
 * NpcInitNumber is a separate serializable record pairing an id with NpcAI components.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NpcInitNumber
{
    public int                  id;
    public NpcAI[]              npcAi;
    
}

/// <summary>
/// 声音管理
/// </summary>
public class SoundManager : MonoBehaviour
{
    #region 界面声音

    /// <summary>
    /// Set in Awake, so the last SoundManager to wake overwrites any earlier one.
    /// </summary>
    public  static SoundManager         instance;
    public  List<GameObject>            soundList;
    public  AudioClip                   bossTigerShout;                 //老虎吼叫声
    public  AudioClip                   boossTigerBigShout;             //老虎大吼                   
    public  AudioClip                   bossCarDead;                    //老虎死亡的声音
    public  AudioClip                   boomBoom;                       //爆炸
    public  AudioClip                   boomThrough;                    //火焰燃烧发出的声音
    public  AudioClip                   hitNpcByFinger;                 //用手指敲打npc发出的声音
    public  AudioClip                   grassHitNpc;                    //草打在npc上的声音
    public  AudioClip                   helpMoveSound;                  //教程移动的声音
    public  AudioClip                   helpPointSound;                 //教学指向的声音
    public  AudioClip                   PlayerSound;                    //玩家声音
    public  GameObject                  soundResouse;                   //创建新的音源
    public  AudioClip                   KingOfMonkeySound;            //猴子的声音
    public  AudioClip                   ALotOfCoin;                   //一堆金币的声音
    
    void Awake()
    {
        instance                       = this;
        // Replaces any list assigned in the Inspector with an empty one.
        soundList                      = new List<GameObject>();
    }

    //得到一个音源
    public AudioSource GetCurSound(AudioClip newSoundClip, Transform _trans)
    {
        GameObject soundObjet = GameObjectDiction.instance.GetItem(soundResouse.tag);
        if (GameManager.instence.soundState == SoundState.OPEN)
            soundObjet.GetComponent<AudioSource>().PlayOneShot(newSoundClip);
        // Runs even when sound is closed, so SoundSourceFlie still gets the clip and transform.
        soundObjet.GetComponent<SoundSourceFlie>().PlaySound(newSoundClip, _trans);
        return soundObjet.GetComponent<AudioSource>();
    }
    #endregion
}
