/*
 * Loads promotion settings from a URL, keeps them in an on-disk XML cache and exposes them through
 * one instance that persists across scenes. StartLoading reads the cache first; if the cache is
 * missing, unreadable or older than its own cacheTimeToLive, it starts a web request that Update
 * polls each frame. A successful response is parsed from JSON, its interval values are clamped,
 * the result is written back to the cache and the state becomes FINISHED. Timeouts, empty bodies
 * and parse errors set FAILED. Update restarts loading after retryTime seconds, which also starts
 * the first load from UNREADY. Init must supply the URL before any web request is made.
 */
using UnityEngine;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CydeVik.Logging;

namespace CydeVik.Promotion
{
	public class PromotionManager	:	MonoBehaviour
	{
		public enum LoadingState
		{
			UNREADY,
			LOADING,
			FINISHED,
			FAILED,
		}
		 
		public bool debug;
		/// <summary>
		/// Seconds a web request may run, counted by stateTime, before it is treated as failed.
		/// </summary>
		public float timeout = 15;
		/// <summary>
		/// Seconds spent UNREADY or FAILED before Update calls StartLoading again.
		/// </summary>
		public float retryTime = 15;
		public string cacheLocation = "promotioncache";
		public PromotionData failsafePromotionData;
		
		private static PromotionManager instance;
		private LoadingState state;
		private WWW www;
		/// <summary>
		/// Seconds since the last state change; StartLoading, Finished and Failed each reset it to
		/// zero.
		/// </summary>
		private float stateTime;
		[SerializeField] private PromotionData promotionData;
		private string url;

		public bool IsUnready(){
			return state == LoadingState.UNREADY;
		}
		
		public bool IsFinished(){
			return state == LoadingState.FINISHED;
		}
		
		public bool IsLoading(){
			return state == LoadingState.LOADING;
		}
		
		public bool IsFailed(){
			return state == LoadingState.FAILED;
		}
		
		/// <summary>
		/// Returns the failsafe data while loading is not finished, when nothing was loaded, or
		/// whenever debug is set.
		/// </summary>
		public PromotionData GetPromotionData(){
			if (!IsFinished() || promotionData == null || debug)
				return failsafePromotionData;
			
			return promotionData;
		}


		public void Init(string url){
			this.url = url;
		}

		public void StartLoading(){
			if (IsLoading()){
				Log.Debug("Loading failed: PromotionManager already loading.");
				return;
			}

			Log.Debug("PromotionManager StartLoading");
			state = LoadingState.LOADING;
			stateTime = 0;

			// Fills promotionData from disk when possible; the timestamp check below reads that
			// copy.
			bool loadFromCache = LoadFromCache();
			bool loadFromWeb = false;
			if (loadFromCache) {
				DateTime now = DateTime.Now;
				DateTime cacheAt = promotionData.cacheTimestamp;
				TimeSpan ts = now - cacheAt;
				// Example: data cached at 10:00:00 with cacheTimeToLive 3600, checked at 11:00:01,
				// gives 3601 seconds, so the web is queried; a fresh cache finishes at once.
				if (ts.TotalSeconds > promotionData.cacheTimeToLive){
					loadFromWeb = true;
				}
			} else {
				loadFromWeb = true;
			}

			if (loadFromWeb) {
				Log.Debug("Loading promotion data from web");
				www = new WWW(url);
			} else {
				Finished();	
			}
		}

		/// <summary>
		/// returns true when cache has data.
		/// </summary>
		/// <returns>Whether data was loaded from the cache.</returns>
		private bool LoadFromCache()
		{
			// On a deserialization error the stream is still closed in finally, and promotionData
			// is cleared.
			XmlSerializer serializer = new XmlSerializer(typeof(PromotionData));
			string path = FileUtil.GetSaveFilePath (cacheLocation);
			if (File.Exists (path)) {
				FileStream file = File.Open (path, FileMode.Open);
				try {
					Log.Debug("Loading promotion data from cache");
					using (XmlReader reader = XmlReader.Create (file)) {
						promotionData = (PromotionData) serializer.Deserialize (reader);
					}
				} catch (Exception e){
					Log.Debug("Unable to load promotion data from cache {0}", e );
					promotionData = null;
					return false;
				}
				finally {
					file.Close ();
				}
				return true;
			}
			else {
				Log.Debug("Cached promotion data was not found");
				promotionData = null;
				return false;
			}
		}

		private void Finished(){
			Log.Debug("PromotionManager Finished");
			state = LoadingState.FINISHED;
			stateTime = 0;
		}

		/// <summary>
		/// Drops the request and any cached data so that GetPromotionData falls back to the
		/// failsafe.
		/// </summary>
		private void Failed(){
			Log.Debug("PromotionManager Failed");
			state = LoadingState.FAILED;
			stateTime = 0;
			www = null;
			promotionData = null;
		}
		
