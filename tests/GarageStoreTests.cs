using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class GarageStoreTests : GameTest
	{
		readonly ITestOutputHelper output;
		public GarageStoreTests(ITestOutputHelper output) { this.output = output; }

		[Fact]
		public void Scratch()
		{
			Application.LoadLevel("CarSelectWindow");
			Engine.RunSeconds(3);
			var h = (CarSelectButtonHandler)UnityEngine.Object.FindObjectOfType(typeof(CarSelectButtonHandler));
			output.WriteLine("A");
			try { h.CarSelected(UnitDefinition.UnitType.CAR2); } catch (Exception e) { output.WriteLine(e.ToString()); }
			Engine.RunSeconds(3);
			output.WriteLine("B");
			try { h.CarSelected(UnitDefinition.UnitType.CAR1); } catch (Exception e) { output.WriteLine(e.ToString()); }
			Engine.RunSeconds(3);
			output.WriteLine("C");
			CoinsManager.instance.AddExpendables(100000);
			try { h.CarSelected(UnitDefinition.UnitType.CAR2); h.ConfirmCarPurchaseBtnPressed(true); } catch (Exception e) { output.WriteLine(e.ToString()); }
			Engine.RunSeconds(3);
			output.WriteLine("D " + PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected) + " " + CoinsManager.instance.playersTotal);
			try { h.UpgradeBtnTypePressed(UpgradesPurchaseManager.UpgradeType.ENGINE); } catch (Exception e) { output.WriteLine(e.ToString()); }
			Engine.RunSeconds(3);
			output.WriteLine("E " + CarSelectUpgradePanel.priceForUpgrade);
			try { h.ConfirmUpgradePurchaseBtnPressed(true); } catch (Exception e) { output.WriteLine(e.ToString()); }
			Engine.RunSeconds(3);
			output.WriteLine("F " + StaticCarStats.instance.engineUpgradeNumberPP() + " " + CoinsManager.instance.playersTotal);
			try { h.CycleColours(); h.SetCarColour(3); } catch (Exception e) { output.WriteLine(e.ToString()); }
			output.WriteLine("G");
		}
	}
}
