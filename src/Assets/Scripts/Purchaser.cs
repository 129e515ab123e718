using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Handles Unity IAP store callbacks. The controller and extension provider are static, so every
/// Purchaser instance shares one initialization.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    // The Unity Purchasing system.
    private static IStoreController m_StoreController;

    // The store-specific Purchasing subset.
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Set when a buy starts. Cleared by ProcessPurchase, by an invalid receipt or by
    /// OnPurchaseFailed. It blocks further buys while one is pending, and ProcessPurchase reads it
    /// to tell a tapped purchase from one the store delivers on its own.
    /// </summary>
    private bool isTap;

    public string buyText = " 購入";


    /// <summary>
    /// True only while an Apple RestoreTransactions call is outstanding. ProcessPurchase uses it to
    /// tell restored products from new purchases.
    /// </summary>
    private bool restore = false;

    private bool normalStore;

    public string restoreFinishText = "完了しました。";

    public string okButtonText = "OK";

    [Multiline]
    public string purchaseErrorText = string.Empty;

    [Multiline]
    public string connectErrorText = string.Empty;


    // Product identifiers for all products capable of being purchased. The same identifiers
    // are used as the store-specific identifiers on each platform's publisher dashboard.

    private static string kProductIDNonConsumable1 = "jp.co.pririmex.subaru2cn.vip";
    private static string kProductIDNonConsumable2 = "jp.co.pririmex.subaru2cn.noad";
    private static string kProductIDNonConsumable3 = "jp.co.pririmex.subaru2cn.donation.gold";
    private static string kProductIDNonConsumable4 = "jp.co.pririmex.subaru2cn.donation.silver";
    private static string kProductIDNonConsumable5 = "jp.co.pririmex.subaru2cn.donation.bronze";

	/// <summary>
	/// The static check means a Purchaser created after a successful initialization does not start
	/// another one.
	/// </summary>
	void Awake()
	{
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null)
		{
            InitializePurchasing();
		}
	}
    /// <summary>
    /// Returns at once if already initialized. Otherwise the result arrives later in OnInitialized
    /// or OnInitializeFailed, so a buy made right after this call only logs "Not initialized".
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        StandardPurchasingModule.Instance().useMockBillingSystem = true;

        //mock dialog
        StandardPurchasingModule.Instance().useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add each non-consumable product to sell / restore by way of its identifier.
        // Notice how we indicate what store-specific identifiers to assign it.

        builder.AddProduct(kProductIDNonConsumable1, 
            ProductType.NonConsumable,
            new IDs(){
                {kProductIDNonConsumable1, "AppleAppStore"},
                {kProductIDNonConsumable1, "GooglePlay"},
            });

        builder.AddProduct(kProductIDNonConsumable2, 
            ProductType.NonConsumable,
            new IDs(){
                {kProductIDNonConsumable2, "AppleAppStore"},
                {kProductIDNonConsumable2, "GooglePlay"},
            });

        builder.AddProduct(kProductIDNonConsumable3, 
            ProductType.NonConsumable,
            new IDs(){
                {kProductIDNonConsumable3, "AppleAppStore"},
                {kProductIDNonConsumable3, "GooglePlay"},
            });

        builder.AddProduct(kProductIDNonConsumable4, 
            ProductType.NonConsumable,
            new IDs(){
                {kProductIDNonConsumable4, "AppleAppStore"},
                {kProductIDNonConsumable4, "GooglePlay"},
            });

        builder.AddProduct(kProductIDNonConsumable5, 
            ProductType.NonConsumable,
            new IDs(){
                {kProductIDNonConsumable5, "AppleAppStore"},
                {kProductIDNonConsumable5, "GooglePlay"},
            });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable(int id)
    {
    }


    // 0-相棒解放 1-ADフリー 2-金 3-銀 4-銅
    public void BuyNonConsumable(int id)
    {
        // Further taps are ignored until a store callback clears isTap.
        if(isTap)
        {
            return;
        }

        Debug.Log("BuyNonConsumable!!!");

        isTap = true;

        // Ids 0 to 4 map in order to kProductIDNonConsumable1 to 5, matching the list above.
        switch(id)
        {
            case 0:
            BuyProductID(kProductIDNonConsumable1);
            break;
            
            case 1:
            BuyProductID(kProductIDNonConsumable2);
            break;

            case 2:
            BuyProductID(kProductIDNonConsumable3);
            break;

            case 3:
            BuyProductID(kProductIDNonConsumable4);
            break;

            case 4:
            BuyProductID(kProductIDNonConsumable5);
            break;

            default:
            break;
            
        }
    }


    public void BuySubscription()
    {
    }


    public void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try{
            // Any exception from the lookup or from InitiatePurchase is caught and logged, so a
            // tap never throws out of here.
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}' - '{1}'", product.definition.id, product.definition.storeSpecificId));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("なんか失敗BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log ("BuyProductID FAIL. Not initialized.");
            }

        }
        catch(System.Exception e){
            Debug.Log ("例外BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {

        // A call with none of these flags set only logs and returns. Calling it at start-up
        // therefore does nothing.
        if(!restore && !GameManager.revivalIsTap && !isTap)
        {
            Debug.Log("Init restore!!");
            return;
        }


        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // revivalIsTap is cleared on every path past the first check, so the next tap is
            // accepted.
            GameManager.revivalIsTap = false;
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Set before the call, so ProcessPurchase calls for restored products made during the
            // restore see restore as true.
            restore = true;

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // Cleared when the restore reports back. ProcessPurchase calls after this point
                // are handled as normal purchases.
                restore = false;

                // Only a successful restore shows the finish dialog. A failed one is only logged.
                if(result)
                {
                    NativeDialogs.Instance.ShowMessageBox(
                    string.Empty, 
                    restoreFinishText,
                    new string[]{okButtonText},
                    false, 
                    delegate (string button){ return; });
                }


            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }

        // This runs right after the asynchronous restore starts, not when it completes.
        GameManager.revivalIsTap = false;
    }



    //  
    // --- IStoreListener
    //


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// IsInitialized stays false after this, so buys and restores log and return until
    /// InitializePurchasing succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("初期化失敗OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Called for new purchases and for restored ones. Every path returns Complete, so the store
    /// does not deliver the same transaction again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Set when the receipt holds an earlier transaction for this product, meaning it was
        // bought before.
        bool isRestore = false;

        // レシート検査
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
            AppleTangle.Data(), Application.bundleIdentifier);
        // Validate throws IAPSecurityException for a receipt that fails the check, including one
        // issued for a different bundle identifier.
        try
        {
            // On Google Play, result is a hashtable of data.
            // On Apple stores, receipts are also verifiable.
            var result = validator.Validate(args.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");

            foreach (IPurchaseReceipt productReceipt in result)
            {   
                // A receipt entry for this product with a different transaction ID marks the
                // purchase as a repeat. A repeat sends no revenue event below.
                if(args.purchasedProduct.definition.id == productReceipt.productID 
                    && productReceipt.transactionID != args.purchasedProduct.transactionID)
                {
                    isRestore = true;
                }   


                Debug.Log("productReceipt.productID:"+productReceipt.productID);
                Debug.Log("productReceipt.purchaseDate:"+productReceipt.purchaseDate);
                Debug.Log("productReceipt.transactionID:"+productReceipt.transactionID);
                Debug.Log("PurchaseEventArgs.transactionID:"+args.purchasedProduct.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            // ここに来たら不正。Receiptの偽装＝ 改札だと「キセル乗車」
            Debug.Log("Invalid receipt, not unlocking content");
            // The receipt is consumed with Complete, isTap is cleared, and no content is unlocked.
            isTap = false;
            return PurchaseProcessingResult.Complete;
        }



        // Revenue is reported only for a tapped purchase that is neither part of a restore nor a
        // repeat.
        if(!restore && isTap && !isRestore)
        {
            // localizedPrice is a decimal and is sent in its ToString form.
            var price = (args.purchasedProduct.metadata.localizedPrice).ToString();

            var dictionary = new Dictionary<string, string>();
            dictionary.Add("af_revenue", price);
            dictionary.Add("af_currency", args.purchasedProduct.metadata.isoCurrencyCode);
            dictionary.Add("af_content_type", (args.purchasedProduct.definition.id));

            Debug.Log("currency : "+(args.purchasedProduct.metadata.isoCurrencyCode));
            Debug.Log("type : "+(args.purchasedProduct.definition.id));

            // The product id is used as the event name.
            AppsFlyer.trackRichEvent((args.purchasedProduct.definition.id), dictionary);

        }




        // 相棒解放// 
        if (String.Equals (args.purchasedProduct.definition.id, kProductIDNonConsumable1, StringComparison.Ordinal)) 
        {
            Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Unlike the trophy products, the VIP effects run on every delivery, restores and
            // repeats included.
            GameManager.isVIP = true;
            GameManager.isVipBGM =true;
            GameObject.Find ("SoundManager").GetComponent<SoundManager> ().PlayBGM (SoundManager.BGM.VIP); 
            GameObject.Find("GameManager").SendMessage("SaveIAP");
            GameObject.Find("ExecManager").GetComponent<ExecManager>().SetSpanBaseRate(0.5f);
        }

        // ADフリー
        if (String.Equals (args.purchasedProduct.definition.id, kProductIDNonConsumable2, StringComparison.Ordinal)) 
        {
            Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameManager.isAdDelete = true;
            GameObject.Find("GameManager").SendMessage("SaveIAP");

            //Banner削除
            GameObject.Find("AdMob").SendMessage("HideBanner");
        }
            



        //金トロ// 
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Gold is the highest trophy, so it is set without a check. Silver and bronze below
            // never lower it during a restore.
            GameManager.trophyState = GameManager.TROPHY_STATE.GOLD ;
            GameObject.Find("GameManager").SendMessage("SaveIAP");

            // A delivery with no tap and no restore saves the trophy but touches no UI.
            if(!isTap  && !restore)
            {
                return PurchaseProcessingResult.Complete;
            }



            // Whichever trophy window variant is open gets closed. For this variant, a purchase
            // creates the trophy button and a restore resets the IconManager popup state and
            // re-enables colliders.
            if(GameObject.Find("VipTrophyWindow(Clone)") != null)
            {
                Destroy(GameObject.Find("VipTrophyWindow(Clone)"));

                if(!restore)
                {
                    if(GameObject.Find("coin_yell_kannsyajou01") != null)
                    {
                        GameObject.Find("coin_yell_kannsyajou01").GetComponent<VipTrophyButton>().CreateTrophyButton();
                    }
                }
                else
                {
                    GameObject.Find("IconManager").GetComponent<IconManager>().SetIsPopup(false);
                    GameObject.Find("IconManager").GetComponent<IconManager>().SetAlpha(false);
                    GameObject.Find("IconManager").GetComponent<IconManager>().SetIsOpenMenu(false);
                    GameObject.Find("SetColliderGrp").BroadcastMessage ("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                // For the VipTrophyWindow1 variant, a restore re-enables the review buttons only
                // when option_button03 is absent.
                Destroy(GameObject.Find("VipTrophyWindow1(Clone)"));

                if(!restore)
                {
                    if(GameObject.Find("coin_yell_kannsyajou01")  != null)
                    {
                        GameObject.Find("coin_yell_kannsyajou01").GetComponent<VipTrophyButton>().CreateTrophyButton2();
                    }
                }
                else if(GameObject.Find("option_button03") == null)
                {
                    if(GameObject.Find("Review_button_yes") != null)
                    {

                            GameObject.Find("Review_button_yes").GetComponent<BoxCollider2D>().enabled = true;
                    }

                    if(GameObject.Find("Review_button_no") != null)
                    {   
                        GameObject.Find("Review_button_no").GetComponent<BoxCollider2D>().enabled = true;
                    }
                }
            }
        }

        //銀トロ// 
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // A direct purchase always sets silver. During a restore, silver never overwrites
            // gold.
            if(!restore)
            {
                GameManager.trophyState = GameManager.TROPHY_STATE.SILVER;
                GameObject.Find("GameManager").SendMessage("SaveIAP");
            }
            else if(GameManager.trophyState != GameManager.TROPHY_STATE.GOLD)
            {
                GameManager.trophyState = GameManager.TROPHY_STATE.SILVER;
                GameObject.Find("GameManager").SendMessage("SaveIAP");
            }


            if(!isTap  && !restore)
            {
                return PurchaseProcessingResult.Complete;
            }


           if(GameObject.Find("VipTrophyWindow(Clone)") != null)
            {
                Destroy(GameObject.Find("VipTrophyWindow(Clone)"));

                if(!restore)
                {
                    if(GameObject.Find("coin_yell_kannsyajou01") != null)
                    {
                        GameObject.Find("coin_yell_kannsyajou01").GetComponent<VipTrophyButton>().CreateTrophyButton();
                    }
                }
                else
                {
                    GameObject.Find("IconManager").GetComponent<IconManager>().SetIsPopup(false);
                    GameObject.Find("IconManager").GetComponent<IconManager>().SetAlpha(false);
                    GameObject.Find("IconManager").GetComponent<IconManager>().SetIsOpenMenu(false);
                    GameObject.Find("SetColliderGrp").BroadcastMessage ("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                Destroy(GameObject.Find("VipTrophyWindow1(Clone)"));

                if(!restore)
                {
                    if(GameObject.Find("coin_yell_kannsyajou01") != null)
                    {
                        GameObject.Find("coin_yell_kannsyajou01").GetComponent<VipTrophyButton>().CreateTrophyButton2();
                    }
                }  
                else if(GameObject.Find("option_button03") == null)
                {
                 
                    if(GameObject.Find("Review_button_yes") != null)
                    {
                        GameObject.Find("Review_button_yes").GetComponent<BoxCollider2D>().enabled = true;
                    }
                    if(GameObject.Find("Review_button_no") != null)
                    {
                        GameObject.Find("Review_button_no").GetComponent<BoxCollider2D>().enabled = true;
                    }
                }
            }
        }

        //銅トロ
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable5, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // A direct purchase always sets copper. During a restore, gold or silver is kept.
            if(!restore)
            {
                GameManager.trophyState = GameManager.TROPHY_STATE.COPPER;
                GameObject.Find("GameManager").SendMessage("SaveIAP");
            }
            else
            {
               // The empty branch leaves the higher trophy in place.
               if(GameManager.trophyState == GameManager.TROPHY_STATE.GOLD 
                    || GameManager.trophyState == GameManager.TROPHY_STATE.SILVER)
               {
               }
               else
               {
                    GameManager.trophyState = GameManager.TROPHY_STATE.COPPER;
                    GameObject.Find("GameManager").SendMessage("SaveIAP");
                }
            }






            if(!isTap && !restore)
            {
                return PurchaseProcessingResult.Complete;
            }



            if(GameObject.Find("VipTrophyWindow(Clone)") != null)
            {
                Destroy(GameObject.Find("VipTrophyWindow(Clone)"));

                 if(!restore)
                {
                    if(GameObject.Find("coin_yell_kannsyajou01") != null)
                    {
                        GameObject.Find("coin_yell_kannsyajou01").GetComponent<VipTrophyButton>().CreateTrophyButton();
                    }
                }
                else
                {
                    GameObject.Find("IconManager").GetComponent<IconManager>().SetIsPopup(false);
                    GameObject.Find("IconManager").GetComponent<IconManager>().SetAlpha(false);
                    GameObject.Find("IconManager").GetComponent<IconManager>().SetIsOpenMenu(false);
                    GameObject.Find("SetColliderGrp").BroadcastMessage ("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                Destroy(GameObject.Find("VipTrophyWindow1(Clone)"));

                if(!restore)
                {
                    if(GameObject.Find("coin_yell_kannsyajou01") != null)
                    {
                        GameObject.Find("coin_yell_kannsyajou01").GetComponent<VipTrophyButton>().CreateTrophyButton2();
                    }
                }
                else if(GameObject.Find("option_button03") == null)
                {
                 
                    if(GameObject.Find("Review_button_yes") != null)
                    {
                        GameObject.Find("Review_button_yes").GetComponent<BoxCollider2D>().enabled = true;
                    }
                    if(GameObject.Find("Review_button_no") != null)
                    {
                        GameObject.Find("Review_button_no").GetComponent<BoxCollider2D>().enabled = true;
                    }
                }
            }
        }

        // The early returns above only happen when isTap is already false, so every path leaves it
        // cleared.
        isTap = false;
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.

        isTap = false;

        // The enum name is compared as a string. Only PurchasingUnavailable shows a dialog; other
        // reasons are only logged.
        if(failureReason.ToString() == "PurchasingUnavailable")
        {

            // Offline or not initialized shows the connect error, which also closes any open shop
            // or trophy window.
            if(Application.internetReachability == NetworkReachability.NotReachable || !IsInitialized())
            {
                ShowConnectErrorDialog();
            }
            else
            {
                NativeDialogs.Instance.ShowMessageBox(
                    string.Empty, 
                    purchaseErrorText,
                    new string[]{okButtonText},
                    false, 
                    delegate (string button){ return; });
            }
        }

        Debug.Log(product.transactionID+"===product.transactionID購入失敗"+string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason.ToString()));
    }


    /// <summary>
    /// index follows the order of products.all. Offline returns a single space. Online it needs
    /// IsInitialized() to be true. Text after the first '.' is dropped, e.g. "$1.99" gives "$1" +
    /// buyText.
    /// </summary>
    public string GetMoneyNum(int index)
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return " ";
        }

        string[] tempText = m_StoreController.products.all[index].metadata.localizedPriceString.Split('.');

       return (tempText[0] + buyText);
    }

    public void ShowConnectErrorDialog()
    {

        NativeDialogs.Instance.ShowMessageBox(
            string.Empty, 
            connectErrorText,
            new string[]{okButtonText},
            false, 
            delegate (string button){ return; });

        // Later matches replace earlier ones: VipShopWindow wins over VipTrophyWindow1, which wins
        // over VipTrophyWindow. Only that one window is destroyed.
        GameObject obj = null;
        if(GameObject.Find("VipTrophyWindow(Clone)") != null)
        {
            Debug.Log("VipTrophyWindow(Clone)!!!");
            obj = GameObject.Find("VipTrophyWindow(Clone)");
        }  

        if(GameObject.Find("VipTrophyWindow1(Clone)") != null)
        {
            Debug.Log("VipTrophyWindow1(Clone)!!!");
            obj = GameObject.Find("VipTrophyWindow1(Clone)");
        }

        if(GameObject.Find("VipShopWindow(Clone)") != null)
        {
            Debug.Log("VipShopWindow(Clone)!!!");
            obj = GameObject.Find("VipShopWindow(Clone)");
        }

        if(obj != null)
        {
            if(GameObject.Find("Review_button_yes"))
            {
                GameObject.Find("Review_button_yes").GetComponent<BoxCollider2D>().enabled = true;
                GameObject.Find("Review_button_no").GetComponent<BoxCollider2D>().enabled = true;
            }

            IconManager iconManager = GameObject.Find("IconManager").GetComponent<IconManager>();
            iconManager.SetIsPopup(false);
            iconManager.SetAlpha(false);
            iconManager.SetIsOpenMenu(false);
            GameObject.Find("SetColliderGrp").BroadcastMessage ("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
            Destroy (obj);
        }
    }
}
