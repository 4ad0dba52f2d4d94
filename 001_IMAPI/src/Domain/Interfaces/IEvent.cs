namespace IM_API.Domain.Interfaces
{
    /// <summary>
    /// 领域事件标记接口
    /// </summary>
    public interface IEvent
    {
    }
}
