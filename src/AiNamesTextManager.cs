/*
 * Puts the three AI opponent names and their coin rewards for the selected track onto tk2d text
 * meshes, along with the multiplayer reward. The track number picks one of eight name arrays, and
 * its first three entries fill both the active and the inactive copy of each opponent label.
 * Rewards come from the shared reward table after it is rebuilt. Each reward label is narrowed for
 * amounts of 1000 or more, and only then is every mesh committed.
 */
using UnityEngine;

public class AiNamesTextManager : MonoBehaviour {

	public tk2dTextMesh aiOpp1_Active;
	public tk2dTextMesh aiOpp2_Active;
	public tk2dTextMesh aiOpp3_Active;
	
	public tk2dTextMesh aiOpp1_Inactive;
	public tk2dTextMesh aiOpp2_Inactive;
	public tk2dTextMesh aiOpp3_Inactive;

	public tk2dTextMesh aiCoinReward1;
	public tk2dTextMesh aiCoinReward2;
	public tk2dTextMesh aiCoinReward3;

	public tk2dTextMesh multiplayerCoinReward;

	private DefaultString[] aiNames;
	
	public TrackSelectWindow trackSelectWindow;

	public void SetAiGhostNames()
	{	
		// Tracks 0 to 7 each select their own name array. Any other number leaves aiNames as the
		// previous call set it, and it is null before any match.
		if(trackSelectWindow.trackNumber == 0)
			aiNames = AiNames.instance.aiNamesTrack1;
		if(trackSelectWindow.trackNumber == 1)
			aiNames = AiNames.instance.aiNamesTrack2;
		if(trackSelectWindow.trackNumber == 2)
			aiNames = AiNames.instance.aiNamesTrack3;
		if(trackSelectWindow.trackNumber == 3)
			aiNames = AiNames.instance.aiNamesTrack4;
		if(trackSelectWindow.trackNumber == 4)
			aiNames = AiNames.instance.aiNamesTrack5;
		if(trackSelectWindow.trackNumber == 5)
			aiNames = AiNames.instance.aiNamesTrack6;
		if(trackSelectWindow.trackNumber == 6)
			aiNames = AiNames.instance.aiNamesTrack7;
		if(trackSelectWindow.trackNumber == 7)
			aiNames = AiNames.instance.aiNamesTrack8;
		
		//Set Names
		aiOpp1_Active.text = aiNames[0];
		aiOpp2_Active.text = aiNames[1];
		aiOpp3_Active.text = aiNames[2];
		
		aiOpp1_Inactive.text = aiNames[0];
		aiOpp2_Inactive.text = aiNames[1];
		aiOpp3_Inactive.text = aiNames[2];
		
		// Commit applies the text set above to each mesh; the new names do not show until it runs.
		aiOpp1_Active.Commit();
		aiOpp2_Active.Commit();
		aiOpp3_Active.Commit();
		
		aiOpp1_Inactive.Commit();
		aiOpp2_Inactive.Commit();
		aiOpp3_Inactive.Commit();
		
		
		//Set Rewards
		RewardsForBeatingOpponents.instance.SetRewardsArray();

		aiCoinReward1.text = string.Empty + RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 0].ToString();
		aiCoinReward2.text = string.Empty + RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 1].ToString();
		aiCoinReward3.text = string.Empty + RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 2].ToString();

		Vector3 smallScale = new Vector3(.1f, .1f, 1);
		Vector3 smallerScale = new Vector3(.08f, .1f, 1);

		// Amounts of 1000 or more get x scale 0.08 instead of 0.1, so 999 keeps the normal width
		// while 1000 and above are drawn narrower.
		if(RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 0] >= 1000)
			aiCoinReward1.scale = smallerScale;
		else
			aiCoinReward1.scale = smallScale;

		if(RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 1] >= 1000)
			aiCoinReward2.scale = smallerScale;
		else
			aiCoinReward2.scale = smallScale;

		if(RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 2] >= 1000)
			aiCoinReward3.scale = smallerScale;
		else
			aiCoinReward3.scale = smallScale;
		

		// The multiplayer reward comes from a one-dimensional array indexed by track alone.
		multiplayerCoinReward.text = string.Empty + RewardsForBeatingOpponents.instance.dallenexRewardsArray[trackSelectWindow.trackNumber].ToString();

		aiCoinReward1.Commit();
		aiCoinReward2.Commit();
		aiCoinReward3.Commit();

		multiplayerCoinReward.Commit();
	}
}
