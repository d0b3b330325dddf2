using System;
using System.Collections;
using System.Threading;

namespace MultiThread
{
    /// <summary>
    /// Runs a routine on its own background thread: each step runs at once, whatever it yields. The
    /// routine must not touch engine objects.
    /// </summary>
    public class AsyncTask
    {
        private IEnumerator routine;

        public TaskState State { get; private set; }

        public Exception Exception { get; private set; }

        public AsyncTask(IEnumerator routine)
        {
            this.routine = routine;
            State = TaskState.Init;
        }

        public void Start()
        {
            State = TaskState.Running;
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Run()
        {
            try
            {
                while (routine.MoveNext())
                {
                }
                State = TaskState.Done;
            }
            catch (Exception e)
            {
                Exception = e;
                State = TaskState.Error;
            }
        }
    }
}
