namespace R2ClientNotificationLib.Model
{
    /// <summary>
    /// Shared names and polling intervals in milliseconds.
    /// </summary>
    public class Constants
    {
        public const string NOTIFYPACK_AZURE = "NOTIFYPACK:AZURE";
        public const string NOTIFYPACK_RDS = "NOTIFYPACK:RDS";

        //below are used for Azure Service Bus
        public const int CheckAzureQueuePoolInterval = 10000;
        //below are used for RDS
        public const int CheckRDSQueuePoolInterval = 3000;
    }
}
