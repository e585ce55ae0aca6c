using System;
using System.Threading;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using MelsaRen;

namespace VelneBex
{
   namespace Animation
   {
      // ---------------------------------------------------------------------------------------------------
      public partial class Player : IDisposable
      {
         // A player has a a set of animations and can render them
         // to the screen.
         
         private readonly List <Animation> _animations = new List<Animation>();
         /// <summary>
         /// When set, each animation that finishes in RenderFrames has Clear() called on it before
         /// it leaves the queue.
         /// </summary>
         private bool _destroyAnimationOnFinish;
         /// <summary>
         /// When set, a finished animation stays at the head of the queue and restarts, so the
         /// queue never drains on its own.
         /// </summary>
         private bool _loop;
         
         // Playback on/off
         private bool _playing;
         private bool _paused;

         // Where the player is at in the animation
         private int _playTime;
         /// <summary>
         /// Timestamp of the last frame rendered; RenderFrames and FramesAt measure elapsed time
         /// from it.
         /// </summary>
         private ulong _lastFrameTime;
         /// <summary>
         /// Set by Play: the next RenderFrames takes its time as _lastFrameTime instead of
         /// advancing.
         /// </summary>
         private bool _clockStartPending;

         private Viewer _viewer;
      
         // Constructor
         public Player()
         {
            _destroyAnimationOnFinish = false;
            _playing = false;
            _paused = false;
            _loop = false;
         }
         
         // Pause/stop/enqueue/render
         /// <summary>
         /// A paused player does not count as playing, which is what the viewer's
         /// AnimateContinue waits for (IsPaused and not IsPlaying) before it calls Play.
         /// </summary>
         public void Pause()
         {
            this._playing = false;
            this._paused = true;
         }

         /// <summary>
         /// Starts the head animation from its beginning, or resumes a paused one where it stopped.
         /// The frames follow the viewer's draw timer: it passes its clock to RenderFrames, and the
         /// first call after Play only takes that clock as the start, so neither the time before
         /// Play nor a pause is played. Calling Play while playing changes nothing.
         /// </summary>
         public void Play()
         {
            if (this._playing && !this._paused)
               return;

            if (!this._paused)
            {
               this._playTime = 0;
               if (!(this.AnimationCount() == 0))
                  this._animations[0].StartedPlaying(false);
            }

            this._playing = true;
            this._paused = false;
            this._clockStartPending = true;
         }

         /// <summary>
         /// Does nothing unless playing or paused; only the head animation is told that playback stopped.
         /// </summary>
         public void Stop()
         {
            if (this._playing || this._paused)
            {
               this._playing = false;
               this._paused = false;

               if (!(this.AnimationCount() == 0))
                  this._animations[0].StartedPlaying(false);
            }
         }

         public void Enqueue(Animation animation)
         {
            this._animations.Add(animation);
         }

         public bool IsPaused()
         {
            return this._paused;
         }

         public bool IsPlaying()
         {
            return this._playing;
         }

         public bool IsEmpty()
         {
            return (this.AnimationCount() == 0);
         }

         /// <summary>
         /// Stops first so the head animation gets its stop notice before the queue is emptied.
         /// </summary>
         public void Clear(bool destroyAnimations)
         {
            this.Stop();

            if (destroyAnimations)
            {
               foreach (Animation animation in this._animations)
               {
                  animation.Clear();
               }
            }

            this._animations.Clear();
         }

         public int AnimationCount()
         {
            return this._animations.Count;
         }

         /// <summary>
         /// Advances play time by the elapsed time and retires every head animation whose duration
         /// has been passed, carrying the leftover time into the next one.
         /// </summary>
         public void RenderFrames(ulong time)
         {
            if (this._playing)
            {
               if (!this._paused)
               {
                  if (this._clockStartPending)
                  {
                     this._lastFrameTime = time;
                     this._clockStartPending = false;
                  }
                  // Capped at 100 ms so a long stall jumps the playback forward by at most 100 ms
                  // instead of skipping whole animations.
                  int deltaTime = (int)(time - this._lastFrameTime);

                  if (deltaTime > 100)
                     deltaTime = 100;

                  this._playTime += deltaTime;
                  this._lastFrameTime = time;

                  // Loops because one large step can finish several short animations; e.g. play
                  // time 250 with durations 100 and 120 retires both and leaves 30 for the third.
                  for (; !(this.AnimationCount() == 0); )
                  {
                     // An animation with zero or negative duration finishes on the first pass, and
                     // with Loop on it is retired once per call.
                     int duration = this._animations[0].GetMaxDuration();
                     if (duration > this._playTime)
                        break;

                     // The end frames are drawn before the finish notice so the animation is left
                     // at its final pose.
                     this._animations[0].RenderEndFrames();
                     this._animations[0].FinishedPlaying(false);
                     // Keeps the overshoot so timing stays continuous across animations rather
                     // than resetting to zero.
                     this._playTime -= duration;

                     if (this._destroyAnimationOnFinish)
                        this._animations[0].Clear();

                     if (!this._loop)
                        this._animations.RemoveAt(0);

                     if (!(this.AnimationCount() == 0))
                        this._animations[0].StartedPlaying(false);

                     if (this._loop && duration <= 0)
                        break;
                  }

                  if (!(this.AnimationCount() == 0))
                     this._animations[0].RenderFrames(this._playTime);

                  // Playback stops by itself once the queue runs dry.
                  if (this.AnimationCount() == 0)
                     this.Stop();
               }
            }
         }

