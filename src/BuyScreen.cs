/*
 * Shop screen for coin packs. OnEnable fills the price labels from Purchaser and subscribes to its
 * success and fail events. OnDisable unsubscribes. PurchaseSuccessful credits coins and medals for
 * the product index, sets removeAds, saves, and replays the particles. OpenScreen and CloseScreen
 * swap this screen with the main menu groups, and toggling this object's active state fires
 * OnEnable and OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyScreen : MonoBehaviour
{
    public GameObject levelGroup;
    public GameObject llama;
    public GameObject mainButtonGroup;
    public GameObject customizeLlama;
    public GameObject particles2D;
    public Text priceText_1;
    public Text priceText_2;
    public Text priceText_3;

	void Update () {
	   // The Escape key closes the screen the same way the close button does.
	   if (Input.GetKeyDown(KeyCode.Escape)) {
            CloseScreen();
        }
	}

    void OnEnable() {
        SoundManager._soundManager.ButtonOk();
        customizeLlama.SetActive(false);
        // With no Purchaser, or an empty first price, it returns early. The labels keep their old
        // text, no handlers are added, and particles2D is left as it was.
        if (Purchaser._purchaser == null || Purchaser._purchaser._1000CoinsValue == string.Empty) {
            return;
        }
        priceText_1.text = Purchaser._purchaser._1000CoinsValue;
        priceText_2.text = Purchaser._purchaser._2200CoinsValue;
        priceText_3.text = Purchaser._purchaser._7000CoisnValue;
        // OnDisable removes these handlers. Removing a handler that was never added does nothing,
        // so the early return above needs no matching check there.
        Purchaser._purchaser.inAppDelegate += PurchaseSuccessful;
        Purchaser._purchaser.failInApp += PurchaseFailed;

        particles2D.SetActive(false);
    }

    void OnDisable() {
        if (Purchaser._purchaser != null) {
            Purchaser._purchaser.inAppDelegate -= PurchaseSuccessful;
            Purchaser._purchaser.failInApp -= PurchaseFailed;
        }
        SoundManager._soundManager.ButtonBack();
        particles2D.SetActive(false);
    }

    /// <summary>
    /// Index 0, 1 or 2 gives 1000/5, 2200/11 or 7000/35 coins and medals. For example, p = 1 adds
    /// 2200 coins and 11 medals. Any other index adds nothing but still sets removeAds and saves.
    /// </summary>
    public void PurchaseSuccessful(int p) {
        particles2D.SetActive(false);
        switch (p) {
            case 0:
                God._god.totalCoins += 1000;
                God._god.totalMedals += 5;
                break;
            case 1:
                God._god.totalCoins += 2200;
                God._god.totalMedals += 11;
                break;
            case 2:
                God._god.totalCoins += 7000;
                God._god.totalMedals += 35;
                break;
        }
        InitialSceneManager._initialSceneManager.SetCoins();
        God._god.removeAds = 1;
        God._god.SaveGame();
        // Switched off at the start of the method and on here, so the particles restart on each
        // purchase.
        particles2D.SetActive(true);
    }

    public void PurchaseFailed() {

    }
    public void Buy(int id) {
        if (Purchaser._purchaser != null) {
            Purchaser._purchaser.BuyNonConsumable(id);
        }
    }
    /// <summary>
    /// Deactivating this object last fires OnDisable, which plays the back sound and unsubscribes
    /// from Purchaser.
    /// </summary>
    public void CloseScreen() {
        mainButtonGroup.SetActive(true);
        levelGroup.SetActive(true);
        llama.SetActive(true);
        if (llama.GetComponentInChildren<LlamaCanvas>() != null) {
            llama.GetComponentInChildren<LlamaCanvas>().SetLlamaSkin();
        }
        gameObject.SetActive(false);
    }
    public void OpenScreen() {
        mainButtonGroup.SetActive(false);
        gameObject.SetActive(true);
        llama.SetActive(false);
        levelGroup.SetActive(false);
    }
}
