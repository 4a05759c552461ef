/*
 * Carries no settings: ReadKey passes every key to Skip and Write emits nothing, so an instance is
 * written out as an empty item.
 */
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{	
	public partial class AbsorbSpellBoost : RakshaItem
	{			
		public AbsorbSpellBoost()
		{
		}
		
		public AbsorbSpellBoost(RakshaRoot root) : base(root)
		{
		}
		
		protected override void ReadKey( int _key, ProtoInput _input )
		{
			switch( _key )
			{
				default:
					_input.Skip();
					break;
			}
		}
		
		public override void Write( ProtoOutput _output )
		{
		}
	}
}
