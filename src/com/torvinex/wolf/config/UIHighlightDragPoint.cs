/*
 * Extends DragPoint with a highlight key and a flag, kept in a nested block under key 1 while the
 * base fields stay at the outer level; _wbase tells ReadKey and Write which level they are on.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.config
{
	public class UIHighlightDragPoint : DragPoint 
	{
		[DefaultValue("")]
		public string highlightKey = string.Empty;
		
		[DefaultValue(false)]
		public bool copyScalingSpriteToOverlay;
		
		private bool _wbase;
		
		public UIHighlightDragPoint() 
		{
		}
		
		public UIHighlightDragPoint(RakshaRoot root) : base(root) 
		{
		}
	
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				default:
					base.ReadKey(_key, _input);
					break;
				case 1:
					// At the outer level, key 1 opens the nested block, which is read back into
					// this same object with the flag set, so inside it key 1 is highlightKey and
					// key 2 is the bool.
					if (!_wbase)
					{
						_wbase = true;
						_input.ReadObject(this);
						_wbase = false;
						break;
					}
					highlightKey = _input.ReadString();
					break;
				case 2:
					if (!_wbase)
					{
						base.ReadKey(_key, _input);
						break;
					}
					copyScalingSpriteToOverlay = _input.ReadBool();
					break;
			}
		}
		
        public override void Write(ProtoOutput _output)
        {
			if (!_wbase)
			{
				// Writes the base fields first, then this object again under key 1; with the flag
				// set, that pass writes only the two fields declared here.
				base.Write(_output);
				_wbase = true;
				
				_output.Write(1, this);
				
				_wbase = false;
				return;
			}
			
            if (!string.IsNullOrEmpty(highlightKey)) _output.Write(1, highlightKey);
            if (copyScalingSpriteToOverlay) _output.Write(2, copyScalingSpriteToOverlay);
		}
    }
}
