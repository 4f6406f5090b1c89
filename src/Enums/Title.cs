namespace CynoTix.Enums
{
    /// <summary>
    /// Form of address. The numbers are stored in CustomerDetails.Title and match the profile
    /// form (1 = Mr, 2 = Mrs, 3 = Miss).
    /// </summary>
    public enum Title
    {
        Mr = 1,
        Mrs = 2,
        Miss = 3
    }
}
