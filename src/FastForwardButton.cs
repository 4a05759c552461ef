using UnityEngine;

/// <summary>
/// Battle speed button: each tap moves the world's tick rate to the next of Rates (normal, faster,
/// back to normal) and the label shows the current speed.
/// </summary>
public class FastForwardButton : MonoBehaviour
{
	public float[] Rates = { 1f, 2f };
	public UILabel SpeedLabel;

	private int index;

	private void Start()
	{
		ButtonSymbol button = GetComponent<ButtonSymbol>();
		if (button != null)
		{
			button.ResetOnClick(b => Clicked());
		}
		UpdateLabel();
	}

	public void Clicked()
	{
		if (Rates.Length == 0 || !WorldView.Current)
		{
			return;
		}
		index = (index + 1) % Rates.Length;
		WorldView.Current.SetTickRateNow(Rates[index]);
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		float rate = WorldView.Current ? WorldView.Current.TickRate : 1f;
		PopulateUtil.Populate(SpeedLabel, "x" + rate);
	}
}
