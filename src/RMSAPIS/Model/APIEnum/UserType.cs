namespace CynoTix.RMSAPIS.Model.APIEnum
{
    /// <summary>
    /// Kind of mobile API user.
    /// </summary>
    public enum UserType
    {
        Customer = 0
    }
}
