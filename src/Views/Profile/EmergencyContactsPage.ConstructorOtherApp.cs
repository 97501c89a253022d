/*
 * Builds the emergency contacts page for one user, binding it to the supplied view model and
 * sizing its busy indicator from app-wide values.
 */
using System.Collections.Generic;
using Pelberia.Mobile.ViewModels;
using Pelberia.Models;
using Pelberia.Models.Requests;
using Pelberia.Services;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmergencyContactsPage : ContentPage
	{
		EmergencyContactsViewModel viewModel;
		/// <summary>
		/// Each service gets its own resource name, one for contacts, one for contact types.
		/// </summary>
		APIService _contactService = new APIService("EmergencyContacts");
		APIService _contactTypeService = new APIService("EmergencyContactType");
		List<EmergencyContactType> types = new List<EmergencyContactType>();
		int AppUserId;
		public EmergencyContactsPage(EmergencyContactsViewModel model, int userId)
		{
			BindingContext = model;
			// The model is assigned first, so bindings created while the XAML loads resolve
			// against it.
			InitializeComponent();
			AppUserId = userId;
			SfBusyIndicator.ViewBoxWidth = App.ViewBoxSmallWidth;
			SfBusyIndicator.ViewBoxHeight = App.ViewBoxSmallHeight;

		}
	}
}
