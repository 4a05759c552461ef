/*
 * Refers to an alliance project by id for a requirement, serializes only that id nested under key
 * 8 after the RequirementTemplate fields, and resolves it to an AllianceProjectTemplate on demand
 * through the GameConfig from GetDb. The _wbase flag splits ReadKey and Write into an outer pass
 * for the base data and the nesting and an inner pass for project_id.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{
	public class AllianceProjectRequirement : RequirementTemplate
	{
		public AllianceProjectRequirement()
		{
		}

		public AllianceProjectRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		/// <summary>
		/// Backing cache for project; it is never serialized, so a freshly read object starts with
		/// it null and fills it on first access.
		/// </summary>
		private AllianceProjectTemplate _project;
		[JsonIgnore]
		public AllianceProjectTemplate project
		{
			get
			{
				// Looks up only while nothing is cached and an id is set; a null GetDb result or a
				// failed lookup leaves the cache null so the next get retries.
				if ( _project == null && !string.IsNullOrEmpty(project_id) )
				{
					GameConfig _db = GetDb<GameConfig>();
					if ( _db != null )
						_project = _db.GetAllianceProjectById(project_id);
				}
				return _project;
			}
		}

		[DefaultValue("")]
		public string project_id = string.Empty;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1: project_id = _input.ReadString();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 8)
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
                                        _output.Write(8, this);
                                        _wbase = false;
                                }
                                else
                                {
						if (!string.IsNullOrEmpty (project_id)) _output.Write(1, project_id);
                                }
                        }
	}
}
