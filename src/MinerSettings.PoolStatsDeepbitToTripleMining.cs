/*
 * Holds the data shapes for mining statistics that UtilityPool.Deserialize fills, with one nested
 * class per statistics source, plus read-only properties that turn raw fields into display text,
 * status icon file names and plain numbers. The static fetch methods build a request string from
 * an entry of MinerSettings.AdrPart1 and the API key, pass it to UtilityPool.Deserialize, and
 * return the typed result. Display properties are then read on that result and never write back to
 * it. Text-to-number conversion follows one repeated pattern: swap the decimal mark toward the
 * current culture's separator, optionally strip a trailing unit after whitespace, then parse. The
 * only shared state is the static AdrPart1 array, read by the fetch methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace solvoVo
{
    /// <summary>
    /// Логика взаимодействия для MinerSettings.xaml
    /// </summary>
    public partial class MinerSettings : System.Windows.Controls.UserControl
    {
        public partial class AllPool
        {
            public partial class Eclips
            {
                public partial class Worker
                {
                    /// <summary>
                    /// Turns the last_activity text into a local date and time string, or "n/a" for
                    /// the all-zero sentinel or any text that fails to parse.
                    /// </summary>
                    public String last_activity_stat
                    {
                        get
                        {
                            string last_st;
                            try
                            {
                                // это "0000-00-00 00:00:00"
                                if (last_activity == "0000-00-00 00:00:00") { return "n/a"; }

                                // Splitting on dash, space and colon breaks "2012-03-04 05:06:07"
                                // into six parts: 2012, 03, 04, 05, 06, 07, read in that order as
                                // year, month, day, hour, minute and second.
                                string[] la = last_activity.Split(new[] { '-', ' ', ':' });
                                // Fewer than six parts, a non-numeric part or an out-of-range
                                // value such as month 13 throws here, and the catch below turns
                                // that into "n/a"; a null last_activity also throws at Split and
                                // ends the same way.
                                DateTime dt = new DateTime(int.Parse(la[0]), int.Parse(la[1]), int.Parse(la[2]), int.Parse(la[3]), int.Parse(la[4]), int.Parse(la[5]));
                                // The constructed DateTime has Kind Unspecified, which ToLocalTime
                                // treats as UTC, so the shown value is the parsed time shifted by
                                // the machine's local offset.
                                DateTime dt2 = dt.ToLocalTime();
                                // The parameterless ToString formats with the current culture, so
                                // the date order and separators follow the user's regional
                                // settings.
                                last_st = dt2.ToString();
                            }
                            catch (Exception)
                            { last_st = "n/a"; }
                            return last_st;
                        }
                    }

                    /// <summary>
                    /// Counts the worker as alive only when the hash_rate text parses to a number
                    /// greater than zero; text that fails to parse counts as zero and therefore as
                    /// not alive.
                    /// </summary>
                    public Boolean alive
                    {
                        get
                        {
                            // The next lines make a number written with either "." or "," readable
                            // under the current culture: in a culture whose separator is ",",
                            // "1.5" becomes "1,5", and elsewhere "1,5" becomes "1.5" before
                            // parsing.
                            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string removePoint = "";
                            if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                            double speedH = 0;
                            // The regex drops a whitespace character and the run of non-whitespace
                            // after it, so "1.5 MH/s" becomes "1.5" before parsing; when TryParse
                            // fails, it sets speedH to 0.
                            double.TryParse(System.Text.RegularExpressions.Regex.Replace(hash_rate, @"\s\S*", "").Replace(removePoint, separator), out speedH);
                            if (speedH > 0) { return true; } else { return false; }
                        }
                    }
                    /// <summary>
                    /// Chooses the status icon from alive, so it inherits the same rule: only a
                    /// parsed rate above zero gives "online2.png".
                    /// </summary>
                    public String imPath
                    {
                        get
                        {
                            if (!alive) { return "offline2.png"; }
                            return "online2.png";
                        }
                    }
                }

                /// <summary>
                /// Top-level shape returned for this source: the key echoed back, a data block and
                /// the list of workers.
                /// </summary>
                public class RootObject
                {
                    public string apikey { get; set; }
                    public Data data { get; set; }
                    public List<Worker> workers { get; set; }
                }
            }

            /// <summary>
            /// Statistics shapes and the fetch method for the DeepBit source; here the worker's
            /// alive flag comes straight from the deserialized data instead of being derived from a
            /// rate.
            /// </summary>
            public class DeepBit
            {
                public class Worker
                {
                    public Boolean check { get; set; }
                    public String worker_name { get; set; }
                    public Boolean alive { get; set; }
                    public int shares { get; set; }
                    public int stales { get; set; }
                    /// <summary>
                    /// Shows accepted shares with stales in brackets, for example shares 120 and
                    /// stales 3 give "120 (3)".
                    /// </summary>
                    public String shares_stales_stat
                    {
                        get
                        {
                            return shares + " (" + stales + ")";
                        }
                    }

                    /// <summary>
                    /// Picks the icon directly from the deserialized alive flag.
                    /// </summary>
                    public String imPath
                    {
                        get
                        {
                            if (!alive) { return "offline2.png"; }
                            return "online2.png";
                        }
                    }
                }
                /// <summary>
                /// Account totals for this source; reward and rate are numbers, so their display
                /// strings use the current culture's decimal mark, for example 0.5 shows as "0,5
                /// BTC" where the separator is a comma.
                /// </summary>
                public class RootObject
                {
                    public double confirmed_reward { get; set; }
                    public double hashrate { get; set; }
                    public bool ipa { get; set; }
                    public List<Worker> workers { get; set; }
                    public String confirmed_reward_stat
                    {
                        get
                        {
                            return confirmed_reward + " BTC";
                        }
                    }
                    public String hashrate_stat
                    {
                        get
                        {
                            return hashrate + " MH/s";
                        }
                    }
                }


                /// <summary>
                /// Fetches the account data with AdrPart1[5] followed by the raw key, then shortens
                /// every worker name before returning the object.
                /// </summary>
                public static RootObject GetStats(string apikey)
                {
                    var xx = UtilityPool.Deserialize<RootObject>(MinerSettings.AdrPart1[5] + apikey);
                    // The pattern is greedy up to the last underscore, so "user_rig1" becomes
                    // "rig1" and "a_b_c" becomes "c"; a name without an underscore stays
                    // unchanged.
                    foreach (var w in xx.workers) { w.worker_name = System.Text.RegularExpressions.Regex.Replace(w.worker_name, @"\S*_", ""); }
                    return xx;
                }
            }

            /// <summary>
            /// Statistics shapes and fetch for the Ozco source; most numbers arrive as strings and
            /// are parsed on demand by the display properties.
            /// </summary>
            public class Ozco
            {
                /// <summary>
                /// Per-account totals; all values are kept as received strings so that the unit
                /// suffix properties below show them unchanged.
                /// </summary>
                public class User
                {
                    public string hashrate { get; set; }
                    public string hashrate_raw { get; set; }
                    public string estimated_payout { get; set; }
                    public string estimated_payout_namecoin { get; set; }
                    public string pending_payout { get; set; }
                    public string completed_payout { get; set; }
                    public string completed_payout_namecoin { get; set; }
                    /// <summary>
                    /// Uses hashrate_raw rather than hashrate, normalises its decimal mark, then
                    /// formats to one decimal, for example "123.456" gives "123.5 MH/s".
                    /// </summary>
                    public string hashrate_stat
                    {
                        get
                        {
                            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string removePoint = "";
                            if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                            // double.Parse has no fallback here, so a null or unparseable
                            // hashrate_raw makes the getter throw.
                            return double.Parse(hashrate_raw.Replace(removePoint, separator)).ToString("0.0") + " MH/s";
                        }
                    }
                    public string estimated_payout_stat
                    {
                        get
                        {
                            return estimated_payout + " BTC";
                        }
                    }
                    public string estimated_payout_namecoin_stat
                    {
                        get
                        {
                            return estimated_payout_namecoin + " NMC";
                        }
                    }
                    public string completed_payout_stat
                    {
                        get
                        {
                            return completed_payout + " BTC";
                        }
                    }
                    public string completed_payout_namecoin_stat
                    {
                        get
                        {
                            return completed_payout_namecoin + " NMC";
                        }
                    }
                    /// <summary>
                    /// Numeric form of completed_payout for calculations; a trailing unit such as "
                    /// BTC" is removed first, and text that does not parse gives 0.
                    /// </summary>
                    public Double completed_payout_double
                    {
                        get
                        {
                            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string removePoint = "";
                            if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                            double value = 0;
                            double.TryParse(System.Text.RegularExpressions.Regex.Replace(completed_payout, @"\s\S*", "").Replace(removePoint, separator), out value);
                            return value;
                        }
                    }
                }

                /// <summary>
                /// One worker row; speed and share counts are strings, and the fields typed object
                /// can hold whatever the deserializer produces for them, including null.
                /// </summary>
                public class Worker
                {
                    public Boolean check { get; set; }
                    public string username { get; set; }
                    public object comment { get; set; }
                    public string current_speed { get; set; }
                    public string valid_shares { get; set; }
                    public string invalid_shares { get; set; }
                    public object efficiency { get; set; }
                    public object idle_since { get; set; }
                    public object idle_since_unix { get; set; }

                    /// <summary>
                    /// Parses current_speed into a number after normalising the decimal mark; there
                    /// is no try/catch, so null or unparseable text throws from here and from
                    /// imPath, which calls it.
                    /// </summary>
                    public double hash_rate_sum
                    {
                        get
                        {
                            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string removePoint = "";
                            if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                            return double.Parse(current_speed.Replace(removePoint, separator));
                        }
                    }
                    /// <summary>
                    /// Appends the unit to the raw text without parsing, so the shown digits match
                    /// what was received.
                    /// </summary>
                    public String current_speed_stat { get { return current_speed + " MH/s"; } }
                    /// <summary>
                    /// Same bracket layout as the share counts elsewhere, for example "500 (2)".
                    /// </summary>
                    public String valid_invalid_stat { get { return valid_shares + " (" + invalid_shares + ")"; } }
                    public String efficiency_stat
                    {
                        get
                        {
                            // A null efficiency means no value was supplied; anything else is
                            // concatenated through its ToString with a percent sign.
                            if (efficiency == null) { return "n/a"; }
                            return efficiency + " %";
                        }
                    }
                    public String imPath
                    {
                        get
                        {
                            // The negated comparison treats zero, negative values and NaN all as
                            // offline, since NaN > 0 is false.
                            if (!(hash_rate_sum > 0)) { return "offline2.png"; }
                            return "online2.png";
                        }
                    }
                }
                /// <summary>
                /// Pool-wide figures; the two efficiency values are numbers, while the round
                /// counters stay strings.
                /// </summary>
                public class Pool
                {
                    public string hashrate { get; set; }
                    public string hashrate_raw { get; set; }
                    public string user { get; set; }
                    public string worker { get; set; }
                    public string round_shares { get; set; }
                    public double round_efficiency { get; set; }
                    public string round_duration { get; set; }
                    public string round_shares_namecoin { get; set; }
                    public double round_efficiency_namecoin { get; set; }
                    public string round_duration_namecoin { get; set; }

                    public String hashrate_stat
                    {
                        get
                        {
                            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string removePoint = "";
                            if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                            // Divides the parsed hashrate_raw by 1000 before adding the GH/s
                            // suffix, for example "2500" gives "2.5 GH/s"; parse failures throw.
                            return (double.Parse(hashrate_raw.Replace(removePoint, separator)) / 1000).ToString("0.0") + " GH/s";
                        }
                    }
                    public String round_efficiency_stat
                    {
                        get
                        {

                            // An efficiency of exactly 0 is shown as "n/a" rather than "0 %".
                            if (round_efficiency == 0) { return "n/a"; }
                            return round_efficiency + " %";
                        }
                    }
                    public String round_efficiency_namecoin_stat
                    {
                        get
                        {
                            // Same zero-to-"n/a" rule as the other round efficiency.
                            if (round_efficiency_namecoin == 0) { return "n/a"; }
                            return round_efficiency_namecoin + " %";
                        }
                    }
                }

                /// <summary>
                /// Top level for this source: one user block, a worker list and one pool block, all
                /// filled from a single response.
                /// </summary>
                public class RootObject
                {
                    public User user { get; set; }
                    public List<Worker> worker { get; set; }
                    public Pool pool { get; set; }
                }


                /// <summary>
                /// Fetches with AdrPart1[6] followed by the raw key; no post-processing is done.
                /// </summary>
                public static RootObject GetStats(string apikey)
                {
                    return UtilityPool.Deserialize<RootObject>(MinerSettings.AdrPart1[6] + apikey);
                }
            }

            /// <summary>
            /// Statistics shapes and fetch for the Slush source, with alive read from the data and
            /// last_share given as Unix seconds.
            /// </summary>
            public class Slush
            {
                public class Worker
                {
                    public Boolean check { get; set; }
                    public string worker_name { get; set; }
                    public int last_share { get; set; }
                    public string score { get; set; }
                    public double hashrate { get; set; }
                    public double shares { get; set; }
                    public Boolean alive { get; set; }
                    public String hashrate_stat
                    {
                        get
                        {
                            // Formats the rate to two decimals, for example 3.14159 gives "3.14
                            // MH/s".
                            return hashrate.ToString("0.00") + " MH/s";
                        }
                    }
                    public String last_share_stat
                    {
                        get
                        {
                            // Zero or a negative timestamp means no share was recorded and is
                            // shown as "n/a".
                            if (last_share <= 0) { return "n/a"; }
                            // The epoch value has Kind Unspecified, so ToLocalTime treats the sum
                            // as UTC; for example last_share 86400 gives 1970-01-02 00:00 UTC,
                            // shown in local time.
                            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                            return dt.AddSeconds(last_share).ToLocalTime().ToString();
                        }
                    }
                    public String imPath
                    {
                        get
                        {
                            if (!alive) { return "offline2.png"; }
                            return "online2.png";
                        }
                    }
                }
                /// <summary>
                /// Account block; every amount is a string and each _stat property only appends its
                /// unit, so the shown text matches the received text.
                /// </summary>
                public class RootObject
                {
                    public string username { get; set; }
                    public string rating { get; set; }
                    public string confirmed_nmc_reward { get; set; }
                    public string send_threshold { get; set; }
                    public string nmc_send_threshold { get; set; }
                    public string confirmed_reward { get; set; }
                    public List<Worker> workers { get; set; }
                    public string wallet { get; set; }
                    public string unconfirmed_nmc_reward { get; set; }
                    public string unconfirmed_reward { get; set; }
                    public string estimated_reward { get; set; }
                    public string hashrate { get; set; }
                    public String confirmed_reward_stat
                    {
                        get
                        {
                            return confirmed_reward + " BTC";
                        }
                    }
                    public String unconfirmed_reward_stat
                    {
                        get
                        {
                            return unconfirmed_reward + " BTC";
                        }
                    }
                    public String send_threshold_stat
                    {
                        get
                        {
                            return send_threshold + " BTC";
                        }
                    }
                    public String confirmed_nmc_reward_stat
                    {
                        get
                        {
                            return confirmed_nmc_reward + " NMC";
                        }
                    }
                    public String unconfirmed_nmc_reward_stat
                    {
                        get
                        {
                            return unconfirmed_nmc_reward + " NMC";
                        }
                    }
                    public String nmc_send_threshold_stat
                    {
                        get
                        {
                            return nmc_send_threshold + " NMC";
                        }
                    }
                    public string wallet_stat
                    {
                        get
                        {
                            // Only an exactly empty wallet becomes "n/a"; a null wallet is
                            // returned as null.
                            if (wallet == "") { return "n/a"; }
                            return wallet;
                        }
                    }
                    public String hashrate_stat
                    {
                        get
                        {
                            return hashrate + " MH/s";
                        }
                    }
                    /// <summary>
                    /// Numeric form of confirmed_reward, stripping any trailing unit after
                    /// whitespace; unparseable or null-free failures from TryParse give 0, for
                    /// example "0.01 BTC" gives 0.01.
                    /// </summary>
                    public Double confirmed_reward_double
                    {
                        get
                        {
                            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string removePoint = "";
                            if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                            double value = 0;
                            double.TryParse(System.Text.RegularExpressions.Regex.Replace(confirmed_reward, @"\s\S*", "").Replace(removePoint, separator), out value);
                            return value;
                        }
                    }
                }
                /// <summary>
                /// Fetches with AdrPart1[7] followed by the raw key.
                /// </summary>
                public static RootObject GetStats(string apikey)
                {
                    return UtilityPool.Deserialize<RootObject>(MinerSettings.AdrPart1[7] + apikey);
                }
            }

            /// <summary>
            /// Statistics shapes and fetch for the MtRed source, including a nested server block
            /// that holds per-host figures.
            /// </summary>
            public class MtRed
            {
                /// <summary>
                /// Figures for one host inside the servers block; the fields mirror the totals in
                /// Server.
                /// </summary>
                public class N2
                {
                    public int id { get; set; }
                    public string host { get; set; }
                    public double hashrate { get; set; }
                    public int workers { get; set; }
                    public int roundshares { get; set; }
                    public String NMCroundshares { get; set; }
                }
                public class Servers
                {
                    public N2 n2 { get; set; }
                }

                /// <summary>
                /// Aggregate server figures; the hashrate is shown with a GH/s suffix without any
                /// scaling.
                /// </summary>
                public class Server
                {
                    public double hashrate { get; set; }
                    public int workers { get; set; }
                    public int roundshares { get; set; }
                    public String NMCroundshares { get; set; }
                    public Servers servers { get; set; }
                    public int foundblock { get; set; }
                    public int foundNMCblock { get; set; }

                    public String hashrate_stat
                    {
                        get
                        {
                            // Two-decimal formatting, for example 12.345 gives "12.35 GH/s" under
                            // a culture that uses a point.
                            return hashrate.ToString("0.00") + " GH/s";
                        }
                    }
                }


                public class Worker
                {
                    public Boolean check { get; set; }
                    public string worker_name { get; set; }
                    public double mhash { get; set; }
                    public string rsolved { get; set; }
                    /// <summary>
                    /// The worker rate is already numeric, so it is formatted to two decimals with
                    /// no parsing.
                    /// </summary>
                    public string mhash_stat { get { return mhash.ToString("0.00") + " MH/s"; } }
                    public String imPath
                    {
                        get
                        {
                            // The negated comparison makes zero, negative and NaN rates all count
                            // as offline.
                            if (!(mhash > 0)) { return "offline2.png"; }
                            return "online2.png";
                        }
                    }
                }
                /// <summary>
                /// Balances arrive as strings; the _stat properties append BTC or NMC to them
                /// unchanged.
                /// </summary>
                public class RootObject
                {
                    public String balance { get; set; }
                    public String unconfirmed { get; set; }
                    public String rsolved { get; set; }
                    public String NMCbalance { get; set; }
                    public String NMCunconfirmed { get; set; }
                    public String NMCrsolved { get; set; }
                    public Server server { get; set; }
                    public List<Worker> workers { get; set; }


                    public String balance_stat
                    {
                        get
                        {
                            return balance + " BTC";
                        }
                    }
                    public String unconfirmed_stat
                    {
                        get
                        {
                            return unconfirmed + " BTC";
                        }
                    }
                    public String NMCbalance_stat
                    {
                        get
                        {
                            return NMCbalance + " NMC";
                        }
                    }
                    public String NMCunconfirmed_stat
                    {
                        get
                        {
                            return NMCunconfirmed + " NMC";
                        }
                    }
                    /// <summary>
                    /// Numeric balance for calculations, using the same unit-stripping and
                    /// decimal-mark swap as the other _double properties; failure gives 0.
                    /// </summary>
                    public Double balance_double
                    {
                        get
                        {
                            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string removePoint = "";
                            if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                            double value = 0;
                            double.TryParse(System.Text.RegularExpressions.Regex.Replace(balance, @"\s\S*", "").Replace(removePoint, separator), out value);
                            return value;
                        }
                    }
                }
                /// <summary>
                /// Fetches with AdrPart1[8] followed by the raw key.
                /// </summary>
                public static RootObject GetStats(string apikey)
                {
                    return UtilityPool.Deserialize<RootObject>(MinerSettings.AdrPart1[8] + apikey);
                }
            }

            /// <summary>
            /// Statistics shapes and fetch for the ABCPool source, where rewards and rates are
            /// already numbers and share counters are integers.
            /// </summary>
            public class ABCPool
            {
                public class Worker
                {
                    public Boolean check { get; set; }
                    public string worker_name { get; set; }
                    public Boolean alive { get; set; }
                    public double hashrate { get; set; }
                    public String hashrate_stat
                    {
                        get
                        {
                            // Concatenating a double uses the current culture, so 1.5 shows as
                            // "1,5 MH/s" where the separator is a comma.
                            return hashrate + " MH/s";
                        }
                    }
                    public String imPath
                    {
                        get
                        {
                            if (!alive) { return "offline2.png"; }
                            return "online2.png";
                        }
                    }
                }
                public class RootObject
                {
                    public double confirmed_rewards { get; set; }
                    public double hashrate { get; set; }
                    public double payout_history { get; set; }
                    public List<Worker> workers { get; set; }
                    public int running_valids { get; set; }
                    public int running_stales { get; set; }
                    public int running_invalids { get; set; }
                    public int lifetime_valids { get; set; }
                    public int lifetime_stales { get; set; }
                    public int lifetime_invalids { get; set; }


                    public String confirmed_rewards_stat
                    {
                        get
                        {
                            return confirmed_rewards + " BTC";
                        }
                    }
                    public String hashrate_stat
                    {
                        get
                        {
                            return hashrate + " MH/s";
                        }
                    }
                    public String payout_history_stat
                    {
                        get
                        {
                            return payout_history + " BTC";
                        }
                    }
                    /// <summary>
                    /// Valid shares with stales in brackets for the running counters; invalid
                    /// counts are kept but not part of this text.
                    /// </summary>
                    public String running_valids_stales_stat
                    {
                        get
                        {
                            return running_valids + " (" + running_stales + ")";
                        }
                    }
                    /// <summary>
                    /// Same layout for lifetime counters, for example 1000 valid and 7 stale give
                    /// "1000 (7)".
                    /// </summary>
                    public String lifetime_valids_stales_stat
                    {
                        get
                        {
                            return lifetime_valids + " (" + lifetime_stales + ")";
                        }
                    }
                }
                /// <summary>
                /// Fetches with AdrPart1[9] followed by the raw key.
                /// </summary>
                public static RootObject GetStats(string apikey)
                {
                    return UtilityPool.Deserialize<RootObject>(MinerSettings.AdrPart1[9] + apikey);
                }
            }

            /// <summary>
            /// Statistics shapes for the Mkalinin source, with separate fetches for pool-wide and
            /// per-user data.
            /// </summary>
            public class Mkalinin
            {
                public class Pool
                {
                    public double hashrate { get; set; }
                    public int shares { get; set; }
                    public int activeworkers { get; set; }
                    public int activeusers { get; set; }
                    public int roundduration { get; set; }
                    public int currentblock { get; set; }
                    public String roundduration_stat
                    {
                        get
                        {
                            // Zero or negative duration is shown as "n/a".
                            if (roundduration <= 0) { return "n/a"; }
                            // TimeSpan formatting gives hours, minutes and seconds, adding days
                            // when needed, for example 3725 gives "01:02:05" and 90000 gives
                            // "1.01:00:00".
                            return TimeSpan.FromSeconds(roundduration).ToString();
                        }
                    }
                    public String hashrate_stat
                    {
                        get
                        {
                            // Divides by 1000 and shows one decimal, for example 2345 gives "2.3
                            // GH/s".
                            return (hashrate / 1000).ToString("0.0") + " GH/s";
                        }
                    }
                }
                public class Worker
                {
                    public Boolean check { get; set; }
                    public string worker_name { get; set; }
                    public Boolean alive { get; set; }
                    public double hashrate { get; set; }
                    public String hashrate_stat
                    {
                        get
                        {
                            return hashrate + " MH/s";
                        }
                    }
                    public String imPath
                    {
                        get
                        {
                            if (!alive) { return "offline2.png"; }
                            return "online2.png";
                        }
                    }
                }
                /// <summary>
                /// User block; confirmed_rewards and payout_history are strings while hashrate and
                /// estimated_rewards are numbers, which affects how each _stat text is formed.
                /// </summary>
                public class RootObject
                {
                    public string confirmed_rewards { get; set; }
                    public double hashrate { get; set; }
                    public string payout_history { get; set; }
                    public double estimated_rewards { get; set; }
                    public List<Worker> workers { get; set; }
                    public String confirmed_rewards_stat
                    {
                        get
                        {
                            return confirmed_rewards + " BTC";
                        }
                    }
                    public String estimated_rewards_stat
                    {
                        get
                        {
                            return estimated_rewards + " BTC";
                        }
                    }
                    public String payout_history_stat
                    {
                        get
                        {
                            return payout_history + " BTC";
                        }
                    }
                    public String hashrate_stat
                    {
                        get
                        {
                            return hashrate + " MH/s";
                        }
                    }
                    /// <summary>
                    /// Numeric form of confirmed_rewards, with the same stripping and decimal-mark
                    /// handling as the other _double properties; failure gives 0.
                    /// </summary>
                    public Double confirmed_rewards_double
                    {
                        get
                        {
                            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string removePoint = "";
                            if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                            double value = 0;
                            double.TryParse(System.Text.RegularExpressions.Regex.Replace(confirmed_rewards, @"\s\S*", "").Replace(removePoint, separator), out value);
                            return value;
                        }
                    }
                }
                /// <summary>
                /// The request string is AdrPart1[10] on its own, with no key appended.
                /// </summary>
                public static Pool GetPoolStats(string apikey)
                {
                    return UtilityPool.Deserialize<Pool>(MinerSettings.AdrPart1[10]);
                }
                /// <summary>
                /// Appends the key as an api_key query parameter to the same AdrPart1[10] base used
                /// for the pool request.
                /// </summary>
                public static RootObject GetUserStats(string apikey)
                {
                    return UtilityPool.Deserialize<RootObject>(MinerSettings.AdrPart1[10] + "?api_key=" + apikey);
                }
            }

            /// <summary>
            /// Statistics shapes for the Itzod source, where nearly every value arrives as text;
            /// its display properties catch parse failures and show "n/a".
            /// </summary>
            public class Itzod
            {
                public class Pool
                {
                    public String pool_speed { get; set; }
                    public String round_time { get; set; }
                    public String users_online { get; set; }
                    public String workers_online { get; set; }
                    public String shares { get; set; }
                    public double difficulty { get; set; }
                    public string share_price { get; set; }
                    public string blocks { get; set; }
                    public string total_pps_work { get; set; }
                    public string total_paid_pps_work { get; set; }

                    /// <summary>
                    /// Rounds to a whole number with .NET's default to-even rule, so 2.5 becomes 2
                    /// and 3.5 becomes 4.
                    /// </summary>
                    public String difficulty_stat { get { return Math.Round(difficulty, 0).ToString(); } }

                    /// <summary>
                    /// Any failure, including a null value that throws at Replace, falls through to
                    /// "n/a".
                    /// </summary>
                    public String total_pps_work_stat
                    {
                        get
                        {
                            try
                            {
                                var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                                string removePoint = "";
                                if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                                double outt = double.Parse(total_pps_work.Replace(removePoint, separator));
                                // The format always gives eight decimals, for example 0.5 gives
                                // "0.50000000 BTC".
                                return outt.ToString("0.00000000") + " BTC";
                            }
                            catch (Exception) { }
                            return "n/a";
                        }
                    }
                    public String total_paid_pps_work_stat
                    {
                        get
                        {
                            try
                            {
                                var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                                string removePoint = "";
                                if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                                double outt = double.Parse(total_paid_pps_work.Replace(removePoint, separator));
                                return outt.ToString("0.00000000") + " BTC";
                            }
                            catch (Exception) { }
                            return "n/a";
                        }
                    }

                    public String share_price_stat
                    {
                        get
                        {
                            try
                            {
                                var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                                string removePoint = "";
                                if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                                double outt = double.Parse(share_price.Replace(removePoint, separator));
                                return outt.ToString("0.00000000") + " BTC";
                            }
                            catch (Exception) { }
                            return "n/a";
                        }
                    }
                    public String pool_speed_stat
                    {
                        get
                        {
                            try
                            {
                                var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                                string removePoint = "";
                                if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                                double ps = double.Parse(pool_speed.Replace(removePoint, separator));
                                // Divides by 1000 and rounds to a whole number with the to-even
                                // rule, for example "12345" gives "12 GH/s" and "2500" gives "2
                                // GH/s".
                                return Math.Round(ps / 1000, 0) + " GH/s";
                            }
                            catch (Exception) { }
                            return "n/a";
                        }
                    }
                    public String last_share_timespan
                    {
                        get
                        {
                            try
                            {
                                // round_time is read as whole seconds; text that is not an integer
                                // goes to the catch and gives "n/a".
                                int secs = int.Parse(round_time);
                                TimeSpan ts = new TimeSpan(0, 0, secs);
                                // Parts are not zero-padded, so 90061 seconds gives "1d 1:1:1".
                                return ts.Days + "d " + ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds;
                            }
                            catch (Exception) { return "n/a"; }
                        }
                    }
                }

                /// <summary>
                /// Account figures as text, except user_speed, with timestamps given as Unix
                /// seconds in text form.
                /// </summary>
                public class AccountStat
                {
                    public String shares_total { get; set; }
                    public String shares_accepted { get; set; }
                    public String last_share { get; set; }
                    public String blocks_found { get; set; }
                    public String pps_reward { get; set; }
                    public String user_balance { get; set; }
                    public String user_balance_updated { get; set; }
                    public String user_balance_fee { get; set; }
                    public int user_speed { get; set; }
                    public String user_balance_stat {
                        get
                        {
                            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string removePoint = "";
                            if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                            // Parses with no fallback, so a null or unparseable balance throws
                            // from this getter.
                            return double.Parse(user_balance.Replace(removePoint, separator)).ToString("0.00000000") + " BTC";
                        } }
                    /// <summary>
                    /// Numeric balance with any trailing unit removed; when TryParse fails the
                    /// result is 0.
                    /// </summary>
                    public double user_balance_double
                    {
                        get
                        {
                            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string removePoint = "";
                            if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                            double value = 0;
                            double.TryParse(System.Text.RegularExpressions.Regex.Replace(user_balance, @"\s\S*", "").Replace(removePoint, separator), out value);
                            return value;
                        } }
                    public string user_speed_stat { get { return user_speed + " MH/s"; } }

                    /// <summary>
                    /// Parses the text as Unix seconds; zero, negative or non-integer values give
                    /// "n/a", otherwise the time is treated as UTC and shown in local time.
                    /// </summary>
                    public string last_share_stat
                    {
                        get
                        {
                            int ls;
                            try
                            {
                                ls = int.Parse(last_share);
                                if (ls <= 0) { return "n/a"; }
                                DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                                return dt.AddSeconds(ls).ToLocalTime().ToString();
                            }
                            catch (Exception) { return "n/a"; }
                        }
                    }

                    /// <summary>
                    /// Same conversion and "n/a" rules as last_share_stat, applied to the balance
                    /// update time.
                    /// </summary>
                    public string user_balance_updated_stat
                    {
                        get
                        {
                            int ls;
                            try
                            {
                                ls = int.Parse(user_balance_updated);
                                if (ls <= 0) { return "n/a"; }
                                DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                                return dt.AddSeconds(ls).ToLocalTime().ToString();
                            }
                            catch (Exception) { return "n/a"; }
                        }
                    }
                }
                public class PpsStat
                {
                    public String pps_work { get; set; }
                    public String paid_pps_work { get; set; }
                }
                /// <summary>
                /// Wraps the two blocks returned by the user request, account figures and PPS work.
                /// </summary>
                public class User
                {
                    public AccountStat account_stat { get; set; }
                    public PpsStat pps_stat { get; set; }
                }

                /// <summary>
                /// One worker row with all figures as text; unlike the Ozco worker, a rate that
                /// fails to parse is treated as 0 here.
                /// </summary>
                public class Worker
                {
                    public Boolean check { get; set; }
                    public String username { get; set; }
                    public String shares_total { get; set; }
                    public String shares_accepted { get; set; }
                    public String last_share { get; set; }
                    public String w_speed { get; set; }
                    public String comment { get; set; }
                    public double hash_rate_sum
                    {
                        get
                        {
                            try
                            {
                                var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                                string removePoint = "";
                                if (separator == ",") { removePoint = "."; } else { removePoint = ","; }
                                // Any parse failure or a null w_speed is caught and turns into 0,
                                // so imPath shows offline instead of throwing.
                                return double.Parse(w_speed.Replace(removePoint, separator));
                            }
                            catch { return 0; }
                        }
                    }
                    public string w_speed_stat { get { return w_speed + " MH/s"; } }
                    public String imPath
                    {
                        get
                        {
                            // Zero, negative and NaN rates all give the offline icon.
                            if (!(hash_rate_sum > 0)) { return "offline2.png"; }
                            return "online2.png";
                        }
                    }

                    /// <summary>
                    /// Unix seconds to local time, with zero, negative or non-integer text shown as
                    /// "n/a".
                    /// </summary>
                    public string last_share_stat
                    {
                        get
                        {
                            int ls;
                            try
                            {
                                ls = int.Parse(last_share);
                                if (ls <= 0) { return "n/a"; }
                                DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                                return dt.AddSeconds(ls).ToLocalTime().ToString();
                            }
                            catch (Exception) { return "n/a"; }
                        }
                    }
                }

                /// <summary>
                /// Worker list returned by the worker request.
                /// </summary>
                public class RootObject
                {
                    public List<Worker> workers { get; set; }
                }


                /// <summary>
                /// Appends a fixed request name to the AdrPart1[11] base; no key is needed for pool
                /// figures.
                /// </summary>
                public static Pool GetPoolStats()
                {
                    return UtilityPool.Deserialize<Pool>(MinerSettings.AdrPart1[11] + "getpoolstats");
                }
                /// <summary>
                /// Appends the user request name and the key to the same AdrPart1[11] base.
                /// </summary>
                public static User GetUserStats(string apikey)
                {
                    return UtilityPool.Deserialize<User>(MinerSettings.AdrPart1[11] + "getuserstatsext&key=" + apikey);
                }
                /// <summary>
                /// Uses the AdrPart1[11] base with the worker request name and the key; the three
                /// Itzod fetches differ only in this suffix.
                /// </summary>
                public static RootObject GetWorkerStats(string apikey)
                {
                    return UtilityPool.Deserialize<RootObject>(MinerSettings.AdrPart1[11] + "getworkerstats&key=" + apikey);
                }
            }

            public partial class TripleMining
            {
                public partial class Worker
                {
                    /// <summary>
                    /// Name and selection flag for each worker row.
                    /// </summary>
                    public string worker_name { get; set; }
                    public Boolean check { get; set; }
                }
                /// <summary>
                /// Fetches with AdrPart1[12] followed by the raw key.
                /// </summary>
                public static RootObject GetStats(string apikey)
                {
                    return UtilityPool.Deserialize<RootObject>(MinerSettings.AdrPart1[12] + apikey);
                }
            }
        }
    }
}
