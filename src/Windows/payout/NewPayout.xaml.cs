/*
 * Lets the user add, edit or delete a payout destination through an API client built from the
 * given email and password. The constructor loads all destination names into a combo box and their
 * ids into the parallel Indexes list. Saving maps the chosen combo position back to an id and
 * either adds a new payout or edits the one passed to the edit constructor. Each successful change
 * is reported through the RefreshUserPayout callback with a flag and an id, and the window then
 * closes. API errors are shown in a MesWindow that is closed together with this window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;


namespace solvoVo
{
    /// <summary>
    /// Interaction logic for NewPayout.xaml
    /// </summary>
    public partial class NewPayout : Window
    {
        /// <summary>
        /// Handed to the API client so its error texts are shown through ShowWinMes.
        /// </summary>
        Global.ForErrorMesWhenWorkWithApi MesAPIDel;
        APISimpleCl APISimple;
        /// <summary>
        /// Destination ids in the same order as the combo box items, so position i in the combo
        /// maps to Indexes[i].
        /// </summary>
        List<int> Indexes = new List<int>();
        string emailG;
        string passwordG;
        event Global.RefreshUserPayout RefreshEve;
        LangCl Lang;
        Boolean CheckDef;
        /// <summary>
        /// True only when built by the edit constructor, and it switches saving from add to edit.
        /// </summary>
        Boolean EditDel;
        int IDEditDel;
        string DestBackUp;
        string ValueBackUp;
        string CommentBackUp;
        int IDBackUp;
        /// <summary>
        /// Holds the last message window opened, so Window_Closing can close it.
        /// </summary>
        MesWindow mesWind;
        public NewPayout(Global.RefreshUserPayout deleg,string em,string pas,string title)
        {
           
            InitializeComponent();
            Lang = new LangCl();
            RefreshEve += deleg;
            MesAPIDel = new Global.ForErrorMesWhenWorkWithApi(ShowWinMes);
            APISimple = new APISimpleCl(MesAPIDel, em, pas);
            emailG = em;
            passwordG = pas;
            // Must run after APISimple is created, because it loads the destinations through that
            // client.
            ShowAllPoolPayout();
            DeletePayoutTB.Visibility = Visibility.Hidden;
            TitleTB.Text = title;
            TypeText.Text = Global.AllPhrases["Type_Text"].ToString();
            ValueText.Text = Global.AllPhrases["Value_Text"].ToString();
            CommentText.Text = Global.AllPhrases["Comment_Text"].ToString();
            DefaultCH.Content = Global.AllPhrases["Defaul_Check"].ToString();
            DefaultTB.Text = Global.AllPhrases["This_Is_Default_Text"].ToString();
            DeletePayoutTB.Text = Global.AllPhrases["Delete_Button"].ToString();
            imgClose.ToolTip = Global.AllPhrases["Close_Button"].ToString();
            SaveBT.Content = Global.AllPhrases["Save_Button"].ToString();
            DefaultTB.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs the basic constructor first, so the combo is already filled before the stored
        /// destination name is selected in it.
        /// </summary>
        public NewPayout(Global.RefreshUserPayout deleg, string em, string pas, string title,string destStr,string valueStr,int iD,Boolean def,string comment) : this(deleg,em,pas,title)
        {
            DeletePayoutTB.Visibility = Visibility.Visible;
            AllDestFromPoolCB.SelectedItem = destStr;
            ValueTB.Text = valueStr;
            CommentTB.Text = comment;
            IDEditDel = iD;
            EditDel = true;
            // A default payout cannot be unchecked or deleted here: the checkbox and delete link
            // are hidden, a "default" note is shown, and CheckDef stays true so the edit keeps it
            // default.
            if (def)
            {
                DefaultCH.Visibility = Visibility.Hidden;
                DeletePayoutTB.Visibility = Visibility.Hidden;
                DefaultTB.Visibility = Visibility.Visible;
                CheckDef = true; // the payout stays default when saved
            }
            else
            {
                DefaultTB.Visibility = Visibility.Hidden;
                DefaultCH.IsChecked = def;
            }
           
        }

        public NewPayout(Global.RefreshUserPayout deleg, string em, string pas, string title, string destStr, string valueStr, int iD, Boolean def,string coment,
            string destBac,string valueBac,int iDBack,string comentBac):this(deleg, em, pas, title, destStr, valueStr, iD, def,coment)
        {
            DestBackUp = destBac;
                ValueBackUp = valueBac;
                IDBackUp = iDBack;
                CommentBackUp = comentBac;
        }

        

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // DragMove throws when the left button is no longer pressed, and that exception is
            // swallowed so a stray click cannot crash the window.
            try
            {
                this.DragMove();
            }
            catch (Exception)
            { }

        }

        public void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void SaveBT_Click(object sender, RoutedEventArgs e)
        {
            int IndexDest = AllDestFromPoolCB.SelectedIndex;
            // Nothing is saved when nothing is selected (-1) or when the ids failed to load, which
            // leaves Indexes empty.
            if (IndexDest < 0 || IndexDest >= Indexes.Count)
            {
                return;
            }
          
            if (EditDel == false)
            {
                if (APISimple.AddDestAPI(Indexes[IndexDest], ValueTB.Text, CommentTB.Text, CheckDef))
                {
                    // A new payout is reported with id -1, an edit with its own id, and a delete
                    // with the flag false.
                    RefreshEve(true, -1);
                    this.Close();
                }
                else
                {
                    // On failure the window stays open with its input kept, so the user can
                    // correct it and retry.
                    return;
                }

            }
            else
            {
                if (APISimple.EditDestAPI(IDEditDel, Indexes[IndexDest], ValueTB.Text, CommentTB.Text, CheckDef))
                {
                    RefreshEve(true, IDEditDel);
                    this.Close();
                }
                else
                {
                    return;
                }
            }
        }
        void ShowWinMes(string mes)
        {
            mesWind = new MesWindow(Global.AllPhrases["Title_Message_Window_Text"].ToString(), mes);
            // Places the message 50 units right of and below this window's top-left corner.
            mesWind.Top = this.Top + 50;
            mesWind.Left = this.Left + 50;
            mesWind.Show();

        }
        void ShowAllPoolPayout()
        {
            List<string> Destinations = new List<string>();
            // Both lists are filled by reference, and names are added to the combo in the same
            // order as their ids, which keeps SelectBT_Click's index mapping valid.
            if (APISimple.GetAllDestinAPI(ref Destinations, ref Indexes))
            {

                foreach (string Dest in Destinations)
                {
                    AllDestFromPoolCB.Items.Add(Dest);
                }
                // Selecting the first item raises SelectionChanged, which sets the format hint for
                // it.
                AllDestFromPoolCB.SelectedIndex = 0;
            }
        }

        private void DefaultCH_Checked(object sender, RoutedEventArgs e)
        {
            CheckDef = true;
        }

        private void DefaultCH_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckDef = false;
        }

        private void DeletePayoutTB_MouseMove(object sender, MouseEventArgs e)
        {
            DeletePayoutTB.Cursor = Cursors.Hand;
        }

        private void DeletePayoutTB_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Deletes the payout being edited, then reports with (false, -1) and closes.
            APISimple.DeleteDestAPI(IDEditDel);
            RefreshEve(false, -1);
            this.Close();
        }

        private void AllDestFromPoolCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the "QIWI" and "Phone Number (rus)" destinations get a value-format hint; any
            // other choice clears it.
            if (AllDestFromPoolCB.SelectedItem.ToString() == "QIWI")
            {
                FormatValueText.Text = Global.AllPhrases["Message_QIWI_Format_Text"].ToString();
            }
            else if (AllDestFromPoolCB.SelectedItem.ToString() == "Phone Number (rus)")
            {
                FormatValueText.Text = Global.AllPhrases["Message_Phone_Format_Text"].ToString();
            }
            else
            {
                FormatValueText.Text = "";
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // The message window is separate and not owned by this one, so it is closed here to
            // avoid leaving it behind.
            if (mesWind != null && mesWind.IsVisible == true)
            {
                mesWind.Close();
            }

        }
    }
}
