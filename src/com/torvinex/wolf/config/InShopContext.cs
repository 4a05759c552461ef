/*
 * Carries a shop-category id as client context nested under field 2 of the ClientContext encoding,
 * and resolves that id to a ShopCategory from GameConfig on demand. ReadKey and Write use _wbase
 * to separate the two levels. At the outer level field 2 opens the nested message; at the inner
 * level field 1 is the id.
 */
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class InShopContext : ClientContext
    {
            private ShopCategory _inShopCategory;
            [DefaultValue("")]
            public string inShopCategory_id = string.Empty;
            private bool _wbase = false;
				public InShopContext () {}
				public InShopContext (RakshaRoot root) : base(root) {}
				[JsonIgnore]
				public ShopCategory inShopCategory {
					get {
						// Only a found category is cached. An empty id or an unavailable
						// GameConfig returns null, and the next get tries again.
						if (_inShopCategory == null && !string.IsNullOrEmpty (inShopCategory_id)) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_inShopCategory = db.GetShopCategoryById (inShopCategory_id);
							}
						}
						return _inShopCategory;
					}
				}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					if ( _wbase ) 
					{
						switch (_key) {
							case 1:
								inShopCategory_id = _input.ReadString ();
								break;
							default:
								base.ReadKey(_key, _input);
								break;
						}
					}
					else if (_key == 2)
					{
						_wbase = true;
						_input.ReadObject (this);
						_wbase = false;
					}
					else
					{
						base.ReadKey(_key, _input);
					}
				}
				public override void Write (ProtoOutput _output)
				{
					if (!_wbase)
					{
						base.Write (_output);
						_wbase = true;
						_output.Write (2, this);
						_wbase = false;
					}
					else
					{
						if (!string.IsNullOrEmpty (inShopCategory_id)) {
							_output.Write (1, inShopCategory_id);
						}
					}
				}
    }
}
