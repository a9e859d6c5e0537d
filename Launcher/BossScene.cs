/*
 * Builds the boss war scene entirely in code. Build makes an inactive root, loads the named
 * prefabs from Resources/Boss and shapes the Road prefab's lanes. It then creates the host, the
 * car with its camera, points and trigger boxes, the managers, the intro and the pool, filling
 * each component's fields with objects made earlier in the same method. The wave tables are
 * inactive NpcBathManager objects under the root. BuildUI makes a separate NGUI root and ties its
 * widgets to the car, the NpcManager and the hurt points it is handed. The root is activated only
 * after every field is set, and the UI after it.
 */
using System.Collections.Generic;
using UnityEngine;
using static Launcher.RunScene;

namespace Launcher
{
	/// <summary>
	/// The boss war, as a boss war level's scene holds it (Launcher/LevelScene.cs):
	/// the host (BossWarTest), the game's managers on the car, the intro, the UI, the wave tables
	/// and the pool's prefabs (Resources/Boss/*.prefab). The car drives along +z; the monkeys and the
	/// bosses come from behind (-z), where the game camera on the car looks.
	/// Lanes: x = +3 per lane to the left (Left1..Left3, LeftOut), -3 per lane to the right.
	/// </summary>
	static class BossScene
	{
		/// <summary>
		/// LaneNames and LaneX are parallel arrays: index 0 is the middle lane, 1 to 4 step left by
		/// +3 in x, and 5 to 8 step right by -3. LoadPrefabs and the fire points both read them by
		/// the same index, so the two must keep the same length and order.
		/// </summary>
		static readonly string[] LaneNames = { "RoadMiddle", "RoadLeft1", "RoadLeft2", "RoadLeft3", "RoadLeftOut", "RoadRight1", "RoadRight2", "RoadRight3", "RoadRightOut" };
		/// <summary>
		/// For example, index 6 pairs RoadRight2 with x = -6, and index 4 pairs RoadLeftOut with x
		/// = 12.
		/// </summary>
		static readonly float[] LaneX = { 0, 3, 6, 9, 12, -3, -6, -9, -12 };

