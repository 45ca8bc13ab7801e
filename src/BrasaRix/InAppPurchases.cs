using System;
using Engine;

namespace BrasaRix
{

/// <summary>
/// Tracks a fixed list of store products and the state of one purchase at a time; the platform
/// object reports back through the methods named Internal.
/// </summary>
public class InAppPurchases
{
	public enum IapsStatus
	{
		Unset,
		DoingPurchase,
		PurchaseSucceeded,
		PurchaseRestored,
		PurchaseCancelled,
		Error,
		ErrorCannotMakePayments,
		ErrorPurchaseFailed
	}

	public class IapProduct
	{
		public string ProductId;
		public bool Consumable;
		public bool GotProduct;
		public bool DoingPurchase;
		public bool PurchaseSucceeded;
		public bool PurchaseCancelled;
		public bool PurchaseFailed;
		public bool PurchaseRestored;
		public IapsStatus Status;
		public string ErrorStr;
		public string PriceStr;
	}

	public delegate void IAPS_DONE_GETTING_PRODUCTS_CB(InAppPurchases iaps);
	public delegate void IAPS_DONE_PURCHASING_CB(InAppPurchases iaps);
	public delegate void IAPS_PURCHASES_SUCCEEDED_CB(string productId);
	public delegate void IAPS_RESTORE_PURCHASES_DONE_CB(bool succeeded, string errorMsg);

	/// <summary>
	/// Two marker values checked by IsOk to tell a built object from one that was never built or
	/// was finalised.
	/// </summary>
	private const int IAPS_SETUP_VAL = 96;
	// we will allow 30 seconds for the get products to complete. 
	// make this higher if you have a large number of products or slow internet
	private const double IAPS_GET_PRODUCTS_TIMEOUT_TIME = 30.0;

	private Engine.Program _program;
	// the products
	private IapProduct[] _products;

	// general callbacks..
	private IAPS_DONE_GETTING_PRODUCTS_CB _doneGettingProductsCb;
	private IAPS_DONE_PURCHASING_CB _donePurchasingCb;
	private IAPS_PURCHASES_SUCCEEDED_CB _purchaseSucceededCb;
	private IAPS_RESTORE_PURCHASES_DONE_CB _restorePurchasesDoneCb;

	// setup var
	private int _setupVal1;
	private int _setupVal2;

	// products information
	private bool _gettingProducts;
	/// <summary>
	/// Three states: 0 not fetched yet, 1 fetched, -1 fetch failed or timed out; IsOk rejects
	/// anything else.
	/// </summary>
	private sbyte _gotProducts;
	private bool _retriedGettingProducts;
	private DateTime _getProductsTimeoutTime;
	private string _currentPurchasingId = null;
	private string _restorePurchasesErrorStr = null;
	
	private InAppPurchases_Android _platformIAP;

	public string FailedGetProductsErrorString;

	//---------------------------------------------------------------------
	//                          INAPPS
	//---------------------------------------------------------------------
	// return the number of products
	public int GetNumProducts()
	{
		if (_products == null)
		{
			Engine.Log.ErrorNotSetup();
			return 0;
		}
		return _products.Length;
	}

	// use this to get info about a products status
	public bool DidGetProduct(String productId)
	{
		return this.DidGetProduct(GetProductNumFromProductId(productId));
	}
		  
	// get the formatted price for a specified product
	public String GetProductPrice(String productId)
	{
		return this.GetProductPrice(GetProductNumFromProductId(productId));
	}

	// start doing a purchase
	public bool StartDoingPurchase(String productId)
	{
		return this.StartDoingPurchase(GetProductNumFromProductId(productId));
	}

	// call this on each frame to check to see if a purchase succeeded
	public bool DidPurchaseSucceed(String productId)
	{
		return this.DidPurchaseSucceed(GetProductNumFromProductId(productId));
	}

	// call this on each frame to check to see if a purchase was cancelled
	public bool WasPurchaseCancelled(String productId)
	{
		return this.WasPurchaseCancelled(GetProductNumFromProductId(productId));
	}

