/*
 * Shows the coin store. Start fills five label pairs with fixed prices and coin amounts, and
 * Update keeps the coin balance label current. Each package button passes a product ID to
 * GameManager.PurchasePackage. BackBtn destroys the store and returns GameManager to its previous
 * state.
 */
using UnityEngine;
using System;


/// <summary>
/// Serializable so that each label pair can be assigned in the inspector.
/// </summary>
[Serializable] 
public class CoinsDetail
{
	
	public UILabel PackageCoinslbl;
	public UILabel packageAmountlbl;
}

public class StoreMenuEventListner : MonoBehaviour
{
	
	/// <summary>
	/// Needs at least five entries, or Start throws IndexOutOfRangeException. Entry 0 is the
	/// cheapest pack and entry 4 the largest.
	/// </summary>
	public CoinsDetail[] arrayOfCoins;
	public UILabel coinslbl;
	
	void Start () 
	{
		
		coinslbl.text = UserPrefs.totalCoins.ToString();
		arrayOfCoins[4].packageAmountlbl.GetComponent<UILabel>().text = "$19.99";
		arrayOfCoins[4].PackageCoinslbl.GetComponent<UILabel>().text = "300,000";
		arrayOfCoins[3].packageAmountlbl.GetComponent<UILabel>().text = "$9.99";
		arrayOfCoins[3].PackageCoinslbl.GetComponent<UILabel>().text = "125,000";
		arrayOfCoins[2].packageAmountlbl.GetComponent<UILabel>().text = "$4.99";
		arrayOfCoins[2].PackageCoinslbl.GetComponent<UILabel>().text = "50,000";
		arrayOfCoins[1].packageAmountlbl.GetComponent<UILabel>().text = "$1.99";
		arrayOfCoins[1].PackageCoinslbl.GetComponent<UILabel>().text = "20,000";
		arrayOfCoins[0].packageAmountlbl.GetComponent<UILabel>().text = "$0.99";
		arrayOfCoins[0].PackageCoinslbl.GetComponent<UILabel>().text = "5,000";
		
	}
	
	void OnDestroy () 
	{
		
	}
	
	public void BackBtn()
	{
		// Unity defers Destroy to the end of the frame, so the rest of this method still runs.
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
		
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,SingeltonBase<GameManager>.Instance.GetPreviousGameState());
		
	}
	
	
	public void coinsPackage1Pressed()
	{
		SingeltonBase<GameManager>.Instance.PurchasePackage("com.ralvilia.busHillCoin4point5");
		
	}
	
	public void coinsPackage2Pressed()
	{
		SingeltonBase<GameManager>.Instance.PurchasePackage("com.ralvilia.busHillCoin7");
	}
	
	public void coinsPackage3Pressed()
	{
		SingeltonBase<GameManager>.Instance.PurchasePackage("com.ralvilia.busHillCoin15");
	}
	
	public void bcoinsPackage4Pressed()
	{
		SingeltonBase<GameManager>.Instance.PurchasePackage("com.ralvilia.busHillCoin30");
	}
	public void coinsPackage5Pressed()
	{
		SingeltonBase<GameManager>.Instance.PurchasePackage("com.ralvilia.busHillCoin50");
	}


	void Update () 
	{
		coinslbl.text = UserPrefs.totalCoins.ToString();
		
	}
	
	

	
	/// <summary>
	/// Does the same as Update, for callers that need the label refreshed at once.
	/// </summary>
	public void updateCoions()
	{
		coinslbl.text = UserPrefs.totalCoins.ToString();
	}
	
	
}
