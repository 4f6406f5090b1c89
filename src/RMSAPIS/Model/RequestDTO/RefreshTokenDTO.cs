namespace CynoTix.RMSAPIS.Model.RequestDTO
{
    /// <summary>
    /// In the request, the refresh token; in the response, the new access token.
    /// </summary>
    public class RefreshTokenDTO
    {
        public string Token { get; set; }
    }
}
