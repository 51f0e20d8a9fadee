/*
 * Describes a bug report from the app: the user, organization and asset it concerns, an issue type
 * with optional subtype, a comment and a timestamp.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.AppLog
{
    public class AppBugReportDTO
    {
        /// <summary>
        /// An int is never null, so during model validation Required accepts any value, 0 included.
        /// </summary>
        [Required]
        public int userID { get; set; }

        [Required]
        public int organizationID { get; set; }

        [Required]
        public int assetID { get; set; }

        public string comment { get; set; }

        [Required]
        public int issueType { get; set; }

        public int subIssueType { get; set; }

        public DateTime timestamp { get; set; }
    } 
}
