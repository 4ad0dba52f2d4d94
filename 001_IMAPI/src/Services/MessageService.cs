/*
 * Sends chat messages and pages through a conversation's message history. The send methods check
 * group membership or friendship, assign a per-stream sequence id and publish a
 * MessageCreatedEvent instead of saving; MakeMessageAsync is the separate insert path.
 * GetMessagesAsync reads a page from the caller's conversation stream by sequence-id cursor and
 * replaces file references with current file details. It returns the page oldest first, with
 * sender names and avatars filled in. HandleFileMessageContentAsync adds url, provider and size to
 * a file message's JSON content.
 */
using IM_API.Dtos;
using IM_API.Dtos.Message;
using IM_API.Models;
using IM_API.VOs.Message;
using IM_API.Exceptions;
using IM_API.Tools;
using AutoMapper;
using MassTransit;
using IM_API.Domain.Events;
using IM_API.Interface.Services;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using IM_API.Models.Upload;
using IM_API.VOs;
using IM_API.Dtos.User;
using UserInfoDto = IM_API.Dtos.User.UserInfoDto;

namespace IM_API.Services
{
    public class MessageService : IMessageSevice
    {
        private readonly ImContext _context;
        private readonly ILogger<MessageService> _logger;
        private readonly IMapper _mapper;
        private readonly IPublishEndpoint _endpoint;
        private readonly ISequenceIdService _sequenceIdService;
        private readonly IUserService _userService;
        private readonly IUploadTaskService _uploadService;
        private readonly IHttpContextAccessor _httpContextAccessor;
        public MessageService(ImContext context, ILogger<MessageService> logger, IMapper mapper,
                              IPublishEndpoint publishEndpoint, ISequenceIdService sequenceIdService,
                              IUserService userService, IUploadTaskService uploadTaskService,
                              IHttpContextAccessor httpContextAccessor)
        {
            _context = context;
            _logger = logger;
            _mapper = mapper;
            _endpoint = publishEndpoint;
            _sequenceIdService = sequenceIdService;
            _userService = userService;
            _uploadService = uploadTaskService;
            _httpContextAccessor = httpContextAccessor;
        }
        // 分页拉取消息
        public async Task<List<MessageBaseVo>> GetMessagesAsync(int userId, MessageQueryDto dto)
        {
            IQueryable<Message> queryable;
            
            // 1. 获取调用者的会话，其 StreamKey 即消息流
            Conversation? conversation = await _context.Conversations
                .FirstOrDefaultAsync(c => c.Id == dto.ConversationId && c.UserId == userId);
            // The conversation must belong to the caller. An unknown id, or one owned by another
            // user, yields an empty list rather than an error.
            if (conversation == null) return new List<MessageBaseVo>();

            // 2. 基础查询
            queryable = _context.Messages.IgnoreQueryFilters()
                                         .Where(x => x.StreamKey == conversation.StreamKey)
                                         .OrderByDescending(x => x.SequenceId)
                                         .AsNoTracking();

            // 3. 游标分页逻辑：Direction 0 取游标之后较新的消息，1 取游标之前较旧的消息；无游标取最新一页
            if (dto.Cursor != null)
            {
                // Older pages keep the descending order so Take picks the messages just below the
                // cursor; newer pages switch to ascending so Take picks those just above it. With
                // cursor 100 and Limit 20, Direction 1 gives 99 down to 80, and any other value
                // gives 101 up to 120.
                queryable = dto.Direction == 1
                    ? queryable.Where(m => m.SequenceId < dto.Cursor)
                    : queryable.Where(m => m.SequenceId > dto.Cursor).OrderBy(m => m.SequenceId);
            }
           
            // 5. 执行分页查询
            List<MessageBaseVo> list = await _mapper.ProjectTo<MessageBaseVo>(queryable.Take(dto.Limit))
                                                        .ToListAsync();
            
            // 6. 数据清洗与链路复原 (反序列化 JSON 内容并转回 VO)
            List<MessageBaseVo> data = new List<MessageBaseVo>();
            foreach (MessageBaseVo item in list)
            {
                string con = item.Content ?? "";
                // Non-text content is parsed as JSON. If it has a fileId, the content is replaced
                // by the upload task's file details, and a fileId with no matching task drops the
                // message from the page. Any parse or lookup failure keeps the message with empty
                // content.
                if (item.Type != MessageMsgType.Text)
                    try
                    {
                        dynamic obj = JsonConvert.DeserializeObject<dynamic>(con);
                        if (obj.fileId != null)
                        {
                            Guid fileId = Guid.Parse(obj.fileId.ToString());
                            UploadTask file = await _uploadService.GetTaskAsync(fileId);
                            if (file == null) continue; 
                            con = JsonConvert.SerializeObject(_mapper.Map<FileMessageContentVo>(file));
                        }
                    }
                    catch(Exception e)
                    {
                        _logger.LogError(e, "消息文件链路复原失败");
                        con = "";
                    }
                data.Add(new MessageBaseVo
                {
                    DisplayName = item.DisplayName,
                    GroupId = item.GroupId,
                    SequenceId = item.SequenceId,
                    Id = item.Id,
                    Status = item.Status,
                    ReceiverUserId = item.ReceiverUserId,
                    RefMessageId = item.RefMessageId,
                    SenderAvatar = item.SenderAvatar,
                    SenderId = item.SenderId,
                    Type = item.Type,
                    CreatedAt = item.CreatedAt,
                    Content = con
                });
            }
            // 7. 排序
            data = data.OrderBy(d => d.SequenceId).ToList();
            // After the page is re-sorted ascending, the distinct sender ids are looked up in one
            // call and indexed by id for the loop below.
            List<int> userIds = data.Select(s => s.SenderId).Distinct().ToList();
            List<UserInfoDto> users = await _userService.GetUserInfoListAsync(userIds);
            Dictionary<int, UserInfoDto> userDic = users.ToDictionary(x => x.Id, x => x);
            // Avatars are expanded to full URLs using the current request's scheme and host, so
            // this method expects an HTTP request context.
            HttpRequest? request = _httpContextAccessor.HttpContext?.Request;
            string scheme = request.Scheme;
            string host = request.Host.Value; 
            string baseUrl = $"{scheme}://{host}";
            foreach (MessageBaseVo item in data)
            {
                item.SenderName = userDic.GetValueOrDefault(item.SenderId).Username;
                item.SenderAvatar = UrlTools.GetFullUrl(userDic.GetValueOrDefault(item.SenderId).Avatar, null, baseUrl);
            }
            return data;
        }
        // 信息入库
        public async Task MakeMessageAsync(Message message)
        {
            // The send methods below only publish an event; this method is the one that adds a
            // message row and saves it.
            _context.Messages.Add(message);
            await _context.SaveChangesAsync();
        }
        // 群聊消息发送
        public async Task<MessageBaseVo> SendGroupMessageAsync(int senderId, int groupId, MessageBaseDto dto)
        {
            // Group existence is checked before membership, so a missing group reports
            // GROUP_NOT_FOUND rather than NO_GROUP_PERMISSION.
            var isExist = await _context.Groups.AnyAsync(x => x.Id == groupId);
            if (!isExist) throw new BaseException(CodeDefine.GROUP_NOT_FOUND);
            var isMember = await _context.GroupMembers.AnyAsync(x => x.GroupId == groupId && x.UserId == senderId);
            if (!isMember) throw new BaseException(CodeDefine.NO_GROUP_PERMISSION);
            var message = _mapper.Map<Message>(dto);
            message.Sender = senderId;
            message.Recipient = groupId;
            message.StreamKey = StreamKeyBuilder.Group(groupId);
            // Sequence ids are allocated per stream key. They give the ordering and the cursor
            // values that GetMessagesAsync pages by.
            message.SequenceId = await _sequenceIdService.GetNextSquenceIdAsync(message.StreamKey);
            // The message is not saved here. It is mapped to MessageCreatedEvent, tagged with the
            // request's base URL and published, and the returned VO is built from the unsaved
            // entity.
            var publishData = _mapper.Map<MessageCreatedEvent>(message);
            HttpRequest request = _httpContextAccessor.HttpContext?.Request;
            publishData.BaseUrl = $"{request.Scheme}://{request.Host}";
            await _endpoint.Publish(publishData);
            return _mapper.Map<MessageBaseVo>(message);
        }
        // 个人消息发送
        public async Task<MessageBaseVo> SendPrivateMessageAsync(int senderId, int receiverId, MessageBaseDto dto)
        {
            // Only the friend row from sender to receiver is checked.
            var isExist = await _context.Friends.AnyAsync(x => x.UserId == senderId && x.FriendId == receiverId);
            if (!isExist) throw new BaseException(CodeDefine.FRIEND_RELATION_NOT_FOUND);
            var message = _mapper.Map<Message>(dto);
            message.Sender = senderId;
            message.Recipient = receiverId;
            // The stream key is built from the sender and receiver ids, and the sequence id is
            // drawn from that stream, just as for groups.
            message.StreamKey = StreamKeyBuilder.Private(senderId, receiverId);
            message.SequenceId = await _sequenceIdService.GetNextSquenceIdAsync(message.StreamKey);
            var publishData = _mapper.Map<MessageCreatedEvent>(message);
            HttpRequest request = _httpContextAccessor.HttpContext?.Request;
            publishData.BaseUrl = $"{request.Scheme}://{request.Host}";
            await _endpoint.Publish(publishData);
            return _mapper.Map<MessageBaseVo>(message);
        }
        /// <summary>
        /// The unread, mark-read and recall operations are not implemented here and throw
        /// NotSupportedException on every call.
        /// </summary>
        public Task<int> GetUnreadCountAsync(int userId)
        {
            throw new NotSupportedException();
        }
        public Task<List<MessageBaseDto>> GetUnreadMessagesAsync(int userId)
        {
            throw new NotSupportedException();
        }
        public Task<bool> MarkAsReadAsync(int userId, long messageId)
        {
            throw new NotSupportedException();
        }
        public Task<bool> MarkConversationAsReadAsync(int userId, int? userBId, int? groupId)
        {
            throw new NotSupportedException();
        }
        public Task<bool> RecallMessageAsync(int userId, int messageId)
        {
            throw new NotSupportedException();
        }
        // 文件消息处理，将fileId转为对象链接
        public async Task<MessageBaseDto> HandleFileMessageContentAsync(MessageBaseDto dto)
        {
            // Text messages pass through untouched. Every other type must carry a JSON object with
            // a fileId, or PARAMETER_ERROR is raised.
            if (dto.Type == MessageMsgType.Text)
            {
                return dto;
            }
            var dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(dto.Content);
            if (dic == null || !dic.TryGetValue("fileId", out var fileIdObj))
                throw new BaseException(CodeDefine.PARAMETER_ERROR);
            // new Guid throws FormatException when fileId is not a valid GUID string, and an
            // unknown id raises FILE_NOT_FOUND.
            UploadTask? fileInfo = await _uploadService.GetTaskAsync(new Guid(fileIdObj.ToString()));
            if (fileInfo == null)
            {
                throw new BaseException(CodeDefine.FILE_NOT_FOUND);
            }
            // Adds url, provider and size while keeping the other keys. url is the stored object
            // name, not a full URL, so content holding only fileId comes back with those three
            // fields added.
            dic["url"] = fileInfo.ObjectName;
            dic["provider"] = fileInfo.StorageProvider;
            dic["size"] = fileInfo.FileSize;
            dto.Content = JsonConvert.SerializeObject(dic);
            return dto;
        }
    }
}
