/*
 * Holds only a scroll area transform set in the inspector; Awake does nothing.
 */
using UnityEngine;

public class MoveScrollBarAlong : MonoBehaviour
{
    public Transform scrollAreaT;

    void Awake()
    {
    }
	
}
