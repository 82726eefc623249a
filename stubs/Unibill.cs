// Stand-in for the Unibill billing kit. Billing can't be had here: Initialise reads the inventory
// resource (unibillInventory.json) and raises onBillerReady, and every purchase answers unpaid
// (onPurchaseFailed). Only a test's own call to SimulatePaidPurchase makes one succeed.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
    public string name;
}

public class PurchaseEvent
{
    public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
    public PurchasableItem PurchasedItem { get; private set; }
}

public static class Unibiller
{
    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

    /// <summary>Reads the inventory: {"items": [{"id": "..."}, ...]}, in the order the shop asks for them.</summary>
    public static void Initialise()
    {
        TextAsset inventory = (TextAsset)Resources.Load("unibillInventory.json");
        List<PurchasableItem> items = new List<PurchasableItem>();
        foreach (JsonElement item in JsonDocument.Parse(inventory.text).RootElement.GetProperty("items").EnumerateArray())
            items.Add(new PurchasableItem { name = item.GetProperty("id").GetString() });
        AllPurchasableItems = items.ToArray();
        if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
    }

    /// <summary>No store here: the purchase answers unpaid.</summary>
    public static void initiatePurchase(PurchasableItem item, string developerPayload)
    {
        Engine.Say("purchase asked: " + item.name + ", answered unpaid");
        if (onPurchaseFailed != null) onPurchaseFailed(item);
    }

    /// <summary>For a test's own call only: the store answers paid for this item.</summary>
    public static void SimulatePaidPurchase(PurchasableItem item)
    {
        Engine.Say("purchase paid: " + item.name);
        if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item));
    }

    internal static void Clear()
    {
        onBillerReady = null;
        onTransactionsRestored = null;
        onPurchaseCancelled = null;
        onPurchaseFailed = null;
        onPurchaseCompleteEvent = null;
    }
}
