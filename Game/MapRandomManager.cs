using UnityEngine;

/// <summary>
/// The other map lists a level's roads can switch to (a Special entry mapID 5 picks one by number):
/// objects carrying a MapRandom each.
/// </summary>
public class MapRandomManager : MonoBehaviour
{
	public GameObject[] mapRandomList = new GameObject[0];
}
