/*
 * Offers one in-app purchase that unlocks everything, plus a way to restore it. Enabling hides
 * this object when everything is already unlocked or there is no internet. Otherwise the buttons
 * open a confirmation dialog, buy, cancel or restore. Buying and restoring both fetch product data
 * through IAP, write the unlock values to PlayerPrefs and SaveManager, then run Success, which
 * shows a message and deactivates the object. A failed purchase shows a failure message, and a
 * restore that does not succeed within 20 seconds shows a time-out message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnlockAll : MonoBehaviour
{
    public GetButtonPress unlock;
    public GetButtonPress yes;
    public GetButtonPress no;

    public GameObject unlockDialog;
    public GameObject unlockWaiting;
    public GameObject unlockSuccess;
    public GameObject unlockFailure;
    public GameObject restoreTimeOut;

    public GetButtonPress unlockRestore;
    bool timedOut = false;
    bool purchaseSuccesful = false;
    
    void OnEnable()
    {
        // The values that Purchase writes add up to 38: six flags of 1, four counts of 6 and one
        // of 8.
        int unlockCount = PlayerPrefs.GetInt("StockUnlock") + PlayerPrefs.GetInt("ModifiedUnlock") + PlayerPrefs.GetInt("UnlimitedUnlock") +
            PlayerPrefs.GetInt("RockBuggyUnlock") + PlayerPrefs.GetInt("SXS2Unlock") + PlayerPrefs.GetInt("SXS4Unlock") + 
            PlayerPrefs.GetInt("StampedeUnlocks") + PlayerPrefs.GetInt("BadlandsUnlocks") + PlayerPrefs.GetInt("EnglandUnlocks") + 
            PlayerPrefs.GetInt("KOHUnlocks") + PlayerPrefs.GetInt("BajaUnlocks");
            
        // && binds tighter than ||, so the object hides when the total is 38, season 3 is complete
        // and FPV is unlocked, or when there is no internet at all.
        if (unlockCount == 38 && SaveManager.GetSeason3Completed() && SaveManager.GetFPVUnlocked() || !GameManager.HasInternet)
        {
            // Deactivating here also runs OnDisable, which removes handlers that were never added;
            // removing a delegate that is not subscribed has no effect.
            gameObject.SetActive(false);
            return;
        }

        unlock.OnPressed += ShowDialog;
        yes.OnPressed += Yes;
        no.OnPressed += No;
        unlockRestore.OnPressed += Restore;
    }

    void OnDisable()
    {
        unlock.OnPressed -= ShowDialog;
        yes.OnPressed -= Yes;
        no.OnPressed -= No;
        unlockRestore.OnPressed -= Restore;
    }

    void ShowDialog(GameObject sender)
    {
        unlockDialog.SetActive(true);
    }

    /// <summary>
    /// Runs alongside a restore. After 20 seconds without success, it swaps the waiting panel for
    /// the time-out message. Three seconds later it hides that message, whether or not it was
    /// shown.
    /// </summary>
    IEnumerator TimeOut()
    {
        yield return new WaitForSeconds(20f);
        if (!purchaseSuccesful)
        {
            unlockWaiting.SetActive(false);
            restoreTimeOut.SetActive(true);
            timedOut = true;
        }
        yield return new WaitForSeconds(3f);
        restoreTimeOut.SetActive(false);
    }

    void Restore(GameObject sender)
    {
        unlockDialog.SetActive(false);
        unlockWaiting.SetActive(true);

        // The restore step runs only on iPhone, and only after the product data arrives.
        IAP.requestProductData(new string[] { "unlock_everything" }, new string[] { "unlock_everything" }, productList =>
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                StartCoroutine(TimeOut());
                // The callback gets each restored product id, and only unlock_everything applies
                // the unlocks. Unlike Purchase, it leaves StockUnlock unchanged.
                IAP.restoreCompletedTransactions(productId =>
                {
                    Debug.Log("Check for Stuff to Unlock: " + productId);
                    if (productId.Equals("unlock_everything"))
                    {
                        Debug.Log("Has Stuff to Unlock");
                        PlayerPrefs.SetInt("ModifiedUnlock", 1);
                        PlayerPrefs.SetInt("UnlimitedUnlock", 1);
                        PlayerPrefs.SetInt("RockBuggyUnlock", 1);
                        PlayerPrefs.SetInt("SXS2Unlock", 1);
                        PlayerPrefs.SetInt("SXS4Unlock", 1);
                        PlayerPrefs.SetInt("StampedeUnlocks", 6);
                        PlayerPrefs.SetInt("BadlandsUnlocks", 6);
                        PlayerPrefs.SetInt("EnglandUnlocks", 6);
                        PlayerPrefs.SetInt("KOHUnlocks", 6);
                        PlayerPrefs.SetInt("BajaUnlocks", 8);
                        SaveManager.SetSeason3Completed();
                        SaveManager.SetFPVUnlocked();
                        StartCoroutine(Success());
                        unlockWaiting.SetActive(false);
                    }
                });
            }
        });
    }

    void Yes(GameObject sender)
    {
        unlockDialog.SetActive(false);
        unlockWaiting.SetActive(true);

        // The purchase starts only after product data returns. The waiting panel hides as soon as
        // the purchase request is made, before its result arrives.
        IAP.requestProductData(new string[] { "unlock_everything" }, new string[] { "unlock_everything" }, productList =>
        {
            // Start the purchase once we have data from iTunes Connect
            Purchase();
            unlockWaiting.SetActive(false);
        });
    }

    void Purchase()
    {
        string purchaseIdentifier = "unlock_everything";

        // On success, every unlock value is written and Success runs; on failure, Failure shows
        // its message for 3 seconds.
        IAP.purchaseNonconsumableProduct(purchaseIdentifier, didSucceed =>
        {
            if (didSucceed)
            {
                Debug.Log("Succuss in purchaisng");
                
                PlayerPrefs.SetInt("StockUnlock", 1);
                PlayerPrefs.SetInt("ModifiedUnlock", 1);
                PlayerPrefs.SetInt("UnlimitedUnlock", 1);
                PlayerPrefs.SetInt("RockBuggyUnlock", 1);
                PlayerPrefs.SetInt("SXS2Unlock", 1);
                PlayerPrefs.SetInt("SXS4Unlock", 1);
                PlayerPrefs.SetInt("StampedeUnlocks", 6);
                PlayerPrefs.SetInt("BadlandsUnlocks", 6);
                PlayerPrefs.SetInt("EnglandUnlocks", 6);
                PlayerPrefs.SetInt("KOHUnlocks", 6);
                PlayerPrefs.SetInt("BajaUnlocks", 8);
                SaveManager.SetSeason3Completed();
                SaveManager.SetFPVUnlocked();
                StartCoroutine(Success());
            }
            else
            {
                StartCoroutine(Failure());
            }
        });
    }
    

    /// <summary>
    /// Setting purchaseSuccesful keeps a pending TimeOut from reporting a time-out. Deactivating
    /// the object after 3 seconds runs OnDisable, which removes the button handlers, and stops
    /// coroutines running on this object.
    /// </summary>
    IEnumerator Success()
    {
        Debug.Log("Success Purchasing");
        purchaseSuccesful = true;
        unlockWaiting.SetActive(false);
        unlockSuccess.SetActive(true);
        yield return new WaitForSeconds(3f);
        unlockSuccess.SetActive(false);
        gameObject.SetActive(false);
    }

    IEnumerator Failure()
    {        
        Debug.Log("Failure Purchasing");
        unlockWaiting.SetActive(false);
        unlockFailure.SetActive(true);
        yield return new WaitForSeconds(3f);
        unlockFailure.SetActive(false);
    }

    void No(GameObject sender)
    {
        Debug.Log("No Unlock Everything");
        unlockDialog.SetActive(false);
    }
}