		public static void Build()
		{
			// Everything is put together under an inactive root and woken at the end, as a scene loads.
			GameObject root = new GameObject("BossWar");
			// While the root is inactive, Unity runs no Awake or OnEnable under it. Every
			// component therefore wakes only at root.SetActive(true), seeing the fields assigned
			// below rather than their defaults.
			root.SetActive(false);
			Transform r = root.transform;

			// This must run before any prefab["..."] lookup. A name that is not in the dictionary
			// throws, and a Road prefab that is missing makes LoadPrefabs itself throw at its
			// .transform.
			Dictionary<string, GameObject> prefab = LoadPrefabs();

			// ---- the host, which the runner's GameControl starts ----
			Add<BossWarTest>("BossWarTest", r);

			// ---- the car ----
			AvatarPlayer player = Add<AvatarPlayer>("Player_Root", r);
			Transform p = player.transform;
			player.tag = "Player";
			player.charControl = player.gameObject.AddComponent<CharacterController>();
			player.playSound = player.gameObject.AddComponent<AudioSource>();
			player.avaAtt = new AvatarAttribute { speed = 10, health = 100 };
			player.curAtt = player.avaAtt.Clone();
			player.curModel = Add<ModelControl>("Model", p);
			player.curModel.gameObject.SetActive(false);
			player.curModel.bullet = new[] { new AvatarBulletModel(), new AvatarBulletModel(), new AvatarBulletModel() };
			player.curModel.haveHammer = true;
			player.curModel.hammerTime = 0.5f;
			player.curModel.aniController = new RuntimeAnimatorController[0];
			player.model = new ModelControl[0];
			player.woodBreak = new[] { Wood("Wood0", p), Wood("Wood1", p) };
			// A controller for each role (Resources/Boss/Role<n>); roles 0 and 1 hold their items as
			// xiongDa does, role 2 as guangTou does.
			player.rolesAni = Controllers(6);
			// The four held items all point at the one HeldItem prefab, which is also fire.hammer
			// below.
			player.handStone = player.handBoom = player.handGrass = player.hammer = prefab["HeldItem"];
			// Chained assignment shares array objects: PV3 and RV3 here are the same Vector3[3],
			// so writing an element through one changes the other. There are three slots each for
			// stone and boom, two for grass and one for hammer.
			player.xiongDahandStonePV3 = player.xiongDahandStoneRV3 = player.xiongDahandBoomPV3 = player.xiongDahandBoomRV3 = new Vector3[3];
			player.xiongDahandGrassPV3 = player.xiongDahandGrassRV3 = new Vector3[2];
			player.xiongDahandHammerPV3 = player.xiongDahandHammerRV3 = new Vector3[1];
			player.xiongDahandStoneSV3 = player.xiongDahandBoomSV3 = new[] { Vector3.one, Vector3.one, Vector3.one };
			player.xiongDahandGrassSV3 = new[] { Vector3.one, Vector3.one };
			player.xiongDahandHammerSV3 = new[] { Vector3.one };
			player.guangTouhandStonePV3 = player.guangTouhandStoneRV3 = player.guangTouhandBoomPV3 = player.guangTouhandBoomRV3 = new Vector3[3];
			player.guangTouhandGrassPV3 = player.guangTouhandGrassRV3 = new Vector3[2];
			player.guangTouhandHammerPV3 = player.guangTouhandHammerRV3 = new Vector3[1];
			// guangTou's scale arrays are the very same arrays as xiongDa's, not copies, so the
			// two roles always hold their items at the same scale.
			player.guangTouhandStoneSV3 = player.guangTouhandBoomSV3 = player.xiongDahandStoneSV3;
			player.guangTouhandGrassSV3 = player.xiongDahandGrassSV3;
			player.guangTouhandHammerSV3 = player.xiongDahandHammerSV3;
			// One unit behind the car, on the -z side the enemies come from.
			player.helpPoint = Point("HelpPoint", p, 0, 0, -1);

			Camera camera = Add<Camera>("GameCamera", p);
			camera.tag = "MainCamera";
			// The camera is 8 up and 6 ahead of the car. Pitched down 45 degrees and turned 180,
			// it looks back along -z over the car toward the spawn points.
			camera.transform.localPosition = new Vector3(0, 8, 6);
			camera.transform.localRotation = Quaternion.Euler(45, 180, 0);
			camera.gameObject.AddComponent<SC_shakeCamera>();

			// Where the enemies come from and where they cling.
			Transform[] spawn = { Point("SpawnLeft1", p, 3, 0, -30), Point("SpawnMiddle", p, 0, 0, -30), Point("SpawnRight1", p, -3, 0, -30) };
			// The two hurt points sit 2 behind the car at x ±1. HitBoxLeft, HitBoxRight,
			// hurtPoints and fire.hitParticlePosition all use this same left/right order.
			Transform[] hurtPoint = { Point("HurtPointLeft", p, 1, 0, -2), Point("HurtPointRight", p, -1, 0, -2) };
			// The Box helper makes trigger colliders. Thirty units wide spans every lane, from x
			// -12 to 12, at depths -8 and -12 behind the car, with -12 farther out.
			Box("StartToMoveToAvatar", p, 0, 0, -8, new Vector3(30, 4, 1)).gameObject.AddComponent<StartToMoveToAvatar>();
			HurtPoints hurtPoints = Box("HurtPoints", p, 0, 0, -2, new Vector3(4, 4, 1)).gameObject.AddComponent<HurtPoints>();
			hurtPoints.hurtPointTrans = hurtPoint;
			BossStopBox stopBox = Box("BossStopBox", p, 0, 0, -12, new Vector3(30, 4, 1)).gameObject.AddComponent<BossStopBox>();
			stopBox.boss = new[] { prefab["BossRock"] };
			// The boxes a finger taps to hit the monkey on the left (layer 11) or right (layer 12) hurt point.
			Box("HitBoxLeft", p, 1, 0, -2, new Vector3(2, 2, 2)).gameObject.layer = 11;
			Box("HitBoxRight", p, -1, 0, -2, new Vector3(2, 2, 2)).gameObject.layer = 12;

			// ---- the managers ----
			GameObject managers = new GameObject("GameManager");
			managers.transform.parent = r;
			// GameManager and NpcManager share the one GameObject "GameManager".
			GameManager game = managers.AddComponent<GameManager>();
			NpcManager npc = managers.AddComponent<NpcManager>();
			FireManager fire = Add<FireManager>("FireManager", r);
			RoadManager road = Add<RoadManager>("RoadManager", r);
			SoundManager sound = Add<SoundManager>("SoundManager", r);
			GameObjectDiction pool = Add<GameObjectDiction>("GameObjectDiction", r);

			PreMovie movie = Add<PreMovie>("GameScene", r);
			// The intro object starts inactive. game.gameScene below is this same object.
			movie.gameObject.SetActive(false);
			movie.road = new GameObject("MovieRoad");
			movie.road.transform.parent = movie.transform;
			// The intro's road starts 30 ahead of the intro root.
			movie.road.transform.localPosition = new Vector3(0, 0, 30);
			movie.moveSpeed = 20;
			movie.roadMovie = prefab["MovieRoad"];
			movie.roadInitPoint = Point("RoadInitPoint", movie.transform, 0, 0, 0);
			movie.rolesAni = Controllers(6);
			movie.Roles = new GameObject[0];
			MovieEvent movieEvent = Add<MovieEvent>("MovieRole", movie.transform);
			movie.curRoles = movieEvent.gameObject;
			movieEvent.apple = new GameObject("Apple");
			movieEvent.apple.transform.parent = movie.transform;
			movieEvent.monkey = new GameObject("KingOfMonkey");
			movieEvent.monkey.transform.parent = movie.transform;
			movieEvent.GuangTouWeapon = new GameObject[0];
			movie.monkeyAni = movieEvent.monkey.AddComponent<Animator>();

			game.GameCamera = camera;
			game.preMovie = movie;
			game.gameScene = movie.gameObject;
			// This one array is also handed to fire.bullet below, so the two managers see the same
			// three prefabs in the order stone, bullet, grass.
			game.bullet = new[] { prefab["Stone"], prefab["Bullet"], prefab["GrassHaystack"] };
			// Entry 0 has no tables. Entry 1 holds the level 7 table and then the level 17 table.
			game.npcBathManager = new[]
			{
				new npcBathManListVO { npcBathManList = new GameObject[0] },
				new npcBathManListVO { npcBathManList = new[] { LevelWaves(r, 7, prefab).gameObject, BossWaves(r, 17, prefab).gameObject } },
			};

			npc.player = p;
			npc.maxNpc = 3;
			npc.minNpc = 1;
			npc.min0ToMinTime = 0.3f;
			npc.npcDelayInitTime = 0.5f;
			npc.lastMonsterCount = 2;
			npc.npcInitTrans = spawn;
			npc.roadLeft1 = new List<Transform>();
			npc.roadRight1 = new List<Transform>();
			npc.roadMiddle = new List<Transform>();
			npc.preFrontDistance = 4;
			// The tutorial table is NpcManager's own, separate from game.npcBathManager.
			npc.npcGenBatch = TutorialWaves(r, prefab);
			npc.curNpcGenBath = new NPCGenrateBatch();
			npc.nextBatchWaitTime = 0.5f;
			npc.nextBatchCountTime = 3;
			// These are the same positions as SpawnLeft1 and SpawnRight1, but as separate
			// transforms.
			npc.twoPointGenerateNpc = new[] { Point("SpawnPointA", p, 3, 0, -30), Point("SpawnPointB", p, -3, 0, -30) };
			npc.lastBathTime = 1;
			npc.playerHurtPoint = hurtPoint;
			// There is one flag per hurt point, matching hurtPoint's length of 2. The mouse and
			// controller hitBoxEnable arrays have the same length.
			npc.isHurtPointClear = new bool[2];
			npc.enableToHitByFinger = new bool[2];
			npc.normolTransFormInitTrans = Point("NormolInit", p, 0, 0, -30);
			npc.bossCarTransFormInitTrans = Point("BossCarInit", p, 0, 0, -20);
			npc.normolNpcTrans = Point("NormolNpc", p, 0, 0, -30);

			fire.bullet = game.bullet;
			fire.bulletCount = new int[3];
			fire.player = p;
			// A throw starts at FirePoint; the others mark the lanes (a bullet stops drifting at its
			// lane's x), on the road 10 behind the car, where a swipe ending over one aims down its lane.
			fire.firePoint = new Transform[9];
			// Index i pairs with LaneNames[i] and LaneX[i]: for example, firePoint[2] is
			// FirePointRoadLeft2 at (6, -1, -10). Index 0 is named plain FirePoint.
			for (int i = 0; i < 9; i++)
				fire.firePoint[i] = Point(i == 0 ? "FirePoint" : "FirePoint" + LaneNames[i], p, LaneX[i], -1, -10);
			// Index 0 is then moved off the road to the throw start, just behind and above the
			// car, so the middle lane has no marker on the road.
			fire.firePoint[0].localPosition = new Vector3(0, 0.5f, -1.5f);
			// There are nine speeds, one per fire point index: 10 for the throw start and 8 for
			// each lane.
			fire.horSpeed = new float[] { 10, 8, 8, 8, 8, 8, 8, 8, 8 };
			fire.maxVSpeed = 30;
			fire.minVSpeed = 10;
			fire.hitParticlePosition = hurtPoint;
			// Two particle systems from the same HitEffect prefab, one for each hurt point.
			fire.hitParticle = new[] { prefab["HitEffect"].GetComponent<ParticleSystem>(), prefab["HitEffect"].GetComponent<ParticleSystem>() };
			fire.BossBulletFallPoint = new List<Transform> { Point("RockFallPoint", p, 0, 0, -1) };
			fire.hammer = prefab["HeldItem"];
			fire.QTEHurtBossValue = 60;

			road.roadGameObjectTag = new[] { prefab["Road"] };
			// Road pieces start 40 behind the root, and four of them are used. The pool object
			// sits at the root's origin.
			road.StartPoint = Point("RoadStart", r, 0, 0, -40);
			road.roadPool = Point("RoadPool", r, 0, 0, 0);
			road.Player = p;
			road.roadCount = 4;
			road.road = new List<GameObject>();

			sound.soundResouse = prefab["SoundSource"];
			// One empty clip is shared by every sound field.
			AudioClip clip = new AudioClip();
			sound.bossTigerShout = sound.boossTigerBigShout = sound.bossCarDead = sound.boomBoom = sound.boomThrough = clip;
			sound.hitNpcByFinger = sound.grassHitNpc = sound.helpMoveSound = sound.helpPointSound = sound.PlayerSound = clip;
			sound.KingOfMonkeySound = sound.ALotOfCoin = clip;

			// Thirteen prefabs are pooled, with initCount 3 each. HeldItem is the only loaded
			// prefab left out.
			pool.objectPrefab = new List<GameObject>
			{
				prefab["Stone"], prefab["Bullet"], prefab["GrassHaystack"], prefab["BoomBox"], prefab["Monkey"], prefab["BossRock"],
				prefab["BossRockBullet"], prefab["Road"], prefab["MovieRoad"], prefab["HitEffect"], prefab["BoomEffect"],
				prefab["SoundSource"], prefab["CoinBoom"],
			};
			// The pool's parent sits 1000 units below the scene.
			pool.prefabPool = Point("PrefabPool", r, 0, -1000, 0);
			pool.initCount = 3;

			// BuildUI runs while the root is still inactive. Its UI root is not parented to root,
			// so it needs its own SetActive(true).
			GameObject ui = BuildUI(player, npc, hurtPoints, camera);
			root.SetActive(true);
			ui.SetActive(true);
		}

