/*
 * Refers to a news feed story by storyId in an action that writes the id in a nested block under
 * key 37, after the base fields. The _wbase flag routes key 1 inside the block to this class and
 * everything else to the base.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class ShowNewsFeedStoryAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue("")]
		public string storyId = string.Empty;
		
		public ShowNewsFeedStoryAction() {}
		public ShowNewsFeedStoryAction(RakshaRoot root) : base(root) {}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: storyId = _input.ReadString(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 37) {
				// read base type
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			}else{
				base.ReadKey(_key, _input);
			}
		}
		
		public override void Write(ProtoOutput _output) {
			if (!_wbase) {
				// write base type
				base.Write(_output);
				_wbase = true;
				_output.Write(37, this);
				_wbase = false;
			}else{
				// An empty id is skipped and reads back as the empty-string initializer.
				if (!string.IsNullOrEmpty(storyId)) _output.Write(1, storyId);
			}
		}
	}
}
