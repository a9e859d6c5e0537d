/*
 * Decides whether a treasure box appears on entering a map and what it holds. TryDrop reads
 * optional rates from a server string, forces a drop on the second and third entries and otherwise
 * rolls against showRate. It then stores the type from CalcDropType and starts a slide animation
 * toward a random point inside the min/max bounds. OpenBox later opens DropBoxUI with the stored
 * type and pos and hides the box.
 */
using UnityEngine;

public class DropBoxController : MonoBehaviour
{
    /// <summary>
    /// 宝箱游走的最大高度
    /// </summary>
    public float maxY = 300f;

    /// <summary>
    /// 宝箱游走的最小高度
    /// </summary>
    public float minY = -100f;

    /// <summary>
    /// 宝箱游走的最大宽度
    /// </summary>
    public float maxX = 200f;

    /// <summary>
    /// 宝箱游走的最小宽度
    /// </summary>
    public float minX = -200f;

    /// <summary>
    /// 宝箱对象
    /// </summary>
    public GameObject box;


    /// <summary>
    /// Set by TryDrop and read by OpenBox, so OpenBox shows the type from the most recent drop.
    /// </summary>
    private DropType curDropType;
    public PayPos pos;
    /// <summary>
    /// 金币掉落概率
    /// </summary>
    private int coinRate = 35;

    /// <summary>
    /// 道具掉落概率
    /// </summary>
    private int propRate = 5;

    /// <summary>
    /// 钻石掉落概率
    /// </summary>
    private int payRate = 30;

    /// <summary>
    /// 葫芦娃掉落概率
    /// </summary>
    private int giftRate = 30;

    /// <summary>
    /// Roll threshold in percent. The box drops when a roll from 0 to 99 is at least this value, so
    /// 50 gives a 50% chance.
    /// </summary>
    private int showRate = 50;

    /// <summary>
    /// 尝试掉落
    /// </summary>
    /// <param name="enterMapTimes">进入的次数</param>
    /// <param name="isWin">之前一次的结果 是不是 赢 地图中</param>
    public void TryDrop(int enterMapTimes, bool isWin)
    {
        if (!ModelLevelUIController.ModelLevelImpl.DropBox())
        {
            return;
        }

        // The first entry never drops. The second and third always drop, as Coin and Prop through
        // CalcDropType.
        if (enterMapTimes == 1)
        {
            return;
        }

        bool isEnforce = false;
        if (enterMapTimes == 2)//第二次掉金币
        {
            isEnforce = true;
        }
        else if (enterMapTimes == 3)
        {
            isEnforce = true;
        }

        //设置掉落的概率
        string rate = ModelLevelUIController.ModelLevelImpl.GetDropBoxRate();
        // Expected order is coin_prop_pay_gift_show, for example "35_5_30_30_50". Missing trailing
        // parts keep their current values, but a part that fails int.TryParse sets its field to 0.
        if (!string.IsNullOrEmpty(rate))
        {
            string[] arr = rate.Split('_');
            int num = arr.Length;
            int i = 0;
            if (arr.Length > 0)
            {
                int.TryParse(arr[0], out coinRate);
            }
            if (arr.Length > 1)
            {
                int.TryParse(arr[1], out propRate);
            }
            if (arr.Length > 2)
            {
                int.TryParse(arr[2], out payRate);
            }
            if (arr.Length > 3)
            {
                int.TryParse(arr[3], out giftRate);
            }
            if (arr.Length > 4)
            {
                int.TryParse(arr[4], out showRate);
            }
        }

        //如果不需要强制掉 那么就随机宝箱掉出的概率  50% 掉
        if (isEnforce || Random.Range(0, 100) >= showRate)
        {
            box.SetActive(false);
            curDropType = CalcDropType(enterMapTimes, isWin);//计算掉落类型

            // If every pet is already owned, a pet drop is abandoned and the box stays hidden.
            if (curDropType == DropType.PetGift)
            {
                if (PetManager.SharedPetManager().IsAllPetGot())
                {

                    return;
                }
            }

            //激活宝箱并且 设置播放动画的起始位置
            LTSlideAnima2 anima = box.GetComponent<LTSlideAnima2>();
            if (anima != null)
            {
                Vector3 startPos = getRandomPos();
                // The box slides from the random x at the animation's own y and z down or up to
                // the random point. Swapping in these values keeps the stored start height the
                // same on every drop.
                Vector3 endPos = new Vector3(startPos.x, anima.startPos.y, anima.startPos.z);
                startPos.z = anima.startPos.z;
                anima.startPos = endPos;
                anima.endPos = startPos;
                anima.startIntro(false);
            }
        }
        else
        {
            box.SetActive(false);
        }
    }

    /// <summary>
    /// 点开宝箱
    /// </summary>
    public void OpenBox()
    {
        DropBoxUI.Show(curDropType, pos);
        Hide();
    }

    /// <summary>
    /// 隐藏宝箱
    /// </summary>
    public void Hide()
    {
        box.SetActive(false);
    }

    /// <summary>
    /// 取出随机的方位
    /// </summary>
    /// <returns></returns>
    private Vector3 getRandomPos()
    {
        return new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
    }

    /// <summary>
    /// 计算掉落物品类型
    /// </summary>
    /// <param name="enterMapTimes"></param>
    /// <param name="isWin"></param>
    /// <returns></returns>
    private DropType CalcDropType(int enterMapTimes, bool isWin)
    {
        // Only a negative count uses the configured rates. Counts of 0 or above 3 fall to the
        // 50/50 pet-or-diamond branch below.
        if (enterMapTimes < 0)
        {
            if (isWin)
            {
                int num = Random.Range(0, 100);
                // With the defaults 35/5/30, rolls 0–35 give Coin, 36–40 give Prop, 41–70 give
                // PetGift, and 71–99 give Diamond_Pay. For example, a roll of 38 gives Prop.
                if (num <= coinRate)
                {
                    return DropType.Coin;
                }
                else if (num <= coinRate + propRate)
                {
                    return DropType.Prop;
                }
                else if (num <= coinRate + propRate + giftRate)
                {
                    if (!PetManager.SharedPetManager().IsAllPetGot())//随机的时候下 如果随机到 全部进来了那么掉钻石
                    {
                        return DropType.PetGift;
                    }
                    else
                    {
                        return DropType.Diamond_Pay;
                    }
                }
                else
                {
                    return DropType.Diamond_Pay;
                }
            }
            else
            {
                // After a loss, there is an even chance of a pet gift while pets remain; otherwise
                // diamonds drop.
                if (Random.Range(0, 100) < 50
                    && !PetManager.SharedPetManager().IsAllPetGot())
                {
                    return DropType.PetGift;
                }
                return DropType.Diamond_Pay;
            }
        }
        else
        {
            if (enterMapTimes == 2)
            {
                return DropType.Coin;
            }
            else if (enterMapTimes == 3)
            {
                return DropType.Prop;
            }
            else
            {
                if (Random.Range(0, 100) < 50
                    && !PetManager.SharedPetManager().IsAllPetGot())
                {
                    return DropType.PetGift;
                }
                return DropType.Diamond_Pay;
            }
        }
    }
}
