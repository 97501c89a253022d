/*
 * Builds the checkbox shown for each survey answer: every LoadDataTemplate call creates a new
 * SfCheckBox bound to LabelToDisplay, colored from LabelItemColor and wired to the owning page's
 * state-change handler, with its font found by FindResource.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace Pelberia.Mobile.Views.NewsFeed
{
	public partial class SurveyDetailPage : ContentPage
	{
		private sealed partial class SurveyTemplates
		{
			internal sealed class AnswerCheckBoxTemplate
			{
				internal object[] parentValues;
				internal SurveyDetailPage root;

				public AnswerCheckBoxTemplate()
				{
				}

				/// <summary>
				/// root and parentValues must be set first, or the handler subscription and
				/// resource search throw.
				/// </summary>
				internal object LoadDataTemplate()
				{
					var checkBox = new SfCheckBox();
					checkBox.SetValue(SfCheckBox.CornerRadiusProperty, 3d);
					checkBox.SetValue(ToggleButton.LineBreakModeProperty, Syncfusion.XForms.Buttons.LineBreakMode.WordWrap);
					checkBox.SetBinding(ToggleButton.TextProperty, new Binding("LabelToDisplay"));
					// Dynamic resources follow later changes to LabelItemColor, unlike the font,
					// which is read once.
					checkBox.SetDynamicResource(ToggleButton.CheckedColorProperty, "LabelItemColor");
					checkBox.SetDynamicResource(ToggleButton.TextColorProperty, "LabelItemColor");
					checkBox.SetDynamicResource(ToggleButton.UncheckedColorProperty, "LabelItemColor");
					checkBox.StateChanged += root.CheckBoxListToggleButton_OnStateChanged;
					// A missing key yields null, leaving FontFamily null.
					checkBox.FontFamily = (string)FindResource("Montserrat-Medium");
					checkBox.FontSize = 14d;
					return checkBox;
				}

				private object FindResource(string key)
				{
					// The first match wins, so earlier parents override later ones and the
					// application; non-VisualElement entries are skipped.
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
						{
							return value;
						}
					}

					if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
					{
						return applicationValue;
					}

					return null;
				}
			}

			internal sealed partial class AnswerItemTemplate
			{
				internal object[] parentValues;
				internal SurveyDetailPage root;

				public AnswerItemTemplate()
				{
				}
			}
		}
	}
}
