using System;
using UnityEngine;

/// <summary>
/// Where ButtonShipUI stands for a range of guide levels (GUIDE_2 count + 1): it slides in from
/// m_fromPosition to m_toPosition at m_minLevel and stands at m_toPosition inside the range.
/// </summary>
[Serializable]
public class ShipPoint
{
	public int m_minLevel;
	public int m_maxLevel;
	public Vector3 m_fromPosition;
	public Vector3 m_toPosition;
}
