/*
 * Start computes a power multiplier from the car's definition and its body-kit and engine
 * upgrades. It then copies that multiplier and the inspector values into the Drivetrain,
 * Rigidbody, RocketBoost, AerodynamicResistance and PhysicMaterials components. An opponent takes
 * its car and upgrade numbers from OpponentGhostData, the player from PlayerPrefs for the selected
 * car. Air-brake strength and boost time add PlayerPrefs upgrade counts to the definition's
 * starting values, with the boost step set by the car's group. The grip and friction fields are
 * copied across unchanged.
 */
using UnityEngine;

//This is where we set all of the cars physics values.
public class CarSettings_OldSavedUnityCarVersion : MonoBehaviour {
	
	/// <summary>
	/// Derived in Start; it is not an inspector setting.
	/// </summary>
	float powerMultiplier;
	public float minRPM;
	public float maxRPM;
	public float shiftSpeed;
	public float airBrakesResistance;
	public float airResistance;
	public float airResistanceArea;
	public float boostPower;
	[HideInInspector]
	public float boostTimeAllowed;
	
	public float roadGrip;
	public float roadRollingFriction;
	public float roadDynamicFriction;
	public float roadStaticFriction;
	
	public float offRoadGrip;
	public float offRoadRollingFriction;
	public float offRoadDynamicFriction;
	public float offRoadStaticFriction;
	
	public float snowAndIceGrip;
	public float snowAndIceRollingFriction;
	public float snowAndIceDynamicFriction;
	public float snowAndIceStaticFriction;
	
	public Drivetrain drivetrain;
	public PhysicMaterials physicMaterials;
	public AerodynamicResistance aerodynamicResistance;
	public RocketBoost rocketBoost;
	
	StartingCarValues startingCarValues;
	UnitDefinition carType;
	public int carNumber;
	public int bodyKitUpgradeNumber;
	public int engineUpgradeNumber;
	
	[HideInInspector]
	public bool opponent;
	
	bool automatic=true;
	/// <summary>
	/// Fixed mass written to the rigidbody in Start, replacing whatever value the Rigidbody had.
	/// </summary>
	float mass = 950;

	// Use this for initialization
	void Start ()
	{
	
		if (opponent){
			carNumber = OpponentGhostData.instance.carNumber;
			bodyKitUpgradeNumber = OpponentGhostData.instance.bodyKitUpgradeNumber;
			engineUpgradeNumber = OpponentGhostData.instance.engineUpgradeNumber;
			
		}
		else{
			// Key names are set up only on the player path.
			if (!PlayerPrefsStrings.hasBeenSetUp){
				PlayerPrefsStrings.SetStrings();
			}
			carNumber = PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected ,0);
			bodyKitUpgradeNumber = PlayerPrefs.GetInt(PlayerPrefsStrings.BodyKitUpgradeOnCar[carNumber],0);
			engineUpgradeNumber = PlayerPrefs.GetInt(PlayerPrefsStrings.EngineUpgradeOnCar[carNumber],0);
		}
		
		UnitDefinition.UnitType unitType = (UnitDefinition.UnitType)carNumber;
		carType = StartingCarValues.instance.GetDefinitionByType(unitType);
		// Each body-kit upgrade adds about 1.667% and each engine upgrade about 3.33%. With a
		// starting value of 1.2, two body-kit upgrades and three engine upgrades, the result is
		// 1.2 × (1 + 0.0333 + 0.0999) ≈ 1.36.
		powerMultiplier = carType.startingPowerMultiplier*(1+(bodyKitUpgradeNumber * .01667f + engineUpgradeNumber * .0333f));
		print (this.transform.name + "   numberOfCar = " + carType.numberOfCar + "    starting powerMultiplier = " + carType.startingPowerMultiplier + 
			"    adjusted powerMultiplier after upgrades = "  +	powerMultiplier);
		

		drivetrain.powerMultiplier = powerMultiplier;
		
