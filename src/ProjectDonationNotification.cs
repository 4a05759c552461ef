/*
 * Handles a donation made to an alliance project. PopulateFromTo keeps the donation TO and looks
 * up the project template from config. OnAdded passes the donation into the alliance's project
 * state when it is loaded. The message and toast text are built from a shared substitution
 * dictionary covering the donor's name, project name, amounts and percentage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

public class ProjectDonationNotification : NotificationBase
{
	AllianceProjectDonationNotifcationTO donation;
	AllianceProjectTemplate template;

	public override void PopulateFromTo(NotificationTO notificationTo)
	{
		base.PopulateFromTo(notificationTo);

		this.donation = notificationTo.projectDonation;
		// The template is looked up here and again in OnAdded.
		this.template = Config.Shared.GetAllianceProjectById(this.donation.projectTemplateId);
	}

	public override void OnAdded(NotificationPeriod period)
	{
		base.OnAdded(period);

		// Project state changes only when a profile with an alliance exists and its projects are
		// loaded; the template lookup below repeats whenever there is an alliance and a donation,
		// whether or not the projects are loaded.
		if (Session.HasProfile && Session.Instance.Profile.Alliance != null && donation != null)
		{
			AllianceProjects projects = Session.Instance.Profile.Alliance.Projects;
			if (projects != null && projects.Loaded)
			{
				AllianceProjectStatus status = projects.FindOrCreateStateByTemplateId(this.donation.projectTemplateId);
				if (status != null)
				{
					status.UpdateDonation(this.donation);
				}
			}

			this.template = Config.Shared.GetAllianceProjectById(this.donation.projectTemplateId);
		}
	}

	public string Clide
	{
		get { return this.donation.clide; }
	}

	public AllianceMember GetMember()
	{
		Alliance alliance = Session.Instance.Profile.Alliance;
		// Returns null when the profile has no alliance.
		if (alliance == null)
		{
			// The donation's own player name is then used by GetMemberName.
			return null;
		}
		return alliance.Members.Find(this.donation.clide);
	}

	public string GetMemberName()
	{
		AllianceMember member = GetMember();
		// Prefers the current alliance member's name, then the name carried in the donation, then
		// a translated "Someone".
		string name = member != null ? member.Name : donation.playerName;
		if (string.IsNullOrEmpty(name))
		{
			name = Lang.Tran("someone", "Someone");
		}
		return name;
	}
	
	public string GetMessageString()
	{
		return Lang.Tran("donated-amount-to-project", GetTranslationSubstitutions(), "[PlayerName] has donated [PlayerDonated] [ResourceType] towards [ProjectName]");
	}
	
	private Dictionary<string, string> GetTranslationSubstitutions()
	{
		// The resource label uses a key built from the required resource type in lower case; with
		// no required resource the label is empty and the required amount is zero.
		string res = this.template.resourceRequired != null ? Lang.Tran("resource-" + this.template.resourceRequired.type.ToString().ToLower(), string.Empty) 
				: string.Empty;
		int reqAmount = this.template.resourceRequired != null ? this.template.resourceRequired.amount : 0;
		// TotalPercentage example: 250 donated towards a requirement of 1000 gives 250*100/1000 =
		// 25; with a zero or missing requirement it reports 100.
		return new Dictionary<string, string>
		{ 
			{ "PlayerName", GetMemberName() }, 
			{ "ProjectName", Lang.Tran(this.template.name) },
			{ "TotalDonated", donation.totalDonated.ToString() },
			{ "PlayerDonated", donation.playerDonated.ToString() },
			{ "ResourceType", res }, 
			{ "TotalRequired", reqAmount.ToString() },
			{ "TotalPercentage", (reqAmount > 0? (int)Mathf.RoundToInt((donation.totalDonated*100 / this.template.resourceRequired.amount)) : 100).ToString() },
		};
		
	}
	
	protected override void SetupToast(Toast toast)
	{
		// The toast is filled only when this player donated more than zero; otherwise it keeps
		// whatever text it already has.
		if (toast.Labels && donation.playerDonated > 0)
		{
			Dictionary<string, string> trans = GetTranslationSubstitutions();
			string tran1 = Lang.Tran("notification-donation-header", trans, "[PlayerName] has donated [PlayerDonated]");
			toast.Labels.SetText(tran1, 0);
			toast.Labels.SetText2(Lang.Tran("notification-donation-subheader", trans, "To [ProjectName] [TotalPercentage]%"));
		}
	}
}
