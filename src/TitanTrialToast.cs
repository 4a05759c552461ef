/*
 * Toast naming a titan trial; a click opens that trial's details dialog, and GetTrialId exposes
 * its id. Setup must run first, since OnClick and GetTrialId read the stored trial.
 */
using UnityEngine;
using com.torvinex.wolf.config;

public class TitanTrialToast : MonoBehaviour
{
	[SerializeField] private UILabel trialNameLabel;
	private TitanTrial titanTrial;

	public void Setup(TitanTrial trialTemplate)
	{
		titanTrial = trialTemplate;

		PopulateUtil.Populate(trialNameLabel, Lang.Tran(trialTemplate.name));
	}

	public void OnClick()
	{
		TitanTrialsDetailDialog.Show(titanTrial);
	}

	public string GetTrialId()
	{
		return titanTrial.id;
	}
}
