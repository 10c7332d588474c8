/*
 * Fills five GUIText labels with the coin rewards for beating each AI opponent on the track chosen
 * in trackSelectWindow, reading row trackNumber of the shared reward table.
 */
using UnityEngine;

public class AiCoinRewardTextManager : MonoBehaviour {
	public GUIText aiCoinReward1;
	public GUIText aiCoinReward2;
	public GUIText aiCoinReward3;
	public GUIText aiCoinReward4;
	public GUIText aiCoinReward5;
	
	public TrackSelectWindow trackSelectWindow;
	
	public void SetAiCoinRewards()
	{	
		// The table is rebuilt before the reads so they see current values; columns 0 to 4 feed
		// labels 1 to 5.
		RewardsForBeatingOpponents.instance.SetRewardsArray();

		aiCoinReward1.text = RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 0].ToString();
		aiCoinReward2.text = RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 1].ToString();
		aiCoinReward3.text = RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 2].ToString();
		aiCoinReward4.text = RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 3].ToString();
		aiCoinReward5.text = RewardsForBeatingOpponents.instance.aiRewardsArray[trackSelectWindow.trackNumber, 4].ToString();
	}
}
