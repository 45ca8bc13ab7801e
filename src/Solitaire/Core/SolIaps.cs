/*
 * Runs in-app purchase and restore of the unlockable deck pack as a state machine that advances
 * once per Tick. UserWantsToPurchaseItem records the wanted item and creates the store helper.
 * Tick then waits for the product list, starts the purchase, and on a result shows a popup,
 * activates the item through the game and resets with Exit. A restore steps through
 * _restoringPurchasesSk, and RestorePurchasesDoneCB_SK moves it to success or failure. Tick
 * returns true once after a successful purchase or after a restore that activated an item.
 */
using System;
using Engine;
using Engine.GUI;
using BrasaRix;
namespace Solitaire.Core
{
    public class SolIaps
    {
        //CONSTS
        private const string SOL7_IAPS_DECK_PACK_1_IAP_ID = "com.telrilia.solitaire.deckspack1";
        //VARS
        private SolGame _game;
        /// <summary>
        /// May be null; each popup call checks it first.
        /// </summary>
        private MWin _mwin;
        /// <summary>
        /// Item being bought; Unset when no purchase is running.
        /// </summary>
        private UnlockItem _unlockItem;
        private Action _currentAction;
        /// <summary>
        /// Set when a purchase succeeds or a restore activates an item; Tick reports it once and
        /// then clears it.
        /// </summary>
        private bool _purchaseCompleted;
        /// <summary>
        /// Store helper, created on demand for the current item and dropped by Exit, so a new
        /// purchase builds a fresh one.
        /// </summary>
        private InAppPurchases _sk;
        /// <summary>
        /// Item whose purchase was actually started at the store. It stays Unset while products are
        /// still being fetched, which is how Tick_Purchasing_SK tells the two phases apart.
        /// </summary>
        private UnlockItem _purchasingItemSk;
        /// <summary>
        /// Restore stage: 0 idle, 1 waiting for products, 2 waiting for the restore callback, 10
        /// failed, 11 succeeded.
        /// </summary>
        private sbyte _restoringPurchasesSk;

