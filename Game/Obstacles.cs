/*
 * Selects one obstacle group and one building from its arrays for a section and manages their
 * lifetime. SetObstacleID converts 1-based IDs and starts the SetActive coroutine, which hides the
 * other entries, waits one frame and then shows the chosen ones. OnDisableObstacle tears them down
 * once; when an obstacle group exists it waits for that group's OnPutbackObstaclesObstacleOver
 * message before deactivating and handing itself to AssetManager's cache.
 */
using UnityEngine;
using System.Collections;

public class Obstacles : MonoBehaviour {

    public int ID;
    public int buildId;
    public GameObject[] obstacle;
    public GameObject[] build;
    ///存放障碍物，主要是一些命令的交互
    ObstacleGroup obstacleGroup;
    BuildGroup buildGroup;

    /// <summary>
    /// IDs are 1-based: obstacleId 3 selects obstacle[2], while 0 gives -1, which every later
    /// bounds check treats as nothing to show.
    /// </summary>
    public void SetObstacleID(int obstacleId, int buildId)
    {
        ID = obstacleId - 1;
        this.buildId = buildId - 1;

        // Started by name, so the string has to match the SetActive coroutine.
        StartCoroutine("SetActive");
    }

    //消除动画的版权声明
    [ContextMenu("SerializeAnimClip")]
    public void SerializeAnimationClip() {
        // This and the next two editor helpers forward to every ObstacleGroup found on the
        // obstacle entries.
        for (int i = 0; i < obstacle.Length; ++i) {
            if (obstacle[i] != null) {
                var tempObstacle = obstacle[i].GetComponent<ObstacleGroup>();
                if (tempObstacle != null) tempObstacle.ChangeClipName();
            }
        }
    }

    [ContextMenu("CheckElephants")]
    public void CheckElephants() {
        for (int i = 0; i < obstacle.Length; ++i) {
            if (obstacle[i] != null) {
                var tempObstacle = obstacle[i].GetComponent<ObstacleGroup>();
                if (tempObstacle != null) tempObstacle.CheckElephant();
            }
        }
    }

    [ContextMenu("CheckYellowDuck")]
    public void CheckYellowDuck() {
        for (int i = 0; i < obstacle.Length; ++i) {
            if (obstacle[i] != null) {
                var tempObstacle = obstacle[i].GetComponent<ObstacleGroup>();
                if (tempObstacle != null) tempObstacle.CheckYellowDuck();
            }
        }
    }

    IEnumerator SetActive()
    {
        //隐藏其他障碍物
        for (int i = 0; i < obstacle.Length; i++)
        {
            if (obstacle[i] != null)
            {
                if (obstacle[i].activeSelf && i != ID)
                {
                    obstacle[i].SetActiveRecursively(false);
                }
            }
        }

        //隐藏其他建筑物
        for (int i = 0; i < build.Length; i++)
        {
            if (build[i] != null)
            {
                if (build[i].activeSelf && i != buildId)
                {
                    build[i].SetActive(false);
                }
            }
        }
        // Waits one frame between hiding the others and showing the chosen group.
        yield return 1;

        if (ID >= 0 && ID < obstacle.Length && obstacle[ID] != null) {
            obstacle[ID].SetActiveRecursively(true);
            obstacleGroup = obstacle[ID].GetComponent<ObstacleGroup>();
            // Obstacles spawn only while a player exists and the level is not complete; the group
            // is still remembered so teardown puts it back.
            if (obstacleGroup != null && PlayerControl.Instance != null && Master.GameState != GameState.LevelComplete) {
                obstacleGroup.ShowObstacles();
            }
        }

        if (buildId >= 0 && buildId < build.Length && build[buildId] != null) {
            build[buildId].SetActive(true);
            buildGroup = build[buildId].GetComponent<BuildGroup>();
            if (buildGroup != null) {
                buildGroup.ShowBuild();
            }
        }
        
        // Re-arms OnDisableObstacle for the next teardown of this section.
        isInDisable = false;
    }

    bool isInDisable = false;
    public void OnDisableObstacle()
    {
        // Blocks repeated teardown until the next SetActive run clears the flag.
        if (!isInDisable)
        {
            isInDisable = true;
            if (buildGroup != null)
            {
                buildGroup.DestroyBuild();
                buildGroup = null;
            }
            if (obstacleGroup != null)
            {
                obstacleGroup.PutbackObstacles();
                obstacleGroup = null;
            }
            else
            {
                // With no obstacle group there is no message to wait for, so completion runs
                // directly.
                this.OnPutbackObstaclesObstacleOver();
            }
        }
    }

    public void OnPutbackObstaclesObstacleOver() {
        if (obstacle != null && ID >= 0 && ID < obstacle.Length && obstacle[ID] != null) {
            obstacle[ID].SetActiveRecursively(false);
        }
        ///隐藏成功，将自己加入对象缓存,需要让缓存执行，需要设置为不直接删除
        AssetManager.instance.addObject(this.gameObject, true);
    }

    public string GetObstacleName() {
        if (ID >= 0 && ID < obstacle.Length && obstacle[ID] != null) return this.gameObject.name + obstacle[ID].name;
		else return this.gameObject.name;
    }

    [ContextMenu("HideObstacles")]
    public void HideObstacles() {
        // Editor step: each group is serialized into data and its object deactivated.
        for (int i = 0; i < this.obstacle.Length; ++i) {
            if (this.obstacle[i] != null) {
                this.obstacle[i].GetComponent<ObstacleGroup>().SerializeObstacles();

                this.obstacle[i].SetActive(false);
            }
        }
    }

    public void HideBuilds() {
        for (int i = 0; i < this.build.Length; ++i) {
            if (this.build[i] != null) {
                this.build[i].SetActive(false);
            }
        }
    }
}
