/*
 * Plain data for one folder revision, holding its time and revision number.
 */
using System;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class FolderRevision
    {
        public DateTime Time { get; set; }
        public long Revision { get; set; }
    }
}
