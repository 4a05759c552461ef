/*
 * Holds an id and a list of rewards and serializes them under keys 1 and 2, creating each reward
 * through BaseReward.ReadAndCreate. Write omits a null or empty id and a null rewards array, and
 * unknown keys are skipped on read.
 */
using raksha;
using JsonFx.Json;
using System.ComponentModel;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class DailyRewardSchedule : RakshaItem {
		public DailyRewardSchedule() {}
		public DailyRewardSchedule(RakshaRoot root) : base(root) {}
		
		[DefaultValue("")]
		public string id = string.Empty;
		public BaseReward[] rewards = new BaseReward[0];
	
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					rewards = (BaseReward[])_input.ReadObjects(typeof(BaseReward), BaseReward.ReadAndCreate);
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(id)) {
				_output.Write(1, id);
			}
			if (rewards != null) {
				_output.Write(2, rewards);
			}
		}
	}
}
