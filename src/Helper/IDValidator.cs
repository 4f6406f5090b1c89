using System.Globalization;

namespace CynoTix.Helper
{
    public class IDValidator
    {
        /// <summary>
        /// Expects 13 digits: YYMMDD, then further digits, with the 11th marking citizenship and
        /// the 13th a Luhn check digit. dateOfBirth is set once the date parses, even if the later
        /// checks then return false.
        /// </summary>
        public static bool IsValidSAID(string? idNumber, out DateTime? dateOfBirth)
        {
            dateOfBirth = null;

            // Ensure the ID number is exactly 13 characters long and numeric
            if (string.IsNullOrWhiteSpace(idNumber) || idNumber.Length != 13 || !idNumber.All(char.IsDigit))
            {
                return false;
            }

            // Extract components
            string yearMonthDayPart = idNumber.Substring(0, 6); // YYMMDD
            dateOfBirth = ParseDateOfBirth(yearMonthDayPart);

            // Validate the date of birth part
            if (!dateOfBirth.HasValue)
            {
                return false; // Invalid date of birth
            }

            // Check if the 11th digit indicates citizenship correctly
            char citizenshipIndicator = idNumber[10];
            // Index 10 is the 11th digit. Only 0 or 1 is accepted.
            if (citizenshipIndicator != '0' && citizenshipIndicator != '1')
            {
                return false; // Invalid citizenship indicator
            }

            // Validate the ID number's checksum using the Luhn algorithm
            return IsValidLuhn(idNumber);
        }

        private static DateTime? ParseDateOfBirth(string dob)
        {
            // Adjust the year for centuries (00-99 -> 1900-2099)
            string centuryPrefix = int.Parse(dob.Substring(0, 2)) <= DateTime.Today.Year % 100 ? "20" : "19";
            // A year not after the current two-digit year becomes 20xx, a later one 19xx. For example,
            // "050101" gives 2005-01-01, "210101" gives 2021-01-01 and "850101" gives 1985-01-01.
            string fullDate = centuryPrefix + dob;

            // Exact parsing rejects impossible dates such as month 13 or 30 February, and accepts
            // 29 February only in leap years.
            if (DateTime.TryParseExact(fullDate, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Starting from the rightmost digit, every second digit is doubled, and 9 is subtracted
        /// when the result exceeds 9 (e.g. 7 gives 14, which gives 5). The number is valid when the
        /// total is a multiple of 10.
        /// </summary>
        private static bool IsValidLuhn(string number)
        {
            int sum = 0;
            bool doubleDigit = false;

            for (int i = number.Length - 1; i >= 0; i--)
            {
                int digit = number[i] - '0';

                if (doubleDigit)
                {
                    digit *= 2;
                    if (digit > 9)
                    {
                        digit -= 9;
                    }
                }

                sum += digit;
                doubleDigit = !doubleDigit;
            }

            return sum % 10 == 0;
        }
    }
}
