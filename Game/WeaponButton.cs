/*
 * One button per weapon, indexed by weaponKind into FireManager's arrays. Each RUN frame it
 * redraws the cooldown fill and, in test mode, the FireManager count; outside test mode the count
 * comes from GameManager and is refreshed only by ShowLableTween.
 */
using UnityEngine;

public class WeaponButton : MonoBehaviour 
{
	/// <summary>
	/// Each button's Awake overwrites this, so it holds whichever ran last.
	/// </summary>
	public static WeaponButton instance;
	
	public UILabel weaponCount;
	public UISprite cdSprite;
	
	public TweenAlpha twa;
	public TweenScale tws;
	
	public Weapon weaponKind;
	
	void Awake()
	{
		instance = this;
	}
	
	public void ShowCDSprite()
	{
		// Fill is the cooldown entry over the effective cooldown, prefab cdTime minus
		// removeCdTime: 1.5 over 3 minus 1 gives 0.75.
		cdSprite.fillAmount = FireManager.instance.bulletCdTime[(int)weaponKind] / (FireManager.instance.bullet[(int)weaponKind].GetComponent<Bullet>().cdTime - FireManager.instance.removeCdTime[(int)weaponKind]);
	}	
	
	public void ShowWeaponCount()
	{
		weaponCount.text = "" + FireManager.instance.bulletCount[(int)weaponKind];
	}
	
	void Update()
	{
		if(GameManager.gameState != GameState.RUN)
			return;
		
		ShowCDSprite();
		if(GameManager.instence.isTest)
		    ShowWeaponCount();
	}

	public void ChooseThisWeapon()
	{
		if(GameManager.gameState != GameState.RUN)
			return;
		// With ammo it selects this weapon; without, chooseWeapon with false may start a purchase.
		if(!GameManager.instence.isTest)
		{
			if(GameManager.instence.ShowCurBulletCount(weaponKind) > 0)
			{
                FireManager.instance.weaponIndex = (int)weaponKind;
				WeaponUI.instance.chooseWeapon(weaponKind, true);
			}
			else
			{
				WeaponUI.instance.chooseWeapon(weaponKind, false);
			}
		}
		else
		{
			if(FireManager.instance.bulletCount[(int)weaponKind]>0)
			{
                FireManager.instance.weaponIndex = (int)weaponKind;				
				WeaponUI.instance.chooseWeapon(weaponKind, true);
			}
			else
			{
				WeaponUI.instance.chooseWeapon(weaponKind, false);
			}
		}
	}
	
	public void ShowLableTween(Weapon _weapon)
	{
		twa.ResetToBeginning();
		twa.PlayForward();
		
		tws.ResetToBeginning();
		tws.PlayForward();
				
		if(!GameManager.instence.isTest)
		{
			weaponCount.text = "" + GameManager.instence.ShowCurBulletCount(_weapon);
		}
		
	}
}
