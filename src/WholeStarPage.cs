using UnityEngine;

/// <summary>
/// Offers every star of the chapter shown on the mission panel for diamonds.
/// </summary>
public class WholeStarPage : MonoBehaviour
{
	public int price = 50;
	public UILabel priceLabel;

	void Start()
	{
		priceLabel.text = price.ToString();
	}

	/// <summary>
	/// Spends the price and gives the chapter's missions all their stars; without enough diamonds
	/// it says so and spends nothing.
	/// </summary>
	public void OnBuy()
	{
		PlayerData playerData = SingletonMonoBehaviour<Main>.Instance.PlayerData;
		if (playerData.GetCurrency(Enums.eCurrency.Hard) < price)
		{
			NotEnoughHC.ShowBox(SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject);
			return;
		}
		playerData.AddCurrency(Enums.eCurrency.Hard, -price, PlayerData.eCurrencyFrom.Bank);
		SingletonMonoBehaviour<Main>.Instance.TopMenu.missionPanel.SetWholeStar();
		Destroy(gameObject);
	}

	public void OnClose()
	{
		Destroy(gameObject);
	}

	public static void Creat()
	{
		GameObject prefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/WholeStarPage", typeof(GameObject));
		NGUITools.AddChild(SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, prefab);
	}
}
