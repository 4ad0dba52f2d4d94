/*
 * Builds a unique storage object name from an upload's content type, file name and user id.
 */
namespace IM_API.Tools
{
    /// <summary>
    /// 生成对象名所需的文件信息
    /// </summary>
    public class ObjectNameContext
    {
        public string ContentType { get; set; } = null!;
        public string FileName { get; set; } = null!;
        public int UserId { get; set; }
    }

    /// <summary>
    /// 存储对象名：{类型}/{用户id}/{日期}/{随机名}{扩展名}
    /// </summary>
    public static class ObjectNameGenerator
    {
        public static string Generate(ObjectNameContext context)
        {
            // Only the MIME part before the slash is kept, and a blank one becomes file. Example:
            // image/png, photo.png and user 12 give image/12/{UTC yyyyMMdd}/{32 hex digits}.png.
            var type = context.ContentType?.Split('/')[0];
            if (string.IsNullOrWhiteSpace(type)) type = "file";
            var ext = Path.GetExtension(context.FileName ?? "");
            return $"{type}/{context.UserId}/{DateTime.UtcNow:yyyyMMdd}/{Guid.NewGuid():N}{ext}";
        }
    }
}