		drivetrain.minRPM = minRPM; 
		// Both RPM limits scale with the multiplier, but minRPM does not. For example, maxRPM 7000
		// at 1.36 gives 9520, and maxPowerRPM gives 7000 × 0.9 × 1.36 = 8568.
		drivetrain.maxRPM = maxRPM * powerMultiplier; 
		drivetrain.maxPowerRPM = maxRPM * 0.9f * powerMultiplier; 
		
		// transmissionRFA 0, 1 and 2 select RWD, FWD and AWD; any other value leaves the
		// drivetrain's transmission as it was before SetTransmission applies it.
		if (carType.transmissionRFA == 0){
			drivetrain.transmission = Drivetrain.Transmissions.RWD;
		}
		if (carType.transmissionRFA == 1){
			drivetrain.transmission = Drivetrain.Transmissions.FWD;
		}
		if (carType.transmissionRFA == 2){
			drivetrain.transmission = Drivetrain.Transmissions.AWD;
		}
		drivetrain.SetTransmission();
		
		drivetrain.setAutomatic = automatic;
		drivetrain.shiftSpeed = shiftSpeed;
		
		rigidbody.mass = mass;

		
		// Cars 1 to 9 form three groups of three. Each brake upgrade adds 2 in every group, while
		// each boost upgrade adds 1.5, 2 or 2.5 by group. For example, car 5 with starting boost
		// length 4 and three boost upgrades gets 4 + 6 = 10. Car numbers outside 1 to 9 leave both
		// values unchanged.
		if (carType.numberOfCar == 1 || carType.numberOfCar == 2 || carType.numberOfCar == 3 ){
			// These upgrade counts come from PlayerPrefs on both the opponent and player paths.
			airBrakesResistance = carType.startingAirBrakeStrength + (PlayerPrefs.GetInt(PlayerPrefsStrings.BrakesUpgradeOnCar[carNumber],0) * 2);
			boostTimeAllowed = carType.startingBoostLength + (PlayerPrefs.GetInt(PlayerPrefsStrings.BoostUpgradeOnCar[carNumber],0) * 1.5f);
		}
		if (carType.numberOfCar == 4 || carType.numberOfCar == 5 || carType.numberOfCar == 6 ){
			airBrakesResistance = carType.startingAirBrakeStrength + (PlayerPrefs.GetInt(PlayerPrefsStrings.BrakesUpgradeOnCar[carNumber],0) * 2);
			boostTimeAllowed = carType.startingBoostLength + (PlayerPrefs.GetInt(PlayerPrefsStrings.BoostUpgradeOnCar[carNumber],0) * 2f);
		}
		if (carType.numberOfCar == 7 || carType.numberOfCar == 8 || carType.numberOfCar == 9 ){
			airBrakesResistance = carType.startingAirBrakeStrength + (PlayerPrefs.GetInt(PlayerPrefsStrings.BrakesUpgradeOnCar[carNumber],0) * 2);
			boostTimeAllowed = carType.startingBoostLength + (PlayerPrefs.GetInt(PlayerPrefsStrings.BoostUpgradeOnCar[carNumber],0) * 2.5f);
		}
		// Boost force is the starting power times 1.35, with no upgrade term.
		rocketBoost.force = carType.startingBoostPower *1.35f;
		
		aerodynamicResistance.Cx = airResistance;
		aerodynamicResistance.Area = airResistanceArea;
		
		physicMaterials.roadGrip = roadGrip;
		physicMaterials.roadRollingFriction = roadRollingFriction;
		physicMaterials.roadDynamicFriction = roadDynamicFriction;
		physicMaterials.roadStaticFriction = roadStaticFriction;
		
		physicMaterials.offRoadGrip = offRoadGrip;
		physicMaterials.offRoadRollingFriction = offRoadRollingFriction;
		physicMaterials.offRoadDynamicFriction = offRoadDynamicFriction;
		physicMaterials.offRoadStaticFriction = offRoadStaticFriction;
		
		physicMaterials.snowAndIceGrip = snowAndIceGrip;
		physicMaterials.snowAndIceRollingFriction = snowAndIceRollingFriction;
		physicMaterials.snowAndIceDynamicFriction = snowAndIceDynamicFriction;
		physicMaterials.snowAndIceStaticFriction = snowAndIceStaticFriction;
		

	}
}
