/*
 * Three presets of the image menu-item view model that differ only in what their constructors set:
 * an 80 by 80 image, a 40 by 40 image, and a 200-wide by 40-high image with the item's text
 * hidden.
 */
namespace UserSoftware
{
    public class VMMenuListSimpleImage_image_def_size : VMMenuListSimpleImage
    {
        public VMMenuListSimpleImage_image_def_size()
        {
            ImageWidthSize = 80;
            ImageHeightSize = 80;
        }
    }
    public class VMMenuListSimpleImage_image_half_size : VMMenuListSimpleImage
    {
        public VMMenuListSimpleImage_image_half_size()
        {
            ImageWidthSize = 40;
            ImageHeightSize = 40;
        }
    }
    public class VMMenuListSimpleImage_image_h1xw5_size_notext : VMMenuListSimpleImage
    {
        public VMMenuListSimpleImage_image_h1xw5_size_notext()
        {
            ImageWidthSize = 200;
            ImageHeightSize = 40;
            IsTextVisible = false;
        }
    }
}
