/*
 * Builds an AspectFit Image with its source loaded from the given file, then returns that Image's
 * current Width and Height as a Size.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using Ixrora.SupportLib.XamarinForms.DependencyServices;



namespace UserSoftware
{
	public static class ImageMeter
	{
		public static Size GetImageSize(string fileName)
		{
			var image = new Image()
			{
				Aspect = Aspect.AspectFit
			};

			image.Source = ImageSource.FromFile(fileName);

			return new Size(image.Width, image.Height);
		}
	}
}
