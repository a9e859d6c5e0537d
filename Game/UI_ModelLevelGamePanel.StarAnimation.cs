using UnityEngine;

/// <summary>
/// The rest of the level HUD: a star won in the run lights in the time row and floats up to its
/// place among the three stars, which light when it lands (OnFloatStartAniEnd).
/// </summary>
public partial class UI_ModelLevelGamePanel
{
    private void PlayStarAni(int star)
    {
        if (star <= mUI.mProgress.stars.Count)
        {
            mUI.mProgress.stars[star - 1].setStatue(true, star - 1);
        }
        UISprite floatStar = mUI.mTopProgress.spFloatStar;
        LTAnimation anima = floatStar.GetComponent<LTAnimation>();
        floatStar.gameObject.SetActive(true);
        if (anima == null)
        {
            OnFloatStartAniEnd();
            return;
        }
        anima.callback -= floatStarAniCallback;
        anima.callback += floatStarAniCallback;
        anima.startIntro();
    }
}
