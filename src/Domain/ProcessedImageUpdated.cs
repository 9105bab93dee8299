namespace NorreZo.Domain
{
   using System;
   using System.Collections.Generic;
   using System.Threading;
   using Utils.Logging;

   /// <summary>
   /// One background STA thread builds thumbnails in the order images were queued; STA is needed
   /// for the WPF imaging calls.
   /// </summary>
   internal static class ProcessedImageUpdated
   {
      private static readonly Queue<ProcessedImage> _images = new Queue<ProcessedImage>();
      private static readonly object _sync = new object();
      private static readonly AutoResetEvent _event = new AutoResetEvent(false);

      static ProcessedImageUpdated()
      {
         var thread = new Thread(OnWork);
         thread.SetApartmentState(ApartmentState.STA);
         thread.IsBackground = true;
         thread.Start();
      }

      internal static void Add(ProcessedImage image)
      {
         lock (_sync)
         {
            _images.Enqueue(image);
         }
         _event.Set();
      }

      private static void OnWork()
      {
         try
         {
            while (true)
            {
               int cnt;
               lock (_sync) { cnt = _images.Count; }
               // Waits only when the queue is empty; the single consumer means a nonzero count
               // still holds at Dequeue.
               if (cnt == 0) { _event.WaitOne(); }
               _event.Reset();

               ProcessedImage image;
               lock (_sync) { image = _images.Dequeue(); }

               image.InitializeSmallImage();
            }
         }
         catch (ThreadAbortException)
         {
         }
         catch (Exception ex)
         {
            // Any other failure ends the loop for good, so images queued later never get a
            // thumbnail.
            Logger.Log(ex);
         }
      }
   }
}
