/*
 * Reads and writes a charge's duration and resource costs, and picks the concrete class before
 * reading: ReadAndCreate scans the fields once for key 5, then rewinds and reads everything into
 * either BuildingChargeAdjacentEffect or a plain BuildingCharge.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class BuildingCharge : RakshaItem, DerivedRakshaItem {
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int durationSeconds = 0;
		public Resource[] costs = new Resource[0];
		
		public BuildingCharge() {
			
		}

        public BuildingCharge(RakshaRoot root)
            : base(root)
        {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					durationSeconds = _input.ReadIntZ();
					break;
				case 2:
					costs = (Resource[])_input.ReadObjects(typeof(Resource));
					break;
				case 5:
					_input.ReadObject(this);
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		static public BuildingCharge ReadAndCreate(ProtoInput _input)
		{
			var checkpoint = _input.StartCheckPoint();
			BuildingCharge derivedType = null;
			// Scanning stops at key 0 or as soon as key 5 is seen; keys 1, 2, 5 yield the
			// subclass, keys 1, 2 then 0 yield the base class.
			while(derivedType == null) {
				int _key = _input.ReadFieldHeader();
				if(_key == 0) {
					break;
				}
				switch(_key) {
					case 5:
						derivedType = new BuildingChargeAdjacentEffect();
						break;
					default:
						_input.Skip();
						break;
				}
			}
			if(derivedType == null) {
				derivedType = new BuildingCharge();
			}
			// Rewinding is needed because the scan consumed fields; the chosen object then reads
			// them all from the start.
			_input.RestoreCheckpoint(checkpoint);
			_input.ReadObject(derivedType);
			return derivedType;
		}
		
		override public void Write(ProtoOutput _output) {
			if(durationSeconds != 0) {
				_output.WriteZ(1, durationSeconds);
			}
			if(costs != null) {
				_output.Write(2, costs);
			}
		}
	}
}
