/*
 * MonoBehaviour that exposes five public parameterless purchase methods, for ad-free periods and
 * hint packs, and holds a TransactionResults object set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkibbittStoreControl : MonoBehaviour
{
    public GameObject TransactionResults;

    public void PurchaseAdFree30()
    {
    }
    public void PurchaseAdFree180()
    {
    }
    public void PurchaseAdFree365()
    {
    }
    public void PurchaseHints5()
    {
    }
    public void PurchaseHints25()
    {
    }
}