	// call this on each frame to check to see if a purchase failed
	public bool DidPurchaseFail(String productId)
	{
		return this.DidPurchaseFail(GetProductNumFromProductId(productId));
	}

	// call this on each frame to check to see if a purchase was restored
	public bool WasPurchaseRestored(String productId)
	{
		return this.WasPurchaseRestored(GetProductNumFromProductId(productId));
	}

	public string GetErrorReason(String productId)
	{
		return GetErrorReason(GetProductNumFromProductId(productId));
	}

	public string GetLastPurchasingProductId()
	{
		return _currentPurchasingId;
	}

	public string GetRestorePurchasesErrorString()
	{
		return _restorePurchasesErrorStr;
	}

	public static bool CanPurchasesBeMade()
	{
		return InAppPurchases_Android.CanPurchasesBeMade();
	}

	//---------------------------------------------------------------------
	//                          PRIVATE UTILS
	//---------------------------------------------------------------------

	private const int IAPS_SETUP_VAL2 = IAPS_SETUP_VAL + 1;

	public InAppPurchases(Engine.Program program,
		int numProducts,
		string[] productIds,
		bool[] consumables,
		IAPS_PURCHASES_SUCCEEDED_CB purchaseSucceededCb,
		string keyStringAndroid)
	{
		_program = program;
		// Asserts come before the array is built, so a null array would fail at its Length before
		// the check that follows.
		Engine.Log.Assert(numProducts > 0, "No products.");
		Engine.Log.Assert(productIds != null, "No product ids.");
		Engine.Log.Assert(consumables != null, "No consumables.");
		Engine.Log.Assert(productIds.Length == numProducts, "Bad number of product IDs.");
		Engine.Log.Assert(consumables.Length == numProducts, "Bad number of consumables.");
		_products = new IapProduct[numProducts];
		for (int i = 0; i < numProducts; i++)
		{
			Engine.Log.Assert(productIds[i].HasContent(), "Product id " + i + " is empty.");
			_products[i] = new IapProduct();
		}

		_donePurchasingCb = null;
		_purchaseSucceededCb = purchaseSucceededCb;
		_restorePurchasesDoneCb = null;
		_restorePurchasesErrorStr = null;

		for (int i = 0; i < numProducts; i++)
		{
			IapProduct p = _products[i];
			Engine.Log.Assert(productIds[i].HasContent(), "Bad product id :" + i);
			p.ProductId = productIds[i];
			p.Consumable = consumables[i];
			p.PriceStr = null;
			p.ErrorStr = null;
		}
		_gettingProducts = false;
		_gotProducts = 0;
		_retriedGettingProducts = false;
		_getProductsTimeoutTime = DateTime.MinValue;
		_currentPurchasingId = null;
		
		// The platform object is made after the products are filled in, so it can be called back
		// with ids that already exist.
		_platformIAP = new InAppPurchases_Android(this, keyStringAndroid);

		_setupVal1 = IAPS_SETUP_VAL;
		_setupVal2 = IAPS_SETUP_VAL2;
	}

	~InAppPurchases()
	{
		Exit();
		_setupVal1 = -1;
		_setupVal2 = -1;

		_platformIAP = null;

		for (int i = 0; i < GetNumProducts(); i++)
		{
			IapProduct p = _products[i];
			p.ErrorStr = null;
			p.ProductId = null;
		}
		_products = new IapProduct[0];
		_currentPurchasingId = null;
	}

	public bool IsSetup()
	{
		if (_platformIAP == null)
		{
			Engine.Log.ErrorInternalError();
			return false;
		}
		if (!_platformIAP.IsSetup())
		{
		  return false;
		}
		return true;
	}
	
	// check validity
	public bool IsOk()
	{
		if (_setupVal1 != IAPS_SETUP_VAL ||
			_setupVal2 != IAPS_SETUP_VAL2 ||
			_products == null || _products.Length == 0 ||
			_gotProducts < -1 || _gotProducts > 1)
		{
			Engine.Log.Error("Class not ok.");
			return false;
		}
		return true;
	}

