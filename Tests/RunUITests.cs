using AndroidStubs;
using Launcher;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The run's screens (010_part) over the endless run (scene 2), from the home screen
	/// (RunTests.StartRun): the HUD's props and skills, the pause page, the revive page and the game
	/// over, the buys a run offers, the new player's tutorial and the story dialogue.
	/// </summary>
	public class RunUITests
	{
		const string Hud = "UI Root/BearGameRunPanel/";

		static GameObject Panel(string name)
		{
			return UIManager.instance.GetPanel(name);
		}

		static int Count(ItemID id)
		{
			return ItemManager.instance.GetItem(id).Count;
		}

		[Fact]
		public void The_props_come_from_their_items_the_privilege_count_or_diamonds_and_with_none_left_the_buy_prompt_asks_unpaid()
		{
			Isolated.Run(() =>
			{
				Session game = RunTests.StartRun(3);
				ItemManager.instance.AddItem(ItemID.MAGNET, 1);
				ItemManager.instance.AddItem(ItemID.DIAMOND, 20);
				Privilege privilege = PrivilegeManage.instance.getPrivilegeAward();
				privilege.shildNum = 1;
				PrivilegeManage.instance.setPrivilegeAward(privilege);
				game.Do("wait 5");
				Assert.Equal("1", GameRunUI.instance.magnetNum.text);
				Assert.Equal("1", GameRunUI.instance.shieldNum.text);

				game.Do("click " + Hud + "rlProps/MagnetButton");
				Assert.True(PlayerControl.Instance.character.isMagnet);
				Assert.Equal(0, Count(ItemID.MAGNET));
				Assert.Equal("0", GameRunUI.instance.magnetNum.text);

				game.Do("click " + Hud + "rlProps/ShieldButton");
				Assert.True(PlayerControl.Instance.character.isShield);
				Assert.Equal(0, PrivilegeManage.instance.getPrivilegeAward().shildNum);

				// No double coins: 20 diamonds buy four, and one is used.
				game.Do("click " + Hud + "rlProps/DoubleCoinButton");
				Assert.True(LTUIInterface.instance.mInf.isDoubleCoin());
				Assert.Equal(0, Count(ItemID.DIAMOND));
				Assert.Equal(3, Count(ItemID.DOUBLE_COIN));
				Assert.Equal("3", GameRunUI.instance.doublecoinNum.text);

				// Nothing left to pay with: the diamond offer, which the billing answers unpaid.
				game.Do("click " + Hud + "rlProps/MagnetButton");
				Assert.True(Panel(BuyDiamondUI.Name).activeSelf);
				game.Do("click UI Root/BuyDiamondUI/BuyButton");
				game.Do("wait 0.5");
				Assert.Single(PaymentJoy.Charges);
				Assert.False(Panel(BuyDiamondUI.Name).activeSelf);
				Assert.Equal(0, Count(ItemID.DIAMOND));
				Assert.Equal(0, Count(ItemID.MAGNET));
				Assert.Equal(GameState.Running, Master.GameState);
			});
		}

		[Fact]
		public void The_mount_and_equipment_skills_work_and_show_their_cooldowns()
		{
			Isolated.Run(() =>
			{
				// The first mount and the role's own equipment, got before the run's scene is built.
				Session game = RunTests.StartRun(3);
				ItemManager.instance.AddItem(930, 1);
				RiderManager.instance.curRiderId = 930;
				ItemManager.instance.AddItem(850, 1);
				game.Do("wait 5");

				game.Do("click " + Hud + "m_buttonRiderSkill");
				Assert.True(PlayerControl.Instance.character.isMagnet);
				Assert.True(GameRunUI.instance.m_spriteRiderSkill.fillAmount > 0.9f);
				game.Do("wait 3");
				Assert.InRange(GameRunUI.instance.m_spriteRiderSkill.fillAmount, 0.5f, 0.95f);
				game.Do("click " + Hud + "m_buttonRiderSkill");
				Assert.Equal("冷却中，暂时无法使用！", GameObject.Find("UI Root/AlertTip/Label").GetComponent<UILabel>().text);

				game.Do("click " + Hud + "m_buttonEquipmentSkill");
				Assert.True(GameRunUI.instance.m_spriteEquipmentSkill.fillAmount > 0.9f);
			});
		}
	}
}
