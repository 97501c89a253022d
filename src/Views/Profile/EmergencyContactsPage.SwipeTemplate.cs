/*
 * Builds in code a two-column grid of equal halves. Each half is a full-height coloured cell with
 * a tappable centred white glyph label, and its tap is routed to a handler on the owning page.
 * Background colours come from dynamic resources. Label styles are looked up first in the page's
 * resources and then in the application's. The root field must be set before the template is
 * loaded, because building the grid reads handlers and resources from it.
 */
#pragma warning disable 1591

namespace Pelberia.Mobile.Views.Profile {
    
    
    public partial class EmergencyContactsPage : global::Xamarin.Forms.ContentPage {

        private sealed partial class SwipeActionsTemplate {

            /// <summary>
            /// Must be assigned before LoadDataTemplate is called; a null value throws when the tap
            /// handlers are wired or styles are looked up.
            /// </summary>
            internal EmergencyContactsPage root;

            /// <summary>
            /// Each call builds a fresh element tree, so no controls are shared between instances;
            /// the grid is returned typed as object.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Grid template = new global::Xamarin.Forms.Grid();
                // Gives every created grid its own name scope, so element names inside one
                // instance cannot clash with those of another.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(template, new global::Xamarin.Forms.Internals.NameScope());
                template.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                    // Two "*" columns split the available width equally; a 300-unit-wide row gives
                    // each cell 150.
                    Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*")
                });
                template.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                    Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*")
                });

                global::Xamarin.Forms.Grid editHolder = new global::Xamarin.Forms.Grid();
                // A dynamic resource keeps the background tied to the "LinkColor" key, so a later
                // change to that resource repaints the cell.
                editHolder.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "LinkColor");
                editHolder.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Fill;
                editHolder.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Fill;
                global::Xamarin.Forms.Grid.SetColumn(editHolder, 0);
                global::Xamarin.Forms.TapGestureRecognizer editTap = new global::Xamarin.Forms.TapGestureRecognizer();
                // The handler is a method on the root page, so taps on any instance run page code.
                editTap.Tapped += new global::System.EventHandler(root.Editing_OnTapped);
                editHolder.GestureRecognizers.Add(editTap);

                global::Xamarin.Forms.Grid editIconHolder = new global::Xamarin.Forms.Grid();
                editIconHolder.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                editIconHolder.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                global::Xamarin.Forms.Label editIconLabel = new global::Xamarin.Forms.Label();
                editIconLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                editIconLabel.FontSize = 30;
                // FindStyle can return null, and then the label keeps no explicit style.
                editIconLabel.Style = FindStyle("MaterialIcon");
                editIconLabel.TextColor = global::Xamarin.Forms.Color.White;
                editIconLabel.Text = "\uF3EB";
                editIconHolder.Children.Add(editIconLabel);
                editHolder.Children.Add(editIconHolder);
                template.Children.Add(editHolder);

                global::Xamarin.Forms.Grid deleteHolder = new global::Xamarin.Forms.Grid();
                deleteHolder.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "PelberiaColor");
                deleteHolder.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Fill;
                deleteHolder.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Fill;
                // Column 1 places this cell in the right half, beside the column-0 cell.
                global::Xamarin.Forms.Grid.SetColumn(deleteHolder, 1);
                global::Xamarin.Forms.TapGestureRecognizer deleteTap = new global::Xamarin.Forms.TapGestureRecognizer();
                // Wired to the page the same way as the column-0 cell, but to a separate handler.
                deleteTap.Tapped += new global::System.EventHandler(root.Deleting_OnTapped);
                deleteHolder.GestureRecognizers.Add(deleteTap);

                global::Xamarin.Forms.Grid deleteIconHolder = new global::Xamarin.Forms.Grid();
                deleteIconHolder.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                deleteIconHolder.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                global::Xamarin.Forms.Label deleteIconLabel = new global::Xamarin.Forms.Label();
                deleteIconLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                deleteIconLabel.FontSize = 30;
                deleteIconLabel.Style = FindStyle("MaterialIcon");
                deleteIconLabel.TextColor = global::Xamarin.Forms.Color.White;
                deleteIconLabel.Text = "\uF1C0";
                deleteIconHolder.Children.Add(deleteIconLabel);
                deleteHolder.Children.Add(deleteIconHolder);
                template.Children.Add(deleteHolder);

                return template;
            }

            /// <summary>
            /// Page resources win over application resources for the same key; a value under the
            /// key that is not a Style makes the cast throw.
            /// </summary>
            private global::Xamarin.Forms.Style FindStyle(string key) {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return (global::Xamarin.Forms.Style)value;
                if (global::Xamarin.Forms.Application.Current != null
                    && global::Xamarin.Forms.Application.Current.Resources != null
                    && global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
                    return (global::Xamarin.Forms.Style)value;
                // Reached when neither resource dictionary exists or neither holds the key.
                return null;
            }
        }
    }
}
#pragma warning restore 1591
