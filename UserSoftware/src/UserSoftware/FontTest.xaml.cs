/*
 * Builds a page that stacks labels in different font family names and font attributes, so their
 * rendering can be compared side by side on a device. The first two labels are plain Label with
 * common family names. The rest use MyLabel, mostly with family names picked per platform through
 * Device.OnPlatform, whose three arguments are the iOS, Android and Windows Phone values in that
 * order.
 */
using Xamarin.Forms;

namespace UserSoftware
{
	public class FontTest : Xamarin.Forms.ContentPage
	{
		public FontTest ()
		{
			StackLayout layout;
			layout = new StackLayout ();

			layout.Children.Add (new Label
			{
				Text = "Hello ContentPage",
				FontFamily ="Arial"
			});

			layout.Children.Add (new Label
			{
				Text = "Hello ContentPage",
				FontFamily = "Times New Roman"
			});


			// On iOS this resolves to the given name; on Android and Windows Phone it yields null,
			// which leaves the label on its default font.
			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT Junto!",
				FontFamily = Device.OnPlatform<string> ( "EnzoOT",
					null,
					null )
			});

			// No FontFamily is set, so this label shows the default font on every platform and
			// serves as the baseline for the named ones.
			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT Normal!",
			});

			// Unlike the others, the spaced name is also passed for Android, and italic is applied
			// on top of the family.
			layout.Children.Add (new MyLabel
			{
				Text = "Hello Enzo OT Separado!",
				FontFamily = Device.OnPlatform<string> ("Enzo OT",
					"Enzo OT",
					null),
				FontAttributes = FontAttributes.Italic
			});



			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT-Light Italic!",
				FontFamily = Device.OnPlatform<string> ("EnzoOT-LightIta",
					null,
					null )
			});

			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT Normal!",
				FontFamily = Device.OnPlatform<string> ("EnzoOT", null, null ),
				FontAttributes = FontAttributes.None
			});

			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT!",
				FontFamily = Device.OnPlatform<string> ("EnzoOT",
					null,
					null )
			});
			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT-BoldIta!",
				FontFamily = Device.OnPlatform<string> ("EnzoOT-BoldIta",
					null,
					null )
			});
			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT-Bold!",
				FontFamily = Device.OnPlatform<string>("EnzoOT-Bold",
					null,
					null)
			});
			// Bold comes from FontAttributes over the spaced family name, to compare with the
			// separately named bold face at 401.
			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT Bold Attriburtes!",
				FontFamily = Device.OnPlatform<string>("Enzo OT",
					null,
					null),
				FontAttributes = FontAttributes.Bold
			});

			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT-Medi Italic!",
				FontFamily = Device.OnPlatform<string> ("EnzoOT-MediIta",
					null,
					null)
			});
			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT-Medi!",
				FontFamily = Device.OnPlatform<string> ("EnzoOT-Medi",
					null,
					null)
			});
			layout.Children.Add (new MyLabel
			{
				Text = "Hello Enzo OT-Medi!",
				FontFamily = Device.OnPlatform<string> ("Enzo OT-Medi",
					null,
					null)
			});
			layout.Children.Add (new MyLabel
			{
				Text = "Hello Enzo OT Medi!",
				FontFamily = Device.OnPlatform<string>("Enzo OT Medi",
					null,
					null)
			});

			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT-Medi Italic!",
				FontFamily = Device.OnPlatform<string>("EnzoOT-MediIta",
					null,
					null)
			});
			layout.Children.Add (new MyLabel
			{
				Text = "Hello EnzoOT-Light!",
				FontFamily = Device.OnPlatform<string>("EnzoOT-Light",
					null,
					null)
			});

			Content = layout;
		}
	}

	/// <summary>
	/// Adds no members; the labels above are built from it rather than from Label directly.
	/// </summary>
	public class MyLabel : Label
	{
		public MyLabel()
		{
		}
	}


}