	//--------------------------------------------------------------
	//                 internal callback functions
	//--------------------------------------------------------------
	public void StartGettingProducts(IAPS_DONE_GETTING_PRODUCTS_CB doneGettingProductsCb = null)
	{
		// can't call this if it is already calling this
		if (_gettingProducts)
		{
			Engine.Log.Error("Already getting products.");
			return;
		}
		// can't call this if it already succeeded
		if (_gotProducts != 0)
		{
			Engine.Log.Error("Already got products.");
			return;
		}
		_doneGettingProductsCb = doneGettingProductsCb;

		if (_platformIAP == null)
		{
			Engine.Log.ErrorNotSetup();
			return;
		}
		_gettingProducts = true;
		// The deadline is only checked when AreWeGettingProducts is polled, so a timeout is
		// noticed on the next poll, not at 30 seconds exactly.
		_getProductsTimeoutTime = DateTime.Now.AddSeconds(IAPS_GET_PRODUCTS_TIMEOUT_TIME);
		{
			string[] ids = new string[GetNumProducts()];
			for (int i = 0; i < GetNumProducts(); i++)
			{
				ids[i] = _products[i].ProductId;
			}
			FailedGetProductsErrorString = null;
			_platformIAP.StartGettingProductsAsync(ids);
		}
	}

	// poll to find out when products retrieved. You can also use the doneGettingProductsCb()
	// callback to find out instead of polling
	public bool AreWeGettingProducts()
	{
		if (_gettingProducts)
		{
			// check for time-out here - just in case the store doesn't reply properly
			if (DateTime.Now >= _getProductsTimeoutTime)
			{
				Engine.Log.Error("Timeout getting products.");
				_getProductsTimeoutTime = DateTime.MinValue;
				// True is returned although the fetch has just ended, so the caller sees the end
				// on its next poll.
				DoneGettingProductsInternal(0);
				return true;
			}
		}
		return _gettingProducts;
	}
	
	// called for each product the store reports as existing
	public bool ProductExistsInStoreInternal(string productId)
	{
		int productNum = GetProductNumFromProductId(productId);
		if (productNum < 0)
		{
			return false;
		}
		IapProduct p = _products[productNum];
		p.GotProduct = true;
		return true;
	}

	// if get succeeded then true else false - errorString describes the reason an error
	public void DoneGettingProductsInternal(int numProducts, string errorString = null)
	{
		if (!_gettingProducts)
		{
			Engine.Log.Error("Not getting products");
			return;
		}
		if (_products == null)
		{
			Engine.Log.ErrorNotSetup();
			return;
		}
		if (numProducts > 0)
		{
			// A count that differs from the requested list starts one more fetch with the same
			// callback; a second mismatch is accepted as success.
			if (numProducts != GetNumProducts())
			{
				Engine.Log.NoteBad("Warning: Got " + numProducts + " product(s) not " + GetNumProducts() + ".");
				if (!_retriedGettingProducts)
				{
					_retriedGettingProducts = true;
					// These are reset first because StartGettingProducts refuses to run while
					// getting or after a result.
					_gettingProducts = false;
					_gotProducts = 0;
					StartGettingProducts(_doneGettingProductsCb);
					return;
				}
			}
			_gotProducts = 1;
		}
		else
		{
			// A zero count, including a timeout, is a failure; the error string is still kept for
			// the caller.
			_gotProducts = -1;
			Engine.Log.Error("No products.");
		}

		_gettingProducts = false;
		FailedGetProductsErrorString = errorString;
		if (_doneGettingProductsCb != null)
			_doneGettingProductsCb.Invoke(this);
	}

