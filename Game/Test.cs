/*
 * Debug panel: pressing C or a begin button initialises a game manager and shows its panel through
 * UIManager; buttons and Inspector context-menu entries also grant fixed item amounts or wipe
 * saved preferences and the cache.
 */
using UnityEngine;


public class Test : MonoBehaviour {
    public const string Name = "TestPanel";
    public static Test instance = null;
    void Awake() {

    }

	void Start () {

      }

    void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding C does not repeat the
        // init.
        if (Input.GetKeyDown(KeyCode.C))
        {
            UIGuessManager.SharedUIGuessManager().init(1);
            UIManager.instance.ShowPanel("GuessBeginPanel", 1500);
        }
    }
    
    public void OnBeginGuessClick() {

        UIGuessManager.SharedUIGuessManager().init(1);
        UIManager.instance.ShowPanel( "GuessBeginPanel", 1500 );

        // An inactive GameObject gets no Update calls, so the C shortcut stops working until this
        // panel is reactivated.
        this.gameObject.SetActive(false);
    }


    public void OnBeginWheelClick() {
       
        UIBigWheelManager.SharedUIBigWheelManager().init(1,2);
        UIManager.instance.ShowPanel("UIBigWheelMainPanel", 1500 );

        this.gameObject.SetActive(false);
    }
    
    public void OnAddCoinClick() {
        ItemManager.instance.AddItem(ItemID.Coin, 10000);
    }

    public void OnAddDiamondClick() {
        ItemManager.instance.AddItem(ItemID.Diamond, 300);
    }

    public void OnClearClick() {
        PlayerPrefs.DeleteAll();
        Caching.CleanCache();
        // Writes the emptied preferences to disk now instead of waiting for application quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// These entries run from the component's Inspector menu, without any button.
    /// </summary>
    [ContextMenu("AddCoin")]
    void AddCoin() {
        ItemManager.instance.AddItem(ItemID.Coin, 10000);
    }

    [ContextMenu("AddDiamond")]
    void AddDiamond() {
        ItemManager.instance.AddItem(ItemID.Diamond, 300);
    }

    [ContextMenu("AddHongBao")]
    void AddHongBao() {
        ItemManager.instance.AddItem(2001, 100);
        ItemManager.instance.AddItem(2002, 100);
        ItemManager.instance.AddItem(2003, 100);
    }
}
