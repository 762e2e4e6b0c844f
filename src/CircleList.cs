/*
 * Keeps the most recent lines, up to a fixed count, in a ring buffer and returns them oldest
 * first. All access goes through one lock, so adds and reads from different threads do not
 * interleave.
 */
namespace solvoVo
{
    class CircleList
    {
        private int size;
        private string[] AllLine;

        private int pointerBegin;
        private int pointerToAdd;

        private bool overSize;

        private object forLock = new object();

        public CircleList(int size)
        {
            this.size = size;
            pointerBegin = 0;
            pointerToAdd = 0;
            overSize = false;
            AllLine = new string[this.size];
        }

        public void AddInMas(string line)
        {
            lock (forLock)
            {

                // Lines that are empty after removing line breaks and trimming are dropped and
                // take no slot.
                if (line.Replace("\n", "").Replace("\r", "").Trim().Length == 0)
                {
                    return;
                }
                // Once the end is reached, writing wraps to slot 0, and overSize stays set from
                // then on to mark the buffer as full.
                if (pointerToAdd + 1 > size)
                {
                    overSize = true;
                    pointerToAdd = 0;
                }
                AllLine[pointerToAdd] = line; // вставили в соответствующую ячейку новую строку
                if (overSize)
                {
                    // When the buffer is full, the oldest line sits just after the newest one.
                    pointerBegin = pointerToAdd + 1; // указатель начала движется вперед
                }
                pointerToAdd++; // указатель для добавления новой строки движется вперед
            }
        }

        public string[] GetMass()
        {
            lock (forLock)
            {
                string[] retMas = new string[overSize ? size : pointerToAdd]; // создаём новое массива для возврата

                // Example with size 3 after adding A, B, C and D: slot 0 holds D and pointerBegin
                // is 1, so i runs 1, 2, then wraps to 0, giving B, C, D. The j check stops the
                // loop after size items.
                for (int i = overSize ? pointerBegin : 0, j = 0; i < (overSize ? size + 1 : pointerToAdd); i++, j++)
                {
                    if (j >= size)
                    {
                        break;
                    }

                    if (i >= size)
                    {
                        i = 0;
                    }

                    retMas[j] = AllLine[i];
                }
                return retMas;
            }
        }
    }
}
