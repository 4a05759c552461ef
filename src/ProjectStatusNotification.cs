/*
 * Applies an alliance project status update to the player's alliance. OnAdded forwards the status
 * to the alliance's project model when it is loaded, replaces the alliance perks from Live
 * updates, and, outside the Historic period, queues the completion dialog and an analytics event
 * for completed projects. The toast congratulates the alliance on the named project.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;

public class ProjectStatusNotification : NotificationBase
{
	AllianceProjectStatusTO status;
	AllianceProjectTemplate template;

	public override void PopulateFromTo(NotificationTO notificationTo)
	{
		base.PopulateFromTo(notificationTo);

		status = notificationTo.projectStatus;
		template = Config.Shared.GetAllianceProjectById(this.status.projectTemplateId);
	}

	public override void OnAdded(NotificationPeriod period)
	{
		base.OnAdded(period);

		// Without an alliance, only the base period handling runs.
		Alliance alliance = Session.Instance.MyAlliance;
		if (alliance == null)
		{
			return;
		}

		AllianceProjects projects = alliance.Projects;
		// The project model is updated only once it has been loaded, and it receives the period
		// along with the status.
		if (projects.Loaded)
		{
			projects.UpdateFromTO(this.status, period);
		}

		// Perks are replaced wholesale only for Live updates that carry at least one perk id; a
		// missing or empty list leaves the current perks as they are.
		if ((period == NotificationPeriod.Live)
			&& (status.currentPerkIds != null)
			&& (status.currentPerkIds.Length > 0))
		{
			alliance.Perks.Clear();
			alliance.Perks.Add(status.currentPerkIds);
			Logger.InfoCh("alliance", "Alliance perk ids updated: ", string.Join(", ", status.currentPerkIds));
		}
		
		// The dialog and analytics event fire only for a status without a relic id that is
		// completed and has a resource requirement.
		if (period != NotificationPeriod.Historic && template != null)
		{
			if (!String.IsNullOrEmpty(status.relicId))
			{
				
			}
			else if (status.completed && template.resourceRequired != null)
			{
				Session.Instance.Queues.QueueNonBattle(() => {
					AllianceProjectCompleteDialog.Show(status);
				});
                
                string pageNameValue = "alliance.project.complete";
                Dictionary<string,string> paramDict = new Dictionary<string, string>();
                paramDict.Add("ig_item",template.id);
                paramDict.Add("ig_item_group","project");
                paramDict.Add("ig_progress","100");
                // The event reports the project template id, the group "project" and progress
                // "100".
                Analytics.TrackEvent (pageNameValue, paramDict);  
			}
		}
	}

	protected override void SetupToast(Toast toast)
	{
		if (toast.Labels)
		{
			var trans = new Dictionary<string, string>
			{
				{ "ProjectName", Lang.Tran(this.template.name) }
			};
			
			toast.Labels.SetText(Lang.Tran("project-status-notification-title", trans, "Congratulations!"), 0);
			toast.Labels.SetText2(Lang.Tran("project-status-notification-subtitle", trans, "[ProjectName] complete!"));
		}
	}
}
