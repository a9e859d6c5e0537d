/*
 * Drives the player avatar on top of AvatarManager. CopyToAwake publishes the component as the
 * static instance that GameManager uses, and GameManager.GetModel calls SetModel and then
 * GetCurModel to mount a role model and its held items under curModel. Once
 * GameManager.isGameReady is set, CopyToUpdate runs each frame: it moves the character controller
 * forward and down, keeps the engine sound in step with game and sound state, and turns health
 * changes into hurt, shake and death calls back into GameManager. A revive sets isInvencable and
 * invencableBlood, which hold health fixed for invencableTime seconds before change detection
 * resumes.
 */
using UnityEngine;



public class AvatarPlayer : AvatarManager
{
	/// <summary>
	/// Set in CopyToAwake. GameManager reaches the avatar only through this field, so it is null
	/// until that has run.
	/// </summary>
	public static AvatarPlayer instance;

	public ModelControl[] model;

	/// <summary>
	/// Container for the role model. SetModel parents the role under it and replaces its ani, and
	/// ShowSkin searches its hierarchy for the level1 to level5 skin children.
	/// </summary>
	public ModelControl curModel;
	public AudioSource playSound;
	public Transform helpPoint;

    public ModelControl[] woodBreak;

    public RuntimeAnimatorController[] rolesAni;
    
    public GameObject handStone;
    public GameObject handBoom;
    public GameObject handGrass;
    public GameObject hammer;
    /// <summary>
    /// Per-role placement tables read by SetModel, in sets of position, Euler rotation and scale
    /// (P, R, S) applied as local values relative to a bone. Stone and Boom arrays are read at
    /// indices 0 to 2, Grass at 0 and 1, and Hammer at 0, so each needs at least that many entries.
    /// The guangTou sets serve role 2 and the xiongDa sets serve roles 0 and 1.
    /// </summary>
    public Vector3[] guangTouhandStonePV3;
    public Vector3[] guangTouhandStoneRV3;
    public Vector3[] guangTouhandStoneSV3;
    public Vector3[] guangTouhandBoomPV3;
    public Vector3[] guangTouhandBoomRV3;
    public Vector3[] guangTouhandBoomSV3;
    public Vector3[] guangTouhandGrassPV3;
    public Vector3[] guangTouhandGrassRV3;
    public Vector3[] guangTouhandGrassSV3;
    public Vector3[] guangTouhandHammerPV3;
    public Vector3[] guangTouhandHammerRV3;
    public Vector3[] guangTouhandHammerSV3;
    public Vector3[] xiongDahandStonePV3;
    public Vector3[] xiongDahandStoneRV3;
    public Vector3[] xiongDahandStoneSV3;
    public Vector3[] xiongDahandBoomPV3;
    public Vector3[] xiongDahandBoomRV3;
    public Vector3[] xiongDahandBoomSV3;
    public Vector3[] xiongDahandGrassPV3;
    public Vector3[] xiongDahandGrassRV3;
    public Vector3[] xiongDahandGrassSV3;
    public Vector3[] xiongDahandHammerPV3;
    public Vector3[] xiongDahandHammerRV3;
    public Vector3[] xiongDahandHammerSV3;
    public UITweener[] deadTween = null;
    public GameObject deadUITween = null;
    /// <summary>
    /// Length in seconds of the invulnerable spell after a revive; CopyToUpdate compares
    /// curInvencableTime against it.
    /// </summary>
    public float invencableTime =2f;
    /// <summary>
    /// Health value forced onto curAtt every frame while invulnerable; GameManager.PlayerFuHuo sets
    /// it to the revived life.
    /// </summary>
    public int invencableBlood = 1;
    /// <summary>
    /// Seconds spent invulnerable so far; it is reset to zero when the spell ends.
    /// </summary>
    float curInvencableTime = 0f;
    public bool isInvencable = false;

    /// <summary>
    /// Health seen on the previous check; any difference from curAtt.health counts as a hit or a
    /// gain. GameManager.Init seeds it with the starting life so the first frame does not report a
    /// hit.
    /// </summary>
    public int lastBlood = 0;

