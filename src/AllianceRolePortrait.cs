using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Portrait of one role slot of the player's alliance on the alliance map: the member holding the
/// SlotIndex-th place of the role (members of the role by honour, highest first), or an empty
/// slot. Refreshes whenever the alliance's members change, then calls OnRefresh.
/// </summary>
public class AllianceRolePortrait : MonoBehaviour
{
	public enum EState
	{
		Empty,
		Occupied
	}

	public AllianceRoleReference RoleReference = new AllianceRoleReference();
	public int SlotIndex;
	public EmblemSymbol Emblem;
	public UILabel NameLabel;
	public UILabel RoleLabel;
	public GameObject EmptyNode;

	public Action OnRefresh;

	private AllianceMembers members;

	public EState CurrentState { get; private set; }
	public AllianceRole Role { get; private set; }
	public AllianceMember CurrentMember { get; private set; }

	private void Start()
	{
		Alliance alliance = Session.Instance.MyAlliance;
		if (alliance != null)
		{
			members = alliance.Members;
			members.Changed += Refresh;
		}
		Refresh();
	}

	private void OnDestroy()
	{
		if (members != null)
		{
			members.Changed -= Refresh;
		}
	}

	public void Refresh()
	{
		Role = string.IsNullOrEmpty(RoleReference.id) ? AllianceUtils.GetDefaultRole() : Config.Shared.GetAllianceRoleConfigById(RoleReference.id);
		CurrentMember = null;
		if (members != null && Role != null)
		{
			List<AllianceMember> holders = members.AllMembers.FindAll(m => AllianceUtils.GetRoleId(m.Role) == Role.id);
			holders.Sort((a, b) => b.Honor != a.Honor ? b.Honor.CompareTo(a.Honor) : string.CompareOrdinal(a.Clide, b.Clide));
			CurrentMember = SlotIndex >= 0 && SlotIndex < holders.Count ? holders[SlotIndex] : null;
		}
		CurrentState = CurrentMember != null ? EState.Occupied : EState.Empty;

		GameObjectUtils.SetActiveIfExists(EmptyNode, CurrentState == EState.Empty);
		if (Emblem != null)
		{
			Emblem.gameObject.SetActive(CurrentMember != null);
			if (CurrentMember != null)
			{
				Emblem.Setup(CurrentMember.Flag, CurrentMember.Clide);
			}
		}
		PopulateUtil.Populate(NameLabel, CurrentMember != null ? CurrentMember.Name : Lang.Tran("alliance-role-open", "Open"));
		PopulateUtil.Populate(RoleLabel, Role != null ? Lang.Tran(AllianceUtils.GetNameIdSingular(Role, false)) : string.Empty);
		if (OnRefresh != null)
		{
			OnRefresh();
		}
	}
}
