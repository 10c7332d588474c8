/*
 * Holds the coin reward amounts and store product ids for the four coin bundles. Each bundle's
 * StoreProduct is looked up from StoreManager by id on every access.
 */
using UnityEngine;

public class IapManager : MonoBehaviour {

	public DefaultInt coinsRewardSmall;
	public DefaultInt coinsRewardMedium;
	public DefaultInt coinsRewardBig;
	public DefaultInt coinsRewardMassive;
	
	public string coinsSmallIdString = "com.renrorel.jumpcar.coinssmall";
	public string coinsMediumIdString = "com.renrorel.jumpcar.coinsmedium";
	public string coinsBigIdString = "com.renrorel.jumpcar.coinsbig";
	public string coinsMassiveIdString = "com.renrorel.jumpcar.coinsmassive";
	
	/// <summary>
	/// The shared instance comes from ResourceScriptManager; the product getters below read ids
	/// from that instance, not from the object they are called on.
	/// </summary>
	public static IapManager instance
	{
		get
		{
			return ResourceScriptManager.GetInstance<IapManager>();
		}
	}
	
	public StoreProduct coinsSpSmall
	{
		get
		{
			return StoreManager.instance.GetProduct(instance.coinsSmallIdString);
		}
	}
	public StoreProduct coinsSpMedium
	{
		get
		{
			return StoreManager.instance.GetProduct(instance.coinsMediumIdString);
		}
	}
	public StoreProduct coinsSpBig
	{
		get
		{
			return StoreManager.instance.GetProduct(instance.coinsBigIdString);
		}
	}
	public StoreProduct coinsSpMassive
	{
		get
		{
			return StoreManager.instance.GetProduct(instance.coinsMassiveIdString);
		}
	}
}
