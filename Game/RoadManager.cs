/*
 * Builds a track of roadCount pooled pieces, picked at random among the tags of roadGameObjectTag,
 * each placed at the End child of the one before. init must run first because it fills roadTag.
 * Reset returns the pieces to GameObjectDiction and rebuilds. During START, once the game is
 * ready, Update recycles the first piece when the player passes the third and appends a new one at
 * the far end.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadManager : MonoBehaviour {
    public static RoadManager instance;
    [HideInInspector]
    public List<GameObject> road;

    public GameObject[] roadGameObjectTag;
     [HideInInspector]
    public string[] roadTag;

    public Transform StartPoint;

    public Transform roadPool;

    public Transform Player;

    public int roadCount;

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start () {

    }

    //赛道预设生成 在游戏场景中管理器调用
    public void init() {
        roadTag = new string[roadGameObjectTag.Length];
        for (int i = 0; i < roadTag.Length; i++ ) {
            roadTag[i] = roadGameObjectTag[i].tag;
        }
        Init();
    }

    //重置赛道
    public void Reset() {
        if (road.Count > 0) {
            for (int i = 0; i < road.Count; i++) {
                GameObjectDiction.instance.AddItem(road[i]);
            }
            road.Clear();
        }

        Init();
    }


    private void Init() {
        if (roadCount <= 0 || roadTag.Length <= 0) {
            Debug.LogError("RoadManager Init() can't read roadCount or roadTag is null");
            Debug.Break();
        }
        for (int i = 0; i < roadCount; i++) {
            // Integer Random.Range excludes the upper bound, so with three tags it picks 0 to 2.
            string tag = roadTag[Random.Range(0, roadTag.Length)];
            GameObject g = GameObjectDiction.instance.GetItem(tag);
            // The first piece starts at StartPoint, and each later one starts at the previous
            // piece's End.
            if (i != 0)
                g.transform.position = road[i - 1].transform.FindChild("End").position;
            else
                g.transform.position = StartPoint.position;
            road.Add(g);
            g.transform.parent = roadPool;
        }
    }

	// Update is called once per frame
	void Update () {
		if(GameManager.gameState == GameState.START) {
			if(!GameManager.isGameReady)
                return;
            // Reading road[2] requires roadCount to be at least 3.
            if (road[2].transform.position.z <= Player.position.z) {
                GameObjectDiction.instance.AddItem(road[0]);
                string tag = roadTag[Random.Range(0, roadTag.Length)];
                GameObject g = GameObjectDiction.instance.GetItem(tag);
                // Before the list grows, index roadCount - 1 is the last piece, and removing index
                // 0 afterwards restores the count to roadCount.
                g.transform.position = road[roadCount - 1].transform.FindChild("End").position;
                road.Add(g);
                g.transform.parent = roadPool;
                road.RemoveAt(0);
            }
        }
	}
}
