using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// A flag emblem: an image (personal avatar or alliance emblem) over a background, tinted with the
/// flag's two colours. Used for profile pictures, alliance flags and the flag editor preview.
/// </summary>
public class EmblemSymbol : MonoBehaviour, Symbolic
{
	public UISprite Image;
	public UISprite Background;

	/// <summary>The player's own avatar.</summary>
	public void Setup(PlayerProfile profile)
	{
		PersonalFlag flag = profile.Info != null && profile.Info.Flag != null ? profile.Info.Flag : profile.profileTo.flag;
		Setup(flag, profile.Clide);
	}

	public void Setup(PersonalFlag flag)
	{
		Setup(flag, null);
	}

	/// <summary>A player's avatar; a missing flag shows the default (first) avatar.</summary>
	public void Setup(PersonalFlag flag, string clide)
	{
		AvatarTemplate avatar = flag != null ? flag.avatar : null;
		if (avatar == null && Config.Shared != null && Config.Shared.avatars != null && Config.Shared.avatars.Length > 0)
		{
			avatar = Config.Shared.avatars[0];
		}
		Setup(avatar != null ? avatar.image : null, null, null);
	}

	/// <summary>Shows the avatar with the given id.</summary>
	public void SetPersonalAvatar(string avatarId)
	{
		AvatarTemplate avatar = Config.Shared != null ? Config.Shared.GetAvatarById(avatarId) : null;
		Setup(avatar != null ? avatar.image : null, null, null);
	}

	/// <summary>An alliance flag: its emblem on the background colour, tinted with the foreground colour.</summary>
	public void Setup(AllianceFlag flag)
	{
		if (flag == null)
		{
			Setup((UnityAsset)null, null, null);
			return;
		}
		Setup(flag.emblem != null ? flag.emblem.image : null, flag.background, flag.foreground);
	}

	/// <summary>The day's campaign colours with no emblem image.</summary>
	public void SetupDailyCampaign(DailyCampaign config)
	{
		Setup((UnityAsset)null, null, null);
		if (config != null && Background != null && !string.IsNullOrEmpty(config.overlayColour))
		{
			Background.color = CmsConverter.ParseColor(config.overlayColour);
		}
	}

	/// <summary>Shows the image with colour1 behind it and colour2 on it; null colours keep white.</summary>
	public void Setup(UnityAsset image, FlagColour colour1, FlagColour colour2)
	{
		if (Image != null)
		{
			Image.gameObject.SetActive(image != null);
			if (image != null)
			{
				ResourceLoader.Instance.LoadInto(Image, image);
			}
			Image.color = colour2 != null ? CmsConverter.ParseColor(colour2.colour) : Color.white;
		}
		if (Background != null)
		{
			Background.color = colour1 != null ? CmsConverter.ParseColor(colour1.colour) : Color.white;
		}
	}
}
