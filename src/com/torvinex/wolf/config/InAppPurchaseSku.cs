/*
 * Holds a store product: an id, a name, per-environment SKU strings for Google Play and the App
 * Store, and a nominal value in US cents. ReadKey reads the two arrays as object lists and the
 * value through ReadIntZ. Write mirrors each field with the matching call and omits an empty id,
 * an empty name and a zero value.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class InAppPurchaseSku : RakshaItem
    {
        public InAppPurchaseSku()
        {
        }


        public InAppPurchaseSku(RakshaRoot root) : base(root) { }

        [DefaultValue("")]
        public string id = string.Empty;

        [DefaultValue("")]
        public string name = string.Empty;

        public EnvironmentString[] googlePlaySku = new EnvironmentString[0];

        public EnvironmentString[] appStoreSku = new EnvironmentString[0];

        /// <summary>
        /// Whole cents, for example 499 for a price of 4.99 USD. It is read with ReadIntZ and
        /// written with the paired WriteZ, and zero is not written.
        /// </summary>
        [DefaultValue(0)]
        public int nominalUsdCentsValue = 0;


        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch(_key) {
                case 1:
                    id = _input.ReadString();
                    break;
                case 2:
                    name = _input.ReadString();
                    break;
                case 3:
                    googlePlaySku = (EnvironmentString[])_input.ReadObjects(typeof(EnvironmentString));
                    break;
                case 4:
                    appStoreSku = (EnvironmentString[])_input.ReadObjects(typeof(EnvironmentString));
                    break;
                case 5:
                    nominalUsdCentsValue = _input.ReadIntZ();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            if (string.IsNullOrEmpty(id) == false) {
                _output.Write(1, id);
            }

            if (name != string.Empty) {
                _output.Write(2, name);
            }

            // Both arrays are written whenever they are non-null, including when they are empty.
            if (googlePlaySku != null) {
                _output.Write(3, googlePlaySku);
            }

            if (appStoreSku != null) {
                _output.Write(4, appStoreSku);
            }

            if (nominalUsdCentsValue != 0) {
                _output.WriteZ(5, nominalUsdCentsValue);
            }
        }
    }
}
