/*
 * Empty component that declares no fields or methods, so attaching it changes nothing by itself.
 */
using UnityEngine;

public class CurrentUpgradeFinder : MonoBehaviour {
}
