/*
 * Picks the item template for training content by the item's exact runtime type: gear
 * instructions, sub-axe cells and category views each get their own template, and any other type
 * gets null.
 */
using Pelberia.Mobile.Models.AxBealDatabase;
using Pelberia.Mobile.Models.Training;
using Xamarin.Forms;

namespace Pelberia.Mobile.Controls.Training
{
    /// <summary>
    /// Content placed inside the selector in XAML is assigned to CategoryTemplate.
    /// </summary>
    [ContentProperty(nameof(CategoryTemplate))]
    public class TrainingContentTemplateSelector : DataTemplateSelector
    {

        public DataTemplate CategoryTemplate { get; set; }
        public DataTemplate SubAxeTemplate { get; set; }
        public DataTemplate GearTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Exact type equality is used, so a subclass of a listed model gets no template; item
            // must not be null, since GetType is called on it.
            var clas = item.GetType();

            if (clas == typeof(GearInstructionModel))
            {
                return GearTemplate;
            }
            else if (clas == typeof(SubAxeCell))
            {
                return SubAxeTemplate;
            }
            else if (clas == typeof(CategoryView))
            {
                return CategoryTemplate;
            }
            else
            {
                return null;
            }
        }
    }
}
