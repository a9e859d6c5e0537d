/*
 * Runs the pre-game intro. SetModel mounts the chosen role model under curRoles with that role's
 * animator controller and event forwarder. ShowRole activates curRoles, shows the skin's level
 * object and lays two pooled road-movie pieces end to end. While the state is PREPARE, Update
 * slides the road and calls PlayGame once the road's local z is about to reach zero. The static
 * instance is set in Awake.
 */
using UnityEngine;

public class PreMovie : MonoBehaviour
{
    public static PreMovie instance;
    void Awake()
    {
        instance = this;
    }
    public GameObject road;
    public float moveSpeed;
    public float showTime = 5;
    public float curTime = 0;
    public Animator monkeyAni;
    public GameObject[] Roles;
    public GameObject curRoles;
    public GameObject roadMovie;
    public Transform roadInitPoint;
    public RuntimeAnimatorController[] rolesAni;
    /// <summary>
    /// curModel indexes rolesAni and chooses the bone setup. The reset to zero position and
    /// rotation and unit scale places the model exactly at curRoles.
    /// </summary>
    public void SetModel(int curModel, GameObject _role)
    {
        _role.transform.parent = curRoles.transform;
        _role.transform.localPosition = Vector3.zero;
        _role.transform.localScale = Vector3.one;
        _role.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _role.GetComponent<Animator>().runtimeAnimatorController = rolesAni[curModel];
        _role.AddComponent<MovieEventAvatar>();
        // Models 0 and 1 use the xiongda hand and hide niumowang_pifeng. Model 2 uses a bone under
        // its hand and two bombs found under curRoles, which stay hidden. Any other id gets no
        // extra setup.
        switch (curModel)
        {
            case 0:
            case 1:
                curRoles.GetComponent<MovieEvent>().hand = findChildByName(_role.transform, "xiongda R Hand");//角色手
                findChildByName(_role.transform, "niumowang_pifeng").gameObject.SetActive(false);
                break;
            case 2:
                curRoles.GetComponent<MovieEvent>().hand = findChildByName(_role.transform, "guangtouqiang R Hand").FindChild("zhandan_Bone002");//角色手
                curRoles.GetComponent<MovieEvent>().GuangTouWeapon = new GameObject[2];
                curRoles.GetComponent<MovieEvent>().GuangTouWeapon[0] = findChildByName(curRoles.transform, "zhadan01").gameObject;
                curRoles.GetComponent<MovieEvent>().GuangTouWeapon[1] = findChildByName(curRoles.transform, "zhadan02").gameObject;
                findChildByName(_role.transform, "shouji").gameObject.SetActive(false);
                findChildByName(_role.transform, "qiang").gameObject.SetActive(false);
                for (int i = 0; i < curRoles.GetComponent<MovieEvent>().GuangTouWeapon.Length; i++)//炸弹
                    curRoles.GetComponent<MovieEvent>().GuangTouWeapon[i].SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Depth-first search in pre-order: it checks the node, then each child subtree in order, and
    /// returns the first match or null. With duplicate names, the earliest in the hierarchy wins.
    /// </summary>
    private Transform findChildByName(Transform tr, string childName)
    {
        if (tr.name == childName)
            return tr;
        else
        {
            Transform tr1;
            for (int i = 0; i < tr.childCount; i++)
            {
                tr1 = findChildByName(tr.GetChild(i), childName);
                if (tr1 != null)
                    return tr1;
            }
            return null;
        }
    }
    public void ShowRole(int roleId, int skinId)
    {
        curRoles.SetActive(true);

        // Hides level1 to level5 first so that only the skin's object stays active; skinId 0 shows
        // level1, and skinId 4 shows level5.
        for (int i = 0; i < 5; i++)
        {
            findChildByName(curRoles.transform, "level" + (1 + i)).gameObject.SetActive(false);
        }

        findChildByName(curRoles.transform, "level" + (skinId + 1)).gameObject.SetActive(true);
        GameObject g = GameObjectDiction.instance.GetItem(roadMovie.tag);
        g.transform.position = roadInitPoint.position;
        // The second piece starts at the first piece's End child so the two join. Parenting both
        // to road makes them move with it.
        GameObject g1 = GameObjectDiction.instance.GetItem(roadMovie.tag);
        g1.transform.position = g.transform.FindChild("End").position;
        g.transform.parent = road.transform;
        g1.transform.parent = road.transform;
    }
    // Update is called once per frame
    void Update()
    {
        if (GameManager.gameState != GameState.PREPARE)
            return;
        road.transform.localPosition -= moveSpeed * Vector3.forward * Time.deltaTime;
        // Looks one step ahead: at z 3, a speed of 10 and 0.02 s, 3 - 0.2 > 0, so there is no call
        // yet. PlayGame repeats each frame while the state stays PREPARE.
        if (road.transform.localPosition.z - moveSpeed * Time.deltaTime <= 0)
            GameManager.instence.PlayGame();
    }
}
