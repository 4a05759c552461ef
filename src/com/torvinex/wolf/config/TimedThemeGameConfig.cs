/*
 * Holds per-theme game settings, namely a theme type, a loading screen asset id and a background
 * colour string, stored as keyed binary fields. ReadKey assigns fields by key and skips unknown
 * keys, and Write omits values equal to their initializers. The loadingScreen property looks up
 * the asset in GameConfig on first use and keeps it.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;
namespace com.torvinex.wolf.config
{
	public class TimedThemeGameConfig : RakshaItem
	{
		private UnityAsset _loadingScreen;
		
		[DefaultValueAttribute(TimedThemeType.Halloween)]
		public TimedThemeType themeType = TimedThemeType.Halloween;
		
		[DefaultValueAttribute("")]
		public string loadingScreen_id = string.Empty;
		
		[DefaultValueAttribute("ffffffff")]
		public string upgradeFurnitureBGColour = "ffffffff";
		
		public TimedThemeGameConfig(){}
		public TimedThemeGameConfig(RakshaRoot root) : base (root) {}

		[JsonIgnore]
		public UnityAsset loadingScreen 
		{
			get
			{
				if(_loadingScreen == null && !string.IsNullOrEmpty(loadingScreen_id))
				{
					GameConfig tempDB_loadingScreen = GetDb<GameConfig>();
					if(tempDB_loadingScreen != null)
						_loadingScreen = tempDB_loadingScreen.GetUnityAssetById(loadingScreen_id);
				}
				return _loadingScreen;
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
					loadingScreen_id = _input.ReadString();
					break;
				case 3:
					upgradeFurnitureBGColour = _input.ReadString();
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
			if(!string.IsNullOrEmpty(loadingScreen_id))
				_output.Write(2U, loadingScreen_id);
			// The literal compared here must match the field's initializer. If they differed, a
			// value equal to this literal would go unwritten, and a reader would end up with the
			// initializer instead.
			if(upgradeFurnitureBGColour != "ffffffff")
				_output.Write(3U, upgradeFurnitureBGColour);
		}
	}
}
