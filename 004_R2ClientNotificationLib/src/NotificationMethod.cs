/*
 * Chooses EventClient's transport: a Service Bus queue, or HTTP requests to RDS.
 */
namespace R2ClientNotificationLib
{
    public enum NotificationMethod { AzureMessageBus,RDS};
}
