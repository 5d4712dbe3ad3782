/*
 * Registers the game's consumable store products with Unity Purchasing at Start, keeps those
 * reported purchasable in a static dictionary, and turns each completed purchase into in-game
 * rewards. ProcessPurchase records the event and hands the product id to ProcessMoney, which
 * grants currency, baits or a skin, logs analytics, queues reward popups on UIController and sends
 * receipt data to StaticAnalytics. Every processed purchase also turns on the no-ads preference,
 * and Recheck turns it on for any product that holds a receipt. The buy and price helpers return
 * early, false or null until initialization has filled the product dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchases : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component has started.
	/// </summary>
	public static Purchases instance;
	/// <summary>
	/// Filled only in OnInitialized and null before then, which is why every public helper checks
	/// it first.
	/// </summary>
	public static Dictionary<string, Product> products;

	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;

	private bool m_PurchaseInProgress;
	private Selectable m_InteractableSelectable;

	//ShellPacks
	public const string shellsPrefix = "sailorcats.shells";
	/// <summary>
	/// Index i is the reward for product id shellsPrefix + i: "sailorcats.shells3" grants 110.
	/// Start registers one product per element.
	/// </summary>
	public readonly int[] shellsQty = { 10, 20, 50, 110, 250, 600 };

	/// <summary>
	/// Set by ProcessPurchase before ProcessMoney runs, so the reward branches report the receipt
	/// of the purchase being handled.
	/// </summary>
	PurchaseEventArgs lastPurchase;

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		m_Controller = controller;

		// Receive notifications for purchases made directly from Apple's App Store
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
		// Deferred App Store purchases are routed to OnDeferred.
		m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

		products = new Dictionary<string, Product>();

		foreach (Product product in controller.products.all)
		{
			if (product.availableToPurchase)
			{
				// Products not available to purchase are left out, so Buy, TryPurchase and
				// GetPrice treat them as unknown.
				products.Add(product.definition.id, product);
			}
		}

		// Runs after the dictionary is filled so that products already holding a receipt can turn
		// on no-ads.
		Recheck();
	}

	//Recheck for Receipt or NoAds key
	public void Recheck(){
		// Does nothing before store initialization or before SaveCentral is ready, so it must be
		// called again once both have happened.
		if (products == null){
			return;
		}

		if (!SaveCentral.initialized)
		{
			return;
		}

		foreach (KeyValuePair<string, Product> pair in products)
		{
			// A receipt on any product turns on no-ads; the value is only written when it is
			// currently false.
			if (pair.Value.hasReceipt && !Belnoren.Publi.noadsPref.content)
			{
				Belnoren.Publi.noadsPref.SetValue (true);
			}
		}
	}

	/// <summary>
	/// Returns true when the id matched a known product; an unknown id grants nothing and returns
	/// false.
	/// </summary>
	bool ProcessMoney(string _sku, PurchaseEventArgs e){
		bool ret = false;

		// Purchased Shells!
		for (int i = 0; i < 6; i++){
			// The bound 6 matches the six shellsQty entries. For "sailorcats.shells2" this grants
			// 50 hard currency and stores 50 for the purchase popup.
			if(_sku.Equals(shellsPrefix + i)){
				StaticAnalytics.PurchaseHard (shellsQty[i], e);
				GeneralStats.AddHard (shellsQty[i]);

				ret = true;

				UIController.instance.buyedPopup = true;
				UIController.instance.buyedPopupQty = shellsQty[i];


				ProcessPurchaseReceipt (lastPurchase, "Shells", "Store");
			}
		}

		//Bait Options
		int coins = 0;
		int wood = 0;
		int hard = 0;
		int baits = 0;
		switch(_sku){
		case("sailorcats.baits0"):
			baits = 5;
			Fishing.baitsQty.prefs[0].Add(baits);
			ret = true;

			StaticAnalytics.PurchasedBaitsBigger (baits, e);
			// With no Market open the popup is queued on UIController; with it open the popup
			// shows at once, 100 sorting orders above the market canvas so it draws over it.
			if (Market.instance == null) {
				// The lambda captures baits, which still holds 5 when the queued action runs.
				UIController.instance.queue.Add (() => {
					MelvovexAudio.WEvent ("popup");
					PopupPool.Instance.ReusePopup<FishingPopup> ().Bait (baits, 0);
				});
			} else {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();

				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
				fpp.Bait (baits, 0);
			}

			ProcessPurchaseReceipt (lastPurchase, "Baits", "Store");
			break;

		case("sailorcats.baits1"):
			baits = 5;
			Fishing.baitsQty.prefs[1].Add(baits);
			ret = true;

			StaticAnalytics.PurchasedBaitsSlower (baits, e);

			if (Market.instance == null) {
				UIController.instance.queue.Add (() => {
					MelvovexAudio.WEvent ("popup");
					PopupPool.Instance.ReusePopup<FishingPopup> ().Bait (baits, 1);
				});
			} else {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
				fpp.Bait (5, 1);
			}

			ProcessPurchaseReceipt (lastPurchase, "Baits", "Store");
			break;

		case("sailorcats.baits2"):
			baits = 5;
			Fishing.baitsQty.prefs[2].Add(baits);
			ret = true;

			StaticAnalytics.PurchasedBaitsDouble (baits, e);

			if (Market.instance == null) {
				UIController.instance.queue.Add (() => {
					MelvovexAudio.WEvent ("popup");
					PopupPool.Instance.ReusePopup<FishingPopup> ().Bait (5, 2);
				});
			} else {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
				fpp.Bait (5, 2);
			}

			ProcessPurchaseReceipt (lastPurchase, "Baits", "Store");
			break;

		//Daily Systems
		case("sailorcats.daily0"):
			// Fixed starter amounts: 20000 wood, 20000 coins and 40 hard currency, each shown in
			// its own queued popup.
			wood = 20000; coins = 20000; hard = 40;
			GeneralStats.AddWood (wood);
			GeneralStats.AddCoins (coins);
			GeneralStats.AddHard (hard);

			ret = true;

			StaticAnalytics.PurchasedStarterPack (coins, wood, hard, e);

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Wood (20000, FishingPopup.RewardLocation.Purchase);
				// These queued popups read Market.instance when they run, not when they are
				// queued, to place themselves above the market canvas.
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Money (20000, FishingPopup.RewardLocation.Purchase);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.HardMoney (40);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			Market.StarterPackPurchased ();

			ProcessPurchaseReceipt (lastPurchase, "Daily", "Store");
			break;
		case("sailorcats.daily1"):
			// Grants 3 of each of the three bait types, shown as three popups in bait order 0, 1,
			// 2.
			int bait1Qty = 3; int bait0Qty = 3; int bait2Qty = 3;
			Fishing.baitsQty.prefs[1].Add(bait1Qty);
			Fishing.baitsQty.prefs[0].Add(bait0Qty);
			Fishing.baitsQty.prefs[2].Add(bait2Qty);

			ret = true;

			StaticAnalytics.PurchasedMultiBaitPack (bait0Qty,bait1Qty,bait2Qty, e);

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Bait (3, 0);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Bait (3, 1);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Bait (3, 2);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			ProcessPurchaseReceipt (lastPurchase, "Daily", "Store");
			break;

		case("sailorcats.daily2"):
			wood = 1000000; coins = 1000000; hard = 500;
			GeneralStats.AddWood (wood);
			GeneralStats.AddCoins (coins);
			GeneralStats.AddHard (hard);

			ret = true;

			StaticAnalytics.PurchasedMegaPack (coins, wood, hard, e);

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Wood (1000000, FishingPopup.RewardLocation.Purchase);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Money (1000000, FishingPopup.RewardLocation.Purchase);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.HardMoney (500);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			ProcessPurchaseReceipt (lastPurchase, "Daily", "Store");
			break;

		case("sailorcats.daily3"):
			// Grants one copy of the skin whose id DailySystem.dailySkinID holds.
			SkinMeta sk = GeneralStats.idSkins [DailySystem.dailySkinID.content];
			sk.AddOne();

			ret = true;

			StaticAnalytics.PurchasedSkin (sk.id, e);

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				SkinPopup sp = PopupPool.Instance.ReusePopup<SkinPopup> ();
				sp.ForceSortingOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
				// The second argument is true when the skin state is -1, which the inline note
				// marks as bought.
				sp.PrepareFor (sk, sk.state.content == -1/*BOUGHT*/, false, false, false, false, false/*NO ADAPTING IF QUEUED*/, false/*NO SHOW REWARD*/, 0, 0);
			});

			Market.SkinProductPurchased ();

			ProcessPurchaseReceipt (lastPurchase, "Daily", "Store");
			break;

		case("sailorcats.daily4"):
			// Twice the coin cost of the last boat in the last zone recorded by DailySystem: a
			// cost of 500 grants 1000. The popup recomputes the same expression when it runs
			// instead of using coins.
			coins = GeneralStats.zoneMetas [DailySystem.lastZone.content].boat.r_coinCosts [DailySystem.lastBoat.content].content * 2;
			GeneralStats.AddCoins (coins);

			ret = true;
			StaticAnalytics.PurchasedCoinPack (coins, e);

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Money (GeneralStats.zoneMetas [DailySystem.lastZone.content].boat.r_coinCosts [DailySystem.lastBoat.content].content * 2, FishingPopup.RewardLocation.Purchase);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			ProcessPurchaseReceipt (lastPurchase, "Daily", "Store");
			break;

		case("sailorcats.daily5"):
			// Twice the wood cost of the same recorded boat, recomputed again inside the popup.
			wood = GeneralStats.zoneMetas [DailySystem.lastZone.content].boat.r_woodCosts [DailySystem.lastBoat.content].content * 2;
			GeneralStats.AddWood (wood);

			ret = true;
			StaticAnalytics.PurchasedWoodPack (wood, e);

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Wood (GeneralStats.zoneMetas [DailySystem.lastZone.content].boat.r_woodCosts [DailySystem.lastBoat.content].content * 2, FishingPopup.RewardLocation.Purchase);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			ProcessPurchaseReceipt (lastPurchase, "Daily", "Store");
			break;

		case("sailorcats.daily6"):
			// Exactly one coin cost and one wood cost of the recorded boat, with no doubling.
			coins = GeneralStats.zoneMetas [DailySystem.lastZone.content].boat.r_coinCosts [DailySystem.lastBoat.content].content;
			wood = GeneralStats.zoneMetas [DailySystem.lastZone.content].boat.r_woodCosts [DailySystem.lastBoat.content].content;
			GeneralStats.AddCoins (coins);
			GeneralStats.AddWood (wood);

			ret = true;
			StaticAnalytics.PurchasedMultiResourcesPack (coins,wood, e);

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Money (GeneralStats.zoneMetas [DailySystem.lastZone.content].boat.r_coinCosts [DailySystem.lastBoat.content].content, FishingPopup.RewardLocation.Purchase);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Wood (GeneralStats.zoneMetas [DailySystem.lastZone.content].boat.r_woodCosts [DailySystem.lastBoat.content].content, FishingPopup.RewardLocation.Purchase);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});
			ProcessPurchaseReceipt (lastPurchase, "Daily", "Store");
			break;
		case("sailorcats.daily7"):
			// Grants 50 hard currency plus 5 baits of type 2.
			int gemBait2Qty = 5;
			hard = 50;
			GeneralStats.AddHard (hard);
			Fishing.baitsQty.prefs[2].Add(gemBait2Qty);

			ret = true;
			StaticAnalytics.PurchasedGemBaitPack (hard, gemBait2Qty, e);

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.HardMoney (50, false);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});

			UIController.instance.queue.Add (() => {
				MelvovexAudio.WEvent ("popup");
				var fpp = PopupPool.Instance.ReusePopup<FishingPopup> ();
				fpp.Bait (5, 2);
				fpp.ForceOrder (Market.instance.canvas.sortingOrder + 100, Market.instance.canvas.sortingLayerName);
			});
			ProcessPurchaseReceipt (lastPurchase, "Daily", "Store");
			break;
		}

		return ret;
	}

	/// <summary>
	/// Called by Unity Purchasing for each completed transaction. It always returns Complete, so
	/// the store counts the consumable as delivered even when ProcessMoney matched no id.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e){
		lastPurchase = e;

		m_PurchaseInProgress = false;
		bool ret = false;

		// ret is still false here, so ProcessMoney always runs.
		if (!ret) {
			ret = ret || ProcessMoney (e.purchasedProduct.definition.id, e);
		}

		// Every purchase that reaches this point turns on no-ads, whatever the product.
		if (!Belnoren.Publi.noadsPref.content) {
			Belnoren.Publi.noadsPref.SetValue (true);
		}

		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Shape that JsonUtility fills from the receipt JSON's public Store, TransactionID and Payload
	/// fields.
	/// </summary>
	public class Receipt
	{
		public string Store;
		public string TransactionID;
		public string Payload;

		public Receipt()
		{
			this.Store = this.TransactionID = this.Payload = string.Empty;
		}

		public Receipt(string store, string transactionID, string payload)
		{
			this.Store = store;
			this.TransactionID = transactionID;
			this.Payload = payload;
		}
	}

	/// <summary>
	/// Shape for the json and signature fields inside the receipt's Payload.
	/// </summary>
	public class PayloadAndroid
	{
		public string json;
		public string signature;

		public PayloadAndroid()
		{
			this.json = this.signature = string.Empty;
		}

		public PayloadAndroid(string _json, string _signature)
		{
			this.json = _json;
			this.signature = _signature;
		}
	}

	/// <summary>
	/// Reports the price in hundredths of the local currency; decimal.ToInt32 truncates toward
	/// zero, so 1.99 becomes 199 and 1.999 also becomes 199.
	/// </summary>
	public void ProcessPurchaseReceipt(PurchaseEventArgs args, string _type, string _location) {				
		var product = args.purchasedProduct;
	
		var originalJSON = product.receipt;

	    var currencyCode = product.metadata.isoCurrencyCode;
	    int cents = decimal.ToInt32(product.metadata.localizedPrice * 100);

		Receipt receipt = JsonUtility.FromJson<Receipt>(originalJSON);
		// Payload is itself a JSON string, so a second parse is needed to reach json and
		// signature.
		var payload = JsonUtility.FromJson<PayloadAndroid>(receipt.Payload);

		StaticAnalytics.Purchase (product.definition.id, payload.json, currencyCode, _type, cents, _location, payload.signature);
	}
		
	/// <summary>
	/// A failed purchase only clears the flag; no rewards or UI follow.
	/// </summary>
	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		m_PurchaseInProgress = false;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Every failure reason leads to no action, so products stays null and the public helpers
		// keep returning early.
		switch (error)
		{
		case InitializationFailureReason.PurchasingUnavailable:
			break;
		case InitializationFailureReason.NoProductsAvailable:
			break;
		case InitializationFailureReason.AppNotKnown:
			break;
		}
	}


	/// PUBLIC USEFUL FUNCTIONS
	public void TryPurchase(string _s)
	{
		if(products == null){
		    return;
		}

		// Unknown or unavailable ids are ignored silently; the result arrives later through
		// ProcessPurchase or OnPurchaseFailed.
		if(products.ContainsKey(_s))
		{
		    m_Controller.InitiatePurchase(products[_s]);
		}
	}


	public void RestorePurchases()
	{
		return;
	}

	public void Start()
	{
		instance = this;

		StandardPurchasingModule module = StandardPurchasingModule.Instance();

		// Selects the fake store's UI mode, which applies only when the fake store is in use, such
		// as in the editor.
		module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

		// MS App Store requires that we manage our own mock billing system, rather than relying on the built in fake store.
		builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;

		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(string.Empty);

		// Registers ids shellsPrefix + 0 through + 5, the same ids ProcessMoney checks.
		for (int i = 0; i < shellsQty.Length; i++)
		{
			builder.AddProduct(shellsPrefix + i, ProductType.Consumable);
		}

		//New
		builder.AddProduct ("sailorcats.baits0", ProductType.Consumable);
		builder.AddProduct ("sailorcats.baits1", ProductType.Consumable);
		builder.AddProduct ("sailorcats.baits2", ProductType.Consumable);

		//Daily Systems
		builder.AddProduct ("sailorcats.daily0", ProductType.Consumable);
		builder.AddProduct ("sailorcats.daily1", ProductType.Consumable);
		builder.AddProduct ("sailorcats.daily2", ProductType.Consumable);
		builder.AddProduct ("sailorcats.daily3", ProductType.Consumable);
		builder.AddProduct ("sailorcats.daily4", ProductType.Consumable);
		builder.AddProduct ("sailorcats.daily5", ProductType.Consumable);
		builder.AddProduct ("sailorcats.daily6", ProductType.Consumable);
		builder.AddProduct ("sailorcats.daily7", ProductType.Consumable);

		// Initialization is asynchronous and ends in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize (this, builder);
	}

	/// <summary>
	/// True means the purchase was started, not completed; the reward arrives later through
	/// ProcessPurchase. _pack is a shellsQty index.
	/// </summary>
	public bool BuyStars(int _pack)
	{
		string sku = shellsPrefix + _pack;

		if(products != null)
		{
			if(products.ContainsKey(sku))
			{
				TryPurchase(sku);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same as BuyStars but takes any product id.
	/// </summary>
	public bool Buy(string _sku)
	{
		if(products != null)
		{
			if(products.ContainsKey(_sku))
			{
				TryPurchase(_sku);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the store's localized price text, or null before initialization or for an
	/// unavailable pack.
	/// </summary>
	public string GetShellPackPrice(int _pack)
	{
		string price = null;
			
		string sku = shellsPrefix + _pack;

		if(products != null)
		{
			if(products.ContainsKey(sku))
			{
				price = products[sku].metadata.localizedPriceString;
			}
		}

		return price;
	}

	public string GetPrice(string _sku)
	{
		string price = null;

		if(products != null)
		{
			if(products.ContainsKey(_sku))
			{
				price = products[_sku].metadata.localizedPriceString;
			}
		}

		return price;
	}

	private void OnTransactionsRestored(bool success)
	{
		return;
	}

	private void OnDeferred(Product item)
	{
	}
}
