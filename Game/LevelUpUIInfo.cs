/*
 * Inspector-serialized set of widget references and layout values for the level-up panel;
 * PlayerLevelUPUI reads them, and posRight and timeForEffect have defaults.
 */
using UnityEngine;

[System.Serializable]
public class LevelUpUIInfo
{
	public UILabel               labLevel;
	public GameObject				rlDesc;
	public UILabel               labDesc;
	public UISprite	             spLogo;
	
	public UIButton              btnContinue;
	public UIButton              btnOK;
			
	public UIProgressBar			proExp;
	
	public GameObject			rlEffect;
	
	public Vector3					posRight = new Vector3( 160, 0, 0 );
	
	public float					timeForEffect = 0.1f;

}
