/*
 * Holds display settings for a troop view, such as scale, walk playback speed, transition timing
 * and priority, two int arrays, health bar placement, batching and death removal, and serializes
 * them under keys 1 to 9 and 11 to 15. Write omits each scalar that equals its default, while the
 * two int arrays are always written. The deathRemovalOverlay property resolves
 * deathRemovalOverlay_id to a UnityAsset through GameConfig on first access.
 */
namespace com.torvinex.wolf.config {
	using JsonFx.Json;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using raksha;

	public class TroopView : RakshaItem
	{
		[DefaultValue("")]
		public string id = string.Empty;
		[DefaultValue(1f)]
		public float scaleFactor = 1f;
		[DefaultValue(1f)]
		public float walkPlaybackSpeed = 1f;
		[DefaultValue(0)]
		public int transitionPriority;
		[DefaultValue(1f)]
		public float transitionLength = 1f;
		[DefaultValue(1f)]
		public float maxPendingTime = 1f;
		[DefaultValue(false)]
		public bool forceTransition;
		/// <summary>
		/// Unlike the other fields, these arrays have no DefaultValue attribute and are passed to
		/// the writer on every Write, even when empty.
		/// </summary>
		public int[] maxInHomeCanvas = new int[0];
		public int[] maxPerSquadYard = new int[0];
		[DefaultValue(0f)]
		public float healthBarOffset;
		[DefaultValue(1f)]
		public float healthBarSize = 1f;
		/// <summary>
		/// useBatching defaults to true, so Write stores key 13 only when it is false, and a stream
		/// without key 13 leaves it true.
		/// </summary>
		[DefaultValue(true)]
		public bool useBatching = true;
		[DefaultValue(0f)]
		public float deathRemovalDelay;
		private UnityAsset _deathRemovalOverlay;
		[DefaultValue("")]
		public string deathRemovalOverlay_id = string.Empty;

		public TroopView()
		{
		}

		public TroopView(RakshaRoot root) : base(root)
		{
		}

		[JsonIgnore]
		public UnityAsset deathRemovalOverlay
		{
			get
			{
				// A null result or unavailable GameConfig leaves the cache null, so the lookup
				// repeats on each get until it returns an asset; an empty id never triggers it.
				if (_deathRemovalOverlay == null && !string.IsNullOrEmpty(deathRemovalOverlay_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_deathRemovalOverlay = db.GetUnityAssetById(deathRemovalOverlay_id);
					}
				}
				return _deathRemovalOverlay;
			}
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					scaleFactor = _input.ReadFloat();
					break;
				case 3:
					walkPlaybackSpeed = _input.ReadFloat();
					break;
				case 4:
					transitionPriority = _input.ReadIntZ();
					break;
				case 5:
					transitionLength = _input.ReadFloat();
					break;
				case 6:
					maxPendingTime = _input.ReadFloat();
					break;
				case 7:
					forceTransition = _input.ReadBool();
					break;
				case 8:
					maxInHomeCanvas = _input.ReadIntsZ();
					break;
				case 9:
					maxPerSquadYard = _input.ReadIntsZ();
					break;
				case 11:
					healthBarOffset = _input.ReadFloat();
					break;
				case 12:
					healthBarSize = _input.ReadFloat();
					break;
				case 13:
					useBatching = _input.ReadBool();
					break;
				case 14:
					deathRemovalDelay = _input.ReadFloat();
					break;
				case 15:
					deathRemovalOverlay_id = _input.ReadString();
					break;
				default:
					// Key 10 has no case, so it falls through to Skip along with any other unknown
					// key.
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id))
			{
				_output.Write(1, id);
			}
			if (scaleFactor != 1f)
			{
				_output.Write(2, scaleFactor);
			}
			if (walkPlaybackSpeed != 1f)
			{
				_output.Write(3, walkPlaybackSpeed);
			}
			if (transitionPriority != 0)
			{
				_output.WriteZ(4, transitionPriority);
			}
			if (transitionLength != 1f)
			{
				_output.Write(5, transitionLength);
			}
			if (maxPendingTime != 1f)
			{
				_output.Write(6, maxPendingTime);
			}
			// forceTransition defaults to false, so only true is written.
			if (forceTransition)
			{
				_output.Write(7, forceTransition);
			}
			_output.WriteZ(8, maxInHomeCanvas);
			_output.WriteZ(9, maxPerSquadYard);
			if (healthBarOffset != 0f)
			{
				_output.Write(11, healthBarOffset);
			}
			if (healthBarSize != 1f)
			{
				_output.Write(12, healthBarSize);
			}
			if (!useBatching)
			{
				_output.Write(13, useBatching);
			}
			if (deathRemovalDelay != 0f)
			{
				_output.Write(14, deathRemovalDelay);
			}
			if (!string.IsNullOrEmpty(deathRemovalOverlay_id))
			{
				_output.Write(15, deathRemovalOverlay_id);
			}
		}
	}
}
