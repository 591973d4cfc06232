using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Покупки в магазине приложений: монеты (расходуемый товар) и "premium" (нерасходуемый).
/// Buttons call BuyConsumable / BuyNonConsumable with an index into C_PRODUCTS / NC_PRODUCTS; a paid
/// purchase raises OnPurchaseConsumable or OnPurchaseNonConsumable from ProcessPurchase.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
	private static IStoreController m_StoreController;

	public string[] C_PRODUCTS = { "coins" };
	public string[] NC_PRODUCTS = { "premium" };

	public delegate void OnSuccessConsumable(PurchaseEventArgs args);
	public static event OnSuccessConsumable OnPurchaseConsumable;
	public delegate void OnSuccessNonConsumable(PurchaseEventArgs args);
	public static event OnSuccessNonConsumable OnPurchaseNonConsumable;

	void Awake () {
		// Инициализируем магазин один раз за запуск
		if (m_StoreController == null) {
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (string id in C_PRODUCTS) builder.AddProduct(id, ProductType.Consumable);
			foreach (string id in NC_PRODUCTS) builder.AddProduct(id, ProductType.NonConsumable);
			UnityPurchasing.Initialize(this, builder);
		}
	}

	/// <summary>
	/// True once the store holds a receipt for the product; false while the store isn't ready.
	/// </summary>
	public static bool CheckBuyState(string id) {
		if (m_StoreController == null) return false;
		Product product = m_StoreController.products.WithID(id);
		return product != null && product.hasReceipt;
	}

	public void BuyConsumable(int index) {
		BuyProductID(C_PRODUCTS[index]);
	}

	public void BuyNonConsumable(int index) {
		BuyProductID(NC_PRODUCTS[index]);
	}

	void BuyProductID(string productId) {
		if (m_StoreController == null) {
			Debug.Log("Магазин не инициализирован: " + productId);
			return;
		}
		Product product = m_StoreController.products.WithID(productId);
		if (product != null && product.availableToPurchase) {
			Debug.Log("Покупка: " + productId);
			m_StoreController.InitiatePurchase(product);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		m_StoreController = controller;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		if (System.Array.IndexOf(C_PRODUCTS, args.purchasedProduct.definition.id) >= 0) {
			if (OnPurchaseConsumable != null) OnPurchaseConsumable(args);
		} else if (System.Array.IndexOf(NC_PRODUCTS, args.purchasedProduct.definition.id) >= 0) {
			if (OnPurchaseNonConsumable != null) OnPurchaseNonConsumable(args);
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		Debug.Log(string.Format("Покупка {0} не прошла: {1}", product.definition.id, failureReason));
	}
}
