/*
 * Marks a shop tab as selected by showing or hiding its white sprite. GameShop hides every tab
 * before it shows the chosen one.
 */
using UnityEngine;

public class GameShopTopButton : MonoBehaviour
{
	public UIButton button;

	public UISprite whiteSprite;

	public UILabel lable;

	public void Show()
	{
		this.whiteSprite.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.whiteSprite.gameObject.SetActive(false);
	}
}
