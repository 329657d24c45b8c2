/*
 * RDS polling delivers only events whose Name appears in ListOfEvents.
 */
namespace R2ClientNotificationLib.Model
{
    public enum EventName { CSA, ClientControl };
}
