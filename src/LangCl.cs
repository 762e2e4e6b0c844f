using System;
using System.IO;

namespace solvoVo
{
    // Fills Global.AllPhrases from the phrase file shipped beside the program ("Key=Text" lines)
    public class LangCl
    {
        public static string PathPhrases = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Phrases.en.txt");

        public LangCl()
        {
            try
            {
                foreach (string line in File.ReadAllLines(PathPhrases))
                {
                    int sep = line.IndexOf('=');
                    if (sep > 0)
                        Global.AllPhrases[line.Substring(0, sep).Trim()] = line.Substring(sep + 1);
                }
            }
            catch (Exception)
            {
                LogFile.Add("LangCl", 1);
            }
        }
    }
}