		// ---- the UI ----
		static GameObject BuildUI(AvatarPlayer player, NpcManager npc, HurtPoints hurtPoints, Camera camera)
		{
			GameObject ui = new GameObject("BossUI");
			// Inactive for the same reason as the scene root: it wakes with its fields set when
			// Build activates it last.
			ui.SetActive(false);
			ui.AddComponent<UIRoot>();
			ui.AddComponent<UIPanel>();
			Transform u = ui.transform;
			Add<PortUI>("PortUI", u);

			GameObject deadPanel = Widget<UISprite>("DeadPanel", u).gameObject;
			// The tween is added before the panel is hidden, so the player's deadTween points at a
			// component on an inactive object until death shows it.
			player.deadTween = new UITweener[] { deadPanel.AddComponent<TweenScale>() };
			player.deadUITween = deadPanel;
			deadPanel.SetActive(false);
			npc.firstHelpPanel = Widget<UILabel>("FirstHelpPanel", u).gameObject;
			npc.firstHelpPanel.SetActive(false);
			Widget<UIPanel>("BloodPanel", u);
			// The lock sprites are ordered left then right, as with the hurt points.
			hurtPoints.lockSprite = new[] { Lock("LockLeft", u), Lock("LockRight", u) };

			// The QTE: one list of one button, made from the QTESprite prefab at start.
			QTE qte = Add<QTE>("QTE", u);
			qte.QTEStartTime = 0.2f;
			qte.QTEKeepTime = 1.5f;
			// Only the first list slot is filled, and maxQTEList is 1 to match.
			qte.maxQTEList = 1;
			qte.timeScaleValue = 0.5f;
			QTEButtonList list = Add<QTEButtonList>("QTEList1", qte.transform);
			list.qteButton = new[] { new GameObject("Key0") };
			list.qteButton[0].transform.parent = list.transform;
			list.hideTime = 3;
			list.gameObject.SetActive(false);
			qte.hitKeyListOne = new[] { list };
			// The four other list slots share one empty array.
			qte.hitKeyListTwo = qte.hitKeyListThree = qte.hitKeyListFour = qte.hitKeyListFive = new QTEButtonList[0];
			// player.transform.parent is the scene root, so the inactive button holder ends up
			// under it.
			qte.QTESprite = QTESprite(player.transform.parent);

			MouseControl mouse = Add<MouseControl>("MouseControl", u);
			mouse.camera = camera;
			mouse.maxSlideDistance = 0.5f;
			mouse.minSlideDistance = 0.1f;
			mouse.hitBoxEnable = new bool[2];
			mouse.forbidScreen = 0.05f;
			GameController controller = Add<GameController>("GameController", u);
			controller.camera = camera;
			controller.hitBoxEnable = new bool[2];

			WeaponUI weapons = Add<WeaponUI>("WeaponUI", u);
			weapons.tweenP = weapons.gameObject.AddComponent<TweenPosition>();
			weapons.ChooseParticle = Widget<UISprite>("ChooseParticle", weapons.transform).gameObject;
			weapons.weaponButton = new WeaponButton[3];
			for (int i = 0; i < 3; i++)
			{
				WeaponButton button = Widget<WeaponButton>("Weapon" + i, weapons.transform);
				// The three buttons sit at x -200, 0 and 200.
				button.transform.localPosition = new Vector3(-200 + 200 * i, 0, 0);
				button.gameObject.AddComponent<BoxCollider>();
				// NGUI delivers the tap to UIButton only through the collider added above, and the
				// tap then calls ChooseThisWeapon. The button's index i becomes its weaponKind.
				EventDelegate.Add(button.gameObject.AddComponent<UIButton>().onClick, button.ChooseThisWeapon);
				button.weaponKind = (Weapon)i;
				button.weaponCount = Widget<UILabel>("Count", button.transform);
				button.cdSprite = Widget<UISprite>("CD", button.transform);
				button.twa = button.gameObject.AddComponent<TweenAlpha>();
				button.tws = button.gameObject.AddComponent<TweenScale>();
				weapons.weaponButton[i] = button;
			}

			BathNum bath = Add<BathNum>("BathNum", u);
			bath.bossSlider = Widget<UISlider>("BossSlider", bath.transform);
			bath.curBathSprite = Widget<UISprite>("CurBath", bath.transform);
			bath.attBathSprite = Widget<UISprite>("AttBath", bath.transform);
			bath.ruleSkick = Widget<UISprite>("RuleStick", bath.transform).gameObject;
			bath.twp = bath.gameObject.AddComponent<TweenPosition>();
			bath.addValue = 1;

			BeginnerHelp help = Add<BeginnerHelp>("BeginnerHelp", u);
			help.pointUp = Widget<UISprite>("PointUp", help.transform);
			help.pointDown = Widget<UISprite>("PointDown", help.transform);
			help.curPoint = Widget<UISprite>("Point", Widget<UIWidget>("Hand", help.transform).transform);
			help.dirction = Widget<UISprite>("Direction", help.transform);
			help.pointUp.spriteName = "hand_up";
			help.pointDown.spriteName = "hand_down";

			SoldItem sold = Add<SoldItem>("SoldItem", u);
			// SoldItem reuses the beginner help's hand sprites rather than making its own.
			sold.pointUp = help.pointUp;
			sold.pointDown = help.pointDown;
			sold.curPoint = Widget<UISprite>("Point", sold.transform);
			sold.bulletButton = new GameObject[3];
			sold.weaponButtonSprite = new TweenScale[3];
			sold.SoldItemItem = new SoldItemItem[3];
			sold.infomationAdvace = new GameObject[0];
			for (int i = 0; i < 3; i++)
			{
				// Entry i refers to weapon button i and its scale tween, so the two arrays keep
				// the button order.
				sold.bulletButton[i] = weapons.weaponButton[i].gameObject;
				sold.weaponButtonSprite[i] = weapons.weaponButton[i].tws;
				SoldItemItem item = Widget<SoldItemItem>("Sold" + i, sold.transform);
				item.uiTweenScale = item.gameObject.AddComponent<TweenScale>();
				sold.SoldItemItem[i] = item;
			}

			ProvideBathLable banner = Add<ProvideBathLable>("ProvideBathLable", u);
			banner.bathLable = Widget<UIWidget>("BathLable", banner.transform).gameObject;
			TweenScale bannerTween = banner.bathLable.AddComponent<TweenScale>();
			// When the banner's scale tween finishes, it calls HideBathLable.
			EventDelegate.Add(bannerTween.onFinished, banner.HideBathLable);
			banner.normolProvide = Widget<UILabel>("NormolProvide", banner.bathLable.transform).gameObject;
			banner.normolProvide.GetComponent<UILabel>().text = "Wave";
			banner.normolProvide.SetActive(false);
			banner.bossProvide = Widget<UILabel>("BossProvide", banner.bathLable.transform).gameObject;
			banner.bossProvide.GetComponent<UILabel>().text = "Boss";
			banner.bossProvide.SetActive(false);
			// The banner starts on the wave label. The boss label is the other choice.
			banner.provideTextLable = banner.normolProvide;
			return ui;
		}

