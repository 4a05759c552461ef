/*
 * Tracks a building's charge level, when it was charged and when that charge expires, and loads
 * and saves both through the layout's building state. SetCharges is the path that sets the level:
 * it tears down any live charge component, looks up the template charge for the new level,
 * computes expiry, drops the level to zero if already expired, and raises Changed. On the user's
 * homeworld, Tick also resets the level to zero once server time passes expiry.
 */
using UnityEngine;
using System;
using com.torvinex.wolf.config;
using com.torvinex.wolf.client;

public class EntityBuildingCharges : EntityComponent
{
	/// <summary>
	/// Set in SetParent when the world is the user's homeworld; it turns on the per-tick expiry
	/// check and makes GetServerTimeForCompare use tick time instead of the snapshot.
	/// </summary>
	private bool checkChargeEveryTick;
	/// <summary>
	/// Live component for the current level. Only adjacent-effect charges create one, so it can be
	/// null while Charges is above zero.
	/// </summary>
	private EntityBuildingCharge currentCharge;
	
	public event System.Action Changed;

	public int Charges { get; private set; }
	public DateTime ChargedTime { get; private set; }
	public DateTime ChargeExpireTime { get; private set; }
	
	public override void SetParent(TileEntity parent)
	{
		base.SetParent(parent);

		checkChargeEveryTick = World.Setup.IsUserHomeworld;
	}

	public override void OnRemoved()
	{
		base.OnRemoved();
		
		if (currentCharge != null)
		{
			currentCharge.OnRemoved();
		}
	}

	public override void Tick(float deltaTime)
	{
		base.Tick(deltaTime);

		if (currentCharge != null)
		{
			currentCharge.Tick(deltaTime);
		}

		if (this.checkChargeEveryTick)
		{
			if (currentCharge != null && currentCharge.ChargeTemplate.durationSeconds > 0)
			{
				DateTime now = GetServerTimeForCompare();

				if (Charges > 0)
				{
					// Check for expired charge
					if (ChargeExpireTime.CompareTo(now) <= 0)
					{
						// The reset goes through SetCharges, so the component is removed, the
						// change is logged and Changed fires.
						SetCharges(0, now);
					}
				}
			}
		}
	}

	public override void PopulateFromLayoutTO(LayoutEntity to)
	{
		base.PopulateFromLayoutTO(to);
	
		BuildingState data = to.building;

		if (data != null)
		{
			// The stored time is a Unix timestamp in milliseconds, read and written back as such.
			SetCharges(data.charges, DateUtils.UnixTimeStampToDateTime(data.chargedTime));
		}
		else
		{
			Logger.Warn("No building object!");
		}
	}

	public override void PopulateToLayoutTO(LayoutEntity to)
	{
		base.PopulateToLayoutTO(to);
		
		BuildingState data = to.building;

		if (data == null)
		{
			data = to.building = new BuildingState(Config.GameHandle.Root);
		}

		data.charges = this.Charges;
		data.chargedTime = DateUtils.DateTimeToUnixMSTimestamp(ChargedTime);
	}

	public TimeSpan GetChargeTimeRemaining()
	{
		if (Charges > 0)
		{
			// Uses the live server clock, so the result goes negative after expiry until something
			// resets the level.
			return ChargeExpireTime.Subtract(ServerTime.Instance.GetCurrentTime());
		}
		
		return TimeSpan.Zero;
	}

	public float GetTimeRemianingPercentage()
	{
		BuildingCharge charge = this.GetCurrentCharge();
		if (charge != null)
		{
			// Fraction of the charge used up, e.g. a 3600 s charge with 900 s left gives 1 -
			// 900/3600 = 0.75.
			float remaining = (float)(this.ChargeExpireTime - ServerTime.Instance.GetCurrentTime()).TotalSeconds;
			float total = charge.durationSeconds;
			return 1.0f - remaining / total;
		}
		return 0f;
	}

	public BuildingCharge GetCurrentCharge()
	{
		BuildingTemplate template = this.entity.TemplateAsBuilding;
		if (Charges > 0)
		{
			int count = template.charges.Length;
			if (count > 0)
			{
				// The level is clamped to the template array: with 3 template charges, a level of
				// 5 maps to index 2 and a level of 1 to index 0.
				return template.charges[Mathf.Min(Charges, count) - 1];
			}
		}
		return null;
	}

