/*
 * Entity for a stored chat message. Small sbyte columns hold chat type, message type and state,
 * and each is mirrored by an enum property. Navigations link the message to its sender, files and
 * conversations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class Message
{
    public int Id { get; set; }
    public sbyte ChatType { get; set; }
    public sbyte MsgType { get; set; }

    public Guid ClientMsgId { get; set; }

    public int Sender { get; set; }

    public int Recipient { get; set; }

    public sbyte State { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset Created { get; set; }

    public string Content { get; set; } = null!;

    public string? StreamKey { get; set; }

    /// <summary>
    /// 消息序列ID
    /// </summary>
    public long SequenceId { get; set; }

    /// <summary>
    /// 消息类型
    /// </summary>
    public MessageMsgType MsgTypeEnum
    {
        // The cast does no range check, so a stored number outside the enum's named members passes
        // through unchanged in both directions.
        get => (MessageMsgType)MsgType;
        set => MsgType = (sbyte)value;
    }
    public ChatType ChatTypeEnum
    {
        get => (ChatType)ChatType;
        set => ChatType = (sbyte)value;
    }
    public MessageState StateEnum
    {
        get => (MessageState)State;
        set => State = (sbyte)value;
    }

    /// <summary>
    /// Collections start as empty lists, so code can add to them on a newly created Message without
    /// a null check.
    /// </summary>
    public virtual ICollection<Conversation> Conversations { get; set; } = new List<Conversation>();

    public virtual ICollection<IM_API.Models.File> Files { get; set; } = new List<IM_API.Models.File>();

    public virtual User SenderNavigation { get; set; } = null!;
}
