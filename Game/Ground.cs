/*
 * Describes one road segment as chains of node transforms, picks one chain as the active path, and
 * tells where a position lies along it. SetTrackNode copies the chosen chain into trackNode and
 * flags sharp corners. MoveDirection then scans segments from startNodeId onward and fills the
 * caller's TrackInfo. It moves startNodeId forward and, after a corner, works out the player's
 * lane again. SetOldFlag starts a once-a-second check that hides or destroys the segment once the
 * racers and player have left it, while editor code draws the paths and can sample a spline into
 * nodes.
 */
using UnityEngine;


public class Ground : MonoBehaviour
{
    /// <summary>
    /// Set by GroundManager.InitMapData and copied to the player's current speed when this segment
    /// becomes current.
    /// </summary>
    public float moveSpeed;

    [HideInInspector]
    public bool isSpline = false;
    /// <summary>
    /// True while the hide check started by SetOldFlag is pending; it blocks a second
    /// InvokeRepeating and is cleared in HideGround.
    /// </summary>
    public bool isOld = false;
    /// <summary>
    /// Set true by Reset and false by HideGround.
    /// </summary>
    public bool isInScene = false;

    /// <summary>
    /// Active path, ordered from start to end; StartPoint and EndPoint read its first and last
    /// entries, and MoveDirection indexes it together with roadBreakPoint.
    /// </summary>
    public Transform[] trackNode;

    /// <summary>
    /// Alternative paths indexed by road ID minus one, so road 1 is trackNodes[0].
    /// </summary>
    public GroundTrackNode[] trackNodes;


    /// <summary>
    /// Neighbours in the chain GroundManager builds; HideGround clears the link from both sides.
    /// </summary>
    public Ground preGround;

    public Ground nextGround;

    /// <summary>
    /// Only moves forward, to the index MoveDirection last matched, until Reset sets it back to 0.
    /// </summary>
    private int startNodeId = 0;//方便计算在轨道位置而添加的一个开始点

    /// <summary>
    /// One flag per node of trackNode: entry i says whether nodes i, i+1 and i+2 form a sharp level
    /// corner; the last two entries stay false.
    /// </summary>
    private bool[] roadBreakPoint;

    public int roadID = 1;//当前路径ID

    /// <summary>
    /// Road the previous segment was on, written by GroundManager.AddNextRoad and used by Reset
    /// when keepRoadID is set.
    /// </summary>
    public int preRoadID = 1;

    /// <summary>
    /// Road whose first and last nodes the Default start and end points return, used to place
    /// neighbouring segments.
    /// </summary>
    public int defaultRoadID = 1;
    public int curRoadID;//设置TrackNode时使用

    public int sceneID = 1;

    public int obstacleID;
    public int buildID;

    public bool keepRoadID;//玩家进入新地图是否保持上一张地图的走向（true为保持）

    public bool isDefaultChanged;//玩家走向是否影响默认路径

    [HideInInspector]
    public Collider boxCollider;

    private Mesh mesh;
    private Vector3[] vertices;

    public static int serchNum;

    private void Awake()
    {
        // -1 matches no valid road ID, so the first SetTrackNode call always builds the path.
        curRoadID = -1;
    }

    public Transform StartPoint
    {
        get { return trackNode[0]; }
        set { trackNode[0] = value; }
    }

    public Transform EndPoint
    {
        get { return trackNode[trackNode.Length - 1]; }
        set { trackNode[trackNode.Length - 1] = value; }
    }

    /// <summary>
    /// Falls back to the child named Point_A when no alternative paths exist; otherwise it uses the
    /// default road's first node, whatever road is active.
    /// </summary>
    public Transform DefaultStartPoint
    {
        get
        {
            if (trackNodes == null || trackNodes.Length == 0)
            {
                return transform.FindChild("Point_A");
            }
            else
                return trackNodes[defaultRoadID - 1].nodes[0];
        }
    }

