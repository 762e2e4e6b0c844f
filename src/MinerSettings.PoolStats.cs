/*
 * Collects worker statistics from a set of mining pools, one API key per pool slot, and flattens
 * them into one list of AllWorker rows. GetAllWorker walks the key array and calls each pool
 * class's fetch method. It then passes each worker's name, hashrate text and number, last share
 * text, status image, alive flag and account balance to AddToAllWork. Each nested pool class pairs
 * static fetch methods with data classes. The fetch methods hand UtilityPool.Deserialize a request
 * string built from an AdrPart1 entry or a fixed prefix plus the key. The data classes' read-only
 * properties turn raw fields into display strings and doubles, and several of them read the
 * current culture's decimal separator, so parsed values depend on the machine's regional settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Globalization;
using System.Management;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security.Cryptography;

namespace solvoVo
{
	/// <summary>
	/// MinerSettings.xaml
	/// </summary>
    public partial class MinerSettings : System.Windows.Controls.UserControl
	{

        #region Pools
        //All Works

        public partial class AllPool
        {
            /// <summary>
            /// Builds the combined worker list from a key array that must have at least 14 entries,
            /// since slots 0 to 11 and 13 are indexed directly; a slot holding null or an empty
            /// string makes that pool be skipped. Each key index also picks the pool's display name
            /// from PoolNameGl at the same index, so the two arrays must stay aligned. Pools are
            /// queried one after another in index order, so rows come out grouped by pool, and an
            /// exception thrown by any fetch ends the whole call because nothing here catches it.
            /// </summary>
            public static RootForAllWork GetAllWorker(string[] apikey)
            {
                // Single accumulator handed to AddToAllWork by every pool branch below; it is
                // never replaced, only appended to.
                List<AllWorker> AllPoolWork = new List<AllWorker>();
                if (apikey[0] != null && apikey[0].Length > 0)
                {
                    // Worker names arrive already trimmed by GetStats; the account-wide
                    // confirmed_rewards is repeated as the balance on every row from this pool.
                    _meltevo.RootObject _meltevoUserStats = _meltevo.GetStats(apikey[0]);
                    foreach (_meltevo.Worker worker in _meltevoUserStats.workers)
                    {
                        // last_share_stat is passed, so these rows show a local last-share time or
                        // n/a.
                        AddToAllWork
                            (AllPoolWork, PoolNameGl[0], worker.worker_name,
                            worker.hash_rate_stat, worker.hash_rate_sum,
                            worker.last_share_stat, worker.imPath, worker.alive,
                            _meltevoUserStats.user.confirmed_rewards
                            );
                    }
                }
                if (apikey[1] != null && apikey[1].Length > 0)
                {
                    // The integer active flag becomes alive by comparing it with 1; no last-share
                    // time is available here, so the text n/a is sent.
                    BTCClockers.RootObject BitClUserStats = BTCClockers.GetUserStats(apikey[1]);
                    foreach (BTCClockers.Worker worker in BitClUserStats.workers)
                    {
                        AddToAllWork
                            (AllPoolWork, PoolNameGl[1], worker.worker_name,
                            worker.hashrate_stat, worker.hash_rate_sum,
                            "n/a", worker.imPath, (worker.active == 1 ? true : false),
                            BitClUserStats.balance
                            );
                    };
                }
                if (apikey[2] != null && apikey[2].Length > 0)
                {
                    BTCGuild.RootObject BtcGuildUserStats = BTCGuild.GetStats(apikey[2]);
                    // Only this pool's result is checked for null before its workers are read;
                    // when it is null, slot 2 adds no rows.
                    if (BtcGuildUserStats != null)
                    {
                        foreach (BTCGuild.Worker worker in BtcGuildUserStats.workers)
                        {
                            // Alive is derived from a positive numeric hash_rate, the same test
                            // this pool's Worker.imPath uses to choose the offline image.
                            AddToAllWork(AllPoolWork, PoolNameGl[2], worker.worker_name,
                                worker.hash_rate_stat, worker.hash_rate,
                                "n/a", worker.imPath, (worker.hash_rate > 0 ? true : false),
                                BtcGuildUserStats.user.total_rewards
                                );
                        }
                    }
                }
                if (apikey[3] != null && apikey[3].Length > 0)
                {
                    // Two requests are made with the same key: the miner list supplies the rows
                    // and the user stats supply total_bounty as the balance. The Miner type
                    // carries no hashrate, so n/a and 0 are sent.
                    BTCMine.MinerStats BtcMineMinerStats = BTCMine.GetMinerStats(apikey[3]);
                    BTCMine.UserStats BtcMineUserStats = BTCMine.GetUserStats(apikey[3]);
                    foreach (BTCMine.Miner worker in BtcMineMinerStats.miners)
                    {
                        AddToAllWork(AllPoolWork, PoolNameGl[3], worker.name,
                            "n/a", 0, "n/a", worker.imPath, worker.online_status,
                            BtcMineUserStats.total_bounty
                            );
                    }
                };
                if (apikey[4] != null && apikey[4].Length > 0)
                {
                    // The balance is read through the nested data.user object and parsed from text
                    // by confirmed_rewards_double, so unparsable text gives 0 rather than an
                    // exception.
                    Eclips.RootObject BtcMineUserStats = Eclips.GetUserStats(apikey[4]);
                    foreach (Eclips.Worker worker in BtcMineUserStats.workers)
                    {
                        AddToAllWork(AllPoolWork, PoolNameGl[4], worker.worker_name,
                            worker.hash_rate_stat, worker.hash_rate_sum,
                            "n/a", worker.imPath, worker.alive,
                            BtcMineUserStats.data.user.confirmed_rewards_double
                            );
                    }
                };
                if (apikey[5] != null && apikey[5].Length > 0)
                {
                    // As with slot 3, no hashrate or last share is sent for these workers, only
                    // name, status image, alive and the confirmed reward.
                    DeepBit.RootObject DeepbUserStats = DeepBit.GetStats(apikey[5]);
                    foreach (DeepBit.Worker worker in DeepbUserStats.workers)
                    {
                        AddToAllWork(AllPoolWork, PoolNameGl[5], worker.worker_name,
                            "n/a", 0, "n/a", worker.imPath, worker.alive,
                            DeepbUserStats.confirmed_reward
                            );
                    }
                };
                if (apikey[6] != null && apikey[6].Length > 0)
                {
                    // This response lists workers under a field named worker and names them by
                    // username; alive is true only when the parsed hash rate is above zero.
                    Ozco.RootObject OzcoUserStats = Ozco.GetStats(apikey[6]);
                    foreach (Ozco.Worker worker in OzcoUserStats.worker)
                    {
                        AddToAllWork(AllPoolWork, PoolNameGl[6], worker.username,
                            worker.current_speed_stat, worker.hash_rate_sum,
                            "n/a", worker.imPath, (worker.hash_rate_sum > 0 ? true : false),
                            OzcoUserStats.user.completed_payout_double
                            );
                    }
                };
                if (apikey[7] != null && apikey[7].Length > 0)
                {
                    // This pool supplies both a numeric hashrate and a last-share text, so every
                    // row field is filled.
                    Slush.RootObject SlushUserStats = Slush.GetStats(apikey[7]);
                    foreach (Slush.Worker worker in SlushUserStats.workers)
                    {
                        AddToAllWork(AllPoolWork, PoolNameGl[7], worker.worker_name,
                            worker.hashrate_stat, worker.hashrate, worker.last_share_stat, worker.imPath, worker.alive,
                            SlushUserStats.confirmed_reward_double
                            );
                    }
                };
                if (apikey[8] != null && apikey[8].Length > 0)
                {
                    // Hashrate text and number come from the mhash fields; alive means mhash above
                    // zero, and balance_double is copied to every row.
                    MtRed.RootObject BtcMineMinerStats = MtRed.GetStats(apikey[8]);
                    foreach (MtRed.Worker worker in BtcMineMinerStats.workers)
                    {
                        AddToAllWork(AllPoolWork, PoolNameGl[8], worker.worker_name,
                            worker.mhash_stat, worker.mhash, "n/a", worker.imPath,
                            (worker.mhash > 0 ? true : false), BtcMineMinerStats.balance_double
                            );
                    }
                }
                if (apikey[9] != null && apikey[9].Length > 0)
                {
                    // Rows use the hashrate_stat text with the numeric hashrate, and
                    // confirmed_rewards as the balance.
                    ABCPool.RootObject ABCPoolUserStats = ABCPool.GetStats(apikey[9]);
                    foreach (ABCPool.Worker worker in ABCPoolUserStats.workers)
                    {
                        AddToAllWork(AllPoolWork, PoolNameGl[9], worker.worker_name,
                            worker.hashrate_stat, worker.hashrate, "n/a", worker.imPath, worker.alive,
                            ABCPoolUserStats.confirmed_rewards
                            );
                    };
                }
                if (apikey[10] != null && apikey[10].Length > 0)
                {
                    MinerSettings.AllPool.Mkalinin.RootObject MkalininUserStats = MinerSettings.AllPool.Mkalinin.GetUserStats(apikey[10]);
                    foreach (MinerSettings.AllPool.Mkalinin.Worker worker in MkalininUserStats.workers)
                    {
                        AddToAllWork(AllPoolWork, PoolNameGl[10], worker.worker_name,
                            worker.hashrate_stat, worker.hashrate, "n/a", worker.imPath, worker.alive,
                            MkalininUserStats.confirmed_rewards_double
                            );
                    }
                }

                if (apikey[11] != null && apikey[11].Length > 0)
                {
                    // Two requests with one key: worker stats give the rows, and GetUserStats
                    // gives the account whose account_stat.user_balance_double becomes every row's
                    // balance.
                    MinerSettings.AllPool.Itzod.RootObject ItzodUserStats = MinerSettings.AllPool.Itzod.GetWorkerStats(apikey[11]);
                    MinerSettings.AllPool.Itzod.User ItzodAccount = MinerSettings.AllPool.Itzod.GetUserStats(apikey[11]);
                    foreach (MinerSettings.AllPool.Itzod.Worker worker in ItzodUserStats.workers)
                    {
                        AddToAllWork(AllPoolWork, PoolNameGl[11], worker.username,
                            worker.w_speed_stat, worker.hash_rate_sum, worker.last_share_stat, worker.imPath,
                            (worker.hash_rate_sum > 0 ? true : false), ItzodAccount.account_stat.user_balance_double
                            );
                    }
                }
                // Slot 13 sends the pool-level hashrate_stat and hashrate_doub on every worker
                // row, so each row shows the account total, not the worker's own figure; alive is
                // true only when the alive text is exactly true.
                if (apikey[13] != null && apikey[13].Length > 0)
                {
                    TripleMining.RootObject TMUserStats = TripleMining.GetStats(apikey[13]);
                    foreach (TripleMining.Worker worker in TMUserStats.workers)
                    {
                        AddToAllWork(AllPoolWork, PoolNameGl[13], worker.worker_name,
                            TMUserStats.hashrate_stat, TMUserStats.hashrate_doub, "n/a",
                            worker.imPath, (worker.alive == "true" ? true : false),
                            TMUserStats.confirmed_reward_double
                            );
                    }
                }
                // The list is empty, not null, when every key slot is blank.
                return new RootForAllWork { AllWorkers = AllPoolWork };

            }
            /// <summary>
            /// Copies one worker's values into a new AllWorker and appends it to ListAll; check is
            /// not assigned, so each row starts with check false.
            /// </summary>
            public static void AddToAllWork(List<AllWorker> ListAll, string pool, string work_name, string hash, double hash_sum, string last, string imPath, bool alive, double balance)
            {
                AllWorker w = new AllWorker();
                w.Pool_Name = pool;
                w.Worker_Name = work_name;
                w.Hashrate_Stat = hash;
                w.Hashrate_Sum = hash_sum;
                w.LastShare = last;
                w.imPath = imPath;
                w.alive = alive;
                w.Balance = balance;
                ListAll.Add(w);
            }


            /// <summary>
            /// Pool-independent row: Hashrate_Stat and LastShare hold display text, Hashrate_Sum
            /// and Balance hold numbers, and imPath is the status image file chosen by the source
            /// worker.
            /// </summary>
            public class AllWorker
            {
                public string Pool_Name { get; set; }
                public string Worker_Name { get; set; }
                public string Hashrate_Stat { get; set; }
                public double Hashrate_Sum { get; set; }
                public string LastShare { get; set; }
                public string imPath { get; set; }
                public bool alive { get; set; }
                public double Balance { get; set; }
                /// <summary>
                /// Not set by AddToAllWork, so it stays false unless code elsewhere changes it.
                /// </summary>
                public bool check { get; set; }
            }
            /// <summary>
            /// Wrapper returned by GetAllWorker; AllWorkers is its only member.
            /// </summary>
            public class RootForAllWork
            {
                public List<AllWorker> AllWorkers { get; set; }
            }


            // *********************   meltevo ********************************
            public class _meltevo
            {
                /// <summary>
                /// Fetches by appending the key and the query text=1 to AdrPart1[0], then trims
                /// each worker name in place before returning the same object.
                /// </summary>
                public static RootObject GetStats(string apikey)
                { 
                    
                     RootObject result= UtilityPool.Deserialize<RootObject>
                         (AdrPart1[0] + apikey + "?text=1"); 
                    
                    foreach (Worker worker in result.workers){
                        // The greedy pattern removes every non-space run up to and including its
                        // last underscore, so user_rig1 becomes rig1 and a_b_c becomes c, while
                        // names without an underscore are unchanged. A null result, workers list
                        // or name makes this step throw.
                        worker.worker_name=Regex.Replace(worker.worker_name, @"\S*_", "");
                         }
                    return result;


                }
                /// <summary>
                /// Deserialize target for this pool: account totals in user and one entry per
                /// worker.
                /// </summary>
                public class RootObject
                {
                    public User user { get; set; }
                    public List<Worker> workers { get; set; }
                }

                public class User
                {
                    public double confirmed_rewards { get; set; }
                    public double payouts { get; set; }
                    public string hash_rate { get; set; }
                    public int active_workers { get; set; }
                    /// <summary>
                    /// The _stat properties append a unit to the raw value, formatted with the
                    /// current culture.
                    /// </summary>
                    public string confirmed_rewards_stat { get { return confirmed_rewards + " BTC"; } }
                    public string payouts_stat { get { return payouts + " BTC"; } }
                    public string hash_rate_stat { get { return hash_rate + " MH/s"; } }


                }

                public class Worker
                {
                    /// <summary>
                    /// Not set by the fetch method shown; it keeps the default false.
                    /// </summary>
                    public bool check { get; set; }
                    public string worker_name { get; set; }
                    public string hash_rate { get; set; }
                    public int shares { get; set; }
                    public int stales { get; set; }
                    public int checkpoint_shares { get; set; }
                    public int checkpoint_stales { get; set; }
                    public int total_shares { get; set; }
                    public int total_stales { get; set; }
                    public int last_share { get; set; }
                    public int blocks_found { get; set; }
                    public bool alive { get; set; }

                    /// <summary>
                    /// Parses the textual hash_rate whichever decimal mark it uses: the separator
                    /// that is not the current culture's is swapped for the culture's one before
                    /// Double.Parse. With a comma culture, 12.5 becomes 12,5 and parses to 12.5;
                    /// empty or non-numeric text throws FormatException, and a null hash_rate
                    /// throws on Replace.
                    /// </summary>
                    public double hash_rate_sum
                    {
                        get
                        {
                            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; // Delimeter (System)
                            string anotherSep = "";
                            if (separator == ",") { anotherSep = "."; }
                            else { anotherSep = ","; };
                            return Double.Parse(hash_rate.Replace(anotherSep, separator));
                        }
                    }


                    public string shares_stales_stat { get { return shares + " (" + stales + ")"; } }
                    public string checkpoint_shares_stales_stat { get { return checkpoint_shares + " (" + checkpoint_stales + ")"; } }
                    public string total_shares_stales_stat { get { return total_shares + " (" + total_stales + ")"; } }
                    public string hash_rate_stat { get { return hash_rate + " MH/s"; } }
                    public string last_share_stat
                    {
                        get
                        {
                            // last_share holds Unix seconds, and zero or a negative value shows
                            // n/a. ToLocalTime treats this Unspecified-kind epoch as UTC, so 60
                            // becomes one minute past the epoch in local time, formatted by the
                            // current culture.
                            if (last_share > 0)
                            {
                                DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                                return dt.AddSeconds(last_share).ToLocalTime().ToString();
                            }
                            else return "n/a";

                        }
                    }
                    /// <summary>
                    /// Chooses the status icon file from alive; GetAllWorker copies this name into
                    /// each row.
                    /// </summary>
                    public string imPath
                    {
                        get
                        {
                            if (alive == false)
                            {
                                return "offline2.png";
                            }
                            else return "online2.png";
                        }
                    }
                }


            }


            // *********************   BTCClockers ********************************


            public class BTCClockers
            {
                /// <summary>
                /// Pool stats read AdrPart1[1] with nothing appended, while user stats append the
                /// key to that same prefix.
                /// </summary>
                public static Pool GetPoolStats(string apikey) { return UtilityPool.Deserialize<Pool>(AdrPart1[1]); }
                public static RootObject GetUserStats(string apikey) { return UtilityPool.Deserialize<RootObject>(AdrPart1[1] + apikey); }

                public class Pool
                {
                    public int hashrate { get; set; }
                    public int activeworkers { get; set; }
                    public int roundshares { get; set; }
                    public int roundstales { get; set; }
                    public int lastroundshares { get; set; }
                    public int currentblock { get; set; }
                    public string currentblockstart { get; set; }
                    public string roundshares_stale_stat { get { return roundshares + " (" + roundstales + ")"; } }
                    public string hashrate_stat { get { return hashrate + " GH/s"; } }
                }

                public class Worker
                {
                    public bool check { get; set; }
                    public string worker_name { get; set; }
                    public int shares { get; set; }
                    public int stale { get; set; }
                    public string hashrate { get; set; }
                    public int totalshares { get; set; }
                    public int active { get; set; }
                    /// <summary>
                    /// Same separator swap and Double.Parse as the other hash_rate_sum properties,
                    /// applied to the hashrate text, so bad or null text throws.
                    /// </summary>
                    public double hash_rate_sum
                    {
                        get
                        {
                            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; // Delimeter (System)
                            string anotherSep = "";
                            if (separator == ",") { anotherSep = "."; }
                            else { anotherSep = ","; };
                            return Double.Parse(hashrate.Replace(anotherSep, separator));
                        }
                    }
                    public string shares_stale_stat { get { return shares + " (" + stale + ")"; } }
                    public string hashrate_stat { get { return hashrate + " MH/s"; } }
                    public string imPath
                    {
                        get
                        {
                            // Only the value 1 counts as online; every other integer gives the
                            // offline image.
                            if (active == 1) { return "online2.png"; }
                            else return "offline2.png";
                        }
                    }

                }
                /// <summary>
                /// Per-key account data; GetAllWorker copies balance onto every row of this pool.
                /// </summary>
                public class RootObject
                {
                    public double balance { get; set; }
                    public string payout { get; set; }
                    public double hashrate { get; set; }
                    public int currentblock { get; set; }
                    public double estimatedearnings { get; set; }
                    public int totalshares { get; set; }
                    public List<Worker> workers { get; set; }
                    public string balance_stat { get { return balance + " BTC"; } }
                    public string payout_stat { get { return payout + " BTC"; } }
                    public string estimatedearnings_stat { get { return estimatedearnings + " BTC"; } }
                    public string hashrate_stat { get { return hashrate + " MH/s"; } }
                }
            }


            //*********************** BTCGuild ********************************


            public class BTCGuild
            {
                /// <summary>
                /// Fetches with the key appended to AdrPart1[2]. A null result skips the name
                /// trimming and is returned as null, which GetAllWorker checks.
                /// </summary>
                public static RootObject GetStats(string apikey)
                {
                    RootObject result = UtilityPool.Deserialize<RootObject>
                        (AdrPart1[2] + apikey);
                    if (result != null)
                    {
                        foreach (Worker worker in result.workers)
                        {
                            // Same greedy underscore-prefix removal as in _meltevo.GetStats.
                            worker.worker_name = Regex.Replace(worker.worker_name, @"\S*_", "");
                        }
                    }
                    return result;
                }

               

                /// <summary>
                /// Account totals are held twice, as BTC fields and as _nmc fields, each with a
                /// _stat string that appends its unit.
                /// </summary>
                public class User
                {
                    public int user_id { get; set; }
                    //--------------BTC-----------
                    public double total_rewards { get; set; }
                    public double paid_rewards { get; set; }
                    public double unpaid_rewards { get; set; }
                    public double past_24h_rewards { get; set; }
                    //--------------NMC-----------
                    public double total_rewards_nmc { get; set; }
                    public double paid_rewards_nmc { get; set; }
                    public double unpaid_rewards_nmc { get; set; }
                    public double past_24h_rewards_nmc { get; set; }

                    //--------------BTC-----------
                    public string total_rewards_stat { get { return total_rewards + " BTC"; } }
                    public string paid_rewards_stat { get { return paid_rewards + " BTC"; } }
                    public string unpaid_rewards_stat { get { return unpaid_rewards + " BTC"; } }
                    public string past_24h_rewards_stat { get { return past_24h_rewards + " BTC"; } }

                    //--------------NMC-----------
                    public string total_rewards_nmc_stat { get { return total_rewards_nmc + " NMC"; } }
                    public string paid_rewards_nmc_stat { get { return paid_rewards_nmc + " NMC"; } }
                    public string unpaid_rewards_nmc_stat { get { return unpaid_rewards_nmc + " NMC"; } }
                    public string past_24h_rewards_nmc_stat { get { return past_24h_rewards_nmc + " NMC"; } }
                }

                public class Worker
                {
                    public bool check { get; set; }
                    public string worker_name { get; set; }
                    public double hash_rate { get; set; }
                    //--------------BTC-----------
                    public int valid_shares { get; set; }
                    public int stale_shares { get; set; }
                    public int dupe_shares { get; set; }
                    public int unknown_shares { get; set; }
                    public int valid_shares_since_reset { get; set; }
                    public int stale_shares_since_reset { get; set; }
                    public int dupe_shares_since_reset { get; set; }
                    public int unknown_shares_since_reset { get; set; }

                    //--------------NMC-----------
                    public int valid_shares_nmc { get; set; }
                    public int stale_shares_nmc { get; set; }
                    public int dupe_shares_nmc { get; set; }
                    public int unknown_shares_nmc { get; set; }
                    public int valid_shares_nmc_since_reset { get; set; }
                    public int stale_shares_nmc_since_reset { get; set; }
                    public int dupe_shares_nmc_since_reset { get; set; }
                    public int unknown_shares_nmc_since_reset { get; set; }

                    //----------------System Stats
                    public int last_share { get; set; }
                    //----------------STAT!!
                    public string hash_rate_stat { get { return hash_rate + "MH/s"; } }
                    public string valid_stale_stat { get { return valid_shares + " (" + stale_shares + ")"; } }
                    public string valid_stale_since_reset_stat { get { return valid_shares_since_reset + " (" + stale_shares_since_reset + ")"; } }

                    public string valid_stale_nmc_stat { get { return valid_shares_nmc + " (" + stale_shares_nmc + ")"; } }
                    public string valid_stale_since_reset_nmc_stat { get { return valid_shares_nmc_since_reset + " (" + stale_shares_nmc_since_reset + ")"; } }


                    /// <summary>
                    /// Formats last_share seconds as days plus unpadded hours, minutes and seconds:
                    /// 3725 gives 0d 1:2:5 and 90061 gives 1d 1:1:1.
                    /// </summary>
                    public string last_share_timespan { get { TimeSpan ts = new TimeSpan(0, 0, last_share); return ts.Days + "d " + ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds; } }
                    public string imPath
                    {
                        get
                        {
                            // Zero or negative hash_rate means offline, the same test GetAllWorker
                            // uses for alive.
                            if (this.hash_rate <= 0)
                            {
                                return "offline2.png";
                            }
                            else return "online2.png";
                        }
                    }
                }
                public class RootObject
                {
                    public User user { get; set; }
                    public List<Worker> workers { get; set; }
                    public Pool pool { get; set; }

                }
                public class Pool
                {//--BTC--
                    public double pool_speed { get; set; }
                    public double pps_rate { get; set; }
                    public double difficulty { get; set; }
                    //--NMC--
                    public double pps_rate_nmc { get; set; }
                    public double difficulty_nmc { get; set; }
                    //--BTC--
                    public string pool_speed_stat { get { return pool_speed + " Gh/s"; } }
                    /// <summary>
                    /// Eight fixed decimals keep small rates out of exponent form: 0.0000123 shows
                    /// as 0.00001230 instead of 1.23E-05.
                    /// </summary>
                    public string pps_rate_stat { get { return pps_rate.ToString("0.00000000") + " BTC"; } }
                    //--NMC--
                    public string pps_rate_nmc_stat { get { return pps_rate_nmc.ToString("0.00000000") + " NMC"; } }
                }
            }


            //*********************** BTCMine ********************************

            public class BTCMine
            {
                /// <summary>
                /// These three requests use a fixed prefix written in the code rather than an
                /// AdrPart1 entry, with the key appended directly.
                /// </summary>
                public static Pool GetPoolStats(string apikey) { return UtilityPool.Deserialize<Pool>("http://btcmine.com/api/getpoolstats/" + apikey); }
                public static UserStats GetUserStats(string apikey) { return UtilityPool.Deserialize<UserStats>("http://btcmine.com/api/getstats/" + apikey); }
                public static MinerStats GetMinerStats(string apikey) { return UtilityPool.Deserialize<MinerStats>("http://btcmine.com/api/getminerstats/" + apikey); }

                public class Pool
                {
                    public UInt64 getworks { get; set; }
                    public UInt64 round_shares { get; set; }
                    public UInt64 miners { get; set; }
                    public string round_duration { get; set; }
                    public UInt64 block { get; set; }
                    public DateTime round_started { get; set; }
                    public double hashrate { get; set; }
                    /// <summary>
                    /// hashrate is divided by 1000 and shown with one decimal, so 12345 gives 12.3
                    /// GH/s.
                    /// </summary>
                    public string hashrate_stat { get { return (hashrate / 1000).ToString("0.0") + " GH/s"; } }
                }
                public class UserStats
                {
                    public double total_bounty { get; set; }
                    public double confirmed_bounty { get; set; }
                    public UInt64 solved_blocks { get; set; }
                    public UInt64 round_shares { get; set; }
                    public double estimated_bounty { get; set; }
                    public UInt64 solved_shares { get; set; }
                    public double unconfirmed_bounty { get; set; }
                    public double hashrate { get; set; }
                    public bool online_status { get; set; }
                    public double total_payout { get; set; }
                    /// <summary>
                    /// Bounty strings use eight fixed decimals so tiny amounts are not printed in
                    /// exponent form.
                    /// </summary>
                    public string total_bounty_stat { get { return total_bounty.ToString("0.00000000") + " BTC"; } }
                    public string confirmed_bounty_stat { get { return confirmed_bounty.ToString("0.00000000") + " BTC"; } }
                    public string estimated_bounty_stat { get { return estimated_bounty.ToString("0.00000000") + " BTC"; } }
                    public string unconfirmed_bounty_stat { get { return unconfirmed_bounty.ToString("0.00000000") + " BTC"; } }
                    public string total_payout_stat { get { return total_payout.ToString("0.00000000") + " BTC"; } }

                    public string hashrate_stat { get { return hashrate + " MH/s"; } }
                    public double btc_per_day { get; set; }
                    public string btc_per_day_stat { get { return btc_per_day.ToString("0.00000000") + " BTC"; } }

                    public double btc_per_hour { get; set; }
                    public string btc_per_hour_stat { get { return btc_per_hour.ToString("0.00000000") + " BTC"; } }
                }
                public class MinerStats
                {
                    public List<Miner> miners { get; set; }
                }
                public class Miner
                {
                    public bool check { get; set; }
                    public string name { get; set; }
                    public DateTime date_connected { get; set; }
                    public bool online_status { get; set; }
                    public UInt64 solved_shares { get; set; }
                    public UInt64 solved_blocks { get; set; }
                    /// <summary>
                    /// ToLocalTime converts date_connected; if its Kind is Unspecified, it is
                    /// treated as UTC.
                    /// </summary>
                    public string date_connected_stat { get { DateTime dt = date_connected; return dt.ToLocalTime().ToString(); } }
                    public string imPath
                    {
                        get
                        {
                            // online_status false gives the offline image, and GetAllWorker passes
                            // the same flag as alive.
                            if (online_status == false)
                            {
                                return "offline2.png";
                            }
                            else return "online2.png";
                        }
                    }
                }

            }

            // *********************   Eclips********************************
            public partial class Eclips
            {

                /// <summary>
                /// Both Eclips requests append the key and then an action query to AdrPart1[4];
                /// that query picks pool or user stats.
                /// </summary>
                public static Pool GetPoolStats(string apikey)
                {
                    return UtilityPool.Deserialize<Pool>(AdrPart1[4] + apikey +
                                                         "&action=poolstats");
                }

                public static RootObject GetUserStats(string apikey)
                {
                    return UtilityPool.Deserialize<RootObject>(AdrPart1[4] + apikey +
                                                               "&action=userstats");


                }
                /// <summary>
                /// Every pool figure is kept as text and is not parsed.
                /// </summary>
                public class Pool
                {
                    public string hashrate { get; set; }
                    public string active_workers { get; set; }
                    public string round_shares { get; set; }
                    public string round_duration { get; set; }
                    public string avg_shares_block { get; set; }
                }

                public class User
                {
                    public string confirmed_rewards { get; set; }
                    public string unconfirmed_rewards { get; set; }
                    public double estimated_rewards { get; set; }
                    public string total_payout { get; set; }
                    public string blocks_found { get; set; }
                    public string confirmed_rewards_stat { get { return confirmed_rewards + " BTC"; } }
                    public string unconfirmed_rewards_stat { get { return unconfirmed_rewards + " BTC"; } }
                    public string estimated_rewards_stat { get { return estimated_rewards.ToString("0.00000000") + " BTC"; } }
                    public string total_payout_stat { get { return total_payout + " BTC"; } }

                    /// <summary>
                    /// Turns text such as 0.5 BTC into a double: the pattern removes each
                    /// whitespace character with the non-space run after it, dropping the unit,
                    /// then the other decimal mark is swapped for the culture's. TryParse leaves 0
                    /// on failure, so bad text yields 0 rather than an exception, but a null
                    /// confirmed_rewards still throws from Regex.Replace.
                    /// </summary>
                    public double confirmed_rewards_double
                    {
                        get
                        {
                            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; // Delimeter (System)
                            string anotherSep = "";
                            if (separator == ",") { anotherSep = "."; }
                            else { anotherSep = ","; }

                            double result = 0;

                            double.TryParse(Regex.Replace(confirmed_rewards, @"\s\S*", "").Replace(anotherSep, separator), out result);
                            return result;
                        }
                    }
                }
                /// <summary>
                /// Wraps user, so GetAllWorker reaches the balance through data.user.
                /// </summary>
                public class Data
                {
                    public User user { get; set; }
                }

                public partial class Worker
                {
                    public bool check { get; set; }
                    public string worker_name { get; set; }
                    public string hash_rate { get; set; }
                    public string round_shares { get; set; }
                    public string reset_shares { get; set; }
                    public string total_shares { get; set; }
                    public string last_activity { get; set; }
                    public double hash_rate_sum
                    {
                        get
                        {
                            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; // Delimeter (System)
                            string anotherSep = "";
                            if (separator == ",") { anotherSep = "."; }
                            else { anotherSep = ","; }

                            double result = 0;

                            // Same unit stripping and separator swap as confirmed_rewards_double:
                            // under a dot culture, 1,25 MH/s loses its unit, becomes 1.25 and
                            // parses to 1.25, while unparsable text gives 0.
                            double.TryParse(Regex.Replace(hash_rate, @"\s\S*", "").Replace(anotherSep, separator), out result);
                            return result;
                        }
                    }

                    public string hash_rate_stat
                    {
                        get
                        {
                            // A single-space hash_rate shows as 0.00 MH/s; any other text, empty
                            // included, gets the unit appended unchanged.
                            if (hash_rate != " ")
                            {
                                return hash_rate + " MH/s";
                            }
                            else return "0.00 MH/s";
                        }
                    }
                }
            }

        }
        #endregion


    }
}
