// Stand-in for Android Native (the device and Google Play billing plug-in). The device has no other app
// installed; dialogs, the share sheet, messages and store pages are printed. Billing answers unpaid: the
// store pays only where StorePays is set, which test code alone does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : class, new()
    {
        private static T _instance;
        public static T Instance => _instance ?? (_instance = new T());
    }
}

public class AndroidNativeSettings : SA.Common.Pattern.Singleton<AndroidNativeSettings>
{
    public string base64EncodedPublicKey;
}

public class GoogleProductTemplate
{
    public string SKU;
}

public enum GooglePurchaseState { purchased, canceled, refunded }

public class GooglePurchaseTemplate
{
    public string SKU, PackageName, OriginalJson;
    public GooglePurchaseState State;
}

// Response 0 is success, 1 the user left the purchase unpaid.
public class BillingResult
{
    public int Response;
    public string Message;
    public GooglePurchaseTemplate Purchase;
    public bool IsSuccess => Response == 0;
}

public class AndroidInventory
{
    public readonly List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
    public bool IsProductPurchased(string sku) => Purchases.Any(p => p.SKU == sku && p.State == GooglePurchaseState.purchased);
}

public class AndroidInAppPurchaseManager
{
    public static readonly AndroidInAppPurchaseManager Client = new AndroidInAppPurchaseManager();
    public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProducsFinished, ActionProductPurchased;

    public AndroidInventory Inventory = new AndroidInventory();
    public bool StorePays;
    private readonly List<GoogleProductTemplate> _products = new List<GoogleProductTemplate>();

    public void AddProduct(GoogleProductTemplate product) => _products.Add(product);

    /// <summary>
    /// Reports billing setup as finished at once, with no Google Play connection.
    /// </summary>
    public void Connect() => ActionBillingSetupFinished?.Invoke(new BillingResult { Message = "billing connected" });

    public void RetrieveProducDetails() =>
        ActionRetrieveProducsFinished?.Invoke(new BillingResult { Message = "products retrieved", Purchase = Inventory.Purchases.FirstOrDefault() });

    public void Purchase(string sku)
    {
        // Unless StorePays is set, every purchase fails with response 1, whereas Google Play
        // billing lets the player pay through its purchase screen.
        if (!StorePays)
        {
            Console.WriteLine("billing: " + sku + " is not paid");
            ActionProductPurchased?.Invoke(new BillingResult { Response = 1, Message = "not paid" });
            return;
        }
        var purchase = new GooglePurchaseTemplate { SKU = sku, State = GooglePurchaseState.purchased, PackageName = "stand-in", OriginalJson = "{}" };
        Inventory.Purchases.Add(purchase);
        Console.WriteLine("billing: " + sku + " is paid");
        ActionProductPurchased?.Invoke(new BillingResult { Message = "paid", Purchase = purchase });
    }
}

public enum AndroidDialogResult { YES, NO, CLOSED }

public class AndroidDialog
{
    // The dialog on screen, which the player answers.
    public static AndroidDialog Open { get; private set; }
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidDialog Create(string title, string message)
    {
        // This only prints, where the plug-in shows a native dialog; here the dialog stays open
        // until Answer is called.
        Console.WriteLine("dialog: " + title + " | " + message + " [yes/no]");
        return Open = new AndroidDialog();
    }

    public void Answer(AndroidDialogResult result)
    {
        Open = null;
        ActionComplete?.Invoke(result);
    }
}

public class AN_PackageCheckResult
{
    public string packageName;
    public bool IsSucceeded;
}

public class AndroidNativeUtility : SA.Common.Pattern.Singleton<AndroidNativeUtility>
{
    public static event Action<AN_PackageCheckResult> OnPackageCheckResult;

    // Listeners of an ended scene are skipped.
    public void CheckIsPackageInstalled(string packageName)
    {
        // Always answers not installed, whereas the plug-in asks the device.
        var result = new AN_PackageCheckResult { packageName = packageName, IsSucceeded = false };
        foreach (Action<AN_PackageCheckResult> handler in OnPackageCheckResult?.GetInvocationList() ?? new Delegate[0])
            if (!(handler.Target is UnityEngine.Object target) || target != null) handler(result);
    }

    /// <summary>
    /// Only prints the url instead of opening the page.
    /// </summary>
    public static void OpenAppRatingPage(string url) => Console.WriteLine("rating page: " + url);
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D texture) =>
        Console.WriteLine("share sheet: " + caption + " | " + message + " | " + (texture == null ? "no image" : $"image {texture.width}x{texture.height}"));
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Console.WriteLine("message: " + (title == "" ? "" : title + " | ") + message);
        return new AndroidMessage();
    }
}
