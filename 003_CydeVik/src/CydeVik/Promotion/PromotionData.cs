/*
 * Serializable data shapes for promotion settings: ad interval counters, a campaign switch and a
 * promotion list, plus the cache lifetime fields that the manager uses to decide whether a cached
 * copy is stale.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace CydeVik.Promotion
{
	[Serializable]
	public class InterstitialSettings
	{
		public int adInterval;
		public int initialAdCounterValue;
		public int proprietaryAdInterval;
		public int initialProprietaryCounterValue;
	}

	[Serializable]
	public class CampaignSettings
	{
		public string id;
		public bool enabled;
	}

	[Serializable]
	public class Promotion
	{
		public string id;
		public string name;
		public string description;
		public string imageUrl;
		public string buttonUrl;
		public string buttonText;
	}
	
	[Serializable]
	public class PromotionData
	{
		public InterstitialSettings interstitialSettings;
		public CampaignSettings campaignSettings;
		public List<Promotion> promotions;
		/// <summary>
		/// Lifetime in seconds, measured from cacheTimestamp.
		/// </summary>
		public int cacheTimeToLive;
		public DateTime cacheTimestamp;
	}
}
