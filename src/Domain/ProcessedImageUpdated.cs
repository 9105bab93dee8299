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
               // Waits only when the queue is empty and then counts again, because a Set can be
               // left over from an image that an earlier pass already took.
               if (cnt == 0) { _event.WaitOne(); continue; }
               _event.Reset();

               ProcessedImage image;
               lock (_sync) { image = _images.Dequeue(); }

               try
               {
                  image.InitializeSmallImage();
               }
               catch (Exception ex)
               {
                  // One image that fails is logged and skipped; the loop goes on with the next.
                  Logger.Log(ex);
               }
            }
         }
         catch (ThreadAbortException)
         {
         }
         catch (Exception ex)
         {
            // A failure outside one image's thumbnail ends the loop for good.
            Logger.Log(ex);
         }
      }
   }
}
