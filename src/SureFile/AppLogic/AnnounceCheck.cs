/*
 * Downloads the announcement list and reports the announcements not yet read.
 */
using System;
using System.Collections.Generic;

namespace SureFile.AppLogic
{
    public class AnnounceCheck
    {
        public class AnnounceInfo
        {
            public string AnounceId;
            public string AnounceDt;
            public string JP_Title;
            public string JP_Announce;
            public string JP_Url;
            public string EN_Title;
            public string EN_Announce;
            public string EN_Url;
        }

        public delegate void EventFoundAnnounceInfo(object sender, List<AnnounceInfo> infoList);
        public event EventFoundAnnounceInfo OnFoundAnnounceInfo;

        public AnnounceCheck()
        {
        }

        public void GetAnnounce()
        {
        }
    }
}
