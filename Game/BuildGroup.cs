/*
 * Saves the placements of this object's children into buildList and rebuilds children from it.
 * Each entry holds a name, local position, Euler rotation, scale and optional BuildComponent data.
 * SerializeBuilds records the children and then deletes them. DeserializeBulids recreates them
 * through SpawnManager's edit-mode lookup, and only when there are no children. At runtime
 * ShowBuild spawns objects from the list into builds, and DestroyBuild hands those objects back to
 * SpawnManager.
 */
using UnityEngine;

public class BuildGroup : MonoBehaviour
{
    public BuildInfo[] buildList;

    [HideInInspector]
    public GameObject[] builds;

    [ContextMenu("SerializeBuilds")]
    public void SerializeBuilds()
    {
        int count = transform.GetChildCount();
        // With no children, buildList is left as it was rather than emptied.
        if (count > 0)
        {
            buildList = new BuildInfo[count];
            for (int i = 0; i < count; ++i)
            {
                Transform t = transform.GetChild(i);
                buildList[i] = new BuildInfo();
                buildList[i].buildName = t.name;
                buildList[i].localPosition = t.localPosition;
                // The rotation is kept as Euler angles and turned back into a quaternion with
                // Quaternion.Euler when rebuilding.
                buildList[i].localRotation = t.localRotation.eulerAngles;
                buildList[i].localScale = t.localScale;

                BuildComponent comp = t.GetComponent<BuildComponent>();
                if (comp != null)
                {
                    // Component data is only captured for children that have a BuildComponent.
                    buildList[i].buildCompInfo = new BuildComponentInfo();
                    comp.Serialize(buildList[i].buildCompInfo);
                }
            }
            // Deletion runs after the loop so child indexes stay valid while reading; it keeps
            // removing child 0 until none remain.
            while (transform.childCount > 0)
            {
                DestroyImmediate(transform.GetChild(0).gameObject);
            }
        }
    }

    [ContextMenu("DeserializeBulids")]
    public void DeserializeBulids()
    {
        // Stops a second run from adding a duplicate set of children.
        if (transform.childCount == 0)
        {
            for (int i = 0; i < buildList.Length; ++i)
            {
                GameObject go = SpawnManager.Instance.GetBuildObjectInEdit(buildList[i].buildName);
                // Entries whose name gives no object are skipped without a message.
                if (go != null)
                {
                    go.transform.parent = transform;
                    go.transform.localPosition = buildList[i].localPosition;
                    go.transform.localRotation = Quaternion.Euler(buildList[i].localRotation);
                    go.transform.localScale = buildList[i].localScale;
                    go.SetActive(true);
                    BuildComponent comp = go.GetComponent<BuildComponent>();
                    if (comp != null)
                    {
                        comp.Deserialize(buildList[i].buildCompInfo);
                    }
                }
            }
        }
    }


    public void ShowBuild()
    {
        builds = new GameObject[buildList.Length];
        for (int i = 0; i < builds.Length; ++i)
        {
            builds[i] = SpawnManager.Instance.GetSpawnObjectByPrefab(SpawnManager.Instance.GetBuildPrefab(buildList[i].buildName),true);
            if (builds[i] != null)
            {
                builds[i].name = buildList[i].buildName;
                builds[i].transform.parent = transform;
                builds[i].transform.localPosition = buildList[i].localPosition;
                builds[i].transform.localRotation = Quaternion.Euler(buildList[i].localRotation);
                builds[i].transform.localScale = buildList[i].localScale;
                builds[i].SetActive(true);

                BuildComponent comp = builds[i].GetComponent<BuildComponent>();
                if (comp != null)
                {
                    comp.Deserialize(buildList[i].buildCompInfo);
                }
            }
            else
            {
                // The slot in builds stays null, so DestroyBuild passes over it.
                Debug.LogError("建筑对象\"" + buildList[i].buildName +"\"不存在!");
            }
            
        }
    }

    public void DestroyBuild()
    {
        if (builds != null)
        {
            for (int i = 0; i < builds.Length; ++i)
            {
                if (builds[i] != null)
                {
                    SpawnManager.Instance.PutbackSpawnObject(builds[i]);
                    // Clearing the slot means a second call returns nothing twice.
                    builds[i] = null;
                }
            }
        }
    }
}
