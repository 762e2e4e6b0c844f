using System.Collections.Generic;

namespace solvoVo
{
    public class WorkerInSummary
    {
        public string Name { get; set; }
        public string ButtonContent { get; set; }
        public double HashDoub { get; set; }
        public string Share_Stale { get; set; }
        public ulong Accepted { get; set; }
        public ulong Rejected { get; set; }
        public double Balance { get; set; }
        public bool IsAutoStart { get; set; }
    }

    // The rows of all workers, shared by their tabs and the main window's summary
    public static class WorkWithSummaryList
    {
        private static List<WorkerInSummary> AllWorkers = new List<WorkerInSummary>();

        private static object forLock = new object();

        public static int AddInListAndReturnLastIndex(WorkerInSummary worker)
        {
            lock (forLock)
            {
                AllWorkers.Add(worker);
                return AllWorkers.Count - 1;
            }
        }

        public static List<WorkerInSummary> Read()
        {
            lock (forLock)
                return new List<WorkerInSummary>(AllWorkers);
        }

        public static void ChangeInList(WorkerInSummary worker, string name)
        {
            lock (forLock)
            {
                int i = AllWorkers.FindIndex(w => w.Name == name);
                if (i == -1)
                    return;
                worker.Name = name;
                worker.Balance = AllWorkers[i].Balance;
                AllWorkers[i] = worker;
            }
        }

        public static void CheckAutoStart(int index, bool on)
        {
            lock (forLock)
                AllWorkers[index].IsAutoStart = on;
        }

        public static void AddBalance(int index, double balance)
        {
            lock (forLock)
                AllWorkers[index].Balance = balance;
        }

        public static void Clear()
        {
            lock (forLock)
                AllWorkers.Clear();
        }
    }
}
