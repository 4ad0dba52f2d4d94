/*
 * Per-user conversation row pointing at a TargetId. It tracks the unread count, the last read
 * sequence, the last message preview and its time, and StreamKey is the text key of the message
 * stream.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class Conversation
{
    public int Id { get; set; }

    public int UserId { get; set; }

    public int TargetId { get; set; }

    public long? LastReadSequenceId { get; set; }

    public int UnreadCount { get; set; }

    public string? LastMessage { get; set; }

    public ChatType ChatType { get; set; }

    public string StreamKey { get; set; } = null!;

    [Column(TypeName = "datetime")]
    public DateTimeOffset LastMessageTime { get; set; }

    public virtual User User { get; set; } = null!;

    #region 枚举
    /// <summary>
    /// ChatTypeEnum only mirrors ChatType, so reading or writing either one touches the same stored
    /// value.
    /// </summary>
    public ChatType ChatTypeEnum
    {
        get => ChatType;
        set => ChatType = value;
    }
    #endregion
}
