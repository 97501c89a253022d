// Stand-in for the Syncfusion controls: a view held in a property becomes a logical child of its owner (binding context, resources, names).
using Xamarin.Forms;

namespace Syncfusion
{
    internal static class Tree
    {
        public static void Adopt(BindableObject owner, object oldValue, object newValue)
        {
            if (oldValue is Element old && old.Parent == owner)
                old.Parent = null;
            if (newValue is Element element)
                element.Parent = (Element)owner;
        }
    }
}
