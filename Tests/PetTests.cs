/*
 * Exercises the pet system through PetManager's shared instance, ItemManager's inventory and the
 * pet panels, with each scenario inside Isolated.Run and each block calling Session.Start before
 * it touches pets. Persistence tests run two blocks over one directory from Isolated.NewDataDir:
 * the first changes pets and the second starts again and reads back what was saved. Model
 * downloads reach only bundle paths named with Isolated.Network, so tests without that call see
 * downloads fail. The static fields equipEvents, closed and downloaded collect what event
 * listeners and UI callbacks report, so the asserts can inspect it afterwards.
 */
using System;
using System.Collections.Generic;
using AndroidStubs;
using Launcher;
using UnityEngine;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The pet jobs: data, the carried pet, feeding, levelling and evolving, the pet gift, the egg, food and download panels, the model.</summary>
	public class PetTests
	{

		/// <summary>
		/// SharedPetManager is called on every access, so no manager instance is kept from one
		/// Isolated.Run block to the next.
		/// </summary>
		static PetManager Pets { get { return PetManager.SharedPetManager(); } }

		[Fact]
		public void Pet_data_loads_answers_the_lookups_and_keeps_the_pets_state()
		{
			string dir = Isolated.NewDataDir();
			Isolated.Run(() =>
			{
				Session.Start();
				PetManager pets = Pets;
				Assert.Equal(3, pets.PetCount);
				Assert.Equal("http://assets.example/u3d/pet/", pets.m_PetConfigs.ServerURL);
				PetConfig config = pets.GetPetConfig(0);
				// Index 0 holds pet id 31, and TryConvertToPetId(33) returns 2, so ids 31, 32 and
				// 33 map to indexes 0 to 2.
				Assert.Equal(31, config.m_PetId);
				Assert.Equal(10, config.m_MaxLevel);
				Assert.Equal(5, config.m_MaxEvoLevel);
				Assert.Equal("金币加成6%", pets.GetPetLevelConfig(31, 3).desc);
				Assert.Equal("技能时间+1秒", pets.GetPetEvoDescription(31, 2));
				// Evolution level 1 is a pet's starting level, and its description is empty.
				Assert.Equal("", pets.GetPetEvoDescription(31, 1));
				Assert.Equal(2, pets.TryConvertToPetId(33));
				Assert.Equal(120, pets.GetPetFoodByItemId(72).m_Exp);
				FoodPack pack = pets.GetPetFoodPack(31, 5);
				Assert.Equal(72, pack.mFood.m_ItemId);
				Assert.Equal(3, pets.GetPetFoodPack(31, 30).mCount);
				Assert.Equal(0.05f, pets.m_PetConfigs.m_PetBuffArr[0].m_InitBonus);

				PetAttribute attr = pets.GetPetAttribute(31);
				Assert.Equal(1, attr.m_EvoLevel);
				Assert.Equal(10, attr.GetEvoPrice(2));
				Assert.Equal("磁铁", attr.GetSkillDescription());
				Assert.Equal(8f, attr.GetSkillCD(2));

				ItemManager.instance.AddItem(31, 1);
				ItemManager.instance.AddItem(71, 4);
				// Each feed spends two of food item 71 and gives 100 exp. The first feed fills
				// level 1's 100 and reaches level 2 with 0 exp, and the second leaves 100 exp,
				// which the second block reads back.
				pets.FeedPet(31);
				pets.FeedPet(31);
				pets.PetLevelUpTo(32, 3);
				pets.PetEvolve(32, EvoMode.Advanced);
				// Pet 33 evolved to its maximum reloads with evolution level 5 and 600 exp.
				pets.PetEvolveToMax(33);
				pets.IsPetAtlasLoad = true;
			}, dir);
			Isolated.Run(() =>
			{
				Session.Start();
				PetManager pets = Pets;
				Assert.Equal(1, pets.GetPetAttribute(31).m_EvoLevel);
				Assert.Equal(100, pets.GetPetAttribute(31).m_Exp);
				Assert.Equal(2, Level(31));
				Assert.Equal(2, pets.GetPetAttribute(32).m_EvoLevel);
				Assert.Equal(5, pets.GetPetAttribute(33).m_EvoLevel);
				Assert.Equal(600, pets.GetPetAttribute(33).m_Exp);
				Assert.True(pets.IsPetAtlasLoad);
			}, dir);
		}

		/// <summary>
		/// Holds "previous&gt;current" pairs from each OnPetEquipChangeEvent.
		/// </summary>
		static List<string> equipEvents = new List<string>();

		[Fact]
		public void The_pet_on_the_boat_is_saved_and_each_change_is_told()
		{
			string dir = Isolated.NewDataDir();
			Isolated.Run(() =>
			{
				Session.Start();
				PetManager pets = Pets;
				GameEventDispatcher.addListener("OnPetEquipChangeEvent", (sender, evt) =>
				{
					OnPetEquipChangeEvent e = (OnPetEquipChangeEvent)evt;
					equipEvents.Add(e.prePetId + ">" + e.curPetId);
				});
				Assert.Equal(-1, pets.m_OnBoatPetId);
				pets.m_OnBoatPetId = 32;
				// Setting the id it already holds raises no event, so three assignments produce
				// two entries.
				pets.m_OnBoatPetId = 32;
				pets.m_OnBoatPetId = 33;
				Assert.Equal(new[] { "-1>32", "32>33" }, equipEvents);
			}, dir);
			Isolated.Run(() =>
			{
				// The carried pet is stored as a string under "showPetId", and this reads it
				// before Session.Start loads the pets.
				Assert.Equal("33", PlayerUtils.GetString("showPetId", "-1"));
				// Its model was never downloaded: loading the pets at the start takes it off the boat.
				Session.Start();
				Assert.Equal(-1, Pets.m_OnBoatPetId);
			}, dir);
		}

		[Fact]
		public void Feeding_gives_experience_levels_up_at_the_thresholds_and_stops_at_the_gates()
		{
			Isolated.Run(() =>
			{
				Session.Start();
				PetManager pets = Pets;
				ItemManager.instance.AddItem(31, 1);
				// The pet is owned but there is no food, so nothing changes.
				Assert.Equal(FeedResult.InsufficientFood, pets.FeedCurrentPet());

				ItemManager.instance.AddItem(71, 10);
				Assert.Equal(FeedResult.Success, pets.FeedCurrentPet());
				Assert.Equal(2, Level(31));
				Assert.Equal(0, pets.GetPetAttribute(31).m_Exp);
				// One feed took 2 of the 10 food items.
				Assert.Equal(8, Count(71));
				pets.FeedPet(31);
				Assert.Equal(100, pets.GetPetAttribute(31).m_Exp);
				pets.FeedPet(31);
				// 200 exp passes the 150 of level 2, but level 3 is the first evolution's gate: the rest is dropped.
				Assert.Equal(3, Level(31));
				Assert.Equal(0, pets.GetPetAttribute(31).m_Exp);
				// At the gate no food is spent: 8 minus two feeds of 2 leaves 4.
				Assert.Equal(FeedResult.EvoLimited, pets.FeedPet(31));
				Assert.Equal(4, Count(71));

				pets.PetEvolveToMax(31);
				// At the top level the feed is refused before any food is spent, so 4 items
				// remain.
				Assert.Equal(FeedResult.ReachToMaxLevel, pets.FeedPet(31));
				Assert.Equal(4, Count(71));
			});
		}

		[Fact]
		public void Levelling_and_evolving_spend_fragments_or_nothing_up_to_the_max()
		{
			Isolated.Run(() =>
			{
				Session.Start();
				PetManager pets = Pets;
				ItemManager.instance.AddItem(31, 1);
				// PetLevelUpTo returns the resulting level, and a target below the current level
				// leaves it at 2.
				Assert.Equal(2, pets.PetLevelUpTo(31, 2));
				Assert.Equal(2, pets.PetLevelUpTo(31, 1));
				// Evolution from level 1 needs pet level 3, so at level 2 the pet does not
				// qualify.
				Assert.Equal(EvoResult.NonQualified, pets.PetEvolve(31, EvoMode.Normal));

				pets.PetLevelUpTo(31, 3);
				// A normal evolution needs fragment item 80, and none is held yet.
				Assert.Equal(EvoResult.InsufficientPet, pets.PetEvolve(31, EvoMode.Normal));
				ItemManager.instance.AddItem(80, 3);
				Assert.Equal(EvoResult.Success, pets.PetEvolve(31, EvoMode.Normal));
				Assert.Equal(2, pets.GetPetAttribute(31).m_EvoLevel);
				// The normal evolution cost one fragment, so 3 became 2.
				Assert.Equal(2, Count(80));

				// The advanced step from evolution 2 needs level 5. Once that is reached it spends
				// no fragments, and the count stays at 2.
				Assert.Equal(EvoResult.NonQualified, pets.PetEvolve(31, EvoMode.Advanced));
				pets.PetLevelUpTo(31, 5);
				Assert.Equal(EvoResult.Success, pets.PetEvolve(31, EvoMode.Advanced));
				Assert.Equal(3, pets.GetPetAttribute(31).m_EvoLevel);
				Assert.Equal(2, Count(80));

				// The target is capped at m_MaxLevel, which is 10.
				Assert.Equal(10, pets.PetLevelUpTo(31, 99));
				Assert.Equal(EvoResult.Success, pets.PetEvolveToMax(31));
				Assert.Equal(5, pets.GetPetAttribute(31).m_EvoLevel);
				Assert.Equal(EvoResult.NonQualified, pets.PetEvolve(31, EvoMode.Advanced));
			});
		}

		[Fact]
		public void The_pet_gift_unlocks_every_pet()
		{
			Isolated.Run(() =>
			{
				Session.Start();
				PetManager pets = Pets;
				ItemManager.instance.AddItem(32, 1);
				// The gift must leave this existing pet's level of 4 as it is.
				ItemManager.instance.UpgradeItemTo(32, 4);
				Assert.False(pets.IsAllPetGot());

				pets.UnlockAllPet();
				Assert.True(pets.IsAllPetGot());
				// The missing pets are granted, and the count of each owned pet stays at 1.
				Assert.Equal(new[] { 1, 1, 1 }, new[] { Count(31), Count(32), Count(33) });
				Assert.Equal(4, Level(32));
				Assert.False(pets.isAllMaxGrade());
				for (int id = 31; id <= 33; id++)
					pets.PetLevelUpTo(id, 10);
				// isAllMaxGrade holds only once every pet is at level 10.
				Assert.True(pets.isAllMaxGrade());
			});
		}

		[Fact]
		public void The_egg_panel_charges_coins_diamonds_or_money_in_turn_and_shows_the_reward()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				// The server's switch that points a finger at the buy buttons.
				ServerData.Dynamicparams["showFinger"] = "1";
				OpenEggUI.Show(OpenEggFrom.FromLevelMap);
				OpenEggUI egg = OpenEggUI.instance;
				Assert.Equal("[ff0000]任意道具、钻石、金币和神秘礼物[-]", egg.mUIInfo.labDescNormal.text);
				Assert.True(egg.mUIInfo.rlFinger.activeSelf);
				Assert.Contains("SendDebugLog True 13", LogSender.Sent);
				// Until a super egg has been opened it costs real money (pay config 0).
				Assert.False(egg.mUIInfo.rlPaySuper.rlPrice.activeSelf);

				// Not enough coins: the coins are offered and, unpaid, nothing is granted.
				egg.OnNormalEgg();
				game.Do("wait 0.1");
				// PaymentJoy records each charge's pay config, and "1" is the offered coin
				// purchase.
				Assert.Equal(new[] { "1" }, PaymentJoy.Charges);
				Assert.Equal(0, Count(2));
				Assert.Null(Find(EggRewardUI.Name));

				PaymentJoy.PaidByTest = true;
				egg.OnNormalEgg();
				game.Do("wait 0.1");
				string collected = LogSender.Sent.FindLast(s => s.StartsWith("SendCollectInfo"));
				// The last SendCollectInfo log names the reward as "idxcount" in its third
				// space-separated token.
				string[] reward = collected.Split(' ')[2].Split('x');
				int id = int.Parse(reward[0]), n = int.Parse(reward[1]);
				// A coin reward is checked on top of 9000 coins, and any other item must hold
				// exactly the reward count.
				Assert.Equal(id == 2 ? 9000 + n : n, Count(id));
				Assert.Equal("x" + n, Text(EggRewardUI.Name + "/rlItems/item0/labCount"));
				// The second reward slot stays hidden for a single-item reward.
				Assert.False(Find(EggRewardUI.Name + "/rlItems/item0").transform.parent.GetChild(1).gameObject.activeSelf);
				Assert.Equal(Count(2).ToString(), egg.mUIInfo.labCoin.text);

				PaymentJoy.PaidByTest = false;
				egg.OnSuperEgg();
				game.Do("wait 0.1");
				// The third charge recorded is the super egg's money price, pay config 31, and
				// while it is unpaid no item 1160 or diamonds arrive.
				Assert.Equal("31", PaymentJoy.Charges[2]);
				Assert.Equal(0, Count(1160));
				Assert.Equal(0, Count(1));

				PaymentJoy.PaidByTest = true;
				int coins = Count(2);
				egg.OnSuperEgg();
				game.Do("wait 0.1");
				// After the first paid super egg its price switches to 20 diamonds.
				Assert.Equal(new[] { coins + 2000, 10 }, new[] { Count(2), Count(1) });
				Assert.Equal("x10", Text(EggRewardUI.Name + "/rlItems/item1/labCount"));
				Assert.Equal("x20", egg.mUIInfo.rlPaySuper.labPrice.text);
				Assert.Equal("diamond", egg.mUIInfo.rlPaySuper.spLogo.spriteName);

				// Too few diamonds: 70 are bought, then 20 spent.
				egg.OnSuperEgg();
				game.Do("wait 0.1");
				Assert.Equal("5", PaymentJoy.Charges[4]);
				Assert.Equal(70, Count(1));

				// For a pet, its own pack; the source sets the texts and the log type.
				OpenEggUI.Show(OpenEggFrom.Pet, 32, 80, 2);
				Assert.Equal("[ff0000]传说级坐骑、S级坐骑[-]", egg.mUIInfo.labDescSuper.text);
				// With 70 diamonds the pet's pack is bought outright, 70 minus 20 leaving 50, and
				// it grants pet 32.
				egg.OnSuperEgg();
				Assert.Equal(1, Count(32));
				Assert.Equal(50, Count(1));
				Assert.Equal("SaveIntentPayInfo Get_Prop 1160 2 32 十连抽 ", LogSender.Sent.FindLast(s => s.StartsWith("SaveIntent")));
			});
		}

		/// <summary>
		/// Collects the bool that LoadingPetAssetUI passes to its close callback.
		/// </summary>
		static List<bool> closed = new List<bool>();
		static void Closed(bool result) { closed.Add(result); }

		[Fact]
		public void The_food_panel_the_pet_change_confirm_and_the_download_panel_with_its_warning()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				ItemManager.instance.AddItem(71, 3);
				UIManager.instance.ShowPanel(PetFoodUI.Name);
				Assert.Equal("x3", Text("PetFoodPanel/petTr/food1/foodNum"));
				Assert.Equal("fish_2", Sprite("PetFoodPanel/petTr/food2/foodSprite"));
				// Clicking the second food slot opens the buy panel for that food, which shows a
				// count of 0.
				Find(PetFoodUI.Name).GetComponent<PetFoodUI>().OnClickFood(Find("PetFoodPanel/petTr/food2"));
				Assert.Equal("大鱼干", Text(BuyPetFoodUI.Name + "/labName"));
				Assert.Equal("x0", Text(BuyPetFoodUI.Name + "/labCount"));

				UIManager.instance.ShowPanel(CheckPetUI.Name);
				UIManager.instance.ShowPanel(ConfirmChangeShowPetUI.Name);
				game.Do("send UI Root/ConfirmChangeShowPetPanel OnConfirm");
				// Confirming the change puts pet 31 on the boat and closes the confirm panel.
				Assert.Equal(31, PetManager.SharedPetManager().m_OnBoatPetId);
				Assert.False(Panel(ConfirmChangeShowPetUI.Name).activeSelf);

				// As PetChooseUIV2.DownloadPet does; the player stops the download at the warning.
				PetModelManager models = PetModelManager.SharedPetModelManager();
				LoadingPetAssetUI.Show(32, 5, Closed, 500);
				models.StartCoroutine("LoadPetAsset", 32);
				// (the stand-in's download ends on the next frame, so the taps come within this one)
				LoadingPetAssetUI loading = Find("LoadingPetAssetPanel").GetComponent<LoadingPetAssetUI>();
				loading.OnClose();
				Find(CancelLoadPetWarningUI.Name).GetComponent<CancelLoadPetWarningUI>().OnCancel();
				// Cancelling at the warning keeps the loading panel open and does not call the
				// close callback.
				Assert.True(loading.gameObject.activeSelf);
				Assert.Empty(closed);
				loading.OnClose();
				Find(CancelLoadPetWarningUI.Name).GetComponent<CancelLoadPetWarningUI>().OnConfirm();
				// Confirming the warning calls the callback once with true. The panel is gone only
				// after the wait.
				Assert.Equal(new[] { true }, closed);
				game.Do("wait 0.1");
				Assert.Null(Find("LoadingPetAssetPanel"));
				closed.Clear();

				// With no network the download fails and the panel closes itself.
				LoadingPetAssetUI.Show(32, 5, Closed, 500);
				models.StartCoroutine("LoadPetAsset", 32);
				game.Do("wait 0.2");
				Assert.Null(Find("LoadingPetAssetPanel"));
				Assert.Equal(new[] { true }, closed);
				// A failed download still reports true to the callback and leaves no model for pet
				// 32.
				Assert.False(models.HasPetModel(32));
			});
		}

		static int downloaded = -1;

		[Fact]
		public void A_downloaded_pet_model_shows_the_model_of_its_evolution_level()
		{
			// Makes this pet bundle path reachable for the block below.
			Isolated.Network("assets.example/u3d/pet/Pet1.unity3d");
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				PetManager pets = Pets;
				PetModelManager models = PetModelManager.SharedPetModelManager();
				// Records the pet id carried by the download event.
				GameEventDispatcher.addListener(OnPetModelDownloadedEvent.EVENT_TYPE, (s, e) => downloaded = ((OnPetModelDownloadedEvent)e).petId);
				models.StartCoroutine("LoadPetAsset", 31);
				game.Do("wait 0.1");
				Assert.True(models.HasPetModel(31));
				Assert.Equal(31, downloaded);

				// As PetAtlasUI does with a loaded model.
				PetModelCtrl ctrl = new GameObject("PetPrefab").AddComponent<PetModelCtrl>();
				UnityEngine.Object.Instantiate(models.m_PetModels[0]).transform.parent = ctrl.transform;
				ctrl.petID = 31;
				ctrl.AutoFit();
				// There is one level model per evolution level, five in all, and only the current
				// one is active: index 0 at evolution 1.
				Assert.Equal(new[] { true, false, false, false, false }, Array.ConvertAll(ctrl.LevelModels, m => m.activeSelf));
				ItemManager.instance.AddItem(31, 1);
				pets.PetLevelUpTo(31, 3);
				pets.PetEvolve(31, EvoMode.Advanced);
				ctrl.UpdatePetModel();
				// Evolution 2 shows index 1 once UpdatePetModel runs.
				Assert.True(ctrl.LevelModels[1].activeSelf);
				Assert.False(ctrl.LevelModels[0].activeSelf);
				ctrl.ShowNextModel();
				// ShowNextModel moves the shown model one level ahead of the pet's own.
				Assert.True(ctrl.LevelModels[2].activeSelf);

				// The carried pet's model is missing: the first owned pet with a model goes on the boat.
				pets.m_OnBoatPetId = 33;
				// Pet 33 has no model, so UseValidatePet picks pet 31, which is owned and
				// downloaded.
				pets.UseValidatePet();
				Assert.Equal(31, pets.m_OnBoatPetId);
			});
		}

		[Fact]
		public void A_downloaded_pet_model_stays_after_a_restart_without_a_network_and_its_pet_on_the_boat()
		{
			string dir = Isolated.NewDataDir();
			Isolated.Network("assets.example/u3d/pet/Pet1.unity3d");
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				PetModelManager.SharedPetModelManager().StartCoroutine("LoadPetAsset", 31);
				game.Do("wait 0.1");
				ItemManager.instance.AddItem(31, 1);
				// The carried pet is set only after its model is stored, so the next start can
				// keep it.
				Pets.m_OnBoatPetId = 31;
			}, dir);
			Isolated.Run(() =>
			{
				Session.Start();
				Assert.True(PetModelManager.SharedPetModelManager().HasPetModel(31));
				// Unlike the pet in the boat test, this one keeps its place because its model was
				// found at start.
				Assert.Equal(31, Pets.m_OnBoatPetId);
			}, dir);
		}
	}
}
