/*
 * Shows a yes/no confirmation for resetting settings, with its message and button labels taken
 * from the shared phrase table on load. No simply closes the window, while Yes runs the callback
 * passed to the constructor and then closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace solvoVo
{
    /// <summary>
    /// Interaction logic for ResetToDefaultWind.xaml
    /// </summary>
    public partial class ResetToDefaultWind : Window
    {
        /// <summary>
        /// Holds the callback from the constructor; Yes is the only place that raises it.
        /// </summary>
        private event Global.ForCloseSettings CloseEvent;
        public ResetToDefaultWind(Global.ForCloseSettings closeDel)
        {
            InitializeComponent();
            CloseEvent += closeDel;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InfoForUser.Text = Global.AllPhrases["Return_To_Defult_Message"].ToString();
            YesBT.Content = Global.AllPhrases["Yes_Text"].ToString();
            NoBT.Content = Global.AllPhrases["No_Text"].ToString();
        }
        private void NoBT_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void YesBT_Click(object sender, RoutedEventArgs e)
        {
            // The callback runs before Close, so it fires while this dialog is still open.
            CloseEvent();
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws if the left button is no longer pressed, so the exception is
            // ignored.
            try
            {
                DragMove();
            }
            catch (Exception)
            { }
        }
    }
}
