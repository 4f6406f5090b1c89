namespace CynoTix.Enums
{
    /// <summary>
    /// Processing state of a service application form. New forms are saved as Submitted.
    /// </summary>
    public enum ApplicationStatus
    {
        Draft = 0,
        Submitted = 1,
        Approved = 2,
        Rejected = 3
    }
}
