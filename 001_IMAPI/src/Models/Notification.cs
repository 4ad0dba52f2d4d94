/*
 * Entity for a notification addressed to a user by UserId. It holds a title, optional content, an
 * sbyte type code and a creation time.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class Notification
{
    public int Id { get; set; }
    public int UserId { get; set; }
    public sbyte Ntype { get; set; }
    [Column(TypeName = "datetime")]
    public DateTimeOffset Created { get; set; }
    public string Title { get; set; } = null!;
    public string? Content { get; set; }
    /// <summary>
    /// 通知对应的用户
    /// </summary>
    public virtual User? User { get; set; } = null!;
}
