/*
 * Lazily created singleton that runs a repeating two-phase timer stored in PlayerPrefs. A phase
 * start time is saved as DateTime ticks under "shipTime", and a ready flag under "shipTime0". The
 * timer waits 150 seconds, becomes ready, stays ready for 300 seconds, then starts waiting again.
 * Both display methods move the phase forward when its time is up before writing the label.
 */
using UnityEngine;
using System;

public class ShipTimeSystem
{
	private static ShipTimeSystem s_instance;
	public static ShipTimeSystem instance
	{
		get
		{
			if(s_instance == null)
			{
				s_instance = new ShipTimeSystem();
			}
			return s_instance;
		}
	}

	private string m_lastTime
	{
		get{ return PlayerPrefs.GetString("shipTime","");}
		set{ PlayerPrefs.SetString("shipTime",value);}
	}

	private bool m_isReady
	{
		get{ return (PlayerPrefs.GetInt("shipTime0",0) == 1);}
		set{ PlayerPrefs.SetInt("shipTime0",value?1:0);}
	}

	private float m_showTime;
	public void showAllTime(UILabel label)
	{
		// An empty stored time means the timer has never started, so a waiting phase begins now.
		if(m_lastTime =="")
		{
			m_lastTime = DateTime.Now.Ticks.ToString();
			m_isReady = false;
		}
		
		DateTime last = new DateTime( long.Parse(m_lastTime));
		// A saved start time later than now makes the elapsed time negative, so the waiting phase
		// restarts from now.
		if((last - DateTime.Now).TotalSeconds>0)
		{
			m_lastTime = DateTime.Now.Ticks.ToString();
			m_isReady = false;
		}
		
		int time = 0;
		if(m_isReady)
		{
			if((DateTime.Now - last).TotalSeconds >= 300)
			{
				m_lastTime = DateTime.Now.Ticks.ToString();
				m_isReady = false;
			}
		}
		else
		{
			if((DateTime.Now - last).TotalSeconds >= 150)
			{
				m_lastTime = DateTime.Now.Ticks.ToString();
				m_isReady = true;
			}
		}
		
		if(m_isReady)
		{
			// Remaining seconds in the current phase. For example, 100 seconds into waiting gives
			// 150-100=50, shown as "00:50".
			time = 300 - (int)(DateTime.Now - new DateTime(long.Parse(m_lastTime))).TotalSeconds;
		}else
		{
			time = 150 - (int)(DateTime.Now - new DateTime(long.Parse(m_lastTime))).TotalSeconds;
		}
		
		label.text = string.Format("{0:D2}:{1:D2}", time/60, time%60);
	}

	/// <summary>
	/// Returns whether the reward is ready. While ready, the label shows "可领取" instead of a
	/// countdown. Otherwise it counts down the 150-second wait the same way as showAllTime.
	/// </summary>
	public bool showReadyTime(UILabel label)
	{
		if(m_lastTime =="")
		{
			m_lastTime = DateTime.Now.Ticks.ToString();
			m_isReady = false;
		}
		
		DateTime last = new DateTime( long.Parse(m_lastTime));

		if(m_isReady)
		{
			if((DateTime.Now - last).TotalSeconds >= 300)
			{
				m_lastTime = DateTime.Now.Ticks.ToString();
				m_isReady = false;
			}
		}
		else
		{
			if((DateTime.Now - last).TotalSeconds >= 150)
			{
				m_lastTime = DateTime.Now.Ticks.ToString();
				m_isReady = true;
			}
		}
		
		if(m_isReady)
		{
			label.text = "可领取";
		}else
		{
			int time = 150 - (int)(DateTime.Now - new DateTime(long.Parse(m_lastTime))).TotalSeconds;
			label.text = string.Format("{0:D2}:{1:D2}", time/60, time%60);
		}
		return m_isReady;
	}
}
