/*
 * Draws four stat bars (engine, body kit, boost, air brakes) for the car chosen in
 * carSelectButtonHandler, plus overlay bars that preview the gain from the next upgrade of one
 * stat. UpdateStatBars reads the current and next-level values from StaticCarStats.instance,
 * subtracts a per-stat offset, divides by a per-stat maximum and passes each fraction to a
 * ChangeBarLength. It then snaps the overlays back to the current values and refreshes the upgrade
 * squares. ShowBarUpgradeGain and ResetUpgradeBars only reuse the values UpdateStatBars cached in
 * fields, so UpdateStatBars must run first for the selected car; before that the maxima are zero.
 */
using UnityEngine;

public class CarSelectStatBars : MonoBehaviour
{
	public ChangeBarLength guiBarEngine;
	public ChangeBarLength guiBarBodyKit;
	public ChangeBarLength guiBarBoost;
	public ChangeBarLength guiBarBrakes;
	
	public ChangeBarLength guiBarEngine_UpgradeGainFlasher;
	public ChangeBarLength guiBarEngine_UpgradeGainBg;
	public ChangeBarLength guiBarBodyKit_UpgradeGainFlasher;
	public ChangeBarLength guiBarBodyKit_UpgradeGainBg;
	public ChangeBarLength guiBarBoost_UpgradeGainFlasher;
	public ChangeBarLength guiBarBoost_UpgradeGainBg;
	public ChangeBarLength guiBarBrakes_UpgradeGainFlasher;
	public ChangeBarLength guiBarBrakes_UpgradeGainBg;
	
	/// <summary>
	/// Denominators for every bar fraction, recomputed on each UpdateStatBars call and left at zero
	/// until the first one.
	/// </summary>
	private float maximumStatEngine;
	private float maximumStatBodyKit;
	private float maximumStatBoost;
	private float maximumStatAirBrakes;
	
	public CarSelectButtonHandler carSelectButtonHandler;
	
	public ChangeMaterialOnGraphicalUpgradeRepresentation engineGraphicalRepresentation;
	public ChangeMaterialOnGraphicalUpgradeRepresentation bodyKitGraphicalRepresentation;
	public ChangeMaterialOnGraphicalUpgradeRepresentation boostGraphicalRepresentation;
	public ChangeMaterialOnGraphicalUpgradeRepresentation airBrakesGraphicalRepresentation;
	
	// this one is for the side bar with the upgrade and purchase info
	public ChangeMaterialOnGraphicalUpgradeRepresentation sideBarUpgradeGraphicalRepresentation;
	
	/// <summary>
	/// The offset is subtracted from both the stat and its maximum, so the bar spans
	/// offset..maximum rather than 0..maximum. For example, an engine stat of 97.5 with cap 130 and
	/// offset 65 gives (97.5-65)/(130-65) = 0.5 before the car-type adjustment.
	/// </summary>
	private float engineNegator; // negate minimum stat for that certain type of upgrade
	private float bodyKitNegator;
	private float boostNegator;
	private float airBrakesNegator;
	
	private float newEngineStat; // engine upgrade number of car selected
	private float newBodyKitStat;  // bodykit upgrade number of car selected
	private float newBoostTimeAllowedStat; // boost upgrade number of car selected
	private float newAirBrakeStrengthStat; // airbrakes upgrade number of car selected
	
	/// <summary>
	/// Next-level values for the gain preview; each one is written only while that stat is below
	/// level 4.
	/// </summary>
	private float engineStat_AfterUpgrade;
	private float bodyKitStat_AfterUpgrade;
	private float boostTimeAllowedStat_AfterUpgrade;
	private float airBrakeStrengthStat_AfterUpgrade;
	
