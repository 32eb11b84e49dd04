/*
 * Wraps the GoogleIAB billing calls in static methods that take an index into a fixed table of
 * product ids. Init must run before the other calls. It registers handlers that forward
 * billing-supported events to MainGUI and successful purchases to Game, and a static flag turns
 * repeat calls into no-ops. RequestPurchase and ConsumeProduct check the index against the table
 * before they pass on the matching id. restoreCompletedTransactions consumes every id in the
 * table.
 */
using UnityEngine;
public class IAPManager
{

    private static bool init = false;
    /// <summary>
    /// The order of entries matters, because RequestPurchase and ConsumeProduct take positions 0 to
    /// 6 in this array.
    /// </summary>
    private static string[] productIdentifiers = { 
        "dorvotro.rp3d.001.heart1" ,
        "dorvotro.rp3d.002.heart2" ,
        "dorvotro.rp3d.003.heart5" ,
        "dorvotro.rp3d.oil1" ,
        "dorvotro.rp3d.oil2" ,
        "dorvotro.rp3d.oil5" ,
        "dorvotro.rp3d.007.removeads" 
    };

    public static void Init()
    {
        if (init) return;
        string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        GoogleIAB.billingSupportedEvent += () => MainGUI.instance.BillingSupportedEvent();
        // The purchased sku is ignored, so every successful purchase calls the same Game handler
        // whatever the product.
        GoogleIAB.purchaseSucceededEvent += sku => Game.instance.PurchaseSuccessful();
        GoogleIAB.init(key);

        init = true;
    }

    public static void GetProductData()
    {
        GoogleIAB.queryInventory(productIdentifiers);
    }

    public static void RequestPurchase(int index)
    {
        UnityEngine.Debug.Log("IAPManager:RequestPurchase(" + index + ")");
        UnityEngine.Debug.Log("IAPManager:productIdentifiers.Length(" + productIdentifiers.Length + ")");
        // Example: with seven ids, an index of 7 or -1 is logged and dropped without any GoogleIAB
        // call.
        if (index < 0 || productIdentifiers.Length <= index)
        {
            UnityEngine.Debug.Log("IAPManager:Not valied value. productIdentifiers (0~" + productIdentifiers.Length + ")");
            return;
        }
        GoogleIAB.purchaseProduct(productIdentifiers[index],string.Empty);
    }
    public static void restoreCompletedTransactions()
    {
        foreach (string id in productIdentifiers)
        {
            Debug.Log("restoreCompletedTransactions : id = " + id);
            GoogleIAB.consumeProduct(id);
        }
    }
    public static void ConsumeProduct(int index)
    {
        if (index < 0 || productIdentifiers.Length <= index)
        {
            UnityEngine.Debug.Log("IAPManager:Not valied value. consumeProduct (0~" + productIdentifiers.Length + ")");
            return;
        }
        GoogleIAB.consumeProduct(productIdentifiers[index]);
    }


    public static void purchaseProduct()
    {
    }
    public static void getAllSavedTransactions()
    {
    }
    public static void autoConfirmTransactions()
    {
    }
    static void DebugPrint(string text)
    {
        MainGUI gui = GameObject.Find("Main Camera").GetComponent<MainGUI>();
        if (gui == null) return;
        gui.DebugPrint(text);
    }
}
