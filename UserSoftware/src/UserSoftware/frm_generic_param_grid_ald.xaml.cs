/*
 * Hosts a generic page whose parameter grid, device status panels and buttons are filled in by the
 * caller after construction, through GridParam, AddDeviceStatus and AddButton. Button clicks are
 * forwarded to EventButtonClicked. A size change raises EventOrientationChanged with VERTICAL when
 * height exceeds width and HORIZONTAL otherwise, so the caller can rearrange the content.
 */
using System;

using Xamarin.Forms;


namespace UserSoftware
{
	public partial class frm_generic_param_grid_ald : ContentPage
	{
		public delegate void OnOrientationChanged(PAGE_ORIENTATION page_orientation);


		public enum PAGE_ORIENTATION
		{
			VERTICAL,
			HORIZONTAL
		}

		double m_prev_width;
		double m_prev_height;

		public event OnOrientationChanged EventOrientationChanged;

		public delegate void OnButtonClicked(object sender, EventArgs e);
		public event OnButtonClicked EventButtonClicked;


		// Constructor del formulario
		public frm_generic_param_grid_ald(string title)
		{
			InitializeComponent();
			this.Title = title;
		}

		public ContentPage ContentPage
		{
			get
			{
				return this;
			}
		}
		
		public Grid GridParam
		{
			get
			{
				return this.grid_param;
			}
			set
			{
				// The new grid takes the old one's place on the page before the field changes.
				Layout<View> layout = (Layout<View>)this.grid_param.Parent;
				// The current grid must sit inside a Layout<View>; the replacement goes in at the
				// same child index, so it keeps its position among its siblings.
				layout.Children[layout.Children.IndexOf(this.grid_param)] = value;
				this.grid_param = value;
				this.UpdateChildrenLayout();
			}
		}

		public void AddDeviceStatus(cntrl_panel_device_status device_status)
		{
			this.layout_device_status.Children.Add(device_status);
			this.UpdateChildrenLayout();
		}

		public void AddButton(string text, string buttonId)
		{
			BasicTrainingButton_ald newButton = new BasicTrainingButton_ald
			{
				ButtonId = buttonId
			};
			newButton.Clicked += OnBtnClicked;
			newButton.Text = text;
			newButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
			newButton.SetDynamicResource(StyleProperty, "DataButtonStyle");
			this.layout_buttons.Children.Add(newButton);
		}



		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);

			// Only a real size change raises the event. Both fields start at 0, so the first
			// nonzero allocation always raises it. A square size such as 400 by 400 counts as
			// HORIZONTAL.
			if (m_prev_width != width || m_prev_height != height)
			{
				m_prev_width = width;
				m_prev_height = height;

				if (height > width)
				{
					if (EventOrientationChanged != null)
					{
						EventOrientationChanged(PAGE_ORIENTATION.VERTICAL);
					}
				}
				else
				{
					if (EventOrientationChanged != null)
					{
						EventOrientationChanged(PAGE_ORIENTATION.HORIZONTAL);
					}
				}
			}

		}

		private void OnBtnClicked(object sender, EventArgs e)
		{
			// An exception from a subscriber is shown as a warning on this page instead of
			// propagating to the button.
			try
			{
				if (EventButtonClicked != null)
				{
					EventButtonClicked(sender, e);
				}

			}
			catch (Exception ex)
			{
				UserWindows.ShowWarning(this, ex);
			}
		}

	}

	public class BasicTrainingButton_ald : Button
	{

		public static readonly BindableProperty AutomationIdProperty =
			BindableProperty.Create("AutomationIdProperty", typeof(string), typeof(Button), null);

		/// <summary>
		/// Each button carries this value, so one EventButtonClicked handler can tell the buttons
		/// apart by casting sender and reading ButtonId.
		/// </summary>
		public static readonly BindableProperty ButtonIdProperty =
			BindableProperty.Create("ButtonIdProperty", typeof(string), typeof(Button), null);

		public string ButtonId
		{
			get
			{
				return (string)GetValue(ButtonIdProperty);
			}
			set
			{
				SetValue(ButtonIdProperty, value);
			}
		}
	}

}
