/*
 * Single persistent wrapper around Unity IAP for the coin packs: Start initialises the store once
 * with every productIDs entry, OnInitialized caches the controller and localized prices, and
 * BuyNonConsumable starts a purchase by array index. ProcessPurchase maps the bought id back to
 * its index, passes it to inAppDelegate and removes ads, while every failure path calls failInApp.
 * Both delegates are invoked directly, so callers set them before any purchase or restore.
 */
using UnityEngine;
using System;

using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour,IStoreListener
{
    /// <summary>
    /// Static so duplicate instances share one store connection across scene loads.
    /// </summary>
    public static Purchaser _purchaser;
    private static IStoreController m_StoreController;          
    private static IExtensionProvider m_StoreExtensionProvider; 

    public delegate void InAppDelegate(int productIndex);
    public InAppDelegate inAppDelegate;

    public FailInApp failInApp;

    /// <summary>
    /// Order matters: an index here is what BuyNonConsumable takes and what inAppDelegate receives,
    /// and OnInitialized reads prices at indexes 0 to 2.
    /// </summary>
    public string[] productIDs = { "1000coins", "2200coins", "7000coins"};

    public string _1000CoinsValue;
    public string _2200CoinsValue;
    public string _7000CoisnValue;

    public delegate void FailInApp();

    void Awake()
    {

        // A later duplicate destroys itself, so only the first instance handles store callbacks.
        if (_purchaser != null)
        {
            Destroy(gameObject);
        }
        else
        {
        DontDestroyOnLoad(gameObject);
        _purchaser = this;
        }
    }

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < productIDs.Length; i++)
        {
            builder.AddProduct(productIDs[i], ProductType.NonConsumable);
        }

        // Initialisation is asynchronous; OnInitialized or OnInitializeFailed reports the result
        // on this object.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Both are set together only in OnInitialized, so until then buying and restoring fail
        // through failInApp.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public  void BuyNonConsumable(int id)
    {
        // id is an index into productIDs; e.g. 1 buys the second pack.
        BuyProductID(productIDs[id]);
    }


    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            
            Product product = m_StoreController.products.WithID(productId);

            
            // Unknown ids or products the store marks unavailable fail at once instead of starting
            // a purchase.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                failInApp();
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            
            failInApp();
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }



    public void RestorePurchases()
    {
         
        if (!IsInitialized())
        {
            
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            failInApp();
            return;
        }

        // Restore is tried only on Apple platforms; elsewhere it is reported as a failure.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            
            // The callback only logs; restored products come back through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                
                
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            failInApp();
        }
    }


    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Prices are read by fixed index, so productIDs needs three entries the store knows.
        _1000CoinsValue = m_StoreController.products.WithID(productIDs[0]).metadata.localizedPriceString;
        _2200CoinsValue = m_StoreController.products.WithID(productIDs[1]).metadata.localizedPriceString;
        _7000CoisnValue = m_StoreController.products.WithID(productIDs[2]).metadata.localizedPriceString;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        bool success = false;
        for (int i = 0; i < productIDs.Length; i++)
        {
            if (String.Equals(args.purchasedProduct.definition.id, productIDs[i], StringComparison.Ordinal))
            {
                inAppDelegate(i);
                // Any matching pack, whatever its index, also sets removeAds to 1.
                God._god.removeAds = 1;
                success = true;
            }
        }

        

        if (!success)
        {
            failInApp();
        }

        // Reports Complete even when no id matched, so the store will not redeliver that
        // transaction.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

        failInApp();

    }
}
