/*
 * Enhances a titan with materials. TryCreateAndEnqueue returns silently when there is no profile
 * or the profile has no name. It logs an error and returns when materials are missing, the titan
 * has no upgrade path or no next level, or the cost is unaffordable; only otherwise is a command
 * queued. Execute puts every material into the request and, before any answer, spends the cost and
 * consumes each material. HandleResponse applies the returned xp, level, stars and junctions, runs
 * the completion handler even on a null response, and logs one purchase event per material.
 */
using System;
using System.Collections.Generic;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;


namespace comms
{
	class EnhanceTitanCommand : WolfServiceCommand
	{
		private TitanTemplate titanTemplate;
		private List<MaterialReward> materials;
		private Action onComplete;

		static public void TryCreateAndEnqueue(TitanTemplate titan, List<MaterialReward> mats, Action completeHandler)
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

			if (mats == null || mats.Count == 0)
			{
				JBLogger.Error(string.Format("Titan {0} can not be enhanced without materials", titan.id));
				return;
			}

			// The next level must be a valid index into the upgrade path, so the cap is
			// levels.Length - 1; for example 5 levels give a cap of 4. GetNextLevel gives -1 there.
			if (titan.upgradePath == null || TitanUtils.GetNextLevel(titan) < 0)
			{
				JBLogger.Error(string.Format("Titan {0} already hit its level cap of {1}", titan.id, titan.upgradePath != null ? titan.upgradePath.levels.Length - 1 : 0));
				return;
			}

			// The cost depends on the total material count. The same count and cost are recomputed
			// in Execute, which is where the cost is actually spent.
			int materialCount = TitanUtils.GetMaterialCount(mats);
			Resource cost = TitanUtils.CalculateUpgradeCost(materialCount, titan);
			if (!p.Resources.CanAfford(cost))
			{
				JBLogger.Error(string.Format("Enhance cost for titan {0} is not affordable", titan.id));
				return;
			}

			EnhanceTitanCommand command = new EnhanceTitanCommand();
			command.titanTemplate = titan;
			command.materials = mats;
			command.onComplete = completeHandler;
			s.Network.Enqueue(command);
		}

		internal override void HandleResponse(WolfServiceResp resp)
		{
			base.HandleResponse(resp);

			// Titan state is updated only when the response carries an enhance result; the
			// completion handler below runs either way.
			if (resp != null && resp.enhanceTitan != null)
			{
				UserProfile p = Session.Instance.Profile;
				p.Titans.UpdateTitanXpAndLevel(resp.enhanceTitan, titanTemplate);
				TitanUtils.TryIncreaseStars(titanTemplate);
				TitanUtils.RefreshTitanJunctions(p.World, titanTemplate);
			}

			if (onComplete != null)
			{
				onComplete.Invoke();
			}

			// track enhance titan buy success
			if (resp != null && resp.enhanceTitan != null)
			{ 
				// Only the first logged material reports an item quantity of 1 and the rest report
				// 0, so one enhancement counts once; for example, three materials log 1, 0, 0.
				// Entries without a material are skipped and do not use up the first slot.
				bool firstConsumable = true;
				foreach (MaterialReward material in materials)
				{
					if (material.material != null)
					{
						const string EVENT_NAME = "ig.buy";
						Dictionary<string, string> eventLoggingBuy = new Dictionary<string, string>();
						eventLoggingBuy.Add("ig_item", "titan-" + titanTemplate.id + "-" + resp.enhanceTitan.titan.level);
						eventLoggingBuy.Add("ig_item_quantity", firstConsumable ? "1" : "0");
						eventLoggingBuy.Add("ig_currency_type_spend", material.material.id);
						eventLoggingBuy.Add("ig_currency_quantity_spend", "1"); // as of now, will always be 1 per enhance tap
						eventLoggingBuy.Add("ig_item_group", "titan");
						Analytics.TrackEvent(EVENT_NAME, eventLoggingBuy);
						firstConsumable = false;
					}
				}
			}
		}

		protected override void Execute(WolfServiceReq req)
		{
			ReqEnhanceTitan cmd = new ReqEnhanceTitan();
			cmd.titanId = titanTemplate.id;
			foreach (MaterialReward material in materials)
			{
				// Each material is appended one at a time to the request's rewards array.
				ArrayUtils.AddToArray(ref cmd.rewards, material);
			}
			req.enhanceTitan = cmd;

			UserProfile p = Session.Instance.Profile;
			int materialCount = TitanUtils.GetMaterialCount(materials);
			Resource cost = TitanUtils.CalculateUpgradeCost(materialCount, titanTemplate);
			// Cost and materials are removed locally while the request is being built, ahead of
			// the server's answer.
			p.Resources.Spend(cost);
			foreach (MaterialReward material in materials)
			{
				p.Inventory.Consume(material);
			}
		}
		
	}
}
