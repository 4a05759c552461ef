/*
 * Identifies an entity by an entity id, a template id or a nested BuildingSelector; each part is
 * optional and is written only when set.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class EntitySelector : RakshaItem
	{
		[DefaultValue("")]
		public string entityId = string.Empty;
		
		[DefaultValue("")]
		public string templateId = string.Empty;
		
		[DefaultValue(null)]
		public BuildingSelector building;
		
		public EntitySelector() 
		{
		}
		
		public EntitySelector(RakshaRoot root) : base(root) 
		{
		}
		
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			// The building selector uses key 5; keys 3 and 4 have no case and are skipped, like
			// any other unknown key.
			switch (_key)
			{
				case 1:
					entityId = _input.ReadString();
					break;
				case 2:
					templateId = _input.ReadString();
					break;
				case 5:
					building = (BuildingSelector)_input.ReadObject(typeof(BuildingSelector));
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(entityId)) _output.Write(1, entityId);
            if (!string.IsNullOrEmpty(templateId)) _output.Write(2, templateId);
            if (building != null) _output.Write(5, building);
		}
    }
}
