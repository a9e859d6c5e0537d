/*
 * Drives a boss car's looping sound and, on request, one jumping monkey. Another component sets
 * isGenerateNpc, and the monkey is spawned from the pool at jumpAniModelTrans on the next Update
 * where the game is running, the car's NpcEnermy is NORMOL and the player is alive. That Update
 * then clears the flag.
 */
using UnityEngine;

public class BossCar : MonoBehaviour {

    public Transform jumpAniModelTrans;

    [HideInInspector]
    public bool isGenerateNpc=false;

    public AudioSource playSound;

    public GameObject model;

    public ModelControl[] onCarMonkey;

    void OnEnable() {
        if (GameManager.instence.soundState==SoundState.CLOSE) {
            playSound.volume = 0f;
        } else {
            playSound.volume = 1f;
        }
        playSound.Play();
        for (int a = 0; a < onCarMonkey.Length; a++) {
            onCarMonkey[a].PlayNpcByCarIdle();
        }
    }

    void Update() {
        // Sound is muted whenever the game is not in START and follows the sound setting
        // otherwise.
        if (GameManager.gameState != GameState.START) {
            playSound.volume = 0f;
            return;
        }
        if (GameManager.instence.soundState == SoundState.CLOSE) {
            playSound.volume = 0f;
        } else {
            playSound.volume = 1f;
        }
        if (!isGenerateNpc) {
            return;
        }
        if (this.gameObject.GetComponent<NpcEnermy>().npcState!=EnermyState.NORMOL) {
            return;
        }
        if (GameManager.instence.isPlayerDead) return;
        GameObject monkeyJump=GameObjectDiction.instance.GetItem(model.tag);
        monkeyJump.transform.position = jumpAniModelTrans.position;
        monkeyJump.transform.rotation = jumpAniModelTrans.rotation;
        monkeyJump.GetComponent<JumpAniNpc>().StartToJump();

        isGenerateNpc = false;

    }

}
