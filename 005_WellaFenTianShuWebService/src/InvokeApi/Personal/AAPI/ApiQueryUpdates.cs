/*
 * Two request classes for the aapi services. ApiQueryUpdates adds its UpdateArgs as a query string
 * to the query_updates2 endpoint. On an OK response it reads every result from the response
 * headers, not the body. ApiReportBugs posts bytes from the caller to a fixed bug-report endpoint,
 * with BugArgs as the query string. That endpoint does not come from the root URL provider, and
 * the class defines no response handling.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Application;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.AAPI
{
    public class ApiQueryUpdates : ApiBase
    {
        private readonly UpdateArgs _args;

        public String UpdateUrl { get; private set; }
        public String UpdateNoteUrl { get; private set; }
        public string UpdateVersion { get; private set; }

        public UpdateImportance Importance { get; private set; }

        public int NotificationNum { get; private set; }
        public String NotificationUrl { get; private set; }

        public ApiQueryUpdates(UpdateArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            _args = args;
        }

        protected override string RequestUriString
        {
            // The query string comes entirely from UpdateArgs.ToUrlString, appended after the '?'
            // that follows the first aapi root URL.
            get { return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "aapi") + "query_updates2?" + _args.ToUrlString(); }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The notification values are read before the update check, so they are filled even
            // when no update is offered. A missing or non-numeric count leaves NotificationNum
            // unchanged, which is 0 on a new instance.
            string num = response.GetHeaderValue("X-IS-Notification-Num");
            int result;
            if (Int32.TryParse(num, out result))
            {
                NotificationNum = result;
            }
            NotificationUrl = response.GetHeaderValue("X-IS-Notification");
            String url = response.GetHeaderValue("X-IS-Update-URL");
            // The literal "N/A" means no update. Returning here leaves UpdateUrl, UpdateNoteUrl
            // and UpdateVersion null and Importance at its default.
            if (url == "N/A")
            {
                return;
            }
            UpdateUrl = url;

            UpdateNoteUrl = response.GetHeaderValue("X-IS-Update-Note");
            UpdateVersion = response.GetHeaderValue("X-IS-Update-Version");
            string importanceStr = response.GetHeaderValue("X-IS-Importance");
            int val;
            // Enum.ToObject accepts any integer, so a header such as "7" yields an Importance
            // value even if no named member has it. A non-numeric header leaves Importance
            // unchanged.
            if (Int32.TryParse(importanceStr, out val))
            {
                this.Importance = (UpdateImportance)Enum.ToObject(typeof(UpdateImportance), val);
            }
        }
    }

    public class ApiReportBugs : ApiBase
    {
        private readonly BugArgs _args;
        private readonly System.IO.Stream _log;
        public ApiReportBugs(BugArgs args, byte[] content)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            _args = args;

            // Both arguments are required, and content becomes the request body exactly as given.
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            PostBytes = content;
        }
        protected override string RequestUriString
        {
            get { return "https://bug-report.vendor.example/bug_report?" + _args.ToUrlString(); }
        }
    }
}
