/*
 * Parses the user-information XML into one object graph: the UID, an API category tree, a profile,
 * a status with a location, a license and the client list. One forward XmlReader pass looks for
 * each known section element by name. An inner loop then reads that section's children until its
 * matching end tag, so the sections can come in any order. Each section creates a fresh object, so
 * a repeated section replaces the earlier one, and ToString joins the nested objects' own ToString
 * output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.User
{
    /// <summary>
    /// 用户信息。
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 获取或设置用户信息的语义版本。
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 获取或设置用户Id。
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// 获取或设置API 结构树。
        /// </summary>
        public ApiInfo Api { get; set; }

        /// <summary>
        /// 获取或设置用户资料。
        /// </summary>
        public UserProfile Profile { get; set; }

        /// <summary>
        /// 获取或设置用户状态。
        /// </summary>
        public UserStatus UserStatus { get; set; }

        /// <summary>
        /// 获取或设置客户端列表。
        /// </summary>
        public ClientList ClientList { get; set; }

        /// <summary>
        /// 获取或设置用户许可。
        /// </summary>
        public UserLicense UserLicense { get; set; }

        /// <summary>
        /// 初始化 <see cref="UserInfo"/> 类的新实例。
        /// </summary>
        public UserInfo()
        {
            
        }

        /// <summary>
        /// 根据webservice返回的xml初始化 <see cref="UserInfo"/> 类的新实例。
        /// </summary>
        /// <param name="xmlString">xml</param>
        public UserInfo(string xmlString)
            : this()
        {
            // Parsing happens during construction, so malformed XML or a bad attribute value
            // surfaces as an exception from new UserInfo(xml).
            ParseXml(xmlString);
        }

        /// <summary>
        /// 解析webservice返回的xml。
        /// </summary>
        /// <param name="xmlString">xml</param>
        public void ParseXml(string xmlString)
        {
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            using (var reader = XmlReader.Create(ms))
            {
                // Section names are matched wherever the element appears, not only directly under
                // the root.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "API")
                        {
                            // A new ApiInfo replaces any earlier one. Its constructor creates the
                            // Categories dictionary, while the typed lists stay null until their
                            // category appears.
                            Api = new ApiInfo();
                            // The inner loop shares the reader with the outer loop, so once </API>
                            // is reached the outer loop continues after the section without
                            // reading it again.
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.EndElement
                                    && reader.Name == "API")
                                {
                                    break;
                                }

                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    // Every child element name is treated as a category, whether
                                    // known or not; for example, <UAPI>url</UAPI> yields category
                                    // "UAPI" and that url.
                                    var category = reader.Name;
                                    // Steps to the text node; an empty element gives an empty URL
                                    // from the end tag, or from itself when self-closing.
                                    if (!reader.IsEmptyElement) reader.Read();
                                    var url = reader.Value;

                                    // Categories keeps every URL under its element name in
                                    // document order, duplicates included.
                                    if (!Api.Categories.ContainsKey(category))
                                    {
                                        Api.Categories.Add(category, new List<string>());
                                    }
                                    Api.Categories[category].Add(url);

                                    // Known names are also copied into their typed list, so a UAPI
                                    // URL appears both in Categories["UAPI"] and in UApis. The
                                    // comparison is case-sensitive, so "uapi" goes only into
                                    // Categories.
                                    switch (category)
                                    {
                                        case "UAPI":
                                            // Lists are created on first use, so a typed list that
                                            // is still null means that category never appeared.
                                            if (Api.UApis == null) Api.UApis = new List<string>();
                                            Api.UApis.Add(url);
                                            break;
                                        case "SAPI":
                                            if (Api.SApis == null) Api.SApis = new List<string>();
                                            Api.SApis.Add(url);
                                            break;
                                        case "AAPI":
                                            if (Api.AApis == null) Api.AApis = new List<string>();
                                            Api.AApis.Add(url);
                                            break;
                                        case "BAPI":
                                            if (Api.BApis == null) Api.BApis = new List<string>();
                                            Api.BApis.Add(url);
                                            break;
                                        case "MAPI":
                                            if (Api.MApis == null) Api.MApis = new List<string>();
                                            Api.MApis.Add(url);
                                            break;
                                        case "PAPI":
                                            if (Api.PApis == null) Api.PApis = new List<string>();
                                            Api.PApis.Add(url);
                                            break;
                                        case "DAPI":
                                            if (Api.DApis == null) Api.DApis = new List<string>();
                                            Api.DApis.Add(url);
                                            break;
                                        case "CCIMAPI":
                                            if (Api.CcImApis == null) Api.CcImApis = new List<string>();
                                            Api.CcImApis.Add(url);
                                            break;
                                        case "IMAPI":
                                            if (Api.ImApis == null) Api.ImApis = new List<string>();
                                            Api.ImApis.Add(url);
                                            break;
                                    }
                                }
                            }
                        }
                        else if (reader.Name == "UID")
                        {
                            // An empty <UID/> leaves the reader on the element itself, whose Value
                            // is an empty string, so Uid becomes empty rather than null.
                            if (!reader.IsEmptyElement) reader.Read();
                            Uid = reader.Value;
                        }
                        else if (reader.Name == "Profile")
                        {
                            // Only the five names below are read. Version and Password stay unset,
                            // and any unknown children are skipped.
                            Profile = new UserProfile();
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.EndElement
                                    && reader.Name == "Profile")
                                {
                                    break;
                                }

                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    switch (reader.Name)
                                    { 
                                        case "FirstName":
                                            if (!reader.IsEmptyElement) reader.Read();
                                            Profile.FirstName = reader.Value;
                                            break;
                                        case "LastName":
                                            if (!reader.IsEmptyElement) reader.Read();
                                            Profile.LastName = reader.Value;
                                            break;
                                        case "Email":
                                            if (!reader.IsEmptyElement) reader.Read();
                                            Profile.Email = reader.Value;
                                            break;
                                        case "Mobile":
                                            if (!reader.IsEmptyElement) reader.Read();
                                            Profile.Mobile = reader.Value;
                                            break;
                                        // The XML name UserLang maps to Language, matching the
                                        // element name UserProfile.GenerateXml writes.
                                        case "UserLang":
                                            if (!reader.IsEmptyElement) reader.Read();
                                            Profile.Language = reader.Value;
                                            break;
                                    }
                                }
                            }
                        }
                        else if (reader.Name == "UserStatus")
                        {
                            // Version is null when the version attribute is absent.
                            UserStatus = new UserStatus
                            {
                                Version = reader.GetAttribute("version")
                            };

                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.EndElement
                                    && reader.Name == "UserStatus")
                                {
                                    break;
                                }

                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    switch (reader.Name)
                                    {
                                        case "MyWord":
                                            if (!reader.IsEmptyElement) reader.Read();
                                            UserStatus.MyWord = reader.Value;
                                            break;
                                        case "Status":
                                            if (!reader.IsEmptyElement) reader.Read();
                                            UserStatus.Status = reader.Value;
                                            break;
                                        case "Location":
                                            // The attributes go through LocationInfo's string
                                            // setters. auth must be hidden or public in any case,
                                            // time must be accepted by DateTimeUtil, and accuracy
                                            // must parse as an invariant-culture number, or an
                                            // exception is thrown before the text is read.
                                            UserStatus.Location = new LocationInfo
                                            {
                                                AuthorityString = reader.GetAttribute("auth"),
                                                TimeString = reader.GetAttribute("time"),
                                                Accuracy = double.Parse(reader.GetAttribute("accuracy"), CultureInfo.InvariantCulture),
                                            };
                                            if (!reader.IsEmptyElement) reader.Read();
                                            // Parses text of the form "lat,long[,alt]". An empty
                                            // Location element leaves all coordinates at zero,
                                            // because the setter ignores empty input.
                                            UserStatus.Location.ContentString = reader.Value;
                                            break;
                                    }
                                }
                            }
                        }
                        else if (reader.Name == "License")
                        {
                            // MaxNumber, Sn and Ad are never filled by this parser.
                            UserLicense = new UserLicense();
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.EndElement
                                    && reader.Name == "License")
                                {
                                    break;
                                }

                                // Every element inside License, whatever its name, overwrites the
                                // same fields, so with several children the last one wins. A child
                                // without PID resets Pid to the fixed default string.
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    UserLicense.Pid = reader.GetAttribute("PID") ?? "CamCard_PC_License";
                                    // expire_time is a count of seconds added to 1970-01-01, and
                                    // fractions are allowed; for example, 86400 gives one day
                                    // later. A missing attribute yields the epoch value itself,
                                    // and the result has DateTimeKind.Unspecified.
                                    UserLicense.ExpireTime = reader.GetAttribute("expire_time") == null
                                        ? new DateTime(1970, 1, 1)
                                        : new DateTime(1970, 1, 1).AddSeconds(
                                            double.Parse(reader.GetAttribute("expire_time"),
                                                CultureInfo.InvariantCulture));

                                    // When clients is absent, ClientsIncludeThis keeps its
                                    // previous value, which is 0 for a new license.
                                    if (reader.GetAttribute("clients") != null)
                                    {
                                        UserLicense.ClientsIncludeThis = int.Parse(reader.GetAttribute("clients"));
                                    }
                                }
                            }
                        }
                        else if (reader.Name == "ClientList")
                        {
                            ClientList = new ClientList
                            {
                                Version = reader.GetAttribute("version")
                            };
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.EndElement
                                    && reader.Name == "ClientList")
                                {
                                    break;
                                }

                                // Only Client elements are read, and any other child is skipped.
                                if (reader.NodeType == XmlNodeType.Element
                                    && reader.Name == "Client")
                                {
                                    // bool.Parse accepts only "true" or "false" in any letter
                                    // case, so a value like "1" throws. A missing default
                                    // attribute means false.
                                    var client = new Client
                                    {
                                        Ip = reader.GetAttribute("IP"),
                                        Id = reader.GetAttribute("ID"),
                                        IsDefault = reader.GetAttribute("default") != null && bool.Parse(reader.GetAttribute("default"))
                                    };
                                    if (!reader.IsEmptyElement) reader.Read();
                                    // The element's text becomes the name, or an empty string for
                                    // an empty element. IsCurrent is never set here.
                                    client.Name = reader.Value;
                                    ClientList.Clients.Add(client);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 返回表示当前对象的字符串。
        /// 如果这是对象的ToSting的输出，则返回值类型相同的，相等对象。
        /// </summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            // The license is not included in the output. Each nested object's text is appended
            // through its own ToString.
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("UID: {0}", Uid));
            // Each section is optional, and sections that were never parsed are skipped instead of
            // printed.
            if (Api != null)
            {
                sb.Append(Api);
            }
            if (Profile != null)
            {
                sb.Append(Profile);
            }
            if (UserStatus != null)
            {
                sb.Append(UserStatus);
            }
            if (ClientList != null)
            {
                sb.Append(ClientList);
            }
            return sb.ToString();
        }
    }
}
