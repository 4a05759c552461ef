/*
 * Each frame shows the time left on the current profile's shield as a friendly countdown, or an
 * expired message if one is translated. Otherwise it hides the display.
 */
using UnityEngine;
using System;

public class ShieldExpirySymbol : MonoBehaviour, Symbolic {

	public UILabel InternalTimeLbl;
    public GameObject InternalDisplay;
		
	void Update ()
	{
		UserProfile userProfile = UserProfile.Current;
		if(userProfile != null)
		{
			if(InternalTimeLbl)
			{
				DateTime shieldExpiration = userProfile.Records.ShieldExpiryTime;
				
				// An expiry whose year is at or below the threshold counts as no shield set, and
				// the display hides.
				if(shieldExpiration.Year > 2000)
				{
					TimeSpan timeDiff = shieldExpiration - ServerTime.Instance.GetCurrentTime();
                    if (timeDiff.TotalSeconds > 0)
                    {                        
                        SetVisible(true);
                        if (InternalTimeLbl) InternalTimeLbl.text = DateUtils.CreateFriendlyTimeSpanString(timeDiff, string.Empty, false);
                    }
                    else if (Lang.HasTran("shield-expired"))
                    {
                        SetVisible(true);
                        if (InternalTimeLbl) InternalTimeLbl.text = Lang.Tran("shield-expired");
                    }
                    else
                    {
                        SetVisible(false);
                    }
				}
				else
				{
                    SetVisible(false);
				}
			}
		}
	}
	
    /// <summary>
    /// Toggles InternalDisplay when assigned; without it, toggles this object's children and
    /// widgets instead.
    /// </summary>
    void SetVisible(bool visible)
    {
        if (InternalDisplay)
        {
            InternalDisplay.SetActive(visible);
        }
        else if (this)
        {
            // Hide the content but keep this object active so Update keeps running.
            foreach (Transform child in transform) child.gameObject.SetActive(visible);
            foreach (UIWidget widget in GetComponents<UIWidget>()) widget.enabled = visible;
        }
    }
}
