/*
 * Declares the code-behind of a XAML-compiled control that carries three bindable values: a
 * category, a sub-axe flag and a percent. Each CLR property only reads or writes its registered
 * BindableProperty, so values set in code, in markup or by a binding all land in the same store
 * and raise the usual Xamarin.Forms change notifications.
 */
namespace Pelberia.Mobile.Controls.Training
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingProgressBar
    {
        /// <summary>
        /// All three properties bind two-way by default, so a binding that omits a mode also pushes
        /// changes made on the control back to its source.
        /// </summary>
        public static readonly BindableProperty CategoryProperty = BindableProperty.Create(propertyName: "Category", returnType: typeof(CategoryEnum), declaringType: typeof(TrainingProgressBar), defaultValue: CategoryEnum.None, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsForSubAxeProperty = BindableProperty.Create(propertyName: "IsForSubAxe", returnType: typeof(bool), declaringType: typeof(TrainingProgressBar), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Defaults to -1, so a control whose percent was never set can be told apart from one set
        /// to 0.
        /// </summary>
        public static readonly BindableProperty PercentProperty = BindableProperty.Create(propertyName: "Percent", returnType: typeof(int), declaringType: typeof(TrainingProgressBar), defaultValue: -1, defaultBindingMode: BindingMode.TwoWay);

        public TrainingProgressBar()
        {
            // Loads the layout compiled from the paired XAML file.
            this.InitializeComponent();
        }

        public CategoryEnum Category
        {
            // Reads from the bindable store, so a value supplied by a binding or style is returned
            // here too.
            get => (CategoryEnum)this.GetValue(TrainingProgressBar.CategoryProperty);
            set => this.SetValue(property: TrainingProgressBar.CategoryProperty, value: value);
        }

        public bool IsForSubAxe
        {
            get => (bool)this.GetValue(TrainingProgressBar.IsForSubAxeProperty);
            set => this.SetValue(property: TrainingProgressBar.IsForSubAxeProperty, value: value);
        }

        public int Percent
        {
            get => (int)this.GetValue(TrainingProgressBar.PercentProperty);
            set => this.SetValue(property: TrainingProgressBar.PercentProperty, value: value);
        }
    }
}
