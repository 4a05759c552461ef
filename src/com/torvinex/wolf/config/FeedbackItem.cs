/*
 * Holds three string ids for a feedback entry and resolves each one, on first use, to the matching
 * object in the GameConfig that GetDb returns. ReadKey fills the ids from keys 1 to 3 and Write
 * emits them under the same keys. Only the ids are serialized; the resolved objects are cached in
 * private fields.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class FeedbackItem : RakshaItem
	{
		[DefaultValue("")] public string feedbackLayer_id = string.Empty;

		[DefaultValue("")]
		public string vfx_id = string.Empty;

		[DefaultValue("")]
		public string vfxPool_id = string.Empty;
		
		private FeedbackLayer _feedbackLayer;
		/// <summary>
		/// The resolved object is kept once it is found, so a later change to feedbackLayer_id does
		/// not refresh it. A null lookup, or a null GetDb result, is retried on the next access.
		/// </summary>
		[JsonIgnore]
		public FeedbackLayer feedbackLayer {
			get {
				if (_feedbackLayer == null && !String.IsNullOrEmpty(feedbackLayer_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null)
						_feedbackLayer = db.GetFeedbackLayerById(feedbackLayer_id);
				}
				return _feedbackLayer;
			}
		}

		private UnityAsset _vfx;
		[JsonIgnore]
		public UnityAsset vfx 
		{
			get
			{
				if (_vfx == null && !string.IsNullOrEmpty(vfx_id))
				{
					GameConfig db = GetDb<GameConfig>();
					if (db != null)
						_vfx = db.GetUnityAssetById(vfx_id);
				}
				return _vfx;
			}
		}

		private AssetPoolConfig _vfxPool;
		[JsonIgnore]
		public AssetPoolConfig vfxPool
		{
			get
			{
				if (_vfxPool == null && !string.IsNullOrEmpty(vfxPool_id))
				{
					GameConfig db = GetDb<GameConfig>();
					if (db != null)
						_vfxPool = db.GetPoolById(vfxPool_id);
				}
				return _vfxPool;
			}
		}

		public FeedbackItem()
		{
		}

		public FeedbackItem(RakshaRoot root) : base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					feedbackLayer_id = _input.ReadString();
					break;

				case 2:
					vfx_id = _input.ReadString();
					break;

				case 3:
					vfxPool_id = _input.ReadString();
					break;

				// Keys other than 1 to 3 are skipped rather than failing the read.
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(feedbackLayer_id))
				_output.Write(1, feedbackLayer_id);

			if (!string.IsNullOrEmpty(vfx_id))
				_output.Write(2, vfx_id);

			if (!string.IsNullOrEmpty(vfxPool_id))
				_output.Write(3, vfxPool_id);

		}
	}
}
