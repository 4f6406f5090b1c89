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
    /// Settings come from the "Jwt" section: Key (at least 32 bytes), Issuer and Audience are
    /// required; AccessTokenMinutes (default 60) and RefreshTokenDays (default 7) are optional.
    /// </summary>
    public class JWTManagerRepository
    {
        public const string SectionName = "Jwt";
        public const int DefaultAccessTokenMinutes = 60;
        public const int DefaultRefreshTokenDays = 7;

        /// <summary>
        /// Claim that tells the two tokens apart; its value is AccessTokenType or RefreshTokenType.
        /// </summary>
        public const string TokenTypeClaim = "TokenType";
        public const string AccessTokenType = "Access";
        public const string RefreshTokenType = "Refresh";

        private const int MinimumKeyBytes = 32;

        private readonly string _issuer;
        private readonly string _audience;
        private readonly SymmetricSecurityKey _signingKey;
        private readonly int _accessTokenMinutes;
        private readonly int _refreshTokenDays;

        public JWTManagerRepository(IConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            var section = configuration.GetSection(SectionName);

            var key = section["Key"];
            if (string.IsNullOrWhiteSpace(key))
                throw new InvalidOperationException($"The setting {SectionName}:Key is missing.");

            var keyBytes = Encoding.UTF8.GetBytes(key);
            if (keyBytes.Length < MinimumKeyBytes)
                throw new InvalidOperationException($"The setting {SectionName}:Key must be at least {MinimumKeyBytes} bytes long for HMAC-SHA256.");

            _issuer = section["Issuer"];
            if (string.IsNullOrWhiteSpace(_issuer))
                throw new InvalidOperationException($"The setting {SectionName}:Issuer is missing.");

            _audience = section["Audience"];
            if (string.IsNullOrWhiteSpace(_audience))
                throw new InvalidOperationException($"The setting {SectionName}:Audience is missing.");

            _signingKey = new SymmetricSecurityKey(keyBytes);
            _accessTokenMinutes = ReadPositiveInt(section["AccessTokenMinutes"], DefaultAccessTokenMinutes);
            _refreshTokenDays = ReadPositiveInt(section["RefreshTokenDays"], DefaultRefreshTokenDays);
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
            if (string.IsNullOrWhiteSpace(token))
                return null;

            var handler = new JwtSecurityTokenHandler { MapInboundClaims = false };

            try
            {
                var principal = handler.ValidateToken(token, GetTokenValidationParameters(), out _);

                if (principal.FindFirst(TokenTypeClaim)?.Value != RefreshTokenType)
                    return null;

                return principal;
            }
            catch (SecurityTokenException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Validation parameters that match the tokens this class issues (HS256 only, issuer,
        /// audience, signing key and lifetime checked), for example for the JwtBearer scheme.
        /// </summary>
        public TokenValidationParameters GetTokenValidationParameters()
        {
            return new TokenValidationParameters
            {
                ValidateIssuer = true,
                ValidIssuer = _issuer,
                ValidateAudience = true,
                ValidAudience = _audience,
                ValidateIssuerSigningKey = true,
                IssuerSigningKey = _signingKey,
                ValidAlgorithms = new[] { SecurityAlgorithms.HmacSha256 },
                ValidateLifetime = true,
                RequireExpirationTime = true,
                RequireSignedTokens = true
            };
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

        private static int ReadPositiveInt(string value, int defaultValue)
        {
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) && result > 0)
                return result;
            return defaultValue;
        }
    }
}