		// The QTE button prefab: QTE's button lists make their buttons from it; a tap hits it.
		static GameObject QTESprite(Transform r)
		{
			GameObject holder = new GameObject("Prefabs");
			holder.transform.parent = r;
			// Keeping the holder inactive keeps the button from showing or taking taps. It serves
			// only as the object QTE's lists copy.
			holder.SetActive(false);
			QTEButton button = Widget<QTEButton>("QTEButton", holder.transform);
			button.gameObject.AddComponent<BoxCollider>();
			EventDelegate.Add(button.gameObject.AddComponent<UIButton>().onClick, button.HitKeyEnable);
			button.backGroundTA = Widget<UISprite>("BackGround", button.transform).gameObject.AddComponent<TweenAlpha>();
			button.forwardGroundTA = Widget<UISprite>("ForwardGround", button.transform).gameObject.AddComponent<TweenAlpha>();
			button.uilabTA = Widget<UILabel>("Label", button.transform).gameObject.AddComponent<TweenAlpha>();
			button.backGroundTR = button.backGroundTA.gameObject.AddComponent<TweenRotation>();
			button.forwardGroundTR = button.forwardGroundTA.gameObject.AddComponent<TweenRotation>();
			button.allTween = new[] { button.gameObject.AddComponent<TweenScale>() };
			return button.gameObject;
		}

