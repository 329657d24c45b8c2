/*
 * Sends one batch synchronously for either flush handler and stamps its send time. The caller's
 * thread waits for the reply or the timeout.
 */
using Newtonsoft.Json;
using Segment.Exception;
using Segment.Model;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Segment.Request
{
    /// <summary>
    /// POSTs a batch as JSON to the host's batch path, with the write key as the user name of
    /// basic-auth credentials and an empty password. A reply other than success becomes an
    /// APIException carrying the HTTP status code.
    /// </summary>
    internal class BlockingRequestHandler : IRequestHandler
    {
        private const string BatchPath = "/v1/import";

        private readonly string _host;
        private readonly TimeSpan _timeout;

        internal BlockingRequestHandler(string host, TimeSpan timeout)
        {
            this._host = host;
            this._timeout = timeout;
        }

        public void MakeRequest(Batch batch)
        {
            // Stamped on each call, so it records the time of this attempt.
            batch.SentAt = DateTime.UtcNow.ToString("o");
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(batch));

            // TrimEnd keeps a host given with a trailing slash from producing a double slash
            // before the path.
            var request = (HttpWebRequest)WebRequest.Create(_host.TrimEnd('/') + BatchPath);
            request.Method = "POST";
            request.ContentType = "application/json";
            // Whole milliseconds: a 15-second timeout becomes 15000.
            request.Timeout = (int)_timeout.TotalMilliseconds;
            // For a write key abc the header is Basic YWJjOg==, the encoding of abc:.
            request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(batch.WriteKey + ":"));
            request.ContentLength = body.Length;

            try
            {
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(body, 0, body.Length);
                }
                // GetResponse throws a WebException for an error status, so reaching the empty
                // block means success.
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                }
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;
                if (response == null)
                {
                    // With no HTTP reply, such as a timeout or a failed connection, the original
                    // exception propagates unchanged.
                    throw;
                }
                using (response)
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    throw new APIException(((int)response.StatusCode).ToString(), reader.ReadToEnd());
                }
            }
        }
    }
}
