/*
 * Config item pairing a requirement id with a list of actions, read and written by numbered keys,
 * with the requirement looked up in the GameConfig database when first asked for.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    /// <summary>
    /// A scripted world rule (tutorials, campaign levels): when its requirement holds, its actions
    /// run, once unless it is repeatable.
    /// </summary>
    public class WorldTrigger : RakshaItem
    {
        public string id = string.Empty;
        [DefaultValue("")]
        public string requirement_id = string.Empty;
        public BaseAction[] actions = new BaseAction[0];
        [DefaultValue(false)]
        public bool repeatable;
        private RequirementTemplate _requirement;

        public WorldTrigger()
        {
        }

        public WorldTrigger(RakshaRoot root) : base(root)
        {
        }

        /// <summary>The requirement resolved through the game config; null when there is none.</summary>
        [JsonIgnore]
        public RequirementTemplate requirement
        {
            get
            {
                // A null result from GetRequirementById leaves the cache empty, so later reads try
                // again; once a requirement is found it is kept, even if requirement_id changes
                // afterwards.
                if (_requirement == null && !string.IsNullOrEmpty(requirement_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _requirement = db.GetRequirementById(requirement_id);
                    }
                }
                return _requirement;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: requirement_id = _input.ReadString(); break;
                // Each element is built through BaseAction.ReadAndCreate rather than from the
                // element type alone.
                case 3: actions = (BaseAction[])_input.ReadObjects(typeof(BaseAction), BaseAction.ReadAndCreate); break;
                case 4: repeatable = _input.ReadBool(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // id is written even when empty; the other three keys appear only when set (non-empty
            // id, non-empty actions, true flag).
            _output.Write(1, id);
            if (!string.IsNullOrEmpty(requirement_id)) _output.Write(2, requirement_id);
            if (actions != null && actions.Length > 0) _output.Write(3, actions);
            if (repeatable) _output.Write(4, repeatable);
        }
    }
}
