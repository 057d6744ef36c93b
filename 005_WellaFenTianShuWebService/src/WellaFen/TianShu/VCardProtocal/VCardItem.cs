/*
 * Represents one content line of a vCard: a name, an optional group, a list of parameters, and a
 * value kept in both encoded and decoded form. ParseFromText splits raw text at the first
 * unescaped colon. It splits the left side at unescaped semicolons into a name and parameters,
 * then passes the right side to EncodedValue, which decodes it with the encoding detected from the
 * parameters. CreateItem goes the other way: it sets the parameters and then DecodedValue, which
 * picks an encoding, produces the encoded text and may append an ENCODING parameter. Each value
 * setter derives the other form from the current Encoding, so Params must be assigned before
 * either value.
 */
namespace WellaFen.TianShu.VCardProtocal
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Enums;
    using VCardPropertyWrap;

    public class VCardItem
    {
        /// <summary>
        /// Holds the decoded form of the value; it is either set directly or derived from the
        /// encoded text by the EncodedValue setter.
        /// </summary>
        private object _decodedValue;
        /// <summary>
        /// Set by the Params setter from the parameter text and by the Encoding setter; both value
        /// setters read it to decide how to convert.
        /// </summary>
        private Encoding _encoding;
        private string _name = string.Empty;
        private IEnumerable<string> _params = Enumerable.Empty<string>();
        private string _encodedValue = string.Empty;

        protected VCardItem() {}

        /// <summary>
        /// Throws ArgumentNullException for null or empty text. Returns null when there is no
        /// unescaped colon or nothing before it, e.g. ":abc". Throws FormatException when the part
        /// before the colon starts with a semicolon.
        /// </summary>
        public static VCardItem ParseFromText(string text, VCard nestingVCard = null)
        {
            string nameParams;
            string value;
            SeparateNameParamsFromValue(text, out nameParams, out value);

            if (string.IsNullOrEmpty(nameParams))
            {     
                return null;
            }

            // The first element is the property name and the rest are parameters, with escaped
            // semicolons already restored; e.g. "TEL;TYPE=CELL" gives the name TEL and one
            // parameter.
            var list = ParseNameParams(nameParams).ToList();
            var name = list.First();
            list.RemoveAt(0);
            var @params = list;

            string groupName = string.Empty;
          
            // A dotted name carries a group prefix: "item1.TEL" gives the group item1 and the name
            // TEL. Only the first two dot-separated parts are kept.
            if(name.Contains("."))
            {
                var fullNameArray = name.Split('.');
                groupName = fullNameArray[0];
                name = fullNameArray[1];
            }
                                        
            // The initializer order matters: Params runs first, so the encoding it detects is in
            // place when EncodedValue decodes the value.
            return new VCardItem
                       {
                            Name = name,
                            Params = @params,
                            EncodedValue = value,
                            GroupName = groupName,
                            NestingVCard = nestingVCard
                            };
            }

        /// <summary>
        /// rect is appended as an X-POS parameter, and label is split at every semicolon into
        /// parameters. Params is set before DecodedValue, so a quoted-printable parameter in the
        /// label makes the value quoted-printable encoded.
        /// </summary>
        public static VCardItem CreateItem(string name, object value, string rect = "" ,string label = "", string groupName = "")
        {
            if (!string.IsNullOrEmpty(rect))
            {
                label = label + ";X-POS=" + rect;
            }

            var paramArray = string.IsNullOrEmpty(label) ? null : label.Split(';');

            return new VCardItem
                       {
                           Name = name,
                           Params = paramArray,
                           DecodedValue = value,
                           GroupName = groupName ?? String.Empty,
                       };
        }

        public string Name
        {
            get { return _name; }

            // Rejects null and empty names with ArgumentNullException, so every constructed item
            // has a name.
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

            private set
            {
                // A null list becomes empty and leaves the current encoding unchanged.
                if (value == null)
                {
                    _params = Enumerable.Empty<string>();
                    return;
                }

                _params = value.ToList();

                // The encoding is found by a substring match on any parameter, checked in the
                // order quoted-printable, Base64, 8-bit; if none matches it falls back to 7-bit.
                if (_params.Any(param => param.Contains(Encoding.QuotedPrintable.ToLabelValue())))
                {
                    _encoding = Encoding.QuotedPrintable;
                    return;
                }

                if (_params.Any(param => param.Contains(Encoding.Base64.ToLabelValue())))
                {
                    _encoding = Encoding.Base64;            
                    return;
                }

                if (_params.Any(param => param.Contains(Encoding.EightBit.ToLabelValue())))
                {
                    _encoding = Encoding.EightBit;            
                    return;
                }

                _encoding = Encoding.SevenBit;            
            }
        }

        public object DecodedValue
        {
            get { return _decodedValue; }
            set
            {
                _decodedValue = value;

                if (value == null)
                {
                    _encodedValue = string.Empty;
                    return;
                }

                // A byte array becomes wrapped Base64 text, and assigning Encoding adds an
                // ENCODING parameter when none is present.
                var byteValue = value as byte[];

                if (byteValue != null)
                {
                    _encodedValue = VCardFormatUtil.Wrap(Convert.ToBase64String(byteValue));
                    Encoding = Encoding.Base64;
                    return;
                }
                
                // A nested card is not stored as a value: both value fields become empty, and
                // ToString writes the card after this line.
                var vcardValue = value as VCard;
                if (vcardValue != null)
                {
                    _decodedValue = _encodedValue = string.Empty;
                    NestingVCard = vcardValue;
                    return;
                }

                // Text containing a carriage return or line feed, and any text once the item is
                // already quoted-printable, is encoded and wrapped as quoted-printable. Any other
                // value is stored as its ToString text, unchanged.
                if (value.ToString().Contains("\r") || value.ToString().Contains("\n") || _encoding == Encoding.QuotedPrintable)
                {
                    _encodedValue = QtEncodeUtil.EncodeAndWrap(value.ToString());
                    Encoding = Encoding.QuotedPrintable;
                    return;
                }

                _encodedValue = value.ToString();
            }            
        }

        public string EncodedValue
        {
            get { return _encodedValue; }

            // Rejects null. The decoded form is then derived from the current Encoding, which is
            // why Params must already be set.
            private set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _encodedValue = value;

                switch (Encoding)
                {
                    case Encoding.QuotedPrintable:
                        _decodedValue = QtEncodeUtil.Decode(value);
                        break;
                    case Encoding.Base64:
                        // Base64 text goes through VCardFormatUtil.Unwrap before it is decoded
                        // into a byte array.
                        _decodedValue = Convert.FromBase64String(VCardFormatUtil.Unwrap(value));
                        break;
                    default:
                        _decodedValue = VCardFormatUtil.Unwrap(value);
                        break;
                }
            }            
        }

        public Encoding Encoding
        {
            get { return _encoding; }

            // Does nothing unless the value changes. The new value passes through EnumValidater,
            // and for quoted-printable or Base64 an ENCODING parameter is appended unless some
            // parameter already contains that label. It writes _params directly, so the Params
            // setter's detection does not run again.
            private set
            {
                if (value != _encoding)
                {
                    _encoding = Enums.EnumValidater.Validate(value);

                    if (value == Encoding.QuotedPrintable)
                    {
                        if (!Params.Any(param => param.Contains(Encoding.QuotedPrintable.ToLabelValue())))
                        {
                            _params = _params.Concat(new List<string> { "ENCODING=" + Encoding.QuotedPrintable.ToLabelValue()});
                        }
                    }

                    if (value == Encoding.Base64)
                    {
                        if (!Params.Any(param => param.Contains(Encoding.Base64.ToLabelValue())))
                        {
                            _params = _params.Concat(new List<string> { "ENCODING=" + Encoding.Base64.ToLabelValue() });
                        }
                    }
                }
            }
        }

        public VCard NestingVCard { get; private set; }

        /// <summary>
        /// Drops the known parameters (X-POS, CHARSET, LANGUAGE, VALUE, TYPE, VOICE, PREF,
        /// INTERNET) and joins the rest with semicolons. E.g. TYPE=CELL, HOME, PREF gives "HOME";
        /// the result is empty when nothing remains.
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
                    var labelArray = Params.Where(p => !p.StartsWith("X-POS=") && !p.StartsWith("CHARSET=")
                        && !p.StartsWith("LANGUAGE=") && !p.StartsWith("VALUE=") && !p.StartsWith("TYPE=")
                        && p != "VOICE" && p != "PREF" && p != "INTERNET" ).ToArray();

                    if (!labelArray.Any())
                    {
                        return string.Empty;
                    }

                    if (labelArray.Count() == 1)
                    {
                        return labelArray.First();
                    }
                    
                    return labelArray.Aggregate((aggr, next) => aggr + ";" + next);
                }
                catch (InvalidOperationException)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Writes the stored encoded text after the group, name and parameters, and appends the
        /// nested card on a new line. In the join, the first parameter is used as the seed and is
        /// appended as is; only later parameters have semicolons escaped as \;.
        /// </summary>
        public override string ToString()
        {
            var vcf = NestingVCard == null ? string.Empty : "\r\n" + NestingVCard.ToVcf();
            var name = string.IsNullOrEmpty(GroupName) ? Name : GroupName + "." + Name;
            

            if (!Params.Any())
            {
                return name + ":" + EncodedValue + vcf;
            }

            var paramsStr = Params.Aggregate((aggr, next) => aggr + ";" + next.Replace(";", "\\;"));
            return name + ";" + paramsStr + ":" + EncodedValue + vcf;
        }


        /// <summary>
        /// Unlike ToString, re-encodes from DecodedValue through GetVcf, which also inserts
        /// CHARSET=utf-8 before the value.
        /// </summary>
        public string ToVcfString()
        {
            var vcf = NestingVCard == null ? string.Empty : "\r\n" + NestingVCard.ToVcf();
            var name = string.IsNullOrEmpty(GroupName) ? Name : GroupName + "." + Name;


            if (!Params.Any())
            {
                return name + GetVcf() + vcf;
            }

            var paramsStr = Params.Aggregate((aggr, next) => aggr + ";" + next.Replace(";", "\\;"));
            return name + ";" + paramsStr + GetVcf() + vcf;
        }

        /// <summary>
        /// Quoted-printable values are encoded again from the decoded text and wrapped at 74
        /// characters; everything else is written in its string form.
        /// </summary>
        private string GetVcf()
        {
            if (Encoding == Encoding.QuotedPrintable)
            {
                return String.Format(";CHARSET=utf-8;ENCODING={0}:{1}",
                                     Encoding.QuotedPrintable.ToLabelValue(),
                                     QtEncodeUtil.WrapContent(QtEncodeUtil.Encode(DecodedValue.ToString()), 74));
            }
            // Binary data (Base64) is written as wrapped Base64 text.
            var bytes = DecodedValue as byte[];
            return String.Format(";CHARSET=utf-8:{0}", bytes == null ? DecodedValue : VCardFormatUtil.Wrap(Convert.ToBase64String(bytes)));
        }

        public static implicit operator string(VCardItem p)
        {
            return p.ToString();
        }

        /// <summary>
        /// Splits at semicolons not preceded by a backslash and turns \; back into ;. E.g.
        /// "N;A\;B;C" yields N, A;B and C, and a trailing semicolon yields a final empty element.
        /// The leading-semicolon check also means text[i-1] is never read at index 0.
        /// </summary>
        private static IEnumerable<string> ParseNameParams(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }

            if (text[0] == ';')
            {
                throw new FormatException("Property name is empty.");
            }

            var start = 0;
            for (var i = 0; i < text.Length; i++)
            {
                if(text[i] == ';' && text[i-1] != '\\')
                {
                    yield return  text.Substring(start, i - start).Replace("\\;", ";");
                    start = i + 1;
                }
            }

            if(start <= text.Length)
            {
                yield return text.Substring(start, text.Length - start).Replace("\\;", ";");
            }
        }

        /// <summary>
        /// Finds the first colon not preceded by a backslash, so "TEL;TYPE=CELL:123" gives
        /// "TEL;TYPE=CELL" and "123". Without such a colon, nameParams is null and the whole text
        /// becomes the value.
        /// </summary>
        private static void SeparateNameParamsFromValue(string original, out string nameParams, out string value)
        {
            if (string.IsNullOrEmpty(original))
            {
                throw new ArgumentNullException("original");
            }

            var index = -1;

            for (var i = 0; i < original.Length; i++)
            {
                if(original[i] == ':' )
                {
                    if(i == 0 || original[i-1] != '\\')
                    {
                        index = i;
                        break;
                    }
                }
            }

            if (index == -1)
            {
                nameParams = null;
                value = original;
                return;
            }

            nameParams = original.Substring(0, index);
            value = original.Substring(index+1, original.Length - index - 1);
        }
    }
}