		// ---- the wave tables, by the boss war level entered on the map ----
		// Level 7: two waves of monkeys, then the rock boss. lastMonsterCount 2 lets a wave's timer run once at most two monkeys of the waves so far
		// are left.
		static NpcBathManager LevelWaves(Transform r, int curNum, Dictionary<string, GameObject> prefab)
		{
			NpcBathManager waves = Add<NpcBathManager>("NpcBathManager" + curNum, r);
			waves.gameObject.SetActive(false);
			waves.curNum = curNum;
			waves.npcGenBatch = new[]
			{
				Wave(1, prefab["Monkey"], 2, EnermyKind.NORMOL, Weapon.STONE),
				Wave(2, prefab["Monkey"], 2, EnermyKind.NORMOL, Weapon.DoubleBullet),
				Wave(3, prefab["BossRock"], 1, EnermyKind.BOSSROCK, Weapon.STONE),
			};
			// The boss is the third wave, index 2, and is marked as the table's last.
			waves.npcGenBatch[2].isLastBath = true;
			return waves;
		}

		// Level 17: the rock boss alone.
		static NpcBathManager BossWaves(Transform r, int curNum, Dictionary<string, GameObject> prefab)
		{
			NpcBathManager waves = Add<NpcBathManager>("NpcBathManager" + curNum, r);
			waves.gameObject.SetActive(false);
			waves.curNum = curNum;
			waves.npcGenBatch = new[] { Wave(1, prefab["BossRock"], 1, EnermyKind.BOSSROCK, Weapon.STONE) };
			// The single boss wave is both the first and the last.
			waves.npcGenBatch[0].isLastBath = true;
			return waves;
		}