		/// <summary>
		/// Keeps the first instance across scene loads and destroys the whole game object of any
		/// later duplicate.
		/// </summary>
		void Awake () {
			if (!instance){
				instance = this;
				DontDestroyOnLoad(gameObject);
			} else {
				Destroy(gameObject);
			}
		}

		void Update () {
			stateTime += Time.deltaTime;
			
			if (IsLoading()){
				if (www.isDone){
					string responseBody = www.text;
					if (string.IsNullOrEmpty (responseBody)){
						Log.Debug("Loading failed: Response JSON was empty. Trying again later...");
						Failed();
					}
					else {
						try{
							// Any exception from parsing, including a missing or non-numeric field
							// passed to int.Parse or bool.Parse, falls to the catch and sets
							// FAILED.
							promotionData = ParsePromotionData( JSON.Parse(responseBody) );
							ValidatePromotionData( promotionData );
							SaveToCache();
							Finished();
						}
						catch (Exception e){
							Debug.LogException(e);
							Log.Debug("Loading failed: Unable to parse response JSON. Trying again later...");
							Failed();
						}
					}
				}
				else {
					// stateTime was reset when loading began, so this measures how long the
					// request has run.
					if (stateTime > timeout) {
						Log.Debug("PromotionManager timeout");
						Failed();
					}
				}
			}
			
			// Runs after the loading branch, but Failed resets stateTime, so a retry waits a full
			// retryTime instead of firing in the same frame.
			if (IsUnready() || IsFailed()){
				if (stateTime > retryTime){
					StartLoading();
				}
			}
		}

		/// <summary>
		/// Replaces any existing cache file, stamps the data with the current time and writes it as
		/// XML; write errors are only logged.
		/// </summary>
		private void SaveToCache()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(PromotionData));
			string path = FileUtil.GetSaveFilePath (cacheLocation);
			if (File.Exists (path)) {
				File.Delete (path);
			}
			FileStream file = File.Open (path, FileMode.CreateNew);
			try {
				Log.Debug("Saving promotion data to cache");
				promotionData.cacheTimestamp = DateTime.Now;
				serializer.Serialize (file, promotionData);
			} catch (Exception e){
				Log.Debug("Unable to save promotion data to cache {0}", e );
			} finally {
				file.Close ();
			}
		}

		// parsing
		
		private PromotionData ParsePromotionData(JSONNode node){
			PromotionData data = new PromotionData();
			data.cacheTimeToLive = int.Parse( node["cacheTimeToLive"] );
			data.interstitialSettings = ParseInterstitialSettings( node["interstitialSettings"] );
			data.campaignSettings = ParseCampaignSettings( node["campaignSettings"] );
			data.promotions = ParsePromotions( node["promotions"] );
			return data;
		}
		
		private InterstitialSettings ParseInterstitialSettings(JSONNode node){
			InterstitialSettings settings = new InterstitialSettings();
			settings.adInterval = int.Parse( node["adInterval"] );
			settings.initialAdCounterValue = int.Parse( node["initialAdCounterValue"] );
			settings.proprietaryAdInterval = int.Parse( node["proprietaryAdInterval"] );
			settings.initialProprietaryCounterValue = int.Parse( node["initialProprietaryCounterValue"] );
			return settings;
		}
		
		private CampaignSettings ParseCampaignSettings(JSONNode node){
			CampaignSettings settings = new CampaignSettings();
			settings.id = node["id"];
			settings.enabled = bool.Parse( node["enabled"] );
			return settings;
		}
		
		private List<Promotion> ParsePromotions(JSONNode node){
			List<Promotion> promotions = new List<Promotion>();
			for (int i = 0; i < node.Count; i++) {
				promotions.Add(ParsePromotion(node[i]));
			}
			return promotions;
		}
		
		private Promotion ParsePromotion(JSONNode node){
			Promotion promo = new Promotion();
			promo.id = node["id"];
			promo.name = node["name"];
			promo.description = node["description"];
			promo.imageUrl = node["imageUrl"];
			promo.buttonUrl = node["buttonUrl"];
			promo.buttonText = node["buttonText"];
			return promo;
		}
		
		// sanity check
		
		private void ValidatePromotionData(PromotionData promotionData){
			InterstitialSettings interstitialSettings = promotionData.interstitialSettings;
			interstitialSettings.adInterval = AdIntervalSanityCheck(interstitialSettings.adInterval);
			interstitialSettings.proprietaryAdInterval = AdIntervalSanityCheck(interstitialSettings.proprietaryAdInterval);
		}
		
		/// <summary>
		/// Keeps an interval within 0 to 10: -3 becomes 0, 25 becomes 10, 4 stays 4.
		/// </summary>
		private int AdIntervalSanityCheck(int interval){
			if (interval < 0) 
				return 0;
			if (interval > 10) 
				return 10;
			return interval;
		}
	}
}
