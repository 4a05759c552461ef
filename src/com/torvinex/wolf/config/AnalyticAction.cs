/*
 * Action naming an analytics event along with an array of KeyValuePair parameters. Both fields
 * travel in a nested message under tag 39, following the BaseAction fields.
 */
using JsonFx.Json;
using System.ComponentModel;
using System.Collections.Generic;
using raksha;
namespace com.torvinex.wolf.config
{
	public class AnalyticAction : BaseAction, DerivedRakshaItem
	{
		[DefaultValueAttribute("")]
		public string eventName = string.Empty;

		/// <summary>
		/// Starts as an empty array, so an object whose record has no field 2 holds zero parameters
		/// rather than null.
		/// </summary>
		public KeyValuePair [] parameters = new KeyValuePair[0];

		public AnalyticAction () {}
		public AnalyticAction(RakshaRoot root) : base (root) {}
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				case 1: eventName = _input.ReadString(); break;
				case 2: parameters = (KeyValuePair[])_input.ReadObjects(typeof(KeyValuePair)); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 39) {
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			} else {
				base.ReadKey(_key, _input);
			}
		}
		public override void Write(ProtoOutput _output)
		{
			if (_wbase == false) {
				base.Write(_output);
				_wbase = true;
				_output.Write(39, this);
				_wbase = false;
			} else {
				if (!string.IsNullOrEmpty(eventName)) {
					_output.Write(1, eventName);
				}
				// An empty array still passes this check and is handed to the writer; only null is
				// left out.
				if (parameters != null) {
					_output.Write(2, parameters);
				}
			}
		}
	}
}
