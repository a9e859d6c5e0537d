/*
 * Keeps a pool of inactive GameObjects, keyed by tag and parked under prefabPool, and on Start
 * fills it with initCount copies of each prefab. After filling, the coroutine waits for
 * GameManager, copies the chosen role and skin ids into the shown ids, activates the avatar model,
 * then sets isGameReady and notifies GameManager. Other scripts reach it through the static
 * instance, but objectDic exists only once Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectDiction : MonoBehaviour
{
    /// <summary>
    /// Tag to the objects currently pooled; an empty list means none are left to hand out.
    /// </summary>
    private Dictionary<string, List<GameObject>> objectDic;

    [HideInInspector]
    public bool isGameReady = false;
    /// <summary>
    /// Scratch reference, used only when AddItem creates the list for a new tag.
    /// </summary>
    private List<GameObject> objList;

    public List<GameObject> objectPrefab;

    public Transform prefabPool;

    public static GameObjectDiction instance;

    //初始化数量
    public int initCount;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        isGameReady = false;
        objectDic = new Dictionary<string, List<GameObject>>();
        StartCoroutine(InitPrefab());
    }

    IEnumerator InitPrefab()
    {
        for (int i = 0; i < objectPrefab.Count; i++)
        {
            for (int j = 0; j < initCount; j++)
            {
                // Each copy goes straight into the pool inactive, e.g. 3 prefabs with initCount 4
                // give 12 pooled objects.
                GameObject g = (GameObject)Instantiate(objectPrefab[i], prefabPool.position, Quaternion.identity);
                AddItem(g);
            }
        }
        // Polls every 0.2 seconds; pooling has already finished by this point.
        while (!GameManager.instence.isOutGameLogicReady)
            yield return new WaitForSeconds(0.2f);
            GameManager.instence.showRoleId = GameManager.roleId;
            GameManager.instence.showSkinId = GameManager.roleSkinId;
        AvatarPlayer.instance.curModel.gameObject.SetActive(true);
        isGameReady = true;
        GameManager.instence.IsGameReady();
        yield return 1;
    }

    /// <summary>
    /// 生成物品
    /// </summary>
    /// <param name="_item"></param>
    public void AddItem(GameObject _item)
    {
        // The tag is the pool key, so an untagged object pauses the editor instead of being
        // pooled.
        if (_item.tag == "Untagged")
        {
            Debug.LogError("The GameObject " + _item.name + " is not tagged");
            Debug.Break();
        }
        else if (objectDic.ContainsKey(_item.tag))
        {
            _item.transform.position = prefabPool.position;
            objectDic[_item.tag].Add(_item);
            _item.SetActive(false);
            _item.transform.parent = prefabPool;
        }
        else
        {
            objList = new List<GameObject>();
            objList.Add(_item);
            _item.transform.position = prefabPool.position;
            objectDic.Add(_item.tag, objList);
            _item.SetActive(false);
            _item.transform.parent = prefabPool;
        }
    }

    /// <summary>
    /// 获取物品
    /// </summary>
    /// <param name="_tag"></param>
    /// <returns></returns>
    public GameObject GetItem(string _tag)
    {
        if (!objectDic.ContainsKey(_tag))
        {
            //此处是为了方便测试，可以可以把 对象池把所有预设存入，游戏中只调用相应对象就好；
            Debug.LogError("i can't find " + _tag + " in the Dic");
            return null;
        }
        else if (objectDic[_tag].Count > 0)
        {
            // Takes from the front while AddItem appends at the back, so pooled objects cycle
            // first in, first out.
            GameObject g = objectDic[_tag][0];
            objectDic[_tag].RemoveAt(0);
            g.SetActive(true);
            return g;
        }
        else
        {
            // When the pool is empty, a fresh copy of the first prefab with this tag is made; it
            // joins the pool only when passed to AddItem. Returns null if no prefab matches.
            for (int i = 0; i < objectPrefab.Count; i++)
            {
                if (objectPrefab[i].tag == _tag)
                {
                    GameObject g = (GameObject)Instantiate(objectPrefab[i], prefabPool.position, Quaternion.identity);
                    g.SetActive(true);//不需要AddItem,因为已进入Dic，后续不会调用到该方法；
                    return g;
                }
            }
            return null;
        }
    }
}