        //CONSTRUCTORS
        public SolIaps(SolGame game, MWin mwin)
        {
            _game = game;
            _mwin = mwin;
            _unlockItem = UnlockItem.Unset;
            _currentAction = Action.Unset;
            _purchaseCompleted = false;
            _sk = null;
            _purchasingItemSk = UnlockItem.Unset;
            _restoringPurchasesSk = 0;
        }
        /// <summary>
        /// Only DeckPack1 is known; it counts as activated when the game reports the decks DLC
        /// activated. Other items log an error and count as not activated.
        /// </summary>
        public bool HasItemBeenActivated(UnlockItem item)
        {
            if (_game == null)
            {
                Log.ErrorInternalError();
                return false;
            }
            if (item == UnlockItem.DeckPack1)
            {
                return _game.AreDecksDLCActivated();
            }
            Log.Error("Unsupported: " + item);
            return false;
        }
        public bool ActivateItem(UnlockItem item)
        {
            if (_game == null)
            {
                Log.ErrorInternalError();
                return false;
            }
            if (item == UnlockItem.DeckPack1)
            {
                _game.ActivateDecksDLC();
                return true;
            }
            Log.Error("Unsupported: " + item);
            return false;
        }
        /// <summary>
        /// Advances the store flow. Returns true exactly once after a completion and clears the
        /// flag, so the next tick returns false.
        /// </summary>
        public bool Tick()
        {
            Tick_SK();
            if (_purchaseCompleted)
            {
                _purchaseCompleted = false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Starts a purchase. Any unfinished purchase or restore is abandoned through Exit first.
        /// _sk is cleared so the setup below always builds a new helper for this item. Returns
        /// false only when setup fails, after resetting state.
        /// </summary>
        public bool UserWantsToPurchaseItem(UnlockItem unlockItem)
        {
            if (_unlockItem != UnlockItem.Unset)
            {
                Log.NoteBad("Already unlocking: " + _unlockItem);
                Exit();
            }
            if (_currentAction != Action.Unset)
            {
                Log.NoteBad("Action is already: " + _currentAction);
                Exit();
            }
            //setup store kit
            bool popupEnabled = false;
            // This check only decides whether to log a warning; the notice itself is shown in
            // SetupInAppPurchasesIfNeeded_SK.
            if (_mwin != null && _mwin.IsOn() && !_mwin.PopupIsOn())
            {
                popupEnabled = true;
            }
            if (!popupEnabled)
            {
                Log.NoteBad("Warning: Cannot show popup.");
            }
            _unlockItem = unlockItem;
            _currentAction = Action.Purchasing;
            _purchasingItemSk = UnlockItem.Unset;
            _sk = null;
            if (!SetupInAppPurchasesIfNeeded_SK(_unlockItem))
            {
                Exit();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Creates a one-product helper if none exists, shows a store notice when a popup can be
        /// shown, and requests the product list. Returns false when IsEmpty reports the product ID
        /// empty.
        /// </summary>
        public bool SetupInAppPurchasesIfNeeded_SK(UnlockItem unlockItem)
        {
            bool popupEnabled = false;
            if (_mwin != null && _mwin.IsOn() && !_mwin.PopupIsOn())
            {
                popupEnabled = true;
            }
            if (_sk == null)
            {
                string[] productIds = new string[1];
                productIds[0] = GetProductIdForItem(unlockItem);
                if (productIds[0].IsEmpty())
                {
                    return false;
                }
                _sk = new InAppPurchases(_game.GetProgram(), 1, productIds, new bool[1] { false }, PurchaseSucceededCB_SK, Core.Android.BillingKey.GetCodedKey());
            }
            if (popupEnabled)
            {
                _mwin.PopupNoticeShowItAndRemoveIt(null, "Contacting store...");
            }
            // Requests products again unless a request is in progress and products have also
            // already arrived.
            if (!_sk.AreWeGettingProducts() || !_sk.DidWeGetProducts())
            {
                _sk.StartGettingProducts(null);
            }
            return true;
        }
        /// <summary>
        /// Maps an item to its store ID; unsupported items log an error and give null.
        /// </summary>
        public string GetProductIdForItem(UnlockItem unlockItem)
        {
            if (unlockItem == UnlockItem.DeckPack1)
            {
                return SOL7_IAPS_DECK_PACK_1_IAP_ID;
            }
            Log.Error("Purchase item not supported: " + unlockItem.ToString());
            return null;
        }
        /// <summary>
        /// Reverse of GetProductIdForItem; an unknown ID gives Unset.
        /// </summary>
        public UnlockItem GetItemforProductId(string productId)
        {
            if (productId.Is(SOL7_IAPS_DECK_PACK_1_IAP_ID))
            {
                return UnlockItem.DeckPack1;
            }
            Log.Error("Unsupported product id: " + productId);
            return UnlockItem.Unset;
        }
        /// <summary>
        /// Nothing happens until a helper exists; then the current action picks the purchase step
        /// or the restore step.
        /// </summary>
        public void Tick_SK()
        {
            if (_sk == null)
            {
                return;
            }
            if (_currentAction == Action.Purchasing)
            {
                Tick_Purchasing_SK();
            }
            else if (_currentAction == Action.Restoring)
            {
                Tick_Restoring_SK();
            }
        }
        /// <summary>
        /// Phase one, before any item is started, waits for products: a negative result ends the
        /// flow, zero keeps a notice up, and a positive result starts the purchase and records the
        /// item. Phase two waits while the store works, then handles success, cancel, failure or
        /// any other outcome, each ending with Exit.
        /// </summary>
        private void Tick_Purchasing_SK()
        {
            if (_unlockItem == UnlockItem.Unset)
            {
                return;
            }
            if (_purchasingItemSk == UnlockItem.Unset)
            {
                sbyte gotProds = DidWeGetProducts_SK();
                if (gotProds < 0)
                {
                    Exit();
                    return;
                }
                else if (gotProds == 0)
                {
                    if (_mwin != null && !_mwin.PopupIsOn())
                    {
                        _mwin.PopupNotice(null, "Communicating with store...");
                    }
                }
                else
                {
                    if (_mwin != null)
                    {
                        if (_mwin.PopupIsOn())
                        {
                            _mwin.PopupTurnOff();
                        }
                        _mwin.PopupNoticeShowItAndRemoveIt(null, "Communicating with store....");
                    }
                    // Starting can fail before the store replies; the flow then ends with an error
                    // popup.
                    if (!_sk.StartDoingPurchase(GetProductIdForItem(_unlockItem)))
                    {
                        if (_mwin != null)
                        {
                            _mwin.PopupErrorMessage("The purchase could not be initialised.");
                        }
                        Exit();
                        return;
                    }
                    _purchasingItemSk = _unlockItem;
                }
            }
            else if (_sk.IsPurchaseInProgress())
            {
                if (_mwin != null && !_mwin.PopupIsOn())
                {
                    _mwin.PopupNotice(null, "Communicating with store.....");
                }
            }
            else
            {
                if (_mwin != null && _mwin.PopupIsOn())
                {
                    _mwin.PopupTurnOff();
                }
                if (_sk.DidPurchaseSucceed(GetProductIdForItem(_purchasingItemSk)))
                {
                    if (_mwin != null)
                    {
                        _mwin.PopupMessage("Thank you for your purchase!");
                    }
                    if (!ActivateItem(_purchasingItemSk))
                    {
                        if (_mwin != null)
                        {
                            _mwin.PopupTurnOff();
                            _mwin.PopupErrorMessage("The purchased item is not supported.");
                        }
                    }
                    // Exit clears _purchaseCompleted, so the flag is set after it; otherwise Tick
                    // would never report the purchase. The flag is set even when activation
                    // failed.
                    Exit();
                    _purchaseCompleted = true;
                    return;
                }
                else if (_sk.WasPurchaseCancelled(GetProductIdForItem(_purchasingItemSk)))
                {
                    if (_mwin != null)
                    {
                        _mwin.PopupErrorMessage("The purchase was cancelled.");
                    }
                    Exit();
                    return;
                }
                else if (_sk.DidPurchaseFail(GetProductIdForItem(_purchasingItemSk)))
                {
                    if (_mwin != null)
                    {
                        _mwin.PopupErrorMessage("The purchase failed.", _sk.GetErrorReason(GetProductIdForItem(_purchasingItemSk)));
                    }
                    Exit();
                    return;
                }
                else
                {
                    // Finished but neither succeeded, cancelled nor failed; treated as an error.
                    if (_mwin != null)
                    {
                        _mwin.PopupErrorMessage("An error occurred during purchasing.");
                    }
                    Exit();
                    return;
                }
            }
        }
        /// <summary>
        /// Restore stages advance here. Stage 1 waits for products and then asks the store to
        /// restore; 2 waits for RestorePurchasesDoneCB_SK; 11 activates restored items; 10 reports
        /// failure. Stage 0 or any other value ends the flow as an error.
        /// </summary>
        private void Tick_Restoring_SK()
        {
            if (_restoringPurchasesSk == 0)
            {
                Log.Error("Not restoring.");
                Exit();
                return;
            }
            else if (_restoringPurchasesSk == 1)//waiting for products list
            {
                sbyte gotProds = DidWeGetProducts_SK();
                if (gotProds < 0)
                {
                    Exit();
                    return;
                }
                else if (gotProds == 0)
                {
                    if (_mwin != null && !_mwin.PopupIsOn())
                    {
                        _mwin.PopupNotice(null, "Communicating with store...");
                    }
                }
                else
                {
                    if (_mwin != null)
                    {
                        if (_mwin.PopupIsOn())
                        {
                            _mwin.PopupTurnOff();
                        }
                        _mwin.PopupNotice(null, "Checking for previous purchases...");
                    }
                    // The stage is set to 2 before the restore call, so the callback's stage check
                    // holds even if it fires before the call returns.
                    _restoringPurchasesSk = 2;
                    if (!_sk.RestoreAnyPreviousPurchases(RestorePurchasesDoneCB_SK))
                    {
                        if (_mwin != null && _mwin.PopupIsOn())
                        {
                            _mwin.PopupTurnOff();
                        }
                        Exit();
                        return;
                    }
                }
            }
            else if (_restoringPurchasesSk == 2)//waiting for restore purchase to finish
            {
            }
            else if (_restoringPurchasesSk == 11)//success, now unlock stuff...
            {
                if (_mwin != null && _mwin.PopupIsOn())
                {
                    _mwin.PopupTurnOff();
                }
                if (_mwin != null)
                {
                    _mwin.PopupMessage("Finished checking for previous purchases.");
                }
                // Only product index 0 is expected, matching the single ID the helper was created
                // with. Restored items that are already active are left alone, so the flag is not
                // raised for them.
                if (_sk != null && _sk.IsOk())
                {
                    for (int i = 0; i < _sk.GetNumProducts(); ++i)
                    {
                        if (_sk.WasPurchaseRestored(i))
                        {
                            if (i == 0)
                            {
                                UnlockItem item = GetItemforProductId(_sk.GetProductID(i));
                                if (!HasItemBeenActivated(item))
                                {
                                    ActivateItem(item);
                                    _purchaseCompleted = true;//so settings get saved afterwards in Tick()
                                }
                            }
                            else
                            {
                                Log.Error("Unexpected product number " + i + ".");
                            }
                        }
                    }
                }
                // Ends without Exit, so _purchaseCompleted survives for Tick's check in this same
                // tick and the helper is kept.
                _currentAction = Action.Unset;//end here
                _restoringPurchasesSk = 0;
            }
            else if (_restoringPurchasesSk == 10)//fail
            {
                if (_mwin != null && _mwin.PopupIsOn())
                {
                    _mwin.PopupTurnOff();
                }
                if (_mwin != null)
                {
                    _mwin.PopupErrorMessage("Problem restoring previous purchases.", _sk.GetRestorePurchasesErrorString());
                }
                _currentAction = Action.Unset;//end here
                _restoringPurchasesSk = 0;
            }
            else//fail
            {
                if (_mwin != null && _mwin.PopupIsOn())
                {
                    _mwin.PopupTurnOff();
                }
                Log.ErrorInternalError();
                Exit();
                return;
            }
        }
        /// <summary>
        /// Reports the product list as -1 failed, 0 still fetching, or 1 ready. It also fails when
        /// called with no action, no helper, or neither an item nor a restore stage. Each failure
        /// shows an error popup when the window is on.
        /// </summary>
        private sbyte DidWeGetProducts_SK()
        {
            if (_currentAction == Action.Unset || _sk == null || (_restoringPurchasesSk == 0 && _unlockItem == UnlockItem.Unset))
            {
                Log.ErrorNotSetup();
                if (_mwin != null && _mwin.IsOn())
                {
                    if (_mwin.PopupIsOn())
                    {
                        _mwin.PopupTurnOff();
                    }
                    _mwin.PopupErrorMessage("Initialisation failed.");
                }
                return -1;
            }
            if (_sk.AreWeGettingProducts())
            {
                return 0;
            }
            else if (!_sk.DidWeGetProducts())
            {
                if (_sk.FailedGetProductsErrorString.HasContent())
                {
                    Log.Error(_sk.FailedGetProductsErrorString);
                }
                else
                {
                    Log.ErrorInternalError();
                }
                if (_mwin != null && _mwin.IsOn())
                {
                    if (_mwin.PopupIsOn())
                    {
                        _mwin.PopupTurnOff();
                    }
                    if (_sk.FailedGetProductsErrorString.HasContent())
                    {
                        _mwin.PopupErrorMessage(_sk.FailedGetProductsErrorString);
                    }
                    else
                    {
                        _mwin.PopupErrorMessage("An internal error occurred.");
                    }
                }
                return -1;
            }
            else
            {
                if (_mwin != null && _mwin.IsOn() && _mwin.PopupIsOn())
                {
                    _mwin.PopupTurnOff();
                }
            }
            return 1;
        }
        public void PurchaseSucceededCB_SK(string productId)
        {
            //not used
        }
        /// <summary>
        /// Moves stage 2 to 11 on success or 10 on failure; for example, succeeded true gives 10 +
        /// 1 = 11. A call outside a restore at stage 2 only logs an error.
        /// </summary>
        public void RestorePurchasesDoneCB_SK(bool succeeded, string errMsg)
        {
            if (_currentAction != Action.Restoring || _restoringPurchasesSk != 2)
            {
                Log.ErrorInternalError();
                return;
            }
            _restoringPurchasesSk = ((sbyte)(10 + (succeeded ? 1 : 0)));
        }
        /// <summary>
        /// Resets every flow field and drops the helper. It also clears _purchaseCompleted, so
        /// callers that report completion must set the flag afterwards.
        /// </summary>
        public void Exit()
        {
            _unlockItem = UnlockItem.Unset;
            _currentAction = Action.Unset;
            _purchaseCompleted = false;
            _restoringPurchasesSk = 0;
            _purchasingItemSk = UnlockItem.Unset;
            _sk = null;
        }
        private enum Action
        {
            Unset = 0,
            Purchasing,//when purchasing any item
            Restoring,//when restoring items already bought at the store but not yet activated here
        }
        /// <summary>
        /// Items that can be bought; DeckPack1 is the only one with a product ID.
        /// </summary>
        public enum UnlockItem
        {
            Unset = 0,
            DeckPack1,
        }
    }
}
