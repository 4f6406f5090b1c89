using CynoTix.RMSAPIS.Model.APIEnum;

namespace CynoTix.RMSAPIS.Model.ResponseDTO
{
    /// <summary>
    /// Envelope returned by every mobile API service: a status, a message and the data. A new
    /// envelope starts as InternalServerError, so a path that returns it untouched reports a
    /// failure.
    /// </summary>
    public class ResponseDTO<T>
    {
        public ResponseCode StatusCode { get; set; } = ResponseCode.InternalServerError;
        public string Message { get; set; }
        public T Data { get; set; }

        public void SetMessage(string message, ResponseCode code)
        {
            StatusCode = code;
            Message = message;
        }

        public void SetSuccess(string message)
        {
            SetMessage(message, ResponseCode.Success);
        }

        public void SetFailed(string message)
        {
            SetMessage(message, ResponseCode.InternalServerError);
        }

        public void SetNotFound(string message)
        {
            SetMessage(message, ResponseCode.NotFound);
        }

        public void SetUnAuthorized(string message)
        {
            SetMessage(message, ResponseCode.Unauthorized);
        }
    }
}
