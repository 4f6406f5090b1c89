namespace CynoTix.RMSAPIS.Model.APIEnum
{
    /// <summary>
    /// Kind of meter a meter-reading form is about.
    /// </summary>
    public enum Meters
    {
        Water,
        Electricity
    }
}
