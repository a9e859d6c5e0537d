/*
 * Streams one section's obstacles, props, pickups and buff props in and out around the player. In
 * the editor, SerializeObstacles turns child objects into the serialized info arrays and destroys
 * them, and DeserializeObstacles rebuilds children from those arrays. At runtime ShowObstacles
 * must run first: it allocates the per-slot arrays, spawns props and buff props at once, marks
 * flagged pickup and reward slots and sets startShow. Update then fetches each obstacle from
 * SpawnManager when the player comes within ShowDistance and returns it once it is recycled or
 * left behind beyond HideDistance. PutbackObstacles stops that loop, returns everything and
 * reports completion to the parent by message.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleGroup : MonoBehaviour {
	
	/// <summary>
	/// Compared against squared distances, so 120 means the check runs against 14400.
	/// </summary>
	public static float ShowDistance = 120.0f;
	/// <summary>
	/// Used only for obstacles already behind the player; squared it gives 900.
	/// </summary>
	public static float HideDistance = 30.0f;
	
	/// <summary>
	/// One entry per obstacle slot; its isSpawned and isHide flags carry the runtime state that
	/// Update reads and PutbackObstacles resets.
	/// </summary>
	public ObstacleComponentFieldInfo[] obstacleInfoList;
	/// <summary>
	/// Indexed like obstacleInfoList and allocated in ShowObstacles, so Update cannot track
	/// obstacles before ShowObstacles has run.
	/// </summary>
	private GameObject[] obstacleObjs;
	private ObstacleComponent[] obstacleComps;
	
	public PropSpawnInfo[] propSpawnInfos;
	private GameObject[] props;
	
	public BuffPropInfo[] buffPropInfos;
	private GameObject[] buffProps;
	
	public PickupSpawnGroup[] pickupGroups;

	public UnityEngine.Transform playerTrans;
	public Transform Self;
	
	/// <summary>
	/// Set by ShowObstacles when there are obstacles or pickup groups, cleared by PutbackObstacles;
	/// Update does nothing while it is false.
	/// </summary>
	private bool startShow;

    /// <summary>
    /// Objects handed in through addPickupSpawnToList; PutbackObstacles calls DestroySelf on each
    /// and empties the list.
    /// </summary>
    private List<GameObject> addPickupSpawnList = new List<GameObject>();

    public bool canUseDriver = true;
	public void Awake() {
		// Cached so putback can tell whether a prop or buff prop is still parented to this group.
		Self = transform;
	}
	
	public void OnEnable() {
		// If no player instance exists yet, playerTrans stays unset and Update returns early until
		// it is assigned.
		if (PlayerControl.Instance != null)
			playerTrans = PlayerControl.Instance.trans;
	}

    //消除clip版权声明
    public void ChangeClipName() {
        // Moves each clip reference into its name field and clears the reference. A second run
        // finds the clips already null, so the activeAnimClip and animClip names are kept but
        // idleAnimNames is rebuilt with every entry null.
        for (int i = 0; i < obstacleInfoList.Length; ++i) {
            var s = obstacleInfoList[i];

            if (s.activeAnimClip.clip != null) {
                s.activeAnimClip.name = s.activeAnimClip.clip.name;

                s.activeAnimClip.clip = null;
            }

            if (s.animClip.clip != null) {
                s.animClip.name = s.animClip.clip.name;

                s.animClip.clip = null;
            }

            // Sized to idleAnimClips; a null clip slot leaves a null name at that index.
            s.idleAnimNames = new string[s.idleAnimClips.Length];

            for (int j = 0; j < s.idleAnimClips.Length; ++j) {
                if (s.idleAnimClips[j] != null) {
                    s.idleAnimNames[j] = s.idleAnimClips[j].name;

                    s.idleAnimClips[j] = null;
                }
            }
        }
    }

    //检测大象以及小黄鸭的动画
    public void CheckElephant() {
        // Forces animType to 待机循环 on every entry whose obstacleID is 55 and logs each change it
        // makes.
        for (int i = 0; i < obstacleInfoList.Length; ++i) {
            var s = obstacleInfoList[i];

            if (s.obstacleID == 55) {
                if (!(s.animType == ObstacleAnimType.待机循环)) {
                    Debug.LogError("大象类型由\"" + s.animType + "\"变为\"待机循环\"");
                    s.animType = ObstacleAnimType.待机循环;
                }
            }
        }
    }

    public void CheckYellowDuck() {
        for (int i = 0; i < obstacleInfoList.Length; ++i) {
            var s = obstacleInfoList[i];

            // Same pattern for obstacleID 12, forcing the animClip name and logging the old one.
            if (s.obstacleID == 12) {
                if (!(s.animClip.name.Equals("抱着松果陶醉蹭脸"))) {
                    Debug.LogError("小黄鸭待机动画名称由\"" + s.animClip.name + "\"改为\"抱着松果陶醉蹭脸\"。");
                    s.animClip.name = "抱着松果陶醉蹭脸";
                }
            }
        }
    }
	
	public void Update() {
        if (Master.GameState != GameState.Running)
            return;
		if (playerTrans == null)	return;
		
		if (startShow) {
			// check show obstacles
			for (int i = 0; i < obstacleInfoList.Length; ++i) {
				// calculate localPosition to worldPosition
				Vector3 worldPosition = Self.TransformPoint(obstacleInfoList[i].localPosition);
				
				// if obstacle is marked as hide, check whether the player is near the obstacle
				if (!obstacleInfoList[i].isSpawned) {
					// check whether the player is near the obstacle
					if ((worldPosition - playerTrans.position).sqrMagnitude < ShowDistance * ShowDistance) {
						// isSpawned is set before the random roll, so a slot rolled hidden is not
						// rolled again until PutbackObstacles clears isSpawned.
						obstacleInfoList[i].isSpawned = true;
						obstacleInfoList[i].isHide = false;
						
						// The roll is an integer 0 to 100 divided by 100, in steps of 0.01. With
						// randomRate 0.3, rolls 0.00 to 0.30 (31 of the 101 values) show the
						// obstacle and the rest hide it.
						if (obstacleInfoList[i].random && (Random.Range(0, 101) / 100.0f) > obstacleInfoList[i].randomRate) {
							obstacleInfoList[i].isHide = true;
							continue;
						}
						
						// get obstacle object
						GameObject go = SpawnManager.Instance.GetSpawnObject(obstacleInfoList[i].obstacleID);
						// If the pool returns nothing, the slot stays spawned and not hidden with
						// no component, so the far-away branch below skips it.
						if (go != null) {
							// set obstacle's parent
							go.transform.parent = transform;
							
							// deserialize obstacle
							ObstacleComponent comp = go.GetComponent<ObstacleComponent>();
							// Stored before the null check so obstacleComps keeps the same slot
							// index as obstacleInfoList.
							obstacleComps[i] = comp ;
							if (comp != null) {
								if (obstacleInfoList[i] != null)
									comp.Deserialize(obstacleInfoList[i], true);
								comp.Init();
							}

							// show it
							go.SetActive(true);

							// keep the spawned obstacle
							obstacleObjs[i] = go;
						}
					}
				}
				// check whether the player is far away from the obstacle
				else if (!obstacleInfoList[i].isHide) {
					// A spawned, visible slot is returned in one of two ways: its component
					// reports isRecycle, or it lies behind the player and farther than
					// HideDistance.
					if (obstacleComps[i] != null) {
						if (obstacleComps[i].isRecycle) {
							obstacleInfoList[i].isHide = true;
							
							// put back the obstacle
							SpawnManager.Instance.PutbackSpawnObject(obstacleObjs[i]);
							obstacleObjs[i] = null;
						} else {
							// A paused obstacle is neither distance-checked nor returned while it
							// stays paused.
							if (obstacleComps[i].isPause)
								continue;

							// Measures ObstacleTrans rather than the pooled root. A negative dot
							// product with playerTrans.forward means behind the player: player at
							// z 0 facing +z and obstacle at z -40 give a dot of -40 and a squared
							// distance of 1600, above 900, so it is returned.
							Vector3 obstaclePosition = obstacleComps[i].ObstacleTrans.position;
							
							// check the obstacle's position in front or back of player
							// if back of player, check distance and hide the obstacle
							if (Vector3.Dot(obstaclePosition - playerTrans.position, playerTrans.forward) < 0.0f) {
								// if the obstacle is far away from player, put it back
								if ((obstaclePosition - playerTrans.position).sqrMagnitude > HideDistance * HideDistance) {
									obstacleInfoList[i].isHide = true;
									
									// put back the obstacle
									SpawnManager.Instance.PutbackSpawnObject(obstacleObjs[i]);
									obstacleObjs[i] = null;
								}
							}
						}
					}
				}
			}
			
			// check show pickup
			if (pickupGroups != null) {
				for (int i = 0; i < pickupGroups.Length; ++i) {
					// Groups flagged isTriggerCreate are left out of this distance check; the rest
					// are shown once, when their start position comes within ShowDistance.
					if (!pickupGroups[i].isSpawned && !pickupGroups[i].isTriggerCreate) {
						Vector3 worldPosition = pickupGroups[i].StartPickupPosition();
						if ((worldPosition - playerTrans.position).sqrMagnitude < ShowDistance * ShowDistance) {
							pickupGroups[i].ShowPickup();
							pickupGroups[i].isSpawned = true;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns props and buff props immediately and prepares obstacle and pickup tracking for
	/// Update. Each call allocates fresh obstacleObjs and obstacleComps arrays, dropping earlier
	/// references.
	/// </summary>
	public void ShowObstacles() {
		// show obstacle group
		if (obstacleInfoList != null && obstacleInfoList.Length > 0) {
			obstacleObjs = new GameObject[obstacleInfoList.Length];
            this.obstacleComps = new ObstacleComponent[obstacleInfoList.Length];
			startShow = true;
		}

        // show prop
        if (propSpawnInfos != null) {
            this.props = new GameObject[propSpawnInfos.Length];
            for (int i = 0; i < this.propSpawnInfos.Length; ++i) {
                // With showRate 0.5, rolls 0.00 to 0.49 spawn the prop, 50 of the 101 possible
                // values.
                if ((Random.Range(0, 101)  / 100.0f) < this.propSpawnInfos[i].showRate) {
                    GameObject prop = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, this.propSpawnInfos[i].spawnID);
				
				    if (prop != null) {
                        prop.transform.parent = this.transform;
                        prop.GetComponent<PropSpawn>().DeSerialize(this.propSpawnInfos[i]);
					
					    prop.SetActive(true);

					    // Slots whose roll fails or whose pool returns nothing stay null and are
					    // skipped on putback.
					    this.props[i] = prop;
				    }
                }
            }
        }

        // show pickup
		if (pickupGroups != null && pickupGroups.Length > 0) {
			startShow = true;

            // Candidates for the invitation or telephone fare flag are the groups Update shows by
            // distance, those without isTriggerCreate.
            List<PickupSpawnGroup> list = new List<PickupSpawnGroup>();
            for (int i = 0; i < pickupGroups.Length; ++i) {
                if(!pickupGroups[i].isTriggerCreate){
                    list.Add(pickupGroups[i]);
                }
                // Both flags are cleared on every group each call, so at most one group carries a
                // flag from this call.
                pickupGroups[i].isInvitation = false;
                pickupGroups[i].isTelephoneFare = false;
            }

            // The invitation takes precedence: when that object exists, the telephone fare branch
            // is not tried even if no invitation is created.
            if (GroundManager.instance.invitation != null){
                if(list.Count>0 && GroundManager.instance.invitation.CheckInvitationCreated()){
                    PickupSpawnGroup targetGroup = list[UnityEngine.Random.Range(0, list.Count)];
                    targetGroup.isInvitation = true;
                }
            }else if(GroundManager.instance.telephoneFare != null){
                if(list.Count>0 && GroundManager.instance.telephoneFare.OnCreated()){
                    PickupSpawnGroup targetGroup = list[UnityEngine.Random.Range(0, list.Count)];
                    targetGroup.isTelephoneFare = true;
                    targetGroup.money = GroundManager.instance.telephoneFare.GetMoney();
                // Reset runs as soon as a group is chosen, before that group is shown by Update.
                GroundManager.instance.telephoneFare.Reset (false);
                }
            }
                
        }

        // show buff prop
        if (buffPropInfos != null) {
            this.buffProps = new GameObject[buffPropInfos.Length];
            // -1 means no reward slot. When rewardItem exists and CheckRewardCreated succeeds, one
            // index is picked at random; that slot still needs its showRate roll to pass, or no
            // reward object is spawned.
            int rewardIndex = -1;
            if(GroundManager.instance.rewardItem != null){
                if(buffPropInfos.Length > 0 && GroundManager.instance.rewardItem.CheckRewardCreated()){
                    rewardIndex = UnityEngine.Random.Range(0, buffPropInfos.Length);
                }
            }
            for (int i = 0; i < this.buffPropInfos.Length; ++i) {
                if ((Random.Range(0, 101)  / 100.0f) < this.buffPropInfos[i].showRate) {
                    GameObject prop = null;
                    if(i == rewardIndex){
                        // The reward slot takes pool ID 7 instead of its own spawnID, but is
                        // placed from the same serialized info.
                        prop = SpawnManager.Instance.GetSpawnObject(SpawnType.道具赛道具, 7);
                    }else{
                        prop = SpawnManager.Instance.GetSpawnObject(SpawnType.道具赛道具, this.buffPropInfos[i].spawnID);
                    }
                    if (prop != null) {
                        prop.transform.parent = this.transform;
                        BaseBuffProp comp = prop.GetComponent<BaseBuffProp>();
                        comp.DeSerialize(this.buffPropInfos[i]);
                        prop.SetActive(true);

                        this.buffProps[i] = prop;
                        // Money and rewardItem.Reset are applied only when the reward object was
                        // actually obtained from the pool.
                        if(i == rewardIndex){
                            comp.isReward = true;
                            comp.money = GroundManager.instance.rewardItem.GetMoney();
                            GroundManager.instance.rewardItem.Reset(false);
                            
                        }else{
                            // Every other slot gets isReward false explicitly, whatever state the
                            // object arrived in.
                            comp.isReward = false;
                        }
                    }
                }
            }
        }
		
	}

	/// <summary>
	/// Clearing startShow first stops Update spawning during teardown, and resetting isSpawned lets
	/// the next ShowObstacles spawn every slot again.
	/// </summary>
	public void PutbackObstacles() {
		// put back group
		startShow = false;
		
		// set all child objects hide
		for (int i = 0; i < obstacleInfoList.Length; ++i) {
			obstacleInfoList[i].isSpawned = false;
		}
        this.PutbackObstaclesCoroutine();
	}

    /// <summary>
    /// Runs to completion in one call. Obstacles are returned in reverse slot order; obstacleObjs
    /// entries are not nulled here, but ShowObstacles allocates new arrays next time.
    /// </summary>
    private void PutbackObstaclesCoroutine() {
        if (obstacleObjs != null && obstacleObjs.Length > 0) {
            for (int i = obstacleObjs.Length - 1; i >= 0; --i) {
                if (obstacleObjs[i] != null) {
                    SpawnManager.Instance.PutbackSpawnObject(obstacleObjs[i]);
                }
            }
        }

        // put back prop
        if (this.props != null) {
            for (int i = 0; i < this.props.Length; ++i) {
                // Props and buff props are returned only while still parented to Self; one moved
                // under another parent is left alone.
                if (this.props[i] != null && this.props[i].transform.parent == this.Self) {
                    SpawnManager.Instance.PutbackSpawnObject(this.props[i]);
                }
            }
        }
		
		// put back pickup
        if (this.pickupGroups != null) {
            for (int i = 0; i < this.pickupGroups.Length; ++i) {
                // Pickups are hidden slot by slot only for groups that were shown, and every
                // group's isSpawned is reset either way.
                if (this.pickupGroups[i].isSpawned) {
                    for (int j = 0; j < this.pickupGroups[i].pickupArr.Length; ++j) {
                        this.pickupGroups[i].HidePickup(j);
                    }
                }
				this.pickupGroups[i].isSpawned = false;
            }
        }

        // put back buff prop
        if (this.buffProps != null) {
            for (int i = 0; i < this.buffProps.Length; ++i) {
                if (this.buffProps[i] != null && this.buffProps[i].transform.parent == this.Self) {
                    SpawnManager.Instance.PutbackSpawnObject(this.buffProps[i]);
                }
            }
        }

        // Extra pickups added through addPickupSpawnToList are destroyed rather than returned to
        // SpawnManager.
        if(addPickupSpawnList.Count > 0){
            int count = addPickupSpawnList.Count;
            for(int i = 0; i < count; ++i){
                addPickupSpawnList[i].GetComponent<PickupSpawn>().DestroySelf();
            }
            addPickupSpawnList.Clear();
        }

        // Kept last so the receiver runs after everything is returned; Obstacles defines a
        // receiver with this name that deactivates the group and hands the section to
        // AssetManager.
        base.transform.parent.SendMessage("OnPutbackObstaclesObstacleOver");
    }

    /// <summary>
    /// With isSetParent false the caller's parenting is kept; either way the object is destroyed at
    /// the next putback.
    /// </summary>
    public void addPickupSpawnToList(GameObject spawn, bool isSetParent = true){
        if(isSetParent) spawn.transform.parent = this.transform;
        addPickupSpawnList.Add(spawn);
    }
	
	#region map editor
	
	/// <summary>
	/// Editor step that builds the info arrays from child objects and then destroys those children,
	/// so the group keeps only data.
	/// </summary>
	[ContextMenu("SerializeObstacles")]
	public void SerializeObstacles() {
		// serialize all obstacles
		List<ObstacleComponent> allObstacles = new List<ObstacleComponent>();
		ObstacleComponent[] comps = GetComponentsInChildren<ObstacleComponent>();
		// Only direct children are scanned for obstacles; any with obstacleID 0 logs an error and
		// aborts before anything is serialized or destroyed, leaving all arrays untouched.
		for (int i = 0; i < this.transform.childCount; ++i) {
			if (this.transform.GetChild(i).GetComponent<ObstacleComponent>() != null) {
				if (this.transform.GetChild(i).GetComponent<ObstacleComponent>().obstacleID == 0){	
					Debug.LogError(this.transform.GetChild(i).name + " 的 ObstacleID == 0");	
					return;
				}
				allObstacles.Add(this.transform.GetChild(i).GetComponent<ObstacleComponent>());
			}
		}
		
		if (allObstacles != null && allObstacles.Count > 0) {
			this.obstacleInfoList = new ObstacleComponentFieldInfo[allObstacles.Count];
			// Walks backwards while destroying, with each info stored at the same index as its
			// component. With no obstacle children the existing obstacleInfoList is kept.
			for (int i = allObstacles.Count - 1; i >= 0; --i) {
				this.obstacleInfoList[i] = allObstacles[i].Serialized();

				// destroy obstacle game object in editor mode
				DestroyImmediate(allObstacles[i].gameObject);
			}
		}
		
		// Props and buff props, unlike obstacles, are gathered from all descendants including
		// inactive ones.
		PropSpawn[] props = GetComponentsInChildren<PropSpawn>(true);
		if (props != null && props.Length > 0) {
			this.propSpawnInfos = new PropSpawnInfo[props.Length];
			for (int i = props.Length - 1; i >= 0; --i) {
				this.propSpawnInfos[i] = props[i].Serialize();
				
				// destroy prop game object in editor mode
				DestroyImmediate(props[i].gameObject);
			}
		}
		
		// Pickup groups stay in the hierarchy; each serializes its own data and the array keeps
		// references to them.
		this.pickupGroups = GetComponentsInChildren<PickupSpawnGroup>(true);
		if (pickupGroups != null) {
			for (int i = 0; i < pickupGroups.Length; ++i) {
				pickupGroups[i].Serialize();
			}
		}

        BaseBuffProp[] buffProps = GetComponentsInChildren<BaseBuffProp>(true);
        if (buffProps != null && buffProps.Length > 0) {
            this.buffPropInfos = new BuffPropInfo[buffProps.Length];
            for (int i = buffProps.Length - 1; i >= 0; --i) {
                this.buffPropInfos[i] = buffProps[i].Serialize();

                // destroy buff prop game object in editor mode
                DestroyImmediate(buffProps[i].gameObject);
            }
        }
	}
	
	/// <summary>
	/// Rebuilds each kind of child from the saved arrays, but only when no active child of that
	/// kind exists, so a second run does not duplicate objects.
	/// </summary>
	[ContextMenu("DeserializeObstacles")]
	public void DeserializeObstacles() {
		if (this.obstacleInfoList != null && this.obstacleInfoList.Length > 0) {
            if (base.GetComponentsInChildren<ObstacleComponent>() == null || base.GetComponentsInChildren<ObstacleComponent>().Length == 0) {
                for (int i = 0; i < this.obstacleInfoList.Length; ++i) {
                    GameObject go = SpawnManager.Instance.GetSpawnObjectInEdit(this.obstacleInfoList[i].obstacleID);
                    if (go != null) {
                        go.transform.parent = this.transform;

                        // Placement is applied here from the info before Deserialize is called
                        // with false, whereas Update's runtime path passes true.
                        go.transform.localPosition = this.obstacleInfoList[i].localPosition;
                        go.transform.localRotation = this.obstacleInfoList[i].localRotation;
                        go.transform.localScale = this.obstacleInfoList[i].localScale;

                        ObstacleComponent comp = go.GetComponent<ObstacleComponent>();
                        comp.Deserialize(this.obstacleInfoList[i], false);
                    }
                }
            }
		}
		
		if (this.propSpawnInfos != null) {
            if (base.GetComponentsInChildren<PropSpawn>() == null || base.GetComponentsInChildren<PropSpawn>().Length == 0) {
                for (int i = 0; i < this.propSpawnInfos.Length; ++i) {
                    GameObject go = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.道具, this.propSpawnInfos[i].spawnID);
                    if (go != null) {
                        go.transform.parent = this.transform;
                        go.GetComponent<PropSpawn>().DeSerialize(this.propSpawnInfos[i]);
                    }
                }
            }
		}
		
		if (pickupGroups != null) {
            // Pickup groups are rebuilt only when no PickupSpawn is found among active children.
            if (base.GetComponentsInChildren<PickupSpawn>() == null || base.GetComponentsInChildren<PickupSpawn>().Length == 0) {
                for (int i = 0; i < pickupGroups.Length; ++i) {
                    pickupGroups[i].Deserialize();
                }
            }
		}

        if (this.buffPropInfos != null) {
            if (base.GetComponentsInChildren<BaseBuffProp>() == null || base.GetComponentsInChildren<BaseBuffProp>().Length == 0) {
                for (int i = 0; i < this.buffPropInfos.Length; ++i) {
                    GameObject go = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.道具赛道具, this.buffPropInfos[i].spawnID);
                    if (go != null) {
                        go.transform.parent = this.transform;
                        go.GetComponent<BaseBuffProp>().DeSerialize(this.buffPropInfos[i]);
                    }
                }
            }
        }
	}
	
	#endregion
}
