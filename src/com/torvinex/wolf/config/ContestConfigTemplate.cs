/*
 * Base of the contest configuration family: an id and string key/value extensions under fields 1
 * and 2, with subtypes under numbers 4 to 7. ReadAndCreate scans field numbers for the first of 4
 * to 7, creates the matching config class, rewinds to the start and reads the whole message into
 * it. If no number matches, it builds this base class.
 */
using System.Linq;
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class ContestConfigTemplate :RakshaItem, DerivedRakshaItem
    {
            [DefaultValue("")]
            public string id = string.Empty;
            public raksha.StringKeyStringValuePair[] extensions = {};
				public ContestConfigTemplate () {}
				public ContestConfigTemplate (RakshaRoot root) : base(root) {}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					switch (_key) {
					case 1:
						id = _input.ReadString ();
						break;
					case 2:
						extensions = (raksha.StringKeyStringValuePair[])_input.ReadObjects (typeof(raksha.StringKeyStringValuePair));
						break;
					// Numbers 4 to 7 hold a subtype's nested message. It is read back into this
					// same object, so an overriding ReadKey gets the inner fields.
					case 4:
						_input.ReadObject (this);
						break;
					case 5:
						_input.ReadObject (this);
						break;
					case 6:
						_input.ReadObject (this);
						break;
					case 7:
						_input.ReadObject (this);
						break;
					default:
						_input.Skip ();
						break;
					}
				}

				public static ContestConfigTemplate ReadAndCreate (ProtoInput _input)
				{
					var _checkpoint = _input.StartCheckPoint();
					ContestConfigTemplate _derived = null;
					while (_derived == null)
					{
						var header = _input.ReadFieldHeader();
						// A header of 0 ends the scan. Fields 1 and 2 are skipped during the scan
						// and read again after the rewind.
						if (header == 0) break;
						switch (header)
						{
							case 4: _derived = new PersonalTournamentConfig(); break;
							case 5: _derived = new AllianceWarConfig(); break;
							case 6: _derived = new KingdomLeagueConfig(); break;
							case 7: _derived = new EliteModeConfig(); break;
							default: _input.Skip () ; break;
						}
					}
					if (_derived == null)
					{
						_derived = new ContestConfigTemplate();
					}
					_input.RestoreCheckpoint(_checkpoint);
					_input.ReadObject(_derived);
					return _derived;
				}
				public override void Write (ProtoOutput _output)
				{
					if (!string.IsNullOrEmpty (id)) {
						_output.Write (1, id);
					}
					if (extensions != null) {
						_output.Write (2, extensions);
					}
				}
    }
}
