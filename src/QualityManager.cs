/*
 * Quality tier source: GetRating creates a QualityManager object the first time it runs without an
 * instance, then returns HIGH in every case, and Start renames that object.
 */
using UnityEngine;

public class QualityManager : StaticScript {
    public static QualityManager instance;

    public static readonly CustomQualityLevel defaultLevel = CustomQualityLevel.MED;
    public static readonly CustomQualityLevel editorLevel = CustomQualityLevel.VERY_HIGH;

    public void Start () {
        name = "QualityManager";
        if(GetRating() >= CustomQualityLevel.HIGH){
        }
    }

    public static CustomQualityLevel GetRating(){
        if(!instance){
            instance = (new GameObject()).AddComponent<QualityManager>();
        }

        return CustomQualityLevel.HIGH;
    }
}
