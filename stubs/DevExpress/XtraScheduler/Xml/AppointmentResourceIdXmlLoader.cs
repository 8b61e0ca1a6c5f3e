// Stand-in for DevExpress XtraScheduler (not served by any registry): reads one resource id that
// an appointment stores as <ResourceId Type="..." Value="..." />.
using System;
using System.ComponentModel;
using System.Xml;

namespace DevExpress.XtraScheduler.Xml
{
    public class AppointmentResourceIdXmlLoader
    {
        readonly XmlNode node;

        public AppointmentResourceIdXmlLoader(XmlNode node)
        {
            this.node = node;
        }

        /// <summary>The Value attribute converted to the type the Type attribute names; the text when the type is unknown.</summary>
        public object ObjectFromXml()
        {
            string value = node.Attributes?["Value"]?.Value;
            Type type = Type.GetType(node.Attributes?["Type"]?.Value ?? string.Empty);
            if(value == null || type == null || type == typeof(string))
                return value;
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value);
        }
    }
}
