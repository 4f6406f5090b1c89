/*
 * Normalizes a date-of-birth string to yyyy-MM-dd, builds a PNG QR code for an EasyPay payment
 * link as a data URI, and writes an uploaded image to disk under a generated name. The three
 * methods share no state; they read only the static values in CommonVariables, the EasyPay URL
 * prefix and the image folder.
 */
using System.Globalization;
using QRCoder;
using Microsoft.AspNetCore.Http;
using System.Security.Claims;
using System.Text.Json;
using CynoTix.RMSAPIS.Model.APIEnum;

namespace CynoTix.RMSAPIS.CommonLogic
{
    public class BAL
    {
        public static string FormatDOB(string dateOfBirth)
        {

            DateTime parsedDob;
            string formattedDob = string.Empty;
            string dob = dateOfBirth ?? "";

            // The four formats are tried in order under the invariant culture, so "03/04/2001"
            // matches dd/MM/yyyy first and becomes "2001-04-03", not March 4. Input matching no
            // format, including null (turned into "" above), returns "".
            if (DateTime.TryParseExact(dob, new[] { "dd/MM/yyyy", "MM-dd-yyyy", "MM/dd/yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDob))
            {
                formattedDob = parsedDob.ToString("yyyy-MM-dd");
            }
            else
            {
                formattedDob = string.Empty;
            }
            return formattedDob;
        }




        public static string GenerateQRCodeAsBase64(string accountNumber, string amount)
        {

            // Construct the URL
            string url = $"{CommonVariables.EasyPayUrl}={accountNumber}&a={amount}";

            using (var qrGenerator = new QRCodeGenerator())
            {
                // ECC level Q keeps the code readable with about a quarter of it damaged, at the
                // cost of a denser image.
                var qrCodeData = qrGenerator.CreateQrCode(url, QRCodeGenerator.ECCLevel.Q);

                using (var qrCode = new PngByteQRCode(qrCodeData))
                {
                    // 20 is the pixel size of each QR module, which sets the PNG's dimensions.
                    byte[] qrCodeBytes = qrCode.GetGraphic(20);
                    return "data:image/png;base64," + Convert.ToBase64String(qrCodeBytes);
                }
            }
        }

        public static async Task<string> SaveImageAsync(IFormFile file)
        {
            try
            {
                var folderPath = CommonVariables.ImagePath;
                // A new GUID name keeps uploads from overwriting each other; only the extension
                // comes from the client's file name.
                var fileName = $"{Guid.NewGuid()}{Path.GetExtension(file.FileName)}";
                var filePath = Path.Combine(folderPath, fileName);


                using (var stream = new FileStream(filePath, FileMode.Create))
                {
                    await file.CopyToAsync(stream);
                    // Returns the web path under /AppImages/, not the disk path that was written.
                    return "/AppImages/" + fileName;
                }
            }
            catch (Exception)
            {
                // A failed save goes to the caller, whose catch reports it; no path is returned for it.
                throw;
            }
        }

    }
}
