// Stands in for the Xamarin plug-in Plugin.InAppBilling (the store's in-app billing). There is no
// store here: nothing is for sale and nothing is owned, unless a test names a product as owned.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Plugin.InAppBilling
{
	public enum ItemType
	{
		InAppPurchase,
	}

	public enum PurchaseState
	{
		Purchased,
	}

	public enum PurchaseError
	{
		ItemUnavailable,
		PaymentNotAllowed,
		UserCancelled,
	}

	public class InAppBillingPurchaseException : Exception
	{
		public InAppBillingPurchaseException(PurchaseError error, string message) : base(message)
		{
			PurchaseError = error;
		}

		public PurchaseError PurchaseError { get; }
	}

	public class InAppBillingProduct
	{
		public string ProductId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string LocalizedPrice { get; set; }
	}

	public class InAppBillingPurchase
	{
		public string ProductId { get; set; }
		public string PurchaseToken { get; set; }
		public PurchaseState State { get; set; }
	}

	public interface IInAppBilling
	{
		Task<bool> ConnectAsync(ItemType itemType = ItemType.InAppPurchase);
		Task DisconnectAsync();
		Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
		Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
		Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload);
		Task<InAppBillingPurchase> ConsumePurchaseAsync(string productId, string purchaseToken);
	}

	public static class CrossInAppBilling
	{
		public static bool IsSupported => true;
		public static IInAppBilling Current { get; } = new InAppBillingImplementation();
	}

	public class InAppBillingImplementation : IInAppBilling
	{
		/// <summary>
		/// Test hook: the products a test names here count as bought. Empty otherwise, so every
		/// product is unpaid.
		/// </summary>
		public static readonly HashSet<string> OwnedProductIds = new HashSet<string>();

		/// <summary>
		/// No purchase flow runs in another activity here, so no result is waited for.
		/// </summary>
		public static void HandleActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}

		public Task<bool> ConnectAsync(ItemType itemType = ItemType.InAppPurchase) => Task.FromResult(true);

		public Task DisconnectAsync() => Task.CompletedTask;

		/// <summary>
		/// Only the products a test names as owned are known to the store here.
		/// </summary>
		public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
		{
			lock (OwnedProductIds)
				return Task.FromResult<IEnumerable<InAppBillingProduct>>(productIds.Where(OwnedProductIds.Contains).Select(id => new InAppBillingProduct { ProductId = id }).ToList());
		}

		public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
		{
			lock (OwnedProductIds)
				return Task.FromResult<IEnumerable<InAppBillingPurchase>>(OwnedProductIds.Select(Owned).ToList());
		}

		public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload)
		{
			lock (OwnedProductIds)
				if (!OwnedProductIds.Contains(productId))
					throw new InAppBillingPurchaseException(PurchaseError.ItemUnavailable, "There is no store here: " + productId + " cannot be bought.");
			return Task.FromResult(Owned(productId));
		}

		public Task<InAppBillingPurchase> ConsumePurchaseAsync(string productId, string purchaseToken)
		{
			lock (OwnedProductIds)
				return Task.FromResult(OwnedProductIds.Remove(productId) ? Owned(productId) : null);
		}

		private static InAppBillingPurchase Owned(string productId)
		{
			return new InAppBillingPurchase { ProductId = productId, PurchaseToken = "test." + productId, State = PurchaseState.Purchased };
		}
	}
}
