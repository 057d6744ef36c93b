using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     上传文件或附加文件的api封装。
    /// </summary>
    /// <remarks>
    ///     <para>官方网站的说明文档中将此 api 拆分为独立的 3 个 api 来描述，意图是明确之间的关联及先后关系。</para>
    ///     <para>这也是导致此 api 相比与其它 api 更为复杂的原因。</para>
    ///     <para>使用此 api，主要是为了使我们脱离单调的与 WebService 沟通的工作，更专注于功能的实现，以及可跟平台或设备相结合等方面。</para>
    /// </remarks>
    public sealed class ApiUploadFile : ApiPostBase
    {
        /// <summary>
        ///     <para>
        ///         上传文件开始后，服务器返回的 upload_token。
        ///         该值一般来自于服务器返回的报文的 Header。
        ///     </para>
        /// </summary>
        private readonly string _uploadToken;

        /// <summary>
        ///     <para>
        ///         要发送文件数据的内容。
        ///         由于是 Post 操作的内容，所以属于 Post 报文中的 Body。
        ///         为减少操作，放在构造函数中必须明确指定。
        ///     </para>
        /// </summary>
        private readonly byte[] _data;

        /// <summary>
        ///     <para>
        ///         文件偏移位置。
        ///     </para>
        ///     <para>
        ///         正确上传文件或附加文件开始后，该偏移位置的值代表已成功传输的位置。
        ///         所以，如果正常传输，应该与 uploaded_length 相等。
        ///     </para>
        /// </summary>
        private readonly Int64 _startPos;

        /// <summary>
        ///     <para>
        ///         只通过 Header 来进行异常通知。在 Body 中，会有错误内容的说明。
        ///     </para>
        ///     <para>
        ///         没有错误的情况下服务器端应该返回null或空。
        ///     </para>
        /// </summary>
        public ErrorCodeExt? ExtErrorCode { get; private set; }

        /// <summary>
        ///     <para>
        ///         文件上传成功后会返回文件最新的 Revision。
        ///         通过此值可以知道文件被哪个版本更新。
        ///     </para>
        ///     <para>
        ///         没有错误的情况下服务器端应该返回null或空。
        ///     </para>
        /// </summary>
        public Int64? Revision { get; private set; }

        /// <summary>
        ///     <para>
        ///         服务器不返回 Body。
        ///         已经传输的长度，通过 Header 返回。
        ///     </para>
        /// </summary>
        public Int64 UploadedLength { get; private set; }

        /// <summary>
        ///     上传文件或附加文件成功传输后调用的事件。
        /// </summary>
        public event EventHandler Accepted;

        /// <summary>
        ///     上传文件或附加文件最终成功后调用的事件。
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        ///     初始化上传文件或附加文件的api封装。
        /// </summary>
        /// <param name="uploadToken">为上传文件而获得的 upload_token</param>
        /// <param name="startPos">文件偏移值</param>
        /// <param name="data">上传或附加文件的文件数据</param>
        public ApiUploadFile(string uploadToken, Int64 startPos, byte[] data)
        {
            // The token is validated first, so a bad token throws before the data argument is
            // checked.
            ParamValidater.Validate(ParamType.S64T, uploadToken);
            _uploadToken = uploadToken;
            _startPos = startPos;
            // A null buffer is rejected here. An empty buffer is accepted and is only skipped
            // later, when the request stream is written.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            _data = data;
        }

        /// <summary>
        ///     <para>文件上传 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        /// </summary>
        /// <remarks>
        ///     <para>此 api 必须包括 2 个参数，分别为 upload_token 和 start_pos。</para>
        /// </remarks>
        protected override string RequestUriString
        {
            get
            {
                // start_pos tells the server where in the file this chunk begins; the body is the
                // chunk itself.
                return SApi + "upload_file?" +
                    String.Format("upload_token={0}&start_pos={1}", _uploadToken, _startPos);
            }
        }

        /// <summary>
        ///     <para>此 api 收到响应后的处理方法。</para>
        ///     <para>全部传输成功时交由 HandleOkResponse 处理，未完全传输成功时更新已传输的长度。</para>
        /// </summary>
        protected override void HandleResponse(HttpWebResponse response)
        {
            // OK means the whole file has arrived and Accepted means a part has arrived. Any other
            // status is only logged and raises no event.
            switch (response.StatusCode)
            {
                // 全部传输成功
                case HttpStatusCode.OK:
                    {
                        HandleOkResponse(response);
                        break;
                    }
                // 未完全传输成功
                case HttpStatusCode.Accepted:
                    {
                        // On Accepted the server reports its progress in the UploadedLength
                        // header. When the header is missing or empty, UploadedLength is left
                        // unchanged and Accepted is not raised.
                        var lengthString = HttpHeaderAnalyzer.GetValue(HttpHeader.UploadedLength, response);
                        if (!String.IsNullOrEmpty(lengthString))
                        {
                            try
                            {
                                // OnAccepted is called after the parse, so subscribers never see
                                // the event with an unparsed length. An exception thrown by a
                                // subscriber is also caught and logged below.
                                UploadedLength = Int64.Parse(lengthString);
                                OnAccepted();
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("UploadedLength format error : {0}", ex.Message);
                            }
                        }

                        break;
                    }
                default:
                    {
                        Console.WriteLine(
                            "Attention! Response status is NOT OK but : {0}",
                            response.StatusCode);
                        break;
                    }
            }
        }

        /// <summary>
        ///     此 api 只有上传全部完成后的响应
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // check upload error
            var extErrorCodeString = HttpHeaderAnalyzer.GetValue(HttpHeader.ErrorCodeExt, response);
            // An extended error code can arrive alongside a 200 status. It is read before
            // Revision, so ExtErrorCode is set before Completed fires.
            if (!String.IsNullOrEmpty(extErrorCodeString))
            {
                try
                {
                    // The leading minus sign is stripped, so "-3" and "3" map to the same
                    // ErrorCodeExt value. Numbers that are not defined in the enum are ignored
                    // without any message.
                    var errCode = Int32.Parse(extErrorCodeString.TrimStart('-'));
                    if (Enum.IsDefined(typeof(ErrorCodeExt), errCode))
                    {
                        ExtErrorCode = (ErrorCodeExt)errCode;
                        Console.WriteLine("Upload failed: {0}", ((ErrorCodeExt)errCode).ToString());
                    }
                }
                catch (FormatException ex)
                {
                    Console.WriteLine("Returned ErrorCodeExt format error: {0}", ex.Message);
                }
            }

            var revisionString = HttpHeaderAnalyzer.GetValue(HttpHeader.Revision, response);
            // Completed is raised only when a Revision header is present and parses. An upload
            // that ends with an error code and no revision therefore never completes.
            if (!String.IsNullOrEmpty(revisionString))
            {
                try
                {
                    Revision = Int64.Parse(revisionString);

                    OnCompleted();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Revision format error : {0}", ex.Message);
                }
            }
        }

        /// <summary>
        ///     向 WebService 发送文件数据。
        /// </summary>
        protected override void RequestStreamCallback(IAsyncResult ar)
        {
            var request = (HttpWebRequest)ar.AsyncState;
            try
            {
                using (var stream = request.EndGetRequestStream(ar))
                {
                    // An empty body returns before BeginGetResponse is called, so no response is
                    // ever handled for that request. The finally block still runs OnDone.
                    if (_data == null || _data.Length == 0)
                    {
                        Console.WriteLine("No data needs to be sent.");
                        return;
                    }
                    // The whole buffer is the chunk; its place in the file travels as start_pos.
                    stream.Write(_data, 0, _data.Length);
                }
                // The response is only requested after the body stream has been disposed, which is
                // what completes the upload body.
                request.BeginGetResponse(ResponseReceived, request);
            }
            catch (WebException ex)
            {
                // Only WebException is caught here. Any other exception propagates after OnDone
                // has run.
                OnError(ex);
            }
            finally
            {
                // 只表示与 post 的交互结束，但 post 后续还有可能与 response 交互，所以不能表示 api 已经完成。
                OnDone(EventArgs.Empty);
            }
        }

        /// <summary>
        ///     封装成报文内容，以在键值串的基础上附加二进制内容。
        /// </summary>
        protected override Object Data
        {
            // The raw byte buffer is exposed as the post body, in place of a serialisable object.
            get { return _data; }
        }

        private void OnAccepted()
        {
            // The delegate is copied to a local first, so a handler that unsubscribes between the
            // null check and the call cannot cause a null invocation.
            var eh = Accepted;
            if (eh != null)
                eh(this, EventArgs.Empty);
        }

        private void OnCompleted()
        {
            var eh = Completed;
            if (eh != null)
                eh(this, EventArgs.Empty);
        }
    }
}
