/*
 * Drives the llama shop and the purchase screen from a fresh boot: buying and equipping skins, the
 * coin warning, drag browsing, balloon choice, and paid or failed purchases. OpenShop opens the
 * shop and runs one frame so it has laid itself out before a test reads it. Purchases pass through
 * Purchaser and UnityPurchasing, whose PayNextPurchase makes the next purchase succeed, and
 * results are read from God, PlayerPrefs and the menu labels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests {

    static SelectLlamaScreen OpenShop() {
        SelectLlamaScreen shop = Host.Find<SelectLlamaScreen>();
        shop.OpenScreen();
        Engine.Frame();
        return shop;
    }

    [Fact]
    public void ALlamaBoughtWithCoinsIsEquippedSavedAndWornOnTheMenu() {
        God god = Host.Boot();
        // 600 coins against the second llama's 500 cost leaves the 100 later shown on the menu.
        god.totalCoins = 600;
        SelectLlamaScreen shop = OpenShop();
        shop.AddButton();
        Assert.Equal("Explorer Llama", shop.llamaName.text);
        Assert.Equal("500", shop.buyCost.text);
        Assert.True(shop.buyButton.activeSelf);
        LlamaSkin skin = shop.llamas[1].GetComponent<LlamaSkin>();
        // An unowned skin shows its desaturated material until bought.
        Assert.Same(god._llamaCollorsData[1].materialLlamaDessaturated, skin.llamaParts[0].material);

        shop.BuyChar();
        Engine.Run(0.2f);
        Assert.Equal(1, god.currentLlama);
        Assert.Equal("100", InitialSceneManager._initialSceneManager.coins.text);
        Assert.True(shop.selectedtext.activeSelf);
        Assert.Same(god._llamaCollorsData[1].materialLlama, skin.llamaParts[0].material);
        // The saved list marks the first two llamas unlocked and the last two locked.
        Assert.Equal("True|True|False|False", PlayerPrefs.GetString("LlamasData"));

        shop.CloseScreen();
        LlamaCanvas menuLlama = Host.Find<LlamaCanvas>();
        // Closing the shop dresses the menu llama in the bought colour and shows its hat.
        Assert.Same(god._llamaCollorsData[1].materialLlama, menuLlama.llamaParts[0].material);
        Assert.Same(god._llamaCollorsData[1].hat, menuLlama.hat.material);
        Assert.True(menuLlama.hat.gameObject.activeSelf);
    }

    [Fact]
    public void ALlamaWithCoinsShortWarnsAndTheWarningSendsToTheStore() {
        God god = Host.Boot();
        // 499 is one coin short of the 500 cost, so nothing is bought or equipped and the warning
        // opens.
        god.totalCoins = 499;
        SelectLlamaScreen shop = OpenShop();
        shop.AddButton();
        shop.BuyChar();
        Assert.False(god._llamaCollorsData[1].unlocked);
        Assert.Equal(0, god.currentLlama);
        LlamaWarning warning = LlamaWarning._llamaWarning;
        Assert.True(warning.gameObject.activeSelf);
        Assert.Equal("Not enough coins for this llama. Visit the store?", warning.questionText.text);

        // YesStore closes the shop and opens the purchase screen; the test sends SetActiveFalse
        // itself to hide the warning.
        warning.YesStore();
        warning.gameObject.SendMessage("SetActiveFalse");
        Assert.False(warning.gameObject.activeSelf);
        Assert.False(shop.gameObject.activeSelf);
        Assert.True(Host.Find<BuyScreen>().gameObject.activeSelf);
    }

    [Fact]
    public void DraggingBrowsesTheLlamasAndOnlyUnlockedBalloonsAreEquipped() {
        God god = Host.Boot();
        god._llamaCollorsData[2].unlocked = true;
        god._balloons[2].unlocked = true;
        SelectLlamaScreen shop = OpenShop();
        Assert.Same(god._balloons[2].unlockedImage, shop.balloonsIcons[2].sprite);

        // The finger moves from 600 to 470 to 340, 260 pixels leftwards, and the shop settles two
        // skins on, on the Pirate Llama at -3.8.
        var finger = new PointerEventData { position = new Vector2(600, 0) };
        shop.OnPointerDown(finger);
        foreach (float x in new[] { 470f, 340f }) {
            finger.position = new Vector2(x, 0);
            Engine.Frame();
        }
        shop.OnPointerUp(finger);
        Engine.Run(0.5f);
        Assert.Equal("Pirate Llama", shop.llamaName.text);
        Assert.Equal(-3.8f, shop.llamaGroup.position.x, 2);
        shop.SelectChar();
        Assert.Equal(2, god.currentLlama);
        Assert.True(shop.selectedtext.activeSelf);
        // Stepped back to the first skin and closed, the screen opens on the last: only the left
        // arrow shows.
        shop.SubtractButton();
        // Two steps back from index 2 reach the first skin, where the left arrow hides.
        shop.SubtractButton();
        Assert.False(shop.leftButton.activeSelf);
        shop.CloseScreen();
        // With the last llama equipped, the reopened shop starts on it, so only the left arrow
        // shows.
        god.currentLlama = 3;
        OpenShop();
        Assert.False(shop.rightButton.activeSelf);
        Assert.True(shop.leftButton.activeSelf);

        // Balloon 1 is locked, so selecting it leaves balloon 0 equipped; unlocked balloon 2 is
        // equipped.
        shop.SelectBalloon(1);
        Assert.Equal(0, god.equipedBalloon);
        shop.SelectBalloon(2);
        Assert.Equal(2, god.equipedBalloon);
    }

    [Fact]
    public void AnUnpaidPurchaseAndARestoreOffAppleFailAndAddNothing() {
        God god = Host.Boot();
        BuyScreen store = Host.Find<BuyScreen>();
        store.OpenScreen();
        // Prices read -- on the purchase screen here.
        Assert.Equal("--", store.priceText_2.text);
        int failures = 0;
        Purchaser._purchaser.failInApp += () => failures++;

        store.Buy(1);
        Purchaser._purchaser.RestorePurchases();
        Engine.Run(0.2f);
        // The unpaid purchase and the restore each raise failInApp once, and neither adds coins
        // nor removes ads.
        Assert.Equal(2, failures);
        Assert.Equal(0, god.totalCoins);
        Assert.Equal(0, god.removeAds);
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
    }

    [Fact]
    public void APaidPurchaseAddsItsPackRemovesAdsAndSaves() {
        God god = Host.Boot();
        BuyScreen store = Host.Find<BuyScreen>();
        store.OpenScreen();
        UnityPurchasing.PayNextPurchase();
        store.Buy(1);
        Engine.Run(0.2f);
        // Pack 1 raises the menu totals to 2200 coins and 11 badges and saves RemoveAds as 1.
        Assert.Equal("2200", InitialSceneManager._initialSceneManager.coins.text);
        Assert.Equal("11", InitialSceneManager._initialSceneManager.badges.text);
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.True(store.particles2D.activeSelf);

        store.CloseScreen();
        // Closing hides the store and brings back the main button group.
        Assert.False(store.gameObject.activeSelf);
        Assert.True(store.mainButtonGroup.activeSelf);
    }
}
