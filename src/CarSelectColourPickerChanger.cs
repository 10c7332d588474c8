/*
 * Recolours six swatch sprites to match the car being shown, reading row carIndex of
 * CarColours.instance.coloursForAllCars with one column per swatch (0 to 5). The swatches are
 * redrawn on Awake, again on Start, and each time LoadCarModels raises newCarHasBeenLoaded.
 */
using UnityEngine;

public class CarSelectColourPickerChanger : MonoBehaviour
{
    public GeekSprite colour0;
    public GeekSprite colour1;
    public GeekSprite colour2;
    public GeekSprite colour3;
    public GeekSprite colour4;
    public GeekSprite colour5;
    
    //--------------------------------------------------
    
    Color[] tempColourArray;
    
    //--------------------------------------------------
    
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means only enabled pickers react to the
        // static event.
        LoadCarModels.newCarHasBeenLoaded += UpdateColours;
    }
    
    //--------------------------------------------------
    
    void OnDisable()
    {
        LoadCarModels.newCarHasBeenLoaded -= UpdateColours;
    }
    
    //--------------------------------------------------
    
    void Awake()
    {
        // Every entry gets the same colour, so each GeekSprite receives one colour repeated in all
        // four slots.
        tempColourArray = new Color[4];

        CarColours.instance.SetArrays();
        
        UpdateColours(StaticCarStats.instance.carSelectedPP());
    }
    
    //--------------------------------------------------
    
    void Start()
    {
        UpdateColours(StaticCarStats.instance.carSelectedPP());
    }
    
    //--------------------------------------------------
    
    void UpdateColours(int carThatsBeenLoaded)
    {
        // SetArrays runs before every lookup, as in Awake, so the colour table is set up before it
        // is indexed.
        CarColours.instance.SetArrays();
        
        UpdateColour(0, colour0, carThatsBeenLoaded);
        UpdateColour(1, colour1, carThatsBeenLoaded);
        UpdateColour(2, colour2, carThatsBeenLoaded);
        UpdateColour(3, colour3, carThatsBeenLoaded);
        UpdateColour(4, colour4, carThatsBeenLoaded);
        UpdateColour(5, colour5, carThatsBeenLoaded);
    }
    
    //--------------------------------------------------
    
    void UpdateColour(int colourInt, GeekSprite spriteToUpdate, int carThatsBeenLoaded)
    {
        // Row is the car index and column the swatch. For example, car 2 with swatch 5 reads
        // coloursForAllCars[2,5].
        Color newColour = CarColours.instance.coloursForAllCars[carThatsBeenLoaded,colourInt];

        for(int i=0; i<tempColourArray.Length; i++)
        {
            tempColourArray[i] = newColour;
        }
        
        spriteToUpdate.config.colors = tempColourArray;
        
        spriteToUpdate.UpdateColors();

        spriteToUpdate.UpdateColors();

    }

}