		// The first play's tutorial: one monkey.
		static NpcBathManager TutorialWaves(Transform r, Dictionary<string, GameObject> prefab)
		{
			NpcBathManager waves = Add<NpcBathManager>("TutorialWaves", r);
			waves.gameObject.SetActive(false);
			waves.npcGenBatch = new[] { Wave(1, prefab["Monkey"], 1, EnermyKind.NORMOL, Weapon.STONE) };
			return waves;
		}

		static NPCGenrateBatch Wave(int bathNum, GameObject enemy, int count, EnermyKind kind, Weapon sold)
		{
			NPCGenrateBatch wave = new NPCGenrateBatch
			{
				bathNum = bathNum,
				npcCount = new List<NPCGenrateBoCiVONumber> { new NPCGenrateBoCiVONumber { npcEnermy = enemy, count = count } },
				minChangeRoadTime = 2, maxChangeRoadTime = 4,
				minGenerateTime = 0.5f, maxGenerateTime = 1,
				normol = new List<GameObject>(), sir = new List<GameObject>(), bossRock = new List<GameObject>(), bossCar = new List<GameObject>(),
				showSoldWeapon = sold,
			};
			// NORMOL fills the normal list and count. Every other kind goes to the rock boss list.
			// For example, Wave(3, BossRock, 1, BOSSROCK, STONE) gives maxNpcBossRockCount 1 and
			// bossRock = [BossRock], while normol, sir and bossCar stay empty.
			if (kind == EnermyKind.NORMOL)
			{
				wave.maxNpcNormolCount = count;
				wave.normol.Add(enemy);
			}
			else
			{
				wave.maxNpcBossRockCount = count;
				wave.bossRock.Add(enemy);
			}
			return wave;
		}

