// Stand-in for Xamarin.CommunityToolkit, Xamanimation and FFImageLoading: the few members the app calls, and the namespaces it imports.
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init() { }
    }
}

namespace Xamarin.CommunityToolkit.Behaviors { internal class Placeholder { } }
namespace Xamarin.CommunityToolkit.Extensions { internal class Placeholder { } }
namespace Xamarin.CommunityToolkit.UI.Views { internal class Placeholder { } }
namespace Xamarin.CommunityToolkit.UI.Views.Options { internal class Placeholder { } }

namespace Xamanimation
{
    public class AnimationBase : BindableObject
    {
        /// <summary>
        /// Completes at once and animates nothing, whereas Xamanimation's Begin runs the animation
        /// and finishes when it ends.
        /// </summary>
        public Task Begin() => Task.CompletedTask;
    }
}

namespace FFImageLoading
{
    public static class StreamExtensions
    {
        public static byte[] ToByteArray(this Stream stream)
        {
            if (stream is MemoryStream memory)
                return memory.ToArray();
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}

namespace FFImageLoading.Helpers.Exif { internal class Placeholder { } }
namespace FFImageLoading.Svg.Forms { internal class Placeholder { } }
namespace FFImageLoading.Transformations { internal class Placeholder { } }
namespace FFImageLoading.Work { internal class Placeholder { } }
