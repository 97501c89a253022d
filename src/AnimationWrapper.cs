/*
 * Collects Xamanimation animations declared as XAML content of a trigger action. It starts them
 * all together and completes once every animation's Begin task has finished.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Linq;
using UXDivers.Grial;
using Xamanimation;

namespace Pelberia.Mobile
{
    [Xamarin.Forms.ContentProperty ("Animations")]
    public class AnimationWrapper : ITriggerAction
    {

        public AnimationWrapper ()
        {
            Animations = new Collection<AnimationBase> ();
        }

        public Collection<AnimationBase> Animations { get; set; }

        public Task Execute()
        {
            return Task.WhenAll (Animations.Select(x => x.Begin()));
        }
    }
}
