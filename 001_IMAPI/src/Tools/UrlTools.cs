/*
 * Turns stored object names into download addresses, both on their own and inside JSON
 * file-message content.
 */
using System.Text.Json.Nodes;

namespace IM_API.Tools
{
    /// <summary>
    /// 存储对象名与可访问URL的转换
    /// </summary>
    public static class UrlTools
    {
        /// <summary>
        /// 本地存储的对象在 {baseUrl}/uploads/files/ 下提供下载；已是绝对地址或其他提供商的原样返回
        /// </summary>
        public static string GetFullUrl(string objectName, string provider, string baseUrl)
        {
            // Slashes are trimmed on both sides of the join, so a base ending in a slash plus
            // object /a/b.png gives base/uploads/files/a/b.png with single separators.
            if (string.IsNullOrEmpty(objectName) || provider != "Local"
                || Uri.IsWellFormedUriString(objectName, UriKind.Absolute))
                return objectName;
            return $"{baseUrl.TrimEnd('/')}/uploads/files/{objectName.TrimStart('/')}";
        }

        /// <summary>
        /// 文件消息内容 {"url","provider",...} 中的 url 转为绝对地址；不是这种内容的原样返回
        /// </summary>
        public static string ProcessMessageUrl(string content, string baseUrl)
        {
            try
            {
                // Content that is not a JSON object, or that lacks a scalar url, is returned
                // unchanged; null or invalid text throws JsonException and also returns the
                // content.
                if (JsonNode.Parse(content ?? "") is not JsonObject obj
                    || obj["url"] is not JsonValue url) return content;
                obj["url"] = GetFullUrl(url.ToString(), obj["provider"]?.ToString(), baseUrl);
                return obj.ToJsonString();
            }
            catch (System.Text.Json.JsonException)
            {
                return content;
            }
        }
    }
}
