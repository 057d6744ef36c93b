/*
 * Builds a CCIMAPI download_file request from a token, a file type and a file name, adds size
 * parameters for some types, and stores the raw response body in ResponesResult. The constructor
 * stores every input without checks. The values are concatenated into the URL each time it is
 * read.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
    public class ApiDownloadFile : ApiBase
    {
        /// <summary>
        /// 用户token
        /// </summary>
        string Token { get; set; }

        /// <summary>
        /// 文件类型 1image文件, 2其他文件, 3音频文件
        /// </summary>
        string FileType { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// 图片宽
        /// </summary>
        string Width { get; set; }

        /// <summary>
        /// 图片高
        /// </summary>
        string Height { get; set; }

        /// <summary>
        /// 是否缩略图
        /// </summary>
        int HeadPic { get; set; }

        public byte[] ResponesResult { get; private set; }

        protected override string RequestUriString
        {
            get
            {
                string url = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI") + "download_file?token=" + Token + "&type=" + FileType + "&file_name=" + FileName;

                // Only the exact strings "1" and "2" add parameters. "1" adds w and h, "2" adds w,
                // h and head_pic, and any other type, such as "3", sends just token, type and
                // file_name. Example: type "1" with width "100" and height "80" appends
                // &w=100&h=80, while the default empty sizes append &w=&h=.
                if (FileType == "1")
                {
                    url += string.Format("&w={0}&h={1}", Width, Height);
                }
                else if (FileType == "2")
                {
                    url += string.Format("&w={0}&h={1}&head_pic={2}", Width, Height, HeadPic);
                }

                return url;

            }
        }

        /// <param name="token">消息token</param>
        /// <param name="type">1图片文件，2其他文件，3音频文件</param>
        /// <param name="fileName">文件名</param>
        /// <param name="width">图片宽</param>
        /// <param name="height">图片高</param>
        /// <param name="headPic">缩略图</param>
        public ApiDownloadFile(string token, string type, string fileName, string width = "", string height = "", int headPic = 0)
        {
            Token = token;
            FileType = type;
            FileName = fileName;
            Width = width;
            Height = height;
            // headPic defaults to 0, so a type "2" request always carries head_pic, as head_pic=0
            // unless the caller sets it.
            HeadPic = headPic;
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            ResponesResult = response.GetContent();
        }
    }
}
