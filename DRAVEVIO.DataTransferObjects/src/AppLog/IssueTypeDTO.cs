/*
 * Pairs an issue type ID and name with its list of sub-issues, each an (id, name) tuple.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AppLog
{
    public class IssueTypeDTO
    {
        public int IssueTypeID { get; set; }
        public string IssueTypeName { get; set; }
        public IList<(int id, string name)> SubIssue { get; set; }
    }
}
