/*
 * Drives Google Play in-app purchases through OpenIAB. Initialise maps configured SKUs to store
 * SKUs, subscribes the static handlers to OpenIABEventManager events and starts the store. A
 * billing-supported event then triggers an inventory query, which fills Prices and hands any
 * purchases the store still reports to Consume. The two purchase coroutines check product
 * availability, a two-second debounce and billing support, send a server StartPurchaseCommand,
 * wait for its answer and then ask the store to buy. Consume sends purchases to the server, and
 * the server's reply comes back through OnConsumeFinished, which records stats and analytics per
 * consumed purchase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.sa.gamegui;

public static class WolfIAP
{
	/// <summary>
	/// Guards the one-time setup in Initialise. Once true, later calls only re-query inventory, and
	/// only when billing is supported.
	/// </summary>
	private static bool alreadyInitialised = false;

	/// <summary>
	/// Lock for the quick-load overlay shown while a purchase is in flight, null when none is
	/// shown. ShowTransition releases any existing lock first, so at most one is held here.
	/// </summary>
	private static Transition.Lock transitionLock;

	/// <summary>
	/// Store details keyed by config SKU id, the id passed to mapSku and queryInventory. Each
	/// successful inventory query overwrites entries but never removes them. Read for display
	/// prices and analytics tags.
	/// </summary>
	public static Dictionary<string, OnePF.SkuDetails> Prices = new Dictionary<string, OnePF.SkuDetails>();

	/// <summary>
	/// Set by the billing-supported event and cleared by the not-supported event. The purchase
	/// coroutines refuse to buy while it is false.
	/// </summary>
	private static bool billingSupported = false;

	/// <summary>
	/// Last init or inventory error text. ShowNotReadyError uses it to choose which error code to
	/// log.
	/// </summary>
	private static string initErrorMessage;

	/// <summary>
	/// Bundle of the latest started purchase, set before the server request. It is only read to
	/// warn when a store success arrives with none set, and nothing here resets it.
	/// </summary>
	private static InAppPurchaseBundle purchaseInProgress = null;

	/// <summary>
	/// Raised by OnConsume with the SKU id. OnConsume is not called within this class.
	/// </summary>
	public static event Action<string> PurchaseConsumed;
       
	/// <summary>
	/// Does nothing when no configured SKU resolves to a Google Play SKU. The first call creates
	/// the event manager object, maps SKUs, subscribes handlers and calls init, and the store then
	/// answers with a supported or not-supported event. Later calls re-query inventory once billing
	/// is known to be supported, which refreshes prices and picks up unconsumed purchases.
	/// </summary>
	public static void Initialise()
	{
		if (Config.Shared.inAppPurchaseSkus.All((InAppPurchaseSku sku) => string.IsNullOrEmpty(sku.googlePlaySku.Resolve(null))))
		{
			return;
		}
		Logger.InfoCh("iap", "Initialize", alreadyInitialised);
		if (!alreadyInitialised)
		{
			// Set before setup so a repeated call cannot subscribe the handlers twice, which would
			// make every store event run twice.
			alreadyInitialised = true;
			AppUtils.GetOrCreateStaticGameObject<OpenIABEventManager>("OpenIABEventManager");
			foreach (InAppPurchaseSku sku in Config.Shared.inAppPurchaseSkus)
			{
				string googlePlaySku = sku.googlePlaySku.Resolve(null);
				if (!string.IsNullOrEmpty(googlePlaySku))
				{
					Logger.InfoCh("iap", "Map SKU", googlePlaySku);
					// Maps the config id to the Google Play SKU, so queryInventory,
					// canPurchaseProduct and purchaseProduct can all be called with config ids.
					OnePF.OpenIAB.mapSku(sku.id, OnePF.OpenIAB_Android.STORE_GOOGLE, googlePlaySku);
				}
			}
			OpenIABEventManager.billingSupportedEvent += new Action(OnBillingSupportedEvent);
			OpenIABEventManager.billingNotSupportedEvent += new Action<string>(OnBillingNotSupportedEvent);
			OpenIABEventManager.queryInventorySucceededEvent += new Action<OnePF.Inventory>(OnQueryInventorySucceededEvent);
			OpenIABEventManager.queryInventoryFailedEvent += new Action<string>(OnQueryInventoryFailedEvent);
			OpenIABEventManager.purchaseSucceededEvent += new Action<OnePF.Purchase>(OnPurchaseSucceededEvent);
			OpenIABEventManager.purchaseFailedEvent += new Action<int, string>(OnPurchaseFailedEvent);
			OpenIABEventManager.consumePurchaseSucceededEvent += new Action<OnePF.Purchase>(OnConsumeSucceededEvent);
			OpenIABEventManager.consumePurchaseFailedEvent += new Action<string>(OnConsumeFailedEvent);
			OpenIABEventManager.restoreFailedEvent += new Action<string>(OnRestoreFailedEvent);
			OpenIABEventManager.transactionRestoredEvent += new Action<string>(OnTransactionRestoredEvent);
			OpenIABEventManager.restoreSucceededEvent += new Action(OnRestoreSucceededEvent);
			OnePF.Options options = new OnePF.Options();
			options.storeKeys = new Dictionary<string, string> { 
			{
				OnePF.OpenIAB_Android.STORE_GOOGLE,
				"GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER"
			} };
			// init comes last so every handler is already subscribed when the store answers.
			OnePF.OpenIAB.init(options);
		}
		else if (billingSupported)
		{
			QueryInventory();
		}
	}

	/// <summary>
	/// Fixed to Google Play, matching the only store key and SKU mapping set up in Initialise.
	/// </summary>
	public static StoreType GetStoreType()
	{
		return StoreType.GOOGLE_PLAY;
	}

	/// <summary>
	/// Store callback after init succeeds. It marks billing usable and immediately queries
	/// inventory.
	/// </summary>
	private static void OnBillingSupportedEvent()
	{
		Logger.DebugCh("iap", "Billing supported event");
		billingSupported = true;
		QueryInventory();
	}

	/// <summary>
	/// Queries by config id, and only for SKUs with a Google Play id. Example: with config ids a, b
	/// and c, where b has an empty Google Play SKU, the query is "a, c".
	/// </summary>
	private static void QueryInventory()
	{
		string[] skuIds = Config.Shared.inAppPurchaseSkus.Where(delegate(InAppPurchaseSku skuConfig)
		{
			string googlePlaySku = skuConfig.googlePlaySku.Resolve(null);
			return !string.IsNullOrEmpty(googlePlaySku);
		}).Select((InAppPurchaseSku skuConfig) => skuConfig.id).ToArray();
		Logger.InfoCh("iap", "Querying inventory of IAPs: ", string.Join(", ", skuIds));
		OnePF.OpenIAB.queryInventory(skuIds);
	}

	/// <summary>
	/// Billing stays unusable. The message is kept for ShowNotReadyError, and nothing here retries.
	/// </summary>
	private static void OnBillingNotSupportedEvent(string errorMessage)
	{
		billingSupported = false;
		initErrorMessage = "OnBillingNotSupportedEvent: " + errorMessage;
		Logger.WarnCh("iap", "Got OnBillingNotSupportedEvent ", errorMessage);
	}

	/// <summary>
	/// Every purchase the store still reports as owned goes to Consume, so purchases left
	/// unconsumed from earlier sessions reach the server again. Then each configured SKU with store
	/// details gets its Prices entry replaced, and SKUs without details keep any older entry.
	/// </summary>
	private static void OnQueryInventorySucceededEvent(OnePF.Inventory inventory)
	{
		Logger.InfoCh("iap", "Got OnQueryInventorySucceededEvent ", inventory);
		OnePF.Purchase[] allPurchases = inventory.GetAllPurchases();
		if (allPurchases != null)
		{
			foreach (OnePF.Purchase purchase in allPurchases)
			{
				Consume(purchase);
			}
		}
		foreach (InAppPurchaseSku skuConfig in Config.Shared.inAppPurchaseSkus)
		{
			bool hasSkuDetails = inventory.HasDetails(skuConfig.id);
			Logger.InfoCh("iap", "SKU " + skuConfig.id + " " + hasSkuDetails);
			if (hasSkuDetails)
			{
				OnePF.SkuDetails skuDetails = inventory.GetSkuDetails(skuConfig.id);
				Logger.InfoCh("iap", "SKU ", skuConfig.id, " price=", skuDetails.Price, "from", skuDetails);
				Prices[skuConfig.id] = skuDetails;
			}
		}
	}

	/// <summary>
	/// Only records the error. billingSupported is left unchanged, so purchases can still start
	/// while Prices is empty.
	/// </summary>
	private static void OnQueryInventoryFailedEvent(string errorMessage)
	{
		Logger.WarnCh("iap", "Got OnQueryInventoryFailedEvent ", errorMessage);
		initErrorMessage = "OnQueryInventoryFailedEvent: " + errorMessage;
	}

	/// <summary>
	/// The developer payload is the current session profile's Clide value. It needs
	/// Session.Instance.Profile to be set.
	/// </summary>
	public static string GetDeveloperPayload(this InAppPurchaseBundle bundle)
	{
		string clide = Session.Instance.Profile.Clide;
		return clide;
	}

	/// <summary>
	/// Prefers the store's localized price string and falls back to the nominal USD cents when
	/// there is no entry or the string is empty. Example: nominalUsdCentsValue 499 gives 499 / 100
	/// = 4.99, so "$4.99". N2 formats with the current culture's separators.
	/// </summary>
	public static string GetPriceStr(this InAppPurchaseSku sku)
	{
		string result = null;
		OnePF.SkuDetails price;
		if (Prices.TryGetValue(sku.id, out price))
		{
			result = price.Price;
		}
		if (string.IsNullOrEmpty(result))
		{
			result = "$" + ((float)sku.nominalUsdCentsValue / 100f).ToString("N2");
		}
		return result;
	}

	/// <summary>
	/// Coroutine for a time-limited bundle. It resolves the bundle's IAP bundle from config, adds
	/// contest timing to the analytics and sends the time-limited bundle with the server request.
	/// It ends without buying on a missing bundle, an unavailable product, the debounce,
	/// unsupported billing or a server refusal.
	/// </summary>
	public static IEnumerator StartTimeLimitedBundlePurchaseTask(TimeLimitedBundle timeLimitedBundle, string trafficSource = null)
	{
		InAppPurchaseBundle iapBundle = Config.Shared.GetInAppPurchaseBundleById(timeLimitedBundle.bundle);
		if (iapBundle == null)
		{
			Logger.InfoCh("iap", "Can't purchase timelimitedbundle as no iapbundle for ", timeLimitedBundle.id, timeLimitedBundle.bundle);
		}
		else
		{
			Logger.InfoCh("iap", "Starting purchase", timeLimitedBundle.id, iapBundle.id, iapBundle.sku_id);
			if (!OnePF.OpenIAB.canPurchaseProduct(iapBundle.sku.id))
			{
				Logger.InfoCh("iap", "want to purchase" + iapBundle.sku.id + " but dont have product");
				ShowNotReadyError();
			}
			else
			{
				DateTime now = DateTime.Now;
				// The debounce is shared with StartPurchaseTask through lastStartPurcahseTime and
				// uses the local clock. Example: after an accepted attempt at 10.0 s, a tap at
				// 11.5 s gives 1.5 < 2.0 and is dropped, while a tap at 12.1 s proceeds.
				TimeSpan timeSinceLast = now - lastStartPurcahseTime;
				if (timeSinceLast.TotalSeconds < 2.0)
				{
					Logger.Debug("StartPurchaseTask too soon since last call. CANCELLED.");
				}
				else
				{
					// The timestamp is stored before the billing check, so an attempt refused for
					// billing also starts a new 2-second window.
					lastStartPurcahseTime = now;
					if (!billingSupported)
					{
						ShowNotReadyError();
					}
					else
					{
						// Seconds from server time to the bundle end, negative once the bundle has
						// ended. Start and end are logged in the default DateTime format.
						TimeSpan timeRemaining = DateUtils.UnixTimeStampToDateTime((long)timeLimitedBundle.endTime) - ServerTime.Instance.GetCurrentTime();
						string timeRemainingSeconds = timeRemaining.TotalSeconds.ToString();
						DateTime bundleStartTime = DateUtils.UnixTimeStampToDateTime((long)timeLimitedBundle.startTime);
						DateTime bundleEndTime = DateUtils.UnixTimeStampToDateTime((long)timeLimitedBundle.endTime);
						// Add throws on duplicate keys, so the fixed keys go in with Add and the
						// optional ones use the indexer.
						Dictionary<string, string> parameters = new Dictionary<string, string>();						
						parameters.Add("iap_time_limited_bundle", timeLimitedBundle.id);
						parameters.Add("pv_contest_start_ts", bundleStartTime.ToString());
						parameters.Add("pv_contest_end_ts", bundleEndTime.ToString());
						parameters.Add("pv_contest_phase_time_remaining", timeRemainingSeconds);
						parameters.Add("iap_bundle", iapBundle.id);
						parameters.Add("iap_sku", iapBundle.sku_id);
						if (!string.IsNullOrEmpty(trafficSource))
						{
							parameters["ig_traffic_source"] = trafficSource;
						}
						InAppPurchaseSku sku = iapBundle.sku;
						if (sku != null)
						{
							parameters["iap_usd_cents"] = sku.nominalUsdCentsValue.ToString();
						}
						OnePF.SkuDetails skuDetails;
						if (Prices.TryGetValue(iapBundle.sku_id, out skuDetails))
						{
							parameters["iap_local_paid"] = skuDetails.PriceValue;
							parameters["iap_local_currency"] = skuDetails.CurrencyCode;
							if (!string.IsNullOrEmpty(skuDetails.StoreCountry))
							{
								parameters["dvce_store_locale"] = skuDetails.StoreCountry;
							}
						}
						// Set before the request so the store success handler can tell a purchase
						// was started.
						purchaseInProgress = iapBundle;
						// Both server callbacks, success and error, write these flags, and the
						// loop below polls them. complete is set after OK, so the loop never acts
						// on an unset result.
						bool startPurchaseComplete = false;
						bool startPurchaseOK = false;
						comms.StartPurchaseCommand.Request(timeLimitedBundle, iapBundle, delegate(WolfServiceResp resp)
						{
							startPurchaseOK = false;
							if (resp.startPurchase != null)
							{
								startPurchaseOK = resp.startPurchase.status == RespStartPurchase.StartPurchaseStatus.Ok;
								Logger.InfoCh("iap", "StartPurchaseCommand returned " + resp.startPurchase.status);
							}
							startPurchaseComplete = true;
						}, delegate
						{
							startPurchaseOK = false;
							startPurchaseComplete = true;
						});
						Analytics.TrackEvent("iap.buy", parameters);
						ShowTransition();
						Session.Instance.Network.FlushASAP();
						// Waits a quarter second, then checks once per frame until either callback
						// fires. There is no time limit on this wait.
						yield return new WaitForSeconds(0.25f);
						while (!startPurchaseComplete)
						{
							yield return null;
						}
						// On refusal the overlay is removed here. On success it stays up until the
						// store reports the purchase result.
						if (!startPurchaseOK)
						{
							Logger.InfoCh("iap", "Not continuing with purchase as StartPurchaseCommand wasn't happy");
							HideTransition();
						}
						else
						{
							// The product id is the config SKU id mapped in Initialise, and the
							// payload ties the purchase to the profile.
							OnePF.OpenIAB.purchaseProduct(iapBundle.sku.id, GetDeveloperPayload(iapBundle));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Coroutine for a plain bundle, with the same steps as the time-limited version and the same
	/// shared debounce timestamp. A timeline adds its template id and, if it has a next event, the
	/// seconds until that event.
	/// </summary>
	public static IEnumerator StartPurchaseTask(InAppPurchaseBundle bundle, UserTimeline timeline = null, string trafficSource = null)
	{
		Logger.InfoCh("iap", "Starting purchase", bundle.id, bundle.sku_id, (timeline == null) ? "No timeline" : timeline.Template.id);
		if (!OnePF.OpenIAB.canPurchaseProduct(bundle.sku.id))
		{
			Logger.InfoCh("iap", "want to purchase" + bundle.sku.id + " but dont have product");
			ShowNotReadyError();
		}
		else
		{
			DateTime now = DateTime.Now;
			TimeSpan timeSinceLast = now - lastStartPurcahseTime;
			if (timeSinceLast.TotalSeconds < 2.0)
			{
				Logger.Debug("StartPurchaseTask too soon since last call. CANCELLED.");
			}
			else
			{
				lastStartPurcahseTime = now;
				if (!billingSupported)
				{
					ShowNotReadyError();
				}
				else
				{
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("iap_bundle", bundle.id);
					parameters.Add("iap_sku", bundle.sku_id);
					if (timeline != null)
					{
						parameters["iap_timeline"] = timeline.Template.id;
						if (timeline.NextEvent.HasValue)
						{
							// Example: a next event at 12:00:30 server time with the current time
							// 12:00:00 gives "30".
							parameters["pv_contest_phase_time_remaining"] = (timeline.NextEvent.Value - ServerTime.Instance.GetCurrentTime()).TotalSeconds.ToString();
						}
					}
					if (!string.IsNullOrEmpty(trafficSource))
					{
						parameters["ig_traffic_source"] = trafficSource;
					}
					InAppPurchaseSku sku = bundle.sku;
					if (sku != null)
					{
						parameters["iap_usd_cents"] = sku.nominalUsdCentsValue.ToString();
					}
					OnePF.SkuDetails skuDetails;
					if (Prices.TryGetValue(bundle.sku_id, out skuDetails))
					{
						parameters["iap_local_paid"] = skuDetails.PriceValue;
						parameters["iap_local_currency"] = skuDetails.CurrencyCode;
						if (!string.IsNullOrEmpty(skuDetails.StoreCountry))
						{
							parameters["dvce_store_locale"] = skuDetails.StoreCountry;
						}
					}
					purchaseInProgress = bundle;
					bool startPurchaseComplete = false;
					bool startPurchaseOK = false;
					comms.StartPurchaseCommand.Request(bundle, delegate(WolfServiceResp resp)
					{
						startPurchaseOK = false;
						if (resp.startPurchase != null)
						{
							startPurchaseOK = resp.startPurchase.status == RespStartPurchase.StartPurchaseStatus.Ok;
							Logger.InfoCh("iap", "StartPurchaseCommand returned " + resp.startPurchase.status);
						}
						startPurchaseComplete = true;
					}, delegate
					{
						startPurchaseOK = false;
						startPurchaseComplete = true;
					});
					Analytics.TrackEvent("iap.buy", parameters);
					ShowTransition();
					Session.Instance.Network.FlushASAP();
					yield return new WaitForSeconds(0.25f);
					while (!startPurchaseComplete)
					{
						yield return null;
					}
					// Buys only when the server answered with status Ok. A null startPurchase or
					// the error callback both leave the purchase refused.
					if (!startPurchaseOK)
					{
						Logger.InfoCh("iap", "Not continuing with purchase as StartPurchaseCommand wasn't happy");
						HideTransition();
					}
					else
					{
						OnePF.OpenIAB.purchaseProduct(bundle.sku.id, GetDeveloperPayload(bundle));
					}
				}
			}
		}
	}

	/// <summary>
	/// Logs billing-not-ready with one of two codes, depending on whether an init or inventory
	/// error was recorded. It then tells the player purchases are not supported.
	/// </summary>
	private static void ShowNotReadyError()
	{
		if (string.IsNullOrEmpty(initErrorMessage))
		{
			LogstashLogger.Instance.SendMessageWithJBLog("Billing not ready. err: " + initErrorMessage, new Dictionary<string, string>{
					{"errorCode", 67.ToString()}
				});
		}
		else
		{
			LogstashLogger.Instance.SendMessageWithJBLog("Billing not ready. err: " + initErrorMessage, new Dictionary<string, string>{
					{"errorCode", 68.ToString()}
				});
		}
		BasicDialog.Show(Lang.Tran("iap-not-supported", "Sorry, in app purchases are not supported"), null);
	}

	/// <summary>
	/// Removes the overlay and passes the purchase to Consume even when no purchase was started
	/// here, so unexpected purchases still reach the server.
	/// </summary>
	private static void OnPurchaseSucceededEvent(OnePF.Purchase purchase)
	{
		Logger.DebugCh("iap", "purchases succeeded event");
		HideTransition();
		if (purchaseInProgress == null)
		{
			Logger.WarnCh("iap", 40, "Got OnPurchaseSucceededEvent without purchase in progress!");
		}
		Consume(purchase);
	}

	/// <summary>
	/// User cancels are only logged. Other failures show a dialog with the store message, and the
	/// code's sign picks the log path: positive codes go to the error log, zero or negative ones to
	/// Logstash.
	/// </summary>
	private static void OnPurchaseFailedEvent(int errorCode, string errorMessage)
	{
		HideTransition();
		if (!OpenIABEventManager.IsPurchaseErrorCodeCancel(errorCode))
		{
			BasicDialog.Show(new BasicDialog.DialogData("title-headline-2")
			{
				Title = Lang.Tran("iap-failed-title", "Sorry!"),
				Headline = Lang.Tran("iap-failed"),
				Body = Lang.Tran("iap-failed-body", "error", errorMessage, "Don't worry, you have not been charged!")
			});
			if (errorCode > 0)
			{
				Logger.ErrorCh("iap", 43, "Got OnPurchaseFailedEvent ", errorCode, errorMessage);
			}
			else
			{
				LogstashLogger.Instance.SendMessageWithJBLog("Got OnPurchaseFailedEvent " + errorCode + " " + errorMessage, new Dictionary<string, string>{
					{
						"errorCode",
						62.ToString()
					}
				});
			}
		}
		else
		{
			Logger.InfoCh("iap", "Got OnPurchaseFailedEven for a cancel");
		}
	}

	/// <summary>
	/// Looks up local price, currency and store country in Prices, leaving empty strings when they
	/// are unknown, then runs the server consume command. Without a profile yet, the command is
	/// queued on the canvas queue with the same captured values.
	/// </summary>
	private static void Consume(OnePF.Purchase purchase)
	{
		Logger.InfoCh("iap", "Consume ", JsonWriter.Serialize(purchase));
		string currencyCode = string.Empty;
		string storeLocale = string.Empty;
		string localPrice = string.Empty;
		OnePF.SkuDetails skuDetails;
		// A null purchase skips the lookup but is still passed to the command.
		if (purchase != null && Prices.TryGetValue(purchase.Sku, out skuDetails))
		{
			localPrice = skuDetails.PriceValue;
			currencyCode = skuDetails.CurrencyCode;
			if (!string.IsNullOrEmpty(skuDetails.StoreCountry))
			{
				storeLocale = skuDetails.StoreCountry;
			}
		}
		if (Session.HasProfile)
		{
			comms.ConsumePurchaseCommand.CreateAndExecute(purchase, currencyCode, storeLocale, localPrice);
		}
		else
		{
			Session.Instance.Queues.QueueCanvas(delegate
			{
				comms.ConsumePurchaseCommand.CreateAndExecute(purchase, currencyCode, storeLocale, localPrice);
			});
		}
	}
	/// <summary>
	/// Raises PurchaseConsumed for the SKU, and does nothing without subscribers.
	/// </summary>
	public static void OnConsume(string skuId)
	{
		if (PurchaseConsumed != null)
		{
			PurchaseConsumed(skuId);
		}
	}

	/// <summary>
	/// Handles one server-confirmed purchase. A nonzero result skips it entirely. For a known SKU
	/// config it adds the nominal cents to iap-spend, updates best-iap-spend and advances
	/// timelines, then it sends consume, revenue and Facebook events and bumps iap-count.
	/// </summary>
	private static void consumePurchase(ConsumePurchaseResult consumePurchase)
	{
		if (consumePurchase.result != 0)
		{
			return;
		}
		UserProfile profile = Session.Instance.Profile;
		Dictionary<string, string> extraTags = new Dictionary<string, string> { 
		{
			"iap_sku",
			consumePurchase.sku
		} };
		InAppPurchaseSku skuConfig = Config.Shared.GetInAppPurchaseSkuById(consumePurchase.sku);
		int iapCents = 0;
		if (skuConfig != null)
		{
			extraTags["iap_usd_cents"] = skuConfig.nominalUsdCentsValue.ToString();
			OnePF.SkuDetails skuDetails;
			if (Prices.TryGetValue(skuConfig.id, out skuDetails))
			{
				extraTags["iap_local_paid"] = skuDetails.PriceValue;
				extraTags["iap_local_currency"] = skuDetails.CurrencyCode;
				if (!string.IsNullOrEmpty(skuDetails.StoreCountry))
				{
					extraTags["dvce_store_locale"] = skuDetails.StoreCountry;
				}
			}
			iapCents = skuConfig.nominalUsdCentsValue;
			profile.Stats.AddStat("iap-spend", iapCents);
			int bestIapCents = profile.Stats.GetStat("best-iap-spend");
			// best-iap-spend keeps the largest single purchase. Example: 499 followed by 199
			// leaves 499.
			if (iapCents > bestIapCents)
			{
				profile.Stats.SetStat("best-iap-spend", iapCents);
			}
			profile.Timelines.BumpAlongBecauseOfPurchase(consumePurchase.sku);
		}
		if (!string.IsNullOrEmpty(consumePurchase.bundleId))
		{
			extraTags["iap_bundle"] = consumePurchase.bundleId;
		}
		if (!string.IsNullOrEmpty(consumePurchase.timeLimitedBundleId))
		{
			extraTags["iap_time_limited_bundle"] = consumePurchase.timeLimitedBundleId;
			TimeLimitedBundle timeLimitedBundle = Config.LiveConfig.GetTimeLimitedBundleById(consumePurchase.timeLimitedBundleId);
			if (timeLimitedBundle != null)
			{
				string timeRemainingSeconds = (DateUtils.UnixTimeStampToDateTime((long)timeLimitedBundle.endTime) - ServerTime.Instance.GetCurrentTime()).TotalSeconds.ToString();
				DateTime bundleStartTime = DateUtils.UnixTimeStampToDateTime((long)timeLimitedBundle.startTime);
				DateTime bundleEndTime = DateUtils.UnixTimeStampToDateTime((long)timeLimitedBundle.endTime);
				extraTags["pv_contest_start_ts"] = bundleStartTime.ToString();
				extraTags["pv_contest_end_ts"] = bundleEndTime.ToString();
				extraTags["pv_contest_phase_time_remaining"] = timeRemainingSeconds;
			}
		}
		Analytics.TrackEvent("iap.consume", extraTags);
		// iapCents stays 0 when the SKU config was not found, so zero revenue is reported.
		Analytics.AdjustTrackRevenue(iapCents, "sale");
		// Facebook takes dollars. Example: 499 cents * 0.01 = 4.99.
		Analytics.TrackFBPurchase((float)iapCents * 0.01f, extraTags);
		profile.Stats.AddStat("iap-count", 1);
		int iapCount = profile.Stats.GetStat("iap-count");
		Analytics.AdjustTrackEvent("salecount", new Dictionary<string, string> { 
		{
			"count",
			iapCount.ToString()
		} });
		// Total spend equal to this purchase means spend was zero before it. Example: a first
		// purchase of 499 gives 499 == 499 and fires, while a second of 199 gives 698 != 199.
		if (profile.Stats.GetStat("iap-spend") == iapCents)
		{
			Analytics.AdjustTrackEvent("firstpayment");
			Analytics.TrackFBEvent("firstpayment", extraTags);
		}
		LogstashLogger.Instance.SendMessageWithJBLog("Purchase Complete. SkuId " + consumePurchase.sku, new Dictionary<string, string>{
		{
			"errorCode",
			61.ToString()
		}});
	}

	/// <summary>
	/// Processes every purchase in the server reply first. On a rejection or a server-requested
	/// error it shows a dialog whose only button restarts the app, refreshes the store receipt if
	/// the server asks for a retry, and logs the failure.
	/// </summary>
	public static void OnConsumeFinished(RespConsumePurchase resp)
	{
		foreach (ConsumePurchaseResult purchase in resp.consumedPurchases)
		{
			consumePurchase(purchase);
		}
		if (resp.result == PurchaseResult.REJECTED || resp.showError)
		{
			BasicDialog.DialogData data = new BasicDialog.DialogData("title-headline-2");
			data.Title = Lang.Tran("iap-purchase-validation-failed-title", "Your Purchase");
			data.Headline = Lang.Tran("iap-purchase-validation-failed-headline", "Sorry!");
			data.Body = Lang.Tran("iap-purchase-validation-failed", "Purchase validation failed");
			data.Buttons = new Dictionary<string, Action>
			{
				{
					Lang.Tran("button-continue", "Continue"),
					delegate
					{
						App.Instance.Restart();
					}
				}
			};
			BasicDialog.Show(data);
			if (resp.retry)
			{
				// The refresh starts right after the dialog opens, not from its button.
				OnePF.OpenIAB.RefreshReceipt();
			}
			LogstashLogger.Instance.SendMessageWithJBLog("Purchase Validation Failed, result=" + resp.result + " retry=" + resp.retry + " showError=" + resp.showError, new Dictionary<string, string>{
				{
					"errorCode",
					64.ToString()
				}
			});
		}
	}

	/// <summary>
	/// Store confirmation of consumption is only logged. No state changes.
	/// </summary>
	private static void OnConsumeSucceededEvent(OnePF.Purchase purchase)
	{
		Logger.InfoCh("iap", "Got OnConsumeSucceededEvent ", JsonWriter.Serialize(purchase));
		LogstashLogger.Instance.SendMessageWithJBLog("Consume Complete", new Dictionary<string, string>{
		{
			"errorCode",
			62.ToString()
		}});
	}

	private static void OnConsumeFailedEvent(string errorMessage)
	{
		Logger.ErrorCh("iap", 63, "Got OnConsumeFailedEvent ", errorMessage);
	}

	/// <summary>
	/// Restore callbacks only log and change no state.
	/// </summary>
	private static void OnRestoreFailedEvent(string errorMessage)
	{
		Logger.ErrorCh("iap", 66, "Got OnRestoreFailedEvent ", errorMessage);
	}

	private static void OnRestoreSucceededEvent()
	{
		Logger.DebugCh("iap", "Got OnRestoreSucceededEvent");
	}

	private static void OnTransactionRestoredEvent(string payload)
	{
		Logger.DebugCh("iap", "Got OnTransactionRestoredEvent ", payload);
	}

	/// <summary>
	/// Local time of the last attempt that passed the debounce. It starts at DateTime.MinValue, so
	/// the first attempt always passes.
	/// </summary>
	private static DateTime lastStartPurcahseTime;

	private static void ShowTransition()
	{
		// Releasing first means a new attempt never leaves an older lock held.
		HideTransition();
		transitionLock = Transition.Show(TransitionType.QuickLoad);
	}

	/// <summary>
	/// With no lock held it does nothing, so the success, failure and refusal paths can all call
	/// it.
	/// </summary>
	private static void HideTransition()
	{
		if (transitionLock != null)
		{
			transitionLock.Release();
			transitionLock = null;
		}
	}
}
