namespace CynoTix.RMSAPIS.Model.SecurityDTO
{
    /// <summary>
    /// One signed JWT.
    /// </summary>
    public class TokenDTO
    {
        public string Token { get; set; } = string.Empty;
    }
}
