using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.SecurityDTO;

namespace CynoTix.RMSAPIS.Security
{
    /// <summary>
    /// Issues the mobile API's access and refresh JWTs (HMAC-SHA256) and validates refresh tokens.
    /// Settings come from the "Jwt" section: Key (at least 32 bytes), Issuer, Audience,
    /// AccessTokenMinutes (default 60) and RefreshTokenDays (default 7).
    /// </summary>
    public class JWTManagerRepository
    {
        /// <summary>
        /// Claim that tells the two tokens apart; its value is AccessTokenType or RefreshTokenType.
        /// </summary>
        private const string TokenTypeClaim = "TokenType";
        private const string AccessTokenType = "Access";
        private const string RefreshTokenType = "Refresh";

        private readonly string _issuer;
        private readonly string _audience;
        private readonly SymmetricSecurityKey _signingKey;
        private readonly int _accessTokenMinutes;
        private readonly int _refreshTokenDays;

        public JWTManagerRepository(IConfiguration configuration)
        {
            var section = configuration.GetSection("Jwt");
            _issuer = section["Issuer"];
            _audience = section["Audience"];
            _signingKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(section["Key"]));
            _accessTokenMinutes = int.TryParse(section["AccessTokenMinutes"], out var minutes) ? minutes : 60;
            _refreshTokenDays = int.TryParse(section["RefreshTokenDays"], out var days) ? days : 7;
        }

        /// <summary>
        /// Makes an access token and a refresh token for the user. Both carry the claims UserId,
        /// AccountNumber and UserType (the number of the permission type, as BaseController reads
        /// it), the user type as role, and TokenType.
        /// </summary>
        public TokensDTO GenerateTokens(PermissionType permissionType, UserType userType, int userId, string accountNumber)
        {
            var now = DateTime.UtcNow;

            return new TokensDTO
            {
                AccessToken = CreateToken(permissionType, userType, userId, accountNumber, AccessTokenType,
                    now, now.AddMinutes(_accessTokenMinutes)),
                RefreshToken = CreateToken(permissionType, userType, userId, accountNumber, RefreshTokenType,
                    now, now.AddDays(_refreshTokenDays))
            };
        }

        /// <summary>
        /// Checks the signature, issuer, audience and lifetime of a refresh token and answers its
        /// principal; answers null when the token is invalid, expired or an access token.
        /// </summary>
        public ClaimsPrincipal ValidateRefreshToken(string token)
        {
            try
            {
                var principal = new JwtSecurityTokenHandler { MapInboundClaims = false }.ValidateToken(token, new TokenValidationParameters
                {
                    ValidIssuer = _issuer,
                    ValidAudience = _audience,
                    IssuerSigningKey = _signingKey
                }, out _);
                return principal.FindFirst(TokenTypeClaim)?.Value == RefreshTokenType ? principal : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private TokenDTO CreateToken(PermissionType permissionType, UserType userType, int userId, string accountNumber,
            string tokenType, DateTime notBefore, DateTime expires)
        {
            var claims = new List<Claim>
            {
                new Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString()),
                new Claim(ClaimType.UserId.ToString(), userId.ToString(CultureInfo.InvariantCulture)),
                new Claim(ClaimType.AccountNumber.ToString(), accountNumber ?? string.Empty),
                new Claim(ClaimType.UserType.ToString(), ((int)permissionType).ToString(CultureInfo.InvariantCulture)),
                new Claim(ClaimTypes.Role, userType.ToString()),
                new Claim(TokenTypeClaim, tokenType)
            };

            var credentials = new SigningCredentials(_signingKey, SecurityAlgorithms.HmacSha256);
            var jwt = new JwtSecurityToken(_issuer, _audience, claims, notBefore, expires, credentials);

            return new TokenDTO
            {
                Token = new JwtSecurityTokenHandler().WriteToken(jwt)
            };
        }
    }
}
