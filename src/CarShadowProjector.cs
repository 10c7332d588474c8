/*
 * At Start, turns the shadow projector on only if the saved shadows setting is 1, falling back to
 * ShadowsDefault when nothing is saved.
 */
using UnityEngine;

public class CarShadowProjector : MonoBehaviour {

	public Projector projector;
	public DefaultInt ShadowsDefault = new DefaultInt(){name = "ShadowsDefault", defaultedValue = 1}; // 0 is off, 1 is on.
	 
	void Start () {
		SetShadowProjection(PlayerPrefs.GetInt(PlayerPrefsStrings.enableShadows, (int)ShadowsDefault)== 1);
	}
	
	public void SetShadowProjection (bool enabled){
		projector.enabled = enabled;
	}
}
