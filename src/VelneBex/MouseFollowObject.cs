/*
 * Makes a viewer object follow the mouse across the other objects in the scene. Activate enables
 * freeforming with the left button, stops the object from catching the mouse itself and subscribes
 * to the viewer's mouse-move event. Each move then shifts the object onto the point under the
 * cursor. Deactivate unsubscribes and restores the saved collider state. It can also reset the
 * object to the identity matrix while keeping the previous matrix for RestoreLastTransformation.
 * All of this goes through the viewer taken from the object once, in the constructor.
 */
using System;

namespace VelneBex
{
	public class MouseFollowObject : System.IDisposable
	{
        /// <summary>
        /// Viewer
        /// </summary>
        protected Viewer _scene;
        /// <summary>
        /// Object that folloes Mouse
        /// </summary>
        protected ViewerObject _vobj;

        /// <summary>
        /// Matrix saved by Reset(true); it is null when nothing is waiting to be restored and is
        /// cleared again once restored.
        /// </summary>
        protected Matrix4? _matrixOnReset;

        /// <summary>
        /// part must not be null, since its Viewer is read here.
        /// </summary>
        public MouseFollowObject(ViewerObject part)
        {
            _vobj = null;
            _matrixOnReset = null;
            _isActive = false;

            _vobj = part;
            _scene = part.Viewer;
            GC.KeepAlive(this);
        }

		private void delete_object()
		{
			Deactivate();
						
		}


		private void _MouseFollowObject()
		{
			Deactivate();
		}


        protected bool _isActive;
        public bool IsActive
        {
            get {return _isActive;}
            set
            {
                if (value)
                    Activate();
                else
                    Deactivate();
            }
        }


        /// <summary>
        /// The collider state the object had before activation, which Deactivate puts back.
        /// </summary>
        protected MouseColliderState _mouseColliderStateBackup;


        public virtual bool Activate(bool restoreLastTransformation)
        {
            ViewerObject tmp_vobj = _vobj;
			if (tmp_vobj != null && !tmp_vobj.IsDisposedViewerObject)
			{
				_vobj.FreeformingAllowed = true;
            _scene.FreeformButtons = ViewerMouseButtons.MouseButtonLeft;

            _vobj.Visible = true;
            // The backup is taken only on the first activation, so a second Activate does not save
            // the Never set just below and lose the real state.
            if (!_isActive)
                _mouseColliderStateBackup = _vobj.IsMouseCollider;
            // Never keeps the follower out of cursor hits, so the mouse finds the objects beneath
            // it.
            _vobj.IsMouseCollider = MouseColliderState.Never;

            if (restoreLastTransformation)
                RestoreLastTransformation();

            // Removing the handler first keeps repeated activations from subscribing it twice.
            _scene.OnMouseMoveOverObject -= new OnMouseMoveOverObjectEvent(OnMouseMoveOverObject);
            _scene.OnMouseMoveOverObject += new OnMouseMoveOverObjectEvent(OnMouseMoveOverObject);



            _isActive = true;
            return true;
			}
			else
			{
				GC.KeepAlive(this);
				return false;
			}
        }

        public bool Activate()
        {
            return Activate(false);
        }



        public virtual void Deactivate(bool doreset)
        {
            // The handler is removed even when the object is already disposed, so no further moves
            // reach this instance.
            _scene.OnMouseMoveOverObject -= new OnMouseMoveOverObjectEvent(OnMouseMoveOverObject);
            
            ViewerObject tmp_vobj = _vobj;
			if (tmp_vobj != null && !tmp_vobj.IsDisposedViewerObject)
			{
				// Freeforming and the collider state are restored only if Activate ran, since the
				// backup is taken there.
				if (_isActive)
				{
				_vobj.FreeformingAllowed = false;
            	_vobj.IsMouseCollider = _mouseColliderStateBackup;
				}

            	if (doreset)
                Reset(true);
			}
			_isActive = false;
        }

        public void Deactivate()
        {
            Deactivate(false);
        }


        public virtual void RestoreLastTransformation()
        {
            // Does nothing unless Reset(true) stored a matrix; a stored matrix is applied once and
            // then discarded.
            if (!_matrixOnReset.HasValue)
            {
                GC.KeepAlive(this);
                return;
            }
            _vobj.MatrixToWorld = _matrixOnReset.Value;
            _matrixOnReset = null;

        }

        public virtual void Reset(bool storeMatrix)
        {
            if (storeMatrix)
                _matrixOnReset = _vobj.MatrixToWorld;
            _vobj.MatrixToWorld = Matrix4.Identity;
            GC.KeepAlive(this);
        }


        protected void OnMouseMoveOverObject(ViewerMouseEventArgs argsMayBeNull)
        {
            if (argsMayBeNull == null)
            { GC.KeepAlive(this); return; }

           // Nothing happens while the cursor is over no object or while the follower is disposed.
           if (_scene.ObjectsUnderCursor.Count > 0)
            {
			 ObjectPartInfo opi;
				ViewerObject objb;
				ViewerObject tmp_scene = _vobj;
				if (tmp_scene != null && !tmp_scene.IsDisposedViewerObject)
				{
                opi = SelectMouseTarget(argsMayBeNull);

            if (opi == null || opi.ViewerObject == null || opi.ViewerObject.IsDisposedViewerObject)
                    { GC.KeepAlive(this); return; }

				objb = _vobj;
                // If the cursor hit the follower itself, its collider is switched off and this
                // move is skipped, so the next move sees what lies beneath.
                if (objb == opi.ViewerObject && objb.IsMouseCollider != MouseColliderState.Never)
                {
                _mouseColliderStateBackup = _vobj.IsMouseCollider;
                _vobj.IsMouseCollider = MouseColliderState.Never;
                        GC.KeepAlive(this);
                    return;
                }

                TransformOnTarget(opi);

                // After a successful move the event is flagged so that further handlers ignore it.
                argsMayBeNull.IgnoreFurtherEvents = true;
                        GC.KeepAlive(this);
                    return;
               }
                    GC.KeepAlive(this);
                    return;
            }
            GC.KeepAlive(this);
        }


        /// <summary>
        /// An overridable choice of target; by default it is the part the event reports under the
        /// cursor.
        /// </summary>
        protected virtual ObjectPartInfo SelectMouseTarget(ViewerMouseEventArgs args)
        {
            ObjectPartInfo tmp1 = args.ObjectPartInfo; GC.KeepAlive(this); return tmp1;
        }

        protected virtual void TransformOnTarget(ObjectPartInfo opi)
        {

			ViewerObject tmp1 = _vobj;
			// After the reset to identity, the object is translated by the hit point minus
			// Location; for example, Location (1,0,0) and a hit at (4,2,0) give a translation of
			// (3,2,0).
			Matrix4 tmp2 = Matrix4.Identity;
			tmp1.MatrixToWorld = tmp2;
            Vec3 tmp3 = opi.LocationGlobal;
			Vec3 tmp4 = _vobj.Location;
            ViewerObject tmp5 = _vobj;
			Matrix4 tmp6 = Matrix4.Translation(tmp3 - tmp4);
			Matrix4 tmp7 = _vobj.MatrixToWorld * tmp6;
            tmp5.MatrixToWorld = tmp7;

            GC.KeepAlive(this);

        }


		/// <summary>
		/// Disposal only deactivates; the followed object itself is not disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			Deactivate();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		}
}
