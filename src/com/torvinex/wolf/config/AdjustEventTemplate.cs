/*
 * Holds an id and a list of EnvironmentString tokens, read and written in the keyed binary format.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{	
	public partial class AdjustEventTemplate : RakshaItem
	{			
		[DefaultValue("")]
		public string id = string.Empty;
		public EnvironmentString[] token = new EnvironmentString[]{};
		
		public AdjustEventTemplate()
		{
		}
		
		public AdjustEventTemplate(RakshaRoot root) : base(root)
		{
		}
		
		protected override void ReadKey( int _key, ProtoInput _input )
		{
			switch( _key )
			{
				case 1:
					this.id = _input.ReadString();
					break;
				case 2:
					this.token = (EnvironmentString[])_input.ReadObjects( typeof(EnvironmentString));
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		public override void Write( ProtoOutput _output )
		{
			// Unlike the id fields of the other templates here, this id is written only when
			// non-empty, so an item with an empty id reads back with the initial empty string.
			if( !string.IsNullOrEmpty( this.id ) ) _output.Write( 1, this.id );
			if( this.token != null ) _output.Write( 2, this.token );
		}
	}
}
