/*
 * Builds a data template showing the translated location-policy text and a styled "more details"
 * label whose tap runs PolicyTapGestureRecognizer_OnTapped, with helpers that translate keys and
 * find styles.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Punch
{
	public partial class PunchView : Xamarin.Forms.PancakeView.PancakeView
	{
		/// <summary>
		/// Being a computed property, each read returns a new DataTemplate, and each template use
		/// builds fresh views.
		/// </summary>
		DataTemplate LocationPolicyTemplate => new DataTemplate(() =>
		{
			var layout = new StackLayout { Padding = new Thickness(5) };

			var policyLabel = new Label { Text = Translate("LocationPrivatePolicy") };
			policyLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
			layout.Children.Add(policyLabel);

			var moreDetailsLabel = new Label
			{
				Text = Translate("MoreDetails"),
				Style = FindStyle("PhoneNumberLabel")
			};
			var policyTap = new TapGestureRecognizer();
			policyTap.Tapped += PolicyTapGestureRecognizer_OnTapped;
			moreDetailsLabel.GestureRecognizers.Add(policyTap);
			layout.Children.Add(moreDetailsLabel);

			return layout;
		});

		static string Translate(string key)
		{
			IMarkupExtension translate = new TranslateExtension { Text = key };
			// A non-string result comes back as null.
			return translate.ProvideValue(null) as string;
		}

		Style FindStyle(string key)
		{
			// Styles in this view's resources win over application resources; null when neither
			// has a Style under the key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value as Style;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
	}
}
