// Stand-in for Xamarin.Forms: loads a ResourceDictionary's Source from the .xaml embedded under that path.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public partial class ResourceDictionary
    {
        // A dictionary with an x:Class is made once per class and shared, as in Xamarin.Forms; one without is loaded here.
        static readonly Dictionary<Type, ResourceDictionary> instances = new Dictionary<Type, ResourceDictionary>();

        public void SetAndLoadSource(Uri value, string resourcePath, Assembly assembly, IXmlLineInfo lineInfo)
        {
            source = value;
            var file = XamlFile.ForPath(assembly, resourcePath);
            var type = file.Class == null ? null : assembly.GetType(file.Class);
            if (type == null || !typeof(ResourceDictionary).IsAssignableFrom(type))
            {
                new XamlLoader(assembly, file, this, new List<object>(), new List<INameScope>()).Load(file.Root);
                return;
            }
            lock (instances)
                if (!instances.TryGetValue(type, out mergedInstance))
                    instances[type] = mergedInstance = (ResourceDictionary)Activator.CreateInstance(type);
            mergedInstance.ValuesChanged += OnValuesChanged;
            OnValuesChanged();
        }
    }
}
