// Stand-in for the Tapjoy plug-in's TapjoyUnity.TJPlacement: a placement (the offerwall). Its content is
// always there once requested; shown, it stays up for ContentSeconds of the host's frames, during which the
// player completes one offer worth OfferReward of the currency, then it is dismissed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		/// <summary>How long shown content stays up, in unscaled seconds of the host's frames.</summary>
		public static float ContentSeconds = 0.5f;

		/// <summary>What the offer completed on a shown offerwall pays.</summary>
		public static int OfferReward = 10;

		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);

		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentDismissHandler OnContentDismiss;

		static readonly List<(float at, TJPlacement placement)> s_showing = new List<(float, TJPlacement)>();

		bool m_ready;

		TJPlacement()
		{
		}

		public static TJPlacement CreatePlacement(string name) => new TJPlacement();

		public void RequestContent()
		{
			Tapjoy.Later(() =>
			{
				if (!Tapjoy.IsConnected)
				{
					OnRequestFailure?.Invoke(this, "not connected");
					return;
				}
				m_ready = true;
				OnContentReady?.Invoke(this);
			});
		}

		public void ShowContent()
		{
			if (!m_ready)
				return;
			m_ready = false;
			s_showing.Add((Time.realtimeSinceStartup + ContentSeconds, this));
			EngineHost.OnFrame -= Tick;
			EngineHost.OnFrame += Tick;
		}

		static void Tick()
		{
			for (int i = 0; i < s_showing.Count; i++)
			{
				if (s_showing[i].at > Time.realtimeSinceStartup)
					continue;
				TJPlacement placement = s_showing[i].placement;
				s_showing.RemoveAt(i--);
				Tapjoy.Earn(OfferReward);
				OnContentDismiss?.Invoke(placement);
			}
		}
	}
}
