/*
 * Plain data holder carrying a single ACTION string, with no behavior.
 */
namespace R2ClientNotificationLib.Model
{
    public class ClientControlEventMessage
    {
        public string ACTION { get; set; }
    }
}