    //-------------------------更换皮肤任务主角模型-------------------------
    public void ShowSkin(int skinId)
    {
        // All five skin children are hidden first, so only the chosen one is visible afterward.
        // Each of level1 to level5 must exist under curModel, because findChildByName returns null
        // for a missing name and SetActive would then throw.
        for(int i = 0;i<5;i++)
        {
            findChildByName(curModel.transform, "level" + (1 + i)).gameObject.SetActive(false);
        }
        // skinId is zero-based: skinId 2 shows level3, and values 0 to 4 pick one of the five
        // hidden above.
        findChildByName(curModel.transform, "level" + (1 + skinId)).gameObject.SetActive(true);
    }

    //-------------------------更换主角模型-------------------------
    public void SetModel(int roleId, GameObject _role)
    {
            // The role is parented first and then zeroed locally, so it sits exactly on curModel's
            // origin with unit scale and identity rotation.
            _role.transform.parent = curModel.transform;
            _role.transform.localPosition = Vector3.zero;
            _role.transform.localScale = Vector3.one;
            _role.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _role.AddComponent<ModelControlAvatar>();
            // roleId indexes rolesAni, so it must lie within that array. curModel.ani is pointed
            // at the new role's Animator so curModel drives the mounted model.
            _role.GetComponent<Animator>().runtimeAnimatorController = rolesAni[roleId];
            curModel.ani = _role.GetComponent<Animator>(); 
            
            // Each held item is instantiated, parented to a named bone and then placed with
            // GiveWeapon. The order matters because GiveWeapon writes local values, which only
            // give the bone-relative pose once the parent is set. Role ids other than 0, 1 and 2
            // mount no items.
            switch(roleId)
            {
                case 0:
                case 1:
                    // The item's own Animator is switched off so it does not run while the item
                    // rides on the bone.
                    GameObject tempShiTou001 = Instantiate(handStone) as GameObject;//石头
                    tempShiTou001.GetComponent<Animator>().enabled = false;
                    tempShiTou001.transform.parent = findChildByName(_role.transform, "zhandan_Bone001");
                    GiveWeapon(tempShiTou001, xiongDahandStonePV3[0], xiongDahandStoneRV3[0], xiongDahandStoneSV3[0]);
                    // Slot names are the same in both role branches, so the mounted set looks
                    // identical by name whatever the role.
                    tempShiTou001.name = "shitou001";

                    GameObject tempShiTou003 = Instantiate(handStone) as GameObject;//石头
                    tempShiTou003.GetComponent<Animator>().enabled = false;
                    tempShiTou003.transform.parent = findChildByName(_role.transform, "zhandan_Bone002");
                    GiveWeapon(tempShiTou003, xiongDahandStonePV3[1], xiongDahandStoneRV3[1], xiongDahandStoneSV3[1]);
                    tempShiTou003.name = "shitou003";

                    GameObject tempShiTou002 = Instantiate(handStone) as GameObject;//石头
                    tempShiTou002.GetComponent<Animator>().enabled = false;
                    // For roles 0 and 1 the third stone and third bomb go on daocao_Bone001, while
                    // role 2 uses daocao_Bone002.
                    tempShiTou002.transform.parent = findChildByName(_role.transform, "daocao_Bone001");
                    GiveWeapon(tempShiTou002, xiongDahandStonePV3[2], xiongDahandStoneRV3[2], xiongDahandStoneSV3[2]);
                    tempShiTou002.name = "shitou002";

                    GameObject tempZhaDan001 = Instantiate(handBoom) as GameObject;  //炸弹
                    tempZhaDan001.GetComponent<Animator>().enabled = false;
                    tempZhaDan001.transform.parent = findChildByName(_role.transform, "zhandan_Bone001");
                    GiveWeapon(tempZhaDan001, xiongDahandBoomPV3[0], xiongDahandBoomRV3[0], xiongDahandBoomSV3[0]);
                    tempZhaDan001.name = "zhadanS001";

                    GameObject tempZhaDan002 = Instantiate(handBoom) as GameObject;  //炸弹
                    tempZhaDan002.GetComponent<Animator>().enabled = false;
                    tempZhaDan002.transform.parent = findChildByName(_role.transform, "zhandan_Bone002");
                    GiveWeapon(tempZhaDan002, xiongDahandBoomPV3[1], xiongDahandBoomRV3[1], xiongDahandBoomSV3[1]);
                    tempZhaDan002.name = "zhadanS002";

                    GameObject tempZhaDan003 = Instantiate(handBoom) as GameObject;  //炸弹
                    tempZhaDan003.GetComponent<Animator>().enabled = false;
                    tempZhaDan003.transform.parent = findChildByName(_role.transform, "daocao_Bone001");
                    GiveWeapon(tempZhaDan003, xiongDahandBoomPV3[2], xiongDahandBoomRV3[2], xiongDahandBoomSV3[2]);
                    tempZhaDan003.name = "zhadanS003"; 
                    
                    GameObject tempDaoCao001 = Instantiate(handGrass) as GameObject;   //草
                    tempDaoCao001.GetComponent<Animator>().enabled = false;
                    tempDaoCao001.transform.parent = findChildByName(_role.transform, "zhandan_Bone001");
                    GiveWeapon(tempDaoCao001, xiongDahandGrassPV3[0], xiongDahandGrassRV3[0], xiongDahandGrassSV3[0]);
                    tempDaoCao001.name = "daocao002";

                    GameObject tempDaoCao002 = Instantiate(handGrass) as GameObject;   //草
                    tempDaoCao002.GetComponent<Animator>().enabled = false;
                    tempDaoCao002.transform.parent = findChildByName(_role.transform, "zhandan_Bone002");
                    GiveWeapon(tempDaoCao002, xiongDahandGrassPV3[1], xiongDahandGrassRV3[1], xiongDahandGrassSV3[1]);
                    tempDaoCao002.name = "daocao003";
                    
                    GameObject tempChui001 = Instantiate(hammer) as GameObject;  //锤子  
                    tempChui001.transform.parent = findChildByName(_role.transform, "muchui_bone");
                    GiveWeapon(tempChui001, xiongDahandHammerPV3[0], xiongDahandHammerRV3[0], xiongDahandHammerSV3[0]);
                    tempChui001.name = "hammer1";
                    break;

                // Same layout as roles 0 and 1, but with the guangTou placement tables.
                case 2:
                    GameObject tempShiTou005 = Instantiate(handStone) as GameObject;//石头
                    tempShiTou005.GetComponent<Animator>().enabled = false;
                    tempShiTou005.transform.parent = findChildByName(_role.transform, "zhandan_Bone001");
                    GiveWeapon(tempShiTou005, guangTouhandStonePV3[0], guangTouhandStoneRV3[0], guangTouhandStoneSV3[0]);
                    tempShiTou005.name = "shitou001";

                    GameObject tempShiTou007 = Instantiate(handStone) as GameObject;//石头
                    tempShiTou007.GetComponent<Animator>().enabled = false;
                    tempShiTou007.transform.parent = findChildByName(_role.transform, "zhandan_Bone002");
                    GiveWeapon(tempShiTou007, guangTouhandStonePV3[1], guangTouhandStoneRV3[1], guangTouhandStoneSV3[1]);
                    tempShiTou007.name = "shitou003";

                    GameObject tempShiTou006 = Instantiate(handStone) as GameObject;//石头
                    tempShiTou006.transform.parent = findChildByName(_role.transform, "daocao_Bone002");
                    tempShiTou006.GetComponent<Animator>().enabled = false;
                    GiveWeapon(tempShiTou006, guangTouhandStonePV3[2], guangTouhandStoneRV3[2], guangTouhandStoneSV3[2]);
                    tempShiTou006.name = "shitou002";

                    GameObject tempZhaDan005 = Instantiate(handBoom) as GameObject;  //炸弹
                    tempZhaDan005.GetComponent<Animator>().enabled = false;
                    tempZhaDan005.transform.parent = findChildByName(_role.transform, "zhandan_Bone001");
                    GiveWeapon(tempZhaDan005, guangTouhandBoomPV3[0], guangTouhandBoomRV3[0], guangTouhandBoomSV3[0]);
                    tempZhaDan005.name = "zhadanS001";

                    GameObject tempZhaDan007 = Instantiate(handBoom) as GameObject;  //炸弹
                    tempZhaDan007.GetComponent<Animator>().enabled = false;
                    tempZhaDan007.transform.parent = findChildByName(_role.transform, "zhandan_Bone002");
                    GiveWeapon(tempZhaDan007, guangTouhandBoomPV3[1], guangTouhandBoomRV3[1], guangTouhandBoomSV3[1]);
                    tempZhaDan007.name = "zhadanS002";

                    GameObject tempZhaDan006 = Instantiate(handBoom) as GameObject;  //炸弹
                    tempZhaDan006.GetComponent<Animator>().enabled = false;
                    tempZhaDan006.transform.parent = findChildByName(_role.transform, "daocao_Bone002");
                    GiveWeapon(tempZhaDan006, guangTouhandBoomPV3[2], guangTouhandBoomRV3[2], guangTouhandBoomSV3[2]);
                    tempZhaDan006.name = "zhadanS003";

                    GameObject tempDaoCao005 = Instantiate(handGrass) as GameObject;   //草
                    tempDaoCao005.GetComponent<Animator>().enabled = false;
                    tempDaoCao005.transform.parent = findChildByName(_role.transform, "zhandan_Bone001");
                    GiveWeapon(tempDaoCao005, guangTouhandGrassPV3[0], guangTouhandGrassRV3[0], guangTouhandGrassSV3[0]);
                    tempDaoCao005.name = "daocao002";

                    GameObject tempDaoCao006 = Instantiate(handGrass) as GameObject;   //草
                    tempDaoCao006.GetComponent<Animator>().enabled = false;
                    tempDaoCao006.transform.parent = findChildByName(_role.transform, "zhandan_Bone002");
                    GiveWeapon(tempDaoCao006, guangTouhandGrassPV3[1], guangTouhandGrassRV3[1], guangTouhandGrassSV3[1]);
                    tempDaoCao006.name = "daocao003";

                    GameObject tempChui005 = Instantiate(hammer) as GameObject;  //锤子  
                    tempChui005.transform.parent = findChildByName(_role.transform, "muchui_bone");
                    GiveWeapon(tempChui005, guangTouhandHammerPV3[0], guangTouhandHammerRV3[0], guangTouhandHammerSV3[0]);
                    tempChui005.name = "hammer1";

                    break;
            }
    }
    /// <summary>
    /// Applies a local pose. Call it only after the object has its final parent, because setting
    /// transform.parent keeps the world pose and recomputes these local values.
    /// </summary>
    public void GiveWeapon(GameObject _obj, Vector3 _P, Vector3 _R, Vector3 _S)
    {
        _obj.transform.localPosition = _P;
        _obj.transform.localRotation = Quaternion.Euler(_R);
        _obj.transform.localScale = _S;
    }
    /// <summary>
    /// Depth-first, pre-order search that tests the node itself before its children and returns the
    /// first match, so with duplicate names the one reached first in child order wins. Returns null
    /// when nothing in the subtree matches.
    /// </summary>
    Transform findChildByName(Transform tr, string childName)
    {
        if (tr.name == childName)
        {
            return tr;
        }
        else
        {
            for (int i = 0; i < tr.childCount; i++)
            {
                Transform temp = findChildByName(tr.GetChild(i),childName);
                if (temp != null)
                    return temp;
            }
            return null;
        }
    }
    /// <summary>
    /// Passes the role id to curModel.ShowBullet; GameManager.GetModel calls this right after
    /// SetModel.
    /// </summary>
    public void GetCurModel(int roleId)
    {
        curModel.ShowBullet(roleId);
    }

