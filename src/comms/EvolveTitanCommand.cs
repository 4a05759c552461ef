/*
 * Evolves a titan's rarity with one evolution material. TryCreateAndEnqueue returns silently
 * without a profile or profile name. It logs and returns on a null titan, a null material, or when
 * the profile's titans report that the rarity upgrade is not allowed; otherwise it queues the
 * command. Execute only fills in the titan id and material, changing nothing locally.
 * HandleResponse runs the completion handler after the base handling.
 */
using System;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;


namespace comms
{
	class EvolveTitanCommand : WolfServiceCommand
	{
		private TitanTemplate titanTemplate;
		private EvolutionMaterialReward evolutionMaterial;
		private Action onComplete;

		static public void TryCreateAndEnqueue(TitanTemplate titan, EvolutionMaterialReward material, Action completeHandler)
		{
			Session s = Session.Instance;
			UserProfile p = s.Profile;

			if (p == null)
			{
				return;
			}

			if (string.IsNullOrEmpty(p.Name))
			{
				return;
			}

			if (titan == null)
			{
				JBLogger.Error(string.Format("Invalid titan supplied."));
				return;
			}

			if (material == null)
			{
				JBLogger.Error(string.Format("Titan {0} can not be evolved without an evolution material", titan.id));
				return;
			}

			if (!p.Titans.CanUpgradeTitanRarity(titan, material.evolutionMaterial))
			{
				JBLogger.Error(string.Format("Titan {0} can not be evolved using {1}", titan.id, material.evolutionMaterial_id));
				return;
			}

			EvolveTitanCommand command = new EvolveTitanCommand();
			command.titanTemplate = titan;
			command.evolutionMaterial = material;
			command.onComplete = completeHandler;
			s.Network.Enqueue(command);
		}

		internal override void HandleResponse(WolfServiceResp resp)
		{
			base.HandleResponse(resp);

			if (onComplete != null)
			{
				onComplete.Invoke();
			}
		}

		protected override void Execute(WolfServiceReq req)
		{
			ReqEvolveTitan cmd = new ReqEvolveTitan();
			cmd.titanId = titanTemplate.id;
			cmd.reward = evolutionMaterial;
			req.evolveTitan = cmd;
		}

	}
}
