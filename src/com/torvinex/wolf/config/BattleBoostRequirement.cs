/*
 * Defines a requirement type with no fields of its own beyond RequirementTemplate. It still
 * follows the two-pass layout of the other requirements: Write emits the base fields and then a
 * nested block under key 30, and ReadKey sets _wbase while that block is read.
 */
namespace com.torvinex.wolf.config
{
	public class BattleBoostRequirement : RequirementTemplate
	{
		public BattleBoostRequirement()
		{
		}

		public BattleBoostRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // With no own fields, every key inside the key-30
                                                // block is handed to the base ReadKey.
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 30)
                                {
                                        _wbase = true;
                                        _input.ReadObject(this);
                                        _wbase = false;
                                }
                                else base.ReadKey(_key, _input);
                        }

                        public override void Write(raksha.ProtoOutput _output)
                        {
                                if (!_wbase)
                                {
                                        base.Write(_output);
                                        _wbase = true;
                                        // The nested call re-enters Write with _wbase set and hits
                                        // the empty branch, so key 30 carries an empty body.
                                        _output.Write(30, this);
                                        _wbase = false;
                                }
                                else
                                {
                                }
                        }
	}
}
