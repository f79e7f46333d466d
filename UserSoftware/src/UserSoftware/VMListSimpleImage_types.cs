/*
 * Presets for VMListSimpleImage that set only the image width and height in their constructors;
 * one also sets a fixed image file.
 */
namespace UserSoftware
{
    public class VMListSimpleImage_image_def_size : VMListSimpleImage
    {
        public VMListSimpleImage_image_def_size()
        {
            ImageWidthSize = 80;
            ImageHeightSize = 80;
        }
    }
    
    public class VMListSimpleImage_image_half_size : VMListSimpleImage
    {
        public VMListSimpleImage_image_half_size()
        {
            ImageWidthSize = 40;
            ImageHeightSize = 40;
        }
    }

    public class VMListSimpleImage_image_h1xw5_size : VMListSimpleImage
    {
        public VMListSimpleImage_image_h1xw5_size()
        {
            // 160 by 32 gives a 5:1 width-to-height strip.
            ImageWidthSize = 160;
            ImageHeightSize = 32;
        }
    }

    public class VMListSimpleImage_chevron_right : VMListSimpleImage
    {
        public VMListSimpleImage_chevron_right()
        {
            // Pairs a fixed chevron image with the same 40 by 40 size as the half-size preset.
            ImageFile = "btn_chevron_right.png";

            ImageWidthSize = 40;
            ImageHeightSize = 40;
        }
    }    
}
