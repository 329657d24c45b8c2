using R2ClientNotificationLib.Model;
using System.Collections.Generic;

namespace R2ClientNotificationLib
{
    /// <summary>
    /// Class serving as a configuration file for EventClient. TO use EventClient, a ClientConfiguration object needs to be created and then serializd into JSON
    /// if notificationMethod type is Azure, connectionString should be your Azure Service Bus Connection string, if notificationMethod type is RDS
    /// connectionString should be RDS connection string provided by R2
    /// </summary>
    public class ClientConfiguration
    {
        /// <summary>
        /// List of names of events that are subscribed.
        /// </summary>
        public List<EventName> ListOfEvents { get; set; }
        /// <summary>
        /// Method by which NotifyPack is used, choices are Azure Service Bus or RDS
        /// </summary>
        public NotificationMethod NotificationMethod { get; set; }
        /// <summary>
        /// Authorized token for a certain web application. R2 cube assgined authorized token for Azure or RDS, this should be provided to NotifyPack accordingly
        /// </summary>
        public string AuthToken { get; set; }
        /// <summary>
        /// Connection string. Should be your Azure Service Bus connection string if nototification method is AzureMessageBus; Should be your
        /// RDS connection string if notification method is RDS.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Name of web application
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Construct a client conifg object with default constructor
        /// </summary>
        public ClientConfiguration()
        {
            // Starts empty so an RDS client created in code receives no events until names are
            // added.
            ListOfEvents = new List<EventName>();
        }
    }
}
