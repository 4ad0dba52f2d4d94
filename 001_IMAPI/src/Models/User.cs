/*
 * Entity for a user account. The sbyte OnlineStatus and Status columns are read and written
 * through enum views, and related tables hang off it as navigation collections. Every collection
 * is marked JsonIgnore, so serializing a User with System.Text.Json does not walk into its
 * messages, friends or groups. Those types can point back to User, which could otherwise make
 * serialization loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace IM_API.Models;

public partial class User
{
    public int Id { get; set; }

    public string? NickName { get; set; }

    public string Username { get; set; } = null!;

    public string Password { get; set; } = null!;

    public string? Email { get; set; }

    public sbyte OnlineStatus { get; set; }

    public DateTimeOffset Created { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset? Updated { get; set; }

    public sbyte Status { get; set; }

    public sbyte IsDeleted { get; set; }

    /// <summary>
    /// New instances get an empty description and a fixed placeholder region text until these are
    /// assigned. Either property may still be set to null.
    /// </summary>
    public string? Description { get; set; } = "";

    public string? Avatar { get; set; }

    public string? Region { get; set; } = "未知地区";

    // 添加映射属性
    public UserOnlineStatus OnlineStatusEnum
    {
        // Like the other enum views, this is a plain cast with no validation, so the enum property
        // and the raw column always hold the same number.
        get => (UserOnlineStatus)OnlineStatus;
        set => OnlineStatus = (sbyte)value;
    }

    public UserStatus StatusEnum
    {
        get => (UserStatus)Status;
        set => Status = (sbyte)value;
    }


    /// <summary>
    /// Each collection starts as an empty list, so adding to one on a freshly created User needs no
    /// null check.
    /// </summary>
    [JsonIgnore]
    public virtual ICollection<Conversation> Conversations { get; set; } = new List<Conversation>();


    [JsonIgnore]
    public virtual ICollection<Device> Devices { get; set; } = new List<Device>();

    [JsonIgnore]
    public virtual ICollection<Friend> FriendFriendNavigations { get; set; } = new List<Friend>();

    [JsonIgnore]
    public virtual ICollection<FriendRequest> FriendRequestRequestUserNavigations { get; set; } = new List<FriendRequest>();
    //好友请求

    [JsonIgnore]
    public virtual ICollection<FriendRequest> FriendRequestResponseUserNavigations { get; set; } = new List<FriendRequest>();

    [JsonIgnore]
    public virtual ICollection<Friend> FriendUsers { get; set; } = new List<Friend>();

    [JsonIgnore]
    public virtual ICollection<GroupMember> GroupMembers { get; set; } = new List<GroupMember>();

    [JsonIgnore]
    public virtual ICollection<GroupRequest> GroupRequests { get; set; } = new List<GroupRequest>();

    [JsonIgnore]
    public virtual ICollection<Group> Groups { get; set; } = new List<Group>();

    [JsonIgnore]
    public virtual ICollection<LoginLog> LoginLogs { get; set; } = new List<LoginLog>();

    [JsonIgnore]
    public virtual ICollection<Message> Messages { get; set; } = new List<Message>();

    [JsonIgnore]
    public virtual ICollection<Notification> Notifications { get; set; } = new List<Notification>();
}