	// called when the status of a purchase changes - the optional infoStr describes a failed purchase
	public bool SetStatusOfProductInternal(string productId, IapsStatus status, string infoStr = null)
	{
		IapProduct p = CheckProductOk(GetProductNumFromProductId(productId));
		if (p == null)
		{
			return false;
		}

		// Status is stored for every call, but the result flags only change while a purchase is
		// ongoing.
		p.Status = status;
		switch (status)
		{
		case IapsStatus.DoingPurchase:
			// do nothing
		break;
		case IapsStatus.PurchaseSucceeded:
			p.ErrorStr = "The purchase was successful.";
			if (p.DoingPurchase)
			{
				p.PurchaseSucceeded = true;
				StopDoingPurchaseInternal(p);
			}
			else
			{
				Engine.Log.Error("Product " + productId + " is not purchasing [" + status + "].");
			}

			break;
		case IapsStatus.PurchaseCancelled:
			p.ErrorStr = "The purchase was cancelled.";
			if (p.DoingPurchase)
			{
				p.PurchaseCancelled = true;
				StopDoingPurchaseInternal(p);
			}
			else
			{
				Engine.Log.Error("Product " + productId + " is not purchasing [" + status + "].");
			}

			break;
		// A restore is flagged even with no purchase running, so restores found by
		// RestoreAnyPreviousPurchases show up in WasPurchaseRestored.
		case IapsStatus.PurchaseRestored:
			p.ErrorStr = "The purchase was completed.";
			p.PurchaseRestored = true;
			// but only if a purchase is ongoing
			if (p.DoingPurchase)
			{
				p.PurchaseSucceeded = true;
				StopDoingPurchaseInternal(p);
			}
			break;
		case IapsStatus.Error:
			p.ErrorStr = "An unknown error occurred.";
			if (p.DoingPurchase)
			{
				p.PurchaseFailed = true;
				StopDoingPurchaseInternal(p);
			}
			break;
		case IapsStatus.ErrorCannotMakePayments:
			p.ErrorStr = "You cannot make payments.";
			if (p.DoingPurchase)
			{
				p.PurchaseFailed = true;
				StopDoingPurchaseInternal(p);
			}
			break;
		case IapsStatus.ErrorPurchaseFailed:
			p.ErrorStr = "The purchase was not successful.";
			// A non-empty store message takes the place of the general failure text.
			if (infoStr.HasContent())
			{
				p.ErrorStr = infoStr;
			}
			if (p.DoingPurchase)
			{
				p.PurchaseFailed = true;
				StopDoingPurchaseInternal(p);
			}
			break;
		default:
			Engine.Log.Error("Unknown status " + status + ".");
			p.ErrorStr = "An unexpected error occurred: " + status;
			if (p.DoingPurchase)
			{
				p.PurchaseFailed = true;
				StopDoingPurchaseInternal(p);
			}
			break;
		}
		return true;
	}

	// called when a product was purchased
	public bool AProductWasPurchasedInternal(string productId)
	{
		if (productId == null || productId.IsEmpty())
		{
			Log.ErrorBadParameters();
			return false;
		}

		// call the user callback:
		if (_purchaseSucceededCb == null)
		{
			if (_donePurchasingCb == null)
			{
				Engine.Log.Error("No callbacks setup.");
				return false;
			}
			return true;
		}
		_purchaseSucceededCb.Invoke(productId);
		return true;
	}

	public bool DidWeGetProducts()
	{
		if (_gettingProducts)
		{
			Engine.Log.Error("Still getting products");
			return false;
		}
		if (_gotProducts == 0)
		{
			Engine.Log.Error("Did not start getting products");
			return false;
		}
		if (_gotProducts < 0)
		{
			return false;
		}
		return true;
	}

	// use this to get info about a products status
	public bool DidGetProduct(int productNum)
	{
		IapProduct p = CheckProductOk(productNum);
		if (p == null)
		{
			return false;
		}
		return p.GotProduct;
	}

	// get the product id
	public string GetProductID(int productNum)
	{
		IapProduct p = CheckProductOk(productNum);
		if (p == null)
		{
			return null;
		}
		return p.ProductId;
	}
		  
	// get the formatted price for a specified product
	public string GetProductPrice(int productNum)
	{
		IapProduct p = CheckProductOk(productNum);
		if (p == null)
		{
			return null;
		}
		if (_platformIAP == null)
		{
			Engine.Log.ErrorNotSetup();
			return null;
		}
		return _platformIAP.GetProductPrice(p.ProductId);
	}

