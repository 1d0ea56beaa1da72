/*
 * Marks the shop tab that matches menu.selectedPanel in the footer by turning its label red and
 * putting its button in the Disabled state.
 */
using UnityEngine;

public class FooterPanel : BaseShopPanel {
    public UIButton gunButton;
    public UIButton armorButton;
    public UIButton missileButton;
    public UIButton carButton;

    public UILabel gunButtonLabel;
    public UILabel armorButtonLabel;
    public UILabel missileButtonLabel;
    public UILabel carButtonLabel;

    /// <summary>
    /// Every label and button is first reset to white and Normal, so at most one tab ends up
    /// highlighted; a selectedPanel value that matches none of the four cases leaves all four
    /// reset.
    /// </summary>
    public void highlightSelectedPanel() {
        gunButtonLabel.color = Color.white;
        armorButtonLabel.color = Color.white;
        missileButtonLabel.color = Color.white;
        carButtonLabel.color = Color.white;

        missileButton.state = UIButton.State.Normal;
        carButton.state = UIButton.State.Normal;
        gunButton.state = UIButton.State.Normal;
        armorButton.state = UIButton.State.Normal;

        switch(menu.selectedPanel) {
            case MenuData.SHOP_PANEL.MISSILE:
                missileButtonLabel.color = Color.red;
                missileButton.state = UIButton.State.Disabled;
                break;
            case MenuData.SHOP_PANEL.CAR:
                carButtonLabel.color = Color.red;
                carButton.state = UIButton.State.Disabled;
                break;
            case MenuData.SHOP_PANEL.GUN:
                gunButtonLabel.color = Color.red;
                gunButton.state = UIButton.State.Disabled;
                break;
            case MenuData.SHOP_PANEL.ARMOR:
                armorButtonLabel.color = Color.red;
                armorButton.state = UIButton.State.Disabled;
                break;
        }

    }
}
