using UnityEngine;

/// <summary>
/// The UI's test bench of the first boat models (Resources/Players/Model/Player_n, one a level
/// from 1, as the roles were levels of one boat): the boat of a level and the top one.
/// </summary>
public class LTUITest : MonoBehaviour
{
	public static LTUITest instance;

	void Awake()
	{
		instance = this;
	}

	public GameObject GetBoatModelByLevel(int level)
	{
		return Instantiate(Resources.Load(RoleModelManager.Model_PATH + "Player_" + level, typeof(GameObject))) as GameObject;
	}

	public GameObject GetMaxRoleModel()
	{
		return GetBoatModelByLevel(LTUIInterface.instance.GetRoleMaxLevel());
	}
}
