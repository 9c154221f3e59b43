/*
 * Asynchronous fetches for the More area: policy and terms text, square channels, other channels
 * and QnaModel entries.
 */
using CynoTo.Models.More;

namespace CynoTo.Services.More
{
    public interface IMoreService
    {
        Task<string> GetPolicy();

        Task<string> GetTerms();

        Task<List<SquareChannelsModel>> GetSquare();

        Task<List<ChannelModel>> GetOthers();

        Task<List<QnaModel>> GetQna();
    }
}
