/*
 * Upload task states, numbered 0 to 3 in declared order, so Created is the default value.
 */
namespace IM_API.Models.Upload
{
    public enum UploadStatus
    {
        Created,
        Uploading,
        Completed,
        Aborted
    }
}
