using UnityEngine;

/// <summary>
/// The game's music and sounds: the menu and run music on one looping source, the effects on
/// another. It sits on a first-scene object kept for the whole run. Each sound is the clip
/// Resources/Music/&lt;name&gt;; a role's voice is named after the role's index. The sound switch
/// is saved ("MusicOn") and applied at once; the home screen flips LTUIInterface.IsMute beside it.
/// </summary>
public class MusicManager : MonoBehaviour
{
	const string CLIP_PATH = "Music/";
	const string MENU_BGM = "bgm_menu";
	const string GAME_BGM = "bgm_game";
	const string GAME_BGM1 = "bgm_game1";
	const string MUSIC_ON = "MusicOn";

	public static MusicManager instance;

	AudioSource bgmSource;
	AudioSource effectSource;
	string bgmName;

	void Awake()
	{
		instance = this;
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		bgmSource.playOnAwake = false;
		effectSource = gameObject.AddComponent<AudioSource>();
		effectSource.playOnAwake = false;
		ApplyMute();
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	// ---- the switch ----

	public bool IsMusicOn
	{
		get { return PlayerUtils.GetInt(MUSIC_ON, 1) == 1; }
	}

	/// <summary>Turns the sound off when it is on and on when it is off.</summary>
	public void Toogle()
	{
		PlayerUtils.Save(MUSIC_ON, IsMusicOn ? 0 : 1);
		ApplyMute();
	}

	void ApplyMute()
	{
		bool mute = !IsMusicOn;
		bgmSource.mute = mute;
		effectSource.mute = mute;
	}

	// ---- music ----

	public bool isMenuBGM()
	{
		return bgmName == MENU_BGM && bgmSource.isPlaying;
	}

	public void PlayMenuBGM()
	{
		PlayMusic(MENU_BGM);
	}

	public void PlayBGM()
	{
		PlayMusic(GAME_BGM);
	}

	public void PlayBGM1()
	{
		PlayMusic(GAME_BGM1);
	}

	public void PauseBGM()
	{
		bgmSource.Pause();
	}

	public void StopBGM()
	{
		bgmSource.Stop();
	}

	void PlayMusic(string name)
	{
		if (bgmName == name && bgmSource.isPlaying)
			return;
		bgmName = name;
		bgmSource.clip = Resources.Load<AudioClip>(CLIP_PATH + name);
		bgmSource.Play();
	}

	// ---- sounds ----

	public void PlayerSound(MusicType type) { PlaySound(type.ToString()); }
	public void PlayerRoleSound(int roleIndex, int status) { PlaySound("role_" + roleIndex + "_" + status); }
	public void PlayUpgradeRole(int roleIndex) { PlaySound("upgrade_role_" + roleIndex); }
	public void PlayUpgradeRoleMax(int roleIndex) { PlaySound("upgrade_role_max_" + roleIndex); }
	public void PlaySelectPet(int petIndex) { PlaySound("select_pet_" + petIndex); }
	public void PlayUpgradePet(int petId) { PlaySound("upgrade_pet_" + petId); }
	public void PlaySelectRider(int riderId) { PlaySound("select_rider_" + riderId); }
	public void PlayUpgradeRider(int riderId) { PlaySound("upgrade_rider_" + riderId); }
	public void PlayRoleGift() { PlaySound("role_gift"); }
	public void PlayPetGift() { PlaySound("pet_gift"); }
	public void PlayRiderGift() { PlaySound("rider_gift"); }
	public void PlayXASkin() { PlaySound("skin_xa"); }
	public void PlayZLXSkin() { PlaySound("skin_zlx"); }
	public void PlaySlogen() { PlaySound("slogen"); }
	public void PlayChangePage() { PlaySound("change_page"); }
	public void PlayGetReward() { PlaySound("get_reward"); }
	public void PlayWin() { PlaySound("win"); }
	public void PlayGameOver() { PlaySound("game_over"); }
	public void PlayHurt() { PlaySound("hurt"); }
	public void PlayDie() { PlaySound("die"); }
	public void PlayResurrect() { PlaySound("resurrect"); }
	public void PlayCoin() { PlaySound("coin"); }
	public void PlayJump() { PlaySound("jump"); }
	public void PlaySlide() { PlaySound("slide"); }
	public void PlayShift() { PlaySound("shift"); }

	void PlaySound(string name)
	{
		AudioClip clip = Resources.Load<AudioClip>(CLIP_PATH + name);
		if (clip != null)
			effectSource.PlayOneShot(clip);
	}
}
