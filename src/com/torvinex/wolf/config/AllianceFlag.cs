/*
 * Describes a flag by three ids, a background colour, a foreground colour and an emblem, each
 * resolved through the GameConfig database on first access and cached. ReadKey fills the ids from
 * keys 1 to 3, and Write emits each one only when it is non-empty.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{	
	public partial class AllianceFlag : RakshaItem
	{			
		/// <summary>
		/// Both colours come from GetFlagColourById, so background and foreground draw from the
		/// same FlagColour entries, each with its own cache.
		/// </summary>
		private FlagColour _background;
		private FlagColour _foreground;
		private EmblemLayer _emblem;
		
		[DefaultValue("")]
		public string background_id = string.Empty;
		[DefaultValue("")]
		public string foreground_id = string.Empty;
		[DefaultValue("")]
		public string emblem_id = string.Empty;
		
		public AllianceFlag()
		{
		}
		
		public AllianceFlag(RakshaRoot root) : base(root)
		{
		}
		
		[JsonIgnore]
		public FlagColour background
		{
			get
			{
				// An empty id returns null with no lookup; a failed lookup is retried on each read
				// because the cache stays null.
				if( _background == null && !string.IsNullOrEmpty( background_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_background = db.GetFlagColourById( background_id );
					}
				}
				return _background;
			}
		}
		[JsonIgnore]
		public FlagColour foreground
		{
			get
			{
				if( _foreground == null && !string.IsNullOrEmpty( foreground_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_foreground = db.GetFlagColourById( foreground_id );
					}
				}
				return _foreground;
			}
		}
		[JsonIgnore]
		public EmblemLayer emblem
		{
			get
			{
				if( _emblem == null && !string.IsNullOrEmpty( emblem_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_emblem = db.GetEmblemById( emblem_id );
					}
				}
				return _emblem;
			}
		}
		
		protected override void ReadKey( int _key, ProtoInput _input )
		{
			switch( _key )
			{
				case 1:
					this.background_id = _input.ReadString();
					break;
				case 2:
					this.foreground_id = _input.ReadString();
					break;
				case 3:
					this.emblem_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		/// <summary>
		/// All three keys are optional, so a flag with all ids empty writes nothing and reads back
		/// with empty ids.
		/// </summary>
		public override void Write( ProtoOutput _output )
		{
			if( !string.IsNullOrEmpty( this.background_id ) ) _output.Write( 1, this.background_id );
			if( !string.IsNullOrEmpty( this.foreground_id ) ) _output.Write( 2, this.foreground_id );
			if( !string.IsNullOrEmpty( this.emblem_id ) ) _output.Write( 3, this.emblem_id );
		}
	}
}
