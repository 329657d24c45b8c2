using System.Drawing;

namespace com.nordelor.jalvotix.util
{
    /// <summary>
    /// Hands an image to command-bar buttons as the stdole.IPictureDisp they take. The picture
    /// holds the image itself, so the host reads it back through Image.
    /// </summary>
    public class ConvertImage : stdole.IPictureDisp
    {
        private readonly Image image;

        private ConvertImage(Image image)
        {
            this.image = image;
        }

        public Image Image
        {
            get { return image; }
        }

        public static stdole.IPictureDisp Convert(Image image)
        {
            return new ConvertImage(image);
        }
    }
}
