/*
 * Keeps a list of secondary-scene edit objects in step with this one by calling synchronize_from
 * on each peer. This happens when the base edit events fire and when an undo, redo or backup
 * restore succeeds. The constructor subscribes the synchronize handlers only for a wrapped native
 * object. Release removes those handlers, tells each peer through synchronized_was_removed, and
 * empties the list. Dispose runs Release before base disposal on both paths. The two cut-view
 * events use explicit accessors over private delegate fields.
 */
using MelsaRen;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
    public partial class SecondarySceneBasicEditInterface : BasicEditInterface
    {
        /// <summary>
        /// Backing delegates for the two events; they are null while nobody is subscribed, which
        /// every raise site checks before calling.
        /// </summary>
        private ActionEventHandler addedToCutViewHandler;
        private ActionEventHandler removedFromCutViewHandler;

        public delegate void ActionEventHandler(SecondarySceneBasicEditInterface sender);
        public event ActionEventHandler AddedToCutView
        {
            // Synchronized makes the accessor lock the instance, so concurrent add and remove
            // calls cannot lose an update; Combine and Remove return new delegates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.addedToCutViewHandler = (ActionEventHandler)Delegate.Combine(this.addedToCutViewHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.addedToCutViewHandler = (ActionEventHandler)Delegate.Remove(this.addedToCutViewHandler, value);
                GC.KeepAlive(this);
            }
        }
        [SpecialName]
        protected void raise_AddedToCutView(SecondarySceneBasicEditInterface value0)
        {
            // The handler is read into a local once, so a concurrent remove between the null check
            // and the call cannot make the call hit null.
            ActionEventHandler handler = this.addedToCutViewHandler;
            ActionEventHandler actionEventHandler = handler;
            if (actionEventHandler != null)
            {
                actionEventHandler(value0);
            }
        }


        public event ActionEventHandler RemovedFromCutView
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.removedFromCutViewHandler = (ActionEventHandler)Delegate.Combine(this.removedFromCutViewHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.removedFromCutViewHandler = (ActionEventHandler)Delegate.Remove(this.removedFromCutViewHandler, value);
                GC.KeepAlive(this);
            }
        }
        [SpecialName]
        protected void raise_RemovedFromCutView(SecondarySceneBasicEditInterface value0)
        {
            ActionEventHandler handler = this.removedFromCutViewHandler;
            ActionEventHandler actionEventHandler = handler;
            if (actionEventHandler != null)
            {
                actionEventHandler(value0);
            }
        }
        /// <summary>
        /// Peers that receive this object's state; synchronize and synchronize_with_backup walk it
        /// in list order, and Release empties it.
        /// </summary>
        private readonly List<SecondarySceneBasicEditInterface> synchronized_objects = new List<SecondarySceneBasicEditInterface>();
        /// <summary>
        /// A null pointer asks the base to create a default instance, which gets no edit-event
        /// subscriptions and so never pushes to peers.
        /// </summary>
        public unsafe SecondarySceneBasicEditInterface(Viewer viewer, SecondarySceneBasicEditObject* pBasicEditObjectOrNullToCreateDefaultInstance)
            : base(viewer, (BasicEditObject*)pBasicEditObjectOrNullToCreateDefaultInstance)
        {
            bool constructed = false;
            try
            {
                bool isDefaultInstance = pBasicEditObjectOrNullToCreateDefaultInstance == null;
                if (!isDefaultInstance)
                {
                    // Step and finish events call synchronize_from with false, while start and
                    // delete pass true for the backup flag.
                    base.EditActionStepEvent += this.synchronize;
                    base.EditActionStartEvent += this.synchronize_with_backup;
                    base.EditActionFinishedEvent += this.synchronize;
                    base.DeleteActionEvent += this.synchronize_with_backup;
                }
                // If a subscription throws, constructed stays false and the finally block disposes
                // the base before the exception leaves the constructor.
                constructed = true;
            }
            finally
            {
                bool failed = !constructed;
                if (failed)
                {
                    base.Dispose(true);
                }
            }
        }
        private void Cleanup()
        {
            this.Release();
        }
        private void Release()
        {
            base.EditActionStepEvent -= this.synchronize;
            base.EditActionStartEvent -= this.synchronize_with_backup;
            base.EditActionFinishedEvent -= this.synchronize;
            base.DeleteActionEvent -= this.synchronize_with_backup;
            bool isEmpty = this.synchronized_objects.Count == 0;
            if (isEmpty)
            {
                GC.KeepAlive(this);
            }
            else
            {
                List<SecondarySceneBasicEditInterface>.Enumerator enumerator = this.synchronized_objects.GetEnumerator();
                bool hasItems = enumerator.MoveNext();
                if (hasItems)
                {
                    do
                    {
                        // Each peer drops this object from its own list and raises its own
                        // RemovedFromCutView with itself as sender.
                        enumerator.Current.synchronized_was_removed(this);
                    }
                    while (enumerator.MoveNext());
                }
                this.synchronized_objects.Clear();
                GC.KeepAlive(this);
            }
        }
        public unsafe void update_view_type([MarshalAs(UnmanagedType.U1)] bool is_cross_sectional)
        {
            SecondarySceneBasicEditObject* ptr = (SecondarySceneBasicEditObject*)base.___GetObject3DPointer();
            // true maps to view type 2 and false to 1; for example, update_view_type(true) passes
            // (ViewType)2 to Module1.algu.
            SecondarySceneBasicEditObject.ViewType viewType = (SecondarySceneBasicEditObject.ViewType)(is_cross_sectional ? 2 : 1);
            Module1.algu(ptr, viewType);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The sender argument is unused, which lets the undo, redo and restore paths pass this;
        /// with an empty list nothing happens.
        /// </summary>
        protected virtual void synchronize(BasicEditInterface sender)
        {
            List<SecondarySceneBasicEditInterface>.Enumerator enumerator = this.synchronized_objects.GetEnumerator();
            bool hasItems = enumerator.MoveNext();
            if (hasItems)
            {
                do
                {
                    SecondarySceneBasicEditInterface current = enumerator.Current;
                    current.synchronize_from(this, false);
                }
                while (enumerator.MoveNext());
            }
        }

        protected virtual void synchronize_with_backup(BasicEditInterface sender)
        {
            List<SecondarySceneBasicEditInterface>.Enumerator enumerator = this.synchronized_objects.GetEnumerator();
            bool hasItems = enumerator.MoveNext();
            if (hasItems)
            {
                do
                {
                    SecondarySceneBasicEditInterface current = enumerator.Current;
                    current.synchronize_from(this, true);
                }
                while (enumerator.MoveNext());
            }
        }

        /// <summary>
        /// The object argument is ignored; an undo or redo pushes this object's state to all peers,
        /// just as an edit step does.
        /// </summary>
        protected virtual void synchronize_on_undo_redo(ViewerObject @object)
        {
            this.synchronize(this);
        }

        /// <summary>
        /// Called by a releasing peer: it removes obj, then raises RemovedFromCutView with this
        /// rather than obj as sender.
        /// </summary>
        protected virtual void synchronized_was_removed(SecondarySceneBasicEditInterface obj)
        {
            this.synchronized_objects.Remove(obj);
            ActionEventHandler handler = this.removedFromCutViewHandler;
            ActionEventHandler actionEventHandler = handler;
            if (actionEventHandler != null)
            {
                actionEventHandler(this);
            }
        }

        public override RetVal Backup_UndoRedo([MarshalAs(UnmanagedType.U1)] bool undoInsteadOfRedo, out bool didMeshReallyChangeOnSuccess)
        {
            // Peers are updated only when the base reports RetVal.OK; any other result leaves them
            // as they were and is returned unchanged.
            RetVal result = base.Backup_UndoRedo(undoInsteadOfRedo, out didMeshReallyChangeOnSuccess);
            if (result == RetVal.OK)
            {
                this.synchronize(this);
            }
            return result;
        }

        public override RetVal Backup_RestoreData(int backupID)
        {
            RetVal result = base.Backup_RestoreData(backupID);
            if (result == RetVal.OK)
            {
                this.synchronize(this);
            }
            return result;
        }

        /// <summary>
        /// Both branches run Release first and pass the same disposing flag to the base; the
        /// finally block ensures base disposal even if Release throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Release();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.Release();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
