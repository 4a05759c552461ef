using UnityEngine;

/// <summary>
/// Shows one of two sets of objects depending on a flag: OnObjects while on, OffObjects while off.
/// The static form switches every switcher on an object and its children.
/// </summary>
public class BooleanSwitcher : MonoBehaviour
{
	public GameObject[] OnObjects = new GameObject[0];
	public GameObject[] OffObjects = new GameObject[0];
	public bool Value;

	public void SetSwitch(bool value)
	{
		Value = value;
		GameObjectUtils.SetAllActive(value, OnObjects);
		GameObjectUtils.SetAllActive(!value, OffObjects);
	}

	public static void SetSwitch(GameObject go, bool value)
	{
		if (go == null)
		{
			return;
		}
		foreach (BooleanSwitcher switcher in go.GetComponentsInChildren<BooleanSwitcher>(true))
		{
			switcher.SetSwitch(value);
		}
	}
}
