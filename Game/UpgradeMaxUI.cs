/*
 * Shows a one-key max-level offer for a role. Show opens the panel, ShowPage loads the role item
 * and its level-5 attribute text, and Flush puts the role model on the boat at the game's max
 * level. Buying goes through RoleUpgradeManager. Each ItemUpgradeEvent then either closes the
 * panel once the role is at max level or rebuilds the model.
 */
using UnityEngine;

public class UpgradeMaxUI : MonoBehaviour 
{
	public const string	Name = "OneKeyFullLevelPanel";

	public static UpgradeMaxUI instance;
	
	public Transform LeftArea;

	private GameObject boat;
	public int roleId;
	Item mRole;
	private GameObject player1;
	
	public UILabel maxCoinAttrLabel;
	public UILabel maxPropAttrLabel;

	/// <summary>
	/// Show the specified roleId.
	/// </summary>
	/// <param name="roleId">Identifier.</param>
	/// <param name="depth">Depth.</param>
	public static void Show (int roleId, int depth = 0) {
		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(roleId);
	}
	void ShowPage (int roleId) {
		// The field keeps the id as passed and is used for the role attribute and model lookups;
		// only the item lookup adds 100, so 3 stores 3 but reads item 103.
		this.roleId = roleId;
		if (roleId < 100)
			roleId += 100;
		mRole = ItemManager.instance.GetItem(roleId);
		ShowUserMaxAttr();
		Flush();
	}

	void Awake () {
		instance = this;
		//添加道具升级事件监听
		GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
	}

	void OnDestroy () {
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
	}

	void OnEnable()
	{
		MusicManager.instance.PlayerSound(MusicType.UpgradeMax);
	}

	void Flush () {
		// The Boat child is looked up once and then cached.
		if (!boat) {
			boat = LeftArea.FindChild("Boat").gameObject;
		}
		AddRoleOnBoat(boat.transform,LTUIInterface.instance.GetRoleMaxLevel());
	}

	/// <summary>
	/// Shows the user max attr.
	/// </summary>
	void ShowUserMaxAttr()
	{
		RoleAttr roleAttr=RoleManager.instance.getRoleAttr(roleId);

		// The level-5 description is read as two comma-separated parts: coin text first, prop text
		// second.
		string desc = RoleManager.instance.getRoleLevelAttr(roleId,5).desc;
		if(!desc.Equals(""))
		{
			string[] infos = desc.Split(',');
			maxCoinAttrLabel.text=infos[0];
			maxPropAttrLabel.text=infos[1];
    	}	
		else
		{
			maxCoinAttrLabel.text="";
			maxPropAttrLabel.text="";
			
		}
		
		
	}

	/// <summary>
	/// Adds the role on boat.
	/// </summary>
	/// <param name="boat">Boat.</param>
	/// <param name="level">Level.</param>
	private void AddRoleOnBoat(Transform boat, int level)
	{
		// Each rebuild destroys the previous model, so only one stays on the boat.
		if (player1 != null)
			Destroy(player1);
		player1 = RoleManager.instance.getRoleModel(roleId,-1).prefab;
		player1.SendMessage("createSkateBoard", level, SendMessageOptions.DontRequireReceiver);
		player1.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
		// Random.Range with ints leaves out the upper bound, so the idle animation is 1 or 2.
		player1.SendMessage("playIdleAni", UnityEngine.Random.Range(1, 3));
		if (player1 != null)
		{
			AddRoleOnBoatPos(player1, boat.transform);
		}
	}

	/// <summary>
	/// Adds the role on boat position.
	/// </summary>
	/// <param name="role">Role.</param>
	/// <param name="pos">Position.</param>
	private void AddRoleOnBoatPos(GameObject role, Transform pos)
	{
		role.transform.parent = pos;
		role.transform.localPosition = Vector3.zero;
		role.transform.localRotation = Quaternion.identity;
		role.transform.localScale = Vector3.one;
		
		Renderer[] renderers = role.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers)
		{
			// Every renderer under the model moves to the layer named UI, so it is drawn with the
			// panel.
			renderer.gameObject.layer = LayerMask.NameToLayer("UI");
		}
	}

	public void OnClose() {
		UIManager.instance.HidePanel(Name);
	}

	public void OnMaxUpgrade () {
		Item role = mRole;
		LogSender.SaveIntentPayInfo(PayReason.OneKeyLV,role.itemId,role.Level,3,PayPos.MAXLVPANEL,"");
		// Buys the top level while below it (the role's quick upgrade); the panel closes through the upgrade event.
		if (role.Level < LTUIInterface.instance.GetRoleMaxLevel()) {
			Flush();
			PayConfigItem payItem = PayConfigManager.getPayConfig(RoleManager.instance.getRoleAttr(role.itemId).quickUpgradePayConfigId);
			RoleUpgradeManager.dealPay(payItem, (ItemID)role.itemId, LTUIInterface.instance.GetRoleMaxLevel(), DealRoleReason.QuickUpgrade);
		}
	}
	public void OnRoleUpgradeEvent (object sender, GameEvent evt) {
		// The event is not filtered by item id, so any upgrade triggers this check.
		if (mRole.Level == LTUIInterface.instance.GetRoleMaxLevel()) {
			OnClose();
		}
		else
		{
			Flush();
		}
	}
}
