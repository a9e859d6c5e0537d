using UnityEngine;

/// <summary>
/// The base of the game's UI view components (UIBigWheelInf); its views add their own members.
/// </summary>
public class BaseUI : MonoBehaviour
{
}
