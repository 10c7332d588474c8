/*
 * Holds race state shared across scenes as statics, where -1 means no track, no AI opponent (an
 * online race) or no opponent time yet. It also builds leaderboard keys.
 */
using UnityEngine;

public static class StaticGlobalManager {
	public static float timeNeededToSubmit24HourScore;
	public static int trackNumber = -1;
	public static int aiOpponentBeingChallenged = -1;
	public static float opponentTimeFinishedRace = -1;
	public static bool soundOn = true;
	
	/// <summary>
	/// Builds a comma list of track-key and car-name pairs for cars 0 to 6, every track per car,
	/// such as A-X,B-X,A-Y. definitions needs at least seven entries.
	/// </summary>
	public static string listOfTracksWithVersionNums () {
		string listOfTracksToRetrieve = string.Empty;
		for(int i = 0; i < 7; i++ ) {
			TrackReferences.trackTypeList.ForEach(delegate (TrackType trackTypeInList) {
				listOfTracksToRetrieve += (string.IsNullOrEmpty(listOfTracksToRetrieve) ? string.Empty : ",") + trackTypeInList.TrackKey() + "-" + StartingCarValues.instance.definitions[i].nameOfCar;
			});
		}
		return listOfTracksToRetrieve;
	}
	
	/// <summary>
	/// Maps a track index to its enum, then back through GetTrack, to read the key.
	/// </summary>
	public static string TrackKeyForTrack (int trackNumber) {
		TrackReferences.TrackEnum trackEnum = TrackReferences.trackTypeList[trackNumber].trackEnum;
		TrackType trackType = TrackReferences.GetTrack(trackEnum);
		return trackType.TrackKey();
	}
}