         /// <summary>
         /// Previews frames at a given time without advancing state; returns null when the queue is
         /// empty.
         /// </summary>
         public FrameSet FramesAt(ulong time)
         {
            if (this.AnimationCount() == 0)
               return null;

            Animation currAnimation = this._animations[0];
            // Adds the time since the last rendered frame to the stored play time; this delta is
            // not capped at 100 like the one in RenderFrames.
            int animationTime = (this._clockStartPending ? 0 : (int)(time - this._lastFrameTime)) + this._playTime;
            return currAnimation.FramesAt(animationTime);
         }

         public FrameSet FramesAtEnd()
         {
            if (this.AnimationCount() == 0)
               return null;

            return this._animations[0].FramesAtEnd();
         }

         public Animation GetAnimation(int index)
         {
            return this._animations[index];
         }

         public bool DestroyAnimationOnFinish
         {
            get
            {
               return this._destroyAnimationOnFinish ;
            }
            set
            {
               this._destroyAnimationOnFinish = value ;
            }
         }
         
         public bool Loop
         {
            get
            {
               return this._loop ;
            }
            set
            {
               this._loop = value ;
            }
         }

         /// <summary>
         /// Setting the position while not playing starts playback in a paused state, so the new
         /// position is shown but not advanced.
         /// </summary>
         public int Position
         {
            get
            {
               return this._playTime;
            }
            set
            {
               if (!this._playing)
               {
                  this.Play();
                  this._paused = true;
               }

               this._playTime = value;
            }
         }

         /// <summary>
         /// Sums the durations of all queued animations against a play time measured only within
         /// the head animation, and never returns less than 0.
         /// </summary>
         public int MilliSecondsRemaining
         {
            get
            {
               int totalTime = 0;

               foreach (Animation animation in this._animations)
               {
                  totalTime += animation.GetMaxDuration();
               }

               int currTime = this._playTime;

               if (currTime >= totalTime)
                  return 0;

               return totalTime - currTime;
            }
         }// End Milliseconds Remaining - Read

         /// <summary>
         /// Returns how many animations accepted the matrix.
         /// </summary>
         public int PremultiplyViewMatrixToAll(Matrix4 viewMatToPremultiply)
         {
            int cnt = 0;

            foreach (Animation animation in this._animations)
            {
               if (animation.PremultiplyViewMatrix(viewMatToPremultiply))
                  ++cnt;
            }

            return cnt;
         }// End of PremultiplyViewMatrixToAll()

         // Call backs
         private void ViewerDestructionCallBack()
         {
            this.Stop();
            if (this._viewer != null)
               this._viewer.OnAnimationPlayerFrame -= this.RenderFrames;
         }


         #region IDisposable Member
         /// <summary>
         /// Stops playback and detaches from the viewer's frame event so the viewer no longer calls
         /// RenderFrames.
         /// </summary>
         protected virtual void Dispose(bool disposing)
         {
            if (disposing)
            {
               this.ViewerDestructionCallBack();
            }
         }// Dispose

        public void Dispose()
        {
          this.Dispose(true);
          GC.SuppressFinalize(this);
         }// Dispose
         #endregion
      }// End of class Player      
   };// end namespace Animation
};// end namespace VelneBex


/// <summary>
/// Carries a thread delegate, its argument and any exception it raised back to the caller.
/// </summary>
internal class VelneBex_RunThreadBlock_Handler_Managed
{
   public object arg;
   public System.Threading.ParameterizedThreadStart del;
   public System.Exception managed_exception_ptr;
      public VelneBex_RunThreadBlock_Handler_Managed(ParameterizedThreadStart del, object arg)
      {
         this.arg = arg;
         this.del = del;
      }
}// End of class RunThreadBlock_Handler_Managed
