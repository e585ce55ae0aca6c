/*
 * Two plain holders for parameters. The first carries a thread-start delegate with its list of
 * arguments, a handler, a limit on concurrent threads, a slot for an exception and a stop flag,
 * and Dispose drops its references. The second carries a delegate, its argument array, a handler
 * and a slot for the result.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using MelsaRen;

namespace VelneBex
{
   internal class __FilterMessageQueueLoop_Param : System.IDisposable
   {
      public System.Threading.ParameterizedThreadStart delegateToRun;
      public System.EventHandler callThisDelegateDuringFiltering;
      public System.Collections.Generic.List<object> threadArguments;
      public int maxNumberOfConcurrentThreads;
      public System.Exception exc;
      /// <summary>
      /// Volatile, so a write made on one thread is seen by reads on another without a lock.
      /// </summary>
      public volatile bool stopIt;
      #region IDisposable Member
      protected virtual void Dispose(bool disposing)
      {
         _Dispose();
      }

      /// <summary>
      /// Only the reference fields are set to null. The limit and the stop flag keep their values,
      /// and a second call does nothing more.
      /// </summary>
      private void _Dispose()
      {
         this.threadArguments = null;
         this.delegateToRun = null;
         this.callThisDelegateDuringFiltering	= null;
         this.exc = null;
      }
      public void Dispose()
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }// Dispose
      #endregion
   };

   internal class h_RunThisFunctionAvoidWindowsHangDetection
   {
      public System.Delegate functionToRun;
      public object[] args;
      public System.EventHandler callThisDelegateDuringFiltering;
      public object result;
   };

}// End of namespace VelneBex
