/*
 * Plain data for one file revision, holding its time, size and revision number as filled in by
 * FileRevisionList.ParseXml.
 */
using System;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class FileRevision
    {
        public FileRevision()
        {
        }
        public DateTime Time { get; set; }
        public long Size { get; set; }
        public long Revision { get; set; }
    }
}
