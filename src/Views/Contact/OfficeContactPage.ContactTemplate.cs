/*
 * Builds in code the item template for a list of office contacts: each item is a styled card with
 * role, name, phone plus extension, cell phone and email, bound to the item's own fields. Tapping
 * a phone or email label runs a command taken from the listView element's binding context, with
 * the tapped value as parameter. Styles, converters and fonts are looked up in the page's
 * resources first, then in the application's.
 */
using Pelberia.Mobile.ViewModels.Contact;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Contact
{
	public partial class OfficeContactPage : ContentPage
	{
		private DataTemplate CreateContactTemplate()
		{
			// The factory runs once for each item the list creates, so every card gets its own
			// elements and tap recognizers.
			return new DataTemplate(() =>
			{
				var container = new StackLayout
				{
					Style = (Style)FindResource("RectangleMenuStyle")
				};

				var card = new Xamarin.Forms.PancakeView.PancakeView
				{
					Style = (Style)FindResource("RectangleMenuPancakeStyle")
				};

				var content = new FlexLayout
				{
					Direction = FlexDirection.Column,
					Padding = new Thickness(15)
				};

				var roleLabel = new Label
				{
					FontFamily = FindFontFamily("Montserrat-Bold"),
					FontSize = 20
				};
				roleLabel.SetBinding(Label.TextProperty, "Role");
				content.Children.Add(roleLabel);

				var nameLabel = new Label
				{
					FontSize = 20
				};
				nameLabel.SetBinding(Label.TextProperty, "CompleteName");
				content.Children.Add(nameLabel);

				var phoneLabel = new Label
				{
					FontSize = 18
				};
				// This label has no Text binding: its text comes from the two spans below. Its
				// visibility depends only on PhoneNumber, never on ExtensionFormat.
				phoneLabel.SetBinding(VisualElement.IsVisibleProperty,
					new Binding("PhoneNumber", converter: (IValueConverter)FindResource("StringVisibleNotEmptyConverter")));
				var phoneTap = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				// Inside the template the binding context is the contact item, so the command is
				// read from the listView's context by giving it as the binding source.
				phoneTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PhoneCallCommand", source: listView));
				phoneTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "PhoneNumber");
				phoneLabel.GestureRecognizers.Add(phoneTap);

				var phoneSpan = new Span
				{
					FontSize = 20
				};
				phoneSpan.SetBinding(Span.TextProperty, "PhoneNumber");
				// A dynamic resource means the span's style follows later changes to that
				// resource. The cell phone and email labels get the same style only once, when the
				// card is built.
				phoneSpan.SetDynamicResource(Span.StyleProperty, "PhoneNumberLabel");

				var extensionSpan = new Span();
				extensionSpan.SetBinding(Span.TextProperty, "ExtensionFormat");

				var phoneText = new FormattedString();
				phoneText.Spans.Add(phoneSpan);
				phoneText.Spans.Add(extensionSpan);
				phoneLabel.FormattedText = phoneText;
				content.Children.Add(phoneLabel);

				var cellPhoneLabel = new Label
				{
					FontSize = 20
				};
				cellPhoneLabel.SetBinding(Label.TextProperty, "CellPhone");
				cellPhoneLabel.SetBinding(VisualElement.IsVisibleProperty,
					new Binding("CellPhone", converter: (IValueConverter)FindResource("StringVisibleNotEmptyConverter")));
				cellPhoneLabel.Style = (Style)FindResource("PhoneNumberLabel");
				var cellPhoneTap = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				cellPhoneTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PhoneCallCommand", source: listView));
				cellPhoneTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "CellPhone");
				cellPhoneLabel.GestureRecognizers.Add(cellPhoneTap);
				content.Children.Add(cellPhoneLabel);

				var emailLabel = new Label
				{
					FontSize = 20
				};
				emailLabel.SetBinding(Label.TextProperty, "Email");
				emailLabel.SetBinding(VisualElement.IsVisibleProperty,
					new Binding("Email", converter: (IValueConverter)FindResource("StringVisibleNotEmptyConverter")));
				emailLabel.Style = (Style)FindResource("PhoneNumberLabel");
				var emailTap = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				// Email taps go to EmailCallCommand rather than the phone command.
				emailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EmailCallCommand", source: listView));
				emailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Email");
				emailLabel.GestureRecognizers.Add(emailTap);
				content.Children.Add(emailLabel);

				card.Content = content;
				container.Children.Add(card);
				return container;
			});
		}

		/// <summary>
		/// Page resources win over application resources with the same key. A key found in neither
		/// gives null, and the casts above then pass null on.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}

		private string FindFontFamily(string key)
		{
			var resource = FindResource(key);
			// An OnPlatform value converts to the string for the running platform. Any other
			// resource type gives null.
			if (resource is OnPlatform<string> platformFont)
				return (string)platformFont;
			return resource as string;
		}
    }
}
