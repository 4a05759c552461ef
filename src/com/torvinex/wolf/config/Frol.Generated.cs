/*
 * Pairs a string id with one reward. Key 2 is read through BaseReward.ReadAndCreate rather than by
 * constructing a fixed type, so reward can hold whatever instance that factory returns. Write
 * omits an empty id or a null reward.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	/// <summary>
	/// generated class for EventReward
	/// </summary>
	public class EventReward : RakshaItem {
		[DefaultValueAttribute("")]
		public string id = string.Empty;
		[DefaultValueAttribute(null)]
		public BaseReward reward;

		public EventReward() {
		}

		public EventReward(RakshaRoot root) : base(root) {
		}

		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1: id = _input.ReadString(); break;
				case 2: reward = (BaseReward)BaseReward.ReadAndCreate(_input); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
			if (reward != null) _output.Write(2, reward);
		}
	}
}
