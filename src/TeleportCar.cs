/*
 * Holds references to a car, a destination and a physics-reset flag.
 */
using UnityEngine;

public class TeleportCar : MonoBehaviour 
{
public Transform playersCarT;

public Transform positionToMoveTo;

public bool resetPhysics;

void OnTriggerEnter(Collider col)
{
}
}
