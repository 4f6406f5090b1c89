namespace CynoTix.Enums
{
    /// <summary>
    /// Role of a CustomerDetails row. Customer must stay 0: customers are created without setting
    /// the role.
    /// </summary>
    public enum UserRole
    {
        Customer = 0,
        Admin = 1,
        Helpdesk = 2
    }
}
