/*
 * Pairs an error category with an optional list of applications reported as missing.
 */
using System;
using LitJson;
using System.Collections.Generic;

namespace Batch
{
    public class CodeErrorInfo
    {
        public CodeErrorInfoType Type { get; protected set; }

        public List<Application> MissingApplications { get; protected set; }

        public CodeErrorInfo()
        {

        }

        public CodeErrorInfo(CodeErrorInfoType type, List<Application> MissingApplications = null)
        {
            this.Type = type;

            // Without a list the property stays null, and HasMissingApplications returns false
            // both for null and for an empty list.
            if (MissingApplications != null)
            {
                this.MissingApplications = MissingApplications;
            }
        }

        public bool HasMissingApplications()
        {
            return this.MissingApplications != null && this.MissingApplications.Count > 0;
        }
    }
}