	public void UpdateStatBars()
	{
		// The selected index is read once here and used for every lookup in this pass.
		int currCarSelected = carSelectButtonHandler.currentCarSelectedInt;
		
		// Engine and body kit share an offset of 65, while boost and brakes are measured from
		// zero.
		engineNegator = 65f;
		bodyKitNegator = engineNegator;
		boostNegator = 0;
		airBrakesNegator = 0;
		
		newEngineStat = StaticCarStats.instance.engineStatAfterUpgrades(currCarSelected,
			StaticCarStats.instance.engineUpgradeNumberOnCarSelected(currCarSelected)) - engineNegator;
		newBodyKitStat = StaticCarStats.instance.bodyKitStatAfterUpgrades(currCarSelected,
			StaticCarStats.instance.bodyKitUpgradeNumberOnCarSelected(currCarSelected)) - bodyKitNegator;
		newBoostTimeAllowedStat = StaticCarStats.instance.boostTimeAllowedStat(currCarSelected,
			StaticCarStats.instance.boostUpgradeNumberOnCarSelected(currCarSelected)) - boostNegator;
		newAirBrakeStrengthStat = StaticCarStats.instance.airBrakeStrengthStat(currCarSelected,
			StaticCarStats.instance.airbrakesUpgradeNumberOnCarSelected(currCarSelected)) - airBrakesNegator;
		
		
		// Level 4 is treated as the top, so the level+1 lookup is made only below it.
		if(StaticCarStats.instance.engineUpgradeNumberOnCarSelected(currCarSelected) < 4)
		{
			engineStat_AfterUpgrade = StaticCarStats.instance.engineStatAfterUpgrades(currCarSelected,
				StaticCarStats.instance.engineUpgradeNumberOnCarSelected(currCarSelected) + 1) - engineNegator;
		}
		
		if(StaticCarStats.instance.bodyKitUpgradeNumberOnCarSelected(currCarSelected) < 4)
		{
			bodyKitStat_AfterUpgrade = StaticCarStats.instance.bodyKitStatAfterUpgrades(currCarSelected,
				StaticCarStats.instance.bodyKitUpgradeNumberOnCarSelected(currCarSelected) + 1) - bodyKitNegator;
		}
		
		if(StaticCarStats.instance.boostUpgradeNumberOnCarSelected(currCarSelected) < 4)
		{
			boostTimeAllowedStat_AfterUpgrade = StaticCarStats.instance.boostTimeAllowedStat(currCarSelected,
				StaticCarStats.instance.boostUpgradeNumberOnCarSelected(currCarSelected) + 1) - boostNegator;
		}
		
		if(StaticCarStats.instance.airbrakesUpgradeNumberOnCarSelected(currCarSelected) < 4)
		{
			airBrakeStrengthStat_AfterUpgrade = StaticCarStats.instance.airBrakeStrengthStat(currCarSelected,
				StaticCarStats.instance.airbrakesUpgradeNumberOnCarSelected(currCarSelected) + 1) - airBrakesNegator;
		}
		
		// Raw caps of 130, 130, 40 and 23 minus the offsets leave bar ranges of 65, 65, 40 and 23.
		maximumStatEngine = 130f - engineNegator;
		maximumStatBodyKit = 130f - bodyKitNegator;
		maximumStatBoost = 40f - boostNegator;
		maximumStatAirBrakes = 23f - airBrakesNegator;
		
		// A per-car value moves range between engine and body kit: the engine maximum grows by
		// newMax and the body kit maximum shrinks by twice that. For example, a difference of 0.5
		// gives newMax 0.1, an engine maximum of 65*1.1 = 71.5 and a body kit maximum of 65*0.8 =
		// 52.
		float newMax = StaticCarStats.instance.carType(currCarSelected).engineBodyKitGuiBarDifference * 0.2f;
		maximumStatEngine *= (1.0f + newMax);
		maximumStatBodyKit *= (1.0f - newMax*2.0f);
		
		// ChangeBarLength multiplies each fraction by the bar's full width, so a fraction above 1
		// draws wider than full.
		guiBarEngine.AnimateScaleItween(newEngineStat / maximumStatEngine);
		guiBarBodyKit.AnimateScaleItween(newBodyKitStat / maximumStatBodyKit);
		guiBarBoost.AnimateScaleItween(newBoostTimeAllowedStat / maximumStatBoost);
		guiBarBrakes.AnimateScaleItween(newAirBrakeStrengthStat / maximumStatAirBrakes);
		
		// Overlays return to the current values, so a preview shown for the previously selected
		// car does not remain on screen.
		ResetUpgradeBars();
		
		UpdateGraphicalRepresentations();
	}


	/// <summary>
	/// typeOfUpgrade 1 to 4 means engine, body kit, boost or brakes, and any other value does
	/// nothing. Both overlays of the chosen stat stretch to the next-level fraction until
	/// ResetUpgradeBars or UpdateStatBars pulls them back.
	/// </summary>
	public void ShowBarUpgradeGain(int typeOfUpgrade)
	{
		// This function will really show how much the player would gain if they upgraded one of the stats.
		
		if(typeOfUpgrade == 1)
		{
			guiBarEngine_UpgradeGainFlasher.AnimateScaleItween(engineStat_AfterUpgrade / maximumStatEngine);
			guiBarEngine_UpgradeGainBg.AnimateScaleItween(engineStat_AfterUpgrade / maximumStatEngine);
		}
		if(typeOfUpgrade == 2)
		{
			guiBarBodyKit_UpgradeGainFlasher.AnimateScaleItween(bodyKitStat_AfterUpgrade / maximumStatBodyKit);
			guiBarBodyKit_UpgradeGainBg.AnimateScaleItween(bodyKitStat_AfterUpgrade / maximumStatBodyKit);
		}
		if(typeOfUpgrade == 3)
		{
			guiBarBoost_UpgradeGainFlasher.AnimateScaleItween(boostTimeAllowedStat_AfterUpgrade / maximumStatBoost);
			guiBarBoost_UpgradeGainBg.AnimateScaleItween(boostTimeAllowedStat_AfterUpgrade / maximumStatBoost);
		}
		if(typeOfUpgrade == 4)
		{
			guiBarBrakes_UpgradeGainFlasher.AnimateScaleItween(airBrakeStrengthStat_AfterUpgrade / maximumStatAirBrakes);
			guiBarBrakes_UpgradeGainBg.AnimateScaleItween(airBrakeStrengthStat_AfterUpgrade / maximumStatAirBrakes);
		}
	}
	
