/*
 * Holds a themed canvas setting, a theme type plus the id of a prefab asset, and converts it to
 * and from keyed binary fields. ReadKey fills the fields by key, Write emits only fields that
 * differ from their initial values, and the prefab property resolves prefab_id through GameConfig
 * on first use and keeps the result.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;
namespace com.torvinex.wolf.config
{
	public class ThemedCanvasConfig : RakshaItem
	{
		private UnityAsset _prefab;
		
		[DefaultValueAttribute(TimedThemeType.Halloween)]
		public TimedThemeType themeType = TimedThemeType.Halloween;
		
		[DefaultValueAttribute("")]
		public string prefab_id = string.Empty;
		
		public ThemedCanvasConfig(){}
		public ThemedCanvasConfig(RakshaRoot root) : base (root) {}

		[JsonIgnore]
		public UnityAsset prefab 
		{
			get
			{
				// A lookup that finds nothing leaves _prefab null, so the next read of prefab
				// tries the database again.
				if(_prefab == null && !string.IsNullOrEmpty(prefab_id))
				{
					GameConfig tempDB_prefab = GetDb<GameConfig>();
					if(tempDB_prefab != null)
						_prefab = tempDB_prefab.GetUnityAssetById(prefab_id);
				}
				return _prefab;
			}
		}
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch(_key)
			{
				case 1:
					themeType = (TimedThemeType)_input.ReadUint();
					break;
				case 2:
					prefab_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}

        public override void Write(ProtoOutput _output)
        {
			if(themeType != TimedThemeType.Halloween)
				_output.Write(1U, (uint)themeType);
			if(!string.IsNullOrEmpty(prefab_id))
				_output.Write(2U, prefab_id);
		}
	}
}
