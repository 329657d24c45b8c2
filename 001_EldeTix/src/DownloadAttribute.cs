/*
 * Holds a download source and the file name to save it under.
 */
namespace EldeTix
{
    public class DownloadAttribute
    {
        public string link { get; set; }
        public string fileName { get; set; }
    }
}
