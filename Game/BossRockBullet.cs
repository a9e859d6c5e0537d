/*
 * Pooled rock thrown by a boss. StartFire stores the speeds and parents the rock to the player
 * avatar, so Update moves it in the player's local space. It returns to the pool after clearTime
 * seconds, or when IsHitBoom spawns an explosion particle.
 */
using UnityEngine;

public class BossRockBullet : MonoBehaviour {
    public int health;
    [HideInInspector]
    public int curHealth;
    public int attack;

    public GameObject BoomParticle;

    float XSpeed;
    float ZSpeed;
    float YSpeed;
    float ASpeed;
    float clearTime;
    float curUpTime;

    bool isFire;

    private float curClearTime=0f;
    /// <summary>
    /// State is reset on each reuse, so a pooled rock stays still until StartFire is called.
    /// </summary>
    void OnEnable() {
        curHealth = health;
        isFire = false;
        curClearTime = 0f;
        curUpTime = 0f;
    }

    public void StartFire(float xSpeed, float ySpeed,float zSpeed,float aSpeed, float _clearTime) {
        XSpeed = xSpeed;
        YSpeed = ySpeed;
        ZSpeed = zSpeed;
        ASpeed = aSpeed;
        this.transform.parent = AvatarPlayer.instance.transform;
        clearTime = _clearTime;
        isFire = true;
    }

    void Update() {
        if (GameManager.gameState != GameState.START) return;
        if (!isFire) return;
        transform.localPosition += Vector3.right * -1f * XSpeed * Time.deltaTime;
        transform.localPosition += Vector3.forward * ZSpeed * -1f * Time.deltaTime;
        // YSpeed changes by ASpeed per second before each step, which gives an arc. With YSpeed 10
        // and ASpeed -20, the rock rises for 0.5 seconds and then falls.
        transform.localPosition += Vector3.up * (YSpeed = YSpeed + ASpeed * Time.deltaTime) * Time.deltaTime;

        curUpTime += Time.deltaTime;

        curClearTime += Time.deltaTime;
        if (curClearTime >= clearTime) {
            GameObjectDiction.instance.AddItem(this.gameObject);
        }
    }

    public void IsHitBoom() {

        GameObject particle=GameObjectDiction.instance.GetItem(BoomParticle.tag);
        particle.transform.position = this.transform.position;
        particle.transform.rotation = this.transform.rotation;
        particle.transform.particleSystem.Play();
        GameObjectDiction.instance.AddItem(this.gameObject);
    }





}
