// Stand-in for the Android in-app billing plug-in. It answers as an unpaid store: the store
// connects and lists its products on later frames, the inventory owns nothing and a purchase buys
// nothing. Only a test's own call (LetNextPurchaseSucceed) can make a purchase go through.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plug-in singleton: one component on an object of its own, found in the scene or made there.
/// </summary>
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T instance
    {
        get { return FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>(); }
    }
}

/// <summary>
/// Store answer.
/// </summary>
public class BillingResult
{
    public BillingResult(bool isSuccess, ProductPurchase purchase)
    {
        this.isSuccess = isSuccess;
        this.purchase = purchase;
    }

    public bool isSuccess { get; private set; }
    public ProductPurchase purchase { get; private set; }

    public class ProductPurchase
    {
        public enum ePurchaseState
        {
            Purchased,
            Canceled,
            Refunded
        }

        public string SKU { get; set; }
        public ePurchaseState state { get; set; }
    }
}

/// <summary>
/// Products the player owns.
/// </summary>
public class AndroidInventory
{
    internal List<string> purchased = new List<string>();

    public bool IsProductPurchased(string SKU)
    {
        return purchased.Contains(SKU);
    }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;

    private List<Action> _answers = new List<Action>();
    private List<string> _products = new List<string>();
    private bool _nextPurchaseSucceeds;

    public AndroidInAppPurchaseManager()
    {
        inventory = new AndroidInventory();
    }

    public AndroidInventory inventory { get; private set; }

    public void addProduct(string SKU)
    {
        _products.Add(SKU);
    }

    public void loadStore(string base64EncodedPublicKey)
    {
        answer(() => raise(ActionBillingSetupFinished, new BillingResult(true, null)));
    }

    public void retrieveProducDetails()
    {
        answer(() => raise(ActionRetrieveProducsFinished, new BillingResult(true, null)));
    }

    /// <summary>
    /// The store answers that nothing was bought, unless a test let this purchase succeed.
    /// </summary>
    public void purchase(string SKU)
    {
        bool success = _nextPurchaseSucceeds && _products.Contains(SKU);
        _nextPurchaseSucceeds = false;
        answer(() =>
        {
            if (success)
            {
                inventory.purchased.Add(SKU);
            }
            var purchase = new BillingResult.ProductPurchase
            {
                SKU = SKU,
                state = success ? BillingResult.ProductPurchase.ePurchaseState.Purchased : BillingResult.ProductPurchase.ePurchaseState.Canceled
            };
            raise(ActionProductPurchased, new BillingResult(success, purchase));
        });
    }

    /// <summary>
    /// For tests only: the next purchase of a listed product is paid for.
    /// </summary>
    internal void LetNextPurchaseSucceed()
    {
        _nextPurchaseSucceeds = true;
    }

    /// <summary>
    /// Answers asked for before this frame arrive now.
    /// </summary>
    private void Update()
    {
        Action[] due = _answers.ToArray();
        _answers.Clear();
        foreach (Action action in due)
        {
            action();
        }
    }

    private void answer(Action action)
    {
        _answers.Add(action);
    }

    private static void raise(Action<BillingResult> handler, BillingResult result)
    {
        if (handler != null)
        {
            handler(result);
        }
    }
}
