// Stand-in for the cross-platform mobile plug-in (UM_ store and sharing, and the SA_Singleton they build
// on). The store connects, but answers unpaid: only a test marks a product paid.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public abstract class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour, new()
{
	static T made;

	public static T instance
	{
		get
		{
			if ((UnityEngine.Object)made == null) made = new GameObject(typeof(T).Name).AddComponent<T>();
			return made;
		}
	}
}

public class UM_InAppProduct
{
	public string id;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction = delegate { };
	public static Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction = delegate { };

	// Products paid for: nothing here adds to it, only a test.
	public readonly List<string> paid = new List<string>();

	public void Init()
	{
		Host.Print("store: connected");
		dispatch("on_billing_connect_finished", new UM_BillingConnectionResult { isSuccess = true });
	}

	public bool IsProductPurchased(string id) { return paid.Contains(id); }

	public void Purchase(string id)
	{
		Host.Print("store: purchase " + id + (IsProductPurchased(id) ? ": paid" : ": not paid"));
		dispatch("on_purchase_flow_finished", new UM_PurchaseResult { isSuccess = IsProductPurchased(id), product = new UM_InAppProduct { id = id } });
	}
}

public static class UM_ShareUtility
{
	public static void ShareMedia(string caption, string message, Texture2D image)
	{
		Host.Print("share: " + caption + " | " + message + " | image " + image.width + "x" + image.height);
	}
}
