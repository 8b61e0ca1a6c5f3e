/*
 * Holds settings for exporting consent forms as a non-persistent object. These are a target path,
 * a file-name mode, a file-name date/time format, and two switches that add service-type and
 * service-date subfolders, the latter with its own date/time format. Its caption shows the export
 * path. The class only stores these values; nothing in it reads or applies them.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Model;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp;
using System.IO;

namespace ZalnoRo.ExpressApp.Module.HelperEntities {
    [NonPersistent]
    [ObjectCaptionFormat("{0:ExportPath}")]
    public class ConsentFormExporter {

        public String ExportPath {
            get;
            set;
        }

        public ConsentFormFileNameGenerationMode ConsentFormFileNameGenerationMode {
            get;
            set;
        }

        [ModelDefault("Caption", "File Name Date/Time Format")]
        public String FileNameDateTimeFormat {
            get;
            set;
        }

        [ModelDefault("Caption", "Create a subfolder containing the service type")]
        public Boolean CreateServiceTypeFolder {
            get;
            set;
        }

        [ModelDefault("Caption", "Create a subfolder containing the service date")]
        public Boolean CreateDateTimeFolder {
            get;
            set;
        }

        /// <summary>
        /// Both date/time formats are plain strings with no validation at this level.
        /// </summary>
        [ModelDefault("Caption", "Subfolder Date/Time Format")]
        public String FolderDateTimeFormat {
            get;
            set;
        }
    }
}
