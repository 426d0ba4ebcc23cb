// Stand-in for FairyGUI.Utils.XML: a small wrapper around an XElement of a view file
// (Resources/UI/<Package>.xml), remembering the package it came from so that children can be
// built from other components of the same package.
using System.Collections.Generic;
using System.Xml.Linq;

namespace FairyGUI.Utils
{
    public class XML
    {
        readonly XElement _element;

        internal XML(XElement element, UIPackage package)
        {
            _element = element;
            this.package = package;
        }

        internal UIPackage package { get; }

        public string name
        {
            get { return _element.Name.LocalName; }
        }

        public string GetAttribute(string attrName)
        {
            return (string)_element.Attribute(attrName);
        }

        public XML GetNode(string selector)
        {
            XElement e = _element.Element(selector);
            return e == null ? null : new XML(e, package);
        }

        public List<XML> Elements(string selector = null)
        {
            List<XML> list = new List<XML>();
            foreach (XElement e in selector == null ? _element.Elements() : _element.Elements(selector))
            {
                list.Add(new XML(e, package));
            }
            return list;
        }
    }
}
