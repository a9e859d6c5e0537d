/*
 * Dialogue panel that plays a sequence of speak entries from SpeakSystem. Show opens the panel and
 * starts at entry 0. refresh displays the current entry's head icon, text, slide-in tween and
 * optional item model, then schedules nextStep after the entry's time. nextStep moves the progress
 * forward and calls refresh again until the list runs out. The panel then hides, records the
 * visit, calls the callback and may open a guide panel. Only one item model is kept at a time, in
 * m_model, and it is replaced through SetModelInfo.
 */
using UnityEngine;

public class UISpeak : MonoBehaviour {
	private const string c_name = "UISpeak";
	private const string c_pathSpeak = "UItemp/texture/";
	#region 界面物体
	private GameObject m_model;
	private Item m_item;
	#endregion

	public static UISpeak instance;
	private CallBack_Void_B m_callback;
	public TweenPosition m_tweenPosition;
	public System.Collections.Generic.List<PositionData> m_listPosition;
	public UILabel m_labelMessage;
	public UITexture m_textureIcon;
	//人物显示的位置
	public PosInfo rolePos;
	public PosInfo defaultRolePos;
	//装备显示的位置
	public PosInfo defaultEquipmentPos;
	public PosInfo equipmentModelPos;

	//赛马的位置
	public PosInfo defaultRiderPos;
	public PosInfo riderModelPos;
	//纹理的位置
	public PosInfo texturePos;
	//说明
	public UILabel m_labelDescription;
	public UILabel m_labelName;
	public UISprite m_spriteGrade;

	#region 对白信息
	//需要显示的对话id
	private int m_speakID;
	//对话信息
	private SpeakModelLevel m_speakLevel;
	//进度
	private int m_progress;
	private int m_time;
	//图标
	public UISprite m_spriteItem;
	//头像
	public GameObject m_objectHead;
	private SpeakItem m_speakItem;
	//仁王像的容器
	public UITexture m_textureZLX;
	public UILabel m_labelHeadName;
	public GameObject m_objectShowItem;
	#endregion
	RiderModelItem riderModel = null;

	public Transform tranModelContainer;

	public void Awake()
	{
		instance = this;
	}

	//当想要显示有对话的panel需要调用的方法
	public static bool Show(int speakId,CallBack_Void_B callback = null)
	{
		if(speakId < 0)
		{
			speakId = SpeakSystem.instance.isShow();
		}
		if(speakId == -1)
		{
			return false;
		}
		UIManager.instance.ShowPanel(c_name, 0);
		instance.init(speakId,callback);
		return true;
	}


	public void OnDisable()
	{
	}

	private void init(int id,CallBack_Void_B callback)
	{
		// Removes the model left from a previous dialogue before progress resets to the first
		// entry.
		if(m_model != null)
		{
			Destroy(m_model);
		}
		m_spriteItem.gameObject.SetActive(false);
		m_textureZLX.gameObject.SetActive(false);
		m_speakID = id;
		m_speakLevel = SpeakSystem.instance.getSpeakModelLevel(id);
		m_progress = 0;
		m_callback = callback;
		refresh();
	}

	//存储已看数据
	private void saveData(bool bl)
	{
		if(bl)
		{
			SpeakSystem.instance.visit();
		}
	}
	

