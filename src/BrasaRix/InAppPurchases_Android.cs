/*
 * Connects the Android billing plugin to InAppPurchases for fetching product details, buying and
 * restoring purchases. Each store operation is an async void method that connects, makes one
 * request, reports its result and disconnects in a finally block. The caller gets control back at
 * the first await and learns the outcome only from the callback. Fetched products are cached by id
 * in _products, which the price, title and description getters read and Exit empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using Plugin.InAppBilling;

namespace BrasaRix
{

/// <summary>
/// The Android store side of InAppPurchases, over Plugin.InAppBilling; every outcome is reported
/// back through the InAppPurchases methods named Internal.
/// </summary>
public class InAppPurchases_Android
{
	/// <summary>
	/// Every callback goes to this object, and IsSetup is false while it is null.
	/// </summary>
	private InAppPurchases _iaps;
	// Kept as given (encoded): nothing here decodes it, so purchases are not verified against it.
	private string _keyStringCoded;
	/// <summary>
	/// Keyed by ProductId. A later fetch overwrites entries with the same id, and only Exit removes
	/// them.
	/// </summary>
	private Dictionary<string, InAppBillingProduct> _products = new Dictionary<string, InAppBillingProduct>();

	public InAppPurchases_Android(InAppPurchases iaps, string keyStringAndroid)
	{
		_iaps = iaps;
		_keyStringCoded = keyStringAndroid;
	}

	public static bool CanPurchasesBeMade()
	{
		return CrossInAppBilling.IsSupported;
	}

	public bool IsSetup()
	{
		return _iaps != null && CanPurchasesBeMade();
	}

	public async void StartGettingProductsAsync(string[] productIds)
	{
		IInAppBilling billing = CrossInAppBilling.Current;
		try
		{
			// The early return still passes through finally, so DisconnectAsync runs on this path
			// too.
			if (!await billing.ConnectAsync())
			{
				_iaps.DoneGettingProductsInternal(0, "Could not connect to the store.");
				return;
			}
			IEnumerable<InAppBillingProduct> products = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productIds);
			int num = 0;
			// A null product list is treated as empty, so the count reported is 0.
			foreach (InAppBillingProduct product in products ?? Enumerable.Empty<InAppBillingProduct>())
			{
				// Each returned product is cached, but only those ProductExistsInStoreInternal
				// accepts are counted; for example, 3 returned with 2 accepted reports
				// DoneGettingProductsInternal(2).
				_products[product.ProductId] = product;
				if (_iaps.ProductExistsInStoreInternal(product.ProductId))
				{
					num++;
				}
			}
			_iaps.DoneGettingProductsInternal(num);
		}
		catch (Exception e)
		{
			Log.Exception(e);
			_iaps.DoneGettingProductsInternal(0, e.Message);
		}
		finally
		{
			await billing.DisconnectAsync();
		}
	}

	public string GetProductPrice(string productId)
	{
		// Null for an unknown id, before the fetch has finished, or after Exit; the title and
		// description getters below behave the same way.
		return _products.TryGetValue(productId, out InAppBillingProduct p) ? p.LocalizedPrice : null;
	}

	public string GetProductTitle(string productId)
	{
		return _products.TryGetValue(productId, out InAppBillingProduct p) ? p.Name : null;
	}

	public string GetProductDescription(string productId)
	{
		return _products.TryGetValue(productId, out InAppBillingProduct p) ? p.Description : null;
	}

	public async void StartPurchase(string productId, bool consumable)
	{
		IInAppBilling billing = CrossInAppBilling.Current;
		try
		{
			if (!await billing.ConnectAsync())
			{
				_iaps.SetStatusOfProductInternal(productId, InAppPurchases.IapsStatus.Error);
				return;
			}
			// The product id is also passed as the third argument, the purchase payload.
			InAppBillingPurchase purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase, productId);
			// A null result and any state other than Purchased both report ErrorPurchaseFailed,
			// and nothing is consumed.
			if (purchase == null || purchase.State != PurchaseState.Purchased)
			{
				_iaps.SetStatusOfProductInternal(productId, InAppPurchases.IapsStatus.ErrorPurchaseFailed);
				return;
			}
			if (consumable)
			{
				// If this call throws, the general catch reports Error and the success lines below
				// do not run.
				await billing.ConsumePurchaseAsync(purchase.ProductId, purchase.PurchaseToken);
			}
			// The status is set before AProductWasPurchasedInternal, so it is already in place
			// when that callback runs.
			_iaps.SetStatusOfProductInternal(productId, InAppPurchases.IapsStatus.PurchaseSucceeded);
			_iaps.AProductWasPurchasedInternal(productId);
		}
		catch (InAppBillingPurchaseException e)
		{
			// Two store errors get their own statuses; every other purchase error passes its
			// message along with ErrorPurchaseFailed.
			Log.Warning("Purchase: " + e.PurchaseError);
			if (e.PurchaseError == PurchaseError.UserCancelled)
			{
				_iaps.SetStatusOfProductInternal(productId, InAppPurchases.IapsStatus.PurchaseCancelled);
			}
			else if (e.PurchaseError == PurchaseError.PaymentNotAllowed)
			{
				_iaps.SetStatusOfProductInternal(productId, InAppPurchases.IapsStatus.ErrorCannotMakePayments);
			}
			else
			{
				_iaps.SetStatusOfProductInternal(productId, InAppPurchases.IapsStatus.ErrorPurchaseFailed, e.Message);
			}
		}
		catch (Exception e)
		{
			Log.Exception(e);
			_iaps.SetStatusOfProductInternal(productId, InAppPurchases.IapsStatus.Error);
		}
		finally
		{
			await billing.DisconnectAsync();
		}
	}

	public bool CheckForAnyPreviousPurchases()
	{
		// Checked synchronously so the caller gets false at once; true only means the restore has
		// started, and its result arrives through PreviousPurchasesCompletedInternal.
		if (!CanPurchasesBeMade())
		{
			Log.Error("Purchases are not supported.");
			return false;
		}
		CheckForAnyPreviousPurchasesAsync();
		return true;
	}

	private async void CheckForAnyPreviousPurchasesAsync()
	{
		IInAppBilling billing = CrossInAppBilling.Current;
		try
		{
			if (!await billing.ConnectAsync())
			{
				_iaps.PreviousPurchasesCompletedInternal(false, "Could not connect to the store.");
				return;
			}
			IEnumerable<InAppBillingPurchase> purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
			foreach (InAppBillingPurchase purchase in purchases ?? Enumerable.Empty<InAppBillingPurchase>())
			{
				// Only purchases in the Purchased state whose id InAppPurchases knows (product
				// number 0 or more) are marked restored; the rest are skipped without notice.
				if (purchase.State == PurchaseState.Purchased && _iaps.GetProductNumFromProductId(purchase.ProductId, false) >= 0)
				{
					_iaps.SetStatusOfProductInternal(purchase.ProductId, InAppPurchases.IapsStatus.PurchaseRestored);
				}
			}
			// Reported as successful even when no purchase was restored.
			_iaps.PreviousPurchasesCompletedInternal(true, null);
		}
		catch (Exception e)
		{
			Log.Exception(e);
			_iaps.PreviousPurchasesCompletedInternal(false, e.Message);
		}
		finally
		{
			await billing.DisconnectAsync();
		}
	}

	public void Exit()
	{
		_products.Clear();
	}
}

}
