/*
 * Draws a Bezier path of any degree through the local positions of the control GameObjects by
 * placing marker prefabs at evenly spaced curve parameters. It also sets the NGUI sprite depth for
 * markers and control points, toggles control point visibility and colour, and deletes markers. In
 * edit mode it snapshots control positions and writes them back. showPrefabPath must run before
 * showPath so the base depth is recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class BezierPath : MonoBehaviour {
	public float m_pathInterval=0.05f;
	private int m_prefabOldDepth;
    public List<Vector3> m_pathControlVec3List = new List<Vector3>();
    private List<GameObject> m_pathPrefabList = new List<GameObject>();
    public List<GameObject> m_pathControlGameObjectList = new List<GameObject>();
    public GameObject m_pathPrefab;//绘制路线节点的预制
    //绘制路线的节点的根节点，move组件在此节点上
    public GameObject m_pathParents;

    public Vector3 getBezierPoint(float f)
    {
      // Bernstein form: the coefficient for point i is n!/(i!(n-i)!) with n = count - 1. Three
      // points give 1, 2, 1. The factorials use int, which overflows once n reaches 13, that is,
      // 14 or more control points.
      float n = calculate(m_pathControlGameObjectList.Count - 1);
       Vector3 result = Vector3.zero;

        for (int c = 0; c < 3; c++)
            for (int i = 0; i < m_pathControlGameObjectList.Count; i++)
            {
                result[c] += n / (calculate(i) * calculate(m_pathControlGameObjectList.Count - 1 - i)) * m_pathControlGameObjectList[i].transform.localPosition[c] *
                    Mathf.Pow(1 - f, m_pathControlGameObjectList.Count - 1 - i) *
                    Mathf.Pow(f, i);
            }
        return result;
    }
    /// <summary>
    /// 阶乘
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    public int calculate(int n)
    {
        // Negative input logs an error and is treated as 0! = 1.
        if (n<0)
        {
            Debug.LogError("n<0");
            return 1;
        }
        if(n==0)
            return 1;
        else
            return n*calculate(n-1);
    }
    public GameObject getPrefab()
    {
        // Falls back to loading UI/PathDefault from Resources when no prefab is assigned, and
        // caches it in the field.
        if (m_pathPrefab == null)
            m_pathPrefab = Resources.Load("UI/PathDefault",typeof(GameObject)) as GameObject;
        return m_pathPrefab;
    }


    public void showPrefabPath()
    {
        float time = 0;
        // Samples t = 0, interval, 2*interval and so on while t < 1, so 0.05 gives about 20
        // markers. m_pathInterval must be positive or the loop never ends.
        while (time < 1)
        {
            GameObject one = Instantiate(getPrefab()) as GameObject;
            one.transform.parent = getPathParents().transform;
            one.transform.localScale = Vector3.one;
            one.transform.localPosition = getBezierPoint(time);
            time += m_pathInterval;
            m_pathPrefabList.Add(one);
        }
		// The loop always places at least one marker at t = 0, and its UISprite depth becomes the
		// base that showPath offsets.
		UISprite prefabSprie = m_pathPrefabList[0].GetComponent<UISprite>();
		m_prefabOldDepth = prefabSprie.depth;
    }
    public GameObject getPathParents()
    {
        if (m_pathParents == null)
            m_pathParents = gameObject;
        return m_pathParents;
    }
    public void deletePathPrefabPoint()
    {
        for (int i = 0; i < m_pathPrefabList.Count; i++)
        {
            // DestroyImmediate removes the markers at once, so a new path can be drawn in the same
            // frame.
            GameObject.DestroyImmediate(m_pathPrefabList[i]);
        }
        m_pathPrefabList.Clear();
    }
    /// <summary>
    /// 游戏中设置显示路线的控制点
    /// </summary>
    /// <param name="isShow"></param>
    public void showPathControlPoint(bool isShow,Color c)
    {
        foreach (GameObject one in m_pathControlGameObjectList)
        {
            one.gameObject.SetActive(isShow);
            UISprite sp = one.GetComponent<UISprite>();
            sp.color = c;
        }
    }
    /// <summary>
    /// 将路线显示到最顶层
    /// </summary>
    public void showPath(int x)
    {
		// The depth is always base + x rather than current + x, so repeated calls do not stack
		// offsets.
		int newdepth = x + m_prefabOldDepth;

        foreach (GameObject one in m_pathPrefabList)
        {
            UISprite sprie = one.GetComponent<UISprite>();
            sprie.depth = newdepth;
        }

        foreach (GameObject one in m_pathControlGameObjectList)
        {
            UISprite sprie = one.GetComponent<UISprite>();
            sprie.depth = newdepth;
        }
    }

	/// <summary>
	/// 切换编辑模式
	/// </summary>
	public void switchingMode(bool isRealTime)
	{
		// Only true takes a snapshot; false leaves the last snapshot in place for
		// realtimeChangePosition.
		if(isRealTime)
		{
			m_pathControlVec3List.Clear();
			for(int i=0;i<m_pathControlGameObjectList.Count;i++)
			{
				m_pathControlVec3List.Add(m_pathControlGameObjectList[i].transform.localPosition);
			}
		}
	}
	/// <summary>
	/// 编辑模式, 实时改变路线
	/// </summary>
	public void realtimeChangePosition()
	{
		for(int i=0;i<m_pathControlGameObjectList.Count;i++)
		{
			// Restores by index, so the snapshot must hold at least as many entries as there are
			// control objects.
			m_pathControlGameObjectList[i].transform.localPosition = m_pathControlVec3List[i];
		}
	}
}
