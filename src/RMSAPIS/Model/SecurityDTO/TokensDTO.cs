namespace CynoTix.RMSAPIS.Model.SecurityDTO
{
    /// <summary>
    /// The access and refresh tokens issued together by JWTManagerRepository.GenerateTokens.
    /// </summary>
    public class TokensDTO
    {
        public TokenDTO AccessToken { get; set; }
        public TokenDTO RefreshToken { get; set; }
    }
}
