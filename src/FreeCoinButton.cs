/*
 * Claims reward id once enough views are banked: it shows the message, then SaveReward grants the
 * reward and spends the views.
 */
using UnityEngine;

public class FreeCoinButton : MonoBehaviour {
	
	public FreeCoinScene freeCoinScene;
	public int id;

	public void OnClick()
	{
		int requiredNumberView = FreeCoinScene.GetRequiredNumberView (id);
		if (ProfileManager.userProfile.numberViewVideo >= requiredNumberView) {

			freeCoinScene.showDialog(FreeCoinScene.GetRewardMessage(id));

			FreeCoinScene.SaveReward(id);
		}
	}
}