	public string GetProductTitle(int productNum)
	{
		IapProduct p = CheckProductOk(productNum);
		if (p == null)
		{
			return null;
		}
		if (_platformIAP == null)
		{
			Engine.Log.ErrorNotSetup();
			return null;
		}
		return _platformIAP.GetProductTitle(p.ProductId);
	}

	public string GetProductDescription(int productNum)
	{
		IapProduct p = CheckProductOk(productNum);
		if (p == null)
		{
			return null;
		}
		if (_platformIAP == null)
		{
			Engine.Log.ErrorNotSetup();
			return null;
		}
		return _platformIAP.GetProductDescription(p.ProductId);
	}

	// Use this to restore previous purchases - doneCb is called when restoring purchases is done
	public bool RestoreAnyPreviousPurchases(IAPS_RESTORE_PURCHASES_DONE_CB doneCb)
	{
		if (_platformIAP == null)
		{
			Engine.Log.ErrorNotSetup();
			return false;
		}
		if (doneCb == null)
		{
			Engine.Log.ErrorBadParameters();
			return false;
		}
		// The callback is set before the platform call because it may finish at once through
		// PreviousPurchasesCompletedInternal, which needs it.
		_restorePurchasesDoneCb = doneCb;

		if (!_platformIAP.CheckForAnyPreviousPurchases())
		{
			_restorePurchasesDoneCb = null;
			return false;
		}
		return true;
	}

	// returns true if still restoring - can also use the RestorePurchasesDoneCb to find
	// out when done
	public bool AreWeRestoringPurchases()
	{
		if (_restorePurchasesDoneCb != null)
		{
			return true;
		}
		return false;
	}

	// Called when restoring previous purchases is finished
	public void PreviousPurchasesCompletedInternal(bool completed, string errorStr)
	{
		if (_restorePurchasesDoneCb == null)
		{
			Engine.Log.Error("No callbacks setup.");
			return;
		}
		IAPS_RESTORE_PURCHASES_DONE_CB localRestorePurchasesDoneCb = _restorePurchasesDoneCb;
		// Cleared before invoking so the callback can start another restore without being wiped
		// afterwards.
		_restorePurchasesDoneCb = null;

		_restorePurchasesErrorStr = errorStr;

		if (localRestorePurchasesDoneCb == null)
		{
			return;
		}
		localRestorePurchasesDoneCb.Invoke(completed, errorStr);
	}

	public string GetCurrentPurchasingProductID(bool showErrorIfDoesNotExist)
	{
		for (int i = 0; i < GetNumProducts(); i++)
		{
			IapProduct p = _products[i];
			if (p.DoingPurchase)
			{
				return p.ProductId;
			}
		}
		if (showErrorIfDoesNotExist)
		{
			Engine.Log.Error("No purchase ongoing.");
		}
		return null;
	}

	//---------------------------------------------------------------------
	//                          PUBLIC API FUNCTIONS
	//---------------------------------------------------------------------
	// start doing a purchase
	public bool StartDoingPurchase(int productNum, IAPS_DONE_PURCHASING_CB donePurchasingCb = null)
	{
		// The new callback takes the place of any earlier one, even when this call fails its
		// checks.
		_donePurchasingCb = donePurchasingCb;
		_currentPurchasingId = null;
		if (productNum < 0 || productNum >= GetNumProducts())
		{
			Log.ErrorBadParameters();
			return false;
		}
		// Only one purchase may run at a time across all products.
		if (GetCurrentPurchasingProductID(false) != null)
		{
			Engine.Log.Error("Already a purchase ongoing [" + GetCurrentPurchasingProductID(false) + "] [" + productNum + "].");
			return false;
		}

		IapProduct p = _products[productNum];
		if (_platformIAP == null)
		{
			Engine.Log.ErrorNotSetup();
			return false;
		}
		// Set before the platform call because the store may report the outcome during it, which
		// clears the flag through StopDoingPurchaseInternal.
		p.DoingPurchase = true;
		_platformIAP.StartPurchase(p.ProductId, p.Consumable);
		if (p.DoingPurchase == false)
		{
			// Store the purchase ID so we can get the error code
			_currentPurchasingId = p.ProductId;
			return true;
		}
		p.DoingPurchase = true;
		// Store the purchase ID so we can get the error code
		_currentPurchasingId = p.ProductId;
		return true;
	}

