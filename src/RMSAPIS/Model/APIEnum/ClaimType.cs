namespace CynoTix.RMSAPIS.Model.APIEnum
{
    /// <summary>
    /// Names of the claims carried by the mobile API tokens; the claim type is the member name
    /// (ClaimType.UserId.ToString() is "UserId").
    /// </summary>
    public enum ClaimType
    {
        UserId,
        UserType,
        AccountNumber
    }
}