	private void refresh()
	{
		// Past the last entry: the pending timer is cancelled so nextStep cannot fire again, then
		// the panel closes and the callback receives true.
		if(m_progress >= m_speakLevel.speaksList.Count)
		{
			//结束
			CancelInvoke("nextStep");
			UIManager.instance.HidePanel(c_name, false);
			saveData(true);
			if(m_callback != null)
			{
				m_callback(true);
			}
			//显示指引图标
			if (m_speakLevel.hasGuid == 1)
            {
				UIStoryGuidPanel.Show(m_speakLevel, -1);
            }
		}else
		{
			m_textureZLX.gameObject.SetActive(false);
			m_speakItem =SpeakSystem.instance.getSpeakItem(m_speakLevel.speaksList[m_progress]);

			m_textureIcon.mainTexture = Resources.Load<Texture>(c_pathSpeak+m_speakItem.headIcon);
			Item currentItem = ItemManager.instance.GetItem(m_speakItem.showItemID);
			// Items 130 and 131 load their picture on demand into m_textureZLX through
			// OnTexLoadResResult. The container is hidden first and is shown again only for item
			// 130, in refreshItem.
			if(currentItem.itemId == 130)
			{
				FileUtil.getImg("skinXA",OnTexLoadResResult);
			}
			else if(currentItem.itemId == 131)
			{
				FileUtil.getImg("skinZLX",OnTexLoadResResult);
			}
			m_labelHeadName.text = m_speakItem.name;

			m_labelMessage.text = m_speakItem.messeage;
			m_tweenPosition.ResetToBeginning();
			
			// appearWay indexes m_listPosition, which gives the tween's start and end points and
			// the head icon offset for this entry.
			m_tweenPosition.from = m_listPosition[m_speakItem.appearWay].from;
			m_tweenPosition.to = m_listPosition[m_speakItem.appearWay].to;
			m_tweenPosition.PlayForward();
			//调整角色对话时数字头像浮动坐标
			m_objectHead.transform.localPosition = m_listPosition[m_speakItem.appearWay].HeadIconPosition;
			refreshModel(m_speakItem.showItemID);
			//这里用更新过来的数据
			CancelInvoke("nextStep");
			Invoke("nextStep", m_speakItem.time);
		}
	}
	public void OnTexLoadResResult(Texture ret,bool isNewVerResDirty = false)
	{
		// A null result leaves the previous texture in place.
		if( ret != null)
		{
			m_textureZLX.mainTexture = ret;
		}
	}
	
	/// <summary>
	/// 刷新模型
	/// </summary>
	private void refreshModel(int id)
	{
		// An id of -1 means this entry shows no item, so the whole item area is hidden.
		if(id == -1)
		{
			m_objectShowItem.SetActive(false);
			return;
		}
		m_objectShowItem.SetActive(true);
		m_item = ItemManager.instance.GetItem(id);
		// The item's tag selects what is displayed: equipment, rider and role items get a grade
		// sprite and a 3D model. Items with no tag or any other tag get a flat sprite.
		if(m_item.tag == null)
		{
			refreshItem();
		}
		else if(m_item.tag.Equals("equipment"))
		{
			Equipment eq = EquipmentManage.instance.getEquipment(m_item.itemId);
			m_spriteGrade.spriteName = eq.gradeSprite;
			refreshEquipment();
		}
		else if(m_item.tag.Equals("rider"))
		{
			Rider eq = RiderManager.instance.getRider(m_item.itemId);
			m_spriteGrade.spriteName = eq.gradeSpriteName;
			refreshRider();
		}
		else if(m_item.tag.Equals("role"))
		{
			RoleAttr role = RoleManager.instance.getRoleAttr(m_item.itemId);
			// The skin comes from the role's currently selected skin index, and only its grade
			// sprite is used here.
			Skin skin = RoleManager.instance.getSkin(role.skinIds[role.SelectedSkin]);
			m_spriteGrade.spriteName = skin.gradeSpriteName;
			refreshRole();
		}
		else
		{
			refreshItem();
		}
		m_labelDescription.text = m_item.description;
		m_labelName.text = m_item.name;
	}

	private void refreshItem()
	{
		m_spriteItem.gameObject.SetActive(true);
		m_spriteItem.spriteName = m_item.spriteName;
		// Plain items have no grade, so the grade sprite is cleared.
		m_spriteGrade.spriteName = "";
		m_labelDescription.text = m_item.description;
		m_labelName.text = m_item.name;

		if (m_item.itemId == 130) m_textureZLX.gameObject.SetActive(true);
		else m_textureZLX.gameObject.SetActive(false);
	}
	
