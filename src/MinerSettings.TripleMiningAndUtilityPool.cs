/*
 * Downloads pool statistics over HTTP, rewrites each pool's JSON text so that objects keyed by
 * worker name or number become arrays, and maps the result onto typed objects such as RootObject
 * and its Worker list. Deserialize picks one rewrite branch by testing the URL against two fixed
 * ticker URLs and then against entries of MinerSettings.AdrPart1, in a fixed order where the first
 * match wins. RootObject and Worker then turn their string fields into display text and numbers,
 * reading decimals with the current culture's separator. Any failure inside Deserialize yields
 * default(T) instead of an exception.
 */
namespace solvoVo
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Pipes;
    using System.Linq;
    using System.Management;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web.Script.Serialization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public partial class MinerSettings : UserControl
    {
        public partial class AllPool
        {
            public partial class TripleMining
            {
                public partial class Worker
                {
                    /// <summary>
                    /// Share count kept as the raw string from the pool JSON; share_stales_stat
                    /// joins it with stales.
                    /// </summary>
                    public string shares { get; set; }

                    public string alive { get; set; }

                    public string stales { get; set; }

                    /// <summary>
                    /// Only the exact string "true" selects the online icon; "True", null or any
                    /// other value gives the offline icon.
                    /// </summary>
                    public string imPath
                    {
                        get
                        { 
                            if (alive == "true")
                            {
                                return "online2.png";
                            }
                            else
                            {
                                return "offline2.png";
                            }
                        }
                    }

                    /// <summary>
                    /// Concatenates without parsing, e.g. shares "120" and stales "3" give
                    /// "120(3)"; a null part adds nothing.
                    /// </summary>
                    public string share_stales_stat
                    {
                        get
                        {
                            return this.shares + "(" + this.stales + ")";
                        }
                    }
                }

                public class RootObject
                {
                    public string confirmed_reward { get; set; }

                    public string hashrate { get; set; }

                    /// <summary>
                    /// Filled only when Deserialize has rewritten the pool's keyed workers object
                    /// into a JSON array, since the serializer maps arrays, not objects keyed by
                    /// name, onto a List.
                    /// </summary>
                    public List<Worker> workers { get; set; }

                    public string total_shares { get; set; }

                    public string estimated_payout { get; set; }

                    /// <summary>
                    /// Strips everything from the first whitespace on, then swaps the separator not
                    /// used by the culture for the one that is, so "0.5 BTC" under a comma culture
                    /// becomes "0,5" and parses to 0.5.
                    /// </summary>
                    public double confirmed_reward_double
                    {
                        get
                        {
                            string numberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string changeDecimalSeparator = "";
                            if (numberDecimalSeparator == ",")
                            {
                                changeDecimalSeparator = ".";
                            }
                            else
                            {
                                changeDecimalSeparator = ",";
                            }

                            // Stays 0 when TryParse fails, so an unparsable reward reads as zero
                            // rather than throwing.
                            double confirmReward = 0;
                            double.TryParse(Regex.Replace(this.confirmed_reward, @"\s\S*", "").Replace(changeDecimalSeparator, numberDecimalSeparator), out confirmReward);
                            return confirmReward;
                        }
                    }

                    /// <summary>
                    /// Appends the unit to the raw text without parsing or reformatting it.
                    /// </summary>
                    public string confirmed_reward_stat
                    {
                        get
                        {
                            return this.confirmed_reward + " BTC";
                        }
                    }

                    public string estimated_payout_stat
                    {
                        get
                        {
                            return this.estimated_payout + " BTC";
                        }
                    }

                    /// <summary>
                    /// Rounds to two places after the same separator swap as
                    /// confirmed_reward_double, e.g. "123,456" under a dot culture becomes
                    /// "123.456" and returns 123.46.
                    /// </summary>
                    public double hashrate_doub
                    {
                        get
                        {
                            try
                            {
                                string numberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                                string changeDecimalSeparator = "";
                                if (numberDecimalSeparator == ",")
                                {
                                    changeDecimalSeparator = ".";
                                }
                                else
                                {
                                    changeDecimalSeparator = ",";
                                }

                                double a = double.Parse(this.hashrate.Replace(changeDecimalSeparator, numberDecimalSeparator));
                                return Math.Round(a, 2);
                            }
                            catch (Exception)
                            {
                                return 0;
                            }
                        }
                    }

                    public string hashrate_stat
                    {
                        get
                        {
                            // The "0.00" format uses the current culture, so the displayed
                            // separator matches the one the parse step expected.
                            return this.hashrate_doub.ToString("0.00") + " MH/s"; 
                        }
                    }
                }
            }
        }

        public static class UtilityPool
        {
            /// <summary>
            /// Fetches url and returns it deserialized as T, after a rewrite that depends on which
            /// known address the URL contains.
            /// </summary>
            public static T Deserialize<T>(string url)
            {
                try
                {
                    // One WebClient serves every branch except the fixed ticker URLs, which use
                    // HttpWebRequest instead.
                    using (WebClient wc = new WebClient())
                    {

                        string json = "";
                        // Shared closer for branches where the workers object is the last member
                        // of the root: the final worker, the list and the root close together as
                        // "}}}" and become "}]}".
                        string templatePattern3 = @"}\s*}\s*}";
                        JavaScriptSerializer ser = new JavaScriptSerializer();
                        // These two exact URLs are fetched with an explicit user agent and decoded
                        // as code page 1252 instead of going through WebClient.DownloadString.
                        if (url == "https://mtgox.com/code/data/ticker.php" || url == "https://mtgox.com/api/1/BTCEUR/public/ticker")
                        {
                            var requestMtGox = (HttpWebRequest)WebRequest.Create(url);
                            requestMtGox.UserAgent = ".NET Framework Test Client";
                            using (var responseMtGox = (HttpWebResponse)requestMtGox.GetResponse())
                            {
                                Encoding enc = Encoding.GetEncoding(1252);
                                using (var sr = new StreamReader(responseMtGox.GetResponseStream(), enc))
                                {
                                    json = sr.ReadToEnd();
                                }
                            }
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[0]))
                        {
                            // Turns an object keyed by digits into an array, e.g.
                            // {"x":{"1":{...},"2":{...}}} becomes {"x":[{...},{...}]} after the
                            // three replaces; it relies on each entry having no nested braces.
                            string templatePattern1 = "{\"[0-9]*\":";
                            string templatePattern2 = "\"[0-9]*\":{";
                            json = Regex.Replace(wc.DownloadString(url), templatePattern1, "[");
                            json = Regex.Replace(json, templatePattern2, "{");
                            json = Regex.Replace(json, templatePattern3, "}]}");
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[5]))
                        {
                            string patternChange1 = @"""workers""\s*:\s*{";
                            string patternChange2 = @":\s*{\s*""alive""";
                            string patternChange3 = @"}\s*,";
                            // Trace: {"workers":{"w1":{"alive":1},"w2":{"alive":0}}} becomes
                            // {"workers":[{"worker_name":"w1","alive":1},{"worker_name":"w2","alive":0}]},
                            // moving each key into a worker_name field. The order matters: the
                            // alive merge must run before splitting at "},".
                            json = Regex.Replace(wc.DownloadString(url), patternChange1, "\"workers\":[{\"worker_name\":");
                            json = Regex.Replace(json, patternChange2, ",\"alive\"");
                            json = Regex.Replace(json, patternChange3, "},{\"worker_name\":");
                            json = Regex.Replace(json, templatePattern3, "}]}");
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[7]))
                        {
                            string patternChange1 = @"""workers""\s*:\s*{";
                            string patternChange2 = @":\s*{\s*""last_share""";
                            string patternChange3 = @"}\s*,";
                            string templatePattern4 = @"}\s*}";
                            string downloadString = wc.DownloadString(url);
                            // A response with any empty object has every empty object turned into
                            // "[]" and skips the worker rewrite entirely.
                            if (downloadString.Contains("{}") || downloadString.Contains("{ }"))
                            {
                                json = Regex.Replace(downloadString, @"{\s*}", "[]");
                            }
                            else
                            {
                                json = Regex.Replace(downloadString, patternChange1, "\"workers\":[{\"worker_name\":");
                                json = Regex.Replace(json, patternChange2, ",\"last_share\"");
                                json = Regex.Replace(json, patternChange3, "},{\"worker_name\":");
                                // The split at "}," also treated the wallet key as a worker; this
                                // joins it back as a plain field, but only when exactly one space
                                // follows the colon.
                                json = json.Replace("},{\"worker_name\": \"wallet\"", "}, \"wallet\"");
                                // Every "}}" pair is replaced here, not only the final one, so
                                // this closes the workers array at its end.
                                json = Regex.Replace(json, templatePattern4, "}]");
                            }
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[2]))
                        {
                            string templatePattern1 = @"{""[0-9]*"":";
                            string templatePattern2 = @"""[0-9]*"":{";
                            // Same numbered-key rewrite as above, but the keyed object is followed
                            // by further root members, so it closes with "}]," rather than "}]}".
                            string templatePattern4 = @"}\s*}\s*,";
                            json = Regex.Replace(wc.DownloadString(url), templatePattern1, "[");
                            json = Regex.Replace(json, templatePattern2, "{");
                            json = Regex.Replace(json, templatePattern4, "}],");
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[6]))
                        {
                            string templatePattern1 = @"{""[0-9]*"":";
                            string templatePattern2 = @"""[0-9]*"":{";
                            string templatePattern4 = @"}\s*}\s*,";
                            json = Regex.Replace(wc.DownloadString(url), templatePattern1, "[");
                            json = Regex.Replace(json, templatePattern2, "{");
                            json = Regex.Replace(json, templatePattern4, "}],");
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[1]) && url.Length > MinerSettings.AdrPart1[1].Length)
                        {
                            string patternChange1 = @"""workers""\s*:\s*{";
                            string patternChange2 = @":\s*{\s*""shares""";
                            string patternChange3 = @"}\s*,";
                            json = Regex.Replace(wc.DownloadString(url), patternChange1, "\"workers\":[{\"worker_name\":");
                            json = Regex.Replace(json, patternChange2, ",\"shares\"");
                            json = Regex.Replace(json, patternChange3, "},{\"worker_name\":");
                            json = Regex.Replace(json, templatePattern3, "}]}");
                            // A rewritten result under 40 characters is thrown away through the
                            // catch, so the caller receives default(T).
                            if (json.Length < 40)
                            {
                                throw new Exception();
                            }
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[8]))
                        {
                            string patternChange1 = @"""workers""\s*:\s*{";
                            string patternChange2 = @":\s*{\s*""mhash""";
                            // Includes the closing quote so only a worker object ending in a
                            // string value is split; the quote is put back in the replacement.
                            string patternChange3 = @"""\s*}\s*,";//"},"
                            json = Regex.Replace(wc.DownloadString(url), patternChange1, "\"workers\":[{\"worker_name\":");
                            json = Regex.Replace(json, patternChange2, ",\"mhash\"");
                            json = Regex.Replace(json, patternChange3, "\"},{\"worker_name\":");
                            json = Regex.Replace(json, templatePattern3, "}]}");
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[9]))
                        {
                            string patternChange1 = @"""workers""\s*:\s*{";
                            string patternChange2 = @":\s*{\s*""alive""";
                            string patternChange3 = @"}\s*,";
                            string templatePattern4 = @"}\s*}\s*,";
                            json = Regex.Replace(wc.DownloadString(url), patternChange1, "\"workers\":[{\"worker_name\":");
                            json = Regex.Replace(json, patternChange2, ",\"alive\"");
                            json = Regex.Replace(json, patternChange3, "},{\"worker_name\":");
                            // Undoes the split where running_valids, a root field after the
                            // workers, was taken for a worker name.
                            json = Regex.Replace(json, "},{\"worker_name\":\\s*\"running_valids\"", "},\"running_valids\"");
                            json = Regex.Replace(json, templatePattern4, "}],");
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[10]) && url.Length > MinerSettings.AdrPart1[10].Length)
                        {
                            string patternChange1 = @"""workers""\s*:\s*{";
                            string patternChange2 = @":\s*{\s*""alive""";
                            string patternChange3 = @"}\s*,";
                            json = Regex.Replace(wc.DownloadString(url), patternChange1, "\"workers\":[{\"worker_name\":");
                            json = Regex.Replace(json, patternChange2, ",\"alive\"");
                            json = Regex.Replace(json, patternChange3, "},{\"worker_name\":");
                            json = Regex.Replace(json, templatePattern3, "}]}");
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[11] + "getpoolstats"))
                        {
                            // Drops the pps_work wrapper and merges "}}" into "}", lifting its
                            // members up into the enclosing object.
                            string patternChange1 = @"""pps_work""\s*:\s*{";
                            string patternChange2 = @"}\s*}";
                            json = Regex.Replace(wc.DownloadString(url), patternChange1, "");
                            json = Regex.Replace(json, patternChange2, "}");
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[11] + "getworkerstats&key="))
                        {
                            // Wraps the raw response under a "workers" key so it fits a type with
                            // a workers property.
                            json = "{\"workers\":" + wc.DownloadString(url) + "}";
                        }
                        else if (url.Contains(MinerSettings.AdrPart1[12]))
                        {
                            string patternChange1 = @"""workers""\s*:\s*{";
                            string patternChange2 = @":\s*{\s*""shares""";
                            string patternChange3 = @"""\s*}\s*,";
                            string templatePattern4 = @"}\s*}\s*,";
                            json = Regex.Replace(wc.DownloadString(url), patternChange1, "\"workers\":[{\"worker_name\":");
                            json = Regex.Replace(json, patternChange2, ",\"shares\"");
                            json = Regex.Replace(json, patternChange3, "\"},{\"worker_name\":");
                            // Closes the workers array before total_shares, which the split had
                            // turned into a worker entry.
                            json = Regex.Replace(json, "},{\"worker_name\":\\s*\"total_shares\"", "],\"total_shares\"");
                            json = Regex.Replace(json, templatePattern4, "}],");
                        }
                        else
                        {
                            // URLs matching no known address are deserialized as downloaded, with
                            // no rewrite.
                            json = wc.DownloadString(url);
                        }

                        return ser.Deserialize<T>(json);

                    }
                }
                catch (Exception)
                {
                    // Network errors, failed rewrites, deserialization errors and the deliberate
                    // length throw all end here; for reference types callers receive null and must
                    // check for it.
                    return default(T);
                }
            }
        }
     }
}
