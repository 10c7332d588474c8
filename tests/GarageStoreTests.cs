/*
 * Drives the car select and coin store screens as a player would, tapping their elements and
 * reading coins, unlocks and selections back. Garage writes the owned cars into PlayerPrefs before
 * it loads the scene, so the screen reads them as it opens. StartGame starts a ServiceHost, points
 * the engine at it and waits until the remote settings are saved. Purchase tests send a paid
 * message to the billing object, then replace ServiceHost handlers to decide how receipts validate
 * and what the currency server answers. Dispose resets the engine first, then restores the console
 * and stops the host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Services;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The garage, coins, coin packs and free coins, through the car select and store screens.
	public class GarageStoreTests : GameTest
	{
		/// <summary>
		/// Set only by StartGame; tests that never call it leave it null, which Dispose checks
		/// before stopping it.
		/// </summary>
		ServiceHost services;
		readonly StringWriter log = new StringWriter();
		/// <summary>
		/// Kept so that Dispose can undo the Console.SetOut in the free coins test.
		/// </summary>
		readonly TextWriter console = Console.Out;

		public override void Dispose()
		{
			base.Dispose();
			Console.SetOut(console);
			if (services != null) services.Dispose();
		}

		/// <summary>
		/// Reads come from CoinsManager.instance, while writes go straight to the PlayerPrefs coin
		/// key; tests set a balance this way before a purchase and read the result back through the
		/// manager.
		/// </summary>
		static int Coins
		{
			get { return CoinsManager.instance.playersTotal; }
			set { PlayerPrefs.SetInt(PlayerPrefsStrings.Coins, value); }
		}

		// The car select screen with these cars owned, settled after its opening slides: its buttons.
		static CarSelectButtonListener Garage(params int[] owned)
		{
			// Called before the loop below indexes PlayerPrefsStrings.UnlockedCar and before the
			// scene loads.
			StaticCarStats.SetPlayerPrefStrings();
			foreach (int car in owned) PlayerPrefs.SetInt(PlayerPrefsStrings.UnlockedCar[car], 1);
			Application.LoadLevel("CarSelectWindow");
			// One second of frames lets the opening slides finish, so taps reach buttons that have
			// settled.
			Engine.RunSeconds(1);
			return Find<CarSelectButtonListener>();
		}

		// The game started against the stand-in services, its remote settings in.
		void StartGame()
		{
			services = ServiceHost.Start();
			Engine.ServicesUrl = services.BaseUrl;
			// GameTest keeps a component made by a static initialiser alive between tests only
			// while a read-only static holds it; this check fails early if the engine reset
			// removed the store.
			Assert.True(StoreManager.instance != null, "the store that StoreManager's static constructor made is gone");
			new GameObject("Startup").AddComponent<Startup>();
			// Frames run until this key exists, so the test goes on only after Startup has got its
			// settings from the host.
			RunUntil(() => PlayerPrefs.HasKey("GameSettings_RawSettingsJSON"));
		}

		// A press and release on the element, as the camera's input handler raises them.
		static void Tap(InputElement element)
		{
			// The events are raised on the element itself rather than through a screen touch, so
			// no camera or collider is needed; five frames then let the screen react.
			IInput input = new MouseInput(0, null);
			element.RaiseInputAction(InputElement.InputAction.DOWN, input);
			element.RaiseInputAction(InputElement.InputAction.UP, input);
			Engine.RunFrames(5);
		}

		[Fact]
		public void SelectingAnOwnedCarSelectsItAndAnUnownedOneOpensThePurchaseCheck()
		{
			CarSelectButtonListener garage = Garage(0, 2);
			Tap(garage.selectCar3Btn);
			// Buttons are numbered from 1 and cars from 0: the third button selects owned car
			// index 2.
			Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected));

			Engine.RunSeconds(1);
			Tap(garage.selectCar2Btn);
			CarSelectGuiManager gui = Find<CarSelectGuiManager>();
			Assert.Equal(CarSelectGuiManager.MenuScreen.PURCHASE_CHECK, gui.menuScreen);
			// An unowned car opens the purchase check, but the saved selection stays on the last
			// owned car.
			Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected));
			Engine.RunSeconds(1);
			// Car index 1 costs 1000 coins: the purchase amount shows a thousands separator and
			// the button text shows none, under the invariant culture that GameTest sets.
			Assert.Equal(new[] { "Scout", "1,000", "Buy car 2:\n1000 coins" }, new[] { gui.carInfoText.text, gui.purchaseAmountText.text, Find<CarSelectTextManager>().newCar2.text });
		}

		[Fact]
		public void BuyingACarSpendsItsCostUnlocksAndSelectsItAndTooFewCoinsOfferTheShop()
		{
			CarSelectButtonListener garage = Garage(0);
			int[] costs = Find<CarCosts>().carCosts;
			// One coin short of cars 1 and 2 together: after car 1 is bought the balance is
			// costs[2] - 1, which then cannot pay for car 2.
			Coins = costs[1] + costs[2] - 1;
			Tap(garage.selectCar2Btn);
			Tap(garage.buyCarBtn);
			Assert.Equal(costs[2] - 1, Coins);
			Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[1]));
			Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected));

			Engine.RunSeconds(3);
			Renderer[] ticks = Find<CarSelectGuiManager>().ticks;
			// ticks are indexed by car from 0, so ticks[1] is the car just bought.
			Assert.True(ticks[1].enabled && !ticks[2].enabled); // car 2 shows its tick once bought
			Tap(garage.selectCar3Btn);
			Tap(garage.buyCarBtn);
			Assert.Equal(costs[2] - 1, Coins);
			Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsStrings.UnlockedCar[2]));
			// The refused buy leaves coins and the unlock unchanged and opens the popup that
			// offers the shop.
			Assert.NotNull(Open<GoToShopPopupWindow>());
		}

		[Fact]
		public void EachUpgradeIsBoughtAtItsPriceUpToLevelFourAndTheStatsFollow()
		{
			const int car = 3; // the first car with air brakes
			CarSelectButtonListener garage = Garage(0, car);
			Tap(garage.selectCar4Btn);
			CarSelectUpgradePanel panel = Find<CarSelectUpgradePanel>();
			UpgradeCosts costs = panel.upgradeCosts;
			// Each upgrade screen's button paired with its cost table, indexed [car, level].
			var prices = new Dictionary<InputElement, int[,]> { { garage.engineScreenBtn, costs.engineCosts }, { garage.bodyScreenBtn, costs.bodykitCosts }, { garage.boostScreenBtn, costs.boostCosts }, { garage.airBrakeScreenBtn, costs.brakesCosts } };

			Engine.RunSeconds(1);
			Tap(garage.engineScreenBtn);
			Engine.RunSeconds(1);
			Tap(garage.buyUpgradeBtn); // no coins: refused, the shop offered
			Assert.Equal(0, StaticCarStats.instance.engineUpgradeNumberPP());
			Assert.NotNull(Open<GoToShopPopupWindow>());

			// The balance that the 16 purchases below (4 kinds times levels 0 to 3) draw down.
			Coins = 100000;
			// For each kind, levels 0 to 3 are bought at the table's price; at level 4 the loop
			// only checks that the buy button is hidden. The 2 s wait lets the panel settle before
			// the next screen button is tapped.
			foreach (var kind in prices)
				for (int level = 0; level <= 4; level++)
				{
					Engine.RunSeconds(2);
					Tap(kind.Key);
					Engine.RunSeconds(1);
					Assert.Equal(level < 4, garage.buyUpgradeBtn.gameObject.activeInHierarchy); // the tapped button is hidden at the top level
					if (level == 4) break;
					Assert.Equal(kind.Value[car, level], CarSelectUpgradePanel.priceForUpgrade);
					int before = Coins;
					Tap(garage.buyUpgradeBtn);
					Assert.Equal(before - kind.Value[car, level], Coins);
				}

			StaticCarStats stats = StaticCarStats.instance;
			Assert.Equal(new[] { 4, 4, 4, 4 }, new[] { stats.engineUpgradeNumberPP(), stats.bodyKitUpgradeNumberPP(), stats.boostUpgradeNumberPP(), stats.airbrakesUpgradeNumberPP() });
			UnitDefinition definition = stats.carType(car);
			// Four engine and four body kit upgrades multiply top speed by 1.14 and by 1.214286
			// (checked to 3 decimals), while level 4 adds 8 to both boost length and air brake
			// strength.
			Assert.Equal(definition.topSpeed * 1.14f * 1.214286f, stats.topSpeedAfterTakingUpgradesIntoAccount(car, 4, 4), 3);
			Assert.Equal(definition.startingBoostLength + 8, stats.boostTimeAllowedStat(car, stats.boostUpgradeNumberPP()));
			Assert.Equal(definition.startingAirBrakeStrength + 8, stats.airBrakeStrengthStat(car, stats.airbrakesUpgradeNumberPP()));
		}

		[Fact]
		public void ACarAskedForDuringTheSwapOfAnotherLeavesOneModelOnShow()
		{
			Garage(0);
			LoadCarModels models = Find<LoadCarModels>();
			// The second request comes while the first model is still being swapped in.
			models.LoadNewCar(1);
			models.LoadNewCar(2);
			Engine.RunSeconds(1);
			// Only one showroom model remains, and it is the one for car index 2 (ShowroomCar3),
			// so the later request wins.
			Assert.Equal(new[] { "ShowroomCar3(Clone)" }, UnityEngine.Object.FindObjectsOfType(typeof(Animation)).Select(a => a.name).Where(n => n.StartsWith("ShowroomCar")));
		}

		[Fact]
		public void TheSwatchesPaintTheLoadedModelAndEachCarKeepsItsColour()
		{
			CarSelectButtonListener garage = Garage(0, 1);
			LoadCarModels models = Find<LoadCarModels>();
			Color[,] colours = CarColours.instance.coloursForAllCars;
			// Reads the diffuse colour of the first child mesh's material, which is the colour the
			// swatches set.
			Func<Color> paint = () => models.carGo.GetComponentInChildren<MeshRenderer>().material.GetColor("_Diffuse1");

			// Cycling moves car 0 on to swatch 1.
			Tap(garage.cycleColoursBtn);
			Assert.Equal(colours[0, 1], paint());
			Tap(garage.colour4);
			Assert.Equal(colours[0, 4], paint());

			Engine.RunSeconds(1);
			Tap(garage.selectCar2Btn); // the next car's model comes in, in its colour
			Assert.Equal("ShowroomCar2(Clone)", models.carGo.name);
			// A car not painted yet comes in with its swatch 0.
			Assert.Equal(colours[1, 0], paint());
			Tap(garage.colour2);
			Engine.RunSeconds(1);
			Tap(garage.selectCar1Btn);
			// Going back to car 0 brings back swatch 4, and each car's choice is saved under its
			// own PlayerPrefs key.
			Assert.Equal(colours[0, 4], paint());
			Assert.Equal(new[] { 4, 2 }, new[] { PlayerPrefs.GetInt(PlayerPrefsStrings.ColourOnCar[0]), PlayerPrefs.GetInt(PlayerPrefsStrings.ColourOnCar[1]) });
		}

		[Fact]
		public void TheWalletAddsSpendsRefusesAnOverdraftAndTellsOfEachChange()
		{
			List<int> changes = new List<int>();
			// The handler gets the new total after each change; the refused spend of 301 from 300
			// raises no event, so only two totals are recorded.
			CoinsManager.CoinsChanged += (total, delay) => changes.Add(total);
			CoinsManager.instance.AddExpendables(500);
			Assert.True(CoinsManager.instance.RequestExpendableSpend(200));
			Assert.False(CoinsManager.instance.RequestExpendableSpend(301));
			Assert.Equal(300, Coins);
			Assert.Equal(new[] { 500, 300 }, changes);
		}

		// What the billing plugin sends on a device once a purchase is paid (test-only: the stand-in never pays).
		static void Paid(string orderId, string productId)
		{
			// The receipt is a JSON string nested inside the message's JSON, so its quotes are
			// escaped twice.
			string signedData = "{\\\"orderId\\\":\\\"" + orderId + "\\\",\\\"productId\\\":\\\"" + productId + "\\\",\\\"purchaseState\\\":0}";
			// SendMessage calls the named method on the components of the billing object, as the
			// plugin does on a device.
			GameObject.Find("StoreManagerGoogle").SendMessage("ExternalOnPurchaseSuccess", "{\"purchase\":{\"signedData\":\"" + signedData + "\",\"signature\":\"signed\"}}");
		}

		[Fact]
		public void ACoinPackIsNotPaidByTheStandInAndAPaidOneGrantsItsCoinsOnlyOnceItsReceiptIsValid()
		{
			StartGame();
			List<string> failures = new List<string>();
			StoreManager.OnPurchaseFailed += (purchase, reason) => failures.Add(reason);
			Application.LoadLevelAdditiveAsync("IapWindow");
			Engine.RunFrames(5);
			string small = IapManager.instance.coinsSmallIdString;

			Tap(Open<IapWindow>().iapBtn1);
			// With no paid message the purchase fails at once, and the reason names the product.
			Assert.Equal(new[] { "Purchase not paid: " + small }, failures);

			Paid("GPA.pack.1", small); // the stand-in validator finds no receipt valid
			// Validation goes over the network, so frames run until the second failure comes in.
			RunUntil(() => failures.Count == 2);
			Assert.Equal("External validation failed", failures[1]);

			List<string> validated = new List<string>();
			// From here the host answers the validator with valid and records each receipt it
			// receives.
			services.Register("receipts.example", r => { validated.Add(r["receipt"]); return ServiceResponse.Json("{\"result\":{\"valid\":true}}"); });
			Paid("GPA.pack.2", small);
			PurchaseTrackingService tracking = services.Service<PurchaseTrackingService>();
			// A purchase is tracked only after it passes validation; its key is the product and
			// its value the receipt that was validated.
			RunUntil(() => tracking.Purchases().Count == 1);
			Assert.Equal((int)IapManager.instance.coinsRewardSmall, Coins);
			Assert.Contains("GPA.pack.2", Assert.Single(validated));
			Assert.Equal(small, tracking.Purchases()[0].Key);
			Assert.Equal(validated[0], tracking.Purchases()[0].Value);
			// The valid pack raised no further failure.
			Assert.Equal(2, failures.Count);
		}

		[Fact]
		public void APaidPackWhoseValidatorCannotBeReachedFailsAndDoesNotHoldUpTheNextOne()
		{
			StartGame();
			Application.LoadLevelAdditiveAsync("IapWindow");
			List<string> failures = new List<string>();
			StoreManager.OnPurchaseFailed += (purchase, reason) => failures.Add(reason);
			string small = IapManager.instance.coinsSmallIdString;
			// A 500 from the validator counts as a failed validation.
			services.Register("receipts.example", r => new ServiceResponse { Status = 500, Body = "down" });
			Paid("GPA.down.1", small);
			RunUntil(() => failures.Count == 1);
			Assert.Equal("External validation failed", failures[0]);

			// Only the receipt of the second order is valid, so coins arriving show that the
			// earlier failure did not block it.
			services.Register("receipts.example", r => ServiceResponse.Json(r["receipt"].Contains("GPA.down.2") ? "{\"result\":{\"valid\":true}}" : "{\"result\":{\"valid\":false}}"));
			Paid("GPA.down.2", small);
			RunUntil(() => Coins > 0);
			Assert.Equal((int)IapManager.instance.coinsRewardSmall, Coins);
			// Still one failure: the second pack went through.
			Assert.Single(failures);
		}

		[Fact]
		public void FreeCoinsComeFromTheOffersAndAdsOfTheStandInsAndEarnedTapjoyPointsBecomeCoins()
		{
			StartGame();
			Console.SetOut(log); // the stand-ins print what a device would show
			WorldCamera();
			Application.LoadLevelAdditiveAsync("IapWindow");
			Engine.RunFrames(5);
			IapWindow store = Open<IapWindow>();

			Tap(store.freeCoinsBtn); // no Flurry ad fetched yet: straight to Tapjoy's offer wall
			PluginManager.OpenFlurry(); // shows an ad and fetches the next
			Tap(store.freeCoinsBtn); // an ad is ready: the choice of both
			Engine.RunFrames(5);
			// Touch goes through the enabled input camera that sees the popup's layer; choosing
			// the offer wall closes the popup.
			Touch(Open<FreeCoinsPopup>().tapjoy);
			Assert.Null(Open<FreeCoinsPopup>());
			List<string> failures = new List<string>();
			StoreManager.OnPurchaseFailed += (purchase, reason) => failures.Add(reason);
			Touch(store.iapBtn1); // the world's camera, on again, does not see the store: one tap, one purchase
			// A single failure shows the purchase button was handled once, not once for each
			// camera.
			Assert.Single(failures);
			// Remote actions show ads without any tap.
			RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "vungle" });
			RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "chartboostinter" });
			Engine.RunSeconds(0.5f);
			string shown = log.ToString();
			// The offer wall opened twice, from the first tap and from the popup, and each other
			// ad once.
			Assert.Equal(2, shown.Split("[ads] Tapjoy offer wall").Length - 1);
			foreach (string ad in new[] { "Flurry interstitial in space Free Coins", "Vungle video", "Chartboost interstitial at games" }) Assert.Contains("[ads] " + ad, shown);

			TapjoyCurrencyService currency = services.Service<TapjoyCurrencyService>();
			string answer = null;
			// Wraps the host's currency service so its reply can be captured.
			services.Register("www.currency-service.example", r => { ServiceResponse a = currency.Handle(r); answer = a.Body; return a; });
			// Resuming the app makes the game ask the currency server for earned points.
			Engine.SendToAll("OnApplicationPause", false); // back in the game: the currency server has none
			RunUntil(() => answer != null);
			Assert.Equal("none", answer);
			// Answers with points only for the saved user id; RunUntil fails if the total does not
			// reach 300 within 10 s of frames.
			services.Register("www.currency-service.example", r => ServiceResponse.Text(r["user_id"] == PlayerPrefs.GetString("userId") ? "250^coins|50" : "none"));
			Engine.SendToAll("OnApplicationPause", false);
			RunUntil(() => Coins == 300);
		}
	}
}
