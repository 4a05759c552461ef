/*
 * Sends the disabled notification preferences under key 1 as one list of unsigned numbers. Each
 * side converts to and from NotificationPref.
 */
using System;
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Saves which push notifications are off.</summary>
	public class ReqUpdateDisabledNotifications : RakshaItem
	{
		/// <summary>
		/// Starts empty rather than null.
		/// </summary>
		public NotificationPref[] disabledNotifications = new NotificationPref[0];

		public ReqUpdateDisabledNotifications() {}
		public ReqUpdateDisabledNotifications(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: disabledNotifications = Array.ConvertAll(_input.ReadUints(), v => (NotificationPref)v); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Null and empty lists are both left out, and the reader then keeps its empty default
			// array.
			if (disabledNotifications != null && disabledNotifications.Length > 0) _output.Write(1, Array.ConvertAll(disabledNotifications, v => (uint)v));
		}
	}
}
