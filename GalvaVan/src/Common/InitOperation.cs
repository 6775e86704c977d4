/*
 * Runs a caller-supplied action on a BackgroundWorker thread and reports how it ended. Start keeps
 * the action in a field and starts the worker. The worker body runs the action and records either
 * success or the exception message. When the worker finishes, the Complete event is raised.
 * Handlers of Complete read Completed and ErrorDescription to learn the result.
 */
using System;
using System.ComponentModel;

namespace GalvaVan.Common
{
    public class InitOperation
    {
        private bool completed;
        private string errorDescription;

        /// <summary>
        /// 完了通知
        /// </summary>
        public event EventHandler Complete;

        /// <summary>
        /// 完了フラグ
        /// </summary>
        public bool Completed { get { return this.completed; } }

        /// <summary>
        /// エラー内容
        /// </summary>
        public string ErrorDescription { get { return this.errorDescription; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InitOperation()
        {
            completed = false;
            errorDescription = string.Empty;
        }

        /// <summary>
        /// 初期化開始
        /// </summary>
        public void Start(Action ac)
        {
            // Kept in a field because worker_DoWork takes no arguments and reads the action from
            // here when the worker thread runs.
            action = ac;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exceptions are caught inside worker_DoWork, so this runs after both success and
            // failure; subscribers must check Completed to tell them apart.
            OnComplete(EventArgs.Empty);
        }

        protected virtual void OnComplete(EventArgs eventArgs)
        {
            if (Complete != null)
            {
                Complete(this, eventArgs);
            }
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                action();

                completed = true;
            }
            catch (Exception ex)
            {
                completed = false;
                // Only the message is kept. A later successful run does not reset it to empty.
                errorDescription = ex.Message;
            }
        }

        Action action;
    }
}