	public BuildingCharge GetNextChargable()
	{
		BuildingTemplate template = this.entity.TemplateAsBuilding;
		BuildingCharge retVal = null;
		if (Charges < template.charges.Length)
		{
			retVal = template.charges[Charges];
		}
		else if (Charges > 0)
		{
			// Offer a refresh if time is about to run out
			if (GetChargeTimeRemaining().TotalSeconds < GetCurrentCharge().durationSeconds)
			{
				// At or past the top level, a refresh of the last charge is offered only while
				// less than one full duration remains.
				retVal = template.charges[template.charges.Length - 1];
			}
		}
		
		return retVal;
	}

	private DateTime GetServerTimeForCompare()
	{
		// Compares against tick server time on the homeworld or when no snapshot timestamp exists;
		// otherwise it uses the setup's snapshot timestamp.
		if (checkChargeEveryTick || !World.Setup.SnapshotTimestamp.HasValue)
		{
			return World.ServerTimeAtTick;
		}
		return World.Setup.SnapshotTimestamp.Value;
	}

	public void SetCharges(int charges, DateTime startTime)
	{
		// The old component is always torn down first, even if the level is unchanged, and it is
		// rebuilt below.
		if (currentCharge != null)
		{
			currentCharge.OnRemoved();
			currentCharge = null;
		}
		
		if (charges == 0 && this.Charges == 0)
		{
			return;
		}
		
		this.Charges = charges;
		
		BuildingCharge charge = GetCurrentCharge();
		if (charge != null)
		{
			this.ChargedTime = startTime;
			this.ChargeExpireTime = startTime.AddSeconds(charge.durationSeconds);

			// Check if charge is still expired
			DateTime serverTime = GetServerTimeForCompare();
			// A charge that is already expired when set leaves the level at zero. It logs only an
			// expiry entry, creates no component and does not raise Changed.
			if (charge.durationSeconds > 0 && ChargeExpireTime < serverTime)
			{
				this.Charges = 0;
				World.WorldSession.RecordLog("BC {0}=EXP", entity.Id.ToString());
				return;
			}
			
			// Create charges
			if (charge is BuildingChargeAdjacentEffect)
			{
				currentCharge = new BuildingAdjacentEffectCharge(charge as BuildingChargeAdjacentEffect);
			}

			if (currentCharge != null)
			{
				currentCharge.SetParent(entity);
			}
		}
		else
		{
			// With no template entry for this level, for example an empty charges array or a
			// negative count, the building stays uncharged.
			this.Charges = 0;
		}

		World.WorldSession.RecordLog("BC {0}={1}", entity.Id.ToString(), Charges);
		AnnounceChanged();
	}

	private void AnnounceChanged()
	{
		if (Changed != null)
		{
			Changed();
		}
	}

	public string GetChargeButtonText()
	{
		// Returns Charge when uncharged, Over Charge below the top level, Refresh Charge at the
		// exact top level when a refresh is offered, and null otherwise.
		if (Charges == 0 && TemplateAsBuilding.charges.Length > 0)
		{
			return Lang.Tran("building-charge", "Charge");
		}
		else if (Charges > 0 && Charges < TemplateAsBuilding.charges.Length)
		{
			return Lang.Tran("building-charge2", "Over Charge");
		}
		else if (Charges > 0 && TemplateAsBuilding.charges.Length == Charges && GetNextChargable() != null)
		{
			return Lang.Tran("building-refreshcharge", "Refresh Charge");
		}
		
		return null;
	}

	private string GetCostString()
	{
		BuildingCharge charge = GetNextChargable();
		
		return charge != null && charge.costs.Length > 0 ? charge.costs[0].GetString() : string.Empty;
	}
	
	public override void PopulateViewComponents(GameObject go)
	{
		base.PopulateViewComponents(go);

		if (World.Setup.IsUserHomeworld)
		{
			ChargeBuildingOverlay.Create(Entity);
		}
	}
}
