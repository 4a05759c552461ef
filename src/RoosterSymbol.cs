using UnityEngine;

/// <summary>
/// Notification badge ("rooster") with a count. The count comes from Refresh(count) or from a
/// formula re-evaluated by Refresh(); the badge hides at zero. Counts above CapValue show as
/// "CapValue+", and a CapValue of 0 or less shows the badge without a number.
/// </summary>
public class RoosterSymbol : MonoBehaviour, Symbolic
{
	public UILabel CountLabel;
	public GameObject Badge;
	public int CapValue = 9;

	private RoosterDelegate formula;
	private int count;

	public int Count
	{
		get { return count; }
	}

	/// <summary>Sets the formula and shows its current value.</summary>
	public void SetRoosterFormula(RoosterDelegate formula)
	{
		this.formula = formula;
		Refresh();
	}

	/// <summary>Re-evaluates the formula; without one only the number is redrawn.</summary>
	public void Refresh()
	{
		if (formula != null)
		{
			Refresh(formula());
		}
		else
		{
			UpdateLabel();
		}
	}

	public void Refresh(int count)
	{
		this.count = count;
		GameObjectUtils.SetActiveIfExists(Badge != null ? Badge : gameObject, count > 0);
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		if (CountLabel == null)
		{
			return;
		}
		CountLabel.gameObject.SetActive(CapValue > 0);
		CountLabel.text = count > CapValue ? CapValue + "+" : count.ToString();
	}

	private void OnEnable()
	{
		if (formula != null)
		{
			count = formula();
			UpdateLabel();
		}
	}
}
