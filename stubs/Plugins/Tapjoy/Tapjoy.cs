// Stand-in for the Tapjoy plug-in's TapjoyUnity.Tapjoy: connection, the offerwall's virtual currency and
// the analytics calls the game's TapjoyMgr makes. Answers come on the host's next frame. The currency
// balance lives here: an offer completed on the offerwall (TJPlacement) adds to it, SpendCurrency takes
// from it. Analytics (TrackEvent, TrackPurchase) has no server to reach here and is dropped; the push
// notices' switch is kept and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public const string CurrencyName = "Gems";

		public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);
		public delegate void OnGetCurrencyBalanceResponseFailureHandler(string error);
		public delegate void OnSpendCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnSpendCurrencyResponseFailureHandler(string error);

		public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;
		public static event OnGetCurrencyBalanceResponseFailureHandler OnGetCurrencyBalanceResponseFailure;
		public static event OnSpendCurrencyResponseHandler OnSpendCurrencyResponse;
		public static event OnSpendCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;

		static int s_balance;
		static readonly Queue<Action> s_later = new Queue<Action>();

		public static bool IsConnected { get; private set; }

		public static bool IsPushNotificationDisabled { get; private set; }

		public static void Connect()
		{
			if (IsConnected)
				return;
			Later(() => IsConnected = true);
		}

		public static void SetPushNotificationDisabled(bool disabled)
		{
			IsPushNotificationDisabled = disabled;
			Debug.Log("Tapjoy: push notifications " + (disabled ? "off" : "on"));
		}

		public static void TrackEvent(string category, string name, long value)
		{
		}

		public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId)
		{
		}

		public static void GetCurrencyBalance()
		{
			Later(() =>
			{
				if (IsConnected)
					OnGetCurrencyBalanceResponse?.Invoke(CurrencyName, s_balance);
				else
					OnGetCurrencyBalanceResponseFailure?.Invoke("not connected");
			});
		}

		public static void SpendCurrency(int amount)
		{
			Later(() =>
			{
				if (!IsConnected)
					OnSpendCurrencyResponseFailure?.Invoke("not connected");
				else if (amount <= 0 || amount > s_balance)
					OnSpendCurrencyResponseFailure?.Invoke("balance too low");
				else
				{
					s_balance -= amount;
					OnSpendCurrencyResponse?.Invoke(CurrencyName, s_balance);
				}
			});
		}

		internal static void Earn(int amount)
		{
			s_balance += amount;
		}

		internal static void Later(Action action)
		{
			s_later.Enqueue(action);
			EngineHost.OnFrame -= Tick;
			EngineHost.OnFrame += Tick;
		}

		static void Tick()
		{
			for (int n = s_later.Count; n > 0; n--)
				s_later.Dequeue()();
		}
	}
}