	//操作按钮
	private void refreshButton()
	{
	}
	#region 显示角色模型
	private void refreshRole()
	{
		m_spriteItem.gameObject.SetActive(false);
		RoleAttr role = RoleManager.instance.getRoleAttr(m_item.itemId);
		setRoleModel(m_item.itemId, RoleManager.instance.getSkinIDWithRoleID(m_item.itemId));
	}
	
	private void setRoleModel(int roleId, int skinId)
	{
		GameObject roleObject = null;
		PosInfo posInfo;
		// A negative roleId uses the gift model and the rolePos placement. Otherwise the placement
		// depends on whether the role model is a prefab or a default object.
		if(roleId<0)
		{
			roleObject = RoleManager.instance.getRoleGiftModel();
			posInfo = rolePos;
		}
		else
		{
			RoleModelItem ri = RoleManager.instance.getRoleModel(roleId,skinId);
			if(ri.isPrefab)
			{
				roleObject = ri.prefab;
				posInfo = rolePos;
			}
			else
			{
				roleObject = ri.defaultObj.gameObject;
				posInfo = defaultRolePos;
			}
		}
		roleObject.SendMessage("playSelectRoleAni", RoleManager.instance.getOldRoleID(roleId), SendMessageOptions.DontRequireReceiver);

		SetModelInfo(roleObject, posInfo);
	}
	#endregion

	#region 显示装备模型
	private void refreshEquipment()
	{
		m_spriteItem.gameObject.SetActive(false);
		Equipment equipment = EquipmentManage.instance.getEquipment(m_item.itemId);
		setEquipmentModel(equipment.equipmentID);
	}
	
	private void setEquipmentModel(int id)
	{
		GameObject prefab = EquipmentModelManager.instance.getModel(id);
		if(prefab!=null)
		{
			// Equipment is the only kind of model instantiated here. If the manager has no prefab,
			// the current model is kept.
			GameObject model = Instantiate(prefab) as GameObject;
			SetModelInfo(model, equipmentModelPos);
		}
	}
	#endregion

	#region 显示赛马模型
	private void refreshRider()
	{
		m_spriteItem.gameObject.SetActive(false);
		Rider rider = RiderManager.instance.getRider(m_item.itemId);
		SetRiderModel(m_item.itemId);
	}
	
	private void SetRiderModel(int riderId)
	{
		riderModel = RiderModelManager.Instance.loadRiderModel(riderId);
        GameObject roleObject = null;
		PosInfo posInfo;
		if(riderModel.isPrefab)
		{
			roleObject = riderModel.prefab;
			posInfo = riderModelPos;
		}
		else
		{
			roleObject = riderModel.defaultObj.gameObject;
			posInfo = defaultRiderPos;
		}
		// SendMessage is skipped for a null object. SetModelInfo still runs, and with null it only
		// clears the current model.
		if(roleObject != null)
		{
			roleObject.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
		}
		
		SetModelInfo(roleObject, posInfo);
	}
	#endregion

	/// <summary>
	/// 设置模型
	/// </summary>
	/// <param name="model">Model.</param>
	/// <param name="posInfo">Position info.</param>
	private void SetModelInfo(GameObject model, PosInfo posInfo)
	{
		// Destroys the previous model before storing the new one, so only one model sits in
		// tranModelContainer.
		if(m_model!=null)
		{
			Destroy(m_model);
		}
		
		m_model = model;
		if(model == null)
		{
			return;
		}
		// The model is moved to the UI layer, so it is rendered along with the panel.
		NGUITools.SetLayer(model, LayerMask.NameToLayer("UI"));
		model.transform.parent = tranModelContainer;
		model.transform.localPosition = posInfo.pos;
		model.transform.localEulerAngles = posInfo.rotate;
		// The PosInfo size scales all three axes evenly.
		model.transform.localScale = Vector3.one*posInfo.size;
	}
	
	public void onClickNext()
	{
		// A click skips ahead only when the current entry allows it. Otherwise the timed Invoke
		// decides when to move on.
		if(m_speakItem.isBreak())
		{
			nextStep();
		}
	}
	
	private void nextStep()
	{
		m_progress++;
		refresh();
	}
}
