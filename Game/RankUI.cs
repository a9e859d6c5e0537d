/*
 * Shows the leaderboard. Each enable resets the scroll position, then asks RankManager for
 * rankings and rebuilds one row per user from a Resources prefab. The first time the panel opens
 * with internet, the fetch is skipped; Start instead sets a PlayerPrefs flag and opens the
 * nickname panel. Summary labels show the end time and the player's own rank and score.
 */
using UnityEngine;

public class RankUI : MonoBehaviour {
    public UIGrid grid;
    public UILabel timeLabel;
    public UILabel scoreLabel;
    public UILabel rankLabel;
    public Transform DragPanel;
    AldeniaUserInfo[] infos;
    int count = 0;

    public int curColumnId = 0;

    public GameObject rewardBtn;

    RankManager rankManager;

    GameObject[] rankItemList;

	void OnEnable ()
    {
        //isCM
        rewardBtn.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());

        rankManager = RankManager.instance;
        // Position, clip offset and spring target are reset to zero, so the list reopens at its
        // origin.
        DragPanel.localPosition = Vector3.zero;
        DragPanel.GetComponent<UIPanel>().clipOffset = Vector3.zero;
        DragPanel.GetComponent<SpringPanel>().target = Vector3.zero;

		// OnEnable runs before Start on first activation. So on a first open with internet the
		// flag is still 0 and no fetch happens.
		if(PlayerPrefs.GetInt("firstOpenRank",0) != 0 || !PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            GetGameRank();
        }
	}

    void Start()
    {
        if (PlayerPrefs.GetInt("firstOpenRank", 0) == 0)
        {
            PlayerPrefs.SetInt("firstOpenRank", 1);
            if (PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                UIManager.instance.ShowPanel(PanelNames.UpdateNicknamePanel, 0);
            }
        }
    }

    public void GetGameRank()
    {
        Debug.Log("GetGameRank");
        rankManager.GetGameRank(OnGetGameRank);

    }


    void OnGetGameRank()
    {
        // Rows from the previous fetch are destroyed before the new array replaces them.
        DestroyRankItem();
        infos = rankManager.rankUsersInfo;
        if (infos != null)
        {
			GameObject rankItemPrefabTemp=  Resources.Load("UI/RankListItem", typeof(GameObject)) as GameObject;
            rankItemList = new GameObject[infos.Length];
            for (int i = 0; i < infos.Length; i++)
            {
                AldeniaUserInfo item = infos[i];
                GameObject rankItem = (GameObject)Instantiate(rankItemPrefabTemp);
                rankItemList[i] = rankItem;
                rankItem.name = "item" + i;
                rankItem.SetActive(true);
                rankItem.transform.parent = grid.transform;
                rankItem.transform.localScale = Vector3.one;
                // Ranks 1 to 3 show the icon sprites ph_1 to ph_3 instead of the number, but every
                // row still gets its number text.
                if (item.rank == 1)
                {
                    rankItem.transform.FindChild("icon").gameObject.SetActive(true);
                    rankItem.transform.FindChild("id").gameObject.SetActive(false);
                    rankItem.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "ph_1";

                }
                else if (item.rank == 2)
                {
                    rankItem.transform.FindChild("icon").gameObject.SetActive(true);
                    rankItem.transform.FindChild("id").gameObject.SetActive(false);
                    rankItem.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "ph_2";
                }
                else if (item.rank == 3)
                {
                    rankItem.transform.FindChild("icon").gameObject.SetActive(true);
                    rankItem.transform.FindChild("id").gameObject.SetActive(false);
                    rankItem.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "ph_3";
                }
                else
                {
                    rankItem.transform.FindChild("icon").gameObject.SetActive(false);
                    rankItem.transform.FindChild("id").gameObject.SetActive(true);
                }
                rankItem.transform.FindChild("id").GetComponent<UILabel>().text = item.rank + ".";
                rankItem.transform.FindChild("userScore").GetComponent<UILabel>().text = "" + item.score;
                rankItem.transform.FindChild("userName").GetComponent<UILabel>().text = "" + item.nickName;
                count++;
            }

        }
        grid.repositionNow = true;
        grid.Reposition();
        // Turning the drag panel off and on again, after the grid is repositioned, runs its
        // components' OnDisable and OnEnable.
        DragPanel.gameObject.SetActive(false);
        DragPanel.gameObject.SetActive(true);

        // These labels are set even when infos is null.
        timeLabel.text = rankManager.overTime;
        rankLabel.text = "" + rankManager.mUserInfo.rank;
        scoreLabel.text = "" + rankManager.mUserInfo.score;

    }

    public void DestroyRankItem()
    {
        if (rankItemList != null)
        {
            for(int i = 0; i < rankItemList.Length; i++)
            {
                Destroy(rankItemList[i]);
            }
            // Cleared so that a later call does nothing until rows are rebuilt.
            rankItemList = null;

        }
    }

    public void OnClose()
    {
        // If the no-network alert is showing, the first close only hides the alert. The next close
        // destroys the rows and hides the panel.
        if (NoNetworkAlertViewUI.instance != null)
        {
            if (NoNetworkAlertViewUI.instance.gameObject.activeSelf)
            {
                NoNetworkAlertViewUI.instance.gameObject.SetActive(false);
                return;
            }
        }
        DestroyRankItem();
        UIManager.instance.HidePanel("RankPanel", false);
    }

    public void GetReward()
    {
        Debug.Log("Get Reward");
        
        // Opens the SDK's rank view with an empty first argument and dailyRank.
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "dailyRank");
    }
}
