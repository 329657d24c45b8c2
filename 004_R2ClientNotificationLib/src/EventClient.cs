using Microsoft.ServiceBus.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using R2ClientNotificationLib.Model;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace R2ClientNotificationLib
{
    /// <summary>
    /// This class represents an event client that controls behaviors of R2 cube notification module for external application
    /// by sending/receiving related events. This client sends/receives events using NotifyPack V2 with both Azure Service Bus and RDS as its underlying communication channel.
    /// For Azure communication channel, client should provide its Azure Service Bus connection string; For RDS communication channel, client should provide its RDS connection string
    /// and its authorized token. You can get Azure Service Bus and RDS connection string and authorized token from cube Management Studio. 
    /// Events being sent are of type Event class, each event itself serves as a message with time to live. Any event not dequeued in specified TTL(could be configured in event class)
    /// would be deleted from the queue without being processed.
    /// Events are sent one at a time immediately(this class doesn't have its own cache mechanism)
    /// Events are received through callback method OnMessage defined to handle incoming(received from subscribed queue) events and OnError defined to handle errors that occur during message listening.
    /// The implementation of the OnMessage and OnError callbacks(tells what to do with incoming events and what to do with errors) is defined by the caller and passed in. This class
    /// only provides mechanism to call the passed in method whenever there is incoming event or any error occur during listening.
    /// </summary>
    public class EventClient : IDisposable
    {
        private Action<Event> onMessageCallbackHandler;
        private Action<Event> onErrorCallbackHandler;
        private Timer poller;
        private ClientConfiguration clientConfig;
        private QueueClient queueClient;

        /// <summary>
        /// Internal constructor of EventClient class
        /// </summary>
        /// <param name="configuration"></param>
        internal EventClient(ClientConfiguration configuration)
        {
            clientConfig = configuration;
            // Only the Azure method creates a queue client; for RDS it stays null, and every
            // Azure-only path checks for null or the method before using it.
            if (configuration.NotificationMethod == NotificationMethod.AzureMessageBus)
            {
                // ReceiveAndDelete removes each message as soon as it is handed over, so an
                // exception in the callback loses that event instead of redelivering it.
                queueClient = QueueClient.CreateFromConnectionString(clientConfig.ConnectionString, ReceiveMode.ReceiveAndDelete);
            }
        }
        /// <summary>
        /// Creates an EventClient instance from a configuration defined in JSON format.  See EventClient class for what parameters can be configured.
        /// </summary>
        /// <param name="serializedConfig">Configuration defined in JSON style</param>
        /// <returns>EventClient</returns>
        public static EventClient CreateFromJson(string serializedConfig)
        {
            // Deserialized settings replace the constructor default, so a JSON config without
            // ListOfEvents may leave that list null.
            return new EventClient(JsonConvert.DeserializeObject<ClientConfiguration>(serializedConfig));

        }
        /// <summary>
        /// Create an EventClient instance from a configuration defined in ClientConfiguration class.  See EventClient class for what parameters can be configured.
        /// </summary>
        /// <param name="theConfig">Configuration defined in ClientConfiguration class</param>
        /// <returns>EventClient</returns>
        public static EventClient Create(ClientConfiguration theConfig)
        {
            return new EventClient(theConfig);
        }

        /// <summary>
        /// Registers a callback method that serves as a message handler that gets called when there is incoming message received.
        /// This callback method returns notification event type message defined in Event class.
        /// This is an asynchronous method.
        /// </summary>
        /// <param name="callback">Callback method to gets called when there is incoming message</param>
        public void OnMessage(Action<Event> callback)
        {
            // RDS has no push channel, so registering a handler starts polling: the first poll
            // runs at once and then every 3000 ms on a thread-pool thread.
            if (clientConfig.NotificationMethod == NotificationMethod.RDS)
            {
                onMessageCallbackHandler = callback;
                // Calling OnMessage again replaces the timer without disposing the old one, so the
                // earlier poller keeps firing until it is collected.
                poller = new Timer(poll);
                poller.Change(0, Constants.CheckRDSQueuePoolInterval);
            }
            else if(queueClient!=null)
            {
                // Azure messages are not filtered by ListOfEvents, unlike the RDS path; every
                // received event reaches the callback.
                queueClient.OnMessage((brokeredMessage) =>
                {
                    // The sender puts the serialized JSON into the message as a string, so the
                    // body must be read back as a String.
                    try
                    {
                        String messageBody = brokeredMessage.GetBody<String>();
                        Event theEvent = JsonConvert.DeserializeObject<Event>(messageBody);
                        callback(theEvent);
                    }
                    catch (Exception ex)
                    {
                        Event error = new Event();
                        error.TS = DateTime.Now.ToString();
                        error.Message = JObject.FromObject(ex);
                        onErrorCallbackHandler?.Invoke(error);
                    }
                });
            }
            

        }

        /// <summary>
        /// Registers a callback method that serves as an error handler that gets called when unexpected system exception/error occurs
        /// during this client's runtime system running.  This callback method returns notification event type message defined in Event class.
        /// This is an asynchronous method.
        /// </summary>
        /// <param name="callback">Callback method to handle errors</param>
        public void OnError(Action<Event> callback)
        {
            // Errors raised before a handler is registered are dropped, because every call site
            // uses a null-conditional invoke.
            onErrorCallbackHandler = callback;

        }

        /// <summary>
        /// Timer callback. Ticks can overlap when a request takes longer than the 3000 ms period,
        /// since the timeout is 100 s.
        /// </summary>
        private void poll(object state)
        {
            if (clientConfig.NotificationMethod == NotificationMethod.RDS)
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(clientConfig.ConnectionString);
                // DELETE both reads and removes the next queued event, so each event is handed out
                // at most once.
                request.Method = "DELETE";
                request.Headers.Add("Authorization", clientConfig.AuthToken);
                request.Timeout = 100000;
                request.KeepAlive = true;
                string responseValue = null;
                HttpStatusCode statusCode = HttpStatusCode.OK;
                Event error;
                try
                {
                    using (HttpWebResponse responseObj = (HttpWebResponse)request.GetResponse())
                    {
                        using (Stream stream = responseObj.GetResponseStream())
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                responseValue = sr.ReadToEnd();
                            }
                        }
                        statusCode = responseObj.StatusCode;
                        if (statusCode == HttpStatusCode.OK)
                        {
                            try
                            {
                                Event theEvent = JsonConvert.DeserializeObject<Event>(responseValue);
                                // Events whose names are not subscribed are already removed from
                                // the queue by the DELETE and are discarded here.
                                if (clientConfig.ListOfEvents.Contains(theEvent.Name))
                                {
                                    // Exceptions thrown by the message handler are caught below
                                    // and reported through the error handler.
                                    onMessageCallbackHandler?.Invoke(theEvent);
                                }

                            }
                            catch (Exception ex)
                            {
                                error = new Event();
                                error.TS = DateTime.Now.ToString();
                                error.Message = JObject.FromObject(ex);
                                onErrorCallbackHandler?.Invoke(error);
                            }
                        }
                        else
                        {
                            error = new Event();
                            error.TS = DateTime.Now.ToString();
                            error.Message = JObject.FromObject(new Exception($"Response code {statusCode.ToString()}"));
                            onErrorCallbackHandler?.Invoke(error);
                        }

                    }
                }
                catch (WebException ex)
                {
                    error = new Event();
                    error.TS = DateTime.Now.ToString();
                    // Non-success HTTP statuses surface as WebException from GetResponse, so the
                    // error body is read here rather than in the status check above.
                    if (ex.Response != null && ex.Response is HttpWebResponse)
                    {
                        using (HttpWebResponse responseObj = (HttpWebResponse)ex.Response)
                        {
                            using (Stream stream = responseObj.GetResponseStream())
                            {
                                using (StreamReader sr = new StreamReader(stream))
                                {
                                    responseValue = sr.ReadToEnd();
                                }
                            }
                            statusCode = responseObj.StatusCode;
                            error.Message = JObject.FromObject(ex);
                        }
                    }
                    else
                    {
                        error = new Event();
                        error.TS = DateTime.Now.ToString();
                        error.Message = JObject.FromObject(ex);
                    }
                    onErrorCallbackHandler?.Invoke(error);
                }
                catch (Exception ex)
                {
                    error = new Event();
                    error.TS = DateTime.Now.ToString();
                    error.Message = JObject.FromObject(ex);
                    onErrorCallbackHandler?.Invoke(error);
                }
            }
           
        }
        /// <summary>
        /// Releases any resources used during the event client life cycle. Future client service works would be affected.
        /// </summary>
        public void Dispose()
        {
            // Disposing the timer stops further polls; a poll already running still finishes and
            // may invoke the handlers.
            if (poller != null)
            {
                poller.Dispose();
            }
            
            if (queueClient != null)
            {
                try
                {
                    // Close can throw when the connection is already faulted; disposal ignores
                    // that so it does not fail.
                    queueClient.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Sends an event to subscribed client. Throws exception when its interal Azure Service Bus or RDS connection string is invalid.
        /// Catching exception on client side is recommended.
        /// Event being sent is of type notification event defined in Event class, you will need to explicitly specify each field's value and instantiate
        /// the Message field accordingly with a customized system object(refer to Event class)
        /// </summary>
        /// <param name="theEvent">Event to be sent</param>
        public void sendMessage(Event theEvent)
        {
            if (clientConfig.NotificationMethod == NotificationMethod.AzureMessageBus)
            {
                BrokeredMessage bm = new BrokeredMessage(JsonConvert.SerializeObject(theEvent));
                // A TTL of zero or less leaves the queue's default time to live.
                if (theEvent.TTL > 0)
                {
                    // TTL is in seconds, e.g. 90 becomes 00:01:30.
                    bm.TimeToLive = new TimeSpan(0, 0, theEvent.TTL);
                }
                // The send completes before returning, so a failure reaches the caller of
                // sendMessage.
                queueClient.SendAsync(bm).GetAwaiter().GetResult();
            }
            else if (clientConfig.NotificationMethod == NotificationMethod.RDS)
            {
                //Create the webrequest
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(clientConfig.ConnectionString);
                request.Method = "POST";
                request.Headers.Add("Authorization", clientConfig.AuthToken);
                request.Timeout = 100000;
                request.KeepAlive = true;
                string responseValue = null;
                try
                {
                    // The body length is set before the request stream is opened, since
                    // HttpWebRequest needs ContentLength first.
                    byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(theEvent));
                    request.ContentType = "application/json";
                    request.ContentLength = body.Length;
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(body, 0, body.Length);
                    }
                    using (HttpWebResponse responseObj = (HttpWebResponse)request.GetResponse())
                    {
                        using (Stream stream = responseObj.GetResponseStream())
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                responseValue = sr.ReadToEnd();
                            }
                        }
                    }
                }
                catch (WebException ex)
                {
                    // Rethrowing this way resets the stack trace to this line.
                    throw ex;

                }
            }
        }
        /// <summary>
        /// Reports queue connection faults through the error handler by peeking at the queue.
        /// </summary>
        private void checkQueueClientStatus(object state)
        {
            if (queueClient != null)
            {
                try
                {
                    queueClient.Peek();
                }
                catch (Exception ex)
                {
                    Event error = new Event();
                    error.TS = DateTime.Now.ToString();
                    error.Message = JObject.FromObject(ex);
                    onErrorCallbackHandler?.Invoke(error);
                }
            }
        }
        private static readonly HttpClient Client = new HttpClient();

    }
}