    /// <summary>
    /// Runs through AvatarManager's awake hook and only publishes the singleton.
    /// </summary>
    public override void CopyToAwake()
    {
        instance = this;
    }

    // 初始化
    public override void CopyToStart()
    {
        // Base setup runs before the sound starts. The volume set here is only the opening value,
        // since CopyToUpdate and LateUpdate rewrite it every frame.
        base.CopyToStart();
        if (GameManager.instence.soundState == SoundState.CLOSE)
        {
            playSound.volume = 0f;
        }
        else
        {
            playSound.volume = 1f;
        }
        playSound.Play();
    }
    void LateUpdate()
    {
        // CopyToUpdate runs only while play is running (AvatarManager.Update), so the car is
        // muted here whenever it is not, as BossCar mutes its own.
        if (GameManager.gameState != GameState.START)
        {
            playSound.volume = 0f;
        }
    }
    // Update is called once per frame
    public override void CopyToUpdate()
    {
        //set sound
        if (!GameManager.isGameReady)
        {
            // Until GameManager.PlayGame sets isGameReady, the avatar stays silent and does not
            // move, because the early return skips movement and health handling.
            playSound.volume = 0f;
            return;
        }

        // Volume is on only while playing with sound open. GameManager.CheckSound can change
        // soundState at any time, and the change takes effect on the next frame.
        if (GameManager.gameState != GameState.START)
        {
            playSound.volume = 0f;
        }
        else if (GameManager.instence.soundState == SoundState.CLOSE)
        {
            playSound.volume = 0f;
        }
        else
        {
            playSound.volume = 1f;
        }
		
        // Two Move calls per frame, forward at curAtt.speed and down at curAtt.gravity units per
        // second. With speed 10 and a 0.02 s frame, the avatar advances 0.2 units.
        charControl.Move(Vector3.forward * Time.deltaTime * curAtt.speed);           //控制向前位移
        charControl.Move(Vector3.up * -1 * Time.deltaTime * curAtt.gravity);

        // While invulnerable, health is reset to invencableBlood every frame, so damage is undone
        // and lastBlood is not compared. With invencableTime 2, the spell ends on the first frame
        // whose running total reaches 2 s; that frame neither pins health nor checks it.
        if(isInvencable)
        {
            curInvencableTime += Time.deltaTime;
            if(curInvencableTime >= invencableTime)
            {
                isInvencable = false;
                curInvencableTime = 0f;
            }
            else
            {
                curAtt.health = invencableBlood;
            }
            
        }
        else
        {
            // Health is clamped at 0 so overkill still reads as exactly 0 and triggers the death
            // call. After a revive to 3 life, lastBlood still holds 0 from the death, so the first
            // check after invulnerability sees 0 differ from 3, calls PlayerHurt without a shake,
            // and stores 3.
            if (curAtt.health <= 0) curAtt.health = 0;
            //受伤
            if (lastBlood != curAtt.health) 
            {
                //使镜头受伤不会受伤是震动
                if (lastBlood > curAtt.health)
                {
                    SC_shakeCamera.shakeCamera();
                }
                // PlayerHurt fires on any change, gains included; only a drop shakes the camera.
                GameManager.instence.PlayerHurt();
                lastBlood = curAtt.health;
                //通知BOSSGame系统修改UI
                if (curAtt.health == 0)
                {
                    // ShowDeadAni marks the player dead and plays PlayerDead below;
                    // GameManager.Update then waits attDeadTime before ending the game.
                    GameManager.instence.ShowDeadAni();
                }
            }
        }
    }
    /// <summary>
    /// 改变手持武器
    /// </summary>
    /// <param name="weapon"></param>
    public void ChangeWeapon(Weapon weapon)
    {
        // Forwards the Weapon value to curModel.ShowBullet, the same call
        // GameManager.OnItemCountChanged makes directly.
        curModel.ShowBullet(weapon);
    }
    public void BreakWood(int num)
    {
        // -1 means there is no piece to break; any other value must be a valid woodBreak index.
        if (num == -1) return;
        woodBreak[num].WoodBreak();
    }
    //玩家死亡身体飞出去进行动画摇摆并且UI上剩下的不放大
    public void PlayerDead()
    {
        // Each tween is rewound before playing, so a second death after a revive replays from the
        // start. GameManager.PlayerFuHuo hides deadUITween again.
        for(int i =0;i<deadTween.Length; i++)
        {
            deadTween[i].ResetToBeginning();
            deadTween[i].PlayForward();
        }
        deadUITween.SetActive(true);
    }
}
