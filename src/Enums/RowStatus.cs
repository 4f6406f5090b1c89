namespace CynoTix.Enums
{
    /// <summary>
    /// Soft-delete state of a row. Member names are lower case as used by the chat code.
    /// </summary>
    public enum RowStatus
    {
        inactive = 0,
        active = 1,
        deleted = 2
    }
}
