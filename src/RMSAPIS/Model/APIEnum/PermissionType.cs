namespace CynoTix.RMSAPIS.Model.APIEnum
{
    /// <summary>
    /// Permission level of a mobile API user. It travels as its number in the UserType claim;
    /// Customer is 0, so a missing claim also reads as Customer.
    /// </summary>
    public enum PermissionType
    {
        Customer = 0
    }
}
