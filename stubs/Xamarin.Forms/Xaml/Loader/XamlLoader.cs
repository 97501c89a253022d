// Stand-in for Xamarin.Forms.Xaml: builds the object tree of a .xaml onto its root object at run time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var file = XamlFile.ForClass(callingType);
            new XamlLoader(callingType.Assembly, file, view, new List<object>(), new List<INameScope>()).Load(file.Root);
            return view;
        }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message, IXmlLineInfo lineInfo = null, Exception innerException = null)
            : base(lineInfo != null && lineInfo.HasLineInfo() ? $"Position {lineInfo.LineNumber}:{lineInfo.LinePosition}. {message}" : message, innerException)
        {
        }
    }

    internal sealed class XamlLoader : IServiceProvider
    {
        public static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string Forms = "http://xamarin.com/schemas/2014/forms";
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly HashSet<Assembly> referencing = new HashSet<Assembly>();
        static List<(string Uri, string Ns, Assembly Assembly)> xmlns;

        readonly Assembly assembly;
        readonly XamlFile file;
        readonly object root;
        List<object> parents;
        readonly List<INameScope> scopes;
        readonly List<Action> pending = new List<Action>();
        bool last;
        HashSet<string> ignorable;
        internal Type Expected;
        internal XElement Context;

        public XamlLoader(Assembly assembly, XamlFile file, object root, List<object> parents, List<INameScope> scopes)
        {
            this.assembly = assembly;
            this.file = file;
            this.root = root;
            this.parents = parents;
            this.scopes = scopes;
        }

        /// <summary>
        /// Returns null for every service type, where Xamarin.Forms supplies services such as
        /// IProvideValueTarget, IRootObjectProvider and IXamlTypeResolver. The extensions in this
        /// stub cast the loader itself instead, so a markup extension that asks for these services
        /// gets null.
        /// </summary>
        public object GetService(Type serviceType) => null;

        public void Load(XElement e)
        {
            Ignorables(e);
            var scope = new NameScope();
            scopes.Add(scope);
            if (root is BindableObject b)
                NameScope.SetNameScope(b, scope);
            Register(e, root);
            parents.Add(root);
            Fill(root, e, null);
            Finish();
        }

        void Ignorables(XElement e)
        {
            var mc = e.Attributes().FirstOrDefault(a => a.Name.LocalName == "Ignorable")?.Name.Namespace;
            ignorable = new HashSet<string> { "http://schemas.openxmlformats.org/markup-compatibility/2006" };
            if (mc != null)
                foreach (var p in e.Attribute(mc + "Ignorable").Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    ignorable.Add(e.GetNamespaceOfPrefix(p)?.NamespaceName ?? p);
        }

        void Finish()
        {
            last = true;
            foreach (var a in pending)
                a();
        }

        void Register(XElement e, object o)
        {
            if (e.Attribute(X + "Name") is XAttribute n)
                scopes[scopes.Count - 1].RegisterName(n.Value, o);
        }

        // Elements

        object Create(XElement e)
        {
            try
            {
                return CreateCore(e);
            }
            catch (Exception ex) when (!(ex is XamlParseException) && !(ex is Pending))
            {
                throw new XamlParseException($"{file.Path}: {ex.Message}", e, ex);
            }
        }

        object CreateCore(XElement e)
        {
            var name = e.Name.LocalName;
            if (e.Name.Namespace == X && Type.GetType("System." + name) is Type prim)
                return Convert(e.Value.Trim(), prim, null, e);
            if (name == "OnPlatform" && e.Name.NamespaceName == Forms)
                return OnPlatform(e);
            var type = TypeOf(e);
            if (type == typeof(DataTemplate) || type == typeof(ControlTemplate))
                return Template(e, type);
            if (!e.HasElements && e.Value.Trim().Length > 0 && ContentProperty(type) == null)
                return Convert(e.Value.Trim(), type, null, e);
            var used = new HashSet<string>();
            var o = Instantiate(type, e, used);
            Register(e, o);
            parents.Add(o);
            try
            {
                Fill(o, e, used);
            }
            finally
            {
                parents.RemoveAt(parents.Count - 1);
            }
            return Provide(o, null, e);
        }

        object Instantiate(Type type, XElement e, HashSet<string> used)
        {
            if (type.IsValueType || type.GetConstructor(Any, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            // A type with no parameterless constructor is built from the first public constructor
            // whose parameter names each match an attribute with no namespace, ignoring case.
            // x:Arguments and x:FactoryMethod are not read here, unlike in Xamarin.Forms.
            foreach (var c in type.GetConstructors())
            {
                var ps = c.GetParameters();
                var attrs = ps.Select(p => e.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None
                    && string.Equals(a.Name.LocalName, p.Name, StringComparison.OrdinalIgnoreCase))).ToList();
                if (attrs.Any(a => a == null))
                    continue;
                foreach (var a in attrs)
                    used.Add(a.Name.LocalName);
                return c.Invoke(ps.Select((p, i) => Value(attrs[i].Value, p.ParameterType, null, e)).ToArray());
            }
            throw new XamlParseException($"No constructor for {type}", e);
        }

        object OnPlatform(XElement e)
        {
            var type = TypeName(e.Attribute(X + "TypeArguments").Value, e);
            var on = e.Elements().FirstOrDefault(o => ((string)o.Attribute("Platform") ?? "").Split(',').Any(p => p.Trim() == Device.RuntimePlatform));
            if (on?.Attribute("Value") is XAttribute v)
                return Value(v.Value, type, null, on);
            if (on?.Elements().FirstOrDefault() is XElement child)
                return Convert(Create(child), type, null, on);
            if (e.Attribute("Default") is XAttribute d)
                return Value(d.Value, type, null, e);
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        // DataTemplate and ControlTemplate: the content is built each time the template is used, in a fresh name scope.
        object Template(XElement e, Type type)
        {
            var content = e.Elements().FirstOrDefault(c => !ignorable.Contains(c.Name.NamespaceName));
            var outer = parents.ToList();
            var outerScopes = scopes.ToList();
            var ign = ignorable;
            Func<object> load = () =>
            {
                var loader = new XamlLoader(assembly, file, root, outer.ToList(), outerScopes.Concat(new[] { new NameScope() }).ToList()) { ignorable = ign };
                var o = loader.Create(content);
                if (o is BindableObject b)
                    NameScope.SetNameScope(b, loader.scopes[loader.scopes.Count - 1]);
                loader.Finish();
                return o;
            };
            var t = Activator.CreateInstance(type, load);
            Register(e, t);
            return t;
        }

        // Attributes and child elements

        void Fill(object o, XElement e, HashSet<string> used)
        {
            var attrs = e.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != X && !ignorable.Contains(a.Name.NamespaceName)
                && (used == null || !used.Contains(a.Name.LocalName))).OrderBy(a => a.Name.LocalName == "Property" ? 0 : 1);
            foreach (var a in attrs)
            {
                var snapshot = parents.ToList();
                try
                {
                    Member(o, a.Name, a.Value, e);
                }
                catch (Pending)
                {
                    pending.Add(() =>
                    {
                        var saved = parents;
                        parents = snapshot;
                        Member(o, a.Name, a.Value, e);
                        parents = saved;
                    });
                }
            }
            var content = new List<XElement>();
            foreach (var c in e.Elements().Where(c => !ignorable.Contains(c.Name.NamespaceName)))
            {
                var dot = c.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    content.Add(c);
                    continue;
                }
                var owner = TypeOf(c.Name.NamespaceName, c.Name.LocalName.Substring(0, dot), c);
                var prop = c.Name.LocalName.Substring(dot + 1);
                if (owner.IsInstanceOfType(o) && (Property(o.GetType(), prop) != null || Bindable(o.GetType(), prop) != null))
                    SetElements(o, prop, null, c.Elements().ToList(), c);
                else
                    SetElements(o, prop, owner, c.Elements().ToList(), c);
            }
            var cp = ContentProperty(o.GetType());
            if (content.Count > 0 && cp != null)
                SetElements(o, cp, null, content, e);
            else if (content.Count > 0)
                foreach (var c in content)
                    Add(o, Create(c), c);
            else if (cp != null && !e.HasElements && e.Value.Trim().Length > 0)
                Member(o, cp, e.Value.Trim(), e);
        }

        // A property element or the content property: a single value, or items added to the collection it holds.
        void SetElements(object o, string name, Type owner, List<XElement> children, XElement e)
        {
            var bp = owner != null ? Attached(owner, name, e) : Bindable(o.GetType(), name);
            var pi = owner != null ? null : Property(o.GetType(), name);
            var type = pi?.PropertyType ?? bp?.ReturnType;
            if (children.Count == 0)
            {
                Member(o, owner == null ? name : XName.Get(owner.Name + "." + name, e.Name.NamespaceName), e.Value.Trim(), e, owner);
                return;
            }
            if (type == null)
                throw new XamlParseException($"No property {name} on {o.GetType()}", e);
            foreach (var c in children)
            {
                var v = Create(c);
                if (o is Setter setter && name == "Value")
                    setter.Value = Convert(v, setter.Property?.ReturnType, null, c);
                else if (children.Count == 1 && type.IsInstanceOfType(v) || !IsCollection(type) && !IsCollection(Get(o, pi, bp)))
                    Set(o, pi, bp, v, c);
                else
                {
                    var coll = Get(o, pi, bp);
                    if (coll == null)
                        Set(o, pi, bp, coll = Activator.CreateInstance(type), c);
                    Add(coll, v, c);
                }
            }
        }

        static bool IsCollection(object v) => v is IEnumerable && !(v is string) || v is Type t && typeof(IEnumerable).IsAssignableFrom(t) && t != typeof(string);

        static object Get(object o, PropertyInfo pi, BindableProperty bp)
            => pi != null && pi.CanRead ? pi.GetValue(o) : bp != null && o is BindableObject b ? b.GetValue(bp) : null;

        void Add(object coll, object v, XElement c)
        {
            var key = (string)c.Attribute(X + "Key");
            if (coll is ResourceDictionary rd)
            {
                if (key != null)
                    rd.Add(key, v);
                else if (v is Style s)
                    rd.Add(s);
                else if (v is ResourceDictionary md)
                    rd.MergedDictionaries.Add(md);
                else
                    throw new XamlParseException("Resources need an x:Key", c);
                return;
            }
            if (coll is IDictionary d)
                d[key] = v;
            else if (coll is IList l)
                l.Add(v);
            else
            {
                var add = coll.GetType().GetInterfaces().Concat(new[] { coll.GetType() }).SelectMany(t => t.GetMethods())
                    .FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(v))
                    ?? throw new XamlParseException($"Cannot add {v} to {coll}", c);
                add.Invoke(coll, new[] { v });
            }
        }

        // One attribute: an event, a bindable or CLR property, or an attached property (Owner.Name).
        void Member(object o, XName name, string raw, XElement e, Type owner = null)
        {
            try
            {
                MemberCore(o, name, raw, e, owner);
            }
            catch (Exception ex) when (!(ex is XamlParseException) && !(ex is Pending))
            {
                throw new XamlParseException($"{file.Path}: {name.LocalName}=\"{raw}\": {ex.Message}", e, ex);
            }
        }

        void MemberCore(object o, XName name, string raw, XElement e, Type owner)
        {
            var local = name.LocalName;
            var dot = local.IndexOf('.');
            if (dot > 0)
            {
                owner = owner ?? TypeOf((name.Namespace == XNamespace.None ? e.GetDefaultNamespace() : name.Namespace).NamespaceName, local.Substring(0, dot), e);
                local = local.Substring(dot + 1);
                var abp = Attached(owner, local, e);
                Apply((BindableObject)o, abp, Value(raw, abp.ReturnType, owner.GetMethod("Get" + local), e));
                return;
            }
            var type = o.GetType();
            if (o is ResourceDictionary rd && local == "Source")
            {
                var asm = raw.Contains(";assembly=") ? AssemblyNamed(raw.Substring(raw.IndexOf(";assembly=") + 10)) : assembly;
                rd.SetAndLoadSource(new Uri(raw, UriKind.RelativeOrAbsolute), file.Resolve(asm, raw), asm, e);
                return;
            }
            if (o is Setter setter && local == "Property")
            {
                setter.Property = SetterProperty(raw, e);
                return;
            }
            if (o is Setter s2 && local == "Value")
            {
                var target = TargetType();
                s2.Value = Value(raw, s2.Property.ReturnType, target == null ? null : Property(target, s2.Property.PropertyName), e);
                return;
            }
            if (type.GetEvent(local) is EventInfo ev)
            {
                var m = Handler(root.GetType(), raw) ?? throw new XamlParseException($"No method {raw} on {root.GetType()} for {local}", e);
                ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, root, m));
                return;
            }
            var bp = Bindable(type, local);
            var pi = Property(type, local);
            if (bp == null && pi == null)
                throw new XamlParseException($"No property, bindable property or event for {local} on {type}", e);
            Set(o, pi, bp, Value(raw, pi?.PropertyType ?? bp.ReturnType, pi, e), e);
        }

        static MethodInfo Handler(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
                if (t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name) is MethodInfo m)
                    return m;
            return null;
        }

        void Set(object o, PropertyInfo pi, BindableProperty bp, object v, XElement e)
        {
            if (bp != null && o is BindableObject b)
                Apply(b, bp, v);
            else if (pi?.CanWrite == true)
                pi.SetValue(o, Convert(v, pi.PropertyType, pi, e));
            else
                throw new XamlParseException($"Cannot set {pi?.Name ?? bp?.PropertyName} on {o.GetType()}", e);
        }

        static void Apply(BindableObject b, BindableProperty bp, object v)
        {
            if (v is BindingBase binding)
                b.SetBinding(bp, binding);
            else if (v is DynamicResource dr)
                ((IDynamicResourceHandler)b).SetDynamicResource(bp, dr.Key);
            else
                b.SetValue(bp, v);
        }

        BindableProperty SetterProperty(string raw, XElement e)
        {
            var dot = raw.LastIndexOf('.');
            if (dot > 0)
                return Attached(TypeName(raw.Substring(0, dot), e), raw.Substring(dot + 1), e);
            var target = TargetType() ?? throw new XamlParseException("Setter outside of a Style or a trigger", e);
            return Bindable(target, raw) ?? throw new XamlParseException($"No bindable property {raw} on {target}", e);
        }

        Type TargetType()
        {
            for (var i = parents.Count - 1; i >= 0; i--)
                if (parents[i].GetType().GetProperty("TargetType")?.GetValue(parents[i]) is Type t)
                    return t;
            return null;
        }

        static PropertyInfo Property(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
                if (t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) is PropertyInfo p && p.GetIndexParameters().Length == 0)
                    return p;
            return null;
        }

        static BindableProperty Bindable(Type t, string name)
            => t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty;

        static BindableProperty Attached(Type owner, string name, XElement e)
            => Bindable(owner, name) ?? throw new XamlParseException($"No attached property {name} on {owner}", e);

        static string ContentProperty(Type t)
            => t.GetCustomAttributes(typeof(ContentPropertyAttribute), true).Cast<ContentPropertyAttribute>().FirstOrDefault()?.Name;

        // Values

        object Value(string raw, Type type, MemberInfo member, XElement e)
        {
            if (raw.StartsWith("{}"))
                return raw.Substring(2);
            if (raw.StartsWith("{"))
            {
                var i = 0;
                return Convert(Markup(raw, ref i, e, type), type, member, e);
            }
            return Convert(raw, type, member, e);
        }

        internal object Convert(object v, Type type, MemberInfo member, XElement e)
        {
            if (v == null || type == null || type.IsInstanceOfType(v) || v is BindingBase || v is DynamicResource)
                return v;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (v is string s)
            {
                var a = member?.GetCustomAttribute<TypeConverterAttribute>();
                if (a != null && a.ConverterTypeName.Contains(nameof(ReferenceTypeConverter)))
                    return Name(s);
                if (a != null)
                    return ((TypeConverter)Activator.CreateInstance(Type.GetType(a.ConverterTypeName, true))).ConvertFromInvariantString(s);
                if (type == typeof(Type))
                    return TypeName(s, e);
                if (type == typeof(Uri))
                    return new Uri(s, UriKind.RelativeOrAbsolute);
                if (type.IsEnum)
                    return Enum.Parse(type, s, true);
                if (type.IsAssignableFrom(typeof(List<string>)))
                    return s.Split(',').Select(p => p.Trim()).ToList();
                if (TypeConversion.Converter(type) == null && (type.GetField(s, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
                    ?? type.GetProperty(s, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)) is object named && type.IsInstanceOfType(named))
                    return named;
            }
            return TypeConversion.TryConvert(v, type, out var r) ? r : throw new XamlParseException($"Cannot convert \"{v}\" to {type}", e);
        }

        // Markup extensions: {Type positional, Name=value, Name={Nested}, Name='quoted, with commas'}
        object Markup(string s, ref int i, XElement e, Type expected)
        {
            i++;
            var start = i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '}' && s[i] != ',')
                i++;
            var type = TypeName(s.Substring(start, i - start), e, true);
            var ext = Activator.CreateInstance(type);
            while (true)
            {
                while (i < s.Length && (char.IsWhiteSpace(s[i]) || s[i] == ','))
                    i++;
                if (i >= s.Length)
                    throw new XamlParseException($"Unterminated markup extension {s}", e);
                if (s[i] == '}')
                {
                    i++;
                    break;
                }
                string name = null;
                var j = i;
                while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '.' || s[j] == ':'))
                    j++;
                var k = j;
                while (k < s.Length && char.IsWhiteSpace(s[k]))
                    k++;
                if (k < s.Length && s[k] == '=' && j > i)
                {
                    name = s.Substring(i, j - i);
                    i = k + 1;
                    while (i < s.Length && char.IsWhiteSpace(s[i]))
                        i++;
                }
                name = name ?? ContentProperty(type) ?? throw new XamlParseException($"{type} takes no positional argument", e);
                var pi = Property(type, name) ?? throw new XamlParseException($"No property {name} on {type}", e);
                object v;
                if (s[i] == '{')
                    v = Markup(s, ref i, e, pi.PropertyType);
                else
                {
                    var sb = new System.Text.StringBuilder();
                    var quote = s[i] == '\'' || s[i] == '"' ? s[i++] : '\0';
                    for (; i < s.Length && (quote != '\0' ? s[i] != quote : s[i] != ',' && s[i] != '}'); i++)
                        sb.Append(s[i] == '\\' && i + 1 < s.Length ? s[++i] : s[i]);
                    if (quote != '\0')
                        i++;
                    v = quote != '\0' ? sb.ToString() : sb.ToString().Trim();
                }
                pi.SetValue(ext, Convert(v, pi.PropertyType, pi, e));
            }
            return Provide(ext, expected, e);
        }

        object Provide(object ext, Type expected, XElement e)
        {
            var (saved, savedContext) = (Expected, Context);
            (Expected, Context) = (expected, e);
            try
            {
                return ext is IMarkupExtension m ? m.ProvideValue(this) : ext;
            }
            finally
            {
                (Expected, Context) = (saved, savedContext);
            }
        }

        internal object Resource(string key, XElement e)
        {
            for (var i = parents.Count - 1; i >= 0; i--)
            {
                var p = parents[i];
                var rd = p as ResourceDictionary ?? (p as Element)?.resources;
                if (rd != null && rd.TryGetValue(key, out var v))
                    return v;
            }
            if (Application.Current?.resources is ResourceDictionary app && app.TryGetValue(key, out var a))
                return a;
            throw new XamlParseException($"{file.Path}: StaticResource not found for key {key}", e ?? Context);
        }

        internal object Name(string name)
        {
            for (var i = scopes.Count - 1; i >= 0; i--)
                if (scopes[i].FindByName(name) is object o)
                    return o;
            if (last)
                throw new XamlParseException($"Can not find the object referenced by `{name}`");
            throw new Pending();
        }

        internal sealed class Pending : Exception { }

        // Types: xmlns to CLR namespaces (clr-namespace:NS;assembly=ASM, XmlnsDefinition), x: types, Extension suffix.

        internal Type TypeName(string qualified, XElement e, bool extension = false)
        {
            e = e ?? Context;
            var colon = qualified.IndexOf(':');
            var ns = colon < 0 ? e.GetDefaultNamespace() : e.GetNamespaceOfPrefix(qualified.Substring(0, colon));
            return TypeOf(ns.NamespaceName, qualified.Substring(colon + 1), e, extension);
        }

        Type TypeOf(XElement e)
        {
            var args = (string)e.Attribute(X + "TypeArguments");
            if (args == null)
                return TypeOf(e.Name.NamespaceName, e.Name.LocalName, e, false, true);
            var ta = args.Split(',').Select(a => TypeName(a.Trim(), e)).ToArray();
            return TypeOf(e.Name.NamespaceName, e.Name.LocalName + "`" + ta.Length, e).MakeGenericType(ta);
        }

        // A markup extension is looked for with the Extension suffix first, an element without it first.
        Type TypeOf(string ns, string local, XElement e, bool extension = false, bool element = false)
        {
            var key = ns + "|" + local + "|" + extension + element + "|" + assembly.FullName;
            lock (types)
            {
                if (types.TryGetValue(key, out var t))
                    return t;
                var candidates = Namespaces(ns).ToList();
                var names = extension ? new[] { local + "Extension", local }
                    : element ? new[] { local, local + "Extension" } : new[] { local };
                t = names.SelectMany(n => candidates.Select(c => c.Assembly.GetType(c.Ns + "." + n))).FirstOrDefault(c => c != null) ?? throw new XamlParseException($"Type {local} not found in xmlns {ns}", e);
                return types[key] = t;
            }
        }

        IEnumerable<(string Ns, Assembly Assembly)> Namespaces(string uri)
        {
            if (uri == X.NamespaceName)
                return new[] { ("System", typeof(object).Assembly), ("Xamarin.Forms.Xaml", typeof(XamlLoader).Assembly) };
            if (uri.StartsWith("clr-namespace:"))
            {
                var parts = uri.Substring(14).Split(';');
                var named = parts.Length > 1 ? AssemblyNamed(parts[1].Substring(parts[1].IndexOf('=') + 1)) : assembly;
                return new[] { named }.Concat(Known()).Where(a => a != null).Distinct().Select(a => (parts[0], a));
            }
            lock (types)
                xmlns = xmlns ?? Known().SelectMany(a => a.GetCustomAttributes<XmlnsDefinitionAttribute>().Select(x => (x.XmlNamespace, x.ClrNamespace, a))).ToList();
            return xmlns.Where(x => x.Uri == uri).Select(x => (x.Ns, x.Assembly));
        }

        // The loaded assemblies and those the app references (a stand-in may hold the types of several real assemblies).
        IEnumerable<Assembly> Known()
        {
            lock (types)
                if (referencing.Add(assembly))
                    foreach (var r in assembly.GetReferencedAssemblies())
                        TryLoad(r.FullName);
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic);
        }

        static Assembly AssemblyNamed(string name)
        {
            name = name.Trim();
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name) ?? TryLoad(name);
        }

        static Assembly TryLoad(string name)
        {
            try { return Assembly.Load(new AssemblyName(name)); }
            catch (Exception) { return null; }
        }
    }
}
