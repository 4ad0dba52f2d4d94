using IM_API.Models;

namespace IM_API.Domain.Events;

/// <summary>
/// 消息创建
/// </summary>
public record MessageCreatedEvent() : DomainEvent()
{
    /// <summary>
    /// Routing name for new messages; consumers match on this exact string.
    /// </summary>
    public override string EventType => "IM.MESSAGE.MESSAGE_CREATED";
    
    /// <summary>
    /// 聊天类型
    /// </summary>
    public ChatType ChatType { get; set; }

    /// <summary>
    /// 消息类型
    /// </summary>
    public MessageMsgType MessageMsgType { get; set; }

    /// <summary>
    /// 排序id
    /// </summary>
    public long SequenceId { get; set; }

    /// <summary>
    /// 消息内容
    /// </summary>
    public string? MessageContent { get; set; }

    /// <summary>
    /// 发送人的 Id
    /// </summary>
    public int MsgSenderId { get; set; }

    /// <summary>
    /// 接收人的 Id
    /// </summary>
    public int MsgRecipientId { get; set; }

    /// <summary>
    /// 消息状态
    /// </summary>
    public MessageState State { get; set; }

    /// <summary>
    /// 消息发送时间
    /// </summary>
    public DateTimeOffset MessageCreated { get; set; }

    /// <summary>
    /// 当前消息会话的消息队列 Key
    /// </summary>
    public string? StreamKey { get; set; }

    /// <summary>
    /// Client-generated message id, defaulting to Guid.Empty when unset.
    /// </summary>
    public Guid ClientMsgId { get; set; }

    /// <summary>
    /// Null when the publisher does not set it.
    /// </summary>
    public string? BaseUrl { get; set; }
}
