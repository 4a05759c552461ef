/*
 * Defines a command whose Execute leaves the outgoing request untouched.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using UnityEngine;

namespace comms {
	class ClaimChestCommand : WolfServiceCommand {

		public ClaimChestCommand() {}	// for reflection

		protected override void Execute(WolfServiceReq req){
		}
	}
}