	public bool IsPurchaseInProgress()
	{
		for (int i = 0; i < GetNumProducts(); i++)
		{
			if (_products[i].DoingPurchase)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The purchasing callback is left set afterwards and will be called again for the next
	/// outcome.
	/// </summary>
	public void StopDoingPurchaseInternal(IapProduct p)
	{
		if (p != null)
		{
			p.DoingPurchase = false;
		}
		if (_donePurchasingCb != null)
		{
			_donePurchasingCb.Invoke(this);
		}
	}

	//---------------------------------------------------------------------
	//                          Private UTIL FUNCTIONS
	//---------------------------------------------------------------------
	public int GetProductNumFromProductId(string productId, bool showErrorIfNotFound = true)
	{
		if (productId == null || productId.IsEmpty())
		{
			Engine.Log.ErrorBadParameters();
			return -1;
		}
		for (int i = 0; i < GetNumProducts(); i++)
		{
			// The first product with a matching id wins, so duplicate ids make the later ones
			// unreachable by id.
			if (_products[i].ProductId.Is(productId))
			{
				return i;
			}
		}
		if (showErrorIfNotFound)
		{
			Engine.Log.Error("Product [" + productId + "] not found");
		}
		return -1;
	}

	public IapProduct CheckProductOk(int productNum)
	{
		if (productNum < 0 || productNum >= GetNumProducts())
		{
			Engine.Log.Error("Bad product num " + productNum + ".");
			return null;
		}
		IapProduct p = _products[productNum];
		if (p.ProductId.IsEmpty())
		{
			Engine.Log.Error("Product " + productNum + " not setup.");
			return null;
		}

		return p;
	}

	public bool DidPurchaseSucceed(int productNum)
	{
		IapProduct p = CheckProductOk(productNum);
		if (p == null)
		{
			return false;
		}
		return p.PurchaseSucceeded;
	}

	public bool WasPurchaseCancelled(int productNum)
	{
		IapProduct p = CheckProductOk(productNum);
		if (p == null)
		{
			return false;
		}
		return p.PurchaseCancelled;
	}

	// call this on each frame to check to see if a purchase failed
	public bool DidPurchaseFail(int productNum)
	{
		IapProduct p = CheckProductOk(productNum);
		if (p == null)
		{
			return false;
		}
		return p.PurchaseFailed;
	}

	// Check to see if a purchase was restored
	public bool WasPurchaseRestored(int productNum)
	{
		IapProduct p = CheckProductOk(productNum);
		if (p == null)
		{
			return false;
		}
		return p.PurchaseRestored;
	}

	// Get extra info about the purchase error that may occur
	public String GetErrorReason(int productNum)
	{
		IapProduct p = CheckProductOk(productNum);
		if (p == null)
		{
			return null;
		}
		return p.ErrorStr;
	}

	// call when things are done with purchasing
	public void DonePurchasing()
	{
		for (int i = 0; i < GetNumProducts(); i++)
		{
			IapProduct p = _products[i];
			p.DoingPurchase = false;
			p.PurchaseSucceeded = false;
			p.PurchaseCancelled = false;
			p.PurchaseFailed = false;
			p.PurchaseRestored = false;
			p.Status = IapsStatus.Unset;
		}
		_currentPurchasingId = null;
	}

	public void ReturnToFullscreenIfNeeded()
	{
	}

	public void Exit()
	{
		if (_platformIAP != null)
		{
			_platformIAP.Exit();
		}
		_currentPurchasingId = null;
		ReturnToFullscreenIfNeeded();
	}
}

}
