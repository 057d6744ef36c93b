/*
 * Exchanges a corp token for a new one and reads the new token and its expiry from response
 * headers, not from the body. An optional lifetime is sent in whole seconds.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    /// <summary>
    /// Api 企客通 - “update_token”
    /// </summary>
   public class ApiUpdateToken : ApiBase
   {
       private readonly string _token;
       private readonly TimeSpan? _lifeTime; 

       public string NewToken { get; private set; }

       public TimeSpan TokenExpires { get; private set; }

       public ApiUpdateToken(string token, TimeSpan? lifetime = null)
       {
           ParamValidater.Validate(ParamType.S64T, token);
           _token = token;
           _lifeTime = lifetime; 
       }

       protected override string RequestUriString
       {
           get
           {
               string uriString = CorpApi + "update_token?" + string.Format("token={0}", _token);
               // The cast to int drops the fraction, so 90.7 seconds sends life_time=90. With no
               // lifetime, the parameter is left out.
               if(_lifeTime.HasValue)
                   uriString += string.Format("&life_time={0}", (int)_lifeTime.Value.TotalSeconds);
               return uriString;
           }
       }

       protected override void HandleOkResponse(HttpWebResponse response)
       {
           NewToken = HttpHeaderAnalyzer.GetValue(HttpHeader.Token, response);
           // DateTimeHelper.TimeSpanFromNow converts the expiry header value into a TimeSpan.
           TokenExpires = DateTimeHelper.TimeSpanFromNow(HttpHeaderAnalyzer.GetValue(HttpHeader.TokenExpires, response));
       }
   }
}    
