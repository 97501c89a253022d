/*
 * XAML markup extension that looks up its Text as a key in the application's string resources and
 * localizes the result with Resources.Culture.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile
{
    /// <summary>
    /// permet d'accéder aux clefs de traduction dans les fichiers xaml.
    /// Utiliser <code>{ext:Translate KeyName}</code>
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "Pelberia.Mobile.Properties.Resources";

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {

            // A missing key name yields an empty string.
            if (Text == null)
                return string.Empty;
            // A new ResourceManager is built on every call, over the assembly that contains this
            // type.
            var res = new ResourceManager(ResourceId, IntrospectionExtensions.GetTypeInfo(typeof(TranslateExtension)).Assembly)
                      .GetString(Text, Resources.Culture);
            // When the key is not found, the resource base name itself is returned instead of
            // null.
            return res ?? ResourceId;
        }
    }
}
