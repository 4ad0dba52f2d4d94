/*
 * Upload settings: the default storage name and the chunk size.
 */
namespace IM_API.Configs.Options;


public class FileUploadOptions
{
    public string DefaultStorage { get; set; }
    public int ChunkSize { get; set; }
}
