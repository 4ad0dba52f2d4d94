/*
 * Hands out the next sequence id for a stream key as a 64-bit number.
 */
namespace IM_API.Interface.Services
{
    public interface ISequenceIdService
    {
        Task<long> GetNextSquenceIdAsync(string streamKey);
    }
}
