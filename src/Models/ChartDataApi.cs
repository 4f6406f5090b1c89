/*
 * Plain data holders for chart output: ChartData pairs a text label with an integer value, and the
 * two export models carry a count with a contact's name, account number, phone and email, the
 * monthly one adding a bill month kept as a string.
 */
namespace CynoTix.Models
{
    public class ChartData
    {
        public string Label { get; set; } = string.Empty;
        public int Value { get; set; }
    }

    public class ExportChartModel
    {
        public int Count { get; set; }
        public string Name { get; set; } = string.Empty;
        public string AccountNumber { get; set; } = string.Empty;
        public string PhoneNumber { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
    }

    public class ExportChartMonthlyModel
    {
        public int Count { get; set; }
        public string Name { get; set; } = string.Empty;
        public string AccountNumber { get; set; } = string.Empty;
        public string PhoneNumber { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string BillMonth { get; set; } = string.Empty;
    }
}
