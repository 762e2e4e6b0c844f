/*
 * Turns the control's settings into text. Balance lookup picks a pool client by the stored pool
 * name and key length, and shows the confirmed balance. Four builders each assemble command-line
 * arguments for a different miner program from the same primary and secondary pool fields. They
 * also build a log copy in which each pool password is replaced by the literal word password.
 * GetSettings, SaveCGminerSettings and GetIdentity flatten the UI state and pool credentials into
 * strings split by sepGl, where each value is known only by its position.
 */
namespace solvoVo
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net.Mail;
    using System.Text;
    using System.Threading;
    using System.Web.Script.Serialization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    public partial class MinerSettings : UserControl
    {
        /// <summary>
        /// Callback with an unused state argument, shaped to suit a timer or thread-pool delegate.
        /// It reads the current pool name and key, then tries a chain of pool clients inside the
        /// delegate passed to UpdateGUI. At most one branch of each chain runs. On success the
        /// balance is stored in the summary list at NumberInSummaryList and then shown by
        /// ShowBalance.
        /// </summary>
        private void GetBalance(object state)
        {
            // The address and pool are copied into locals before the delegate is built, so the
            // lambda captures these values rather than reading PoolAndAddressCurLoc again later.
            string API_Key = PoolAndAddressCurLoc.Adr;
            string Pool = PoolAndAddressCurLoc.Pool;
            // The whole lookup, including every network GetStats call, runs inside this delegate.
            // How and where UpdateGUI invokes it decides which thread does the blocking request.
            this.UpdateGUI(delegate
            {
                // Each branch pairs one index of PoolNameGl with the same index of LengthKey. A
                // pool is queried only when the selected name matches and the key has that exact
                // length. A key of the wrong length for the chosen pool falls through every
                // branch, and nothing is shown.
                if (((API_Key.Length == MinerSettings.LengthKey[0]) && (Pool == MinerSettings.PoolNameGl[0])) && (API_Key.Length == MinerSettings.LengthKey[0]))
                {
                    try
                    {
                        // Every branch swallows all exceptions. A failed request or a missing
                        // nested object, such as a null user, leaves the previous balance display
                        // unchanged with no log entry.
                        MinerSettings.AllPool._meltevo.RootObject s_meltevo = MinerSettings.AllPool._meltevo.GetStats(API_Key);
                        if (s_meltevo != null)
                        {
                            // The summary list is updated before the label, so the stored balance
                            // and the shown balance always come from the same response object.
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, s_meltevo.user.confirmed_rewards);
                            this.ShowBalance(s_meltevo.user.confirmed_rewards);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (((API_Key.Length == MinerSettings.LengthKey[5]) && (Pool == MinerSettings.PoolNameGl[5])) && (API_Key.Length == MinerSettings.LengthKey[5]))
                {
                    try
                    {
                        MinerSettings.AllPool.DeepBit.RootObject DeepBit = MinerSettings.AllPool.DeepBit.GetStats(API_Key);
                        if (DeepBit != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, DeepBit.confirmed_reward);
                            this.ShowBalance(DeepBit.confirmed_reward);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (((API_Key.Length == MinerSettings.LengthKey[7]) && (Pool == MinerSettings.PoolNameGl[7])) && (API_Key.Length == MinerSettings.LengthKey[7]))
                {
                    try
                    {
                        MinerSettings.AllPool.Slush.RootObject Slush = MinerSettings.AllPool.Slush.GetStats(API_Key);
                        if (Slush != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, Slush.confirmed_reward_double);
                            this.ShowBalance(Slush.confirmed_reward_double);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (((API_Key.Length == MinerSettings.LengthKey[2]) && (Pool == MinerSettings.PoolNameGl[2])) && (API_Key.Length == MinerSettings.LengthKey[2]))
                {
                    try
                    {
                        // This branch reads total_rewards rather than a confirmed-reward field, so
                        // the figure shown depends on which field each pool client exposes.
                        MinerSettings.AllPool.BTCGuild.RootObject BTCGuild = MinerSettings.AllPool.BTCGuild.GetStats(API_Key);
                        if (BTCGuild != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, BTCGuild.user.total_rewards);
                            this.ShowBalance(BTCGuild.user.total_rewards);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (((API_Key.Length == MinerSettings.LengthKey[6]) && (Pool == MinerSettings.PoolNameGl[6])) && (API_Key.Length == MinerSettings.LengthKey[6]))
                {
                    try
                    {
                        // This client's value comes from the completed payout field of its user
                        // object, not from a pending or confirmed reward.
                        MinerSettings.AllPool.Ozco.RootObject Ozco = MinerSettings.AllPool.Ozco.GetStats(API_Key);
                        if (Ozco != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, Ozco.user.completed_payout_double);
                            this.ShowBalance(Ozco.user.completed_payout_double);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (((API_Key.Length == MinerSettings.LengthKey[4]) && (Pool == MinerSettings.PoolNameGl[4])) && (API_Key.Length == MinerSettings.LengthKey[4]))
                {
                    try
                    {
                        MinerSettings.AllPool.Eclips.RootObject Eclips = MinerSettings.AllPool.Eclips.GetUserStats(API_Key);
                        if (Eclips != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, Eclips.data.user.confirmed_rewards_double);
                            this.ShowBalance(Eclips.data.user.confirmed_rewards_double);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (((API_Key.Length == MinerSettings.LengthKey[1]) && (Pool == MinerSettings.PoolNameGl[1])) && (API_Key.Length == MinerSettings.LengthKey[1]))
                {
                    try
                    {
                        MinerSettings.AllPool.BTCClockers.RootObject BTCClockers = MinerSettings.AllPool.BTCClockers.GetUserStats(API_Key);
                        if (BTCClockers != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, BTCClockers.balance);
                            this.ShowBalance(BTCClockers.balance);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (((API_Key.Length == MinerSettings.LengthKey[3]) && (Pool == MinerSettings.PoolNameGl[3])) && (API_Key.Length == MinerSettings.LengthKey[3]))
                {
                    try
                    {
                        MinerSettings.AllPool.BTCMine.UserStats BTCMine = MinerSettings.AllPool.BTCMine.GetUserStats(API_Key);
                        if (BTCMine != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, BTCMine.total_bounty);
                            this.ShowBalance(BTCMine.total_bounty);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (((API_Key.Length == MinerSettings.LengthKey[8]) && (Pool == MinerSettings.PoolNameGl[8])) && (API_Key.Length == MinerSettings.LengthKey[8]))
                {
                    try
                    {
                        MinerSettings.AllPool.MtRed.RootObject MtRed = MinerSettings.AllPool.MtRed.GetStats(API_Key);
                        if (MtRed != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, MtRed.balance_double);
                            this.ShowBalance(MtRed.balance_double);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // This is a plain if, not else if, so it starts a second chain. The ABCPool,
                // Mkalinin, Itzod and TripleMining tests are checked even after one of the
                // branches above has already matched.
                if (((API_Key.Length == MinerSettings.LengthKey[9]) && (Pool == MinerSettings.PoolNameGl[9])) && (API_Key.Length == MinerSettings.LengthKey[9]))
                {
                    try
                    {
                        MinerSettings.AllPool.ABCPool.RootObject ABCPool = MinerSettings.AllPool.ABCPool.GetStats(API_Key);
                        if (ABCPool != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, ABCPool.confirmed_rewards);
                            this.ShowBalance(ABCPool.confirmed_rewards);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (((API_Key.Length == MinerSettings.LengthKey[10]) && (Pool == MinerSettings.PoolNameGl[10])) && (API_Key.Length == MinerSettings.LengthKey[10]))
                {
                    try
                    {
                        MinerSettings.AllPool.Mkalinin.RootObject mak = MinerSettings.AllPool.Mkalinin.GetUserStats(API_Key);
                        if (mak != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, mak.confirmed_rewards_double);
                            this.ShowBalance(mak.confirmed_rewards_double);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if ((API_Key.Length != 0) && (Pool == MinerSettings.PoolNameGl[11]))
                {
                    // Unlike the other branches, the Itzod branch checks no key length. Any
                    // non-empty key with the matching pool name reaches it, and it is tested
                    // before the TripleMining branch.
                    try
                    {
                        MinerSettings.AllPool.Itzod.User mak = MinerSettings.AllPool.Itzod.GetUserStats(API_Key);
                        if (mak != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, mak.account_stat.user_balance_double);
                            this.ShowBalance(mak.account_stat.user_balance_double);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (((API_Key.Length == MinerSettings.LengthKey[13]) && (Pool == MinerSettings.PoolNameGl[13])) && (API_Key.Length == MinerSettings.LengthKey[13]))
                {
                    try
                    {
                        MinerSettings.AllPool.TripleMining.RootObject TripleMining = MinerSettings.AllPool.TripleMining.GetStats(API_Key);
                        if (TripleMining != null)
                        {
                            WorkWithSummaryList.AddBalance(NumberInSummaryList, TripleMining.confirmed_reward_double);
                            this.ShowBalance(TripleMining.confirmed_reward_double);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            });



        }
        /// <summary>
        /// Makes the status icon, the balance text and the coin image visible. After the first
        /// success they stay visible, and later calls only replace the number.
        /// </summary>
        private void ShowBalance(double hl)
        {
            this.greenBird.Visibility = Visibility.Visible;

            // Always shows four decimals, rounded. For example 0.123456 becomes 0.1235 and 2
            // becomes 2.0000. The decimal separator follows the current culture.
            BalanceTB.Text = hl.ToString("0.0000");
            BalanceTB.Visibility = ImgBTC.Visibility = Visibility.Visible;
        }



        /// <summary>
        /// Builds the argument line for the UfaSoft miner from thread, device and proxy settings,
        /// with the primary pool URL appended last. Only the primary pool is used. If an exception
        /// occurs, argum is never assigned and an empty string is returned.
        /// </summary>
        string getUfaSoftArgument()
        {
            string argloc = "";
            string arguse = "";
            string argum = "";

            try
            {
                // The pool URL is added only when all four primary fields are non-empty. Otherwise
                // the result has no -o option.
                if (UserPrL != "" && PasswPrL != "" && PoolPrL != "" && PortPrL != "")
                {
                    // An @ inside the password is percent-encoded as %40, so the @ before the host
                    // stays the only credential separator in the URL.
                    argloc = "-o http://" + UserPrL + ":" + PasswPrL.Replace("@", "%40") + "@" + PoolPrL + ":" + PortPrL + " ";                    
                }
                arguse += "-i1 ";
                // When video is disabled, only a space is added. Otherwise the option carries
                // DeviceSelectItem plus 2, so selection 0 gives -i2.
                arguse += DontUseVideoUfaL ? " " : "-i" + (DeviceSelectItem + 2)+" ";
                arguse += "-t" + NumbThrCPUL + " ";
                
                // The proxy option is added only when proxying is on and both the address and the
                // port are non-empty.
                if (IsProxy)
                {
                    if (!(ProxyIpTextL.Length == 0) && !(PortProxyL.Length == 0))
                    {
                        arguse += "-x http=" + ProxyIpTextL + ":" + PortProxyL + " ";
                    }                    
                }                
                // The options come first and the pool URL last, so the URL is the final token.
                argum = arguse + argloc;
            }
            catch (Exception)
            {
            }
            return argum;
        }

        /// <summary>
        /// Builds the poclbm argument line and, through strToLogReturn, a log copy that starts with
        /// the program name and masks the passwords. It also sets TolerPoclbmInt as a side effect,
        /// which defaults to 3. On any exception it logs the method name and returns an empty
        /// string, and strToLogReturn keeps its incoming value.
        /// </summary>
        string getPoclbmArgument(ref string strToLogReturn)
        {
            string argloc = "";
            string arguse = "";
            string argum = "";
            try
            {
                StringBuilder buildStr = new StringBuilder();
                string device = getDevice();
                string worksize = getWorkSize();

                

                #region arg 1 pool
                if (UserPrL != "" && PasswPrL != "" && PoolPrL != "" && PortPrL != "")
                {
                    // Primary pool in user:password@host:port form with @ in the password encoded.
                    // The secondary pool, if any, is appended after it, so the order on the
                    // command line is primary first.
                    argloc = UserPrL + ":" + PasswPrL.Replace("@", "%40") + "@" + PoolPrL + ":" + PortPrL + " ";
                    // The log copy writes the literal text password in place of the real one. For
                    // example, user bob on host:8332 logs as bob:password@host:8332.
                    buildStr.Append(UserPrL + ":password@" + PoolPrL + ":" + PortPrL + " ");
                }
                #endregion

                #region arg 2 pool
                if (UserSecL != "" && PasswSecL != "" && PoolSecL != "" && PortSecL != "")
                {
                    argloc += UserSecL + ":" + PasswSecL.Replace("@", "%40") + "@" + PoolSecL + ":" + PortSecL + " ";
                   

                    buildStr.Append(UserSecL + ":password@" + PoolSecL + ":" + PortSecL + " ");
                }

                #endregion

                // The -a value is GetWorkInSecPoclbm. The same value is the divisor used later to
                // turn the fallback time into a count.
                arguse = "-a" + GetWorkInSecPoclbm + " -f30 ";
                #region device
                // A DeviceSelectItem of -1 means no device is chosen. In that case no platform or
                // device options are passed. Otherwise PlatformNumb and DeviceNumb are passed, not
                // the combo index.
                if (DeviceSelectItem != -1)
                {
                    arguse += "-p" + PlatformNumb + " ";
                    arguse += "-d" + DeviceNumb + " ";
                }
                #endregion

                #region vectors
                if (VectorsB)
                {
                    arguse += "-v ";
                }
                #endregion

                #region worksize
                // getWorkSize returns an empty string for null or empty input, so no -w option is
                // written then.
                arguse += worksize == "" ? "" : "-w" + worksize + " ";
                #endregion

                #region aggression
                // The number is inverted against 13 and scaled by 0.001. For example, AggressionL
                // "10" gives (13-10)*0.001 = 0.003, written as -s0.003. A comma decimal separator
                // is replaced with a dot. A non-numeric AggressionL throws from int.Parse, which
                // aborts the whole build and returns an empty string.
                if (AggressionL != null && AggressionL != "")
                    arguse += ("-s" + ((13 - int.Parse(AggressionL)) * 0.001).ToString() + " ").Replace(",", ".");
                #endregion 

                #region toler
                // The raw text is passed through as -t, but TolerPoclbmInt falls back to 3 when
                // the text is not an integer or is empty. So the stored value and the passed flag
                // can differ.
                if (TolerL != null && TolerL != "")
                {
                    arguse += "-t" + TolerL + " ";
                    try
                    {
                        TolerPoclbmInt = int.Parse(TolerL);
                    }
                    catch (Exception)
                    {
                        TolerPoclbmInt = 3;
                    }

                }
                else
                    TolerPoclbmInt = 3;
                #endregion

                #region fallback
                double timeLoc;
                // The fallback time is parsed with the invariant culture after changing a comma to
                // a dot. The -b option is written only when it parses and a time unit is selected,
                // meaning TimeFallBack is not -1.
                if (FallBackL != null && double.TryParse(FallBackL.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out timeLoc) && TimeFallBack != -1)
                {

                    // Unit index 1 multiplies by 60 and index 2 by 3600. Any other index, such as
                    // 0, leaves the value in seconds.
                    if (TimeFallBack == 1)
                    {
                        timeLoc = timeLoc * 60;
                    }
                    else if (TimeFallBack == 2)
                    {
                        timeLoc = timeLoc * 3600;
                    }
                    // The time in seconds is converted to a count of get-work intervals, rounded
                    // half away from zero. For example, 2 minutes is 120 s, and with
                    // GetWorkInSecPoclbm = 50 that is 2.4, giving -b2. With 100 s it is 2.0, and
                    // with 125 s it is 2.5, giving -b3.
                    timeLoc = Math.Round(timeLoc / GetWorkInSecPoclbm, MidpointRounding.AwayFromZero);

                    arguse += "-b" + (int)timeLoc + " ";

                }
                #endregion



                // The options come before the pool URLs here, which is the reverse of the Phoenix
                // and Diablo builders.
                argum = arguse + argloc;
                
                // No space follows the program name, so the log line begins with poclbm joined
                // straight to -a.
                strToLogReturn = "poclbm" + arguse + buildStr.ToString();
            }
            catch (Exception)
            {
                // The log text carries only the method name, so the exception details are lost.
                LogFile.Add("getPoclbmArgument",1);
            }
            return argum;
        }

        /// <summary>
        /// Builds the Phoenix argument line, with the pool URLs first and then the kernel and its
        /// options. The log copy is the program name plus the masked URLs plus the same options. On
        /// an exception the method name is logged and an empty string is returned.
        /// </summary>
        string getPhoenixArgument(ref string strToLogReturn)
        {
            string argloc = "";
            string arguse = "";
            string argum = "";

            try
            {
                StringBuilder buildStr = new StringBuilder();
                string device = getDevice();
                string worksize = getWorkSize();

                #region arg 1 pool
                if (UserPrL != "" && PasswPrL != "" && PoolPrL != "" && PortPrL != "")
                {
                    // The primary pool goes in as a -u URL with a trailing slash, and @ in the
                    // password is encoded as %40.
                    argloc = "-u http://" + UserPrL + ":" + PasswPrL.Replace("@", "%40") + "@" + PoolPrL + ":" + PortPrL + "/ ";

                    buildStr.Append("-u http://" + UserPrL + ":password@" + PoolPrL + ":" + PortPrL + "/ ");
                }
                #endregion

                #region arg 2 pool
                if (UserSecL != "" && PasswSecL != "" && PoolSecL != "" && PortSecL != "")
                {
                    // The secondary pool is passed as a -b backup URL in the same form. It is
                    // included only when all four secondary fields are non-empty.
                    argloc += "-b http://" + UserSecL + ":" + PasswSecL.Replace("@", "%40") + "@" + PoolSecL + ":" + PortSecL + "/ ";
                    buildStr.Append("-b http://" + UserSecL + ":password@" + PoolSecL + ":" + PortSecL + "/ ");
                }

                #endregion

                #region kernel
                // The kernel name defaults to phatk when KernelL is null or empty. The kernel
                // settings after it are written as bare NAME or NAME=value tokens.
                arguse = "-k ";
                string NameKernel = "";
                string NameAggression = "";
                if (KernelL != null && KernelL != "")
                    NameKernel = KernelL;

                if (AggressionL != null && AggressionL != "")
                {
                    NameAggression = AggressionL;
                }

                arguse += NameKernel == "" ? "phatk " : NameKernel + " ";

                #endregion


                #region device/platform
                // Kernel settings use the PlatformNumb and DeviceNumb values, and only when a
                // device is selected.
                if (DeviceSelectItem != -1)
                {
                    arguse += "PLATFORM=" + PlatformNumb + " ";
                    arguse += "DEVICE=" + DeviceNumb + " ";
                }
                #endregion

                #region worksize
                arguse += worksize == "" ? "" : "WORKSIZE=" + worksize + " ";
                #endregion


                #region vectors
                if (VectorsB)
                {
                    arguse += "VECTORS ";
                }
                #endregion

                #region BFI INT
                // BFI_INT is always written, either on or explicitly set to FALSE, so the kernel
                // never falls back to its own default for it.
                if (HD5B)
                {
                    arguse += "BFI_INT ";
                }
                else
                {
                    arguse += "BFI_INT=FALSE ";
                }
                #endregion

                #region fastloop
                if (FastLoopB)
                {
                    arguse += "FASTLOOP ";
                }
                #endregion

                #region aggression
                // The aggression value defaults to 5 and is written last, with no trailing space.
                // Any option added after this would need a space in front of it.
                arguse += "AGGRESSION=" + (NameAggression == "" ? "5" : NameAggression);
                #endregion 

                // The URLs come first here, which is the reverse of the poclbm order.
                argum = argloc + arguse ;
              
                // The options hold no secrets, so the same text is appended unchanged to the
                // masked log copy.
                buildStr.Append(arguse);

                strToLogReturn = "phoenix" + buildStr.ToString();
            }
            catch (Exception)
            {
                LogFile.Add("getPhoenixArgument", 1);
            }
            return argum;
        }

        /// <summary>
        /// Builds the Diablo argument line. Pool user, password, host and port are passed as
        /// separate flags, with the options after them. The log copy masks the password the same
        /// way as the other builders. On an exception the method name is logged and an empty string
        /// is returned.
        /// </summary>
        string getDiabloArgument(ref string strToLogReturn)
        {

            string Arg = "";
            try
            {
                StringBuilder buildStr = new StringBuilder();
                string device = getDevice();
                string worksize = getWorkSize();

                string argloc = "";
                string arguse = "";
                #region arg 1 pool
                if (UserPrL != "" && PasswPrL != "" && PoolPrL != "" && PortPrL != "")
                {
                    // Each value is a separate argument rather than part of a URL, so the password
                    // is not percent-encoded here.
                    argloc = "-u " + UserPrL + " -p " + PasswPrL + " -o " + PoolPrL + " -r " + PortPrL + " ";
                    buildStr.Append("-u " + UserPrL + " -p password -o " + PoolPrL + " -r " + PortPrL + " ");
                }
                #endregion

                #region arg 2 pool
                if (UserSecL != "" && PasswSecL != "" && PoolSecL != "" && PortSecL != "")
                {
                    argloc += "-u" + UserSecL + " -p" + PasswSecL + " -o" + PoolSecL + " -r" + PortSecL + " ";
                    buildStr.Append("-u" + UserSecL + " -ppassword -o" + PoolSecL + " -r" + PortSecL + " ");
                }

                #endregion

                #region device
                if (DeviceSelectItem != -1)
                {
                    // The device number is the combo index plus 1, so selection 0 is passed as -D
                    // 1.
                    arguse += "-D " + (DeviceSelectItem + 1) + " ";
                }

                // The vectors text is passed through verbatim and only when it is non-empty.
                if (VectorsDiabloL != null && VectorsDiabloL != "")
                {
                    arguse += "-v " + VectorsDiabloL + " ";
                }



                arguse += worksize == "" ? "" : "-w " + worksize + " ";

                if (IsProxy)
                {
                    if (!(ProxyIpTextL.Length == 0) && !(PortProxyL.Length == 0))
                    {
                        arguse += "-x " + ProxyIpTextL + ":" + PortProxyL + " ";
                    }
                    
                }


                #endregion
                Arg = argloc + arguse;
       
                buildStr.Append(arguse);

                strToLogReturn = "diablo" + buildStr.ToString();
            }
            catch (Exception)
            {
                LogFile.Add("getDiabloArgument", 1);
            }
            return Arg;

        }



        /// <summary>
        /// Builds the cgminer argument line. It always enables the API on portStatic, limited to
        /// 127.0.0.1. The options come before the pool URLs. It also increments portStatic and
        /// stores the result in AllArgumentGl. On an exception the method name is logged and an
        /// empty string is returned, and portStatic is left unchanged.
        /// </summary>
        string getCgminerArgument(ref string strToLogReturn)
        {

            string Arg = "";
            try
            {
                StringBuilder buildStrRet = new StringBuilder();

                string argloc = "";
                string arguse = "";
                #region arg 1 pool
                if (UserPrL != "" && PasswPrL != "" && PoolPrL != "" && PortPrL != "")
                {
                    // Each pool fragment starts with a space instead of ending with one. The
                    // primary pool is listed first, then the secondary, as repeated -o, -u and -p
                    // groups.
                    argloc += " -o http://" + PoolPrL + ":" + PortPrL + " -u " + UserPrL + " -p " + PasswPrL;
                    buildStrRet.Append(" -o http://" + PoolPrL + ":" + PortPrL + " -u " + UserPrL + " -p password");
                }
                #endregion

                #region arg 2 pool
                if (UserSecL != "" && PasswSecL != "" && PoolSecL != "" && PortSecL != "")
                {
                    argloc += " -o http://" + PoolSecL + ":" + PortSecL + " -u " + UserSecL + " -p " + PasswSecL;
                    buildStrRet.Append(" -o http://" + PoolSecL + ":" + PortSecL + " -u " + UserSecL + " -p password");
                }

                #endregion


                string strD_ = "";
                if (DeviceSelectItem != -1)
                {
                    // A non-empty AllDevCgminer list adds one -d per entry, each shifted down by
                    // 1. With no list, the combo index itself is passed to --device.
                    if (this.AllDevCgminer.Count != 0)
                    {
                        for (int i = 0; i < AllDevCgminer.Count; i++)
                        {
                            arguse += " -d " + (AllDevCgminer[i] - 1); // box index 0 is "All devices"
                        }
                    }
                    else
                        arguse += " --device " + DeviceSelectItem;




                    // strD_ gets one "d," for each device index below the selected one. For
                    // example, DeviceSelectItem 2 gives "d,d,". The temperature and engine values
                    // later use it as a prefix, so a target of 75 becomes d,d,75.
                    for (int i = 0; i < DeviceSelectItem; i++)
                    {
                        strD_ += "d,";
                    }

                }
                else
                    arguse = arguse ?? "";


                // Intensity is passed only when it is not the -11 value and default intensity is
                // off. When DefaultIntens is on, the settings block below may write --intensity d
                // instead.
                if ((this.Intensity_Cg_Gl != -11) && (!this.DefaultIntens))
                    arguse += " --intensity " + this.Intensity_Cg_Gl;


                if (EnableCPU)
                {
                    arguse += " --enable-cpu ";
                    arguse += " --cpu-threads " + CPUThreadsCount;
                }

                if (IsScrypt)
                {
                    arguse += " --scrypt ";
                }

                // When DEFAULTSettings_Cg is set, none of the fine-tuning options below are
                // written. Only intensity, CPU, scrypt and proxy options still apply.
                if (!DEFAULTSettings_Cg)
                {
                    
                    if (Kernel_Cg_Gl != "")
                        arguse += " --kernel " + Kernel_Cg_Gl;

                    if (Worksize_Cg_Gl != -1)
                        arguse += " --worksize " + Worksize_Cg_Gl;

                    if (Vector_Cg_Gl != -1)
                        arguse += " --vectors " + Vector_Cg_Gl;

                    // The dynamic interval goes with --intensity d and is written only when it is
                    // positive.
                    if (DefaultIntens)
                    {
                        arguse += " --intensity d";
                        if (RefreshTime_Cg_Gl > 0)
                            arguse += " --gpu-dyninterval " + RefreshTime_Cg_Gl;
                    }

                    if (Queue_Cg_Gl != -1)
                        arguse += " --queue " + Queue_Cg_Gl;

                    if (GPUThread_Cg_Gl != -1)
                        arguse += " --gpu-threads " + GPUThread_Cg_Gl;

                    // --auto-gpu is added once when either a target or an overheat temperature is
                    // set. A cutoff alone does not add it.
                    if ((TempTarget_Cg_Gl != "") || (TempOverHeat_Cg_Gl != ""))
                        arguse += " --auto-gpu ";

                    if (TempTarget_Cg_Gl != "")
                        arguse += " --temp-target " + strD_ + TempTarget_Cg_Gl;

                    if (TempOverHeat_Cg_Gl != "")
                        arguse += " --temp-overheat " + strD_ + TempOverHeat_Cg_Gl;

                    if (TempCutOff_Cg_Gl != "")
                        arguse += " --temp-cutoff " + strD_ + TempCutOff_Cg_Gl;

                    if (Engine_Cg_Gl != "")
                        arguse += " --gpu-engine " + strD_ + Engine_Cg_Gl;

                    if (FailOver_Cg_Gl)
                        arguse += " --failover-only ";

                    if (NetDelay_Cg_Gl)
                        arguse += " --net-delay ";

                    if (NoPool_Cg_Gl)
                        arguse += " --no-pool-disable ";

                    if (NoRestartGPU_Cg_Gl)
                        arguse += " --no-restart ";
                    
                    // Extra flags are appended verbatim after the built options, before the proxy
                    // and pool URLs.
                    if (ExtraFlags_Cg_Gl != "")
                        arguse += " " + ExtraFlags_Cg_Gl;
                }

                // The SOCKS proxy is added only when its checkbox is on and both the address and
                // the port are non-empty. This check does not depend on DEFAULTSettings_Cg.
                if ((Proxy_Cg_Gl))
                {
                    if (!(ProxyIpTextB_Cg_Gl == "") && !(PortProxyTextB_Cg_Gl == ""))
                        arguse += " --socks-proxy " + ProxyIpTextB_Cg_Gl + ":" + PortProxyTextB_Cg_Gl;
                }
                // The API section comes first, then the options, then the pool URLs with real
                // passwords. The log line below uses the same prefix but takes the masked URLs
                // instead.
                Arg = " --api-port " + portStatic + " --api-listen --api-allow W:127.0.0.1 " + arguse + argloc;
                strToLogReturn = "cgminer --api-port " + portStatic + " --api-listen --api-allow W:127.0.0.1 " + arguse + buildStrRet;
                // portStatic advances after every successful build, so each later cgminer argument
                // line asks for a different API port. For example, 4028 is used, then the next
                // line asks for 4029.
                portStatic++;
                // AllArgumentGl keeps the unmasked line, including passwords, for use elsewhere in
                // the class.
                AllArgumentGl = Arg;



            }
            catch (Exception)
            {
                LogFile.Add("getCgminerArgument", 1);
            }
            return Arg;

        }

        /// <summary>
        /// Returns WorksizeL, or an empty string when it is null or empty. The argument builders
        /// test for an empty string to decide whether to omit the worksize option.
        /// </summary>
        string getWorkSize()
        {
            if (WorksizeL != null && WorksizeL != "")
                return WorksizeL;
            else
                return "";
        }

        /// <summary>
        /// Returns DeviceL, or an empty string when it is null or empty.
        /// </summary>
        string getDevice()
        {
            if (DeviceL != null && DeviceL != "")
                return DeviceL;
            else
                return "";
        }        

        /// <summary>
        /// Writes every UI setting into one string, with sepGl after each value. There are no field
        /// names, so a value's position is its only identity, and adding or moving a field shifts
        /// every later one. Each field has its own try/catch that appends a bare separator on
        /// failure. This keeps one missing control from dropping the fields after it.
        /// </summary>
        public string GetSettings()
        {
            StringBuilder settingString = new StringBuilder();

            try
            {
                #region try catch GetSettings

                #region 1) знаечние выбранного в программе ExeCB
                try
                {
                    // ToString on a WPF ComboBoxItem gives the type name, a colon and the content.
                    // Removing the type prefix and trimming leaves only the item's text. A null
                    // SelectedItem throws, and the catch writes an empty field.
                    settingString.Append(ExeCB.SelectedItem.ToString().Replace("System.Windows.Controls.ComboBoxItem:", "").Trim() + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 2) сохранение выбранных CgminerSettings
                // The cgminer fields are inserted as one block right after the program name.
                // SaveCGminerSettings supplies its own separators, so nothing is added here.
                settingString.Append(SaveCGminerSettings());
                #endregion

                #region 3) Значение чекбокса phox HD5
                try
                {
                    // Booleans are stored as 1 or 0. In this expression the int is concatenated
                    // with sepGl as a string, for example "1" followed by the separator.
                    settingString.Append(HD5B ? 1 + sepGl : 0 + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion
                #region 4) сохранение списка галочек (vectors:1,2,4,8)
                try
                {
                    // One field is written per element of VectorsBMas, so the number of fields
                    // here follows the length of that array. On an exception two empty fields are
                    // added, after any elements already written.
                    foreach (bool vectorBElement in VectorsBMas)
                        settingString.Append(vectorBElement ? 1 + sepGl : 0 + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl + sepGl);
                }
                #endregion

                #region 5) Значение чекбокса phox FastLoop
                try
                {
                    settingString.Append(FastLoopB ? 1 + sepGl : 0 + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 6) сохранение значение аггрешеин для всех устройств

                try
                {
                    // One field per aggression value in AggressionLMas. The catch writes three
                    // empty fields instead.
                    foreach (int aggressionElement in AggressionLMas)
                        settingString.Append(aggressionElement + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl + sepGl + sepGl);

                }
                #endregion

                #region 7) значение имени ядра (в программе KernelCB)
                try
                {
                    settingString.Append(KernelCB.SelectedItem.ToString().Replace("System.Windows.Controls.ComboBoxItem:", "").Trim() + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 8) значения worksize для всех устройстов

                try
                {
                    // One field per worksize in WorksizeLMasInt. The catch writes three empty
                    // fields.
                    foreach (int wsizeElement in WorksizeLMasInt)
                        settingString.Append(wsizeElement + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl + sepGl + sepGl);

                }
                #endregion

                #region 10)Значение чекбокса Proxy

                try
                {
                    settingString.Append(IsProxy ? 1 + sepGl : 0 + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 11) Значение ip прокси

                try
                {
                    settingString.Append(ProxyIpTextL + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 12) Значение порта прокси

                try
                {
                    settingString.Append(PortProxyL + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 13)Значение vectors для Diablo

                try
                {
                    settingString.Append(VectorsDiabloL + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 14) Значение Toler для Poclbm

                try
                {
                    // This is read from the text box itself, not from TolerL, so it saves exactly
                    // what is shown in the UI.
                    settingString.Append(TolerancePoclbmTB.Text + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 15) Значение FallBack для Poclbm

                try
                {
                    settingString.Append(FallBackTB.Text + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 17) Значение TimeFallBack в минутах, секундах, часах (comboBox)

                try
                {
                    // The saved value is the combo index, where -1 means nothing is selected. The
                    // fallback builder uses the same numbering, with 1 for minutes and 2 for
                    // hours.
                    settingString.Append(TimeFallBackCB.SelectedIndex + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 18) Значение выбранного девайса в програме для всех прог

                try
                {
                    settingString.Append(DeviceCB.SelectedIndex + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 19) Значение выбранного пула для конечные расчеты баланса

                try
                {
                    settingString.Append(PoolNameCB.Text + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 21) Значение выбранного API для конечные расчеты баланса
                try
                {
                    settingString.Append(apikey.Text + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }

                #endregion


                #region 22) Значение устройств в список для cgminer

                // The device list is joined with commas and no trailing comma. For example, [1, 3]
                // becomes "1,3", and an empty list gives an empty field.
                StringBuilder buildStr = new StringBuilder();
                for (int i = 0; i < this.AllDevCgminer.Count; i++)
                {
                    buildStr.Append(AllDevCgminer[i] + ((i == AllDevCgminer.Count - 1) ? "" : ","));
                }
                try
                {
                    // Two separators follow the list, so an empty field always comes right after
                    // the device field.
                    settingString.Append(string.Concat(buildStr, sepGl, sepGl));
                }
                catch (Exception)
                {
                    settingString.Append(sepGl + sepGl);
                }


                #endregion

                #region 23) значение колличество ядер процессора
                try
                {
                    // The lock is taken with the lockWasTaken overload, so the finally block
                    // releases it only if Enter really got it.
                    bool lockWasTaken = false;
                    try
                    {
                        System.Threading.Monitor.Enter(ForLockAffinityMask, ref lockWasTaken);

                        // A stored mask of 0 counts as unset, and GetAffinityMask() is called to
                        // work out the value to write. Both the read and the call happen inside
                        // the lock on ForLockAffinityMask.
                        settingString.Append((AffinityMask != 0 ? AffinityMask : GetAffinityMask()) + sepGl);
                    }
                    finally
                    {
                        if (lockWasTaken) System.Threading.Monitor.Exit(ForLockAffinityMask);
                    }

                }
                catch (Exception)
                {
                    settingString.Append(sepGl);

                }
                #endregion


                #region 24) Значение чекбокса CPU Enable
                try
                {
                    settingString.Append(EnableCPU ? 1 + sepGl : 0 + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);

                }
                #endregion

                #region 25) значение колличество ядер процессора под майнинг
                try
                {
                    settingString.Append(CPUThreadsCount + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 26) Значение чекбокса scrypt (работает только с cgminer)
                try
                {
                    settingString.Append(IsScrypt ? 1 + sepGl : 0 + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 27) Значение чекбокса "Отправка сообщения о найденом блоке"
                try
                {
                    // IsChecked is a nullable bool, so both false and null are saved as 0.
                    settingString.Append(SendMessageCB.IsChecked == true ? 1 + sepGl : 0 + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion

                #region 28) SMTPServer
                try
                {
                    settingString.Append(SMTPServer.Text + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion


                #region 29) SMTPPort
                try
                {
                    settingString.Append(SMTPPort.Text + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion
                #region 30) Email имя получателя
                try
                {
                    settingString.Append(EmailUser.Text + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion
                #region 31) Email пароль для него
                try
                {
                    // The mail password is written as plain text into the settings string, the
                    // same as the other fields.
                    settingString.Append(PasswordEmailUser.Password + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion
                #region 32) Email имя отправителя
                try
                {
                    // The sender is saved as the combo index, not its text.
                    settingString.Append(AllEmailCombo.SelectedIndex + sepGl);
                }

                catch (Exception)
                {
                    settingString.Append(sepGl);
                }
                #endregion
                #endregion
            }
            catch (Exception)
            {
                // The outer catch only logs. Whatever was already appended is still returned.
                LogFile.Add("GetSettings", 1);
            }
            return settingString.ToString();
        }

        /// <summary>
        /// Writes the cgminer tuning fields in a fixed order, each followed by sepGl, and returns
        /// the block for GetSettings to insert. Kernel, worksize and vectors are saved through
        /// their *_int fields, not the values used to build the arguments. On failure, each field
        /// becomes an empty field.
        /// </summary>
        private string SaveCGminerSettings()
        {
            StringBuilder settingString = new StringBuilder();

            #region Kernel
            try
            {
                settingString.Append(Kernel_Cg_int + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region Worksize
            try
            {
                settingString.Append(Worksize_Cg_int + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region Vector
            try
            {
                settingString.Append(Vector_Cg_int + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region Queue
            try
            {
                settingString.Append(Queue_Cg_Gl + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region Proxy
            try
            {
                // Flags are stored as 1 or 0, the same as the booleans in GetSettings.
                settingString.Append((Proxy_Cg_Gl ? 1 : 0) + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region ProxyIpTextB
            try
            {
                settingString.Append(ProxyIpTextB_Cg_Gl + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region PortProxyTextB
            try
            {
                settingString.Append(PortProxyTextB_Cg_Gl + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region Value Intensity Slider
            try
            {
                // The slider value is cut to an int, not rounded. For example, 7.9 is saved as 7.
                settingString.Append((int)IntensitySlider_CG.Value + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region GPUThread
            try
            {
                settingString.Append(GPUThread_Cg_Gl + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region TempTarget
            try
            {
                settingString.Append(TempTarget_Cg_Gl + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region TempOverHeat
            try
            {
                settingString.Append(TempOverHeat_Cg_Gl + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region TempCutOff
            try
            {
                settingString.Append(TempCutOff_Cg_Gl + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region Engine_Cg_Gl
            try
            {
                settingString.Append(Engine_Cg_Gl + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region FailOver
            try
            {
                settingString.Append((FailOver_Cg_Gl ? 1 : 0) + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region NetDelay
            try
            {
                settingString.Append((NetDelay_Cg_Gl ? 1 : 0) + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region NoPool
            try
            {
                settingString.Append((NoPool_Cg_Gl ? 1 : 0) + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region NoRestartGPU
            try
            {
                settingString.Append((NoRestartGPU_Cg_Gl ? 1 : 0) + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region RefreshTime
            try
            {
                settingString.Append(RefreshTime_Cg_Gl + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            #region ExtraFlags
            try
            {
                settingString.Append(ExtraFlags_Cg_Gl + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            // отключает действие контролов, и переключают их действия на Кгминер  основные настройки
            #region DEFAULTSettings
            try
            {
                // This flag decides whether the cgminer builder writes any of the fine-tuning
                // options, so it is saved along with the values it turns on or off.
                settingString.Append((DEFAULTSettings_Cg ? 1 : 0) + sepGl);
            }
            catch (Exception)
            {
                settingString.Append(sepGl);
            }
            #endregion

            // The block ends with a separator, so GetSettings can append the next field right
            // after it.
            return settingString.ToString();
        }
        /// <summary>
        /// Writes the primary and then the secondary pool as user, password, host and port, giving
        /// eight values split by sepGl, with no separator after the last. Passwords are stored
        /// unmasked and unencoded. Each group of four has its own catch that writes four empty
        /// fields, after any fields already appended.
        /// </summary>
        public string GetIdentity()
        {
            StringBuilder settingString = new StringBuilder();

            try
            {
                #region identity
                try
                {
                    settingString.Append(UserPrL + sepGl);

                    settingString.Append(PasswPrL + sepGl);

                    settingString.Append(PoolPrL + sepGl);

                    settingString.Append(PortPrL + sepGl);
                }
                catch (Exception)
                {
                    settingString.Append(sepGl + sepGl + sepGl + sepGl);
                }


                try
                {
                    settingString.Append(UserSecL + sepGl);

                    settingString.Append(PasswSecL + sepGl);

                    settingString.Append(PoolSecL + sepGl);

                    // The secondary port is the last value, so no separator follows it, unlike the
                    // end of GetSettings.
                    settingString.Append(PortSecL);

                }
                catch (Exception)
                {
                    settingString.Append(sepGl + sepGl + sepGl + sepGl);
                }


                #endregion

            }
            catch (Exception)
            {
                LogFile.Add("GetIdentity",1);

            }

            return settingString.ToString();
        }
    }
}
