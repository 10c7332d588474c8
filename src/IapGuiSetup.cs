/*
 * Fills the four coin shop rows with each bundle's coin amount and store price. Start caches the
 * four products from IapManager and shows the free coins button only when TapJoy or Flurry is
 * enabled. It then fills the labels once. IapEventListener calls SetIapValuesInGui again whenever
 * the store reports updated products.
 */
using UnityEngine;
using System.Collections.Generic;


public class IapGuiSetup : MonoBehaviour {
	public GameObject freeCoinsBtnGo;
	public Transform freeCoinsBtnPosActive;
	
	public tk2dTextMesh iapDesc1;
	public tk2dTextMesh iapDesc2;
	public tk2dTextMesh iapDesc3;
	public tk2dTextMesh iapDesc4;
	public tk2dTextMesh iapCost1;
	public tk2dTextMesh iapCost2;
	public tk2dTextMesh iapCost3;
	public tk2dTextMesh iapCost4;
	
	StoreProduct coinsSmall;
	StoreProduct coinsMedium;
	StoreProduct coinsBig;
	StoreProduct coinsMassive;
	
	


	void Awake () {
		// The button is hidden in Awake, so it stays off unless Start turns it back on.
		EnableFreeCoinsBtn(false);
	}

	void Start () {
		
		coinsSmall = IapManager.instance.coinsSpSmall;
		coinsMedium = IapManager.instance.coinsSpMedium;
		coinsBig = IapManager.instance.coinsSpBig;
		coinsMassive = IapManager.instance.coinsSpMassive;
		if(GameSettings.instance.definition.tapJoyEnabled || GameSettings.instance.definition.flurryEnabled)
		{		
			EnableFreeCoinsBtn(true);
		}
		SetIapValuesInGui(null);
	}
	
	void EnableFreeCoinsBtn(bool setActive)
	{
		freeCoinsBtnGo.SetActive(setActive);
	}
	
	/// <summary>
	/// The passed list is not read; labels come from the products cached in Start and the current
	/// reward amounts in IapManager.
	/// </summary>
	public void SetIapValuesInGui(List<StoreProduct> sps)
	{
		Debug.Log(" IapManager.instance.coinsRewardSmall = " + IapManager.instance.coinsRewardSmall);
		Debug.Log(" IapManager.instance.coinsRewardMedium = " + IapManager.instance.coinsRewardMedium);
		Debug.Log(" IapManager.instance.coinsRewardBig = " + IapManager.instance.coinsRewardBig);
		Debug.Log(" IapManager.instance.coinsRewardMassive = " + IapManager.instance.coinsRewardMassive);
		
		
		// Each reward is truncated to an int, then converted to float for ThousandSeparate to
		// format.
		iapDesc1.text = ((float)(int)IapManager.instance.coinsRewardSmall).ThousandSeparate();
		iapDesc2.text = ((float)(int)IapManager.instance.coinsRewardMedium).ThousandSeparate();
		iapDesc3.text = ((float)(int)IapManager.instance.coinsRewardBig).ThousandSeparate();
		iapDesc4.text = ((float)(int)IapManager.instance.coinsRewardMassive).ThousandSeparate();
		// A price is written only once the store has supplied a non-empty one; until then the
		// label keeps its previous text.
		if(!string.IsNullOrEmpty(coinsSmall.formattedPrice))
		{
			iapCost1.text = coinsSmall.formattedPrice;
		}
		if(!string.IsNullOrEmpty(coinsMedium.formattedPrice))
		{
			iapCost2.text = coinsMedium.formattedPrice;
		}
		if(!string.IsNullOrEmpty(coinsBig.formattedPrice))
		{
			iapCost3.text = coinsBig.formattedPrice;
		}
		if(!string.IsNullOrEmpty(coinsMassive.formattedPrice))
		{
			iapCost4.text = coinsMassive.formattedPrice;
		}
		
		// tk2d text meshes only show new text after Commit, so every changed label is committed.
		iapDesc1.Commit();
		iapDesc2.Commit();
		iapDesc3.Commit();
		iapDesc4.Commit();
		
		
		
		iapCost1.Commit();
		iapCost2.Commit();
		iapCost3.Commit();
		iapCost4.Commit();
	}
	
	
}
