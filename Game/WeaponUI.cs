/*
 * Marks the chosen weapon with ChooseParticle over its button and keeps FireManager.weaponIndex
 * and the avatar's weapon in step. Ammo counts come from FireManager in test mode and from
 * GameManager otherwise. chooseWeapon handles taps and starts an SDK purchase when the tapped
 * weapon is empty; the success callbacks credit weaponKind, resume RUN state and reselect it,
 * while SdkFailed only resumes RUN.
 */
using UnityEngine;

public class WeaponUI : MonoBehaviour {
	public static WeaponUI instance;
    public WeaponButton[] weaponButton;
	private Weapon weaponKind = Weapon.DoubleBullet;
	public ModelControl model;
	public GameObject ChooseParticle;
	
	public TweenPosition tweenP;
	
	private void Awake(){
		instance = this;
	
	}

	public void ShowPanel()
	{
		tweenP.ResetToBeginning();
		tweenP.PlayForward();
	}

	/// <summary>
	/// Swapping the model reruns the default weapon choice.
	/// </summary>
	public void ChangeModel(ModelControl _model)
	{
		model = _model;
		ShowCheck();
	}
	
	/// <summary>
	/// Defaults to DoubleBullet if it has ammo, else SmallAtom, else Boom regardless of count, and
	/// shows that bullet on the avatar's current model.
	/// </summary>
	public void ShowCheck(){
		ChooseParticle.SetActive(true);
		if(GameManager.instence.isTest)
		{
			if(FireManager.instance.bulletCount[(int)Weapon.DoubleBullet]>0)
			{
				CheckWeapon(Weapon.DoubleBullet);
				AvatarPlayer.instance.curModel.ShowBullet(Weapon.DoubleBullet);
			}
			else if(FireManager.instance.bulletCount[(int)Weapon.SmallAtom]>0)
			{
				CheckWeapon(Weapon.SmallAtom);
				AvatarPlayer.instance.curModel.ShowBullet(Weapon.SmallAtom);
			}
			else
			{
				CheckWeapon(Weapon.Boom);
				AvatarPlayer.instance.curModel.ShowBullet(Weapon.Boom);
			}
		}
		else
		{
			if(GameManager.instence.ShowCurBulletCount(Weapon.DoubleBullet) > 0)
			{
				CheckWeapon(Weapon.DoubleBullet);
				AvatarPlayer.instance.curModel.ShowBullet(Weapon.DoubleBullet);
			}
			else if(GameManager.instence.ShowCurBulletCount(Weapon.SmallAtom)>0)
			{
				CheckWeapon(Weapon.SmallAtom);
				AvatarPlayer.instance.curModel.ShowBullet(Weapon.SmallAtom);
			}
			else
			{
				CheckWeapon(Weapon.Boom);
				AvatarPlayer.instance.curModel.ShowBullet(Weapon.Boom);
			}
		}
	}
	
	void Start () {
	    
	}

    /// <summary>
    /// Button index must equal the Weapon value; a weapon past the array moves nothing. The weapon
    /// marked is the one FireManager throws.
    /// </summary>
    public void CheckWeapon(Weapon _weapon){
		for(int i = 0;i<weaponButton.Length;i++)
		{
			if(i == (int)_weapon){
				FireManager.instance.weaponIndex = i;
				ChooseParticle.transform.localPosition = weaponButton[i].transform.localPosition;
			}
		}
	}
	
	/// <summary>
	/// Moves only the marker, to the button matching the current weaponIndex; nothing moves if that
	/// index is out of range.
	/// </summary>
	public void CheckWeapon(){
		for(int i = 0;i<weaponButton.Length;i++)
		{
			if(i == FireManager.instance.weaponIndex){
				ChooseParticle.transform.localPosition = weaponButton[i].transform.localPosition;
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}
	public void chooseWeapon(Weapon weapon,bool isReady)
	{
		
		// This branch does not set weaponIndex; WeaponButton sets it before calling, and the
		// purchase branch below sets it itself.
		if(isReady)//点击武器位置
		{
			for(int i = 0;i<weaponButton.Length;i++)
			{
				if(i == (int)weapon){
					ChooseParticle.transform.localPosition = weaponButton[i].transform.localPosition;
					AvatarPlayer.instance.ChangeWeapon(weapon);
				}
			}	
		}
		else//没有弹药，武器武器位置		
		{
		    if(!GameManager.instence.isTest)
		    {
			   // A true SDKBuy result selects DoubleBullet; otherwise, if the current weapon is
			   // empty too, it falls back to Boom, whose call takes the ready branch and so
			   // recurses no further.
			   if(UseSdk())
			   {
				   FireManager.instance.weaponIndex = (int)Weapon.DoubleBullet;
				   chooseWeapon(Weapon.DoubleBullet , true);
			   }
			   else
			   {
					if(GameManager.instence.ShowCurBulletCount((Weapon)FireManager.instance.weaponIndex) <= 0)
					{
                        chooseWeapon(Weapon.Boom , true);
					}			
			   }
		    }
		    else
		    {
                // Test mode leaves the selection unchanged when ammo runs out.
                return;
		    }
		}
	}
	
	public bool UseSdk()//SDK购买
	{
		return GameManager.instence.SDKBuy(false);
	}
	
	/// <summary>
	/// A purchase buys DoubleBullet (chooseWeapon selects it on success), so these SDK callbacks add
	/// to that slot.
	/// </summary>
	public void SdkSucceedAddCount(int count)
	{	
		FireManager.instance.AddWeapon(weaponKind , count);
		weaponButton[(int)weaponKind].ChooseThisWeapon();
		GameManager.gameState = GameState.RUN;
	}
	
	/// <summary>
	/// Like the count callback, but shortens weaponKind's cooldown by removeTime.
	/// </summary>
	public void SdkSucceedAddRemonveTime(float removeTime)
	{
		FireManager.instance.AddRemoveCDTime(weaponKind , removeTime);
		weaponButton[(int)weaponKind].ChooseThisWeapon();
		GameManager.gameState = GameState.RUN;
	}
	
	public void SdkFailed()
	{
		GameManager.gameState = GameState.RUN;
	}
	
	public void addAllWeapon()
	{
		// DoubleBullet is added and selected last, so it ends up chosen when the game is in RUN
		// state.
		FireManager.instance.AddWeapon(Weapon.SmallAtom, 50);
		weaponButton[(int)Weapon.SmallAtom].ChooseThisWeapon();
		
		FireManager.instance.AddWeapon(Weapon.DoubleBullet, 50);
		weaponButton[(int)Weapon.DoubleBullet].ChooseThisWeapon();
	}
	
	public void ClearAllWeapon()
	{
		// Wipes every saved PlayerPrefs key, then gives one of each weapon.
		PlayerPrefs.DeleteAll();
		FireManager.instance.AddWeapon(Weapon.Boom, 1);
		FireManager.instance.AddWeapon(Weapon.SmallAtom, 1);
		FireManager.instance.AddWeapon(Weapon.DoubleBullet, 1);
	}

	public void LableChange(Weapon _weapon)
	{
		// The label shows the new GameManager count only outside test mode.
		weaponButton[(int)_weapon].ShowLableTween(_weapon);
	}
}
