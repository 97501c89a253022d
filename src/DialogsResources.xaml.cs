/*
 * Builds dialog and action-sheet resources in code: InitializeComponent adds plain values first,
 * then Label, ListView and Button styles built on them. Static lookups go through
 * GetStaticResource, which checks this dictionary and then the application's resources, so a key
 * must be added before a style reads it. DynamicResource setters resolve later and need no key
 * yet.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Pelberia.Mobile
{
    public partial class DialogsResources : ResourceDictionary
    {
        private void InitializeComponent()
        {
            Add("DialogsCloseWhenBackgroundIsClicked", false);
            Add("DialogsIconsSize", 22d);
            Add("CustomActionSheetPositioning", LayoutOptions.End);
            Add("CustomActionSheetFontSize", 16d);
            Add("DialogsVerticalPositioning", LayoutOptions.Center);
            Add("DialogsIsSeparatorVisible", true);
            Add("DialogsTitleFontSize", 16d);
            Add("DialogsBodyFontSize", 16d);
            Add("NotificationsVerticalPositioning", LayoutOptions.Start);
            Add("NotificationsFontSize", 14d);
            Add("NotificationsIconSize", 40d);
            Add("NotificationsPadding", new Thickness(20d));

            var customActionSheetStyle = new Style(typeof(VisualElement));
            customActionSheetStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("CustomActionSheetBackgroundColor") });
            customActionSheetStyle.Setters.Add(new Setter { Property = global::UXDivers.Grial.Effects.BackgroundGradientProperty, Value = new DynamicResource("CustomActionSheetGradient") });
            Add("CustomActionSheetStyle", customActionSheetStyle);

            var listViewStyle = new Style(typeof(ListView));
            listViewStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            listViewStyle.Setters.Add(new Setter { Property = ListView.SeparatorVisibilityProperty, Value = SeparatorVisibility.None });
            listViewStyle.Setters.Add(new Setter { Property = ListView.RowHeightProperty, Value = 55 });
            Add("CustomActionSheetListViewStyle", listViewStyle);

            var titleStyle = new Style(typeof(Label));
            titleStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("CustomActionSheetTextColor") });
            titleStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            titleStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = GetStaticResource("CustomActionSheetFontSize") });
            titleStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation });
            titleStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = GetStaticResource("AppBoldFontFamily") });
            titleStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            Add("CustomActionSheetTitleStyle", titleStyle);

            var labelStyle = new Style(typeof(Label));
            labelStyle.BasedOn = (Style)GetStaticResource("LabelBoldStyle");
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("CustomActionSheetTextColor") });
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = GetStaticResource("CustomActionSheetFontSize") });
            labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            labelStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation });
            Add("CustomActionSheetLabelStyle", labelStyle);

            var iconStyle = new Style(typeof(Label));
            iconStyle.BasedOn = (Style)GetStaticResource("FontIcon");
            iconStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = GetStaticResource("CustomActionSheetFontSize") });
            iconStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("CustomActionSheetTextColor") });
            Add("CustomActionSheetIconStyle", iconStyle);

            Add("DialogPrimaryActionButtonStyle", CreateDialogButtonStyle("PrimaryActionButtonStyle", true));
            Add("DialogSecondaryActionButtonStyle", CreateDialogButtonStyle("SecondaryActionButtonStyle", false));
            Add("DialogSaveButtonStyle", CreateDialogButtonStyle("SaveButtonStyle", false));
            Add("DialogDeleteButtonStyle", CreateDialogButtonStyle("DeleteButtonStyle", false));
            Add("DialogOutlineInverseButtonStyle", CreateDialogButtonStyle("OutlineInverseButtonStyle", false));
            Add("DialogOutlineButtonStyle", CreateDialogButtonStyle("OutlineButtonStyle", false));
            Add("DialogPrimaryActionOutlineButtonStyle", CreateDialogButtonStyle("PrimaryActionOutlineButtonStyle", false));
            Add("DialogSecondaryActionOutlineButtonStyle", CreateDialogButtonStyle("SecondaryActionOutlineButtonStyle", false));
            Add("DialogSaveOutlineButtonStyle", CreateDialogButtonStyle("SaveOutlineButtonStyle", false));
            Add("DialogDeleteOutlineButtonStyle", CreateDialogButtonStyle("DeleteOutlineButtonStyle", false));
        }

        private Style CreateDialogButtonStyle(string basedOnKey, bool withMargin)
        {
            var style = new Style(typeof(Button));
            // The base key must already exist here or in the application resources, or
            // GetStaticResource throws.
            style.BasedOn = (Style)GetStaticResource(basedOnKey);
            style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = new DynamicResource("DialogsButtonHeightRequest") });
            style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = new DynamicResource("DialogsButtonCornerRadius") });
            style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = new DynamicResource("DialogsButtonWidthRequest") });
            if (withMargin)
            {
                // Only the primary-action dialog button passes true.
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("DialogsButtonMargin") });
            }
            return style;
        }

        private object GetStaticResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Fails during construction rather than leaving the setter unset.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
