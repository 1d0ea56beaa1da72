/*
 * Holds one purchase flag per car, sized by MenuData.NUMBER_CAR; car 0 starts owned and every
 * other car starts not bought.
 */
using UnityEngine;
public class CarData {
    public bool[] boughtCars;

    public CarData() {
        boughtCars = new bool[MenuData.NUMBER_CAR];
        boughtCars[0] = true;
        for (int i = 1; i<boughtCars.Length; i++) {
            boughtCars[i] = false;
        }
    }
}
