/*
 * Holds the selected index for each shop category; car starts at 0 and the other three at -1.
 */
using UnityEngine;

public class ShopData
{
    public int selectedCar;
    public int selectedMissile;
    public int selectedGun;
    public int selectedArmor;

    public ShopData()
    {
        selectedCar = 0;
        selectedMissile = -1;
        selectedGun = -1;
        selectedArmor = -1;        
    }
}
