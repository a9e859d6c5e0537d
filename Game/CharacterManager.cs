using UnityEngine;

/// <summary>
/// The racers of a prop race (besides the player): NPCs on their ships, each dressed at the start
/// (ShipsControl.npcInitShips). They greet the camera at the race's show (PlayNPCSelectAni) and run
/// from its start (characterStartRun). propSpriteNames names the buff props' icons by kind.
/// </summary>
public class CharacterManager : MonoBehaviour
{
	public static CharacterManager Instance;

	public NPCControl[] npcs = new NPCControl[0];
	public string[] propSpriteNames = new string[0];

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		foreach (NPCControl npc in npcs)
		{
			if (npc == null || npc.shipsContrl == null)
				continue;
			if (npc.characterModelCtrl == null)
				npc.characterModelCtrl = npc.GetComponentInChildren<PlayerModelController>();
			npc.shipsContrl.setCharacterContrl(npc);
			npc.shipsContrl.npcInitShips();
		}
	}

	public string getPropSpriteName(int propType)
	{
		if (propType < 0 || propType >= propSpriteNames.Length)
			return "";
		return propSpriteNames[propType];
	}

	public void PlayNPCSelectAni()
	{
		for (int i = 0; i < npcs.Length; i++)
		{
			if (npcs[i] != null && npcs[i].characterModelCtrl != null && npcs[i].characterModelCtrl.aniControl != null)
				npcs[i].characterModelCtrl.aniControl.playSelectRoleAni(i + 1);
		}
	}

	public void characterStartRun()
	{
		foreach (NPCControl npc in npcs)
		{
			if (npc != null)
				npc.StartRun();
		}
	}
}
