/*
 * Models one vCard content line (optional group, property name, parameters and value) and converts
 * between its text form and an in-memory value. ParseFromText splits raw text at the first
 * unescaped colon, splits the name part on unescaped semicolons and hands the pieces to the
 * property setters, while CreateItem builds an item from a value instead. The encoded text,
 * decoded value, encoding and parameter list live in fields that the setters keep in step: setting
 * parameters picks the encoding, and setting either value form recomputes the other with that
 * encoding, so parameters must be assigned before a value. ToString writes the stored encoded
 * text, ToVcfString re-encodes from the decoded value, and both append any nested vCard on a
 * following line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using WellaFen.TianShu.VCardProtocal.Enums;

namespace WellaFen.TianShu.VCardProtocal
{
    /// <summary>
    /// According to vCard specification 3.0, vCard properties are listed here:
    /// A. General properties
    ///     BEGIN, END, SOURCE, KIND, XML
    /// B. Identification properties
    ///     FN, N, NICKNAME, PHOTO, BDAY, ANNIVERSARY, GENDER
    /// C. Delivery addressing properties
    ///     ADR
    /// D. Communications properties
    ///     TEL, EMAIL, IMPP, LANG
    /// E. Geographical properties
    ///     TZ, GEO
    /// F. Organizational properties
    ///     TITLE, ROLE, LOGO, ORG, MEMBER, RELATED
    /// G. Explanatory properties
    ///     CATEGORIES, NOTE, PRODID, REV, SOUND, UID, CLIENTPIDMAP, URL, VERSION
    /// H. Security properties
    ///     KEY
    /// I. Calendar properties
    ///     FBURL, CALADRURI, CALURI
    /// Also, there are some properties with x-extension.
    /// </summary>
    public class VCardItem
    {
        /// <summary>
        /// The two value fields mirror each other: each value setter fills the other one using
        /// _encoding.
        /// </summary>
        private object _decodedValue;
        private Encoding _encoding;
        private string _name = string.Empty;
        private IEnumerable<string> _params = Enumerable.Empty<string>();
        private string _encodedValue = string.Empty;

        protected VCardItem()
        {
        }

        /// <summary>
        /// For example "HOME.TEL;TYPE=CELL:123" gives group "HOME", name "TEL", params
        /// ["TYPE=CELL"] and encoded value "123".
        /// </summary>
        public static VCardItem ParseFromText(string text, VCard nestingVCard = null)
        {
            string nameParams;
            string value;
            SeparateNameParamsFromValue(text, out nameParams, out value);

            // ToList forces the lazy parser, so format errors surface here; it always yields at
            // least one string, so First has an element.
            List<string> nameParamsList = ParseNameParams(nameParams).ToList();
            string name = nameParamsList.First();

            nameParamsList.RemoveAt(0);
            List<string> vcardParams = nameParamsList;

            string groupName = string.Empty;
            // Only the first two dot-separated segments are used: "a.b.c" gives group "a" and name
            // "b".
            if (name.Contains("."))
            {
                string[] fullNameArray = name.Split('.');
                groupName = fullNameArray[0];
                name = fullNameArray[1];
            }

            // Initializer order matters: Params sets the encoding that the EncodedValue setter
            // decodes with, so EncodedValue must follow Params.
            return new VCardItem {Name = name, Params = vcardParams, EncodedValue = value, GroupName = groupName, NestingVCard = nestingVCard};
        }

        /// <summary>
        /// The rect is appended as an X-POS parameter before the label is split on ';', so label
        /// "TYPE=WORK" with rect "1,2" gives ["TYPE=WORK", "X-POS=1,2"].
        /// </summary>
        public static VCardItem CreateItem(string name, object value, string rect = "", string label = "",
            string groupName = "")
        {
            if (!string.IsNullOrEmpty(rect))
            {
                label = label + ";X-POS=" + rect;
            }
            string[] labelParams = string.IsNullOrEmpty(label) ? null : label.Split(';');
            // Params precedes DecodedValue so a quoted-printable ENCODING parameter in the label
            // makes the value setter encode as quoted-printable even without line breaks.
            return new VCardItem
            {
                Name = name,
                Params = labelParams,
                DecodedValue = value,
                GroupName = groupName??string.Empty
            };
        }

        public string Name
        {
            get { return _name; }
            // Null or empty names throw, so a parsed or created item always carries a name.
            private set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "Property name cannot be empty.");
                }
                _name = value;
            }
        }

        public string GroupName { get; set; }

        public IEnumerable<string> Params
        {
            get { return _params; }
            // Null becomes an empty sequence; otherwise the list is copied and the encoding is
            // picked by substring match on any parameter, checked in the order quoted-printable,
            // base64, 8-bit, falling back to 7-bit.
            private set
            {
                if (value == null)
                {
                    _params = Enumerable.Empty<string>();
                }
                else
                {
                    _params = value.ToList();
                    if (_params.Any(param => param.Contains(Enums.Encoding.QuotedPrintable.ToLabelValue())))
                    {
                        _encoding = Enums.Encoding.QuotedPrintable;
                    }
                    else if (_params.Any(param => param.Contains(Enums.Encoding.Base64.ToLabelValue())))
                    {
                        _encoding = Enums.Encoding.Base64;
                    }
                    else if (_params.Any(param => param.Contains(Enums.Encoding.EightBit.ToLabelValue())))
                    {
                        _encoding = Enums.Encoding.EightBit;
                    }
                    else
                    {
                        _encoding = Enums.Encoding.SevenBit;
                    }
                }
            }
        }

        public object DecodedValue
        {
            get { return _decodedValue; }
            // Derives the encoded text from the value's runtime type and may switch Encoding,
            // which in turn can append an ENCODING parameter.
            set
            {
                _decodedValue = value;
                if (value==null)
                {
                    _encodedValue = string.Empty;
                } else
                {
                    var bytes = value as byte[];
                    if (bytes != null)
                    {
                        // Byte arrays become wrapped base64 text, and setting Encoding adds an
                        // ENCODING parameter if none mentions base64.
                        _encodedValue = Convert.ToBase64String(bytes).Wrap();
                        Encoding = Enums.Encoding.Base64;
                    }
                    else
                    {
                        var vCard = value as VCard;
                        // A nested vCard is not stored as text: both value forms are emptied and
                        // the card is written after this line instead.
                        if (vCard != null)
                        {
                            _decodedValue = _encodedValue = string.Empty;
                            NestingVCard = vCard;
                        } else
                        {
                            // Text containing CR or LF, or an item already marked
                            // quoted-printable, is encoded and wrapped, since raw line breaks
                            // would end the content line.
                            if (value.ToString().Contains("\r") || value.ToString().Contains("\n") || _encoding == Enums.Encoding.QuotedPrintable)
                            {
                                _encodedValue = value.ToString().EncodeAndWrap();
                                Encoding = Enums.Encoding.QuotedPrintable;
                            } else
                            {
                                _encodedValue = value.ToString();
                            }
                        }
                    }
                }
            }
        }

        public string EncodedValue
        {
            get { return _encodedValue; }
            // Decodes with the encoding already chosen from Params; text that is not valid base64
            // after Unwrap makes Convert.FromBase64String throw FormatException.
            private set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _encodedValue = value;
                switch (Encoding)
                {
                    case Enums.Encoding.QuotedPrintable:
                        _decodedValue = QtEncodeUtil.Decode(value);
                        break;
                    case Enums.Encoding.Base64:
                        _decodedValue = Convert.FromBase64String(value.Unwrap());
                        break;
                    default:
                        _decodedValue = value.Unwrap();
                        break;
                }
            }
        }

        public Encoding Encoding
        {
            get { return _encoding; }
            // Acts only when the value changes; the Validate result is stored, and for
            // quoted-printable or base64 an "ENCODING=label" parameter is added unless some
            // parameter already contains that label.
            private set
            {
                if (value != _encoding)
                {
                    _encoding = value.Validate();
                    if (value == Enums.Encoding.QuotedPrintable)
                    {
                        if (!Params.Any(param => param.Contains(Enums.Encoding.QuotedPrintable.ToLabelValue())))
                        {
                            // Concat writes _params directly rather than through the Params
                            // setter, so the encoding is not detected again.
                            _params = _params.Concat(new List<string>
                            {
                                string.Format("{0}={1}", "ENCODING", Enums.Encoding.QuotedPrintable.ToLabelValue())
                            });
                        }
                    }
                    if (value == Enums.Encoding.Base64)
                    {
                        if (!Params.Any(param => param.Contains(Enums.Encoding.Base64.ToLabelValue())))
                        {
                            _params = _params.Concat(new List<string>
                            {
                                string.Format("{0}={1}", "ENCODING", Enums.Encoding.Base64.ToLabelValue())
                            });
                        }
                    }
                }
            }
        }

        public VCard NestingVCard { get; private set; }

        /// <summary>
        /// Joins the parameters left after dropping X-POS, CHARSET, LANGUAGE, VALUE and TYPE
        /// entries and the bare VOICE, PREF and INTERNET tokens;
        /// ["TYPE=HOME","VOICE","X-A=1","X-B=2"] gives "X-A=1;X-B=2". ENCODING parameters are kept.
        /// </summary>
        public string VCardLabel
        {
            get
            {
                if (Params == null || !Params.Any())
                {
                    return string.Empty;
                }

                try
                {
                    var parameters = Params.Where(p =>
                        !p.StartsWith("X-POS=") && !p.StartsWith("CHARSET=") && !p.StartsWith("LANGUAGE=") &&
                        !p.StartsWith("VALUE=") && !p.StartsWith("TYPE=") && p != "VOICE" && p != "PREF" && p != "INTERNET").ToArray();
                    if (!parameters.Any())
                    {
                        return string.Empty;
                    }
                    return parameters.Count() == 1 ? parameters.First() : parameters.Aggregate((aggr, next) => aggr + ";" + next);
                } catch (InvalidOperationException)
                {
                    return string.Empty;
                }
                
            }
        }


        /// <remarks>Alway returns unicode characters so no encoding is necessary. User only needs to append CRLF at the end of line.</remarks>
        public override string ToString()
        {
            // The nested card follows on its own line after CRLF.
            string nestingString = NestingVCard == null ? string.Empty : "\r\n" + NestingVCard.ToVcf();
            string nameStr = string.IsNullOrEmpty(GroupName) ? Name : string.Format("{0}.{1}", GroupName, Name);
            if (!Params.Any())
            {
                return nameStr + ":" + EncodedValue + nestingString;                    
            }

            // Aggregate starts from the first parameter unchanged; each later parameter has its
            // semicolons escaped as "\;" before being joined with ';'.
            string parasStr = Params.Aggregate((aggr, next) => aggr + ';' + next.Replace(";", @"\;"));
            return nameStr + ';' + parasStr + ':' + EncodedValue + nestingString;
        }

        /// <summary>
        /// Same layout as ToString, but the part after the parameters comes from GetVcf, built from
        /// DecodedValue rather than the stored encoded text.
        /// </summary>
        public string ToVcfString()
        {
            string nestingString = NestingVCard == null ? string.Empty : "\r\n" + NestingVCard.ToVcf();

            string nameStr = string.IsNullOrEmpty(GroupName) ? Name : string.Format("{0}.{1}", GroupName, Name);

            if (!Params.Any())
            {
                return nameStr + GetVcf() + nestingString;

            }

            string parasStr = Params.Aggregate((aggr, next) => aggr + ';' + next.Replace(";", @"\;"));
            return nameStr + ';' + parasStr + GetVcf() + nestingString;
        }

        /// <summary>
        /// Always adds CHARSET=utf-8 after the item's own parameters; the quoted-printable branch
        /// re-encodes the decoded text, wraps it at 74 via WrapContent and adds its own ENCODING
        /// parameter.
        /// </summary>
        private string GetVcf()
        {
            if (Encoding == Enums.Encoding.QuotedPrintable)
            {
                return string.Format(";CHARSET=utf-8;ENCODING={0}:{1}", Enums.Encoding.QuotedPrintable.ToLabelValue(),
                    QtEncodeUtil.Encode(DecodedValue.ToString()).WrapContent(74));
            }
            else
            {
                // Non-QP values are written from DecodedValue via its string form; a byte array
                // (base64 item) is written as its base64 text.
                var bytes = DecodedValue as byte[];
                return string.Format(";CHARSET=utf-8:{0}", bytes != null ? Convert.ToBase64String(bytes) : DecodedValue);
            }
        }

        /// <summary>
        /// Uses ToString, so the result is the stored encoded form, not the ToVcfString output.
        /// </summary>
        public static implicit operator string(VCardItem p)
        {
            return p.ToString();
        }

        /// <summary>
        /// Splits on semicolons not preceded by a backslash and unescapes "\;", so
        /// "TEL;TYPE=HOME;X-A=a\;b" yields "TEL", "TYPE=HOME" and "X-A=a;b".
        /// </summary>
        private static IEnumerable<string> ParseNameParams(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }

            // Rejecting a leading ';' also keeps text[i - 1] in range, because index 0 is the only
            // place a ';' could have no predecessor.
            if (text[0] == ';')
            {
                throw new FormatException("Property name is empty.");
            }

            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ';')
                {
                    if (text[i - 1] != '\\')
                    {
                        yield return text.Substring(start, i - start).Replace(@"\;", ";");
                        start = i + 1;
                    }
                }
            }

            // This is always true, so the last segment is yielded even when empty: "TEL;" yields
            // "TEL" and "".
            if (start <= text.Length)
            {
                yield return text.Substring(start, text.Length - start).Replace(@"\;", ";");
            }
        }

        /// <summary>
        /// Splits at the first colon not preceded by a backslash; later colons stay in the value,
        /// so "NOTE:a:b" gives "NOTE" and "a:b".
        /// </summary>
        private static void SeparateNameParamsFromValue(string original, out string nameParams, out string value)
        {
            if (string.IsNullOrEmpty(original))
            {
                throw new ArgumentNullException("original");
            }

            int colonLocation = -1;
            for (int i = 0; i < original.Length; i++)
            {
                if (original[i] == ':')
                {
                    // A colon at index 0 is accepted, which leaves an empty name part that
                    // ParseNameParams rejects with ArgumentNullException.
                    if (i == 0 || original[i - 1] != '\\')
                    {
                        colonLocation = i;
                        break;
                    }
                }
            }

            if (colonLocation == -1)
            {
                throw new FormatException(string.Format("Cannot find the semicolon mark in text : {0}", original));
            }

            nameParams = original.Substring(0, colonLocation);
            value = original.Substring(colonLocation + 1, original.Length - colonLocation - 1);
        }
    }
}
