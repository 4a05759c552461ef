/*
 * Holds chain and stack settings, a display flag, a prefab id and a list of ability ids, read and
 * written in the keyed binary format. ReadKey stores each field by key, and Write leaves out
 * fields still at their initial value except newAbilities_id. The two getters resolve
 * absorbEffectPrefab_id and newAbilities_id through the GameConfig database on first use and cache
 * the result.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{	
	public partial class AbsorbSpellCastEffect : RakshaItem
	{			
		/// <summary>
		/// A null cache means either not yet resolved or the last lookup found nothing; both cases
		/// cause a fresh lookup on the next read.
		/// </summary>
		private UnityAsset _absorbEffectPrefab;
		private AbilityTemplate[] _newAbilities;
		
		[DefaultValue(0L)]
		public uint chains = 0;
		[DefaultValue(false)]
		public bool addChains = false;
		[DefaultValue("")]
		public string absorbEffectPrefab_id = string.Empty;
		/// <summary>
		/// Both stack counts start at 0 and are written only when nonzero, so a missing key reads
		/// back as 0.
		/// </summary>
		[DefaultValue(0L)]
		public uint startingStacks = 0;
		[DefaultValue(0L)]
		public uint maximumStacks = 0;
		public string[] newAbilities_id = new string[]{};
		[DefaultValue(false)]
		public bool showStacksInMana = false;
		
		public AbsorbSpellCastEffect()
		{
		}
		
		public AbsorbSpellCastEffect(RakshaRoot root) : base(root)
		{
		}
		
		[JsonIgnore]
		public UnityAsset absorbEffectPrefab
		{
			get
			{
				if( _absorbEffectPrefab == null && !string.IsNullOrEmpty( absorbEffectPrefab_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_absorbEffectPrefab = db.GetUnityAssetById( absorbEffectPrefab_id );
					}
				}
				return _absorbEffectPrefab;
			}
		}
		[JsonIgnore]
		public AbilityTemplate[] newAbilities
		{
			get
			{
				// The lookup runs whenever the cache is null, even for an empty newAbilities_id,
				// and a null from the database leaves the cache empty so the next read asks again.
				if( _newAbilities == null )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_newAbilities = db.GetAbilitiesList( newAbilities_id );
					}
				}
				return _newAbilities;
			}
		}
		
		protected override void ReadKey( int _key, ProtoInput _input )
		{
			switch( _key )
			{
				case 1:
					this.chains = _input.ReadUint();
					break;
				case 2:
					this.addChains = _input.ReadBool();
					break;
				case 3:
					this.absorbEffectPrefab_id = _input.ReadString();
					break;
				case 4:
					this.startingStacks = _input.ReadUint();
					break;
				case 5:
					this.maximumStacks = _input.ReadUint();
					break;
				case 6:
					this.newAbilities_id = _input.ReadStrings();
					break;
				case 7:
					this.showStacksInMana = _input.ReadBool();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		public override void Write( ProtoOutput _output )
		{
			if( this.chains != 0 ) _output.Write( 1, this.chains );
			if( this.addChains ) _output.Write( 2, this.addChains );
			if( !string.IsNullOrEmpty( this.absorbEffectPrefab_id ) ) _output.Write( 3, this.absorbEffectPrefab_id );
			if( this.startingStacks != 0 ) _output.Write( 4, this.startingStacks );
			if( this.maximumStacks != 0 ) _output.Write( 5, this.maximumStacks );
			// newAbilities_id is written on every call, unlike the neighbouring fields.
			_output.Write( 6, this.newAbilities_id );
			if( this.showStacksInMana ) _output.Write( 7, this.showStacksInMana );
		}
	}
}
