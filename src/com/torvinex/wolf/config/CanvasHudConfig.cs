/*
 * Holds only a DefaultNotification array, read from and written under key 3 of the raksha format;
 * it has no id field, and any other key is skipped when reading.
 */
namespace com.torvinex.wolf.config
{
	public class CanvasHudConfig : raksha.RakshaItem
	{
        public CanvasHudConfig() 
        {}
        
        public CanvasHudConfig(raksha.RakshaRoot root) : base(root) {}

        public DefaultNotification[] notifications = new DefaultNotification[0];
		
        protected override void ReadKey(int _key, raksha.ProtoInput _input)
        {
			switch (_key) {

				case 3:
				notifications = (DefaultNotification[])(_input.ReadObjects(typeof(DefaultNotification)));
				break;
				default:
				_input.Skip();
				break;
			}

        }

        public override void Write(raksha.ProtoOutput _output)
        {
            if (notifications != null) { _output.Write(3,  (raksha.ProtoItem[])notifications); }
        }
    }
}
