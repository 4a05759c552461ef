/*
 * Holds a village layout as an array of LayoutEntity objects, read from and written to key 1.
 */
namespace com.torvinex.wolf.config
{
    using raksha;

    public class VillageLayout : RakshaItem
    {
        /// <summary>
        /// The field initializer runs for both constructors, so a layout read without key 1 has an
        /// empty array, not null.
        /// </summary>
        public LayoutEntity[] entities = new LayoutEntity[0];

        public VillageLayout()
        {
        }

        public VillageLayout(RakshaRoot root) : base(root)
        {
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    // Replaces the whole array with the entities read.
                    this.entities = (LayoutEntity[]) _input.ReadObjects(typeof(LayoutEntity));
                    break;

                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // An empty array is still written, since only null is left out.
            if (this.entities != null)
            {
                _output.Write(1, this.entities);
            }
        }
    }
}
