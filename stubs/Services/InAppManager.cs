// Stand-in for the app store billing service: the store answers, but never completes a purchase.
using UnityEngine;

public class InAppManager : MonoBehaviour
{
    public string pNoAds = "pNoAds";
    public string pMoneyAdd3x = "pMoneyAdd3x";
    public string pMoney500000 = "pMoney500000";

    public bool IsInitialized()
    {
        return true;
    }

    public string GetLocalizedPrice(string id)
    {
        if (id == pNoAds) return "$1.99";
        if (id == pMoneyAdd3x) return "$2.99";
        return "$0.99";
    }

    public void BuyProductID(string id)
    {
        Debug.Log("InAppManager: store refused " + id);
    }

    public bool CheckBuyState(string id)
    {
        return false;
    }
}
