// Base of every stand-in server: one HttpListener on one prefix (127.0.0.1 or localhost only), each
// request handed to Handle on a pool thread. An https prefix takes the certificate that make-cert.sh
// made: Mono's HttpListener reads it from <ApplicationData>/.mono/httplistener/<port>.cer and .pvk
// (what Mono's httpcfg tool writes), so Start copies it there for its port.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace StandInServers
{
    public abstract class StandInServer : IDisposable
    {
        /// <summary>Folder holding server.cer and server.pvk: cert/ beside the program (copied at build), else
        /// stubs/StandInServers/cert above it, where make-cert.sh writes; Program's cert= argument sets it.</summary>
        public static string CertDir = FindCertDir();

        private static string FindCertDir()
        {
            string beside = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cert");
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null && !File.Exists(Path.Combine(beside, "server.pvk")); dir = dir.Parent)
            {
                string source = Path.Combine(dir.FullName, "stubs", "StandInServers", "cert");
                if (File.Exists(Path.Combine(source, "server.pvk"))) return source;
            }
            return beside;
        }

        private HttpListener listener;

        public string Prefix { get; private set; }

        public void Start(string prefix)
        {
            Prefix = prefix;
            var uri = new Uri(prefix);
            if (uri.Scheme == "https")
            {
                InstallCertificate(uri.Port);
            }
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            // Both names reach the same listener, which Mono binds to 127.0.0.1 for either.
            string twin = prefix.Replace("//localhost:", "//127.0.0.1:");
            listener.Prefixes.Add(twin != prefix ? twin : prefix.Replace("//127.0.0.1:", "//localhost:"));
            listener.Start();
            var thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { break; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private static void InstallCertificate(int port)
        {
            string cer = Path.Combine(CertDir, "server.cer"), pvk = Path.Combine(CertDir, "server.pvk");
            if (!File.Exists(cer) || !File.Exists(pvk))
            {
                throw new FileNotFoundException("No certificate in " + CertDir + "; run stubs/StandInServers/make-cert.sh first");
            }
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
            Directory.CreateDirectory(dir);
            File.Copy(cer, Path.Combine(dir, port + ".cer"), true);
            File.Copy(pvk, Path.Combine(dir, port + ".pvk"), true);
        }

        private void Serve(HttpListenerContext ctx)
        {
            try
            {
                Handle(ctx.Request, ctx.Response);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(GetType().Name + ": " + e);
                try { Reply(ctx.Response, 500, e.Message); } catch { }
            }
            finally
            {
                try { ctx.Response.Close(); } catch { }
            }
        }

        protected abstract void Handle(HttpListenerRequest request, HttpListenerResponse response);

        protected static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        protected static void Reply(HttpListenerResponse response, int status, string body, string contentType = "text/plain; charset=utf-8")
        {
            response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            if (listener != null)
            {
                listener.Close();
            }
        }
    }
}
