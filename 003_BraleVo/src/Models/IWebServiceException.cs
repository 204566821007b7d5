/*
 * Error code and message that a response copies in when authentication fails.
 */
namespace BraleVo.Models
{
    public interface IWebServiceException
    {
        int ErrorCode { get; }
        string Message { get; }
    }
}
