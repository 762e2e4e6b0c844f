using System.Windows;

namespace solvoVo
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            new LangCl();
            Global.FindVideoCards();
            new MainWindow().Show();
        }
    }
}
