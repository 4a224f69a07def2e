/*
 * Plain data holder with public fields uid, iddef and a 64-bit revision.
 */
using System;

namespace MReportDesigner.CustomReportEditor.FileStore
{
    public class UidReleaseInfo
    {
        public String uid;
        public String iddef;
        public Int64 revision;
    }
}
