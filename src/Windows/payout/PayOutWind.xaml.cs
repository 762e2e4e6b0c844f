/*
 * A WPF window where a user picks one of their saved payout destinations and requests a payout of
 * a typed amount. The constructor builds an API client from the email and password, collapses the
 * add-payout row, and fills the pool list. It must fill the pool list before the user list,
 * because the selection handler reads AllDest. ShowUserPayout is wrapped in RefreshUserPayoutDel
 * and handed to each NewPayout window, so an add or edit there reloads this window's list. The
 * selected index of UserPayCB doubles as an index into GetUserDest's destinations, and
 * Payout_Click and EditPayoutBT_Click rely on that.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace solvoVo
{
    public partial class PayOutWind : Window
    {
        /// <summary>
        /// Pixel height of the add-payout row: the constructor removes it from the window height
        /// and the add handler puts it back once, keeping window and row in step.
        /// </summary>
        const int HeightAddTable = 135;
        /// <summary>
        /// Pack URI prefix for the currency icons chosen in UserPayCB_SelectionChanged.
        /// </summary>
        private string PathImg = "/solvoVo;component/Images/";
        /// <summary>
        /// Kept so every NewPayout window can open its own API session with the same credentials.
        /// </summary>
        private string emailG; // [10.01.2018]
        private string passwordG; // [10.01.2018]
        /// <summary>
        /// Position of the selected entry in UserPayCB, not a server id; it stays -1 until a
        /// selection happens.
        /// </summary>
        private int IDDestG = -1;

        /// <summary>
        /// Given to APISimpleCl so API errors show up through ShowWinMes.
        /// </summary>
        private Global.ForErrorMesWhenWorkWithApi MesAPIDel;
        private APISimpleCl APISimple;
        private LangCl Lang;
        /// <summary>
        /// Lets a NewPayout window call ShowUserPayout after it saves, with its own arguments for
        /// which entry to select.
        /// </summary>
        private Global.RefreshUserPayout RefreshUserPayoutDel;
        private MesWindow mesWind;
        /// <summary>
        /// Set once the add panel is expanded, so repeated clicks don't grow the window again.
        /// </summary>
        private bool ShowAddGR;
        /// <summary>
        /// Latest destinations response; its list order matches the items in UserPayCB one to one.
        /// </summary>
        private GetUserDestCl.RootObject GetUserDest;
        private NewPayout newPayout;
        /// <summary>
        /// Pool destination type names; a type's position in this list picks the currency icon.
        /// </summary>
        private List<string> AllDest;

        private object forLockPayoutBT = new object();

        public PayOutWind(string em, string pas)
        {
            // Must run first, since every control used below is created here.
            InitializeComponent();
            this.Lang = new LangCl();

            this.MesAPIDel = new Global.ForErrorMesWhenWorkWithApi(ShowWinMes);
            this.APISimple = new APISimpleCl(MesAPIDel, em, pas);

            #region Default State Window

            // The panel starts hidden with a zero-height row, and the window is shrunk by the same
            // amount that AddPayout_MouseLeftButtonDown later adds back.
            this.AddPayoutGR.Visibility = Visibility.Collapsed;
            GridLengthConverter glc = new GridLengthConverter();
            this.RowAddPayout.Height = (GridLength)glc.ConvertFrom(0);

            this.Height -= HeightAddTable;

            #endregion

            /// [START] ADD [10.01.2018] - Add Event Listener
            emailG = em;
            passwordG = pas;
            /// Show all destination from pool (AllDestFromPoolCB)
            ShowAllPoolPayout();
            /// Show destination of user
            ShowUserPayout(false, -1);
            /// Reset function call for event listener
            RefreshUserPayoutDel = new Global.RefreshUserPayout(ShowUserPayout);
            // Labels are looked up by key in Global.AllPhrases, so a missing key throws here.
            TitleTB.Text = Global.AllPhrases["Payout_Details_Text"].ToString();
            DestText.Text = Global.AllPhrases["Destination_Text"].ToString();
            AmountText.Text = Global.AllPhrases["Amount_Text"].ToString();
            AddPayoutBT.Content = Global.AllPhrases["Add_Payout_Button"].ToString();
            EditPayoutBT.Content = Global.AllPhrases["Edit_Payout_Button"].ToString();
            PayoutBT.Content = Global.AllPhrases["Payout_Text"].ToString();
            imgClose.ToolTip = Global.AllPhrases["Close_Button"].ToString();
            /// [END] ADD [10.01.2018] - Add Event Listener

        }

        private void ShowWinMes(string mes)
        {
            // Each call opens a new popup; only the latest is kept in mesWind, so Window_Closing
            // closes only that one.
            mesWind = new MesWindow(Global.AllPhrases["Title_Message_Window_Text"].ToString(), mes);
            // Placed 50 pixels down and right of this window.
            mesWind.Top = this.Top + 50;
            mesWind.Left = this.Left + 50;
            mesWind.Show();
        }

        /// <summary>
        /// Clicked in Image (Close)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// [16.11.2017] - mouse move over the element
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_MouseMove(object sender, MouseEventArgs e)
        {
            this.AddPayoutBT.Cursor = Cursors.Hand;
        }
        /// <summary>
        /// [16.11.2017] - Clicked [+ Add payout details]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddPayout_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Expands only once; there is no collapse path, so the flag never resets.
            if (!ShowAddGR)
            {
                GridLengthConverter glc = new GridLengthConverter();
                this.RowAddPayout.Height = (GridLength)glc.ConvertFrom(HeightAddTable);

                this.Height += HeightAddTable;

                this.AddPayoutGR.Visibility = Visibility.Visible;
                ShowAddGR = true;
            }
        }

        /// <summary>
        /// Event Event Mouse Move
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer pressed, and that exception is
                // ignored.
                this.DragMove();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// [1.2.2017] - Show the list of payout users
        /// </summary>
        private void ShowUserPayout(bool ShowLastDest, int id)
        {
            // A fresh object is filled through ref by the API call; the selection handler reads it
            // while the list is rebuilt.
            GetUserDest = new GetUserDestCl.RootObject();
            if (APISimple.GetUserDestAPI(ref GetUserDest))
            {
                /// [10.01.2018] - Check Num Destination
                if (GetUserDest.data.destinations.Count > 0)
                {
                    // Edit needs at least one destination, because EditPayoutBT_Click indexes the
                    // list by the selection.
                    EditPayoutBT.IsEnabled = true;
                }
                else
                {
                    // With no destinations there is nothing to edit.
                    EditPayoutBT.IsEnabled = false;
                }
                // Clearing resets the selection to -1, and the selection handler skips that case.
                UserPayCB.Items.Clear();
                int defaultInd = 0;
                for (int i = 0; i < GetUserDest.data.destinations.Count; i++)
                {
                    // Item text is "data - type", with "/comment/" appended only for a non-empty
                    // comment.
                    UserPayCB.Items.Add(GetUserDest.data.destinations[i].data + " - " + GetUserDest.data.destinations[i].type + (GetUserDest.data.destinations[i].comment != null && GetUserDest.data.destinations[i].comment != "" ? ("/" + GetUserDest.data.destinations[i].comment + "/") : ""));
                    // If several entries are marked default, the last one wins; if none is, index
                    // 0 is used.
                    if (GetUserDest.data.destinations[i].@default == 1)
                    {
                        defaultInd = i;
                    }
                }
                // On the first load the default is selected. After an add or edit, the new or
                // edited entry is selected.
                if (!ShowLastDest)
                {
                    UserPayCB.SelectedIndex = defaultInd;
                }
                else
                {
                    if (id < 0)
                    {
                        // A negative id selects the last item, where an appended new destination
                        // ends up.
                        UserPayCB.SelectedIndex = UserPayCB.Items.Count - 1;
                    }
                    else
                    {
                        // The loop stops with i at the position whose server id equals id.
                        int i = 0;
                        for (; i < GetUserDest.data.destinations.Count; i++)
                        {
                            if (GetUserDest.data.destinations[i].id == id)
                            {
                                break;
                            }
                        }
                        UserPayCB.SelectedIndex = i;
                    }

                }
            }
            else
            {
                /// [10.01.2018] - Check Num Destination
                this.EditPayoutBT.IsEnabled = false;
            }
        }

        /// <summary>
        /// [1.2.2017] - Change Payout destination
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserPayCB_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Stored before the guard, so Payout_Click uses the same position even when no icon is
            // set.
            IDDestG = UserPayCB.SelectedIndex;
            // Guards the lookups below against an empty pool, an empty user list, or a cleared
            // selection.
            if (AllDest.Count != 0 && GetUserDest.data.destinations.Count != 0 && UserPayCB.SelectedIndex != -1)
            {
                int indexCurrency = -1;
                // Finds the pool position whose name equals the selected destination's type; it
                // stays -1 when none matches.
                for (int i = 0; i < AllDest.Count; i++)
                {
                    if (AllDest[i] == GetUserDest.data.destinations[UserPayCB.SelectedIndex].type)
                    {
                        indexCurrency = i;
                        break;
                    }
                }

                // The margin is reset on each change because only the USD icon uses a different
                // offset.
                this.CurrencyIM.Margin = new Thickness(25, 2, 0, 0);
                // Pool position 0 gives btc, 1 and 4 to 7 give rub, 2 gives eur, 3 gives usd; any
                // other value leaves the previous icon in place.
                if (indexCurrency == 0)
                {
                    CurrencyIM.Source = new BitmapImage(new Uri(this.PathImg + "btc.png", UriKind.RelativeOrAbsolute));
                }
                else if (indexCurrency == 1 || (indexCurrency >= 4 && indexCurrency <= 7))
                {
                    CurrencyIM.Source = new BitmapImage(new Uri(this.PathImg + "rub.png", UriKind.RelativeOrAbsolute));
                }
                else if (indexCurrency == 2)
                {
                    CurrencyIM.Source = new BitmapImage(new Uri(this.PathImg + "eur.png", UriKind.RelativeOrAbsolute));
                }
                else if (indexCurrency == 3)
                {
                    //3 dolar
                    this.CurrencyIM.Margin = new Thickness(27, 2, 0, 0);
                    CurrencyIM.Source = new BitmapImage(new Uri(this.PathImg + "usd.png", UriKind.RelativeOrAbsolute));
                }
            }
        }

        /// <summary>
        /// [16.11.2017] - Clicked Payout
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Payout_Click(object sender, RoutedEventArgs e)
        {
            // Checks that the stored position still falls inside the current destinations list.
            if (GetUserDest != null && GetUserDest.data.destinations.Count != 0 && GetUserDest.data.destinations.Count - 1 >= IDDestG)
            {
                // Sends the destination's server id and the amount text exactly as typed; no
                // parsing happens here.
                if (this.APISimple.PayoutAPI(GetUserDest.data.destinations[IDDestG].id, this.AmountTB.Text))
                {
                    // A message appears only when the API call returns true.
                    this.ShowWinMes("Success transaction");
                }
            }
        }

        /// <summary>
        /// [11.1.2017] - Thread Update Object
        /// </summary>
        /// <param name="action"></param>
        public void UpdateGUI(Action action)
        {
            try
            {
                // Queues the action on the UI thread without waiting, and swallows exceptions from
                // both queuing and running it.
                this.Dispatcher.BeginInvoke(
                    new System.Threading.ThreadStart(() =>
                    {
                        try
                        {
                            action();
                        }
                        catch (Exception) { }
                    })
                );
            }
            catch (Exception) { }

        }
        private void ShowBalance()
        {
            UpdateGUI(() =>
            {
                if (Global50BTC.Root50BTCAsync != null)
                {
                    double val = Global50BTC.ValueAsync;
                }
            });
        }

        /// <summary>
        /// [1.2.2017] - Clicked the [Add Payout] Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddPayoutBT_Click(object sender, RoutedEventArgs e)
        {
            /// Close sub-window "New Payout"
            try { newPayout.Close(); } catch (Exception) { }
            // The Close call just before this one is wrapped because newPayout is null until the
            // first click; closing it keeps only one NewPayout window open.
            newPayout = new NewPayout(RefreshUserPayoutDel, emailG, passwordG, Global.AllPhrases["Add_Destination_Text"].ToString());
            newPayout.Top = this.Top + 50;
            newPayout.Left = this.Left + 50;
            newPayout.Show();
        }

        /// <summary>
        /// [1.2.2017] - Clicked the [Edit Payout] Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditPayoutBT_Click(object sender, RoutedEventArgs e)
        {
            /// Close sub-window "New Payout"
            int idDest = UserPayCB.SelectedIndex;
            try { newPayout.Close(); } catch (Exception) { }
            // Opens the dialog in edit mode with the selected destination's type, data, server id,
            // default flag as a bool, and comment.
            newPayout = new NewPayout(RefreshUserPayoutDel, emailG, passwordG, Global.AllPhrases["Edit_Destination_Text"].ToString(), 
                GetUserDest.data.destinations[idDest].type, 
                GetUserDest.data.destinations[idDest].data, 
                GetUserDest.data.destinations[idDest].id, 
                GetUserDest.data.destinations[idDest].@default == 1 ? true : false,
                GetUserDest.data.destinations[idDest].comment);
            newPayout.Top = this.Top + 50;
            newPayout.Left = this.Left + 50;
            newPayout.Show();
        }

        /// <summary>
        /// [1.2.2017] - Peopulate  destination ComboBox
        /// </summary>
        private void ShowAllPoolPayout()
        {
            // AllDest is replaced before the call, so it is empty rather than null when the API
            // fails, which the selection handler depends on.
            this.AllDest = new List<string>();
            List<int> AllIDDest = new List<int>();
            if(APISimple.GetAllDestinAPI(ref AllDest, ref AllIDDest))
            {
                foreach (var t in AllDest)
                {
                    AllDestFromPoolCB.Items.Add(t);
                }
                // Selects the first pool entry after a successful load.
                AllDestFromPoolCB.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Clicked Closing
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closes the child windows together with this one, checking first that each exists and
            // is still shown.
            if (newPayout != null && newPayout.IsVisible)
            {
                this.newPayout.Close();
            }
            if (mesWind != null && mesWind.IsVisible)
            {
                this.mesWind.Close();
            }
        }

        /// <summary>
        /// [17.1.2017] - Focus For AmountTB
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focuses the amount box so the user can type at once.
            this.AmountTB.Focus();
        }
    }
}
