using System.IO;
using System.Runtime.Serialization.Json;

namespace ZalnoRo.Common.Workflow
{
    /// <summary>
    /// The workflow service's settings in the settings folder (%ProgramData%\RENSATIX Desktop).
    /// </summary>
    public static class WorkflowServiceConfiguration
    {
        private const string FileName = "WorkflowServiceConfiguration.json";

        /// <summary>
        /// Without a saved file quiet hours are off and have no times.
        /// </summary>
        public static WorkflowServiceConfigurationModel Get(string directory)
        {
            string path = Path.Combine(directory, FileName);
            if (!File.Exists(path))
            {
                return new WorkflowServiceConfigurationModel();
            }
            using (var stream = File.OpenRead(path))
            {
                return (WorkflowServiceConfigurationModel)new DataContractJsonSerializer(typeof(WorkflowServiceConfigurationModel)).ReadObject(stream);
            }
        }

        public static void Save(string directory, WorkflowServiceConfigurationModel model)
        {
            Directory.CreateDirectory(directory);
            using (var stream = File.Create(Path.Combine(directory, FileName)))
            {
                new DataContractJsonSerializer(typeof(WorkflowServiceConfigurationModel)).WriteObject(stream, model);
            }
        }
    }
}