		// ---- the pool's prefabs, with the values their inspectors hold ----
		static Dictionary<string, GameObject> LoadPrefabs()
		{
			Dictionary<string, GameObject> prefab = new Dictionary<string, GameObject>();
			foreach (string name in new[] { "Stone", "Bullet", "GrassHaystack", "BoomBox", "Monkey", "BossRock", "BossRockBullet", "Road", "MovieRoad", "HitEffect", "BoomEffect", "SoundSource", "CoinBoom", "HeldItem" })
				prefab[name] = Resources.Load<GameObject>("Boss/" + name);
			Transform road = prefab["Road"].transform;
			for (int i = 0; i < LaneNames.Length; i++)
			{
				// The Road prefab must have a child named after each lane, or lane is null here
				// and this throws.
				Transform lane = road.Find(LaneNames[i]);
				// This changes the loaded prefab itself, so each Road made from it afterwards
				// carries these positions. The width of 3 matches the 3-unit lane spacing.
				lane.localPosition = new Vector3(LaneX[i], -1.5f, 20);
				lane.localScale = new Vector3(3, 1, 40);
			}
			return prefab;
		}

		// ---- helpers (Add and Point: RunScene's) ----
		static T Widget<T>(string name, Transform parent) where T : Component
		{
			T c = Add<T>(name, parent);
			// The component takes its parent's layer, so a chain of Widget calls keeps the layer
			// of the object the chain started from.
			c.gameObject.layer = parent.gameObject.layer;
			return c;
		}

		static BoxCollider Box(string name, Transform parent, float x, float y, float z, Vector3 size)
		{
			BoxCollider box = Point(name, parent, x, y, z).gameObject.AddComponent<BoxCollider>();
			// Triggers report overlaps without blocking the car or the enemies.
			box.isTrigger = true;
			box.size = size;
			return box;
		}

		static GameObject Lock(string name, Transform parent)
		{
			GameObject lockSprite = Widget<UISprite>(name, parent).gameObject;
			lockSprite.AddComponent<TweenScale>();
			lockSprite.SetActive(false);
			return lockSprite;
		}

		static ModelControl Wood(string name, Transform parent)
		{
			ModelControl wood = Add<ModelControl>(name, parent);
			wood.ani = wood.gameObject.AddComponent<Animator>();
			// Wood pieces carry empty bullet and controller arrays, not null ones.
			wood.bullet = new AvatarBulletModel[0];
			wood.aniController = new RuntimeAnimatorController[0];
			return wood;
		}

		static RuntimeAnimatorController[] Controllers(int n)
		{
			RuntimeAnimatorController[] controllers = new RuntimeAnimatorController[n];
			for (int i = 0; i < n; i++)
				controllers[i] = new RuntimeAnimatorController();
			return controllers;
		}
	}
}
