/*
 * Domain event tagged "IM.FILES_UPLOAD_MERGE", carrying an upload task id, its parts, the chunk
 * count and a target object name.
 */
using IM_API.Dtos;

namespace IM_API.Domain.Events
{
    public record UploadMergeEvent : DomainEvent
    {
        public override string EventType => "IM.FILES_UPLOAD_MERGE";
        public Guid TaskId { get; init; }
        public List<UploadPartDto> Parts { get; init; }
        public int ChunckCount { get; set; }
        public string ObjectName { get; set; }
    }
}
