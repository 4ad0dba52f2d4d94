/*
 * RabbitMQ host, port and credentials passed to AddRabbitMQ in MQConfig.
 */
namespace IM_API.Configs.Options;

public class RabbitMQOptions
{
    public string? Host { get; set; }
    public int Port { get; set; }
    public string? Username { get; set; }
    public string? Password { get; set; }
}
