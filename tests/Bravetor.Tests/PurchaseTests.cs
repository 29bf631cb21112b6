/*
 * Builds a minimal first scene by hand, points it at the shared backend, loads config and
 * translations, signs up a user and starts RalrezoIAP for the chosen store platform. Each purchase
 * is driven one of two ways: through the paywall buttons and the parental gate, or by having a
 * store test hook report a purchase directly. The outcome is read from the static
 * SubscriptionPay.OnBuyEvent, captured in bought, together with the user's Subscribed flag, the
 * pending receipts and the receipts or Galrotro orders the server recorded. The constructor resets
 * the store test state, and Dispose unhooks the event and removes any gate and paywall left on
 * screen.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using com.amazon.device.iap.cpt;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The paywall, buying on Google Play and Amazon, restoring purchases and Galrotro
	/// carrier billing, through RalrezoIAP, the store classes and the paywall prefab.
	/// </summary>
	[Collection("engine")]
	public class PurchaseTests : EngineTest
	{
		/// <summary>
		/// Shared by all tests. Counts such as Receipts.Count are taken before acting, so only this
		/// test's entries are checked.
		/// </summary>
		private readonly Backend.Server server;
		/// <summary>
		/// Stays null until OnBuyEvent fires. A test expecting a second buy result sets it back to
		/// null first.
		/// </summary>
		private bool? bought;

		public PurchaseTests()
		{
			server = BackendFixture.Server;
			GoogleIAB.TestReset();
			AmazonIapV2Impl.TestReset();
			// With TestMode off the gate is shown, so every buy must pass AnswerParentalGate.
			ParentalControl.TestMode = false;
			// xUnit makes a new instance for each test, so each test adds its own handler, and
			// Dispose removes it.
			SubscriptionPay.OnBuyEvent += OnBuyEvent;
		}

		public override void Dispose()
		{
			SubscriptionPay.OnBuyEvent -= OnBuyEvent;
			// Leaves no gate marked visible and no paywall subscribed to the static events.
			try
			{
				ParentalControl gate = UnityEngine.Object.FindObjectOfType<ParentalControl>();
				if (gate != null) gate.Close(false);
				SubscriptionInterfaceMgr paywall = SubscriptionInterfaceMgr.getInstance();
				if (paywall != null)
				{
					// An open paywall is closed before it is destroyed.
					if (paywall.Canvas.enabled) paywall.CloseSubscription();
					paywall.Destroy();
				}
			}
			catch (Exception)
			{
			}
			base.Dispose();
		}

		private void OnBuyEvent(bool success)
		{
			bought = success;
		}

		// ---------------------------------------------------------------- the app's part

		/// <summary>
		/// The first scene's objects, config and translations from the backend, a signed-up user and
		/// RalrezoIAP.Init/InitOnline as StartupManager.OnlineMode calls them. stockStore runs
		/// before the store is created.
		/// </summary>
		private RalrezoIAP StartApp(Config.Platform platform, Action stockStore = null)
		{
			// These first-scene objects are created before the backend is pointed at and before
			// the config is loaded.
			new GameObject("AutomatizerInit").AddComponent<AutomatizerInit>();
			new GameObject("StandaloneInit").AddComponent<StandaloneInit>();
			BackendFixture.Point();
			Config.platform = platform;
			new GameObject("Localization").AddComponent<Localization>();
			GameObject ralrezo = new GameObject("RalrezoManager");
			// The object is inactive while both components are added, so neither one's Awake runs
			// until SetActive(true), by which time both exist.
			ralrezo.SetActive(false);
			RalrezoIAP iap = ralrezo.AddComponent<RalrezoIAP>();
			ralrezo.AddComponent<RalrezoManager>();
			ralrezo.SetActive(true);
			new GameObject("AppController").AddComponent<AppController>();
			// The offline dialog has to exist before the first frame.
			BuildOfflineDialog();
			// One frame lets the new components run their Start before the readers are loaded.
			EngineLoop.Frame();
			Load(ConfigJSONReader.getInstance());
			Load(LocalizationJSONReader.getInstance());
			bool? signedUp = null;
			// The anonymous id is a fresh GUID, so the sign-up is tied to no earlier device user.
			RalrezoAPI.getInstance().CreateAndLoginUser(Guid.NewGuid().ToString("N") + "@example.com", "secret", "Parent",
				Guid.NewGuid().ToString("N"), (ok, txt, codes) => signedUp = ok);
			Assert.True(Until(() => signedUp.HasValue) && signedUp.Value);
			// Runs after sign-up but before Init, so owned purchases and the product list are in
			// place when the store starts.
			if (stockStore != null) stockStore();
			// Init, then InitOnline, in that order.
			iap.Init();
			iap.InitOnline();
			EngineLoop.Frame();
			return iap;
		}

		/// <summary>The first scene's offline dialog (OfflineModeController with its view and pages).</summary>
		private static void BuildOfflineDialog()
		{
			GameObject offline = new GameObject("Offline");
			offline.SetActive(false);
			OfflineModeView view = offline.AddComponent<OfflineModeView>();
			offline.AddComponent<OfflineModeController>().m_view = view;
			view.canvas = offline.AddComponent<Canvas>();
			view.canvas.enabled = false;
			// Four pages, mapped in order to the three error screens and the payment error screen.
			GameObject[] pages = new GameObject[4];
			for (int i = 0; i < pages.Length; i++)
			{
				pages[i] = new GameObject("Page" + i);
				pages[i].transform.SetParent(offline.transform, false);
				pages[i].SetActive(false);
			}
			view.error1Screen = pages[0];
			view.error2Screen = pages[1];
			view.error3Screen = pages[2];
			view.errorPaymentScreen = pages[3];
			// Activated last, so the components wake with their view fields already set.
			offline.SetActive(true);
		}

		private static string StoreId(string internalID, string key)
		{
			// First throws when no payment entry has this internalID; key selects which store's id
			// to return.
			return ConfigJSONReader.Payment.First(p => p.ToString("internalID") == internalID).ToString(key);
		}

		private static void Load(JSONReader reader)
		{
			bool done = false;
			reader.Start(RalrezoManager.GetInstance());
			// The callback ignores the result; only completion is waited for, and Stop follows.
			reader.reloadFile(ok => done = true);
			Assert.True(Until(() => done));
			reader.Stop();
		}


		private static SubscriptionInterfaceMgr OpenPaywall(RalrezoIAP iap)
		{
			bool? products = null;
			// Galrotro is not waited for products; the other platforms must report a successful
			// product request.
			iap.onRequestProducts += ok => products = ok;
			PaywallManager.CreatePaywall();
			// "launcher" reaches the server as the receipt's subscription_source.
			PaywallManager.ShowPaywall("launcher", "activity", string.Empty, true, string.Empty);
			if (Config.platform != Config.Platform.Galrotro)
			{
				Assert.True(Until(() => products.HasValue));
				Assert.True(products.Value);
			}
			EngineLoop.Frame();
			return SubscriptionInterfaceMgr.getInstance();
		}

		private static void Click(Component root, string path)
		{
			Transform button = root.transform.Find(path);
			Assert.NotNull(button);
			// Invoking onClick directly calls the listeners whether or not the button is
			// interactable.
			button.GetComponent<Button>().onClick.Invoke();
		}

		/// <summary>Taps the fruit the gate names (or, with correct false, another one).</summary>
		private static void AnswerParentalGate(bool correct)
		{
			ParentalControl gate = null;
			Assert.True(Until(() => (gate = UnityEngine.Object.FindObjectOfType<ParentalControl>()) != null
				&& !string.IsNullOrEmpty(gate.description.text)));
			ParentalControl.OptionImage asked = gate.optionImages.Single(o =>
				gate.description.text.Contains(Localization.GetText("parentalControl.imageOption.option." + o.name.ToLower())));
			// With correct true this picks the first button showing the asked sprite; with false,
			// the first one that does not.
			Button tapped = gate.buttonOptions.First(b => (b.GetComponent<Image>().sprite == asked.image_normal) == correct);
			gate.OnClick(tapped);
		}

		// ---------------------------------------------------------------- 1. the paywall

		/// <summary>The store stand-in's catalogue gives the prices; a buy is cancelled (never paid).</summary>
		[Fact]
		public void PaywallShowsTheCataloguePricesAndABuyIsCancelled()
		{
			RalrezoIAP iap = StartApp(Config.Platform.Google);
			SubscriptionInterfaceMgr paywall = OpenPaywall(iap);

			Assert.True(iap.CanMakePayments());
			Assert.True(paywall.Canvas.enabled);
			Assert.True(paywall.components.MainScr.activeSelf);
			Assert.Equal(UIPopupName.Premium, UIMgr.GetInstance().CurrentPopup);
			RalrezoIAP.ProductInfo monthly = iap.GetProductInfo("monthly");
			// Compared to six decimal places, since priceAmount is a floating value.
			Assert.Equal(4.99, monthly.priceAmount, 6);
			Assert.Equal("EUR", monthly.currencyCode);
			Assert.Equal("€", monthly.currencySymbol);
			Assert.Equal(1, SubscriptionData.ActualPriceData.months);
			// The offer totals 39.99 for a year: 39.99 / 12 = 3.3325, shown as "€3.33 a month".
			Assert.Equal(39.99, SubscriptionData.OfferPriceData.priceTotal, 6);
			Assert.Contains("4.99", paywall.components.price.text);

			Click(paywall, "Main/PremiumButton");
			AnswerParentalGate(true);
			Assert.True(Until(() => bought.HasValue));
			// A cancelled buy reports false, keeps the paywall open on its error screen and leaves
			// no pending receipt.
			Assert.False(bought.Value);
			Assert.True(paywall.Canvas.enabled);
			Assert.True(paywall.components.PaymentErrorScr.activeSelf);
			Assert.False(RalrezoManager.GetInstance().user.Subscribed);
			Assert.Empty(iap.pendingReceipts);
		}

		/// <summary>"too expensive" opens the offer paywall with the offer's prices; its buy is answered unpaid.</summary>
		[Fact]
		public void TooExpensiveOpensTheOfferPaywallWhoseBuyIsAnsweredUnpaid()
		{
			RalrezoIAP iap = StartApp(Config.Platform.Google);
			SubscriptionInterfaceMgr paywall = OpenPaywall(iap);
			Click(paywall, "Main/PremiumButton");
			AnswerParentalGate(true);
			Assert.True(Until(() => bought.HasValue));
			Click(paywall, "PaymentError/Cancel");
			// Cancel on the error screen, then the third reason on the "don't want to pay" screen,
			// opens the offer paywall.
			Click(paywall, "DontWantPay/Option3");

			SubscriptionOfferComponents offer = paywall.components.offerPaywall.GetComponent<SubscriptionOfferComponents>();
			Assert.True(paywall.components.offerPaywall.activeSelf);
			Assert.Equal("yearly", offer.controller.productID);
			Assert.Equal("Was €4.99 a month", offer.oldPrice.text);
			Assert.Equal("Now €3.33 a month", offer.newPrice.text);
			Assert.Equal("€39.99 a year, renews automatically", offer.terms2.text);

			bought = null;
			Click(paywall, "OfferPaywall/Ok");
			Assert.True(Until(() => bought.HasValue));
			Assert.False(bought.Value);
			Assert.False(paywall.components.offerPaywall.activeSelf);
			Assert.True(paywall.components.PaymentErrorScr.activeSelf);
			Assert.False(RalrezoManager.GetInstance().user.Subscribed);
		}

		// ---------------------------------------------------------------- 2. buying

		[Fact]
		public void GoogleBuyWithTheWrongFruitBuysNothing()
		{
			RalrezoIAP iap = StartApp(Config.Platform.Google);
			SubscriptionInterfaceMgr paywall = OpenPaywall(iap);
			int receipts = server.Receipts.Count;

			Click(paywall, "Main/PremiumButton");
			AnswerParentalGate(false);
			// There is no result to poll, so the test runs a fixed second to give any buy time to
			// happen.
			EngineLoop.RunFor(1f);

			Assert.Null(bought);
			Assert.Null(UnityEngine.Object.FindObjectOfType<ParentalControl>());
			Assert.True(paywall.components.MainScr.activeSelf);
			Assert.Equal(receipts, server.Receipts.Count);
		}

		[Fact]
		public void GooglePurchaseReceiptGoesToTheServerWhichRefusesIt()
		{
			RalrezoIAP iap = StartApp(Config.Platform.Google);
			SubscriptionInterfaceMgr paywall = OpenPaywall(iap);
			// Maps the internal "monthly" product to its Google Play SKU, which the store hook
			// reports.
			string sku = StoreId("monthly", "IAPkeyGoogleSubscription");
			int receipts = server.Receipts.Count;

			GoogleIAB.TestReportPurchase(sku, "token-1", "GPA.0001");
			Assert.True(RalrezoManager.GetInstance().user.Subscribed); // granted until the server answers
			Assert.True(Until(() => bought.HasValue));

			// Skip leaves out earlier tests' receipts, and Single requires exactly one new
			// receipt.
			JsonObject receipt = server.Receipts.Skip(receipts).Single()["receipt"].AsObject();
			Assert.Equal(sku, (string)receipt["product_id"]);
			Assert.Equal("google", (string)receipt["platform"]);
			Assert.Equal("token-1", (string)receipt["token"]);
			Assert.Equal("GPA.0001", (string)receipt["order_id"]);
			Assert.Equal(RalrezoManager.GetInstance().user.id, (string)receipt["user_id"]);
			Assert.Equal("launcher", (string)receipt["subscription_source"]);
			// 602 is neither 601 nor "no answer": the grant is taken back and nothing stays pending.
			Assert.False(bought.Value);
			Assert.False(RalrezoManager.GetInstance().user.Subscribed);
			Assert.Empty(iap.pendingReceipts);
			Assert.True(paywall.components.PaymentErrorScr.activeSelf);
		}

		[Fact]
		public void AmazonBuyIsRefusedByStoreAndServer()
		{
			RalrezoIAP iap = StartApp(Config.Platform.Amazon);
			OpenPaywall(iap);
			Assert.True(iap.CanMakePayments());
			Assert.Equal("EUR", iap.GetProductInfo("monthly").currencyCode);
			RalrezoIAP.PurchaseStatus? status = null;
			iap.onBuy += (s, p) => status = s;

			// Going through SubscriptionPay reaches the gate without opening the paywall's buy
			// button.
			SubscriptionPay.BuySubscription("monthly", "launcher", "activity", string.Empty, true, string.Empty);
			AnswerParentalGate(true);
			Assert.True(Until(() => status.HasValue));
			Assert.Equal(RalrezoIAP.PurchaseStatus.Fail, status.Value);

			status = null;
			int receipts = server.Receipts.Count;
			string sku = StoreId("monthly", "IAPkeyAmazon");
			// For Amazon, the user id is sent as the token and the receipt id as the order id.
			AmazonIapV2Impl.TestReportPurchase(sku, "receipt-1", "amzn-user-1", "US");
			Assert.True(Until(() => status.HasValue));

			JsonObject receipt = server.Receipts.Skip(receipts).Single()["receipt"].AsObject();
			Assert.Equal("amazon", (string)receipt["platform"]);
			Assert.Equal("amzn-user-1", (string)receipt["token"]);
			Assert.Equal("receipt-1", (string)receipt["order_id"]);
			Assert.Equal(RalrezoIAP.PurchaseStatus.Fail, status.Value);
			Assert.False(RalrezoManager.GetInstance().user.Subscribed);
			// Refused by the server, so the receipt is never fulfilled with Amazon.
			Assert.Empty(AmazonIapV2Impl.TestFulfilledReceiptIds);
		}

		[Fact]
		public void PendingReceiptsOfTheUserAreSentAgainFromTheirFile()
		{
			RalrezoIAP iap = StartApp(Config.Platform.Google);
			string userId = RalrezoManager.GetInstance().user.id;
			iap.pendingReceipts.Add("{\"receipt\":{\"user_id\":\"" + userId + "\",\"product_id\":\"p1\"}}");
			// The second receipt belongs to another user; only the signed-in user's receipts are
			// sent.
			iap.pendingReceipts.Add("{\"receipt\":{\"user_id\":\"someone-else\",\"product_id\":\"p2\"}}");
			iap.SaveFile();
			string file = System.IO.Path.Combine(Application.persistentDataPath, "pendingReceipts");
			// SaveFile writes one line per receipt.
			Assert.Equal(2, System.IO.File.ReadAllLines(file).Length);
			int receipts = server.Receipts.Count;

			// Resending is asynchronous. The count drops to 1 once the user's own receipt is sent
			// and removed.
			Assert.True(Until(() => iap.pendingReceipts.Count == 1, 30));

			Assert.Equal("p1", (string)server.Receipts.Skip(receipts).Single()["receipt"]["product_id"]);
			Assert.Contains("someone-else", iap.pendingReceipts[0]);
			// The file is rewritten too, with only the other user's line left.
			Assert.Single(System.IO.File.ReadAllLines(file));
		}

		// ---------------------------------------------------------------- 3. restoring

		[Fact]
		public void GoogleRestoreOfAnOldPurchaseSetsTheGiftKey()
		{
			const string oldSku = "com.learnplay.example.oldgame";
			RalrezoIAP iap = StartApp(Config.Platform.Google, () =>
			{
				GoogleIAB.TestAddOwnedPurchase(oldSku, "token-old", "GPA.0002");
				// The owned purchase and the product list are set before Init, inside stockStore.
				Config.StandaloneData.standalone.IAPProductsToCheck = new[] { oldSku };
			});
			// Deleting the key first means its appearance proves that the restore found the old
			// purchase.
			PlayerPrefs.DeleteKey(RalrezoIAP.PLAYERPREFS_KEY_OLD_PURCHASE);
			bool? restored = null;
			iap.onRestore += ok => restored = ok;

			iap.Restore();
			Assert.True(Until(() => PlayerPrefs.HasKey(RalrezoIAP.PLAYERPREFS_KEY_OLD_PURCHASE)));

			Assert.True(restored.Value);
			// The old-purchase key records a gift but does not subscribe the user.
			Assert.False(RalrezoManager.GetInstance().user.Subscribed);
		}

		[Fact]
		public void AmazonRestoreWithNoPurchasesLeavesNoGift()
		{
			RalrezoIAP iap = StartApp(Config.Platform.Amazon);
			PlayerPrefs.DeleteKey(RalrezoIAP.PLAYERPREFS_KEY_OLD_PURCHASE);
			bool? restored = null;
			iap.onRestore += ok => restored = ok;

			iap.Restore();
			// With nothing to poll for, a fixed second lets the restore finish.
			EngineLoop.RunFor(1f);

			Assert.True(restored.Value);
			Assert.False(PlayerPrefs.HasKey(RalrezoIAP.PLAYERPREFS_KEY_OLD_PURCHASE));
		}

		// ---------------------------------------------------------------- 4. Galrotro

		private UniWebView BuyOnGalrotro(out SubscriptionInterfaceMgr paywall)
		{
			RalrezoIAP iap = StartApp(Config.Platform.Galrotro);
			paywall = OpenPaywall(iap);
			Assert.True(paywall.components.GalrotroScreen.activeSelf);
			Assert.False(paywall.components.MainScr.activeSelf);
			// Galrotro prices show as "4.99€", unlike the paywall's "€4.99".
			Assert.Equal("4.99€", paywall.transform.Find("Galrotro/Option1/Price").GetComponent<Text>().text);
			int orders = server.GalrotroOrders.Count;

			Click(paywall, "Galrotro/Option1/Button");
			AnswerParentalGate(true);
			UniWebView web = null;
			Assert.True(Until(() => (web = UnityEngine.Object.FindObjectOfType<UniWebView>()) != null));

			// The first option's order reaches the server before the web view opens.
			Assert.Equal("galrotro_monthly_trial", (string)server.GalrotroOrders.Skip(orders).Single()["id_store"]);
			Assert.StartsWith(server.BaseUrl + "/galrotro/pay", web.currentUrl);
			return web;
		}

		[Fact]
		public void GalrotroPaymentPageEndingOnTheFailCallbackFails()
		{
			SubscriptionInterfaceMgr paywall;
			BuyOnGalrotro(out paywall);
			// The web view loads the stand-in's payment page, which sends it on to the fail callback.
			Assert.True(Until(() => bought.HasValue));

			// The fail callback marks the order "not_available" on the server.
			Assert.Equal("not_available", (string)server.GalrotroOrders.Last()["status"]);
			Assert.False(bought.Value);
			Assert.False(RalrezoManager.GetInstance().user.Subscribed);
			Assert.True(paywall.components.PaymentErrorScr.activeSelf);
		}

		[Fact]
		public void GalrotroPaymentPageEndingOnTheSuccessCallbackSubscribes()
		{
			SubscriptionInterfaceMgr paywall;
			UniWebView web = BuyOnGalrotro(out paywall);

			// Navigating to the success callback completes the buy as the payment page would.
			web.SimulateNavigate(server.BaseUrl + "/galrotro/callback/success?order=1");
			Assert.True(Until(() => bought.HasValue));

			User user = RalrezoManager.GetInstance().user;
			Assert.True(bought.Value);
			Assert.True(user.Subscribed);
			Assert.True(user.FromGalrotro);
			Assert.True(paywall.components.WelcomeScr.activeSelf);
			// PaywallManager then refreshes the user from the server and keeps the grant.
			Assert.True(Until(() => RalrezoManager.GetInstance().user != user));
			Assert.True(RalrezoManager.GetInstance().user.Subscribed);
		}
	}
}
