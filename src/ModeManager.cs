/*
 * Ties each child button under content to a mode name and price by its position, charges coins to
 * unlock a mode, and starts the chosen mode's level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModeManager : MonoBehaviour
{
	public string[] MODENAMES;
	public int[] PRICES;
	[Header("================================")]
	public Transform content;

	ProductCustom[] btnsMode;

	void Awake()
	{
		btnsMode = new ProductCustom[content.childCount];
		for(int i=0;i< content.childCount;i++)
		{
			btnsMode[i] = content.GetChild(i).GetComponent<ProductCustom>();
			// Index i links a button to MODENAMES[i] and PRICES[i], so both arrays need at least
			// as many entries as content has children.
			btnsMode[i].setInfo(MODENAMES[i], PRICES[i], i, this, "SelectMode/Level_Mode_Mode");
		}
	}

	public void OnUnlockMode(int indexMode)
	{
		if(!CoinManager.Instance.CheckBeforeBuy(PRICES[indexMode]))
		{
			CoinManager.Instance.showNotEnoughCoin();
			return;
		}

		// Coins are taken only after the balance check succeeds.
		CoinManager.Instance.MinusCoin(PRICES[indexMode]);
		btnsMode[indexMode].UnlockButton();
	}

	public void OnClickMode(int indexMode)
	{
		SoundAndMusicPower.Instance.StopBgMusic();
		Logic.INTRO = false;
		Logic.mapIndex = indexMode;
		CoinManager.Instance.LoadLevels(2);
	}
}
