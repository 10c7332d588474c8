/*
 * Exposes the track list held by a shared TrackReferences instance and looks up tracks by enum
 * value.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackReferences : MonoBehaviour {

	public static List<TrackType> trackTypeList
	{
		get { return ResourceScriptManager.GetInstance<TrackReferences>()._trackTypeList; }
	}

	public List<TrackType> _trackTypeList = new List<TrackType>();

	public enum TrackEnum
	{
		DesertIntro,
		RuralBigDrop,
		CitySmallJumps,
		DesertDonutJump,
		RuralThreeBridges,
		DesertNight,

		// not actually available in game currently
		Track7,
		Track8,
		Track9,
	}

	public static TrackType GetTrack(TrackEnum _enum)
	{
		// Find returns the first match, or null when no entry has that enum value.
		return trackTypeList.Find( obj => obj.trackEnum == _enum);
	}
}
