/*
 * Response contract of error code, error text and key value, filled by each authentication step.
 */
using System;

namespace BraleVo.Models
{
    public interface IWebServiceResponse
    {
        int ErrorCode { get; set; }
        string ErrorDescription { get; set; }
        string Value { get; set; }
        void SetException(IWebServiceException Exception);
    }
}
