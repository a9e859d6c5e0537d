/*
 * Drives the launcher's payment layer in isolated in-process sessions, and once through the built
 * Launcher.dll as a child process. Each test starts a Session inside Isolated.Run and steers it
 * with text commands such as "wait 0.1" and "quit". Purchases go through PaymentManager, and the
 * PaymentJoy stub records each charge id. The tests expect items to be granted only after
 * PaidByTest is set. Results come back through callbacks into the static lists results and
 * payResults.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using AndroidStubs;
using Launcher;
using Xunit;
using static Tests.Ui;

namespace Tests
{
	/// <summary>The first scene's start chain and the payment jobs.</summary>
	public class PaymentTests
	{
		[Fact]
		public void Program_starts_runs_the_sdk_chain_and_quits()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				Assert.True(AldeniaManager.instance.aldeniaSDK.initialized);
				Assert.True(AldeniaManager.instance.logSender.initialized);
				Assert.IsType<DataController>(AldeniaManager.instance.mUIInf);
				Assert.NotNull(PaymentManager.instance.getChargeItem(1));
				Assert.Contains("UI Root", game.Do("show"));
				game.Do("quit");
				Assert.True(game.Ended);
			});

			// The same start runs again as a separate dotnet process, with its own data directory
			// passed in UNITY_PERSISTENT_DATA_PATH and its commands fed on stdin.
			ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Launcher.dll"))
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			};
			start.Environment["UNITY_PERSISTENT_DATA_PATH"] = Isolated.NewDataDir();
			using (Process process = Process.Start(start))
			{
				process.StandardInput.Write("show\nquit\n");
				// Closing stdin tells the child that no more commands follow.
				process.StandardInput.Close();
				// Stderr is drained in the background so that a full error pipe cannot block the
				// child while stdout is read to the end.
				process.StandardError.ReadToEndAsync();
				string output = process.StandardOutput.ReadToEnd();
				// The child gets up to 60 seconds to exit, and its exit code must be 0.
				Assert.True(process.WaitForExit(60000));
				Assert.Equal(0, process.ExitCode);
				Assert.Contains("UI Root", output);
			}
		}

		/// <summary>
		/// Callbacks add entries here in the order they complete, so index 1 is the second
		/// purchase's report.
		/// </summary>
		static List<string> results = new List<string>();

		/// <summary>
		/// Each callback is written as "ok chargeId nums", so an unpaid charge 1 for 10000 coins
		/// reads "False 1 10000".
		/// </summary>
		static void Record(bool ok, int chargeId, int nums)
		{
			results.Add(ok + " " + chargeId + " " + nums);
		}

		[Fact]
		public void Buying_an_item_and_a_gift_grants_only_when_paid()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				PaymentManager pay = PaymentManager.instance;
				pay.StartBuyItem(1, (int)ItemID.COIN, 10000, Record);
				game.Do("wait 0.1");
				Assert.Equal(new[] { "1" }, PaymentJoy.Charges);
				Assert.Equal(new[] { "False 1 10000" }, results);
				Assert.Equal(0, Count(ItemID.COIN));

				PaymentJoy.PaidByTest = true;
				pay.StartBuyItem(1, (int)ItemID.COIN, 20000, Record);
				// A query while the purchase is pending leaves what it credits alone.
				Assert.True(pay.HasChargeInfo(ChargeType.ITEM, ItemID.DIAMOND, 70));
				game.Do("wait 0.1");
				// The paid callback reports 30000, which matches the coin total the next line
				// checks.
				Assert.Equal("True 2 30000", results[1]);
				Assert.Equal(30000, Count(ItemID.COIN));
				Assert.Equal(10, pay.getChargeCount());
				Assert.Equal(2, pay.getChargeInfo().chargeCount);

				// An unknown tag is refused with false.
				Assert.False(pay.StartPayByTag(2, "no_such_gift", 1));
				Assert.True(pay.StartPayByTag(2, "rolegift", 1, Record));
				game.Do("wait 0.1");
				Assert.Equal("True 11 100", results[2]);
				// Coins rise from 30000 to 50000, alongside 100 diamonds, so the rolegift grants
				// both.
				Assert.Equal(50000, Count(ItemID.COIN));
				Assert.Equal(100, Count(ItemID.DIAMOND));
			});
		}

		[Fact]
		public void The_pay_log_and_daily_totals_survive_a_restart()
		{
			// Both runs share one data directory, so the second session reads what the first one
			// saved.
			string dir = Isolated.NewDataDir();
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				PaymentJoy.PaidByTest = true;
				PaymentManager.instance.StartBuyItem(1, ItemID.DIAMOND, 20);
				game.Do("wait 0.1");
				game.Do("quit");
			}, dir);
			Isolated.Run(() =>
			{
				Session.Start();
				// The charge count and today's total of 5 reload from disk, along with the 20
				// diamonds.
				Assert.Equal(5, PaymentManager.instance.getChargeCount());
				Assert.Equal(5, PaymentManager.instance.getChargePriceCountForToday());
				Assert.Equal(20, Count(ItemID.DIAMOND));
			}, dir);
		}

		/// <summary>
		/// Stands in for the confirm dialog. It keeps the message it was shown and answers at once
		/// with OnConfirm or OnCancel, depending on accept.
		/// </summary>
		class Confirmer : OnPaymentCallBack
		{
			public bool accept;
			public string shown;

			public void ShowConfirm(int requestCode, int chargeId, OnConfirmPaymentListener listener, string msg = null)
			{
				shown = msg;
				if (accept) listener.OnConfirm(); else listener.OnCancel();
			}
		}

		static List<int> payResults = new List<int>();

		[Fact]
		public void The_confirm_step_goes_on_to_the_charge_or_cancels()
		{
			Isolated.Run(() =>
			{
				Session game = Session.Start();
				// PAY_CONFIRM set to All sends each purchase through the confirm step first.
				GameDataManager.setVal(G_DataType.PAY_CONFIRM, (int)PayConfirmType.All);
				Confirmer confirmer = new Confirmer();
				PaymentManager.instance.RegisterCallBack(confirmer);
				PaymentManager.instance.onPayResult += (req, code, chargeId, granted) => payResults.Add(code);

				PaymentManager.instance.StartBuyItem(1, ItemID.COIN, 1);
				game.Do("wait 0.1");
				Assert.Equal("是否购买10000金币", confirmer.shown);
				Assert.Empty(PaymentJoy.Charges);
				// A cancel reports code -1 and makes no charge. Once the purchase is accepted, the
				// charge is made and reports code 2.
				Assert.Equal(new[] { -1 }, payResults);

				confirmer.accept = true;
				PaymentManager.instance.StartBuyItem(1, ItemID.COIN, 1);
				game.Do("wait 0.1");
				Assert.Equal(new[] { "1" }, PaymentJoy.Charges);
				Assert.Equal(new[] { -1, 2 }, payResults);
			});
		}

		[Fact]
		public void PayConfigManager_loads_its_table_and_answers_by_id()
		{
			Isolated.Run(() =>
			{
				Session.Start();
				PayConfigManager.Initialize();
				Assert.Equal(1000, PayConfigManager.getPayConfig(2).priceInCoin);
				Assert.Equal(6, PayConfigManager.getPayConfig(4).priceInMoney);
				// An id that is absent from the table gives null.
				Assert.Null(PayConfigManager.getPayConfig(99));
			});
		}

		/// <summary>
		/// Its members do nothing; the test checks only that this instance replaces the registered
		/// hook.
		/// </summary>
		class RecordingUI : UIInf
		{
			public void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data = "") { }
			public void ShowAlertTip(string message) { }
			public void ShowPanel(string panelName, int depth = 0) { }
			public UnityEngine.GameObject getPanel(string panelName) { return null; }
		}

		[Fact]
		public void Step_logs_reach_the_log_sdk_and_the_ui_hook_is_replaced()
		{
			Isolated.Run(() =>
			{
				Session.Start();
				// The payment manager's two, then the loading screen's enter, loading start and finish.
				Assert.Equal(new[] { 4, 5, 1, 2, 3 }, LogSDK.Steps);
				DevieceLogManager.instance.SendStartGameStep();
				DevieceLogManager.instance.SendLoadingFinish();
				// The two calls add only the single step 15 to the list.
				Assert.Equal(new[] { 4, 5, 1, 2, 3, 15 }, LogSDK.Steps);

				RecordingUI ui = new RecordingUI();
				AldeniaManager.instance.RegisterUIInf(ui);
				Assert.Same(ui, AldeniaManager.instance.mUIInf);
			});
		}
	}
}
