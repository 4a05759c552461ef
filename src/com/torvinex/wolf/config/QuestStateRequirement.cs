/*
 * Refers to a quest by id together with a QuestStates value for a requirement. Only quest_id and
 * state are serialized, in a block nested under key 29 after the RequirementTemplate fields, while
 * quest resolves the id to a QuestTemplate through GameConfig on first access. The _wbase flag
 * marks whether ReadKey and Write are in the outer pass or the nested one.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{
	public class QuestStateRequirement : RequirementTemplate
	{
		public QuestStateRequirement()
		{
		}

		public QuestStateRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		/// <summary>
		/// Lazy cache for quest; not serialized, so a freshly read object starts with it null.
		/// </summary>
		private QuestTemplate _quest;
		[JsonIgnore]
		public QuestTemplate quest
		{
			get
			{
				// Looks up only while nothing is cached and quest_id is set; a null GameConfig or
				// lookup result keeps the cache null so later gets retry.
				if ( _quest == null && !string.IsNullOrEmpty(quest_id) )
				{
					GameConfig _db = GetDb<GameConfig>();
					if ( _db != null )
						_quest = _db.GetQuestById(quest_id);
				}
				return _quest;
			}
		}

		[DefaultValue("")]
		public string quest_id = string.Empty;
		[DefaultValue(QuestStates.Hidden)]
		public QuestStates state;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1: quest_id = _input.ReadString();
                                                        break;
					case 2: state = (QuestStates)_input.ReadUint();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 29)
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
                                        _output.Write(29, this);
                                        _wbase = false;
                                }
                                else
                                {
						if (!string.IsNullOrEmpty (quest_id)) _output.Write(1, quest_id);
						// The enum's zero value is not written and reads back as the field's
						// initial zero.
						if (state != default(QuestStates)) _output.Write(2, (uint)state);
                                }
                        }
	}
}
