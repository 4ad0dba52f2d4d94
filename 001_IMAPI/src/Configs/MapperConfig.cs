/*
 * Defines the AutoMapper maps that services use to turn request DTOs into entity models, entities
 * into response DTOs and view objects, and stored messages into and out of the message-created
 * event. Entity fields that hold small integer codes (status, role, type, state) are cast to and
 * from the matching enums inside these maps. The maps that create entities take the creation time
 * from the server clock at mapping time, not from the request. Because the class derives from
 * Profile, AutoMapper loads every map in the constructor when the profile is registered.
 */
using AutoMapper;
using IM_API.Domain.Events;
using IM_API.Dtos.Auth;
using IM_API.Dtos.Friend;
using IM_API.Dtos.Group;
using IM_API.Dtos.User;
using IM_API.Models;
using IM_API.Models.Upload;
using IM_API.VOs;
using IM_API.VOs.Group;
using IM_API.VOs.Message;

namespace IM_API.Configs;

/// <summary>
/// AutoMapper 映射配置
/// </summary>
public class MapperConfig : Profile
{
    /// <summary>
    /// Each CreateMap defines one direction only, so the friend request and message/event pairs are
    /// declared twice to work both ways.
    /// </summary>
    public MapperConfig()
    {
        //用户
        CreateMap<User, UserInfoDto>();
        // Created comes from the local server clock at the moment of mapping, so no value from the
        // request is used for it.
        CreateMap<RegisterRequestDto, User>()
            .ForMember(d => d.Created, o => o.MapFrom(_ => DateTimeOffset.Now));
        // 只更新传入的字段
        CreateMap<UpdateUserDto, User>()
            .ForAllMembers(o => o.Condition((src, dest, member) => member != null));

        //好友
        CreateMap<Friend, FriendInfoDto>()
            .ForMember(d => d.UserInfo, o => o.MapFrom(s => s.FriendNavigation));
        // The DTO's FromUserId and ToUserId land in the RequestUser and ResponseUser foreign-key
        // columns; the reverse map that follows renames them back.
        CreateMap<FriendRequestDto, FriendRequest>()
            .ForMember(d => d.RequestUser, o => o.MapFrom(s => s.FromUserId))
            .ForMember(d => d.ResponseUser, o => o.MapFrom(s => s.ToUserId))
            .ForMember(d => d.Created, o => o.MapFrom(_ => DateTimeOffset.Now));
        CreateMap<FriendRequest, FriendRequestDto>()
            .ForMember(d => d.FromUserId, o => o.MapFrom(s => s.RequestUser))
            .ForMember(d => d.ToUserId, o => o.MapFrom(s => s.ResponseUser));

        //群聊
        CreateMap<GroupCreateDto, Group>()
            .ForMember(d => d.Created, o => o.MapFrom(_ => DateTimeOffset.Now))
            .ForMember(d => d.Status, o => o.MapFrom(_ => (sbyte)GroupStatus.Normal));
        // Group stores authority, the all-members-banned flag and status as integer codes; the
        // casts here expose them as enums on the DTO.
        CreateMap<Group, GroupInfoDto>()
            .ForMember(d => d.Auhority, o => o.MapFrom(s => (GroupAuhority)s.Auhority))
            .ForMember(d => d.AllMembersBanned, o => o.MapFrom(s => (GroupAllMembersBanned)s.AllMembersBanned))
            .ForMember(d => d.Status, o => o.MapFrom(s => (GroupStatus)s.Status));
        // IncludeBase reuses the Group-to-GroupInfoDto configuration, enum casts included, since
        // GroupInfoVo adds no members of its own.
        CreateMap<Group, GroupInfoVo>().IncludeBase<Group, GroupInfoDto>();
        // UserInfoDto calls its key Id while the member view calls it UserId; the other members
        // match by name.
        CreateMap<UserInfoDto, GroupMemberVo>()
            .ForMember(d => d.UserId, o => o.MapFrom(s => s.Id));
        // Role is stored as an integer and cast to GroupMemberRole; the request map below does the
        // same for State.
        CreateMap<GroupMember, GroupMemberVo>()
            .ForMember(d => d.Role, o => o.MapFrom(s => (GroupMemberRole)s.Role));
        CreateMap<GroupRequest, GroupNotificationVo>()
            .ForMember(d => d.State, o => o.MapFrom(s => (GroupRequestState)s.State));

        //消息
        CreateMap<Dtos.MessageBaseDto, Message>()
            .ForMember(d => d.MsgType, o => o.MapFrom(s => (sbyte)s.Type))
            .ForMember(d => d.ChatType, o => o.MapFrom(s => (sbyte)s.ChatType))
            .ForMember(d => d.ClientMsgId, o => o.MapFrom(s => s.MsgId))
            .ForMember(d => d.Sender, o => o.MapFrom(s => s.SenderId))
            .ForMember(d => d.Recipient, o => o.MapFrom(s => s.ReceiverId))
            .ForMember(d => d.Created, o => o.MapFrom(_ => DateTimeOffset.Now));
        // The event uses different member names from the entity (MessageContent, MsgSenderId,
        // MessageCreated and so on); the map after this one reverses every rename and cast, so an
        // event can be turned back into a Message.
        CreateMap<Message, MessageCreatedEvent>()
            .ForMember(d => d.ChatType, o => o.MapFrom(s => (ChatType)s.ChatType))
            .ForMember(d => d.MessageMsgType, o => o.MapFrom(s => (MessageMsgType)s.MsgType))
            .ForMember(d => d.State, o => o.MapFrom(s => (MessageState)s.State))
            .ForMember(d => d.MessageContent, o => o.MapFrom(s => s.Content))
            .ForMember(d => d.MsgSenderId, o => o.MapFrom(s => s.Sender))
            .ForMember(d => d.MsgRecipientId, o => o.MapFrom(s => s.Recipient))
            .ForMember(d => d.MessageCreated, o => o.MapFrom(s => s.Created));
        CreateMap<MessageCreatedEvent, Message>()
            .ForMember(d => d.ChatType, o => o.MapFrom(s => (sbyte)s.ChatType))
            .ForMember(d => d.MsgType, o => o.MapFrom(s => (sbyte)s.MessageMsgType))
            .ForMember(d => d.State, o => o.MapFrom(s => (sbyte)s.State))
            .ForMember(d => d.Content, o => o.MapFrom(s => s.MessageContent))
            .ForMember(d => d.Sender, o => o.MapFrom(s => s.MsgSenderId))
            .ForMember(d => d.Recipient, o => o.MapFrom(s => s.MsgRecipientId))
            .ForMember(d => d.Created, o => o.MapFrom(s => s.MessageCreated));
        // Recipient holds a user id or a group id depending on ChatType, so it is split in two: a
        // group message with Recipient 7 yields GroupId 7 and ReceiverUserId null, and a private
        // message gives the reverse.
        CreateMap<Message, MessageBaseVo>()
            .ForMember(d => d.Type, o => o.MapFrom(s => (MessageMsgType)s.MsgType))
            .ForMember(d => d.SenderId, o => o.MapFrom(s => s.Sender))
            .ForMember(d => d.ReceiverUserId, o => o.MapFrom(s => s.ChatType == (sbyte)ChatType.PRIVATE ? s.Recipient : (int?)null))
            .ForMember(d => d.GroupId, o => o.MapFrom(s => s.ChatType == (sbyte)ChatType.GROUP ? s.Recipient : (int?)null))
            .ForMember(d => d.Status, o => o.MapFrom(s => (MessageState)s.State))
            .ForMember(d => d.CreatedAt, o => o.MapFrom(s => s.Created));

        //上传
        CreateMap<Dtos.CreateUploadTaskDto, UploadTask>()
            .ForMember(d => d.Id, o => o.MapFrom(_ => Guid.NewGuid()))
            .ForMember(d => d.CreatedAt, o => o.MapFrom(_ => DateTimeOffset.UtcNow));
        // The client-facing view exposes the task's Guid under the name TaskId.
        CreateMap<UploadTask, CreateUploadTaskVo>()
            .ForMember(d => d.TaskId, o => o.MapFrom(s => s.Id));
        // Url receives the raw object name, not a full address; UrlTools.GetFullUrl turns a local
        // object name into a download address.
        CreateMap<UploadTask, FileMessageContentVo>()
            .ForMember(d => d.FileId, o => o.MapFrom(s => s.Id))
            .ForMember(d => d.Url, o => o.MapFrom(s => s.ObjectName))
            .ForMember(d => d.Provider, o => o.MapFrom(s => s.StorageProvider))
            .ForMember(d => d.Size, o => o.MapFrom(s => s.FileSize));
    }
}
