/*
 * Closing this window hides and closes it and, when the shared SelectAndLoadAndApplySetting
 * instance holds a form, re-enables that form's main tab control.
 */
using System.Windows;
using System.Windows.Controls;

namespace solvoVo
{
    /// <summary>
    /// Interaction logic for CgminerSettingsWindow.xaml
    /// </summary>
    public partial class CgminerSettingsWindow : Window
    {
        public CgminerSettingsWindow()
        {
            InitializeComponent();
        }

        private void CloseCgminerWindow_Click_1(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            // The form reference can be null, so the null check keeps the close path from throwing
            // when no form is set.
            if(SelectAndLoadAndApplySetting.GetInstance().FormXAML != null)
                SelectAndLoadAndApplySetting.GetInstance().FormXAML.MainTabControl.IsEnabled = true;
            this.Close();

        }
    }
}
