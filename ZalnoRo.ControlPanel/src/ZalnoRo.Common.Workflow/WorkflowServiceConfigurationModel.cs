using System;

namespace ZalnoRo.Common.Workflow
{
    /// <summary>
    /// Settings of the reception (workflow) service, kept as WorkflowServiceConfiguration.json in
    /// the settings folder. During quiet hours the service sends no messages.
    /// </summary>
    public class WorkflowServiceConfigurationModel
    {
        public bool EnableQuietHours { get; set; }
        public TimeSpan? QuietHoursStart { get; set; }
        public TimeSpan? QuietHoursEnd { get; set; }
    }
}
