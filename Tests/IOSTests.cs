/*
 * Drives the iOS payment and SDK managers of the first scene through their public calls, then
 * checks what the bindings record and what the callbacks receive. Every callback appends one line
 * to a single static results list, so each test compares the exact order and text of the answers.
 * Isolated.Run reloads the assembly for each body, so the list and the bindings' statics start
 * empty in every test. Most calls answer a frame later, so the tests wait 0.1 seconds through the
 * Session before asserting.
 */
using System.Collections.Generic;
using Launcher;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The iOS SDK and StoreKit jobs, through the first scene's objects.</summary>
	public class IOSTests
	{
		/// <summary>
		/// Product identifiers are this prefix plus the purchase index: index 3 becomes Goods +
		/// "3", as the paid assertions below show.
		/// </summary>
		const string Goods = "com.aldenia.xdkptw.goods";
		/// <summary>
		/// Shared by all four callbacks; each isolated run gets its own copy, so no test clears it
		/// at the start.
		/// </summary>
		static List<string> results = new List<string>();

		static void Failed(string error) { results.Add("fail " + error); }
		/// <summary>
		/// Formats a purchase or restore answer as "ok id product", e.g. "True 3 " + Goods + "3"; a
		/// restore with nothing to restore reports id -1.
		/// </summary>
		static void Paid(bool ok, int purchaseId, string product) { results.Add(ok + " " + purchaseId + " " + product); }
		static void Answered(string data) { results.Add("answer " + data); }
		/// <summary>
		/// An unshown ad reports "False 0 NONE 0".
		/// </summary>
		static void AdPlayed(bool played, int reward, AdResultCode type, float seconds) { results.Add(played + " " + reward + " " + type + " " + seconds); }

		[Fact]
		public void StoreKit_purchases_fail_unpaid_and_grant_the_mapped_id_when_paid()
		{
			// The body captures nothing, because Run refuses closures; that is why results and the
			// callbacks are static.
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				GameObject store = GameObject.Find("StoreKitManager");
				Assert.NotNull(store.GetComponent<StoreKitManager>());
				Assert.NotNull(store.GetComponent<StoreKitBinding>());
				IOSPaymentManager pay = store.GetComponent<IOSPaymentManager>();
				Assert.Same(IOSPaymentManager.instance, pay);

				// By index: the loading overlay shows at once and is hidden when the store answers
				// a frame later.
				pay.startPurchaseByStoreKit(1, Failed, Paid);
				Assert.True(pay.payLoadingUI.activeSelf);
				game.Do("wait 0.1");
				Assert.False(pay.payLoadingUI.activeSelf);
				// By identifier: the same path, with no index lookup.
				pay.startPurchaseByStoreKit(Goods + "6", Failed, Paid);
				game.Do("wait 0.1");
				// Unpaid, both purchases reach the store, and Purchases records both identifiers;
				// each fails with the binding's CannotPay text.
				Assert.Equal(new[] { "fail " + StoreKitBinding.CannotPay, "fail " + StoreKitBinding.CannotPay }, results);
				Assert.Equal(new[] { Goods + "1", Goods + "6" }, StoreKitBinding.Purchases);
				Assert.Equal("", pay.LastSuccessProductIdentifier);

				StoreKitBinding.PaidByTest = true;
				pay.startPurchaseByStoreKit(3, Failed, Paid);
				game.Do("wait 0.1");
				pay.startPurchaseByStoreKit(Goods + "5", Failed, Paid);
				game.Do("wait 0.1");
				// Index 3 and the identifier ending in 5 both succeed with id and full product;
				// LastSuccessProductIdentifier keeps only the latest.
				Assert.Equal("True 3 " + Goods + "3", results[2]);
				Assert.Equal("True 5 " + Goods + "5", results[3]);
				Assert.Equal(Goods + "5", pay.LastSuccessProductIdentifier);

				// 7 and 0 lie outside the mapped indexes: both fail at once with the same text and
				// no wait, and the store count stays 4, so they never reach StoreKit.
				pay.startPurchaseByStoreKit(7, Failed, Paid);
				pay.startPurchaseByStoreKit(0, Failed, Paid);
				Assert.Equal(new[] { "fail 计费点ID索引越界", "fail 计费点ID索引越界" }, results.GetRange(4, 2));
				Assert.Equal(4, StoreKitBinding.Purchases.Count);
			});
		}

		[Fact]
		public void Payments_allowed_and_restore_report_what_the_store_answers()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				IOSPaymentManager pay = IOSPaymentManager.instance;
				// Before PaidByTest, the store refuses payments and has nothing to restore, which
				// is answered as not ok with id -1.
				Assert.False(pay.canMakePayment());
				pay.restoreCompletedTransactions(Paid);
				game.Do("wait 0.1");
				Assert.Equal(new[] { "False -1 " + StoreKitBinding.NothingToRestore }, results);

				StoreKitBinding.PaidByTest = true;
				Assert.True(pay.canMakePayment());
				pay.startPurchaseByStoreKit(2, Failed, Paid);
				game.Do("wait 0.1");
				pay.startPurchaseByStoreKit(4, Failed, Paid);
				game.Do("wait 0.1");
				// The two purchases' own answers are dropped so that only the restore's answers
				// remain.
				results.Clear();
				pay.restoreCompletedTransactions(Paid);
				game.Do("wait 0.1");
				// Restore reports each earlier successful purchase in purchase order, mapped back
				// to its index.
				Assert.Equal(new[] { "True 2 " + Goods + "2", "True 4 " + Goods + "4" }, results);
			});
		}

		[Fact]
		public void The_start_reads_the_account_the_sdk_hands_over()
		{
			Isolated.Run(() =>
			{
				// Starting the game is enough: the SDK manager sends InitGameCenter and takes the
				// channel, uid and nickname it reports.
				Session.Start();
				GameObject manager = GameObject.Find("IOSSDKManager");
				Assert.NotNull(manager.GetComponent<IOSSDK>());
				IOSSDKManager sdk = manager.GetComponent<IOSSDKManager>();
				Assert.Same(IOSSDKManager.instance, sdk);
				Assert.Equal(new[] { "InitGameCenter()" }, IOSSDK.Sent);
				Assert.Equal(IOSSDK.ChannelId, sdk.channelId);
				Assert.Equal(SystemInfo.deviceUniqueIdentifier, sdk.GetUid());
				Assert.Equal(IOSSDK.GuestNickname, sdk.nickName);
			});
		}

		[Fact]
		public void Sdk_calls_carry_the_game_values_and_their_callbacks_get_the_answers()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				IOSSDKManager sdk = IOSSDKManager.instance;
				// Drops the start-up InitGameCenter call so the list holds only this test's calls.
				IOSSDK.Sent.Clear();
				sdk.UpdateNickname("Rower", Answered);
				sdk.GetRankData("week", Answered);
				sdk.AddPkScore("880", Answered);
				sdk.AddPvpScore("12", "3400", "1", Answered);
				sdk.AddPveScore("3", "120", "500", "900", "42", Answered);
				sdk.GetCDKey("ABCD-1234", Answered);
				sdk.IsSendShiWuT("g7", "addr", "30", 2, Answered);
				sdk.ShareWeChat("1200");
				sdk.SubmitScoreToGameCenter("1200");
				sdk.GetIOSGameCenterFriends(Answered);
				sdk.ShowCommentView("5");
				sdk.SetPlayerLevel(9);
				sdk.UnityPushNotification("come back", 3600);
				sdk.CheckVersion(1, Answered);
				// Calls are only queued; nothing is answered before the next frame.
				Assert.Empty(results);
				game.Do("wait 0.1");
				// Each call sends one native call with its arguments in order. GetRankData goes
				// out as GetAddRankT and IsSendShiWuT as isSendShiWuT. SubmitScoreToGameCenter is
				// absent because Game Center is not signed in.
				Assert.Equal(new[]
				{
					"UpdateNickname(Rower)", "GetAddRankT(week)", "AddPkScore(880)", "AddPvpScore(12, 3400, 1)",
					"AddPveScore(3, 120, 500, 900, 42)", "GetCDKey(ABCD-1234)", "isSendShiWuT(g7, addr, 30, 2)", "ShareWeChat(1200)",
					"GetIOSGameCenterFriends()", "ShowCommentView(5)", "SetPlayerLevel(9)", "UnityPushNotification(come back, 3600)",
					"CheckVersion(1)",
				}, IOSSDK.Sent);
				// Nine of the calls take a callback, and each of those gets an empty answer.
				Assert.Equal(9, results.Count);
				Assert.All(results, answer => Assert.Equal("answer ", answer));
				Assert.Empty(sdk.friends);
				Assert.True(sdk.isFirstShare);
				Assert.False(sdk.isHaveNetWork());

				// Once Game Center is signed in, the score submission reaches the binding.
				IOSSDK.GameCenterSignedInByTest = true;
				sdk.SubmitScoreToGameCenter("1500");
				Assert.Equal("SubmitScoreToGameCenter(1500)", IOSSDK.Sent[IOSSDK.Sent.Count - 1]);
			});
		}

		[Fact]
		public void No_ad_is_shown_and_audio_is_muted_and_given_back_around_an_ad()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				IOSSDKManager sdk = IOSSDKManager.instance;
				// With no ads, CanShowAd is false and ShowAdAndVideo answers a frame later: not
				// played, reward 0, type NONE, 0 seconds.
				Assert.False(sdk.CanShowAd(1));
				sdk.ShowAdAndVideo(2, AdPlayed);
				game.Do("wait 0.1");
				Assert.Equal(new[] { "False 0 NONE 0" }, results);

				AudioSource music = new GameObject("music").AddComponent<AudioSource>();
				AudioSource sound = new GameObject("sound").AddComponent<AudioSource>();
				AudioSource silenced = new GameObject("silenced").AddComponent<AudioSource>();
				silenced.mute = true;
				music.Play();
				sound.Play();
				silenced.Play();
				GameObject manager = GameObject.Find("IOSSDKManager");
				// True mutes every playing source; false unmutes only the ones it muted, so
				// silenced, which was muted before, stays muted.
				manager.SendMessage("SetAudioState", true);
				Assert.True(music.mute && sound.mute && silenced.mute);
				manager.SendMessage("SetAudioState", false);
				Assert.False(music.mute || sound.mute);
				Assert.True(silenced.mute);
			});
		}
	}
}
