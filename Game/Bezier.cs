/*
 * Moves its object along a quadratic Bezier curve from m_startPoint to m_endPoint over m_duration
 * seconds. At the end it runs the m_onFinish delegates and destroys its GameObject. The control
 * points are static and built by the first instance to Start after init() clears them. Later
 * instances reuse that curve, including its start and end, until init() is called again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bezier : MonoBehaviour
{
	public float m_duration=0;
	private float m_time=0;
	private static List<List<Vector3>> s_curvePoint;
	private static int s_PointNum=0;
	private List<Vector3> m_curvePoint;
	public Vector3 m_endPoint;
	public Vector3 m_startPoint;
	public List<EventDelegate> m_onFinish;
	/// <summary>
	/// Builds two identical point lists of start, middle control and end; Start uses only the
	/// first.
	/// </summary>
	private static void initCurvePoint(Vector3 v0,Vector3 v2)
	{
		s_curvePoint =  new List<List<Vector3>>();
		
		for(int j=0;j<2;j++)
		{
			
			List<Vector3> curvePoint = new List<Vector3>();
			
			curvePoint.Add(v0);
			curvePoint.Add(getRandomPoint( v0, v2));
			curvePoint.Add(v2);

			s_curvePoint.Add(curvePoint);
		}

	}
	
	public static void init()
	{
		s_curvePoint = null;
	}

	public void Start () {

		if(s_curvePoint == null)
		{
			s_PointNum = 0;
			initCurvePoint(m_startPoint,m_endPoint);
		}

		m_curvePoint = s_curvePoint[ 0] ;
	}
	/// <summary>
	/// Returns the same fixed control point whatever the inputs.
	/// </summary>
	static Vector3 getRandomPoint(Vector3 v0,Vector3 v1)
	{
		return new Vector3(200f,-950f,0);
	}

	/// <param name="progress">0~1</param>
	public Vector3 getCurrentPoint(float progress)
	{
		Vector3 fromPoint = Vector3.zero;
		for (int i =0; i<3;i++)
		{
			
			// B(t) = (1-t)^2 P0 + 2t(1-t) P1 + t^2 P2 per axis. At t = 0.5 this is 0.25 P0 + 0.5
			// P1 + 0.25 P2.
			fromPoint[i]= m_curvePoint[0][i] * Mathf.Pow((1 - progress),2) + 2* m_curvePoint[1][i] 
				* progress *(1 - progress) + Mathf.Pow(progress , 2) * m_curvePoint[2][i] ;
		}
		return fromPoint;
	}
	private float getProgress()
	{
		return m_time / m_duration ;
	}

	// Update is called once per frame
	public void Update () {

		m_time += Time.deltaTime;

		// Progress is not clamped, so the last frame can use a value above 1 and place the object
		// slightly past the end before it is destroyed.
		transform.localPosition = getCurrentPoint(getProgress()) ;
		if(getProgress() >= 1)
		{
			onFinish();

		}
	}
	/// <summary>
	/// 自动创建结束。对外提供OnFinish功能
	/// </summary>
	private void onFinish()
	{
		foreach(EventDelegate eventDelegate in m_onFinish)
		{
			eventDelegate.Execute();
		}
		Destroy(gameObject);
	}
}
