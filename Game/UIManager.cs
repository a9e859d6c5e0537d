using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the game's UI panels by name. It sits on the UI root (the GameObject with
/// NGUI's UIRoot) of the first scene, which stays loaded across scenes; UIManager.instance is
/// that component, null while there is none.
/// <para>
/// A panel is the prefab Resources/UI/&lt;name&gt; (PANEL_PATH + name), made a child of the UI root
/// and named after it. ShowPanel makes and shows it at once, so its Awake and OnEnable have run
/// when ShowPanel returns (the panels' static Show methods use the instance their Awake set).
/// Showing a panel that is open, or hidden and kept, shows that one again (no second copy). A
/// panel the scene already has as a child of the UI root is taken as it is.
/// </para>
/// <para>
/// Depth: a panel shown at depth d sits at local z = -d (nearer the UI camera the higher d) and
/// its UIPanels draw d above their prefab depths. GetTopPanel is the panel shown last that is
/// still shown, and GetTopPanelZ its depth; callers open a panel above it at GetTopPanelZ() + 500.
/// A banner shown once at a high depth (the task notice) stays above the later panels without
/// being the top one: the back key (SelectModelUI.OnClose) closes the top panel.
/// </para>
/// </summary>
public class UIManager : MonoBehaviour
{
	// Where the panel prefabs are under Resources.
	const string PANEL_PATH = "UI/";
	// How long an alert tip stays up, in seconds, and its depth (above any panel).
	const float ALERT_TIP_SECONDS = 2f;
	const int ALERT_TIP_DEPTH = 10000;

	public static UIManager instance;

	class Panel
	{
		public string name;
		public GameObject go;
		public int depth;
		public int order;
		public readonly Dictionary<UIPanel, int> baseDepths = new Dictionary<UIPanel, int>();
	}

	readonly Dictionary<string, Panel> panels = new Dictionary<string, Panel>();
	// Panels hidden with destroy: still in the hierarchy until the end of the frame.
	readonly HashSet<GameObject> destroying = new HashSet<GameObject>();
	int showCount;
	GameObject alertTip;

	void Awake()
	{
		if (instance != null && instance != this)
			Debug.LogWarning("UIManager: a second UIManager on " + name + " takes over from the one on " + instance.name);
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	// ---- showing and hiding ----

	/// <summary>Shows the panel at depth 0.</summary>
	public GameObject ShowPanel(string panelName)
	{
		return ShowPanel(panelName, 0);
	}

	/// <summary>Shows the panel at the layer's depth.</summary>
	public GameObject ShowPanel(string panelName, PanelLayer layer)
	{
		return ShowPanel(panelName, (int)layer);
	}

	/// <summary>
	/// Shows the panel at that depth, making it from its prefab when it is not open. Returns the
	/// panel, or null (with an error logged) when there is no such prefab.
	/// </summary>
	public GameObject ShowPanel(string panelName, int depth)
	{
		if (string.IsNullOrEmpty(panelName))
			return null;
		Panel panel = Find(panelName);
		if (panel == null)
		{
			GameObject prefab = Resources.Load(PANEL_PATH + panelName, typeof(GameObject)) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("UIManager.ShowPanel: no panel prefab Resources/" + PANEL_PATH + panelName);
				return null;
			}
			GameObject go = NGUITools.AddChild(gameObject, prefab);
			if (go == null)
			{
				Debug.LogError("UIManager.ShowPanel: cannot make panel " + panelName);
				return null;
			}
			go.name = panelName;
			panel = Register(panelName, go);
		}
		panel.order = ++showCount;
		SetDepth(panel, depth);
		if (!panel.go.activeSelf)
			panel.go.SetActive(true);
		return panel.go;
	}

	/// <summary>
	/// Hides the panel: with destroy true it is destroyed (the next ShowPanel makes a new one),
	/// else it is deactivated and kept. Returns false when no such panel is open or kept.
	/// </summary>
	public bool HidePanel(string panelName, bool destroy = false)
	{
		Panel panel = Find(panelName);
		if (panel == null)
			return false;
		if (destroy)
		{
			panels.Remove(panelName);
			destroying.RemoveWhere(g => g == null);
			destroying.Add(panel.go);
			Destroy(panel.go);
		}
		else if (panel.go.activeSelf)
		{
			panel.go.SetActive(false);
		}
		return true;
	}

