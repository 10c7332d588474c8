/*
 * Deactivates this object at start unless the saved CarSelected value is 3 or more.
 */
using UnityEngine;

public class ChangeBrakeButtonState : MonoBehaviour
{
    void Start()
    {
        if(PlayerPrefs.GetInt(PlayerPrefsStrings.CarSelected, 0) < 3)
        {
            gameObject.active = false;
        }
    }
}
