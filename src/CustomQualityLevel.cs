/*
 * Ordered quality tiers, held in a struct that wraps a private rating: LOW 5, MED 10, HIGH 15,
 * VERY_HIGH 20. Every comparison operator compares the rating, so HIGH >= MED holds because 15 >=
 * 10. Tiers can only come from these static fields, since the constructor is private.
 */
using UnityEngine;

public struct CustomQualityLevel
{
    private int rating;
    private CustomQualityLevel(int rating){
        this.rating = rating;
    }

    public static CustomQualityLevel LOW = new CustomQualityLevel(5);
    public static CustomQualityLevel MED = new CustomQualityLevel(10);
    public static CustomQualityLevel HIGH = new CustomQualityLevel(15);
    public static CustomQualityLevel VERY_HIGH = new CustomQualityLevel(20);

    public override bool Equals(object obj)
    {
        // Falls back to value-type equality over the single rating field, which agrees with ==.
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public static bool operator == (CustomQualityLevel a, CustomQualityLevel b){
        return a.rating == b.rating;
    }
    public static bool operator != (CustomQualityLevel a, CustomQualityLevel b){
        return a.rating != b.rating;
    }

    public static bool operator > (CustomQualityLevel a, CustomQualityLevel b){
        return a.rating > b.rating;
    }
    public static bool operator >= (CustomQualityLevel a, CustomQualityLevel b){
        return a.rating >= b.rating;
    }
    public static bool operator < (CustomQualityLevel a, CustomQualityLevel b){
        return a.rating < b.rating;
    }
    public static bool operator <= (CustomQualityLevel a, CustomQualityLevel b){
        return a.rating <= b.rating;
    }
}
