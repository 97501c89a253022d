/*
 * Attached CornerRadius property that adds a RoundCornersEffect to a view when the radius becomes
 * positive and removes it when the radius returns to zero. Effects are routed by their
 * group-qualified id to a platform implementation.
 */
using System.Linq;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class RoundCornersEffect : RoutingEffect
    {
        public RoundCornersEffect () : base("Pelberia.Mobile.RoundCornersEffect")
        {
        }

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(int), typeof(RoundCornersEffect), 0, propertyChanged: OnCornerRadiusChanged);

        public static int GetCornerRadius (BindableObject view)
        {
            return (int)view.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius (BindableObject view, int value)
        {
            view.SetValue(CornerRadiusProperty, value);
        }

        static void OnCornerRadiusChanged (BindableObject bindable, object oldValue, object newValue)
        {
            // Only a View has an Effects collection, so other bindables are ignored.
            if (!(bindable is View view)) return;
            var cornerRadius = (int)newValue;

            var borderEffect = view.Effects.OfType<RoundCornersEffect>().FirstOrDefault();
            // The existing-instance check keeps at most one effect per view; changing 10 to 20
            // adds nothing. A negative radius neither adds nor removes the effect.
            if (cornerRadius > 0 && borderEffect == null)
            {
                view.Effects.Add(new RoundCornersEffect());
            }
            if (cornerRadius == 0 && borderEffect != null)
            {
                view.Effects.Remove(borderEffect);
            }
        }
    }
}