    public Transform DefaultEndPoint
    {
        get
        {
            if (trackNodes == null || trackNodes.Length == 0)
            {
                return transform.FindChild("Point_B");
            }
            else
                return trackNodes[defaultRoadID - 1].nodes[trackNodes[defaultRoadID - 1].nodes.Length - 1];
        }
    }
    /// <summary>
    /// Quad width for the first and last segments in MoveDirection; middle segments use a literal
    /// 5.
    /// </summary>
    public static float RoadWidth = 5f;

    /// <summary>
    /// 被激活重置Ground
    /// </summary>
    public void Reset(int defaultRoadID)
    {
        // Searching restarts at the first segment, since startNodeId never moves back otherwise.
        startNodeId = 0;
        isInScene = true;
        // The parameter shadows the field: with keepRoadID off, the road comes from the caller
        // (the map config's path ID), not from the field.
        if (keepRoadID)
        {
            roadID = preRoadID;
        }
        else
        {
            roadID = defaultRoadID;
        }
        SetTrackNode(roadID);
    }

    public void SetTrackNode(int roadID)
    {
        // Accepts 1-based IDs from 1 to trackNodes.Length; with three paths, road 3 selects
        // trackNodes[2] and road 4 takes the fallback branch.
        if (trackNodes != null && trackNodes.Length >= roadID && roadID > 0)
        {
            // Selecting the road already active leaves trackNode, roadBreakPoint and defaultRoadID
            // as they are.
            if (curRoadID != roadID)
            {
                curRoadID = roadID;
                if (isDefaultChanged) defaultRoadID = roadID;
                trackNode = trackNodes[roadID-1].nodes;
                roadBreakPoint = new bool[trackNode.Length];
                // Each test needs two following nodes, so with 5 nodes only indexes 0 to 2 are
                // computed.
                for (int i = 0; i < roadBreakPoint.Length - 2; i++)
                {
                    roadBreakPoint[i] = IsBreakPoint(trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position);
                }
            }
        }
        else
        {
            // Fallback two-node path from the Point_A and Point_B children; the fresh array holds
            // nulls, so both lookups run.
            trackNode = new Transform[2];
            if (StartPoint == null) StartPoint = transform.FindChild("Point_A");
            if (EndPoint == null) EndPoint = transform.FindChild("Point_B");
            Debug.LogError("路径点配置错误或路径ID无效！ RoadID:" + roadID);
        }
    }

    public bool IsSpline()
    {
        return isSpline;
    }

    /// <summary>
    /// Rebuilds trackNode by sampling the SplineController at evenly spaced times, one child under
    /// SplinePoints per sample.
    /// </summary>
    [ContextMenu("CreateSplineNode")]
    public void CreateSplineNode()
    {
        SplineController spline = GetComponent<SplineController>();
        spline.Setup(false);

        Transform parent = transform.FindChild("SplinePoints");
        GameObject go;
        if (parent == null)
        {
            go = new GameObject();
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.name = "SplinePoints";
            parent = go.transform;
        }

        // DestroyImmediate removes the child at once, so childCount drops each pass and the loop
        // ends.
        while (parent.childCount > 0)
        {
            DestroyImmediate(parent.GetChild(0).gameObject);
        }

        // Point count is Duration truncated; with Duration 5.7 there are 5 points at times 0,
        // 1.425, 2.85, 4.275 and 5.7, as step runs from 0 to 1.
        int duration = (int)spline.Duration;
        trackNode = new Transform[duration];
        for (int i = 0; i < duration; i++)
        {
            float step = i * 1.0f / (duration - 1);
            Vector3 pos = spline.getPointAtTime(step * spline.Duration);
            Quaternion rot = spline.GetQuaternionAtTime(step * spline.Duration);
            go = new GameObject();
            go.transform.position = pos;
            go.transform.rotation = rot;
            go.transform.parent = parent;
            go.name = "point" + (i + 1);
            trackNode[i] = go.transform;
        }
    }

    /// <summary>
    /// Draws every alternative path, setting the red channel by path index (0, 1/3, 2/3 for three
    /// paths) to tell them apart.
    /// </summary>
    void OnDrawGizmos()
    {
        if (trackNodes != null)
        {
            for (int i = 0; i < trackNodes.Length; i++)
            {
                DrawTrackNode(trackNodes[i].nodes, i / (float)trackNodes.Length);
            }
        }
    }

