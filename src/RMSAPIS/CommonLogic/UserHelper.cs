/*
 * Holds shared constants and the image folder setting, plus claim readers for the signed-in user.
 * GetLoggedInUserClaimOrZero is the reader used by GetUserId and by the controllers' base class:
 * it looks up a claim by the ClaimType enum name and falls back to "0" when the claim is missing
 * or empty.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using CynoTix.RMSAPIS.Model.APIEnum;

namespace CynoTix.RMSAPIS.CommonLogic;

public class CommonVariables
{
    public const string GlobalKey = "YOUR_GLOBAL_KEY";
    public const string EasyPayUrl = "https://www.easypay.co.za/ReA?b";
    public const string Terms = "wwwroot/MobileTerms/terms.html";
    /// <summary>
    /// Unlike the constants, this can be reassigned at runtime; SaveImageAsync writes uploads here.
    /// </summary>
    public static string ImagePath { get; set; } = "C:/RmsApp/ImagesRepository/";
}
public static class UserHelper
{
    public static string? GetUserId(IHttpContextAccessor httpContextAccessor)
    {
        if (httpContextAccessor.HttpContext is null)
        {
            return null;
        }
        var principal = httpContextAccessor.HttpContext.User;
        // Gives "" when there is no principal and "0" when the user id claim is absent, so a
        // present context never yields null.
        string? userId = (principal?.GetLoggedInUserClaimOrZero(ClaimType.UserId) ?? "");
        if (userId != null)
        {
            return userId;
        }
        return null;
    }

    public static Uri GetBaseUri(IHttpContextAccessor? httpContextAccessor)
    {
        return new Uri($"https://{httpContextAccessor?.HttpContext?.Request.Host}");
    }

    public static string GetLoggedInUserClaim(this ClaimsPrincipal principal, ClaimType claimType)
    {
        if (principal == null)
            throw new ArgumentNullException(nameof(principal));
        // A missing or empty claim gives "--"; any other value comes back lower-cased.
        if (string.IsNullOrEmpty(principal.FindFirstValue(claimType.ToString())))
            return "--";
        return principal.FindFirstValue(claimType.ToString()).ToLower();
    }

    public static string GetLoggedInUserClaimOrZero(this ClaimsPrincipal principal, ClaimType claimType)
    {
        if (string.IsNullOrEmpty(principal.FindFirstValue(claimType.ToString())))
            return "0";
        return principal.FindFirstValue(claimType.ToString());
    }


}
