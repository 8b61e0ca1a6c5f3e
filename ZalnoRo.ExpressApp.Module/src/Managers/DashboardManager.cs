/*
 * Creates or updates dashboard records of type T from XML taken from an embedded resource or a
 * file. Both loaders read the whole stream into one string. AddDashboardData then looks up an
 * object by exact Title, creates one if none exists, and overwrites its content. Nothing is
 * committed here; the changes stay in the given object space until the caller saves them.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System;
using System.IO;
using System.Reflection;

namespace ZalnoRo.ExpressApp.Module.Managers
{
    public static class DashboardManager
    {
        /// <summary>
        /// resourceName must be the full manifest resource name; an unknown name yields a null
        /// stream and a localized exception.
        /// </summary>
        private static string GetDashboardXml(Assembly assembly, string resourceName)
        {
            string xml = null;
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream != null)
                {
                    using (StreamReader streamReader = new StreamReader(stream))
                    {
                        xml = streamReader.ReadToEnd();
                    }
                }
                else
                {
                    throw new Exception(SystemExceptionLocalizer.GetExceptionMessage(ExceptionId.UnableToReadResourceDashboardXmlFile, resourceName));
                }
            }

            return xml;
        }

        /// <summary>
        /// Reads the file as text; the FileStream constructor throws if the file is missing or
        /// cannot be opened for reading.
        /// </summary>
        private static string GetDashboardXml(string fileName)
        {
            string xml = null;
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                if (stream != null)
                {
                    using (StreamReader streamReader = new StreamReader(stream))
                    {
                        xml = streamReader.ReadToEnd();
                    }
                }
                else
                {
                    throw new Exception("Could not open " + fileName);
                }
            }

            return xml;
        }

        public static T AddDashboardData<T>(IObjectSpace objectSpace, string title, string xml) where T : IDashboardData
        {
            // Lookup by title means repeated calls with the same title update one record instead
            // of adding duplicates.
            T data = objectSpace.FindObject<T>(new BinaryOperator("Title", title));
            if (data == null)
            {
                data = objectSpace.CreateObject<T>();
            }

            data.Title = title;
            data.Content = xml;
            // Keeps the given title instead of having it synchronized from the dashboard content.
            data.SynchronizeTitle = false;
            return data;
        }

        public static T AddDashboardDataFromResources<T>(IObjectSpace objectSpace, string title, Assembly assembly, string embeddedResourceName) where T : IDashboardData
        {
            string xml = GetDashboardXml(assembly, embeddedResourceName);
            return AddDashboardData<T>(objectSpace, title, xml);
        }

        public static T AddDashboardDataFromFile<T>(IObjectSpace objectSpace, string title, string fileName) where T : IDashboardData
        {
            string xml = GetDashboardXml(fileName);
            return AddDashboardData<T>(objectSpace, title, xml);
        }
    }
}
