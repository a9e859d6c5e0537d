using UnityEngine;

/// <summary>
/// The runner's side of the UI's bridge (UIInterface, installed by ProjectControl): it pauses and
/// resumes the run (Master.GameState, with the time scale), revives the player, counts the run's
/// coins (GameDataManager G_ENCRYPT_COINS_ROUND), uses the skills and props the run screen's buttons
/// ask for through the player's SkillControl and SkillManager, rebuilds the role after an upgrade,
/// skips the intro, reports the roads' loading, ranks the player among the red envelope racers, and
/// plays the menu models' animations (StartSceneCtrl's role and pet).
/// </summary>
public class RowingUIGameInterface : UIInterface
{
	// The state and time scale saved by SaveGameStateAndPause, for ReverseGameState.
	private GameState savedState = GameState.Running;
	private float savedTimeScale = 1f;

	// The red envelope racers: how fast each gathers money (yuan a minute) and its head (a role item).
	private static readonly float[] racerRates = { 6f, 4f, 2.5f };
	private static readonly int[] racerHeads = { 101, 102, 103 };

	public bool UseRoleSkill(int skillId, bool release)
	{
		return SkillManager.Instance != null && SkillManager.Instance.UseRoleSkill(release, skillId);
	}

	/// <summary>Rides the mount's skill when the player has a mount and may ride here.</summary>
	public bool UseDriverSkill(int skillId)
	{
		PlayerControl player = PlayerControl.Instance;
		if (player == null || SkillManager.Instance == null || !SkillManager.Instance.canUseSkill)
			return false;
		if (!player.skillControl.canUseDriver() || !player.skillControl.skillCanUse())
			return false;
		SkillManager.Instance.UseDriverSkill(skillId, player);
		return true;
	}

	/// <summary>Uses the prop while the run is on; cdTime gets its time with bonuses.</summary>
	public bool UseProp(PropType type, ref float cdTime)
	{
		if (!IsGameRunState() || SkillManager.Instance == null)
			return false;
		cdTime = SkillManager.Instance.UseProp(type);
		return true;
	}

	/// <summary>The buff prop the player holds takes effect.</summary>
	public void UseBufferProp()
	{
		PlayerControl player = PlayerControl.Instance;
		if (player == null || !player.characterData.canUseBufferItem())
			return;
		BuffPropInfo buff = player.characterData.buffInfo;
		player.characterData.buffInfo = null;
		GameEventDispatcher.dispatcherEvent(player, new UsePetSkillEvent((SkillType)buff.type, buff.duration > 0f ? buff.duration : 5f));
	}

