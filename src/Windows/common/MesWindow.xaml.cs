/*
 * Shows a draggable message window with a title, either a single text or a stacked list of
 * messages with clickable links, and an optional yes/no choice. The constructors chain so the
 * basic one always sets the title, message and size first. The yes/no constructor subscribes two
 * callbacks to private events. The OK button, the No button and the close icon raise those events
 * before closing. If no callbacks were given, the events stay null and every button just closes
 * the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Loya.Dameer;
using Microsoft.Win32;
using System.Web.Script.Serialization;
using System.Web;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using Microsoft.Win32.TaskScheduler;
using System.Diagnostics;
using System.Management;
using System.Security.Cryptography;

namespace solvoVo
{
    /// <summary>
    /// Interaction logic for MesWindow.xaml
    /// </summary>
    public partial class MesWindow : Window
    {

        public MesWindow(string title,string mes, params int[] sizes)
        {
            InitializeComponent();            
            // Three sizes mean "center on the owner": the third value only acts as that flag and
            // is dropped, so (300, 200, 1) gives a centered 300x200 window, while (300, 200) keeps
            // the default start location.
            if (sizes.Length == 3)
            {
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                int width = sizes[0];
                int height = sizes[1];
                sizes = new int[2];
                sizes[0] = width;
                sizes[1] = height;

            }
            SetWidthHeight(sizes);
            imgClose.ToolTip = Global.AllPhrases["Close_Button"].ToString();
            TitleTB.Text = title;
            // An empty message is not shown blank; the phrase stored under "Password_Length_Text"
            // is shown instead.
            if (mes != "") {
                MessageTB.Text = mes;
            }
            else
            {
                MessageTB.Text = Global.AllPhrases["Password_Length_Text"].ToString();
            }
            
        }

 
    
        public MesWindow(string title, string mes, int width, int height, Global.SaveOrChangeNewTrigger saveDel, Global.DontSaveOrChangeNewTrigger dontSave) :
            this(title, mes, new[] { width, height })
        {
            InitializeComponent();
            // The No button is made visible only here, and OK is relabelled as Yes, so only this
            // constructor offers a two-way choice.
            ButtonNo.Visibility = Visibility.Visible;
            ButtonNo.Content = Global.AllPhrases["No_Text"].ToString();
            ButtonOk.Content = Global.AllPhrases["Yes_Text"].ToString();
           
            // These subscriptions are what make OK, No and the close icon report back to the
            // caller; the other constructors leave both events null.
            SaveChangeEvent += saveDel;
            DontSaveChangeEvent += dontSave;
     
        }

        public MesWindow(string title, List<Global.MesLink> MesAndLinks)
        {
            InitializeComponent();
            imgClose.ToolTip = Global.AllPhrases["Close_Button"].ToString();
            TitleTB.Text = title;
            AddLink(MesAndLinks);
            this.Width = 400;
            // The height grows by 100 per entry on top of the 60-unit base, so two messages give
            // 60 + 2 * 100 = 260; the field initializer has already run, so baseHeight holds 60
            // here.
            this.Height = baseHeight + MesAndLinks.Count * 100;
        }
        int baseHeight = 60;

        void SetWidthHeight(int[] sizes)
        {
            // Only an exact pair is applied, so calling with no sizes keeps whatever size the XAML
            // defines.
            if (sizes.Length == 2)
            {
                this.Width = sizes[0];
                this.Height = sizes[1];
            }

        }

        void AddLink(List<Global.MesLink> MesAndLinks)
        {
            FlowDocumentScrollViewer FDSV = new FlowDocumentScrollViewer();
            System.Windows.Documents.FlowDocument flow = new System.Windows.Documents.FlowDocument();
            FDSV.Document = flow;
            FDSV.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            flow.PagePadding = new Thickness(0);
            System.Windows.Documents.Paragraph paragraph1 = new System.Windows.Documents.Paragraph();
            flow.Blocks.Add(paragraph1);
            System.Windows.Documents.Run runFirstLink = new System.Windows.Documents.Run("this");
            System.Windows.Documents.Hyperlink hlink = new System.Windows.Documents.Hyperlink(runFirstLink);
            hlink.NavigateUri = new Uri("http://www.google.com");
            hlink.RequestNavigate += (sender, e) =>
            {
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            };
            StackPanel SP = new StackPanel();
            TextBlock TB = new TextBlock();
            TB.Text = "this is sdfqergre";
            TB.Foreground = System.Windows.Media.Brushes.LightYellow;
            // Each entry becomes a wrapping message block, followed, when it has a link, by its
            // own hyperlink viewer, all stacked in one panel.
            for (int i = 0; i < MesAndLinks.Count; i++)
            {
                TextBlock MesBlock = new TextBlock();
                MesBlock.TextWrapping = TextWrapping.Wrap;
                MesBlock.Text = MesAndLinks[i].Mes;
                MesBlock.Foreground = System.Windows.Media.Brushes.LightYellow;
                // Entries after the first get a 20-unit top gap to separate them from the previous
                // message or link.
                if (i != 0)
                {
                    MesBlock.Margin = new Thickness(0, 20, 0, 0);
                }
                SP.Children.Add(MesBlock);

                // An entry whose link is an empty string shows only its message.
                if (MesAndLinks[i].Link != "")
                {
                    FlowDocumentScrollViewer FDLink = new FlowDocumentScrollViewer();
                    System.Windows.Documents.FlowDocument flowLink = new System.Windows.Documents.FlowDocument();
                    FDLink.Document = flowLink;
                    FDLink.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    flowLink.PagePadding = new Thickness(0);
                    System.Windows.Documents.Paragraph paragraphLink = new System.Windows.Documents.Paragraph();
                    flowLink.Blocks.Add(paragraphLink);
                    System.Windows.Documents.Run runLink = new System.Windows.Documents.Run(MesAndLinks[i].Link);
                    System.Windows.Documents.Hyperlink hlinks = new System.Windows.Documents.Hyperlink(runLink);
                     // The Uri constructor throws for text that is not a well-formed absolute
                     // address, so a relative or malformed link stops the window from being built.
                     hlinks.NavigateUri = new Uri(MesAndLinks[i].Link);
                     hlinks.Foreground = System.Windows.Media.Brushes.LightBlue;
                        // Without an underline the link only looks like a link on hover: MouseMove
                        // adds the underline and MouseLeave removes it.
                        hlinks.TextDecorations = null;
                        hlinks.RequestNavigate += (sender, e) =>
                        {
                            // The clicked address is passed to Process.Start so the system opens
                            // it, and marking the event handled stops further navigation handling.
                            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                            e.Handled = true;
                        };
                        hlinks.MouseMove += (sender, e) =>
                        {
                            hlinks.TextDecorations = TextDecorations.Underline;
                        };
                        hlinks.MouseLeave += (sender, e) =>
                        {
                            hlinks.TextDecorations = null;
                        };
                    paragraphLink.Inlines.Add(hlinks);
                    SP.Children.Add(FDLink);
                }
            }
            // The stack panel replaces whatever MainArea held, including the single-message text
            // block.
            MainArea.Content = SP;

            
        }

        /// <summary>
        /// Chains to the basic constructor for title and size, then shows the message and its link
        /// through the same layout used for lists.
        /// </summary>
        public MesWindow(string title,string mes,string link,params int[] sizes):this(title,mes,sizes)
        {
            MessageTB.Text = "";// the message is shown with its link below it
            AddLink(new List<Global.MesLink> { new Global.MesLink { Mes = mes, Link = link } });

        }
        public void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Closing through the icon counts as a "no" answer, so the don't-save callback runs
            // just as it does for the No button.
            if (DontSaveChangeEvent != null)
            {
                DontSaveChangeEvent();
            }
            this.Close();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            if (SaveChangeEvent != null)
            {
                SaveChangeEvent();

            }
            this.Close();
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private event solvoVo.Global.SaveOrChangeNewTrigger SaveChangeEvent;
        private event solvoVo.Global.DontSaveOrChangeNewTrigger DontSaveChangeEvent;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus starts on OK so that Enter, handled in ButtonOk_KeyDown, confirms at once.
            ButtonOk.Focus();
        }

        private void ButtonOk_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter takes the same path as clicking OK, so the save callback runs and the
                // window closes; the event args are passed as null because Button_Click does not
                // read them.
                Button_Click(this, null);
            }
        }

        private void ButtonNo_Click(object sender, RoutedEventArgs e)
        {
            if (DontSaveChangeEvent != null)
            {
                DontSaveChangeEvent();
            }
            this.Close();
        }

    }
}
