using System.Collections;
using UnityEngine;

namespace MultiThread
{
    public static class MonoBehaviourExtension
    {
        /// <summary>
        /// Starts the routine off the main thread; the task tells its state.
        /// </summary>
        public static AsyncTask StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
        {
            AsyncTask task = new AsyncTask(routine);
            task.Start();
            return task;
        }
    }
}
