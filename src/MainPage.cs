/*
 * Main menu. It shows the version label and sends its buttons to the Theme, Garage, Rank and
 * CreateID pages through MainGUI.ChangeState. Its other buttons start an in-app purchase, a
 * purchase restore or an external link.
 */
using UnityEngine;

public class MainPage : MonoBehaviour {

    // Use this for initialization
    public UILabel lbVersion;

    public GameObject goRemoveAd;
    public GameObject goRestore;

	void Start ()
    {
        print("MainPage : Start");
        lbVersion.text = "Ver. " + Game.instance.sversion;
	}
	
    const string URL_FACEBOOK = "http://www.facebook.com/examplegamepage";

	// Update is called once per frame
	void Update () {
	
	}

    public void HideRemoveButton()
    {
        // Called through MainGUI.HideRemoveButton; the remove-ads and restore buttons are always
        // hidden together.
        goRemoveAd.SetActive(false);
        goRestore.SetActive(false);
    }

    public void ClickedGooglePlus()
    {
    }

    public void ClickedStart()
    {
        MainGUI.instance.ChangeState(MainGUI.GUIState.Theme);
    }

    public void ClickedGarage()
    {
        MainGUI.instance.ChangeState(MainGUI.GUIState.Garage);
    }

    public void ClickedRank()
    {
        MainGUI.instance.ChangeState(MainGUI.GUIState.Rank);
    }

    public void ClickedRegister()
    {
        MainGUI.instance.ChangeState(MainGUI.GUIState.CreateID);
    }

    public void ClickedRemoveAd()
    {
        // IAPManager is initialised right before the purchase request, on every click.
        IAPManager.Init();
        IAPManager.RequestPurchase(6);
    }

    public void ClickedRestore()
    {
        IAPManager.restoreCompletedTransactions();
    }

    public void ClickedFacebook()
    {
        Application.OpenURL( URL_FACEBOOK );
    }
}
