/*
 * Friend request from RequestUser to ResponseUser, carrying an optional remark name and
 * description, with one navigation to each of the two users.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class FriendRequest
{
    public int Id { get; set; }

    public int RequestUser { get; set; }

    public int ResponseUser { get; set; }

    public string? RemarkName { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset Created { get; set; }

    public string? Description { get; set; }  

    public sbyte State { get; set; }

    public virtual User RequestUserNavigation { get; set; } = null!;

    public virtual User ResponseUserNavigation { get; set; } = null!;

    /// <summary>
    /// StateEnum casts the stored signed byte to and from FriendRequestState, so setting it
    /// overwrites State directly.
    /// </summary>
    public FriendRequestState StateEnum
    {
        get => (FriendRequestState)State;
        set => State = (sbyte)value;
    }
}
