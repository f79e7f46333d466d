/*
 * Input page bound to itself. LabelTitle and PlaceHolderText feed the XAML, and the accept and
 * cancel handlers raise events before hiding the page and popping it.
 */
using System;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Usersoftware.FrmExtensions;



namespace UserSoftware
{
	public partial class frm_input_dialog : ContentPage, INotifyPropertyChanged
	{
		public string LabelTitle { get; set; }

		public string PlaceHolderText { get; set; }



		public frm_input_dialog(string title, string placeholder)
		{
			// The properties raise no change notification, so they are set before
			// InitializeComponent creates the bindings.
			this.BindingContext = this;

			LabelTitle = title.TittleToUpper();

			PlaceHolderText = placeholder;

			InitializeComponent();
		}


		public string GetEntryValue()
		{
			return _entry.Text;
		}

		// the delegate declaration
		public delegate void OnInputDialogButtonClicked(object sender, TextChangedEventArgs e);
		public delegate void OnInputDialogCancelButtonClicked(object sender);

		public event OnInputDialogButtonClicked      EventAcceptButtonInputDialogClicked;
		public event OnInputDialogCancelButtonClicked EventCancelButtonInputDialogClicked;


		void OnCancel(object sender, EventArgs e)
		{
			if (EventCancelButtonInputDialogClicked != null)
				EventCancelButtonInputDialogClicked(sender);

			// After cancel, GetEntryValue returns null.
			_entry.Text = null;

			this.IsVisible = false;

			Navigation.PopAsync();
		}

		void OnAccept(object sender, EventArgs e)
		{
			if (EventAcceptButtonInputDialogClicked != null)
				EventAcceptButtonInputDialogClicked(_entry, new TextChangedEventArgs("", _entry.Text));

			this.IsVisible = false;

			Navigation.PopAsync();
		}
	}
}
