using UnityEngine;
using System;


[Serializable]
public class TrackType {
	
	public TrackReferences.TrackEnum trackEnum;

	// The only thing that's different about each instance of a track is the version number
	public int versionNumber;

	public TrackType(TrackReferences.TrackEnum _trackEnum, int _versionNumber)
	{
		trackEnum = _trackEnum;
		versionNumber = _versionNumber;
	}

	public string TrackKey()
	{
		return trackEnum.ToString() + "-" + versionNumber.ToString().ZeroPadLeft(2);
	}

}
