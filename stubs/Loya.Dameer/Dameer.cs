// Stand-in for the Loya.Dameer date/time picker, which no registry serves.
// A text box that shows and edits a DateTime? Value as text; SettingsWind.xaml and its code use it.
using System;
using System.Windows.Controls;

namespace Loya.Dameer
{
    public class Dameer : TextBox
    {
        private DateTime? value;

        public DateTime? Value
        {
            get { return value; }
            set
            {
                this.value = value;
                Text = value.HasValue ? value.Value.ToString() : "";
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            DateTime parsed;
            if (DateTime.TryParse(Text, out parsed))
                value = parsed;
            else if (Text.Trim() == "")
                value = null;
        }
    }
}
