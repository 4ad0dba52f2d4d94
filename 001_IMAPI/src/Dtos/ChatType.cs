namespace IM_API.Dtos
{
    /// <summary>
    /// Members take default values, so single is 0 and group is 1.
    /// </summary>
    public enum ChatType
    {
        single,//单聊
        group//群聊
    }
}
