using UnityEngine;

/// <summary>
/// Base of the shop's panels: the menu they call into and the store page for a review.
/// </summary>
public class BaseShopPanel : MonoBehaviour {
	public Menu menu;

	protected void showFeedBack() {
		Application.OpenURL("market://details?id=com.example.game");
	}
}
