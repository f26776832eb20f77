using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System;
using System.Collections.Generic;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store connection survives this component being recreated, and a second
    /// instance skips InitializePurchasing.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Product identifiers for all products capable of being purchased.
    // Use these handles in the code to reference which product to purchase.
    private static string kProductIDConsumable = "10 coin";
    private static string kProductIDNonConsumableADFree = "ad free";
    private static string kProductIDSubscription = "subscription";
    private static string kProductIDCoinType1 = "coin_type1";
    private static string kProductIDCoinType2 = "coin_type2";
    private static string kProductIDCoinType3 = "coin_type3";
    private static string kProductIDCoinType4 = "coin_type4";
    private static string kProductIDCoinType5 = "coin_type5";

    private static string kProductNameGooglePlayConsumableChipType1;
    private static string kProductNameGooglePlayConsumableChipType2;
    private static string kProductNameGooglePlayConsumableChipType3;
    private static string kProductNameGooglePlayConsumableChipType4;
    private static string kProductNameGooglePlayConsumableChipType5;

    // Cross Platform Validator
    private CrossPlatformValidator validator;
    public Dictionary<string, Melreza.IapInfo> iapKeyPrices = new Dictionary<string, Melreza.IapInfo>();
    /// <summary>
    /// Requires at least five parsed IAP rows; fewer throw an index error. iapKeyPrices.Add throws
    /// if Start runs twice on the same instance.
    /// </summary>
    void Start()
    {
        kProductNameGooglePlayConsumableChipType1 = Melreza.Singleton<IapInfoParser>.Instance.iapInfos[0].identifier;
        kProductNameGooglePlayConsumableChipType2 = Melreza.Singleton<IapInfoParser>.Instance.iapInfos[1].identifier;
        kProductNameGooglePlayConsumableChipType3 = Melreza.Singleton<IapInfoParser>.Instance.iapInfos[2].identifier;
        kProductNameGooglePlayConsumableChipType4 = Melreza.Singleton<IapInfoParser>.Instance.iapInfos[3].identifier;
        kProductNameGooglePlayConsumableChipType5 = Melreza.Singleton<IapInfoParser>.Instance.iapInfos[4].identifier;

        iapKeyPrices.Add(kProductIDCoinType1, Melreza.Singleton<IapInfoParser>.Instance.iapInfos[0]);
        iapKeyPrices.Add(kProductIDCoinType2, Melreza.Singleton<IapInfoParser>.Instance.iapInfos[1]);
        iapKeyPrices.Add(kProductIDCoinType3, Melreza.Singleton<IapInfoParser>.Instance.iapInfos[2]);
        iapKeyPrices.Add(kProductIDCoinType4, Melreza.Singleton<IapInfoParser>.Instance.iapInfos[3]);
        iapKeyPrices.Add(kProductIDCoinType5, Melreza.Singleton<IapInfoParser>.Instance.iapInfos[4]);

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    /// <summary>
    /// Never read or assigned.
    /// </summary>
    private static System.Action<bool> qw;

    
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // The validator is only built here. If a later instance skips initialization because the
        // static controller is already set, its validator stays null, and ProcessPurchase's
        // Validate call would throw a NullReferenceException.
        string bundleId = Application.bundleIdentifier;
        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), UnityChannelTangle.Data(), bundleId);

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductIDCoinType1, ProductType.Consumable, new IDs{
            { kProductNameGooglePlayConsumableChipType1, GooglePlay.Name },
        });
        // Each generic coin_typeN ID maps to the store identifier from IAP row N-1 for Google Play
        // only. No Apple ID is given, so the generic ID is used there.
        builder.AddProduct(kProductIDCoinType2, ProductType.Consumable, new IDs{
            { kProductNameGooglePlayConsumableChipType2, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDCoinType3, ProductType.Consumable, new IDs{
            { kProductNameGooglePlayConsumableChipType3, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDCoinType4, ProductType.Consumable, new IDs{
            { kProductNameGooglePlayConsumableChipType4, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDCoinType5, ProductType.Consumable, new IDs{
            { kProductNameGooglePlayConsumableChipType5, GooglePlay.Name },
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// The consumable, ad-free and subscription IDs are never added to the builder, so BuyProductID
    /// for them finds no product and only logs.
    /// </summary>
    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }


	public void BuyNonConsumableADFree()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumableADFree);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }

    /// <summary>
    /// Expects a generic ID such as "coin_type1". Before OnInitialized, no product is found.
    /// </summary>
    public string LocalizedPriceByUniversialType(string universialType)
    {
        var product = IsInitialized() ? m_StoreController.products.WithID(universialType) : null;

        if (product != null)
        {
            if (product.metadata.isoCurrencyCode == "KRW")
            {
                // For KRW, "원" is appended after the store's localized price string.
                return product.metadata.localizedPriceString + "원";
            }
            else
            {
                return product.metadata.localizedPriceString;
            }
        }
        else
        {
            // An unknown ID yields an empty string, so the caller shows no price.
            return string.Empty;
        }
    }

    public void BuyCoinByUniversialType(string universialType)
    {
        BuyProductID(universialType);
    }
    public void BuyCoinType1()
    {
        BuyProductID(kProductIDCoinType1);
    }
    public void BuyCoinType2()
    {
        BuyProductID(kProductIDCoinType2);
    }
    public void BuyCoinType3()
    {
        BuyProductID(kProductIDCoinType3);
    }
    public void BuyCoinType4()
    {
        BuyProductID(kProductIDCoinType4);
    }
    public void BuyCoinType5()
    {
        BuyProductID(kProductIDCoinType5);
    }
    public void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                //  ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexceptional path asynchronously by routing the purchase result through ProcessPurchase.
        // Otherwise, the purchase ended exceptionally ...
        catch (Exception e)
        {
            // ... report the unexpected exception   
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases.
    // Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");


            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);

        }
    }
    /// <summary>
    /// Reads the static controller directly, so it throws if purchasing is not initialized.
    /// </summary>
    public bool didPurchaseAdFreeItem()
    {
        var product = m_StoreController.products.WithID(kProductIDNonConsumableADFree);
        
        if (product != null && product.hasReceipt)
        {
            return true;
        }
        else
        {
            return false;
        }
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


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Looks up the reward row by generic product ID. An ID missing from iapKeyPrices throws
    /// KeyNotFoundException before validation.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.

        Melreza.IapInfo iapInfo = iapKeyPrices[args.purchasedProduct.definition.id];

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
            // Sent only for a receipt that validates.
            Melreza.GACenter.Instance.LogEventValue("game", "successIAP" + iapInfo.iapUniversialType, iapInfo.reward);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);

                GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                if (null != google)
                {
                    Debug.Log(google.purchaseState);
                    Debug.Log(google.purchaseToken);

                    // Gems are credited only for Google Play receipts of category RUBI. Apple
                    // receipts are logged but credit nothing here.
                    if (iapInfo.category == Melreza.IapInfo.CATEGORY.RUBI)
                    {
                        // Credits reward + bonus for each Google receipt in the result. For
                        // example, a reward of 100 with a bonus of 20 adds 120.
                        Melreza.Singleton<GameProperty>.Instance.AddRubi(iapInfo.reward + iapInfo.bonus);
                    }
                }

                AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                if (null != apple)
                {
                    Debug.Log(apple.originalTransactionIdentifier);
                    Debug.Log(apple.subscriptionExpirationDate);
                    Debug.Log(apple.cancellationDate);
                    Debug.Log(apple.quantity);
                }
            }
        }
        catch (IAPSecurityException e)
        {
            Debug.Log("Invalid receipt, not unlocking content. " + e);
            // Complete is returned for invalid receipts too, so the store stops redelivering them
            // without granting anything.
            return PurchaseProcessingResult.Complete;
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
