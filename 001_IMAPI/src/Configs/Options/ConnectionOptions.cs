/*
 * Optional connection strings for the default database and Redis.
 */
namespace IM_API.Configs.Options;

public class ConnectionOptions
{
    public string? DefaultConnection { get; set; }
    public string? Redis { get; set; }
}
