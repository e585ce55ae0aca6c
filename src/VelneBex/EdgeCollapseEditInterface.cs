/*
 * Puts the viewer into an edit mode that has no native object of its own and listens to mouse
 * move, mouse up and key up events; releasing Escape ends the mode. The constructor subscribes the
 * three handlers. ReleaseHandlers unsubscribes them and disposes the arrow and hint markers, which
 * are held only through weak references so the viewer can drop them first. Both disposal paths run
 * ReleaseHandlers before the base disposal. Because ReleaseHandlers clears its fields, it can run
 * more than once.
 */
using System;

namespace VelneBex
{
    public partial class EdgeCollapseEditInterface : BasicEditInterface
    {
        protected WeakReference<ArrowObject> m_arrow;
        protected WeakReference<TextObject> m_hint;

        public unsafe EdgeCollapseEditInterface(Viewer viewer) : base(viewer, null)
        {
            m_arrow = null;
            m_hint = null;

            // If subscribing or setting the flag throws, the finally block disposes the half-built
            // base object before the exception leaves the constructor.
            bool noErros = false;
            try {

                if (viewer != null) {
                    viewer.OnMouseMoveOverObject += viewer_OnMouseMoveOverObject;      
                    viewer.OnMouseUpObject += viewer_OnMouseUpObject;
                    viewer.OnViewerKeyUp += viewer_OnViewerKeyUp;
                }

                //disable serialization of this object
                SerializationDisabled = true;
                noErros = true;
            } finally {
                if (!noErros)
                    base.Dispose(true);
            }
        }




        private void finalize_object()
        {
            ReleaseHandlers();
        }

        /// <summary>
        /// Method pops up a hint in view direction
        /// </summary>
        /// <param name="position"></param>
        public void ShowHint(Vec3 position)
        {

            if(Viewer != null)
            {
                WeakReference<TextObject> tmp1 = m_hint;
                TextObject ptmp1 = null;
                // A hint still alive from an earlier call is disposed before the new one replaces
                // it in m_hint.
                if (tmp1 != null) { if (tmp1.TryGetTarget(out ptmp1)) { if (ptmp1 != null) ptmp1.Dispose(); } }


                CPlane vplane = Viewer.ViewPlane;
                // The hint sits on the line of sight from ViewPosition, scaled by position's
                // unsigned distance to the view plane; for example, a distance of 30 gives
                // ViewPosition + 30 * ViewDirection.
                double t = Math.Abs(vplane.distanceTo(position));

                Vec3 vhint = Viewer.ViewDirection * t;
                Vec3 hintpose = Viewer.ViewPosition + vhint;


                // Dividing by ZoomFactor scales the text with the zoom: 0.075 at zoom 1, 0.0375 at
                // zoom 2.
                ptmp1 = Viewer.AddTextMarker(hintpose, "Press ESC when done", 0.075 / Viewer.ZoomFactor, System.Drawing.Color.White);
                ptmp1.VerticalAlignment = 0.5;
                ptmp1.HorizontalAlignment = 0.5;
                ptmp1.DrawInOverlay = true;
                ptmp1.SerializationDisabled = true;
                ptmp1.CastShadow = true;
                // The viewer removes the hint by itself after 5000 ms; the weak reference lets
                // ReleaseHandlers dispose it only if it still exists.
                ptmp1.NumberOfMillisecondsUntilObjectIsRemovedFromViewer = 5000;
                m_hint = new WeakReference<TextObject>(ptmp1);
            }
        }



        
        private void ReleaseHandlers()
        {
            if (Viewer != null)
            {
                Viewer.OnMouseMoveOverObject -= viewer_OnMouseMoveOverObject;      
                Viewer.OnMouseUpObject -= viewer_OnMouseUpObject;
                Viewer.OnViewerKeyUp -= viewer_OnViewerKeyUp;
            }

            WeakReference<ArrowObject> parrow = m_arrow;
            
            if (parrow != null)
            {
                ArrowObject tmparrow = null;
                if (parrow.TryGetTarget (out tmparrow))
                {
                    if (tmparrow != null)
                        tmparrow.Dispose();
                } 
            }
            m_arrow = null;

            WeakReference<TextObject> phint = m_hint;
            if (phint != null)
            {
                TextObject tmphint = null;
                if (phint.TryGetTarget(out tmphint))
                {
                    if (tmphint != null)
                        tmphint.Dispose();
                }
            }
            m_hint = null;
        }

        protected void viewer_OnViewerKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only a released Escape key ends the edit mode, and it does so by disposing this
            // object.
            if (e != null && e.KeyCode == System.Windows.Forms.Keys.Escape && this != null)
            {
                Dispose();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Both branches release handlers and markers first, and the finally blocks still run the
        /// base disposal if that release throws.
        /// </summary>
        protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseHandlers();
				}
				finally
				{
					base.Dispose (true);
				}
			}
			else
			{
				try
				{
					ReleaseHandlers();
				}
				finally
				{
					base.Dispose (false);
				}
				
			}
		}
    }
}
