/*
 * Ten reader threads and two writer threads loop forever over one static string, each access going
 * through a property that acquires a static lock shared by every instance, sleeps to make the
 * timing visible, and releases it. Readers and writers differ only in which accessor they call.
 */
using System;
using System.Threading;
using Wintellect.Threading.ResourceLocks;

namespace SharedRes
{
    class Shared
    {
        static string m_SharedRes = "";
        /// <summary>
        /// Static, so all reader and writer instances share this one lock.
        /// </summary>
        public static ResourceLock rlock = new OneManyResourceLock();
        public string SharedRes
        {
            get
            {
                rlock.WaitToRead();
                Console.Write("Чтение....");
                Thread.Sleep(100);
                Console.WriteLine("ok");
                rlock.DoneReading();
                return m_SharedRes;
            }
            set
            {
                // Writing takes exclusive ownership, so no reader runs during the 200 ms sleep.
                rlock.WaitToWrite();
                Console.Write("Запись.....");
                Thread.Sleep(200);
                m_SharedRes = value;
                Console.WriteLine("ok");
                rlock.DoneWriting();
                // Pausing after release gives waiting readers a turn before this writer loops
                // back.
                Thread.Sleep(200);
            }
        }
    }
    class SharedWriter : Shared
    {
        public void Write(string s)
        {
            base.SharedRes = s;
        }
        public void LoopWrite()
        {
            while (true)
            {
                Write("Записываемая строка");
            }
        }
    }
    class SharedReader : Shared
    {
        public string Read()
        {
            return base.SharedRes;
        }
        public void LoopRead()
        {
            while (true)
            {
                Read();
            }
        }
    }
    class Program
    {
        static void Main(string[] args)
        {
            for (int i = 0; i < 10; i++)
            {
                SharedReader r = new SharedReader();
                // These threads are foreground by default, so the process keeps running after Main
                // returns.
                new Thread(r.LoopRead).Start();
            }
            for (int i = 0; i < 2; i++)
            {
                SharedWriter w = new SharedWriter();
                new Thread(w.LoopWrite).Start();
            }
        }
    }
}