	/// <summary>The red envelope bomb: the obstacles ahead are cleared for a moment.</summary>
	public void UseRedPaperProp()
	{
		if (PlayerControl.Instance != null)
			GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new UsePetSkillEvent(SkillType.CLEANOBSTACLE, 1f));
	}

	public bool setRelay(bool flag)
	{
		return PlayerControl.Instance != null && PlayerControl.Instance.PlayerRelay(flag);
	}

	public bool isDoubleCoin()
	{
		return PlayerControl.Instance != null && PlayerControl.Instance.skillControl.isDoubleCoin;
	}

	/// <summary>The run's coins grow; the HUD's counter hears of it (G_CollectionCoinEvent).</summary>
	public void addCoin(int num)
	{
		GameDataManager.addVal(G_DataType.G_ENCRYPT_COINS_ROUND, num);
		GameEventDispatcher.dispatcherEvent(this, new GameEvent("G_CollectionCoinEvent"));
	}

	public int getPlayerSingleRoundCurrencyWithoutEncode()
	{
		return GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND);
	}

	/// <summary>
	/// The four rows of the red envelope race: the three racers, then the player (the run's amount,
	/// EndlessRun). Each row: its place (0 first), its money, its head's item.
	/// </summary>
	public int[][] getRankInfo()
	{
		int[] money = new int[4];
		for (int i = 0; i < racerRates.Length; i++)
			money[i] = (int)(racerRates[i] * DynamicData.RunTime / 60f);
		money[3] = GameDataManager.getVali(G_DataType.EndlessRun, 0);
		int[][] rows = new int[4][];
		for (int i = 0; i < 4; i++)
		{
			int place = 0;
			for (int j = 0; j < 4; j++)
			{
				if (money[j] > money[i] || (money[j] == money[i] && j < i))
					place++;
			}
			rows[i] = new int[] { place, money[i], i < 3 ? racerHeads[i] : RoleManager.instance.curRoleID };
		}
		return rows;
	}

	/// <summary>After an upgrade in a run, the player's role is built again with its new level.</summary>
	public void createRoadAndRole(bool isUpgrade)
	{
		if (isUpgrade && PlayerControl.Instance != null && PlayerControl.Instance.shipsContrl != null)
			PlayerControl.Instance.shipsContrl.UpgradeRoleInGame();
	}

	public bool PauseGame()
	{
		if (!IsGameRunState())
			return false;
		SaveGameStateAndPause();
		return true;
	}

	public void ResumeGame()
	{
		Master.GameState = GameState.Running;
		Time.timeScale = 1f;
	}

	public void SaveGameStateAndPause()
	{
		savedState = Master.GameState;
		savedTimeScale = Time.timeScale;
		Master.GameState = GameState.Pause;
		Time.timeScale = 0f;
	}

	public void ReverseGameState()
	{
		Master.GameState = savedState;
		Time.timeScale = savedTimeScale;
	}

	public bool IsGameRunState()
	{
		return Master.GameState == GameState.Running;
	}

	/// <summary>A paid revival: the player lives again and the run goes on.</summary>
	public void Resurrection()
	{
		Time.timeScale = 1f;
		if (PlayerControl.Instance != null)
			PlayerControl.Instance.Resurrection(true);
	}

	public float getLoadAssetPercent()
	{
		return AssetManager.instance != null ? AssetManager.instance.progress : 0f;
	}

	/// <summary>Skips the intro film: the run starts now.</summary>
	public void overCg()
	{
		StartCGCtrl cg = GameControl.instance != null ? GameControl.instance.startCGCtrl : null;
		if (cg == null || !cg.isPlayCG)
			return;
		cg.StopCoroutine("PlayCG");
		if (cg.anim != null)
			cg.anim.Stop();
		cg.isPlayCG = false;
		cg.StartCG();
	}

	public int getSkillItemId(int skillId)
	{
		SkillV2 skill = SkillConfigManager.getSkill(skillId);
		return skill != null ? skill.itemID : -1;
	}

	/// <summary>The cooldown of the pet's skill at its evolution level (1 ..).</summary>
	public float GetSkillCDTime(int petId, int evoLevel)
	{
		PetAttribute pet = PetManager.SharedPetManager() != null ? PetManager.SharedPetManager().GetPetAttribute(petId) : null;
		SkillV2 skill = pet != null ? SkillConfigManager.getSkill(pet.m_Config.m_SkillId) : null;
		if (skill == null)
			return 0f;
		if (evoLevel >= 1 && evoLevel <= skill.cdTimeList.Count)
			return skill.cdTimeList[evoLevel - 1];
		return skill.cdTime;
	}

	public void playHumanHello(GameObject player)
	{
		AnimatorControl ani = MenuAnimator(player);
		if (ani != null)
			ani.playOpenningShow();
	}

	/// <summary>The menu's role plays its choice animation id.</summary>
	public void PlayRoleChoiceAnima(int id)
	{
		AnimatorControl ani = MenuAnimator(StartSceneCtrl.instance != null ? StartSceneCtrl.instance.player1 : null);
		if (ani != null)
			ani.playSelectRoleAni(id);
	}

	/// <summary>The menu's pet is tapped into its choice animation.</summary>
	public void PlayChoiceAnima(int petId)
	{
		GameObject pet = StartSceneCtrl.instance != null ? StartSceneCtrl.instance.Pet : null;
		PetAnimsCtrl anims = pet != null ? pet.GetComponentInChildren<PetAnimsCtrl>() : null;
		if (anims != null)
			anims.PlayTap();
	}

	/// <summary>The menu's role asks for a pet.</summary>
	public void PlayNeedPetAni()
	{
		AnimatorControl ani = MenuAnimator(StartSceneCtrl.instance != null ? StartSceneCtrl.instance.player1 : null);
		if (ani != null)
			ani.playNeedPet();
	}

	private static AnimatorControl MenuAnimator(GameObject model)
	{
		AnimatorControl ani = model != null ? model.GetComponentInChildren<AnimatorControl>() : null;
		return ani != null && ani.animator != null ? ani : null;
	}
}
