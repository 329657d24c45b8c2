/*
 * Plain data holder: a name, a connection string and two key strings.
 */
namespace R2ClientNotificationLib.Model
{
    public class NotificationChannel
    {
        public string ConnectionString { get; set; }
        public string PrimaryKey { get; set; }
        public string SecondaryKey { get; set; }
        public string Name { get; set; }
    }
}
