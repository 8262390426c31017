/*
 * Holds the query-string arguments of a request URL in two tables: plain names map to one value,
 * and names ending in "[]" map to a list of values. The parsing constructor decodes the text after
 * the first '?'. Encode rebuilds a query string from both tables, and CopyFrom uses that round
 * trip to clone an instance. EncodeToForm emits the same pairs as hidden HTML inputs, and Set,
 * Clear and ClearArray return the instance so calls can be chained.
 */
using System;
using System.Collections.Generic;

namespace NetworkLayer.Comm
{
    public class VNWHTTPArguments
    {
        /// <summary>
        /// Plain arguments; a repeated name keeps its last value.
        /// </summary>
        Dictionary<string, string> _RequestArgs = new Dictionary<string, string>();
        /// <summary>
        /// Array arguments, keyed with their "[]" suffix, with values kept in arrival order.
        /// </summary>
        Dictionary<string, List<string>> _RequestArgsTab = new Dictionary<string,List<string>>();

        public VNWHTTPArguments()
        {
        }

        /// <summary>
        /// HttpUtility.UrlDecode turns '+' into a space as well as decoding percent escapes.
        /// </summary>
        private string DecodeURI(string URI)
        {
            return System.Web.HttpUtility.UrlDecode(URI);
        }

        /// <summary>
        /// Parses everything after the first '?'; without a '?', both tables stay empty. For
        /// example, "p?a=1&amp;a=2&amp;t[]=x&amp;t[]=x&amp;b" gives a = "2", b = "" and t[] = [x,
        /// x], because parsing keeps array duplicates, unlike Set. Segments with an empty name,
        /// such as the one before a leading '&amp;', are skipped.
        /// </summary>
        internal VNWHTTPArguments(string URI)
        {
            int IdxDebArgs = URI.IndexOf('?');
            if (IdxDebArgs >= 0)
            {
                URI = URI.Substring(IdxDebArgs + 1);
                string[] SplittedRequestArgs = URI.Split('&');

                string curArg;
                string[] SplittedArg;
                foreach (string i in SplittedRequestArgs)
                {
                    curArg = i;
                    // Splits on the first '=' only, so in "a=b=c" the value is "b=c".
                    SplittedArg = curArg.Split(new char[] { '=' }, 2);

                    if (SplittedArg[0] != "")
                    {
                        string Val = "";
                        if (SplittedArg.Length > 1)
                            Val = DecodeURI(SplittedArg[1]);

                        // The name is decoded after the split, so an encoded '=' (%3D) in a name
                        // stays part of the name.
                        string Key = DecodeURI(SplittedArg[0]);
                        if (Key.EndsWith("[]"))
                        {
                            // Tableau
                            if (!_RequestArgsTab.ContainsKey(Key))
                                _RequestArgsTab.Add(Key, new List<string>());
                            _RequestArgsTab[Key].Add(Val);
                        }
                        else
                        {
                            // Simple
                            if (_RequestArgs.ContainsKey(Key))
                                _RequestArgs[Key] = Val;
                            else
                                _RequestArgs.Add(Key, Val);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clones by encoding to a query string and parsing it back, so the copy shares no lists
        /// with the source.
        /// </summary>
        public static VNWHTTPArguments CopyFrom(VNWHTTPArguments OtherArgs)
        {
            return new VNWHTTPArguments(OtherArgs.Encode());
        }

        /// <summary>
        /// Emits one input per plain argument and one per array value, with names and values
        /// HTML-attribute-encoded; array inputs keep the "[]" in their name.
        /// </summary>
        public string EncodeToForm()
        {
            System.Text.StringBuilder FormStrB = new System.Text.StringBuilder();
            if (_RequestArgs != null)
            {
                foreach (KeyValuePair<string, string> keyValue in _RequestArgs)
                {
                    FormStrB.Append(@"<input type=""hidden"" name=""");
                    FormStrB.Append(System.Web.HttpUtility.HtmlAttributeEncode(keyValue.Key));
                    FormStrB.Append(@"""");
                    FormStrB.Append(@" value=""");
                    FormStrB.Append(System.Web.HttpUtility.HtmlAttributeEncode(keyValue.Value));
                    FormStrB.AppendLine(@""" />");
                }
            }
            if (_RequestArgsTab != null)
            {
                foreach (KeyValuePair<string, List<string>> keyValue in _RequestArgsTab)
                {
                    foreach (string lev in keyValue.Value)
                    {
                        FormStrB.Append(@"<input type=""hidden"" name=""");
                        FormStrB.Append(System.Web.HttpUtility.HtmlAttributeEncode(keyValue.Key));
                        FormStrB.Append(@"""");
                        FormStrB.Append(@" value=""");
                        FormStrB.Append(System.Web.HttpUtility.HtmlAttributeEncode(lev));
                        FormStrB.AppendLine(@""" />");
                    }
                }
            }
            return FormStrB.ToString();
        }

        /// <summary>
        /// The output always begins with "?" and every pair is preceded by '&amp;': a=1 and b="x y"
        /// give "?&amp;a=1&amp;b=x%20y", and no arguments give just "?". The parser skips the empty
        /// segment after the "?".
        /// </summary>
        public string Encode()
        {
            System.Text.StringBuilder TotalArgs = new System.Text.StringBuilder();
            TotalArgs.Append("?");
            if (_RequestArgs != null)
            {
                foreach (KeyValuePair<string, string> keyValue in _RequestArgs)
                {
                    TotalArgs.Append("&");
                    TotalArgs.Append(Uri.EscapeDataString(keyValue.Key));
                    TotalArgs.Append("=");
                    TotalArgs.Append(Uri.EscapeDataString(keyValue.Value));
                }
            }
            if (_RequestArgsTab != null)
            {
                foreach (KeyValuePair<string, List<string>> keyValue in _RequestArgsTab)
                {
                    foreach (string val in keyValue.Value)
                    {
                        TotalArgs.Append("&");
                        TotalArgs.Append(Uri.EscapeDataString(keyValue.Key));
                        TotalArgs.Append("=");
                        TotalArgs.Append(Uri.EscapeDataString(val));
                    }
                }
            }
            return TotalArgs.ToString();
        }

        public string Get(string Data, string DefaultValue)
        {
            if (_RequestArgs.ContainsKey(Data))
                return _RequestArgs[Data];
            else
                return DefaultValue;
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by the caller alter the arguments. A
        /// missing array yields a fresh empty list that is not stored, and the name must include
        /// the "[]" suffix.
        /// </summary>
        public List<string> GetArray(string ArrayName)
        {
            if (_RequestArgsTab.ContainsKey(ArrayName))
                return _RequestArgsTab[ArrayName];
            else
                return new List<string>();
        }

        /// <summary>
        /// Names ending in "[]" add Value to that array unless it is already present; other names
        /// overwrite.
        /// </summary>
        public VNWHTTPArguments Set(string Data, string Value)
        {
            if (Data.EndsWith("[]"))
            {
                // Tableau
                if (!_RequestArgsTab.ContainsKey(Data))
                    _RequestArgsTab.Add(Data, new List<string>());
                List<string> Vals = _RequestArgsTab[Data];

                if (!Vals.Contains(Value))
                    Vals.Add(Value);
            }
            else
            {
                // Simple
                if (_RequestArgs.ContainsKey(Data))
                    _RequestArgs[Data] = Value;
                else
                    _RequestArgs.Add(Data, Value);
            }

            return this;
        }

        /// <summary>
        /// Removes a whole array, named with its "[]"; Clear removes plain arguments only.
        /// </summary>
        public VNWHTTPArguments ClearArray(string Data)
        {
            if (_RequestArgsTab.ContainsKey(Data))
                _RequestArgsTab.Remove(Data);

            return this;
        }

        public VNWHTTPArguments Clear(string Data)
        {
            if (_RequestArgs.ContainsKey(Data))
                _RequestArgs.Remove(Data);

            return this;
        }
    }
}
