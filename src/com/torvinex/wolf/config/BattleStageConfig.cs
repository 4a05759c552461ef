/*
 * Holds four resource lists, one each for attack success, attack failure, defend success and
 * defend failure, and moves them to and from the raksha stream: ReadKey fills the list matching
 * field key 1 to 4, and Write emits each non-null list under the same key.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class BattleStageConfig : RakshaItem {
		public Resource[] attackSuccessResources = new Resource[0];
		public Resource[] attackFailureResources = new Resource[0];
		public Resource[] defendSuccessfulResources = new Resource[0];
		public Resource[] defendFailureResources = new Resource[0];
		
		public BattleStageConfig() {
			
		}
		
		public BattleStageConfig(RakshaRoot root) : base(root) {
			
		}
		
		/// <summary>
		/// Unknown keys are skipped rather than rejected, so a stream with extra keys still loads
		/// the four known lists.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					attackSuccessResources = (Resource[])_input.ReadObjects(typeof(Resource));
					break;
				case 2:
					attackFailureResources = (Resource[])_input.ReadObjects(typeof(Resource));
					break;
				case 3:
					defendSuccessfulResources = (Resource[])_input.ReadObjects(typeof(Resource));
					break;
				case 4:
					defendFailureResources = (Resource[])_input.ReadObjects(typeof(Resource));
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		/// <summary>
		/// Empty arrays are still written; only null lists are left out, and reading then keeps the
		/// empty-array initializer.
		/// </summary>
		override public void Write(ProtoOutput _output) {
			if(attackSuccessResources != null) {
				_output.Write(1, attackSuccessResources);
			}
			if(attackFailureResources != null) {
				_output.Write(2, attackFailureResources);
			}
			if(defendSuccessfulResources != null) {
				_output.Write(3, defendSuccessfulResources);
			}
			if(defendFailureResources != null) {
				_output.Write(4, defendFailureResources);
			}
		}
	}
}
