/*
 * Plain data holder pairing two string fields with a Role.
 */
namespace R2ClientNotificationLib.Model
{
    public class CSAMessage
    {
        public string DN { get; set; }
        public string ACCESSCODE { get; set; }
        public Role Role { get; set; }
    }
}
