/*
 * Holds colour choices for nine cars as separate inspector arrays. SetArrays copies them into one
 * 9-by-6 grid indexed by car, then colour, and sets coloursHaveBeenSetUp when finished.
 */
using UnityEngine;

public class CarColours : MonoBehaviour {
	
	public Color [] coloursCar0;
	public Color [] coloursCar1;
	public Color [] coloursCar2;
	public Color [] coloursCar3;
	public Color [] coloursCar4;	
	public Color [] coloursCar5;	
	public Color [] coloursCar6;	
	public Color [] coloursCar7;	
	public Color [] coloursCar8;

	public Color [,] coloursForAllCars;
	
	public bool coloursHaveBeenSetUp;
	
	
	public static CarColours instance {
        get { return (CarColours)ResourceScriptManager.GetInstance<CarColours>(); }
    }
	
	public void SetArrays(){
		// Each car array may hold at most six colours, or the copy throws an index error; a
		// shorter array leaves its remaining cells at the default Color.
		coloursForAllCars = new Color[9,6];
		
		int arrayPosPointer  = 0;
		
		// Post-increment gives the car arrays rows 0 to 8 in order.
		AddToArrayOfArrays(coloursCar0,arrayPosPointer++);
		AddToArrayOfArrays(coloursCar1,arrayPosPointer++);
		AddToArrayOfArrays(coloursCar2,arrayPosPointer++);
		AddToArrayOfArrays(coloursCar3,arrayPosPointer++);
		AddToArrayOfArrays(coloursCar4,arrayPosPointer++);
		AddToArrayOfArrays(coloursCar5,arrayPosPointer++);
		AddToArrayOfArrays(coloursCar6,arrayPosPointer++);
		AddToArrayOfArrays(coloursCar7,arrayPosPointer++);
		AddToArrayOfArrays(coloursCar8,arrayPosPointer++);
		
		coloursHaveBeenSetUp = true;
	}
	
	void AddToArrayOfArrays(Color [] coloursToAdd,int carRow){
		int index  = 0;
		
		foreach (Color col in coloursToAdd) {
			coloursForAllCars[carRow,index++] = col;
		}
	}
}
