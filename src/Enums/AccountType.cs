namespace CynoTix.Enums
{
    /// <summary>
    /// Kind of portal user account. No code checks a particular value yet.
    /// </summary>
    public enum AccountType
    {
        Individual = 0,
        Business = 1
    }
}
