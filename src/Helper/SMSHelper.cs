/*
 * Sends one SMS by posting an XML submit request to a fixed HTTP endpoint, and reports whether the
 * server answered with a success status.
 */
namespace CynoTix.Helper
{
    public class SMSHelper
    {
        public static string Url = "https://micro.taulite.co.za/api/sms/http2sms/client";

        /// <summary>
        /// Returns false without a request for null or empty input, false for a non-success status
        /// or any exception (logged to the console), and true only for a 2xx response, which means
        /// accepted by the endpoint, not delivered.
        /// </summary>
        public static async Task<bool> SendSMS(string phoneNumber, string message)
        {
            bool isSent = false;
            if (string.IsNullOrEmpty(phoneNumber) || string.IsNullOrEmpty(message))
            {
                return isSent;
            }

            // Fixed sender value placed in the a_number element of every message.
            string a_number = "REA-27870";
            try
            {

                // Escaping keeps the XML well formed when the text contains markup characters,
                // e.g. "&" becomes "&amp;".
                string safePhoneNumber = System.Security.SecurityElement.Escape(phoneNumber);
                string safeMessage = System.Security.SecurityElement.Escape(message);
                string xmlPayload = $@"
                <usareq NODE=""<SMS_NODE>"" USERNAME=""<SMS_USERNAME>"" PASSWORD=""<SMS_PASSWORD>"" TRANSFORM=""SUBMIT_SM"">
                    <command>
                        <submit_sm>
                            <a_number>{a_number}</a_number>
                            <b_number>{safePhoneNumber}</b_number>
                            <service_type/>
                            <message>{safeMessage}</message>
                            <registered_delivery/>
                        </submit_sm>
                    </command>
                </usareq>";

                // A new HttpClient is created and disposed for each message.
                using (var client = new HttpClient())
                {
                    // Declared as UTF-8 application/xml to match the XML payload built above.
                    var content = new StringContent(xmlPayload, System.Text.Encoding.UTF8, "application/xml");
                    var response = await client.PostAsync(Url, content);

                    if (response.IsSuccessStatusCode)
                    {
                        Console.WriteLine("SMS sent successfully.");
                        isSent = true;
                    }
                    else
                    {
                        Console.WriteLine($"Failed to send SMS. Status code: {response.StatusCode}");
                    }
                }


                return isSent;
            }
            catch(Exception ex)
            {
                Console.WriteLine("An error occurred: " + ex.Message);
                return isSent;
            }

        }

    }
}
