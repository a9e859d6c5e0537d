/*
 * Moves a reward icon to a given position, activates it and fills its sprite and count label.
 */
using UnityEngine;

public class LevelRewardItemUI : MonoBehaviour {
    public UISprite spLogo;
    public UILabel labNums;
    public bool autoFitPicture = true;
    Transform tran;

    void Awake()
    {
        // Show relies on this cached transform, so it needs Awake to have run first.
        tran = transform;
    }

    public void Show(string spriteName,int nums, Vector3 pos)
    {
        tran.localPosition = pos;
        gameObject.SetActive(true);
        spLogo.spriteName = spriteName;
        if (autoFitPicture)
        {
            spLogo.MakePixelPerfect();
        }
        // A count of 3 shows as "X3".
        labNums.text = "X" + nums;
    }
}
