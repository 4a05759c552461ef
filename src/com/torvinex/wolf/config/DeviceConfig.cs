/*
 * Holds device memory thresholds and network timing settings. Their non-zero defaults appear both
 * in the initializers and in the DefaultValue attributes. Write emits a field only when it differs
 * from that default, so a reader that finds no key keeps its initializer value.
 */
using raksha;
using JsonFx.Json;
using System.ComponentModel;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class DeviceConfig : RakshaItem {
		public DeviceConfig() {}
		public DeviceConfig(RakshaRoot root) : base(root) {}
		
		[DefaultValue(80)]
		public int unloadAssetsAtIosMemMb = (int)80;
		[DefaultValue(100)]
		public int unloadAssetsAtAndroidMemMb = (int)100;
		[DefaultValue(1000)]
		public uint androidLowMemoryThresholdMb = 1000;
		[DefaultValue(512)]
		public uint iosLowMemoryThresholdMb = 512;
		[DefaultValue(640)]
		public uint androidLowLodGraphicsMemory = 640;
		[DefaultValue(1800)]
		public uint androidLowLodSystemMemory = 1800;
		[DefaultValue(40f)]
		public float networkResponseTimeoutSecs = 40f;
		[DefaultValue(180f)]
		public float latencyReportFrequencySecs = 180f;
	
		/// <summary>
		/// Keys start at 5 and jump to 20; every unlisted key, including 1 to 4, is skipped.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 5:
					// The two int fields are read with ReadIntZ here and written with WriteZ in
					// Write, so the two sides must stay paired.
					unloadAssetsAtIosMemMb = _input.ReadIntZ();
					break;
				case 6:
					unloadAssetsAtAndroidMemMb = _input.ReadIntZ();
					break;
				case 7:
					androidLowMemoryThresholdMb = _input.ReadUint();
					break;
				case 8:
					iosLowMemoryThresholdMb = _input.ReadUint();
					break;
				case 9:
					androidLowLodGraphicsMemory = _input.ReadUint();
					break;
				case 10:
					androidLowLodSystemMemory = _input.ReadUint();
					break;
				case 20:
					networkResponseTimeoutSecs = _input.ReadFloat();
					break;
				case 21:
					latencyReportFrequencySecs = _input.ReadFloat();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output) {
			// For example, unloadAssetsAtIosMemMb at 80 writes nothing, and the reader keeps its
			// own 80, while 120 is written under key 5. Each default must match in the initializer
			// and in this comparison, or a value equal to one default would be dropped and read
			// back as the other.
			if (unloadAssetsAtIosMemMb != (int)80) {
				_output.WriteZ(5, unloadAssetsAtIosMemMb);
			}
			if (unloadAssetsAtAndroidMemMb != (int)100) {
				_output.WriteZ(6, unloadAssetsAtAndroidMemMb);
			}
			if (androidLowMemoryThresholdMb != 1000) {
				_output.Write(7, androidLowMemoryThresholdMb);
			}
			if (iosLowMemoryThresholdMb != 512) {
				_output.Write(8, iosLowMemoryThresholdMb);
			}
			if (androidLowLodGraphicsMemory != 640) {
				_output.Write(9, androidLowLodGraphicsMemory);
			}
			if (androidLowLodSystemMemory != 1800) {
				_output.Write(10, androidLowLodSystemMemory);
			}
			if (networkResponseTimeoutSecs != 40f) {
				_output.Write(20, networkResponseTimeoutSecs);
			}
			if (latencyReportFrequencySecs != 180f) {
				_output.Write(21, latencyReportFrequencySecs);
			}
		}
	}
}
