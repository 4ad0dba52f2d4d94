/*
 * Holds one invitation to a group, linking the group, the invited user and the inviting user, with
 * a nullable stored state read through an enum view and a creation time.
 */
using System;

namespace IM_API.Models;

public class GroupInvite//入群邀请表
{
    public int Id { get; set; }//id

    public int GroupId { get; set; }
    public virtual Group Group { get; set; } = null!;

    public int? InvitedUser { get; set; }//被邀请人id
    public virtual User InvitedUserNavigation { get; set; } = null!;
    public int? InviteUser { get; set; }//邀请人id
    public virtual User InviteUserNavigation { get; set; } = null!;

    public sbyte? State { get; set; }//邀请状态
    public GroupInviteState StateEnum
    {
        // Reading needs State to be set, because a null State throws InvalidOperationException
        // here.
        get => (GroupInviteState)State!;
        // Writing stores the enum as an sbyte, so Passed becomes 1.
        set => State = (sbyte)value;
    }

    public DateTimeOffset? Created { get; set; }//邀请时间
}

//状态枚举映射表
public enum GroupInviteState : int
{
    Pending = 0,   //等待
    Passed =1    //同意
}
