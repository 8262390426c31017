/*
 * Holds one request's header values and lazily parsed URL arguments for a TALDABEXSlot. Values are
 * stored by SetValue and read through the indexer, which returns "" for a missing name, while
 * KeepAlive and Range interpret specific entries. The table is created by the first SetValue, so
 * reads assume at least one value has been stored.
 */
using System;
using System.Collections.Generic;
using NetworkLayer.Utilitaires;

namespace NetworkLayer.Comm
{
    public class VNWHTTPRequest
    {
        Dictionary<string, string> _Args = null;
        VNWHTTPArguments _RequestArgs = null;

        public readonly TALDABEXSlot EndPoint;

        internal VNWHTTPRequest(TALDABEXSlot Slot)
        {
            EndPoint = Slot;
        }

        public VNWHTTPArguments RequestArgs
        {
            get
            {
                // Parsed once from the "url" entry and cached; a later SetValue("url", ...) does
                // not refresh it.
                if (_RequestArgs == null)
                    _RequestArgs = new VNWHTTPArguments(this["url"]);
                return _RequestArgs;
            }
        }

        public string this[string Index]
        {
            get
            {
                // Only the lookup name is lower-cased, while SetValue stores keys as given, so an
                // entry is found only if it was stored in lower case.
                string key = Index.ToLower();
                if (_Args.ContainsKey(key))
                    return _Args[key];
                else
                    return "";
            }
        }

        public bool KeepAlive
        {
            get
            {
                // Case-insensitive match on the whole "connection" value.
                if (this["connection"].ToLower() == "keep-alive")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns only the start offset of a "range" entry, or 0. It skips 6 chars ("byte=" plus
        /// one), so "bytes=500-999" leaves "500-999" and gives 500, while "bytes=-500" has an empty
        /// start and gives 0. Values under 6 chars or that fail to parse also give 0.
        /// </summary>
        public long Range
        {
            get
            {
                if (_Args.ContainsKey("range"))
                {
                    string RangeValue = _Args["range"];
                    if (RangeValue == null || RangeValue.Length < "byte=".Length + 1)
                        return 0;
                    string RangeHTTP = RangeValue.Substring("byte=".Length + 1);
                    long Start;
                    if (RangeHTTP.Contains("-"))
                    {
                        string[] RangeChoped = RangeHTTP.Split('-');
                        if (RangeChoped.Length > 0 && RangeChoped[0]!="" && long.TryParse(RangeChoped[0], out Start))
                            return Start;
                        else
                            return 0;
                    }
                    else
                        return long.TryParse(RangeHTTP, out Start) ? Start : 0;
                }
                else
                    return 0;
            }
        }

        internal void SetValue(string Key, string Value)
        {
            if (_Args == null)
                _Args = new Dictionary<string, string>();

            if (_Args.ContainsKey(Key))
                _Args[Key] = Value;
            else
                _Args.Add(Key, Value);
        }
    }
}
