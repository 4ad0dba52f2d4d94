/*
 * Pairs a Friend record with its FriendRequest; both are set only through the two-argument
 * constructor, and the parameterless constructor leaves them null.
 */
using IM_API.Models;

namespace IM_API.Aggregate
{
    public class FriendRequestAggregate
    {
        public Friend Friend { get; private set; }
        public FriendRequest FriendRequest { get; private set; }
        public FriendRequestAggregate() { }
        public FriendRequestAggregate(Friend friend, FriendRequest friendRequest)
        {
            Friend = friend;
            FriendRequest = friendRequest;
        }
        public void Accept(string remarkName = null!)
        {

        }
    }
}
