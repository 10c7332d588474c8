/*
 * Caches the cost of each of the nine car unit types in a public array when the component starts,
 * so other code can read a cost by index.
 */
using UnityEngine;

public class CarCosts : MonoBehaviour {

	public int[] carCosts;
	// Use this for initialization
	void Start () {
		// Index i holds the cost of CAR(i+1), so carCosts[0] is CAR1 and carCosts[8] is CAR9; the
		// cast to int drops any fractional part of the cost.
		carCosts = new int[9];
		carCosts[0] = (int) StartingCarValues.instance.GetDefinitionByType(UnitDefinition.UnitType.CAR1).cost;
		carCosts[1] = (int) StartingCarValues.instance.GetDefinitionByType(UnitDefinition.UnitType.CAR2).cost;
		carCosts[2] = (int) StartingCarValues.instance.GetDefinitionByType(UnitDefinition.UnitType.CAR3).cost;
		carCosts[3] = (int) StartingCarValues.instance.GetDefinitionByType(UnitDefinition.UnitType.CAR4).cost;
		carCosts[4] = (int) StartingCarValues.instance.GetDefinitionByType(UnitDefinition.UnitType.CAR5).cost;
		carCosts[5] = (int) StartingCarValues.instance.GetDefinitionByType(UnitDefinition.UnitType.CAR6).cost;
		carCosts[6] = (int) StartingCarValues.instance.GetDefinitionByType(UnitDefinition.UnitType.CAR7).cost;
		carCosts[7] = (int) StartingCarValues.instance.GetDefinitionByType(UnitDefinition.UnitType.CAR8).cost;
		carCosts[8] = (int) StartingCarValues.instance.GetDefinitionByType(UnitDefinition.UnitType.CAR9).cost;

	}

}