	/// <summary>
	/// Uses the same 1-to-4 stat code and draws the chosen stat's current level on the shared
	/// side-bar squares.
	/// </summary>
	public void UpdateUpgradeGraphicalRepresentationOnSideBar(int typeOfUpgrade)
	{
		if(typeOfUpgrade == 1)
		{
			sideBarUpgradeGraphicalRepresentation.UpdateMaterials(StaticCarStats.instance.engineUpgradeNumberOnCarSelected(carSelectButtonHandler.currentCarSelectedInt), false);
		}
		if(typeOfUpgrade == 2)
		{
			sideBarUpgradeGraphicalRepresentation.UpdateMaterials(StaticCarStats.instance.bodyKitUpgradeNumberOnCarSelected(carSelectButtonHandler.currentCarSelectedInt), false);
		}
		if(typeOfUpgrade == 3)
		{
			sideBarUpgradeGraphicalRepresentation.UpdateMaterials(StaticCarStats.instance.boostUpgradeNumberOnCarSelected(carSelectButtonHandler.currentCarSelectedInt), false);
		}
		if(typeOfUpgrade == 4)
		{
			sideBarUpgradeGraphicalRepresentation.UpdateMaterials(StaticCarStats.instance.airbrakesUpgradeNumberOnCarSelected(carSelectButtonHandler.currentCarSelectedInt), false);
		}
	}
	
	/// <summary>
	/// Sets both overlays of every stat to the current fraction, which leaves no visible gain
	/// segment.
	/// </summary>
	public void ResetUpgradeBars()
	{
		// These are the guys that show the bars that aren't flashing, but 
		// overlap the bars that are flashing so only show the part that has been increased
		// by the gain for the upgrade.
		
		guiBarEngine_UpgradeGainFlasher.AnimateScaleItween(newEngineStat / maximumStatEngine);
		guiBarEngine_UpgradeGainBg.AnimateScaleItween(newEngineStat / maximumStatEngine);
		guiBarBodyKit_UpgradeGainFlasher.AnimateScaleItween(newBodyKitStat / maximumStatBodyKit);
		guiBarBodyKit_UpgradeGainBg.AnimateScaleItween(newBodyKitStat / maximumStatBodyKit);
		guiBarBoost_UpgradeGainFlasher.AnimateScaleItween(newBoostTimeAllowedStat / maximumStatBoost);
		guiBarBoost_UpgradeGainBg.AnimateScaleItween(newBoostTimeAllowedStat / maximumStatBoost);
		guiBarBrakes_UpgradeGainFlasher.AnimateScaleItween(newAirBrakeStrengthStat / maximumStatAirBrakes);
		guiBarBrakes_UpgradeGainBg.AnimateScaleItween(newAirBrakeStrengthStat / maximumStatAirBrakes);
		
	}
	
	/// <summary>
	/// Redraws each stat's four level squares from its saved level for the selected car.
	/// </summary>
	private void UpdateGraphicalRepresentations()
	{
		engineGraphicalRepresentation.UpdateMaterials(StaticCarStats.instance.engineUpgradeNumberOnCarSelected(carSelectButtonHandler.currentCarSelectedInt), false);
		bodyKitGraphicalRepresentation.UpdateMaterials(StaticCarStats.instance.bodyKitUpgradeNumberOnCarSelected(carSelectButtonHandler.currentCarSelectedInt), false);
		boostGraphicalRepresentation.UpdateMaterials(StaticCarStats.instance.boostUpgradeNumberOnCarSelected(carSelectButtonHandler.currentCarSelectedInt), false);
		airBrakesGraphicalRepresentation.UpdateMaterials(StaticCarStats.instance.airbrakesUpgradeNumberOnCarSelected(carSelectButtonHandler.currentCarSelectedInt), false);
	}
	
	/// <summary>
	/// Calling ResetSprites(true) on each representation stops its square flashing and makes its
	/// flashing squares transparent again.
	/// </summary>
	public void StopFlashingStatBars()
	{
		engineGraphicalRepresentation.ResetSprites(true);
		bodyKitGraphicalRepresentation.ResetSprites(true);
		boostGraphicalRepresentation.ResetSprites(true);
		airBrakesGraphicalRepresentation.ResetSprites(true);
	}
}
