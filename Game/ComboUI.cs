using System;
using UnityEngine;

/// <summary>
/// The run HUD's combo display (GameRunUI.ShowCombo): the normal combo with its kind and reward
/// logos and two rows of digits, and the star combo with its own two rows.
/// </summary>
[Serializable]
public class ComboUI
{
	public GameObject rlNormalContent;
	public GameObject rlStarContent;
	public UISprite spLogo;
	public UISprite spRewardLogo;
	public Transform traLine1NumContainer;
	public Transform tranLine2NumContainer;
	public Transform tranStarComboNumContainer;
	public Transform tranStarCoinNumContainer;
	public int coinNumWidth = 30;
	public int scoreNumWidth = 30;
}
