// Stand-ins for the game's outside services: Unity Ads and AdMob (every ad is ready and plays at
// once to its end), Unity Analytics (events are logged) and Unity IAP (every product is offered
// with a placeholder price; a purchase answers unpaid unless a test's own call pays it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // host: whether Unity Ads has an ad to show.
        public static bool ready = true;

        /// <summary>
        /// IsReady ignores the placement id and answers one shared flag, unlike Unity Ads, which
        /// tracks readiness per placement.
        /// </summary>
        public static bool IsReady(string placementId) { return ready; }

        /// <summary>
        /// The callback runs before Show returns and always reports Finished, whereas Unity Ads
        /// reports after the ad ends and can report Skipped or Failed.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads: " + placementId + " played");
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
        }

        internal static void Reset() { ready = true; }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        // host: the events sent, in order.
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> sent = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            sent.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }

        internal static void Reset() { sent.Clear(); }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PaymentDeclined, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        // There is no price list: every product shows the same placeholder.
        public string localizedPriceString { get { return "--"; } }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal List<Product> all;

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public static class UnityPurchasing
    {
        static bool payNext;

        // host: only a test calls this; the next purchase is paid.
        public static void PayNextPurchase() { payNext = true; }

        /// <summary>
        /// OnInitialized is called before Initialize returns, whereas Unity IAP calls it later,
        /// once the store has answered.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = new ProductCollection { all = builder.products } };
            listener.OnInitialized(store, store);
        }

        internal static void Reset() { payNext = false; }

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }

            /// <summary>
            /// The listener hears back before InitiatePurchase returns, and the result of
            /// ProcessPurchase is ignored. Unity IAP answers later and delivers a Pending purchase
            /// again.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                bool paid = payNext;
                payNext = false;
                if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            // The store runs as on Android, where no Apple extension exists.
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }
        }
    }
}

#pragma warning disable CS0067 // the game subscribes to events the stand-in never raises
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public static class MobileAds
    {
        // host: whether AdMob has ads to fill requests.
        public static bool fill = true;
    }

    public class BannerView
    {
        // host
        public bool loaded, shown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { loaded = MobileAds.fill; }
        public void Show() { shown = true; }
        public void Hide() { shown = false; }
    }

    // What the interstitial and the rewarded video share: loading, and playing through to closed.
    public abstract class FullScreenAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Loading ends before LoadAd returns, and the loaded or failed event fires at once,
        /// whereas AdMob loads over the network and raises these events later.
        /// </summary>
        protected void Load()
        {
            loaded = MobileAds.fill;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded() { return loaded; }

        // The ad opens, plays, closes and is left unloaded.
        protected void Play(string kind, Action playing)
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: " + kind + " played");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            playing?.Invoke();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { Load(); }

        public void Show() { Play("interstitial", null); }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { Load(); }

        public void Show()
        {
            Play("rewarded video", () => {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                // The reward is always one coin here, whereas AdMob gives the type and amount set
                // for the ad unit.
                OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            });
        }

        internal static void Reset() { Instance = new RewardBasedVideoAd(); MobileAds.fill = true; }
    }
}
