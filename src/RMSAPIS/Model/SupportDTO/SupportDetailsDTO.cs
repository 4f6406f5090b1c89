namespace CynoTix.RMSAPIS.Model.SupportDTO
{
    /// <summary>
    /// The user's issue tickets and meter-reading forms. Both lists start empty.
    /// </summary>
    public class SupportDetailsDTO
    {
        public List<InitList> SupportLists { get; set; } = new List<InitList>();
        public List<InitList> MeterForms { get; set; } = new List<InitList>();
    }
}
