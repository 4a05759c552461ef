/*
 * Base of the client-context family and its polymorphic reader. ReadAndCreate scans field numbers
 * until one names a subtype (1, 2 or 4 to 11), creates that subtype, rewinds and reads the whole
 * message into it. Each subtype keeps its own fields in the nested message under its number and
 * calls this empty base Write first.
 */
using System.Linq;
using raksha;

namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    public class ClientContext :RakshaItem, DerivedRakshaItem
    {
				public ClientContext () {}
				public ClientContext (RakshaRoot root) : base(root) {}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					// Subtype numbers read their nested message back into this same object, so an
					// overriding ReadKey sees the inner fields. Number 3 and any other number are
					// skipped.
					switch (_key) {
					case 1:
						_input.ReadObject (this);
						break;
					case 2:
						_input.ReadObject (this);
						break;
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
					case 8:
						_input.ReadObject (this);
						break;
					case 9:
						_input.ReadObject (this);
						break;
					case 10:
						_input.ReadObject (this);
						break;
					case 11:
						_input.ReadObject (this);
						break;
					default:
						_input.Skip ();
						break;
					}
				}

				public static ClientContext ReadAndCreate (ProtoInput _input)
				{
					var _checkpoint = _input.StartCheckPoint();
					ClientContext _derived = null;
					// Stops at the first recognised number, or when ReadFieldHeader returns 0;
					// other fields are skipped along the way. Example: numbers 3 then 7 give an
					// AllianceMapContext.
					while (_derived == null)
					{
						var header = _input.ReadFieldHeader();
						if (header == 0) break;
						switch (header)
						{
							case 1: _derived = new MyCanvasContext(); break;
							case 2: _derived = new InShopContext(); break;
							case 4: _derived = new DialogTypeContext(); break;
							case 5: _derived = new InBattleContext(); break;
							case 6: _derived = new PreWorldLoadContext(); break;
							case 7: _derived = new AllianceMapContext(); break;
							case 8: _derived = new WarMapContext(); break;
							case 9: _derived = new WorldMapContext(); break;
							case 10: _derived = new EnhanceTitanContext(); break;
							case 11: _derived = new CampaignMapContext(); break;
							default: _input.Skip () ; break;
						}
					}
					if (_derived == null)
					{
						_derived = new ClientContext();
					}
					// The rewind is needed because the scan consumed fields; without it the new
					// object would miss them.
					_input.RestoreCheckpoint(_checkpoint);
					_input.ReadObject(_derived);
					return _derived;
				}
				public override void Write (ProtoOutput _output)
				{
				}
    }
}
