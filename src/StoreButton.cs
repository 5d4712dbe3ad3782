/*
 * Shows one store offer inside a button. ApplyProduct takes a StoreProduct, parents it under the
 * button, and switches the price label and currency icon to match its currency. BuyButton forwards
 * taps to that product. Only one product is held at a time, so applying a new one first closes and
 * destroys the previous one.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreButton : MonoBehaviour {

    public GameObject currencyQty;
    public GameObject normalQty;

    public Text currencyQtyText;
    public Text normalQtyText;

    public GameObject coinsCurrency;
    public GameObject shellsCurrency;
    public GameObject woodCurrency;

    public GameObject[] offerItems;
    public Text offerText;

    public GameObject buyButton;

    private StoreProduct product;

    private bool blink;

    // Update is called once per frame
    void Update () {
        if(buyButton != null) {
            // When blink is set, PingPong(t*2, 1) rises from 0 to 1 and back each second, so the
            // scale swings between 0.9 and 1.1; at 0.25 s it is 0.5, giving scale 1.0, and at 0.5
            // s it is 1, giving 1.1.
            buyButton.transform.localScale = Vector3.one * (blink ? Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 2f, 1f)) : 1f);
        }

    }

    public void ApplyProduct(StoreProduct p, bool starterPack = false) {
        if(product != null) {
            // Close runs before Destroy so that a daily skin the old product took from the pool is
            // returned.
            product.Close();
            Destroy(product.gameObject);
        }
        p.transform.SetParent(transform);
        p.transform.localPosition = Vector3.zero;
        p.transform.localScale = Vector3.one;
        product = p;
        // Only the daily0 sku makes the buy button pulse.
        blink = p.sku == "sailorcats.daily0";

        switch(p.currency) {

            case StoreProduct.Currency.Coins:
                currencyQty.SetActive(true);
                normalQty.SetActive(false);
                currencyQtyText.text = p.GetPrice();

                coinsCurrency.SetActive(true);
                shellsCurrency.SetActive(false);
                if(woodCurrency != null) {
                    woodCurrency.SetActive(false);
                }

                break;

            case StoreProduct.Currency.Shells:
                currencyQty.SetActive(true);
                normalQty.SetActive(false);
                currencyQtyText.text = p.GetPrice();

                coinsCurrency.SetActive(false);
                shellsCurrency.SetActive(true);
                if(woodCurrency != null) {
                    woodCurrency.SetActive(false);
                }

                break;

            case StoreProduct.Currency.Wood:

                currencyQty.SetActive(true);
                normalQty.SetActive(false);
                currencyQtyText.text = p.GetPrice();

                coinsCurrency.SetActive(false);
                shellsCurrency.SetActive(false);
                if(woodCurrency != null) {
                    woodCurrency.SetActive(true);
                }

                break;

            // Real-money prices use the plain quantity label instead of the currency one, and
            // every currency icon is hidden.
            case StoreProduct.Currency.RealMoney:
                currencyQty.SetActive(false);
                normalQty.SetActive(true);
                normalQtyText.text = p.GetPrice();

                coinsCurrency.SetActive(false);
                shellsCurrency.SetActive(false);
                if(woodCurrency != null) {
                    woodCurrency.SetActive(false);
                }

                break;

        }

        // This runs after the switch, so for a starter pack the offer text gets this product's
        // price and the plain label is overwritten with the store price of the shells3 sku.
        if(starterPack) {

            foreach(GameObject item in offerItems) {
                item.SetActive(true);
            }
            offerText.text = p.GetPrice();
            normalQtyText.text = Purchases.instance.GetPrice("sailorcats.shells3");

        } else {

            foreach (GameObject item in offerItems) {
                item.SetActive(false);
            }

        }

    }

    /// <summary>
    /// product is only set by ApplyProduct, which must have run first.
    /// </summary>
    public void BuyButton() {
        product.Buy();
    }

}
