/*
 * Entity for one login record. The raw sbyte State column is exposed through StateEnum, and User
 * reaches the owning account linked by UserId.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class LoginLog
{
    public int Id { get; set; }

    public sbyte Dtype { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset Logined { get; set; }

    public int UserId { get; set; }

    public sbyte State { get; set; }

    public LoginState StateEnum { get => (LoginState)State; set => State = (sbyte)value; }

    public virtual User User { get; set; } = null!;
}
