/*
 * Coin burst effect. Awake derives a direction for each of four point lines. When another
 * component sets isInit during play, InitCoin spreads the coins to random spots along those lines
 * and tweens them out from initPosition. After duration plus stopTime every coin is told to move
 * to the player, and at recycleTime a coin sound plays and the object goes back to the pool.
 */
using UnityEngine;

public class CoinBoom : MonoBehaviour {

    //用于计算曲线的法线
    public Transform[] line1;
    public Transform[] line2;
    public Transform[] line3;
    public Transform[] line4;

    public CoinBoomItem[] allColin;
    //四条曲线的法向量
    Vector3 line1normol;
    Vector3 line2normol;
    Vector3 line3normol;
    Vector3 line4normol;
    public float distance = 0f;
    public float duration = 0.3f;
    public float recycleTime = 2f;
    public float stopTime = 0.2f;

    public TweenPosition twp;
    public Transform initPosition;

    float curTime=0f;
    bool isCheck=false;

    public bool isInit = false;

    public float lerpValue = 0.2f;

    public float upSpeed = 0f;

    public float upTime = 0f;
    //待用速度
    public float roundSpeed=1f;
    //是否可以更新
    public bool canPlay=false;

	// Use this for initialization
    void Awake() {
        CheckNormol();
    }
    void OnEnable() {
        // canPlay stays false until InitCoin runs, so a reused burst does not count time before it
        // is laid out.
        canPlay = false;
    }
	// Update is called once per frame
	void Update () {
        if (GameManager.gameState == GameState.START) {
            if (!isCheck) return;
            if (isInit) {
                isInit = false;
                InitCoin();
                curTime = 0f;
                canPlay = true;
                twp.ResetToBeginning();
                twp.PlayForward();
            } else {
                if (!canPlay) return;
                curTime += Time.deltaTime;
                // With duration 0.3 and stopTime 0.2, coins start flying to the player at 0.5
                // seconds, and the flag is set again every later frame.
                if (curTime >= duration + stopTime) {
                    for (int a = 0; a < allColin.Length; a++) {
                        allColin[a].isStartMoveToPlayer = true;
                    }
                }
                if (curTime >= recycleTime) {
                    SoundManager.instance.GetCurSound(SoundManager.instance.ALotOfCoin, this.transform);
                    RecycleItem();
                }
            }
        }
	}
    /// <summary>
    /// Each line's direction runs from point 1 to point 0 and is normalized. It is zero when the
    /// line has two or fewer points, and then coins sit exactly on the points.
    /// </summary>
    void CheckNormol() {
        twp.duration = duration;
        if(line1.Length>2)
         line1normol = Vector3.Normalize(line1[0].position - line1[1].position);
        else line1normol=Vector3.zero;
        if(line2.Length>2)
        line2normol = Vector3.Normalize(line2[0].position - line2[1].position);
        else line2normol=Vector3.zero;
        if(line3.Length>2)
        line3normol = Vector3.Normalize(line3[0].position - line3[1].position);
        else line3normol=Vector3.zero;
        if(line4.Length>2)
        line4normol = Vector3.Normalize(line4[0].position - line4[1].position);
        else line4normol=Vector3.zero;
        isCheck = true;
    }
    public void InitCoin() {
        // Coins are handed out from the last index down, one per line point, starting with line1.
        int coin=allColin.Length-1;
        if (!ArrangeCoin(line1, line1normol, ref coin)) return;
        if (!ArrangeCoin(line2, line2normol, ref coin)) return;
        if (!ArrangeCoin(line3, line3normol, ref coin)) return;
        // A false return ends InitCoin before any coin is activated. With 10 coins and four
        // 3-point lines, line4's second point finds the count at -1.
        if (!ArrangeCoin(line4, line4normol, ref coin)) return;
        for (int a = 0; a < allColin.Length; a++) {
            allColin[a].roundSpeed = roundSpeed;
            allColin[a].tweenPosition.from = initPosition.localPosition;
            allColin[a].tweenPosition.duration = duration;
            allColin[a].tweenPosition.ResetToBeginning();
            allColin[a].lerpValue = lerpValue;
            allColin[a].gameObject.SetActive(true);
            allColin[a].tweenPosition.PlayForward();
        }
    }
    /// <summary>
    /// 对曲线进行适数求值，然后归入coin中
    /// </summary>
    public bool ArrangeCoin(Transform[] line,Vector3 normol,ref int coinCount) {
        for(int n=0;n<line.Length;n++){
            if(coinCount>=0){
                // Each target is the line point pushed a random 0 to distance along that line's
                // direction, then converted to this object's local space for the tween.
                Vector3 vec=line[n].position+Random.Range(0f,distance)*normol;
                allColin[coinCount].tweenPosition.to = transform.InverseTransformPoint(vec);
                coinCount-=1;
            }else
                return false;
        }
        return true;
    }
    void RecycleItem() {
        canPlay = false;
        curTime = 0f;
        GameObjectDiction.instance.AddItem(this.gameObject);
    }
}
