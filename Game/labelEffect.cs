/*
 * When enabled, starts a coroutine by name that adds a child label saying no star may use skills
 * for fairness. The label copies MainUI's skill-info font, stays for 4 s, tweens up to y 1000
 * while fading over 0.5 s, and is destroyed 1 s later.
 */
using System;
using UnityEngine;
using System.Collections;

internal class labelEffect : MonoBehaviour {
	public void OnEnable()
	{
		StartCoroutine("showLabel");
	}
	private IEnumerator showLabel()
	{
		UILabel label1 = NGUITools.AddChild<UILabel>(gameObject);
		label1.transform.localPosition = new Vector3(0,200,0);
		label1.ambigiousFont = MainUI.instance.m_labelSkillInfo.ambigiousFont;
		label1.fontSize = 40;
		label1.color = new Color(253,251,160,255);
		label1.SetDimensions(786,348);
		label1.overflowMethod = UILabel.Overflow.ResizeFreely;
		label1.effectStyle = UILabel.Effect.Shadow;
		label1.effectColor = new Color(161,38,255);
		label1.text = "为了公平起见\n所有明星都不可使用技能";
		yield return new WaitForSeconds(4);
		TweenPosition.Begin(label1.gameObject, 0.5f, new Vector3(0,1000,0));
		TweenAlpha.Begin(label1.gameObject, 0.5f, 0);
		yield return new WaitForSeconds(1);
		UnityEngine.Object.Destroy (label1.gameObject);
	}
}
