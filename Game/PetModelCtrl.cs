/*
 * Shows one of a pet's model GameObjects based on its evolution level, or on an explicit level,
 * and tracks a target scale for it. The pet level models are picked from LevelModels, which
 * AutoFit can fill from the child hierarchy. The three update methods choose the index and the
 * scale in different ways. The quick form sets curScale directly, while the other form sets
 * destScale and lets Update step toward it.
 */
using UnityEngine;

public class PetModelCtrl : MonoBehaviour
{
    

    public GameObject[] LevelModels;
    /// <summary>
    /// Static, so it is shared by every instance; AutoFit always fills this many slots.
    /// </summary>
    public static int MaxPetLevel = 5;

    //***************
    //表示模型
    public int petID;
    private PetManager petManager;
    private PetAttribute petAttr;
    //***************

    private Transform mTrans;
    public bool isShowNext;
    
    void Awake()
    {
        mTrans = transform;
    }

    void OnEnable()
    {
        

    }

    

    public void UpdatePetModel()
    {
        UpdatePetModel(true);
    }
    public void ShowNextModel()
    {
        isShowNext = true;
        UpdatePetModelNext(true);
    }
    //当前进阶层级减1为当前等级,quick 表示是否立即改变大小
    public void UpdatePetModel(bool quick)
    {
        // Activates only the model at index m_EvoLevel - 1, so evolution level 1 shows
        // LevelModels[0].
        petManager = PetManager.SharedPetManager();
        if (petManager != null)
        {
            petAttr = petManager.GetPetAttribute(petID);
            for (int i = 0; i < LevelModels.Length; i++)
            {
                LevelModels[i].SetActive(i == petAttr.m_EvoLevel - 1);
            }
            for (int i = 0; i < LevelModels.Length; i++)
            {
                if (i == petAttr.m_EvoLevel - 1)
                {
                    LevelModels[i].SetActive(true);
                }
            }
        }

        // Reaching this point with a null petAttr means no manager was available and no earlier
        // call had cached an attribute.
        if (petAttr == null) return;
        if (!quick)
        {
            // Evolution level 1 gives 0.55, level 2 gives 0.7, and level 4 gives 1.0.
            destScale = 1.0f - (4 - petAttr.m_EvoLevel) * 0.15f;
            update = true;
        }
        else
        {
            curScale = 1.0f - (4 - petAttr.m_EvoLevel) * 0.15f;
        }
    }

    /// <summary>
    /// 装备宠物使用的模型更改为显示下级
    /// </summary>
    /// <param name="level"></param>
    public void UpdateSkin(int level)
    {
        UpdateToLevel(level, false);
    }

    //显示当前进阶层级为当前等级 
    public void UpdatePetModelNext(bool quick)
    {
        petManager = PetManager.SharedPetManager();
        if (petManager != null)
        {
            petAttr = petManager.GetPetAttribute(petID);
            for (int i = 0; i < LevelModels.Length; i++)
            {
                // Shows the model one step ahead, at index m_EvoLevel, for previewing the next
                // evolution.
                LevelModels[i].SetActive(i == petAttr.m_EvoLevel);
            }
            for (int i = 0; i < LevelModels.Length; i++)
            {
                if (i == petAttr.m_EvoLevel)
                {
                    LevelModels[i].SetActive(true);
                }
            }
        }

        if (petAttr == null) return;
        if (!quick)
        {
            // Uses a different base than UpdatePetModel: evolution level 1 gives 0.85 and level 2
            // gives 1.0.
            destScale = 1.0f - (2 - petAttr.m_EvoLevel) * 0.15f;
            update = true;
        }
        else
        {
            curScale = 1.0f - (2 - petAttr.m_EvoLevel) * 0.15f;
        }
    }

    public void UpdateToLevel(int level, bool quick)
    {
         Debug.Log("UpdateToLevel");
         petManager = PetManager.SharedPetManager();
        if (petManager != null)
        {
            petAttr = petManager.GetPetAttribute(petID);
            for (int i = 0; i < LevelModels.Length; i++)
            {
                LevelModels[i].SetActive(i == level - 1);
            }
        }

        if (!quick)
        {
            // Here the level is passed in, not read from the attribute, so level 3 gives 0.85
            // whatever the pet's stored evolution level is.
            destScale = 1.0f - (4 - level) * 0.15f;
            update = true;
        }
        else
        {
            curScale = 1.0f - (4 - level) * 0.15f;
        }
    }


    private float curScale = 0f;
    private float destScale = 0f;
    private float growTime = 0.5f;
    private bool update = false;
    void Update()
    {         
        // Steps curScale upward by 0.5 per second and clamps it at destScale. A curScale already
        // above the target jumps to the target within one frame.
        if (update && curScale != destScale)
        {
            curScale += Time.deltaTime * growTime;
            if (curScale > destScale)
            {
                curScale = destScale;
                update = false;
            }
            mTrans.localScale = Vector3.one;
        }        
    }
    public void AutoFit()
    {
        Transform modelTrans = transform.GetChild(0);
        // This expects the first child to contain pet/level1..level5. A missing node makes
        // .gameObject throw. An existing non-empty LevelModels array shorter than MaxPetLevel overflows.
        if (LevelModels == null || LevelModels.Length == 0) LevelModels = new GameObject[MaxPetLevel];
        for (int i = 0; i < MaxPetLevel; i++)
        {
            LevelModels[i] = modelTrans.Find("pet/level" + (i + 1)).gameObject;
        }
        UpdatePetModel();
    }



}
