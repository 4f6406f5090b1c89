namespace CynoTix.RMSAPIS.Model.APIEnum
{
    /// <summary>
    /// Status carried in ResponseDTO&lt;T&gt;.StatusCode; the values are the matching HTTP status
    /// codes.
    /// </summary>
    public enum ResponseCode
    {
        Success = 200,
        NoContent = 204,
        BadRequest = 400,
        Unauthorized = 401,
        NotFound = 404,
        InternalServerError = 500
    }
}
