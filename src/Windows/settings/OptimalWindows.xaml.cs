using System.Windows;

namespace solvoVo
{
    // Collects the user, password, pool and port on which the workers mine with optimal settings
    public partial class OptimalWindows : Window
    {
        private Global.StartOptimalFunc StartOptimal;

        public OptimalWindows(Global.StartOptimalFunc fn)
        {
            InitializeComponent();
            StartOptimal = fn;
            Title = Global.AllPhrases["Optimal_Sett_Settings_Text"].ToString();
            UserL.Text = Global.AllPhrases["User_MinerUC_Text"].ToString();
            PasswordL.Text = Global.AllPhrases["Password_MinerUC_Text"].ToString();
            PoolL.Text = Global.AllPhrases["Pool_MinerUC_Text"].ToString();
            PortL.Text = Global.AllPhrases["Port_MinerUC_Text"].ToString();
            StartBT.Content = Global.AllPhrases["Start_Button"].ToString();
        }

        private void StartBT_Click(object sender, RoutedEventArgs e)
        {
            StartOptimal(UserTB.Text, PasswordPB.Password, PoolTB.Text, PortTB.Text);
            Close();
        }
    }
}
