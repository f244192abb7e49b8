/*
 * Stand-in for the helper library's queue processors: up to a given number of worker threads take
 * items from one queue and hand each to OnDoWork, until the queue is empty or Stop is called.
 * MultiThreadedQueueProcessor<T> has a void OnDoWork and MultiThreadedQueueProcessor<T, R> one
 * that returns a result; both share the queue and thread code of MultiThreadedQueueProcessorBase.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GlobalHelper.HttpClient;

namespace GlobalHelper.MultiThreading
{
    public abstract class MultiThreadedQueueProcessorBase<T>
    {
        private readonly Queue<T> Queue = new Queue<T>();
        private int Workers;

        public IProgressStatus ProgressStatus { get; set; }

        /// <summary>
        /// True from StartProcessing until the last worker ends, or until Stop.
        /// </summary>
        public bool Running { get; private set; }

        /// <summary>
        /// The message of the last exception that escaped OnDoWork, or one a subclass sets.
        /// </summary>
        public string LastException { get; set; } = "";

        protected MultiThreadedQueueProcessorBase(IProgressStatus status)
        {
            ProgressStatus = status;
        }

        internal abstract void Process(T item);

        /// <summary>
        /// Queues the items and starts as many workers as maxThreads, or fewer when there are fewer
        /// items.
        /// </summary>
        public void StartProcessing(IEnumerable<T> items, int maxThreads)
        {
            lock (Queue)
            {
                Queue.Clear();
                AddToQueue(items);
                int threads = Math.Min(maxThreads, Queue.Count);
                if (threads <= 0)
                    return;
                LastException = "";
                Running = true;
                Workers += threads;
                if (ProgressStatus != null)
                    ProgressStatus.IsBusy = true;
                for (int i = 0; i < threads; i++)
                {
                    new Thread(Work) { IsBackground = true }.Start();
                }
            }
        }

        /// <summary>
        /// Adds items to the queue; the workers of a run going on take them too.
        /// </summary>
        public void AddToQueue(IEnumerable<T> items)
        {
            lock (Queue)
            {
                foreach (T item in items)
                    Queue.Enqueue(item);
            }
        }

        private void Work()
        {
            while (true)
            {
                T item;
                lock (Queue)
                {
                    if (!Running || Queue.Count == 0)
                    {
                        if (--Workers == 0)
                        {
                            Running = false;
                            if (ProgressStatus != null)
                                ProgressStatus.IsBusy = false;
                        }
                        return;
                    }
                    item = Queue.Dequeue();
                }
                try
                {
                    Process(item);
                }
                catch (Exception ex)
                {
                    LastException = ex.Message;
                }
            }
        }

        protected void OnNotify(string message)
        {
            if (ProgressStatus != null)
                ProgressStatus.StatusText = message;
        }

        /// <summary>
        /// Clears Running, so that workers take no further item, and aborts the requests in
        /// flight.
        /// </summary>
        public void Stop()
        {
            Running = false;
            WebMethods.StopAllRequests();
        }
    }

    public abstract class MultiThreadedQueueProcessor<T> : MultiThreadedQueueProcessorBase<T>
    {
        protected MultiThreadedQueueProcessor(IProgressStatus status) : base(status)
        {
        }

        internal override void Process(T item)
        {
            OnDoWork(item);
        }

        protected virtual void OnDoWork(T item)
        {
        }
    }

    public abstract class MultiThreadedQueueProcessor<T, R> : MultiThreadedQueueProcessorBase<T>
    {
        protected MultiThreadedQueueProcessor(IProgressStatus status) : base(status)
        {
        }

        internal override void Process(T item)
        {
            OnDoWork(item);
        }

        protected abstract R OnDoWork(T item);
    }
}
