/*
 * Describes one store entry and carries out its purchase. PrepareResource sets up an in-game
 * trade: it stores the price, the paid currency, the received resource and the quantity, sets the
 * icons and description, and adds listeners to succesfullBuyAction. Those listeners take the
 * price, grant the quantity with a reward popup, and report some trades to analytics. PrepareDaily
 * instead fills the description for the daily skus. Buy checks the balance and opens the market's
 * exchange popup for in-game currencies, or hands real-money skus to Purchases; GetPrice formats
 * the price for StoreButton, and Close returns any daily skin to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StoreProduct : MonoBehaviour {

    public enum Currency
    {
        Coins,
        Shells,
        RealMoney,
        Wood,
    }

    /// <summary>
    /// Currency paid; product below holds the currency or resource received, reusing the same enum.
    /// </summary>
    public Currency currency;
    private Currency product;
    public string sku;
    private int price;
    private int qty;
    /// <summary>
    /// Passed only to the analytics calls.
    /// </summary>
    private int extraInfo;
    public Text description;

    public UnityEvent succesfullBuyAction;
    public Cat maniqui;
    public Image[] extraImages;
    public Sprite[] extraSprites;

    private Skin dailySkin;


    private static Dictionary<string, int> acs;
    
    public void Buy () {
        // Nothing happens while the market's spin is running.
        if(Market.instance != null && Market.instance.spinning) { return; }
        switch (currency)
        {
            case Currency.Coins:
                // If the balance is below price the tap does nothing; with enough, the exchange
                // popup receives this product and the trade values, and no currency is taken here.
                if (GeneralStats.coins.content >= price)
                {
                    Market.instance.ExchangePopup(this, currency, product, price, qty);
                }
                break;

            case Currency.Shells:
                if (GeneralStats.hardCoins.content >= price)
                {
                    Market.instance.ExchangePopup(this, currency, product, price, qty);
                }
                break;

            case Currency.Wood:
                if (GeneralStats.wood.content >= price)
                {
                    Market.instance.ExchangePopup(this, currency, product, price, qty);
                }
                break;

            case Currency.RealMoney:
                // Real-money items skip the balance check and are bought by sku.
                Purchases.instance.Buy(sku);
                break;

        }
    }

    public void PrepareDaily() {

        // Each daily sku gets fixed or derived amounts; an unknown sku leaves the description as
        // it was.
        switch (sku){

            case "sailorcats.daily0":
                description.text = 20000 + " " + Localization.GetText("store_canvas", 6) + "\n" +
                                   20000 + " " + Localization.GetText("store_canvas", 0) + "\n" +
                                   40 + " " + Localization.GetText("store_canvas", 1);
                break;

            case "sailorcats.daily1":
                description.text = 3 + " " + Localization.GetText("market", 7) + "\n" +
                                   3 + " " + Localization.GetText("market", 8) + "\n" +
                                   3 + " " + Localization.GetText("market", 9);
                break;

            case "sailorcats.daily2":
                description.text = 1000000 + " " + Localization.GetText("store_canvas", 6) + "\n" +
                                   1000000 + " " + Localization.GetText("store_canvas", 0) + "\n" +
                                   500 + " " + Localization.GetText("store_canvas", 1);

                break;

            case "sailorcats.daily3":
                // The daily skin is taken from the pool by dailySkinID, put on the Market layer
                // with sort order 112 and shown on maniqui; Close gives it back.
                description.text = Localization.GetText("market", 11).Replace("{0}", GeneralStats.idSkins[DailySystem.dailySkinID.content].GetName());
                dailySkin = SailorPool.GetSkin(GeneralStats.idSkins[DailySystem.dailySkinID.content]);
                dailySkin.SetupLayer("Market");
                maniqui.SetupSkin(dailySkin);
                dailySkin.SetupOrder(112);

                break;

            case "sailorcats.daily4":
                // The amount is twice the coin cost of the last boat in the last zone, so a cost
                // of 500 shows as 1000.
                description.text = (GeneralStats.zoneMetas[DailySystem.lastZone.content].boat.r_coinCosts[DailySystem.lastBoat.content].content * 2) +
                                   " " + Localization.GetText("store_canvas", 0);

                break;

            case "sailorcats.daily5":
                description.text = (GeneralStats.zoneMetas[DailySystem.lastZone.content].boat.r_woodCosts[DailySystem.lastBoat.content].content * 2) +
                                   " " + Localization.GetText("store_canvas", 6);

                break;

            case "sailorcats.daily6":
                // Unlike daily4 and daily5, both costs are shown once each, without doubling.
                description.text = GeneralStats.zoneMetas[DailySystem.lastZone.content].boat.r_coinCosts[DailySystem.lastBoat.content].content +
                                   " " + Localization.GetText("store_canvas", 0) + "\n" +
                                   GeneralStats.zoneMetas[DailySystem.lastZone.content].boat.r_woodCosts[DailySystem.lastBoat.content].content +
                                   " " + Localization.GetText("store_canvas", 6);

                break;

            case "sailorcats.daily7":
                description.text = 50 + " " + Localization.GetText("store_canvas", 1) + "\n" +
                                   5 + " " + Localization.GetText("market", 9);

                break;

        }

    }

    public void PrepareResource(Currency _currency, Currency _product, int _price, int _qty, int _extraInfo)
    {
        extraInfo = _extraInfo;
        currency = _currency;
        product = _product;
        qty = _qty;
        price = _price;

        // The paid currency sets the first icon and a listener that subtracts price; the lambdas
        // read the fields when the event fires, so they use the values last stored here.
        switch (currency)
        {
            case Currency.Coins:
                extraImages[0].sprite = extraSprites[0];
                // The price is taken away by passing its negative to the add method.
                succesfullBuyAction.AddListener(() => { GeneralStats.AddCoins(-price); });
                break;

            case Currency.Shells:
                extraImages[0].sprite = extraSprites[2];
                succesfullBuyAction.AddListener(() => { GeneralStats.AddHard(-price); });
                break;

            case Currency.Wood:
                extraImages[0].sprite = extraSprites[1];
                succesfullBuyAction.AddListener(() => { GeneralStats.AddWood(-price); });
                break;

            // Real money adds no deduction here, since Buy sends it to Purchases instead.
            case Currency.RealMoney:
                break;

        }


        // The received resource sets the second icon, the description and a listener that adds qty
        // and opens a reward popup.
        switch (product)
        {
            case Currency.Coins:
                extraImages[1].sprite = extraSprites[0];

                description.text = qty + " " + Localization.GetText("store_canvas", 0);

                succesfullBuyAction.AddListener(() => {
                    GeneralStats.AddCoins(qty);
                    MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
                    FishingPopup p = PopupPool.Instance.ReusePopup<FishingPopup>();
                    p.Money(qty, FishingPopup.RewardLocation.Purchase);
                    // The popup is sorted 100 above the market canvas on the same layer, so it
                    // draws over the market.
                    p.ForceOrder(Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
                });
                break;

            case Currency.Shells:
                extraImages[1].sprite = extraSprites[2];

                description.text = qty + " " + Localization.GetText("store_canvas", 1);

                succesfullBuyAction.AddListener(() => {
                    GeneralStats.AddHard(qty);
                    MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
                    FishingPopup p = PopupPool.Instance.ReusePopup<FishingPopup>();
                    p.HardMoney(qty);
                    p.ForceOrder(Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
                });
                break;

            case Currency.Wood:
                extraImages[1].sprite = extraSprites[1];

                description.text = qty + " " + Localization.GetText("store_canvas", 6);

                succesfullBuyAction.AddListener(() =>
                {
                    GeneralStats.AddWood(qty);
                    MelvovexAudio.WEvent("popup", 0f, 1f, 1f);
                    FishingPopup p = PopupPool.Instance.ReusePopup<FishingPopup>();
                    p.Wood(qty, FishingPopup.RewardLocation.Purchase);
                    p.ForceOrder(Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
                });
                break;

            case Currency.RealMoney:
                break;
        }

        // Only coin-to-wood, wood-to-coin and shell-to-coin or -wood trades are sent to analytics,
        // once the trade is made; other pairs are not reported.
        succesfullBuyAction.AddListener(() => {
            switch(currency)
            {
                case Currency.Coins:
                    if(product == Currency.Wood)
                    {
                        StaticAnalytics.TradeCoinToWood(price, qty, extraInfo);
                    
                    }
                    break;
                case Currency.Wood:
                    if(product == Currency.Coins)
                    {
                        StaticAnalytics.TradeWoodToCoin(price, qty, extraInfo);
                    
                    }
                    break;
                case Currency.Shells:
                    if (product == Currency.Coins)
                    {
                        StaticAnalytics.TradeShellToCoin(price, qty, extraInfo);
                    }
                    else if (product == Currency.Wood)
                    {
                        StaticAnalytics.TradeShellToWood(price, qty, extraInfo);
                    }
                    break;
            }
        });

    }

    /// <summary>
    /// Setting dailySkin to null makes a second Close do nothing; products set up by
    /// PrepareResource have no skin to return.
    /// </summary>
    public void Close() {
        if (dailySkin != null) {
            SailorPool.ReturnSkin(dailySkin);
            dailySkin = null;
        }
    }

    /// <summary>
    /// For in-game currencies the integer price becomes the text, so 250 gives "250"; real money
    /// gets the store's price string for the sku.
    /// </summary>
    public string GetPrice() {
        string res = string.Empty;
        switch (currency) {
            case Currency.Coins:
            case Currency.Shells:
            case Currency.Wood:
                res = string.Empty + price;
                break;

            case Currency.RealMoney:
                res = Purchases.instance.GetPrice(sku);
                break;
        }
        return res;
    }

}
