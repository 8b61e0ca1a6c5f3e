/*
 * Holds the About-box text in a lazily created singleton. Init must run before the properties are
 * read, since they stay null until then.
 */
using System;
using System.Reflection;
using DevExpress.ExpressApp;

namespace ZalnoRo.ExpressApp.Win
{
    /// <summary>
    /// The product's name, version and copyright line, taken from the application and the
    /// program's assembly.
    /// </summary>
    public class AboutInfo
    {
        private static readonly Lazy<AboutInfo> lazy = new Lazy<AboutInfo>(() => new AboutInfo());
        public static AboutInfo Instance { get { return lazy.Value; } }

        private AboutInfo() { }

        public string ProductName { get; private set; }
        public string Version { get; private set; }
        public string Copyright { get; private set; }

        public void Init(XafApplication application)
        {
            var assembly = Assembly.GetExecutingAssembly();
            ProductName = application.Title ?? application.ApplicationName;
            Version = assembly.GetName().Version.ToString();
            Copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? $"{ProductName} {Version}";
        }
    }
}
