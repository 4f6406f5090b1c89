namespace CynoTix.Enums
{
    /// <summary>
    /// Numeric values are compared with the HTTP-like codes the services return (200 for
    /// success), so keep them fixed.
    /// </summary>
    public enum ResponseStatus
    {
        Success = 200,
        BadRequest = 400,
        InternalServerError = 500
    }
}
