/*
 * Data shapes that HomeController returns as JSON or passes to views, nested in CommonDTO so
 * callers can use them unqualified through a using static import.
 */
namespace TelreTix.Models.DTOs
{
    public class CommonDTO
    {
        public class ApiResponse
        {
            public int Code { get; set; }
            public string Message { get; set; } = string.Empty;
        }

        public class StatementViewModel
        {
            /// <summary>
            /// Defaults to an empty list, so a view can loop over it without a null check.
            /// </summary>
            public List<double> BillMonth { get; set; } = new List<double>();
            public string AccountNumber { get; set; } = string.Empty;
            public string ContactDetails { get; set; } = string.Empty;
        }

        public class ResponseModel
        {
            public int Code { get; set; }
            public string Msg { get; set; } = string.Empty;
        }

        public class TermsConditionModel : ResponseModel
        {
            /// <summary>
            /// Unlike the other strings here, these two have no default and stay null until set.
            /// </summary>
            public string Account { get; set; }
            public string Contact { get; set; }
        }
    }
}
