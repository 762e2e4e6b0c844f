/*
 * Lets several objects each claim a different running process with the same name and later kill
 * only the one they claimed. Claimed ids sit in a static list that every instance shares under a
 * static lock, so no two instances record the same id. AddId must succeed before RemoveProc has
 * anything to kill.
 */
namespace solvoVo
{
    using System.Collections.Generic;
    using System.Diagnostics;

    class AddRemoveSecondProc
    {
        /// <summary>
        /// Ids already claimed by any instance; an id leaves the list only when its owner kills
        /// that process.
        /// </summary>
        static List<int> IDProc = new List<int>();

        private string ProcName;

        static object IDProcObj = new object();

        /// <summary>
        /// -1 means this instance holds no claim.
        /// </summary>
        private int ID = -1;

        public AddRemoveSecondProc(string ProcName)
        {
            this.ProcName = ProcName;
        }

        public void AddId()
        {
            try
            {
                // An instance holds one claim at a time, so a repeat call keeps the existing one.
                if (ID != -1)
                {
                    return;
                }
                lock (IDProcObj)
                {
                    // Takes the first process with this name whose id is not in IDProc. If none
                    // runs, or every one is already taken, ID stays -1.
                    foreach (Process process in Process.GetProcessesByName(ProcName))
                    {
                        bool checkID = false;
                        foreach (int id in IDProc)
                        {
                            if (process.Id == id)
                            {
                                checkID = true;
                                break;
                            }
                        }
                        if (!checkID)
                        {
                            IDProc.Add(process.Id);// массив id помоек
                            ID = process.Id;
                            LogFile.Add("ID" + ProcName + "Proc" + " = " + ID);
                            break;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                LogFile.Add("Global.AddId" + ProcName, 1);
            }
        }

        public void RemoveProc()
        {
            try
            {
                lock (IDProcObj)
                {
                    foreach (Process process in Process.GetProcessesByName(ProcName))
                    {
                        // Kills only the process this instance recorded. If that process has
                        // already exited, nothing matches, and both ID and its IDProc entry stay
                        // as they were.
                        if (process.Id == ID)
                        {
                            process.Kill();
                            IDProc.Remove(process.Id);
                            ID = -1;
                            break;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                LogFile.Add("Global.Remove" + ProcName + "Proc", 1);
            }
        }
    }
}
