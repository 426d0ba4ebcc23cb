// Stand-in for FairyGUI's UIPackage and UIObjectFactory: a package is one view file,
// Resources/UI/<Package>.xml, whose packageDescription holds components and sounds by name.
// CreateObject builds a component (class from a registered extension, else from its kind), names
// it after the item and calls ConstructFromXML, which builds its children.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> extensions = new Dictionary<string, Type>();

        public static void SetPackageItemExtension(string url, Type type)
        {
            extensions[url] = type;
        }
    }

    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> _packages = new Dictionary<string, UIPackage>();
        readonly Dictionary<string, XElement> _items = new Dictionary<string, XElement>();

        public string name { get; private set; }

        /// <summary>
        /// Reads the view file once; the package's name is the path's last part.
        /// </summary>
        public static UIPackage AddPackage(string assetPath)
        {
            string pkgName = assetPath.Substring(assetPath.LastIndexOf('/') + 1);
            if (!_packages.TryGetValue(pkgName, out UIPackage pkg))
            {
                XElement root = XElement.Parse(Resources.Load<TextAsset>(assetPath).text);
                pkg = new UIPackage { name = pkgName };
                foreach (XElement item in root.Elements())
                {
                    pkg._items[(string)item.Attribute("name")] = item;
                }
                _packages[pkgName] = pkg;
            }
            return pkg;
        }

        public static GObject CreateObject(string pkgName, string resName)
        {
            return _packages.TryGetValue(pkgName, out UIPackage pkg) ? pkg.CreateObject(resName) : null;
        }

        /// <summary>
        /// url is "ui://Package/Item".
        /// </summary>
        public static GObject CreateObjectFromURL(string url)
        {
            string[] parts = url.Substring(5).Split('/');
            return CreateObject(parts[0], parts[1]);
        }

        /// <summary>
        /// A sound item gives an NAudioClip (without a native clip: nothing is played).
        /// </summary>
        public static object GetItemAssetByURL(string url)
        {
            string[] parts = url.Substring(5).Split('/');
            if (_packages.TryGetValue(parts[0], out UIPackage pkg) && pkg._items.TryGetValue(parts[1], out XElement item) && item.Name == "sound")
            {
                return new NAudioClip(null);
            }
            return null;
        }

        public GObject CreateObject(string resName)
        {
            XElement item = _items[resName];
            GObject obj;
            if (UIObjectFactory.extensions.TryGetValue("ui://" + name + "/" + resName, out Type type))
            {
                obj = (GObject)Activator.CreateInstance(type);
            }
            else if ((string)item.Attribute("extention") == "Button")
            {
                obj = new GButton();
            }
            else if ((string)item.Attribute("extention") == "ProgressBar")
            {
                obj = new GProgressBar();
            }
            else
            {
                obj = new GComponent();
            }
            obj.name = resName;
            obj.ConstructFromXML(new XML(item, this));
            return obj;
        }
    }
}
