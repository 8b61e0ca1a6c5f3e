/*
 * Converts workflow definitions between the persistent XpoWorkflowDefinition and a plain
 * XmlWorkflowDefinition that XmlSerializer writes to and reads from XML, so a definition can be
 * exported to a file and imported into an object space. Export copies the fields into the plain
 * class and serializes it. Import deserializes the XML, copies the fields onto a new persistent
 * object, and turns the stored type name back into a Type. The target type is stored as its full
 * name only, and import looks it up only in the assembly that holds ExpressAppModule.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.ExpressApp.Workflow.Xpo;

namespace ZalnoRo.ExpressApp.Module.Win.Managers
{
    public static class WorkflowDefinitionManager
    {
        /// <summary>
        /// TargetObjectType must be set, because its FullName is read without a null check.
        /// FileMode.Create truncates an existing file, so exporting again replaces the earlier
        /// content.
        /// </summary>
        public static void SaveXpoWorkflowDefinitonToXmlWorkflowDefinition(
            XpoWorkflowDefinition xpoWorkflowDefinition,
            string xmlFileName)
        {
            var xmlWorkflowDefinition = new XmlWorkflowDefinition
            {
                Name = xpoWorkflowDefinition.Name,
                Xaml = xpoWorkflowDefinition.Xaml,
                TargetObjectType = xpoWorkflowDefinition.TargetObjectType.FullName,
                Criteria = xpoWorkflowDefinition.Criteria,
                AutoStartWhenObjectFitsCriteria = xpoWorkflowDefinition.AutoStartWhenObjectFitsCriteria,
                AutoStartWhenObjectIsCreated = xpoWorkflowDefinition.AutoStartWhenObjectIsCreated,
                IsActive = xpoWorkflowDefinition.IsActive
            };

            var serializer = new XmlSerializer(typeof(XmlWorkflowDefinition));
            using (var stream = new FileStream(xmlFileName, FileMode.Create))
            {
                serializer.Serialize(stream, xmlWorkflowDefinition);
            }
        }

        public static XmlWorkflowDefinition GetXmlWorkflowDefinitionFromSerializedXml(Stream xmlStream)
        {
            var serializer = new XmlSerializer(typeof(XmlWorkflowDefinition));

            // Any failure, including malformed XML or a document that contains a DTD (rejected by
            // DtdProcessing.Prohibit), comes back as null instead of an exception.
            try
            {
                var reader = XmlReader.Create(xmlStream,
                    new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                var xmlWorkflowDefinition = (XmlWorkflowDefinition) serializer.Deserialize(reader);

                if (xmlWorkflowDefinition != null)
                {
                    return xmlWorkflowDefinition;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        public static XpoWorkflowDefinition GetXpoWorkflowDefinitonFromXmlWorkflowDefinition(string xmlFileName,
            DevExpress.ExpressApp.IObjectSpace objectSpace)
        {
            // OpenOrCreate creates an empty file when the name does not exist. The stream overload
            // then receives an empty stream, and deserialization exceptions reach the caller
            // because that overload has no catch.
            using (var stream = new FileStream(xmlFileName, FileMode.OpenOrCreate))
            {
                return GetXpoWorkflowDefinitonFromXmlWorkflowDefinition(stream, objectSpace);
            }
        }

        public static XpoWorkflowDefinition GetXpoWorkflowDefinitonFromXmlWorkflowDefinition(Stream xmlStream,
            DevExpress.ExpressApp.IObjectSpace objectSpace)
        {
            var serializer = new XmlSerializer(typeof(XmlWorkflowDefinition));
            var reader = XmlReader.Create(xmlStream,
                new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
            var xmlWorkflowDefinition = (XmlWorkflowDefinition) serializer.Deserialize(reader);
            if (xmlWorkflowDefinition != null)
            {
                // The new object is only created in objectSpace; committing it is left to the
                // caller.
                var xpoWorkflowDefinition = objectSpace.CreateObject<XpoWorkflowDefinition>();
                xpoWorkflowDefinition.Name = xmlWorkflowDefinition.Name;
                // Builds an assembly-qualified name: the stored full name, a comma, then the full
                // name of ExpressAppModule's assembly. Type.GetType returns null when the type is
                // not in that assembly, which leaves TargetObjectType null.
                xpoWorkflowDefinition.TargetObjectType =
                    Type.GetType(string.Format("{0}, {1}", xmlWorkflowDefinition.TargetObjectType,
                        typeof(ExpressAppModule).Assembly.FullName));
                xpoWorkflowDefinition.Criteria = xmlWorkflowDefinition.Criteria;
                xpoWorkflowDefinition.AutoStartWhenObjectFitsCriteria =
                    xmlWorkflowDefinition.AutoStartWhenObjectFitsCriteria;
                xpoWorkflowDefinition.AutoStartWhenObjectIsCreated = xmlWorkflowDefinition.AutoStartWhenObjectIsCreated;
                xpoWorkflowDefinition.Xaml = xmlWorkflowDefinition.Xaml;
                xpoWorkflowDefinition.IsActive = xmlWorkflowDefinition.IsActive;
                return xpoWorkflowDefinition;
            }

            return null;
        }
    }

    /// <summary>
    /// XmlSerializer relies on the public read/write properties and the implicit parameterless
    /// constructor, and each property becomes an element of the same name. [Serializable] plays no
    /// part in XML serialization.
    /// </summary>
    [Serializable]
    public class XmlWorkflowDefinition
    {
        public string Name { get; set; }
        public string Xaml { get; set; }
        public string TargetObjectType { get; set; }
        public string Criteria { get; set; }
        public bool AutoStartWhenObjectIsCreated { get; set; }
        public bool AutoStartWhenObjectFitsCriteria { get; set; }
        public bool IsActive { get; set; }
    }
}
