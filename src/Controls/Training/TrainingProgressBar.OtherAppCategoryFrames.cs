/*
 * Sizes and colours two nested frames from a category so that the inner frame shows progress.
 * Changing Percent or IsForSubAxe reruns ResizeOutCycle, which reads the current Category, Percent
 * and WidthRequest. Category has no change callback, so it must be set before the values that
 * trigger the resize. TestAnimate runs the same sizing with an explicit value, and ReleaseTap
 * scales the outer frame back to normal.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Pelberia.Mobile.Controls.Training
{
    public partial class TrainingProgressBar : ContentView
    {
        #region IsForSubAxeProperty
        /// <summary>
        /// When true, the inner frame keeps its own background colour instead of taking the
        /// category colour.
        /// </summary>
        public static readonly BindableProperty IsForSubAxeProperty =
            BindableProperty.Create(nameof(IsForSubAxe),
            typeof(bool),
            typeof(TrainingProgressBar),
            false,
            BindingMode.TwoWay,
            propertyChanged: ResizeOutCycle);

        public bool IsForSubAxe
        {
            get { return (bool)GetValue(IsForSubAxeProperty); }
            set { SetValue(IsForSubAxeProperty, value); }
        }
        #endregion IsForSubAxeProperty

        #region PercentProperty
        public static readonly BindableProperty PercentProperty =
            BindableProperty.Create(nameof(Percent),
            typeof(double),
            typeof(TrainingProgressBar),
            0d,
            BindingMode.TwoWay,
            propertyChanged: ResizeOutCycle);

        public double Percent
        {
            get { return (double)GetValue(PercentProperty); }
            set { SetValue(PercentProperty, value); }
        }
        #endregion PercentProperty

        #region CategoryProperty
        public static readonly BindableProperty CategoryProperty =
            BindableProperty.Create(nameof(Category),
            typeof(Pelberia.Mobile.Models.AxBealDatabase.Category),
            typeof(TrainingProgressBar));

        public Pelberia.Mobile.Models.AxBealDatabase.Category Category
        {
            get { return (Pelberia.Mobile.Models.AxBealDatabase.Category)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }
        #endregion CategoryProperty

        /// <summary>
        /// Plain field with a change notification, not a bindable property.
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Hides the base property; the extra notification is raised under the name IsEnabled.
        /// </summary>
        public new bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set
            {
                SetValue(IsEnabledProperty, value);
                this.OnPropertyChanged();
            }
        }

        public TrainingProgressBar() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared callback for Percent and IsForSubAxe; it does nothing until Category is set.
        /// </summary>
        private static void ResizeOutCycle(BindableObject aBindable, object aOldValue, object aNewValue)
        {
            var progressBar = aBindable as Pelberia.Mobile.Controls.Training.TrainingProgressBar;

            if (progressBar?.Category == null)
                return;

            // Percent is scaled against the category's bonus percentage, e.g. Percent 0.2 with
            // PourcentageBonus 40 gives 0.2*100/40 = 0.5.
            double realPercent = progressBar.Percent * 100 / progressBar.Category.PourcentageBonus;

            // Moves the outer frame by the control's centre point.
            progressBar.frameOut.Translation = new Point(progressBar.Center.X, progressBar.Center.Y);

            if (!progressBar.IsForSubAxe)
                progressBar.FrameIn.BackgroundColor = progressBar.Category.Color;

            // Outer frame is square, with side WidthCat + Width, e.g. 30 + 20 = 50.
            progressBar.FrameOut.WidthRequest = progressBar.Category.WidthCat + progressBar.Category.Width;
            progressBar.FrameOut.HeightRequest = progressBar.Category.WidthCat + progressBar.Category.Width;

            // With realPercent 0.5 and WidthRequest 100, the inner frame becomes 50 by 50.
            progressBar.FrameIn.WidthRequest = progressBar.WidthRequest * realPercent;
            progressBar.FrameIn.HeightRequest = progressBar.WidthRequest * realPercent;
        }

        public void Flush()
        {
            BindingContext = false;
        }

        /// <summary>
        /// Same sizing as ResizeOutCycle but driven by aValueTest instead of Percent; Category must
        /// already be set.
        /// </summary>
        public void TestAnimate(double aValueTest)
        {
            var progressBar = this as Pelberia.Mobile.Controls.Training.TrainingProgressBar;

            double realPercent = aValueTest * 100 / progressBar.Category.PourcentageBonus;

            progressBar.frameOut.Translation = new Point(progressBar.Center.X, progressBar.Center.Y);

            if (!progressBar.IsForSubAxe)
                progressBar.FrameIn.BackgroundColor = progressBar.Category.Color;

            progressBar.FrameOut.WidthRequest = progressBar.Category.WidthCat + progressBar.Category.Width;
            progressBar.FrameOut.HeightRequest = progressBar.Category.WidthCat + progressBar.Category.Width;

            progressBar.FrameIn.WidthRequest = progressBar.WidthRequest * realPercent;
            progressBar.FrameIn.HeightRequest = progressBar.WidthRequest * realPercent;
        }

        /// <summary>
        /// Animates the outer frame's scale back to 1 over 200 milliseconds.
        /// </summary>
        public async Task ReleaseTap()
        {
            await frameOut.ScaleTo(1, 200);
        }
    }
}
