using System;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// The first failing check of a health inspector run: what is wrong, what to do about it and
    /// whether the inspector can fix it itself.
    /// </summary>
    public class ConnectionIssue
    {
        public ConnectionIssueType IssueType { get; set; }
        public string ProblemDescription { get; set; }
        public string ResolutionDescription { get; set; }
        public bool CanFix { get; set; }
        public bool FixRequiresElevation { get; set; }
        public Exception Exception { get; set; }
    }
}
