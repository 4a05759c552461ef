/*
 * Defines a portal entry with an id, a level number, a banner id and troop donation entries, read
 * and written in the keyed binary format. The banner getter resolves banner_id through GameConfig
 * on first use and caches it.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{	
	public partial class AlliancePortalTemplate : RakshaItem
	{			
		private BannerTemplate _banner;
		
		public string id = string.Empty;
		[DefaultValue(0L)]
		public uint portalLevel = 0;
		[DefaultValue("")]
		public string banner_id = string.Empty;
		/// <summary>
		/// troops holds nested TroopDonationTemplate objects, read under key 4 and written whenever
		/// the array is non-null.
		/// </summary>
		public TroopDonationTemplate[] troops = new TroopDonationTemplate[]{};
		
		public AlliancePortalTemplate()
		{
		}
		
		public AlliancePortalTemplate(RakshaRoot root) : base(root)
		{
		}
		
		[JsonIgnore]
		public BannerTemplate banner
		{
			get
			{
				if( _banner == null && !string.IsNullOrEmpty( banner_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_banner = db.GetBannerById( banner_id );
					}
				}
				return _banner;
			}
		}
		
		protected override void ReadKey( int _key, ProtoInput _input )
		{
			switch( _key )
			{
				case 1:
					this.id = _input.ReadString();
					break;
				case 2:
					this.portalLevel = _input.ReadUint();
					break;
				case 3:
					this.banner_id = _input.ReadString();
					break;
				case 4:
					this.troops = (TroopDonationTemplate[])_input.ReadObjects( typeof(TroopDonationTemplate));
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		public override void Write( ProtoOutput _output )
		{
			// id is always written; portalLevel is written only when nonzero, so a level of 0
			// comes back from the initial value.
			_output.Write( 1, this.id );
			if( this.portalLevel != 0 ) _output.Write( 2, this.portalLevel );
			if( !string.IsNullOrEmpty( this.banner_id ) ) _output.Write( 3, this.banner_id );
			if( this.troops != null ) _output.Write( 4, this.troops );
		}
	}
}
