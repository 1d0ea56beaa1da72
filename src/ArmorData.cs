/*
 * Holds one purchase flag per armor, sized by MenuData.NUMBER_ARMOR, with every armor starting as
 * not bought.
 */
using UnityEngine;

public class ArmorData {
    public bool[] boughtArmors;

    public ArmorData() {
        boughtArmors = new bool[MenuData.NUMBER_ARMOR];
        for (int i = 0; i<boughtArmors.Length; i++) {
            boughtArmors[i] = false;
        }
    }
}
