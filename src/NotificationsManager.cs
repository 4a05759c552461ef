/*
 * Central entry point that turns server notification TOs into NotificationBase subclasses. Each TO
 * passes through Add, which drops ids it has already seen, holds Live TOs back until a profile
 * exists, and otherwise creates the mapped subclass through Create, runs its OnAdded for the
 * period and raises Added. FlushPreSyncLiveNotifications replays the held-back TOs once the
 * profile is set. Notifications can also register as supersedable so that later ones can mark them
 * as superseded through a matcher.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.utils;
using com.torvinex.wolf.model;


public class NotificationsManager
{
	/// <summary>
	/// Ids that have already been turned into notifications; an id is recorded only once a profile
	/// exists, so TOs held back before sync are not marked as seen.
	/// </summary>
	private readonly HashSet<string> pastNotificationIds = new HashSet<string>();
	/// <summary>
	/// Maps each server notification type to the subclass Create instantiates; a type with no entry
	/// yields null.
	/// </summary>
	private Dictionary<NotificationType, Type> typeToClass = new Dictionary<NotificationType, Type>();
	/// <summary>
	/// True only while the bulk Add overload is looping over its array.
	/// </summary>
	private bool currentlyProcessing = false;
	/// <summary>
	/// Live TOs that arrived before the profile existed, waiting for FlushPreSyncLiveNotifications.
	/// </summary>
	private List<NotificationTO> preSyncLiveNotifications = new List<NotificationTO>();
	
	/// <summary>
	/// Notifications that later ones may supersede, kept in registration order without repeats.
	/// </summary>
	private List<NotificationBase> supersedables = new List<NotificationBase>();
	
	public event Action<NotificationBase> Added;
	
	public NotificationsManager()
	{
		Register<ChatNotification>(NotificationType.Chat);
		Register<AllianceMembershipNotification>(NotificationType.AllianceMembership);
		Register<AllianceInfoUpdatedNotification>(NotificationType.AllianceInfoUpdated);
		Register<ProjectStatusNotification>(NotificationType.ProjectStatus);
		Register<ProjectDonationNotification>(NotificationType.ProjectDonation);
		Register<BattleResultNotification>(NotificationType.BattleResult);
		Register<ContestStateChangeNotification>(NotificationType.ContestStageChange);
		Register<WarProgressUpdateNotification>(NotificationType.WarProgressUpdate);
		Register<WarProgressNotification>(NotificationType.WarProgress);
		Register<RewardNotification>(NotificationType.Reward);
		Register<ContestParticipantUpdateNotification>(NotificationType.ContestParticipantUpdate);
		Register<AllianceLeagueChangeNotification>(NotificationType.AllianceLeagueChange);
		Register<AllianceTroopDonationRequestNotification>(NotificationType.TroopDonationRequest);
		Register<AllianceTroopDonationNotification>(NotificationType.TroopDonation);
		Register<SystemMessageNotification>(NotificationType.SystemMessage);
		Register<ShieldChangedNotification>(NotificationType.ShieldChanged);
		Register<GuardianModeChangeNotification>(NotificationType.GuardianModeChange);
		Register<EventScoreChangeNotification>(NotificationType.EventScoreChange);
		Register<RelicBiddingLostNotification>(NotificationType.RelicBiddingLost);
		Register<RelicChangedNotification>(NotificationType.RelicChanged);
		Register<RelicBiddingChangedNotification>(NotificationType.RelicBiddingChanged);
	}
	
	private void Register<T>(NotificationType key) where T: NotificationBase
	{
		// Indexer assignment, so registering the same key twice keeps the last class.
		this.typeToClass[key] = typeof(T);
	}
	
	/// Adding notifications in bulk from TO's sent to us by the server.
	public void Add(NotificationTO[] tosArray, NotificationPeriod period)
	{
		currentlyProcessing = true;
		
		// Sorting them appropriately first.
		Array.Sort(tosArray, delegate(NotificationTO a, NotificationTO b)
		{
			// Math.Sign of the difference orders oldest first; for timestamps 50 and 20 it returns
			// 1, so 20 comes before 50. The caller's array is sorted in place, and Array.Sort does
			// not keep the order of equal timestamps.
			return Math.Sign(a.timestamp - b.timestamp);
		});
		
		foreach (NotificationTO to in tosArray)
		{
			Add(to, period);
		}
		
		currentlyProcessing = false;
	}
	
	/// Any code which has a NotificationTO calls this, centrally.
	public void Add(NotificationTO to, NotificationPeriod period)
	{
		// A repeated id is ignored without any log.
		if (!this.pastNotificationIds.Contains(to.id))
		{
			// Without a profile, Live TOs wait in preSyncLiveNotifications and other periods are
			// only logged and dropped; either way the id is not recorded, so the same TO can be
			// added again later.
			if (Session.Instance.Profile == null)
			{
				if (period == NotificationPeriod.Live)
				{
					this.preSyncLiveNotifications.Add(to);
				}
				else
				{
					Logger.WarnCh("notification", "Notification added while profile is null. " + to.type + " " + to.id + " " +  to.timestamp);
				}
				
				return;
			}

			// Add it.
			this.pastNotificationIds.Add(to.id);
			
			// The id is already recorded at this point, so a TO whose type has no mapping is still
			// treated as seen.
			NotificationBase notification = Create(to);
			if (notification != null)
			{
				// The subclass's per-period handling runs before listeners of Added see the
				// notification.
				notification.OnAdded(period);
				
				if (Added != null)
				{
					Added(notification);
				}
			}
		}
	}
	
	public void FlushPreSyncLiveNotifications()
	{
		// Nothing happens while the profile is still null, and the TOs stay queued. Because the
		// profile is set, Add never appends to this list while it is being enumerated, and ids
		// seen in the meantime are skipped before the list is cleared.
		if (this.preSyncLiveNotifications != null && Session.Instance.Profile != null)
		{
			foreach (NotificationTO to in this.preSyncLiveNotifications)
			{
				this.Add(to, NotificationPeriod.Live);
			}
			
			this.preSyncLiveNotifications.Clear();
		}
	}
	
	/// from a NotificationTO, create a subclass of Notification
	public NotificationBase Create(NotificationTO to)
	{
		Type klass = null;
		typeToClass.TryGetValue(to.type, out klass);
		
		NotificationBase notification;
		if (klass != null)
		{
			// Every registered subclass needs a parameterless constructor for
			// Activator.CreateInstance.
			notification = (NotificationBase)Activator.CreateInstance(klass);
		}
		else
		{
			notification = null;
			Logger.WarnCh("comms", "Failed to find class mapping for ", to.type);
		}
		
		if (notification != null)
		{
			// Manager and Profile are set before PopulateFromTo so that subclass overrides can
			// already use them.
			notification.Manager = this;
			notification.Profile = Session.Instance.Profile;
			notification.PopulateFromTo(to);
		}
		
		return notification;
	}
	
	public void RegisterSupersedable(NotificationBase notification)
	{
		if (!this.supersedables.Contains(notification))
		{
			this.supersedables.Add(notification);
		}
	}
	
	public void SupersedPastNotificationsOf(NotificationBase parent, Predicate<NotificationBase> matcher)
	{
		// Count is read once before the loop; every registered notification the matcher accepts
		// gets parent as its SupersededBy, including ones already superseded by an earlier parent.
		for (int i = 0, count = this.supersedables.Count; i < count; i++)
		{
			NotificationBase n = this.supersedables[i];
			if (matcher(n))
			{
				n.SetSupersededBy(parent);
			}
		}
	}

	public bool IsCurrentlyProcessing()
	{
		return this.currentlyProcessing;
	}
}
