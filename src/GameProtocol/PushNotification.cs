/*
 * Pushed batch of ClubNoticeMsg items; club_msg is created up front and never null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameProtocol
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PushNotification
    {
        public List<ClubNoticeMsg> club_msg = new List<ClubNoticeMsg>();
    }
}
