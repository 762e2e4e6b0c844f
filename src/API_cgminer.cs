/*
 * Polls a cgminer instance on the local machine over its TCP API from a background thread and
 * hands each reply to a callback. The constructor stores four callbacks, picks a port and calls
 * process, which starts a loop. Once a second the loop opens a new socket, sends either the devs
 * query or a queued gpuintensity change, reads the reply and closes the socket. ChangeIntensity
 * queues a change by setting CommandCgminer under ForLock, the lock each poll pass holds, so the
 * change runs on the next pass and the command then falls back to the query. StopAll clears the
 * running flag, closes the socket and aborts the thread.
 */
namespace solvoVo
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    class API_cgminer
    {
        /// <summary>
        /// Shared by all instances: each constructor adds its current value to the base port and
        /// then increments it, so the first instance uses Global.PortForAPI_Cg, the second that
        /// plus 1, and so on.
        /// </summary>
        static int portOffset = 0;

        private int Port = Global.PortForAPI_Cg;

        /// <summary>
        /// Guards CommandCgminer between the poll thread and ChangeIntensity. A whole poll pass
        /// runs inside it, network calls included, so ChangeIntensity may wait up to one pass.
        /// </summary>
        private object ForLock = new object();

        private TcpListener socket;

        /// <summary>
        /// Socket for the command in progress. SendToSocket closes the old one before opening a new
        /// one, so an instance has at most one open connection at a time.
        /// </summary>
        private Socket sock;

        /// <summary>
        /// Receives each devs reply as text. It is filled through the eventShowData accessor, and
        /// the three handler fields below are filled the same way.
        /// </summary>
        private Global.ForShowCgminerData showDataHandler;

        // флаг, означающий то, что процесс запущен
        private volatile bool client_running;

        // главный поток, будет содержать в себе код, который работает постоянно
        private Thread thMain;

        private bool IsGetCountFPGA = false;

        private Global.ForZeroCounterToRestart zeroCounterHandler;
        private Global.ForShowFPGACount showFPGACountHandler;
        private Global.StartStopBT_ClickDeleg startStopClickHandler;

        /// <summary>
        /// Counts failed poll passes, but only while Global.OnlyNvidiaAndNosSettings or
        /// Global.NoVideoCardInsystem is set; nothing in this class resets it.
        /// </summary>
        private int countError = 0;

        /// <summary>
        /// Only compared by member name here, so the numeric values of the two members have no
        /// effect in this class.
        /// </summary>
        enum CommandCgminerEnum
        {
            summary,
            gpuintensity = 2
        }

        /// <summary>
        /// Next action of the poll loop: summary sends the devs query, and gpuintensity applies the
        /// values from ChangeIntensity. A successful pass and StopAll both set it back to summary.
        /// </summary>
        private CommandCgminerEnum CommandCgminer;

        /// <summary>
        /// Card index for a single change. When AllVideo is true it is instead the number of cards,
        /// and indices 0 to NumberVideo-1 are changed. Written by ChangeIntensity, read by the poll
        /// loop.
        /// </summary>
        private int NumberVideo = 0;
        private int Intens = 0;
        private bool AllVideo = false;

        /// <summary>
        /// Subscribes the four callbacks, picks the port and calls process, so polling starts as
        /// soon as the object is built.
        /// </summary>
        public API_cgminer(Global.ForShowCgminerData deleg, Global.ForZeroCounterToRestart delegZero, Global.ForShowFPGACount delegFPGA, Global.StartStopBT_ClickDeleg delegClick)
        {
            this.eventShowData += deleg;
            this.eventZeroCounter += delegZero;
            this.eventShowFPGACount += delegFPGA;
            this.eventStartStopBT_ClickDeleg += delegClick;
            // Example: if two instances were built before this one, portOffset is 2 here and Port
            // becomes the base port plus 2.
            Port += portOffset;
            portOffset++;
            CommandCgminer = CommandCgminerEnum.summary;
            process();
        }

        // закрытие всех объектов
        private void closeAll()
        {
            // Closing the socket also makes a Receive blocked on it in the poll thread fail, and
            // the loop's catch absorbs that. Setting the field to null makes repeat calls do
            // nothing.
            if (sock != null)
            {
                sock.Close();
                // приравнаем его к null
                sock = null;
            }
        }

        // прерывает работу всех потоков
        public void StopAll()
        {
            // Clearing client_running first ends the loop after the current pass. Resetting the
            // command drops a queued intensity change. Closing the socket unblocks a pending
            // Receive, and Abort then Join waits for the thread to end. Every exception here is
            // swallowed, so a second call returns quietly.
            try
            {
                IsGetCountFPGA = false;
                client_running = false; // больше не работает

                CommandCgminer = CommandCgminerEnum.summary;
                closeAll(); // закрываем объекты

                if (thMain != null)
                {
                    // прервём поток
                    thMain.Abort();
                    // дожидаемся прерывания
                    thMain.Join();
                }
            }
            catch (System.Exception)
            {
            }
        }

        // основной метод
        public void process()
        {
            // Sets client_running before the thread starts, so the loop condition is true on its
            // first check. Only an IOException from creating or starting the thread is caught
            // here; errors inside the loop are caught on each pass.
            try
            {
                // устанавливаем, что процесс работает
                client_running = true;

                // инициализуруем класс Thread, который будет создавать новый поток, в него мы будем передавать код, который должен выполняться в бесконечном цикле
                // мы обязательно должны указывать делегат ThreadStart, 
                thMain = new Thread(delegate()
                {
                    // бесконечный цикл
                    while (client_running)
                    {
                        try
                        {
                            Thread.Sleep(1000); // outside the lock, so ChangeIntensity gets it between polls
                            // Held for the whole pass so ChangeIntensity cannot switch the command
                            // between sending and reading.
                            lock (ForLock)
                            {
                                // чтение из сервера
                                if (CommandCgminer == CommandCgminerEnum.summary)
                                {
                                    SendToSocket("devs");
                                }
                                else if (CommandCgminer == CommandCgminerEnum.gpuintensity)
                                {
                                    // For all cards, each index gets its own connection through
                                    // CgminerChangeIntens; for example, NumberVideo 3 sends
                                    // changes for cards 0, 1 and 2.
                                    if (AllVideo)
                                    {
                                        for (int i = 0; i < NumberVideo; i++)
                                        {
                                            CgminerChangeIntens(i, Intens);
                                        }
                                    }
                                    else
                                    {
                                        CgminerChangeIntens(NumberVideo, Intens);
                                    }
                                }

                                // Stays empty on an intensity pass, because those replies are read
                                // inside CgminerChangeIntens and nothing is passed to
                                // showDataHandler.
                                String line = "";

                                if (CommandCgminer == CommandCgminerEnum.summary)
                                {
                                    // Each Receive writes after the bytes already received, so the
                                    // parts join in order. A reply is limited to the size of this
                                    // 20000-byte buffer.
                                    byte[] buf = new byte[20000];
                                    int count, received = 0;
                                    // cgminer closes the connection after the whole reply, which may come in several parts
                                    while ((count = sock.Receive(buf, received, buf.Length - received, SocketFlags.None)) > 0)
                                        received += count;

                                    // Decodes only the received bytes, so the unused tail of the
                                    // buffer never enters the text.
                                    line = new UTF8Encoding().GetString(buf, 0, received);
                                }

                                if (CommandCgminer == CommandCgminerEnum.summary)
                                {
                                    showDataHandler(line);
                                }

                                // Reached only if the pass threw nothing. A failed pass skips this
                                // reset, so the next pass repeats the same command, and its
                                // SendToSocket closes any socket left open.
                                CommandCgminer = CommandCgminerEnum.summary;
                                closeAll(); // закрываем объекты
                                // Reports every completed pass, whether it was a query or an
                                // intensity change; the argument is always true here.
                                zeroCounterHandler(true);
                            }
                        }
                        catch (Exception ex)
                        {
                            string message = ex.Message;
                            // Failures are counted only under these two global flags. Otherwise
                            // the exception is dropped and the loop tries again a second later.
                            if (Global.OnlyNvidiaAndNosSettings || Global.NoVideoCardInsystem)
                            {
                                countError++;
                                // The counter only grows, so this equality holds once: the
                                // start/stop callback fires on the twentieth counted failure and
                                // not again.
                                if (countError == 20)
                                {
                                    startStopClickHandler();
                                }
                            }
                        }
                    }
                });
                // запускаем поток
                thMain.Start();
            }
            catch (System.IO.IOException)
            {
                // закрываем все объекты
                closeAll();
                return;
            }
        }

        

        // посылаем команду серверу
        private void SendToSocket(string command)
        {
            // Every command uses a fresh connection, so the previous socket is closed first. The
            // target is the per-instance Port chosen in the constructor, and the command is sent
            // as UTF-8 bytes with nothing appended.
            closeAll(); // the previous command's socket
            sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            sock.Connect(new IPEndPoint(IPAddress.Parse("127.0.0.1"), Port));
            sock.Send(new UTF8Encoding().GetBytes(command));
        }

        private void WorkWithFPGACount(string str)
        {
            string[] arrayStr = str.Replace("\0", "").Replace("|", "").Split(new string[] { "Count=" }, StringSplitOptions.RemoveEmptyEntries);
            int count = 0;
            try
            {
                count = Int32.Parse(arrayStr[1]);
            }
            catch (System.Exception)
            {
                count = 0;
            }

            showFPGACountHandler(count);
        }

        /// <summary>
        /// Sends the gpuintensity command with the card and value joined by a comma; for example,
        /// card 1 and intensity 9 give gpuintensity|1,9. A single Receive of up to 1000 bytes waits
        /// for the reply before the next card's command.
        /// </summary>
        private void CgminerChangeIntens(int numberVideo, int intens)
        {
            SendToSocket("gpuintensity" + "|" + numberVideo + "," + intens);

            byte[] buf = new byte[1000];
            sock.Receive(buf);

            var line = new UTF8Encoding().GetString(buf);

            line = line ?? "";
        }

        /// <summary>
        /// Stores the target values, then sets the command under ForLock. The call therefore blocks
        /// while a poll pass runs, and the change is sent on the following pass, about a second
        /// later. A second call before then overwrites the pending values.
        /// </summary>
        public void ChangeIntensity(int numberVideo, int intens, bool allVideo = false)
        {
            NumberVideo = numberVideo;
            Intens = intens;
            AllVideo = allVideo;
            lock (ForLock)
            {
                CommandCgminer = CommandCgminerEnum.gpuintensity;
            }
        }

        #region Event

        // событие для получения строки, сервер ловит строки по 1000 символов и как только буфер заполнен или в строке есть \n, то сработает событие для отображения только полученной строки
        private event Global.ForShowCgminerData eventShowData
        {
            // Subscribes without a lock. It reads the current handler, builds the combined
            // delegate and swaps it in with CompareExchange only if the field still holds the
            // value it read. If another thread changed the field in between, the loop retries with
            // the newer value, so no subscription is lost.
            add
            {
                Global.ForShowCgminerData NewHandler = showDataHandler;
                Global.ForShowCgminerData PrevHandler;
                do
                {
                    PrevHandler = NewHandler;
                    Global.ForShowCgminerData NewHandler2 = (Global.ForShowCgminerData)System.Delegate.Combine(PrevHandler, value);
                    NewHandler = System.Threading.Interlocked.CompareExchange<Global.ForShowCgminerData>(ref showDataHandler, NewHandler2, PrevHandler);
                } while ((object)NewHandler != (object)PrevHandler);
            }
            // Same retry loop as add but with Delegate.Remove; removing a handler that is not
            // subscribed leaves the field unchanged.
            remove
            {
                Global.ForShowCgminerData NewHandler = showDataHandler;
                Global.ForShowCgminerData PrevHandler;
                do
                {
                    PrevHandler = NewHandler;
                    Global.ForShowCgminerData NewHandler2 = (Global.ForShowCgminerData)System.Delegate.Remove(PrevHandler, value);
                    NewHandler = System.Threading.Interlocked.CompareExchange<Global.ForShowCgminerData>(ref showDataHandler, NewHandler2, PrevHandler);
                } while ((object)NewHandler != (object)PrevHandler);
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern as eventShowData, applied to zeroCounterHandler; the two
        /// accessors below follow it for their own fields.
        /// </summary>
        private event Global.ForZeroCounterToRestart eventZeroCounter
        {
            add
            {
                Global.ForZeroCounterToRestart NewHandler = zeroCounterHandler;
                Global.ForZeroCounterToRestart PrevHandler;
                do
                {
                    PrevHandler = NewHandler;
                    Global.ForZeroCounterToRestart NewHandler2 = (Global.ForZeroCounterToRestart)System.Delegate.Combine(PrevHandler, value);
                    NewHandler = System.Threading.Interlocked.CompareExchange<Global.ForZeroCounterToRestart>(ref zeroCounterHandler, NewHandler2, PrevHandler);
                } while ((object)NewHandler != (object)PrevHandler);
            }
            remove
            {
                Global.ForZeroCounterToRestart NewHandler = zeroCounterHandler;
                Global.ForZeroCounterToRestart PrevHandler;
                do
                {
                    PrevHandler = NewHandler;
                    Global.ForZeroCounterToRestart NewHandler2 = (Global.ForZeroCounterToRestart)System.Delegate.Remove(PrevHandler, value);
                    NewHandler = System.Threading.Interlocked.CompareExchange<Global.ForZeroCounterToRestart>(ref zeroCounterHandler, NewHandler2, PrevHandler);
                } while ((object)NewHandler != (object)PrevHandler);
            }
        }

        private event Global.ForShowFPGACount eventShowFPGACount
        {
            add
            {
                Global.ForShowFPGACount NewHandler = showFPGACountHandler;
                Global.ForShowFPGACount PrevHandler;
                do
                {
                    PrevHandler = NewHandler;
                    Global.ForShowFPGACount NewHandler2 = (Global.ForShowFPGACount)System.Delegate.Combine(PrevHandler, value);
                    NewHandler = System.Threading.Interlocked.CompareExchange<Global.ForShowFPGACount>(ref showFPGACountHandler, NewHandler2, PrevHandler);
                } while ((object)NewHandler != (object)PrevHandler);
            }
            remove
            {
                Global.ForShowFPGACount NewHandler = showFPGACountHandler;
                Global.ForShowFPGACount PrevHandler;
                do
                {
                    PrevHandler = NewHandler;
                    Global.ForShowFPGACount NewHandler2 = (Global.ForShowFPGACount)System.Delegate.Remove(PrevHandler, value);
                    NewHandler = System.Threading.Interlocked.CompareExchange<Global.ForShowFPGACount>(ref showFPGACountHandler, NewHandler2, PrevHandler);
                } while ((object)NewHandler != (object)PrevHandler);
            }
        }

        private event Global.StartStopBT_ClickDeleg eventStartStopBT_ClickDeleg
        {
            add
            {
                Global.StartStopBT_ClickDeleg NewHandler = startStopClickHandler;
                Global.StartStopBT_ClickDeleg PrevHandler;
                do
                {
                    PrevHandler = NewHandler;
                    Global.StartStopBT_ClickDeleg NewHandler2 = (Global.StartStopBT_ClickDeleg)System.Delegate.Combine(PrevHandler, value);
                    NewHandler = System.Threading.Interlocked.CompareExchange<Global.StartStopBT_ClickDeleg>(ref startStopClickHandler, NewHandler2, PrevHandler);
                } while ((object)NewHandler != (object)PrevHandler);
            }
            remove
            {
                Global.StartStopBT_ClickDeleg NewHandler = startStopClickHandler;
                Global.StartStopBT_ClickDeleg PrevHandler;
                do
                {
                    PrevHandler = NewHandler;
                    Global.StartStopBT_ClickDeleg NewHandler2 = (Global.StartStopBT_ClickDeleg)System.Delegate.Remove(PrevHandler, value);
                    NewHandler = System.Threading.Interlocked.CompareExchange<Global.StartStopBT_ClickDeleg>(ref startStopClickHandler, NewHandler2, PrevHandler);
                } while ((object)NewHandler != (object)PrevHandler);
            }
        }

        #endregion
    }
}
