// Stand-in for Prime31's GoogleIABManager, the billing plugin's events. It is a hidden object
// that lives across scene loads and delivers the billing stand-in's (GoogleIAB) answers on the
// frame after the request.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	/// <summary>Raised with the product id of a paid purchase (or a restored one).</summary>
	public static event Action<string> purchaseSucceededEvent;
	/// <summary>Raised with the store's message when a purchase is not paid.</summary>
	public static event Action<string> purchaseFailedEvent;

	static GoogleIABManager manager;
	readonly List<Action> answers = new List<Action>();

	internal static void Answer(Action answer)
	{
		if (!manager)
		{
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			manager = go.AddComponent<GoogleIABManager>();
		}
		manager.answers.Add(answer);
	}

	void Update()
	{
		Action[] due = answers.ToArray();
		answers.Clear();
		foreach (Action answer in due) answer();
	}

	internal static void PurchaseSucceeded(string sku)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(sku);
	}

	internal static void PurchaseFailed(string message)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(message);
	}
}