	/// <summary>The panel with that name, shown or hidden and kept; null when there is none.</summary>
	public GameObject GetPanel(string panelName)
	{
		Panel panel = Find(panelName);
		return panel == null ? null : panel.go;
	}

	/// <summary>The panel shown last that is still shown; null when none is shown.</summary>
	public GameObject GetTopPanel()
	{
		Panel top = Top();
		return top == null ? null : top.go;
	}

	/// <summary>The depth of the top panel; 0 when none is shown.</summary>
	public int GetTopPanelZ()
	{
		Panel top = Top();
		return top == null ? 0 : top.depth;
	}

	/// <summary>Sends method(arg) to the panel's scripts, if the panel exists (no receiver needed).</summary>
	public void CallPanelFunction(string panelName, string method, object arg)
	{
		GameObject go = GetPanel(panelName);
		if (go != null)
			go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Shows a short message above every panel for 2 seconds, as the child "AlertTip" of the UI
	/// root (a UILabel "Label"); a new message replaces the one shown. The tip is no panel:
	/// GetTopPanel does not see it.
	/// </summary>
	public void showAlertTip(string message)
	{
		Debug.Log("UIManager.showAlertTip: " + message);
		if (alertTip == null)
			alertTip = MakeAlertTip();
		alertTip.GetComponentInChildren<UILabel>(true).text = message ?? "";
		alertTip.transform.localPosition = new Vector3(0f, 0f, -ALERT_TIP_DEPTH);
		alertTip.SetActive(true);
		CancelInvoke("HideAlertTip");
		Invoke("HideAlertTip", ALERT_TIP_SECONDS);
	}

	void HideAlertTip()
	{
		if (alertTip != null)
			alertTip.SetActive(false);
	}

	// ---- inside ----

	Panel Find(string panelName)
	{
		if (panelName == null)
			return null;
		Panel panel;
		if (panels.TryGetValue(panelName, out panel))
		{
			if (panel.go != null)
				return panel;
			panels.Remove(panelName);
		}
		// A panel the scene put under the UI root itself.
		Transform child = transform.Find(panelName);
		if (child == null || child.gameObject == alertTip || destroying.Contains(child.gameObject))
			return null;
		panel = Register(panelName, child.gameObject);
		panel.depth = Mathf.RoundToInt(Mathf.Abs(child.localPosition.z));
		return panel;
	}

	Panel Register(string panelName, GameObject go)
	{
		Panel panel = new Panel();
		panel.name = panelName;
		panel.go = go;
		foreach (UIPanel p in go.GetComponentsInChildren<UIPanel>(true))
			panel.baseDepths[p] = p.depth;
		panels[panelName] = panel;
		return panel;
	}

	void SetDepth(Panel panel, int depth)
	{
		panel.depth = depth;
		Transform t = panel.go.transform;
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(p.x, p.y, -depth);
		foreach (KeyValuePair<UIPanel, int> kv in panel.baseDepths)
			if (kv.Key != null)
				kv.Key.depth = kv.Value + depth;
	}

	Panel Top()
	{
		Panel top = null;
		List<string> gone = null;
		foreach (Panel panel in panels.Values)
		{
			if (panel.go == null)
			{
				if (gone == null)
					gone = new List<string>();
				gone.Add(panel.name);
				continue;
			}
			if (!panel.go.activeInHierarchy)
				continue;
			if (top == null || panel.order > top.order)
				top = panel;
		}
		if (gone != null)
			foreach (string n in gone)
				panels.Remove(n);
		return top;
	}

	GameObject MakeAlertTip()
	{
		GameObject go = NGUITools.AddChild(gameObject);
		go.name = "AlertTip";
		go.AddComponent<UIPanel>().depth = ALERT_TIP_DEPTH;
		GameObject labelGo = NGUITools.AddChild(go);
		labelGo.name = "Label";
		labelGo.AddComponent<UILabel>();
		return go;
	}
}
