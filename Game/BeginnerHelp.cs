/*
 * Animates a tutorial hand in two looping modes chosen by helpPoint: ShowMovePoint sets up a swipe
 * between two points with a direction arrow, and ShowPointPoint sets up tapping in place. Update
 * advances curTime only in RUN state and feeds it to MovePoint or PointPointion, which restart
 * their loop by zeroing curTime. Reset hides the hand and arrow and stops both modes.
 */
using UnityEngine;

public class BeginnerHelp : MonoBehaviour 
{
	public static BeginnerHelp instance;
	
	public UISprite pointUp;
	public UISprite pointDown;
	
	public UISprite curPoint;
	public UISprite dirction;
	
	public float curTime = 0.0f;
	
	public HelpHandState helpPoint = HelpHandState.NONE;
	
	public float pointStopTimeFirst = 0.0f;
	public bool pointIsOnTheWay = false;
	public float recordPointIsOnFinalPointTime = 0.0f;
	
	public float movePointSpeed = 0.0f;
	Vector3 firstPoint = Vector3.zero;
	Vector3 lastPoint = Vector3.zero;
	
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
		helpPoint = HelpHandState.NONE;
		
		curPoint.spriteName = pointUp.spriteName;
		curPoint.gameObject.SetActive(false);
		dirction.gameObject.SetActive(false);
		curTime = 0.0f;
	}
	
	void Update()
	{
		if(GameManager.gameState != GameState.RUN)
			return;
		
		switch(helpPoint)
		{
			case HelpHandState.MOVE:
			    MovePoint(curPoint, firstPoint, lastPoint, movePointSpeed, curTime);
				curTime += Time.deltaTime;
				break;
			
			case HelpHandState.POINT:
			    PointPointion(curPoint, curTime, times);
				curTime += Time.deltaTime;
			    break;
		}
	}
	
	public void ShowMovePoint(Vector3 _firstPoint, Vector3 _lastPoint)
	{
		firstPoint = _firstPoint;
		lastPoint = _lastPoint;		
		
		curTime = 0.0f;
		curTimes = 0;
		
		ShowDirection(_firstPoint, _lastPoint);
		
		curPoint.gameObject.SetActive(true);
		helpPoint = HelpHandState.MOVE;
	}
	
	public void ShowDirection(Vector3 initPoint, Vector3 lastPoint)
	{
		// Angle is unsigned, 0 to 180 from up, so it is negated for targets to the right to turn
		// the arrow clockwise.
		float angle = Vector3.Angle(Vector3.up, lastPoint - initPoint);
		
		if(lastPoint.x > initPoint.x)
		{
			dirction.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -1 * angle));
		}
		else
		{
			dirction.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}
		
        dirction.transform.localPosition = initPoint;
		
		dirction.gameObject.SetActive(true);
	}
	
	public void MovePoint(UISprite _point, Vector3 _firstPoint, Vector3 _lastPoint, float speed, float _curTime)
	{		
		// Phase one lasts pointStopTimeFirst: the hand sits on the start point, up for the first
		// half and pressed for the second.
		if(_curTime <= pointStopTimeFirst)
		{
			if(_curTime <= pointStopTimeFirst * 0.5f)
			{
				_point.spriteName = pointUp.spriteName;
			}
			else
			{
				_point.spriteName = pointDown.spriteName;
			}
			
			recordPointIsOnFinalPointTime = 0.0f;
			
			_point.transform.parent.localPosition = _firstPoint;
		}
		else
		{
			// The right-hand distance factor is the length of a unit vector, so this compares path
			// length with speed times moving time; with length 200, speed 100 and stop time 1, the
			// hand travels from 1 s to 3 s.
			if(Mathf.Abs(Vector3.Distance(_lastPoint, _firstPoint)) >
	            (speed * (_curTime - pointStopTimeFirst) * (Vector3.Distance(Vector3.Normalize(_lastPoint - _firstPoint) + _firstPoint, _firstPoint))))
			{
				pointIsOnTheWay = true;
				
				_point.transform.parent.localPosition =
				    (speed * Vector3.Normalize(_lastPoint - _firstPoint) * (_curTime - pointStopTimeFirst)) + _firstPoint;
			}
			else
			{
				// On arrival it snaps to the end once and stores that time, so the hand rests
				// there another pointStopTimeFirst before curTime resets and the swipe repeats.
				if(pointIsOnTheWay)
				{
					_point.transform.parent.localPosition = _lastPoint;
					recordPointIsOnFinalPointTime = _curTime;
					pointIsOnTheWay = false;
				}
				
				if(_curTime - recordPointIsOnFinalPointTime <= pointStopTimeFirst) 
				{
				    _point.spriteName = pointUp.spriteName;
				}
				else
				{
					curTime = 0.0f;
				}
			}
		}
	}
	
	public void ShowPointPoint(Vector3 _pointPosition)
	{
		curPoint.transform.parent.localPosition = _pointPosition;
		
		curTimes = 0;
		curTime = 0.0f;
		
		curPoint.gameObject.SetActive(true);
		helpPoint = HelpHandState.POINT;
	}
	
	public void PointPointion(UISprite _point, float _curTime, int _times)
	{
		if(curTimes < _times)
		{
			// Toggles the sprite each time curTime passes pointPointTime times the toggles done,
			// then resets to up and starts over; times 4 and 0.5 s toggle near 0, 0.5, 1 and 1.5
			// s.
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
			curTime = 0.0f;
			curTimes = 0;
			
			_point.spriteName = pointUp.spriteName;
		}
	}
	
}
