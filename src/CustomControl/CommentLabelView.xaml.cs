/*
 * Turns a list of comment fragments into one formatted label. Whenever CommentDetail is assigned,
 * the change callback rebuilds every span of myLabel from the list. Fragments that carry a
 * username are highlighted and get a tap that runs CommandLabel with that username. CommandLabel
 * is read only during that rebuild, so it should be set before CommentDetail.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.CustomControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentLabelView : ContentView
    {
        /// <summary>
        /// The change callback fires only when a different value is assigned, so adding items to
        /// the same list in place does not rebuild the label.
        /// </summary>
        public static readonly BindableProperty CommentDetailProperty =
                BindableProperty.Create("CommentDetail",
                typeof(List<CommentDetailModel>),
                typeof(CommentLabelView),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: CommentDetailPropertyChanged);

        public static readonly BindableProperty CommandLabelProperty =
            BindableProperty.Create("CommandLabel",
            typeof(ICommand),
            typeof(CommentLabelView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);
        public CommentLabelView()
        {
            InitializeComponent();
        }
        public ICommand CommandLabel
        {
            get => (ICommand)GetValue(CommandLabelProperty);
            set => SetValue(CommandLabelProperty, value);
        }
        public List<CommentDetailModel> CommentDetail
        {
            get => (List<CommentDetailModel>)GetValue(CommentDetailProperty);
            set => SetValue(CommentDetailProperty, value);
        }

        private static void CommentDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (CommentLabelView)bindable;
            var formattedString = new FormattedString();
            // A null or non-list value skips the loop, so the label gets an empty FormattedString
            // and is cleared.
            if(newValue is List<CommentDetailModel> data)
            {
                data.ForEach(commentDetail =>
                {
                    var span = new Span
                    {
                        Text = commentDetail.Detail,
                        TextColor = Color.Black
                    };
                    // For example, a fragment with Username "ann" gets a light blue background and
                    // a tap that passes "ann" to CommandLabel. A fragment with a null or empty
                    // username stays plain black text.
                    if (!string.IsNullOrEmpty(commentDetail.Username))
                    {
                        span.BackgroundColor = Color.LightSkyBlue;
                        var tgr = new TapGestureRecognizer();
                        tgr.CommandParameter = commentDetail.Username;
                        // The current command is captured here, so assigning CommandLabel later
                        // does not update spans that already exist.
                        tgr.Command = control.CommandLabel;
                        span.GestureRecognizers.Add(tgr);
                    }
                    formattedString.Spans.Add(span);
                });
            }
            control.myLabel.FormattedText = formattedString;
        }
    }
}