    /// <summary>
    /// With no nodes it draws the StartPoint to EndPoint line and quad; otherwise a line per
    /// segment, a yellow 4-unit line along the cross of the segment and the node's right axis
    /// (upward when right is level), and a road quad.
    /// </summary>
    void DrawTrackNode(Transform[] trackNode, float c)
    {
        if (trackNode.Length == 0)
        {
            if (StartPoint && EndPoint)
            {
                Debug.DrawLine(StartPoint.position, EndPoint.position, Color.magenta);
                GroundUtil.DrawQuad(StartPoint, EndPoint, 5f);
            }
        }
        else
        {
            Color color = new Color(c, 0.5f, 0.5f, 1.0f);
            for (int i = 0; i < trackNode.Length - 1; i++)
            {
                if (trackNode[i] != null && trackNode[i + 1] != null)
                {
                    Debug.DrawLine(trackNode[i].position, trackNode[i + 1].position, color);
                    Vector3 g = Vector3.Cross(trackNode[i + 1].position - trackNode[i].position, trackNode[i].right).normalized;
                    Debug.DrawLine(trackNode[i].position, trackNode[i].position + g * 4, Color.yellow);

                    if (i == 0)
                    {
                        Gizmos.DrawIcon(trackNode[i].position, "TargetPosition_A.png", true);
                    }
                    if (i == trackNode.Length - 2)
                    {
                        GroundUtil.DrawQuad(trackNode[i].position, trackNode[i + 1], 5f);
                        Gizmos.DrawIcon(trackNode[i + 1].position, "TargetPosition_B.png");
                    }
                    else
                    {
                        if (trackNode[i + 2] != null)
                        {
                            // Smooth corners get one quad over three nodes; at a break the segment
                            // gets a straight quad and i++ skips the next one.
                            if (!IsBreakPoint(trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position))
                            {
                                GroundUtil.DrawQuad(trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position, 5f);
                            }
                            else
                            {
                                GroundUtil.DrawQuad(trackNode[i].position, trackNode[i + 1], 5f);
                                i++;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A corner is a break when neither leg climbs 1 unit or more and the turn exceeds 85 degrees;
    /// for A(0,0,0), B(0,0,10), C(10,0,10) both legs are level and the angle is 90, so it is true.
    /// A falling leg passes the height tests, since only rises are compared.
    /// </summary>
    bool IsBreakPoint(Vector3 A, Vector3 B, Vector3 C)
    {
        if (B.y - A.y < 1f && C.y - B.y < 1f && Vector3.Angle(B - A, C - B) > 85f)
            return true;
        return false;
    }

    /// <summary>
    /// Only a call while isOld is false schedules CheckOutScene, first after 1 second and then each
    /// second; later calls are ignored until HideGround clears isOld.
    /// </summary>
    public void SetOldFlag(bool isOld)//设置前一步，主要是为了解决两个路径GameObject是否active状态的切换
    {
        if (!this.isOld)
        {
            this.isOld = isOld;
            InvokeRepeating("CheckOutScene", 1, 1);
        }
    }

    /// <summary>
    /// Once no racer is short of the end, the repeat is cancelled; the segment is hidden only if
    /// the player is over 10 units from EndPoint (squared distance above 100), otherwise it stays
    /// shown with isOld still true.
    /// </summary>
    void CheckOutScene()
    {
        // A racer short of the segment's end (the runner the player has passed) still runs on it:
        // the check repeats a second later.
        if (CharacterManager.Instance != null)
            foreach (NPCControl racer in CharacterManager.Instance.npcs)
                if (racer != null && Vector3.Dot(EndPoint.position - racer.trans.position, EndPoint.forward) > 0f)
                    return;
        CancelInvoke("CheckOutScene");
        if (Vector3.SqrMagnitude(PlayerControl.Instance.trans.position - EndPoint.position) > 100f)
        {
            HideGround();
        }
    }

    /// <summary>
    /// Unlinks the following segment, then destroys the object GroundManager holds as FirstPlace
    /// or, for any other segment, marks it out of scene and disables its obstacles; isOld is
    /// cleared so SetOldFlag can start again.
    /// </summary>
    void HideGround()
    {
        if (nextGround != null)
        {
            nextGround.preGround = null;
            nextGround = null;
        }
        if (gameObject == GroundManager.instance.FirstPlace)
        {
            Destroy(gameObject);
        }
        else
        {
            isInScene = false;
            if (GetComponent<Obstacles>() != null) GetComponent<Obstacles>().OnDisableObstacle();
        }
        isOld = false;
    }

    /// <summary>
    /// Returns true and fills trackInfo for the first segment from startNodeId whose quad contains
    /// pos; earlier segments are not tested, so a position only matches the current or later ones.
    /// </summary>
    public bool MoveDirection(Vector3 pos, ref TrackInfo trackInfo, bool changeStartNode)
    {
        for (int i = startNodeId; i < trackNode.Length - 1; i++)
        {
            // First and last segments are tested as straight quads; a miss on the first segment
            // still falls through to the three-node test below.
            if ((i == 0 && GroundUtil.IsPointInQuad(pos, trackNode[0], trackNode[1], RoadWidth)) ||
                (i == trackNode.Length - 2 && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1], RoadWidth)))
            {
                SetTrackInfo(i, pos, ref trackInfo, changeStartNode);
                return true;
            }
            else
            {
                if (i < trackNode.Length - 2)
                {
                    // When this and the next corner are both breaks, the segment is a straight
                    // piece between two sharp turns and gets a straight quad; otherwise the quad
                    // spans nodes i to i+2.
                    if (roadBreakPoint[i] && roadBreakPoint[i + 1])
                    {
                        if (GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1], 5f))
                        {
                            SetTrackInfo(i, pos, ref trackInfo, changeStartNode);
                            return true;
                        }
                    }
                    else if (GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position, 5f))
                    {
                        SetTrackInfo(i, pos, ref trackInfo, changeStartNode);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    void SetTrackInfo(int id, Vector3 pos, ref TrackInfo trackInfo, bool changeStartNode)
    {
        // direct is end minus start and is not normalized.
        trackInfo.direct = trackNode[id + 1].position - trackNode[id].position;
        trackInfo.start = trackNode[id].position;
        trackInfo.end = trackNode[id + 1].position;
        if (changeStartNode)
        {
            // When the segment left behind was a sharp corner, the lane is recomputed against the
            // new segment before startNodeId moves.
            if (startNodeId != id)
            {
                if (roadBreakPoint[startNodeId])
                {
                    ResetTrackID(pos, trackInfo);
                }
                startNodeId = id;
            }
        }
    }

    /// <summary>
    /// Measures how far pos lies to the side of the segment line through start (length times sine
    /// of the angle to the flat direction), positive to the right of direct. Dividing by half the
    /// player's road width and truncating gives the lane: with width 4, offset 2.5 gives 1.25, lane
    /// 1, and 1.5 gives 0.75, lane 0. Results are clamped to -1..1.
    /// </summary>
    void ResetTrackID(Vector3 pos, TrackInfo trackInfo)
    {
        Vector3 roleToStart = pos - trackInfo.start;
        Vector3 xzForward = new Vector3(trackInfo.direct.x, 0, trackInfo.direct.z);
        roleToStart.y = 0;
        float dir = Vector3.Cross(roleToStart, trackInfo.direct).y > 0 ? -1 : 1;
        float xOffset = roleToStart.magnitude * Mathf.Sin(Vector3.Angle(roleToStart, xzForward) * Mathf.PI / 180) * dir;
        int trackChange = (int)(xOffset / (PlayerControl.Instance.roadWidth * 0.5f));
        PlayerControl.Instance.character.trackId = Mathf.Clamp(trackChange, -1, 1);
    }
}

/// <summary>
/// Result object filled by Ground.SetTrackInfo; GroundManager keeps one instance and returns it
/// from every query.
/// </summary>
public class TrackInfo
{
    public Vector3 start;
    public Vector3 end;
    public Vector3 direct;
}

/// <summary>
/// One alternative path as an ordered list of nodes.
/// </summary>
[System.Serializable]
public class GroundTrackNode
{
    public Transform[]nodes;
}
