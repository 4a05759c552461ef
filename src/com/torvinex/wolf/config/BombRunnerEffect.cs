/*
 * Holds flight, range, ammo, refill and timing settings plus a list of effect ids, and serializes
 * them by numbered key. Write leaves out any field still at its initializer value, and ReadKey
 * only assigns keys it sees, so absent keys come back as those defaults. The activeEffects
 * property turns the id list into EffectTemplate objects through GameConfig on first read and
 * caches them.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class BombRunnerEffect : RakshaItem {
		[System.ComponentModel.DefaultValueAttribute(0f)]
		public float flightSpeed = 0;
		[System.ComponentModel.DefaultValueAttribute(0f)]
		public float minRange = 0;
		[System.ComponentModel.DefaultValueAttribute(1.75f)]
		public float introSeconds = (float)1.75;
		[System.ComponentModel.DefaultValueAttribute(0.5f)]
		public float outroSeconds = (float)0.5;
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int startingAmmo = 0;
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int maxAmmo = 0;
		[System.ComponentModel.DefaultValueAttribute(0f)]
		public float refillSeconds = 0;
		[System.ComponentModel.DefaultValueAttribute(false)]
		public bool useTitanRoostRefill = false;
		/// <summary>
		/// Ids resolved into activeEffects; changing this after the first resolve does not refresh
		/// the cached array.
		/// </summary>
		public string[]	activeEffects_id = new string[0];
		private EffectTemplate[] _activeEffects;
		
		public BombRunnerEffect() {
			
		}
		
		public BombRunnerEffect(RakshaRoot root) : base(root) {
			
		}
		
		/// <summary>
		/// Key 3 has no case, so like any unknown key it is skipped.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					flightSpeed = _input.ReadFloat();
					break;
				case 2:
					minRange = _input.ReadFloat();
					break;
				case 4:
					startingAmmo = _input.ReadIntZ();
					break;
				case 5:
					maxAmmo = _input.ReadIntZ();
					break;
				case 6:
					refillSeconds = _input.ReadFloat();
					break;
				case 7:
					useTitanRoostRefill = _input.ReadBool();
					break;
				case 8:
					introSeconds = _input.ReadFloat();
					break;
				case 9:
					outroSeconds = _input.ReadFloat();
					break;
				case 10:
					activeEffects_id = _input.ReadStrings();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		override public void Write(ProtoOutput _output) {
			if(flightSpeed != 0) {
				_output.Write(1, flightSpeed);
			}
			if(minRange != 0) {
				_output.Write(2, minRange);
			}
			if(startingAmmo != 0) {
				_output.WriteZ(4, startingAmmo);
			}
			if(maxAmmo != 0) {
				_output.WriteZ(5, maxAmmo);
			}
			if(refillSeconds != 0) {
				_output.Write(6, refillSeconds);
			}
			if(useTitanRoostRefill) {
				_output.Write(7, useTitanRoostRefill);
			}
			// Example: introSeconds 1.75 is not written, so on read key 8 is absent and the
			// initializer 1.75 stays; 2.0 is written as key 8 and read back over it.
			if(introSeconds != 1.75) {
				_output.Write(8, introSeconds);
			}
			if(outroSeconds != 0.5) {
				_output.Write(9, outroSeconds);
			}
			// The id list is written on every call, with no null or empty check, unlike the fields
			// above.
			_output.Write(10, activeEffects_id);
		}
		
		[JsonIgnore]
		public EffectTemplate[] activeEffects
		{
			get {
				// The cache is only set when GameConfig is found, so a missing database is retried
				// on the next access.
				if(_activeEffects == null) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_activeEffects = gameConfig.GetEffectsList(activeEffects_id);
					}
				}
				return _activeEffects;
			}
		}
	}
}
