/*
 * Shows a story guide popup for one level's speech data through a single static instance: Show
 * picks a depth, opens the panel and fills it. The mask part appears first, animated when it has
 * an LTAnimation. A click, or the mask's finished outro, hides the mask and brings in the info
 * part. Accepting the invite opens the screen picked by the guide target type and then closes the
 * panel.
 */
using UnityEngine;

public class UIStoryGuidPanel : MonoBehaviour {
	//UI界面prefab路径
	public const string Name = "StoryGuidUI";
	public UILabel labTitle;
	public UILabel labMessage;
	public UISprite spFlag;
	public GameObject rlMask;
	public GameObject rlInfo;

	LTAnimation animaMask;
	LTAnimation animaInfo;

	//初始化
	void Awake () {
		// Show reaches the panel only through this static, so Awake must have run before Show is
		// called.
		instance = this;

		animaMask = rlMask.GetComponent<LTAnimation>();
		animaInfo = rlInfo.GetComponent<LTAnimation>();
		// Both animations report to OnAnimaEvent; when an LTAnimation is missing, the other
		// methods fall back to plain SetActive calls.
		if (animaMask != null) {
			animaMask.callback += OnAnimaEvent;
		}
		if (animaInfo != null) {
			animaInfo.callback += OnAnimaEvent;
		}
	}

	/**
	 * @param speak 关卡说话信息
	 * @param depth 界面深度,小于0将在顶级界面深度的基础上增加500
	 */ 
	public static void Show (SpeakModelLevel speak, int depth = -1) {
		if (depth < 0) {
			// Example: a top panel depth of 300 gives 800, which places the guide above the open
			// panels.
			depth = UIManager.instance.GetTopPanelZ()+500;
		}
		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(speak);
	}
	//展示
	void ShowPage (SpeakModelLevel speak) {
		mSpeakInfo = speak;

		rlMask.SetActive(false);
		rlInfo.SetActive(false);
		if (animaMask != null) {
			animaMask.startIntro(false);
		} else {
			rlMask.SetActive(true);
		}

		RefreshPage();
	}
	
	//刷新界面
	void RefreshPage () {
		labMessage.text = mSpeakInfo.guidMessage;
		spFlag.spriteName = ItemManager.instance.GetItem(mSpeakInfo.guidItem).spriteName;
		spFlag.MakePixelPerfect();
	}

	//动画效果
	public void OnClickShowContent () {
		// Hides the mask; the info part then animates in, or shows directly
		// without animation.
		rlMask.SetActive(false);
		if (animaInfo != null) {
			animaInfo.startIntro(false);
		} else {
			ShowContent();
		}
	}

	//接受邀请,去指定界面
	public void AcceptInvite () {
		switch (mSpeakInfo.guidToType) {
			case GuidToType.花费大奖赛:
				UICalls.Show(true);
				break;
			case GuidToType.全明星赛:
				AllStarUI.Show(true);
				break;
			case GuidToType.重走世界尽头:
				WorldTourUI.Show(false);
				break;
		}
		ClosePage();
	}

	//展示内容信息
	void ShowContent () {
		rlMask.SetActive(false);
		rlInfo.SetActive(true);
	}

	//animation动画回调函数
	void OnAnimaEvent (LTAnimation anima, bool intro, bool finish) {
		if (intro && finish) {
			if (animaMask == anima) {

			}
		} else if (!intro && finish) {
			// Only the mask's finished outro moves on to the info part.
			if (animaMask == anima) {
				rlMask.SetActive(false);
				if (animaInfo != null) {
					animaInfo.startIntro(false);
				} else {
					ShowContent();
				}
			}
		}
	}

	//关闭界面
	public void ClosePage () {
		UIManager.instance.HidePanel(Name);
	}

	static UIStoryGuidPanel instance;

	SpeakModelLevel		mSpeakInfo;//关卡说话信息
}
