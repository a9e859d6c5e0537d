/*
 * Serializable AnimationClip entry with name, playback speed (default 1) and wrap mode.
 */
using UnityEngine;
using System;

[Serializable]
public class ObstacleAnimClip
{
	public string name;//此处的名字是不带文件夹
	public AnimationClip clip;
	public float speed=1;
	public WrapMode wrapMode=WrapMode.ClampForever;
}
