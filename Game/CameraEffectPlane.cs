using UnityEngine;

/// <summary>
/// The plane in front of the camera that carries the screen effects: the water drops CameraEffect
/// shows after a splash.
/// </summary>
public class CameraEffectPlane : MonoBehaviour
{
	public GameObject WaterDroplet;
}
