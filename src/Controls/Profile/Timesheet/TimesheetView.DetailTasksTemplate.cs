/*
 * Builds a data template that stacks a translated caption over a label bound to EntryTask, with
 * fonts and a color looked up by key, first up this view's element tree and then in the
 * application resources.
 */
using System;
using Syncfusion.SfPopupLayout.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.Timesheet
{
    public partial class TimesheetView : ContentView
    {
        /// <summary>
        /// The factory runs each time the template's content is created, so every item gets a new
        /// layout and repeats the resource lookups.
        /// </summary>
        private DataTemplate CreateDetailTasksTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var captionLabel = new Label
                {
                    Text = (string)new TranslateExtension { Text = "DetailTasks" }.ProvideValue(null),
                    FontFamily = (string)FindStaticResource("Montserrat-Regular"),
                    FontSize = 12,
                    TextColor = (Color)FindStaticResource("PelberiaColor")
                };
                layout.Children.Add(captionLabel);

                var taskLabel = new Label();
                taskLabel.SetBinding(Label.TextProperty, "EntryTask");
                taskLabel.FontFamily = (string)FindStaticResource("Montserrat-Medium");
                taskLabel.FontSize = 16;
                taskLabel.TextColor = (Color)FindStaticResource("PelberiaColor");
                layout.Children.Add(taskLabel);

                return layout;
            });
        }

        private object FindStaticResource(string key)
        {
            Element element = this;
            while (element != null)
            {
                // The nearest element that defines the key wins, so a local resource shadows an
                // application resource with the same key.
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                element = element.Parent;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
            {
                return applicationValue;
            }

            // This is raised inside the template factory, so a missing key surfaces when an item
            // is built, not when the template is made.
            throw new InvalidOperationException($"StaticResource not found for key {key}");
        }
    }
}
