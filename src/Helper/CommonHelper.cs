/*
 * Shared helpers for one-time codes, uploaded-file storage, payment-status labels, customer phone
 * lookup and audit logging. The database helpers use the caller's ApplicationDbContext instead of
 * creating one, and file saving expects the target directory to exist, which EnsureDirectoryExists
 * can ensure beforehand.
 */
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;

namespace CynoTix.Helper
{
    public class CommonHelper
    {
        /// <summary>
        /// Draws four digits with a cryptographic generator; GetInt32's upper bound is exclusive,
        /// so indexes run 0 to 9, and leading zeros are kept, e.g. "0473".
        /// </summary>
        public string Generatenewotp()
        {
            string Otpvalue = string.Empty;

            string[] list = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", };
            for (int i = 0; i < 4; i++)
            {
                Otpvalue += list[RandomNumberGenerator.GetInt32(0, list.Length)];
            }
            return Otpvalue;
        }

        public static async Task<string> SaveUploadedFileAsync(IFormFile? file, string uploadDir)
        {
            // A null file returns null and writes nothing.
            if (file == null) return null;

            // Generate a unique file name
            string fileName = $"{Guid.NewGuid()}_{Path.GetFileName(file.FileName)}";
            // FileMode.Create would overwrite an existing file, but the GUID prefix keeps two
            // uploads named report.pdf apart; the caller gets back this full path, not just the
            // file name.
            string filePath = Path.Combine(uploadDir, fileName);

            using (var stream = new FileStream(filePath, FileMode.Create))
            {
                await file.CopyToAsync(stream);
            }

            return filePath; // Save this path to the database
        }




        public static void EnsureDirectoryExists(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }


        /// <summary>
        /// Maps the four listed statuses to display text; any other value gives an empty string.
        /// </summary>
        public static string GetStatus(PaymentStatus paymentStatus)
        {
            string statusName = string.Empty;
            try
            {

                switch (paymentStatus)
                {
                    case PaymentStatus.paymentSuccess:
                        statusName = "Success";
                        break;
                    case PaymentStatus.paymentFailed:
                        statusName = "Failed";
                        break;
                    case PaymentStatus.paymentDeclient:
                        statusName = "Declined";
                        break;
                    case PaymentStatus.paymentPending:
                        statusName = "Pending";
                        break;
                    default:
                        statusName = string.Empty;
                        break;


                }

            }
            catch (Exception)
            {
                return statusName;
            }
            return statusName;
        }


        /// <summary>
        /// Only the phone column is queried, not the whole customer row.
        /// </summary>
        public static async Task<string?> GetUserPhoneNumberAsync(ApplicationDbContext context, int userId)
        {



            // Query the customer by ID and select the phone number
            return await context.CustomerDetail
                .Where(u => u.Id == userId) // Filter customers by Id
                .Select(u => u.PhoneNumber)  // Select PhoneNumber
                .FirstOrDefaultAsync();     // Get the first match or null if none
        }
        public static async Task SaveLogAsync(
        ApplicationDbContext _db,
        int userId,
         int changeStatus,
             string comment,
        int formId,
        int customerUserId,
        string customerRefNo,
        bool isSendSms,
        bool isSmsSent)
        {
            LogHistories log = new LogHistories();
            log.UserId = userId;
            log.ChangeStatus = changeStatus;
            log.Comment = comment;
            log.FormId = formId;
            log.CustomerUserId = customerUserId;
            log.CustomerRefNo = customerRefNo;
            log.IsSendSms = isSendSms;
            // CreatedAt is UTC, unlike entities such as AccountDetails that default to local time.
            log.CreatedAt = DateTime.UtcNow;
            log.IsSmsSent = isSmsSent;

            // SaveChangesAsync commits every pending change tracked by _db, not only this log row,
            // so a caller's other unsaved edits are saved here too.
            _db.logHistories.Add(log);
            await _db.SaveChangesAsync();
        }

    }
}
