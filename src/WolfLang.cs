/*
 * Builds translation keys and display text for resource types. Event currency uses its visual's
 * name when one is found. Other types use "resource-" plus the lower-cased enum name, with
 * "-singular" added when requested and translated. Descriptions append "-description", and String
 * prefixes a comma-formatted amount.
 */
using System;
using com.torvinex.wolf.config;
using UnityEngine;

public static class WolfLang
{
	public static string String( ResourceType type, int amount )
	{
		return StringUtils.AddCommasToNumber(amount) + " " + GetName(type);
	}

	public static string GetNameId( this ResourceType type, bool singular )
	{
		if(type.IsEventCurrency())
		{
			var vis = ResourceDropEventUtils.GetResourceVisual(type);

			if(vis != null)
			{
				return vis.name;
			}
		}

		var nameId = "resource-" + type.ToString().ToLower();
		
		if(singular)
		{
			var singularId = nameId+"-singular";
			
			if(Lang.HasTran(singularId,false))
			{
				return singularId;
			}
		}
		
		return nameId;
	}

	public static string GetDescId( this ResourceType type )
	{
		return GetNameId(type,false)+"-description";
	}

	public static string GetName( this ResourceType type, bool singular = false )
	{
		return Lang.Tran(GetNameId(type, singular));
	}

	public static bool IsEventCurrency( this ResourceType type )
	{
		return type == ResourceType.EventResource1;
	}
}
