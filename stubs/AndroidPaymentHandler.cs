// Stand-in for the Android billing handler: no purchase is ever paid, so nothing is granted.
using UnityEngine;

public static class AndroidPaymentHandler
{
    public static void purchaseProduct(string productId)
    {
        Debug.Log("Purchase of " + productId + " was not paid");
    }
}
