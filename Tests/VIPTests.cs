/*
 * Tests the VIP features inside isolated game sessions. Each test boots through Boot, which may
 * give the VIP item and raise it to a level. It then drives the screens with Session.Do commands
 * ("click", "swipe", "wait") and reads labels, sprites and item counts through the Ui helpers.
 * Purchases go through the PaymentJoy stub, which records each charge id and answers unpaid unless
 * PaidByTest is set. That answer arrives as a later message, so every purchase click is followed
 * by a short wait.
 */
using AndroidStubs;
using Launcher;
using UnityEngine;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The VIP jobs: the table, the VIP screen, its claim and purchase, revives, the upsell dialogs, VipManager2.</summary>
	public class VIPTests
	{
		/// <summary>
		/// The VIP level is the level of the VIP item; for level 0 the item is not added at all.
		/// </summary>
		static Session Boot(int vipLevel)
		{
			Session game = Session.Start();
			if (vipLevel > 0)
			{
				ItemManager.instance.AddItem(ItemID.VIP, 1);
				ItemManager.instance.UpgradeItemTo(ItemID.VIP, vipLevel);
			}
			return game;
		}

		[Fact]
		public void The_VIP_table_answers_the_other_screens_queries()
		{
			Isolated.Run(() =>
			{
				Boot(0);
				Assert.Equal(0, VIPManager.getVipLevel());
				Assert.False(VIPManager.HasVip());
				Assert.Equal("白银VIP", VIPManager.getMessage().vipName);
				Assert.True(VIPManager.hasNextLevel());
				// The table has no entry for level 4, and at level 3 hasNextLevel is false, so 3
				// is the top level.
				Assert.Null(VIPManager.getMessage(4));

				// The queries pick up an upgrade made after boot, so they read the item each time
				// they are called.
				ItemManager.instance.AddItem(ItemID.VIP, 1);
				ItemManager.instance.UpgradeItemTo(ItemID.VIP, 3);
				Assert.True(VIPManager.HasVip());
				Assert.Equal(3, VIPManager.getVipLevel());
				Assert.Equal("钻石VIP", VIPManager.getMessage().vipName);
				Assert.Equal(102, VIPManager.getMessage(2).bindItemId);
				Assert.False(VIPManager.hasNextLevel());
				Assert.True(VIPManager.hasNextLevel(2));
			});
		}

		[Fact]
		public void The_VIP_screen_pages_by_swipes_through_owned_levels_and_one_ahead()
		{
			Isolated.Run(() =>
			{
				Session game = Boot(1);
				// At level 1 the page lists two rewards: rewards0 and rewards1 exist, and rewards2
				// does not.
				VIPUI.Show();
				Assert.Equal("白银VIP", Text("VIPUI/labLevel"));
				Assert.Equal("x1000", Text("VIPUI/rewards0/labNum"));
				Assert.Equal("coin", Sprite("VIPUI/rewards0/spLogo"));
				Assert.Equal("x10", Text("VIPUI/rewards1/labNum"));
				Assert.Null(Find("VIPUI/rewards2"));
				Assert.Equal("白银舵手", Text("VIPUI/m_labelTitle"));
				Assert.Equal("金币+5%\n分数+5%", Text("VIPUI/labDesc"));
				Assert.Equal("grade_C", Sprite("VIPUI/spLevel"));
				Assert.Equal("领 取", Text("VIPUI/CollectButton/labBtn"));

				// From the owned level 1, one left swipe reaches level 2 and changes the button's
				// text; a second left swipe stays on level 2, so the screen reaches only one level
				// past the owned one.
				game.Do("swipe left");
				game.Do("wait 0.5");
				Assert.Equal("黄金VIP", Text("VIPUI/labLevel"));
				Assert.Equal("x2000", Text("VIPUI/rewards0/labNum"));
				Assert.Equal("黄金舵手", Text("VIPUI/m_labelTitle"));
				Assert.Equal("升 级", Text("VIPUI/CollectButton/labBtn"));
				game.Do("swipe left");
				game.Do("wait 0.5");
				Assert.Equal("黄金VIP", Text("VIPUI/labLevel"));

				// Swiping right goes back to level 1 and stops there.
				game.Do("swipe right");
				Assert.Equal("白银VIP", Text("VIPUI/labLevel"));
				game.Do("swipe right");
				Assert.Equal("白银VIP", Text("VIPUI/labLevel"));
			});
		}

		[Fact]
		public void Todays_VIP_reward_is_granted_once_a_day()
		{
			Isolated.Run(() =>
			{
				Session game = Boot(1);
				VIPUI.Show(1);
				// Claiming level 1 adds 1000 of item 2 and 10 of item 1, which match the page's
				// x1000 and x10. The claim logs a button id and then moves the screen to the level
				// 2 page.
				game.Do("click UI Root/VIPUI/CollectButton");
				Assert.Equal(1000, Count(2));
				Assert.Equal(10, Count(1));
				Assert.Equal("金币 x 1000\n钻石 x 10", Text("AlertTip/Label"));
				Assert.Contains("SendDebugLog False 19", LogSender.Sent);
				Assert.Equal("黄金VIP", Text("VIPUI/labLevel"));

				// When the screen is reopened on the same day, the button shows the claimed text,
				// the second click only raises an alert, and the count stays at 1000.
				VIPUI.Show(1);
				Assert.Equal("已领取", Text("VIPUI/CollectButton/labBtn"));
				game.Do("click UI Root/VIPUI/CollectButton");
				Assert.Equal("今日奖励已领取!", Text("AlertTip/Label"));
				Assert.Equal(1000, Count(2));
			});
		}

		[Fact]
		public void Buying_the_next_level_on_the_VIP_screen_fails_unpaid_and_grants_level_and_bound_item_when_paid()
		{
			Isolated.Run(() =>
			{
				Session game = Boot(1);
				VIPUI.Show(2);
				// On the level 2 page the button buys that level, with charge "21". While unpaid,
				// it changes neither the level nor item 102, which is level 2's bindItemId.
				game.Do("click UI Root/VIPUI/CollectButton");
				game.Do("wait 0.1");
				Assert.Equal(new[] { "21" }, PaymentJoy.Charges);
				Assert.Contains("SaveIntentPayInfo OPENVIP 803 2 -1 VIP面板 ", LogSender.Sent);
				Assert.Equal("购买VIP失败！", Text("AlertTip/Label"));
				Assert.Equal(1, VIPManager.getVipLevel());
				Assert.Equal(0, Count(102));

				PaymentJoy.PaidByTest = true;
				// A paid charge raises the level to 2 and adds item 102 at level 2, along with
				// 2000 of item 2. A second alert follows once 1.5 seconds have passed.
				game.Do("click UI Root/VIPUI/CollectButton");
				game.Do("wait 0.1");
				Assert.Equal(2, VIPManager.getVipLevel());
				Assert.Equal(1, Count(102));
				Assert.Equal(2, Level(102));
				Assert.Equal("恭喜您已经升级为：黄金VIP!\n金币 x 2000\n钻石 x 20", Text("AlertTip/Label"));
				Assert.Equal(2000, Count(2));
				game.Do("wait 1.5");
				Assert.Equal("获得 黄金舵手", Text("AlertTip/Label"));
			});
		}

		[Fact]
		public void VIP_free_revives_are_the_VIP_level_per_day_apart_from_the_level_panels_count()
		{
			Isolated.Run(() =>
			{
				Boot(0);
				Assert.False(VIPManager.canResurrect());
				ItemManager.instance.AddItem(ItemID.VIP, 1);
				ItemManager.instance.UpgradeItemTo(ItemID.VIP, 2);
				System.DateTime now = System.DateTime.Now;
				// The date key has no zero padding. The value 5 saved under it does not limit VIP
				// revives: at level 2, exactly two AddResurrectd calls use them up.
				PlayerUtils.Save(now.Year + "_" + now.Month + "_" + now.Day, 5);
				Assert.True(VIPManager.canResurrect());
				VIPManager.AddResurrectd();
				Assert.True(VIPManager.canResurrect());
				VIPManager.AddResurrectd();
				Assert.False(VIPManager.canResurrect());
			});
		}

		[Fact]
		public void Both_upsell_dialogs_buy_the_next_level_through_the_billing_sdk_once_a_tap()
		{
			Isolated.Run(() =>
			{
				Session game = Boot(0);
				UI_VIPPurchasePanel.Show("白银VIP");
				Assert.Equal("[77574D]您当前未获得该特权，\n是否升级为[-][D90303]白银VIP[-][77574D]?[-]", UI_VIPPurchasePanel.instance.message.text);
				// An unpaid tap on the first dialog charges "20" (level 1) and leaves the player
				// without VIP.
				game.Do("click UI Root/VIPPurchasePanel/UI_VIPPurchasePanel/BuyButton");
				game.Do("wait 0.1");
				Assert.Equal("购买VIP失败！", Text("AlertTip/Label"));
				Assert.False(VIPManager.HasVip());
				Assert.Equal(new[] { "20" }, PaymentJoy.Charges);

				PaymentJoy.PaidByTest = true;
				game.Do("click UI Root/VIPPurchasePanel/UI_VIPPurchasePanel/BuyButton");
				game.Do("wait 0.1");
				Assert.Equal(1, VIPManager.getVipLevel());
				Assert.Equal("恭喜您已经升级为：白银VIP!", Text("AlertTip/Label"));
				Assert.Null(Find("VIPPurchasePanel"));

				// PaidByTest is still set, so this dialog's tap buys level 2 with charge "21" and
				// closes the panel. Charges keeps every attempt in order, one per tap.
				VIPPurchaseUI.Show("黄金VIP");
				Assert.Equal("黄金VIP", VIPPurchaseUI.instance.labVipName.text);
				game.Do("click UI Root/VIPPurchasePanel/VIPPurchaseUI/BuyButton");
				game.Do("wait 0.1");
				Assert.Equal(2, VIPManager.getVipLevel());
				Assert.Null(Find("VIPPurchasePanel"));
				Assert.Equal(new[] { "20", "20", "21" }, PaymentJoy.Charges);
			});
		}

		[Fact]
		public void VipManager2_answers_time_left_and_the_daily_reward_from_the_saved_start()
		{
			Isolated.Run(() =>
			{
				Boot(1);
				// The start is saved as the ticks of a day. Three days into level 1 leaves 4 days.
				PlayerUtils.Save("Create_Vip_Time", VipHelp.getToday().AddDays(-3).Ticks.ToString());
				VipManager2 vip = new GameObject("VipManager2").AddComponent<VipManager2>();
				// Initialize reads the saved start. The later call re-reads it after the start is
				// moved back 31 days, and the level then drops to 0.
				vip.Initialize();
				Assert.Equal(1, vip.getVipLevel());
				Assert.Equal(4, vip.getVipRemainTime());
				Assert.Equal("终身", vip.getVIPShowMessage(3).time);
				Assert.True(vip.isTodayCanGetDailyReward());
				// getDailyReward grants the reward itself, adding 500 of item 2, which is why the
				// day's reward is then no longer available.
				Assert.Equal(500, vip.getDailyReward()[0].Count);
				Assert.Equal(500, Count(2));
				Assert.False(vip.isTodayCanGetDailyReward());

				// levelUp resets the time left to 30 days and makes the daily reward available
				// again on the same day.
				vip.levelUp();
				Assert.Equal(30, vip.getVipRemainTime());
				Assert.True(vip.isTodayCanGetDailyReward());

				PlayerUtils.Save("Create_Vip_Time", VipHelp.getToday().AddDays(-31).Ticks.ToString());
				vip.Initialize();
				Assert.Equal(0, vip.getVipLevel());
			});
		}
	}
}
