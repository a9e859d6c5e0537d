/*
 * Points a tapping hand at a weapon button after a purchase and animates that button.
 * ShowPointPoint moves the hand and sets isSold, which lets Update run PointPointion each RUN
 * frame; unlike the tutorial hand, it hides itself after times toggles instead of looping.
 */
using UnityEngine;

public class SoldItem : MonoBehaviour 
{
	public static SoldItem instance;
	
	public bool isSold = false;
	
	public GameObject[] bulletButton;
	
	public UISprite pointUp;
	public UISprite pointDown;
	
	public UISprite curPoint;
	
	public float curTime = 0.0f;
	
	public GameObject[] infomationAdvace;
	
	public TweenScale[] weaponButtonSprite;
	
	public SoldItemItem[] SoldItemItem;
	
	public int times = 0;
	public int curTimes = 0;
	public float pointPointTime = 0.0f;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		Reset();
	}
	
	public void Reset()
	{
		curPoint.spriteName = pointUp.spriteName;
		curPoint.gameObject.SetActive(false);
		curTime = 0.0f;
	}
	
	void Update()
	{
		if(GameManager.gameState != GameState.RUN)
			return;
		
		if(!isSold)
			return;
		
		PointPointion(curPoint, curTime, times);
		curTime += Time.deltaTime;
	}
	
	public void ShowPointPoint(Weapon _weapon)
	{
		// Boom, DoubleBullet and SmallAtom map to bulletButton 0, 1 and 2 in world space; any
		// other weapon keeps the hand's parent position, or the origin if it has no parent.
		Vector3 pointPosition = curPoint.transform.parent != null ? curPoint.transform.parent.position : Vector3.zero;
		
		switch(_weapon)
		{
			case Weapon.Boom:
			    pointPosition = bulletButton[0].transform.position;
			    break;
			
			case Weapon.DoubleBullet:
			    pointPosition = bulletButton[1].transform.position;
			    break;
			
			case Weapon.SmallAtom:
			    pointPosition = bulletButton[2].transform.position;
			    break;
		}
		
		curPoint.transform.position = pointPosition;
		
		curTimes = 0;
		curTime = 0.0f;
		
		curPoint.gameObject.SetActive(true);
		isSold = true;
	}
	
	public void PointPointion(UISprite _point, float _curTime, int _times)
	{
		if(curTimes < _times)
		{
			// Times 4 and pointPointTime 0.5 toggle near 0, 0.5, 1 and 1.5 s, and the next frame
			// hides the hand.
			if(_curTime > pointPointTime * curTimes)
			{
				curTimes ++;
				
				if(_point.spriteName == pointUp.spriteName)
				{
					_point.spriteName = pointDown.spriteName;
				}
				else
				{
					_point.spriteName = pointUp.spriteName;
				}
			}
		}
		else
		{
			isSold = false;
			
			curTime = 0.0f;
			curTimes = 0;
			
			_point.spriteName = pointUp.spriteName;
			_point.gameObject.SetActive(false);
		}
	}
	
	public void ShowButtonSold(Weapon _weapon)
	{
		// Only DoubleBullet and SmallAtom have a button tween, at index 1 and 2; Boom plays
		// nothing.
		switch(_weapon)
		{
			case Weapon.DoubleBullet:
			    weaponButtonSprite[1].ResetToBeginning();
				
				weaponButtonSprite[1].PlayForward();
			
				SoldItemItem[1].ForwardUITween();
			    break;
			
			case Weapon.SmallAtom:
			    weaponButtonSprite[2].ResetToBeginning();
				
				weaponButtonSprite[2].PlayForward();
			
				SoldItemItem[2].ForwardUITween();
			    break;
		}
	}
}
