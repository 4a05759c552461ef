/*
 * Sends the player's Facebook friends to the server and passes the returned friend collection
 * back. On success the callback gets true and the friends from the response. On failure it gets
 * false and null.
 */
using com.torvinex.wolf.commands;
using System;
using com.torvinex.wolf.model;

namespace comms
{
    class ReqUpdateFriendsCommand : WolfServiceCommand
    {
        private FacebookFriendTO[] friends;

        public static ReqUpdateFriendsCommand Send(FacebookFriendTO[] _friends, Action<bool, FriendsCollectionTO> response)
        {
            ReqUpdateFriendsCommand command = new ReqUpdateFriendsCommand { friends = _friends };
            command.Execute(resp =>
            {
                response(true, resp.updateFriends.friends);
            },
            () =>
            {
                response(false, null);
            });
            return command;
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.updateFriends = new ReqUpdateFriends();
            req.updateFriends.facebookFriends = friends;
        }
    }
}
