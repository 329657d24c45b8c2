// Stands in for the server of the invite templates' images (the client pack's INVITE_TEMPLATE_IMAGE_URL_ROOT):
// GET /images/<name> answers the file data/images/<name>, 404 for a name it doesn't hold.
using System.IO;
using System.Net;

namespace StandInServers
{
    public class ImageServer : StandInServer
    {
        private readonly string imageDir;

        public ImageServer(string imageDir)
        {
            this.imageDir = imageDir;
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            string name = path.StartsWith("/images/") ? path.Substring("/images/".Length) : "";
            string file = Path.Combine(imageDir, name);
            if (name == "" || name.Contains("/") || name.Contains("..") || !File.Exists(file))
            {
                Reply(response, 404, "no image " + path);
                return;
            }
            byte[] bytes = File.ReadAllBytes(file);
            response.ContentType = name.EndsWith(".png") ? "image/png" : name.EndsWith(".gif") ? "image/gif" : "image/jpeg";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
