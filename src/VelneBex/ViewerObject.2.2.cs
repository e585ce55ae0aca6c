using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VelneBex
{
	/// <summary>
	/// ViewObject, the information base class for all objects to be shown in the viewer.
	/// </summary>
	public partial class ViewerObject : IComparable, IDisposable, INotifyPropertyChanged
	{

		/// <summary>
		/// Event that informs about a reference change, in any case where this matters it is clear only one reference exists at the time of the change.
		/// </summary>
		public event OnObject3DReferenceChangedEvent OnObject3DReferenceChanged
		{
			// Synchronized accessors lock on this instance, so adding and removing handlers from
			// several threads cannot lose a delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				alip = (OnObject3DReferenceChangedEvent)Delegate.Combine(alip, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				alip = (OnObject3DReferenceChangedEvent)Delegate.Remove(alip, value);
				GC.KeepAlive(this);
			}
		}
		protected void raise_OnObject3DReferenceChanged(ViewerObject value0)
		{
			// The delegate is copied before the null check, so a handler removed on another thread
			// between the check and the call cannot cause a null call.
			var temp = alip;

			if (temp != null)
				temp(value0);
		}

		/// <summary>
		/// Event that informs about a usevertexcoloring change
		/// </summary>
		public event OnUseVertexColoringChangedEvent OnUseVertexColoringChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				aliq = (OnUseVertexColoringChangedEvent)Delegate.Combine(aliq, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				aliq = (OnUseVertexColoringChangedEvent)Delegate.Remove(aliq, value);
				GC.KeepAlive(this);
			}
		}
		protected void raise_OnUseVertexColoringChanged(ViewerObject value0)
		{
			var temp = aliq;

			if (temp != null)
				temp(value0);
		}

		/// <summary>
		/// Event that informs about a visibility change
		/// </summary>
		public event OnVisibilityChangedEvent OnVisibilityChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				alir = (OnVisibilityChangedEvent)Delegate.Combine(alir, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				alir = (OnVisibilityChangedEvent)Delegate.Remove(alir, value);
				GC.KeepAlive(this);
			}
		}
		protected void raise_OnVisibilityChanged(ViewerObject value0)
		{
			var temp = alir;

			if (temp != null)
				temp(value0);
		}

		/// <summary>
		/// Event that informs about a opacity change
		/// </summary>
		public event OnOpacityChangedEventHandler OnOpacityChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				alis = (OnOpacityChangedEventHandler)Delegate.Combine(alis, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				alis = (OnOpacityChangedEventHandler)Delegate.Remove(alis, value);
				GC.KeepAlive(this);
			}
		}
		protected void raise_OnOpacityChanged(ViewerObject value0)
		{
			var temp = alis;

			if (temp != null)
				temp(value0);
		}

		/// <summary>
		/// Event that informs about a color change
		/// </summary>
		public event OnColorChangedEventHandler OnColorChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				alit = (OnColorChangedEventHandler)Delegate.Combine(alit, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				alit = (OnColorChangedEventHandler)Delegate.Remove(alit, value);
				GC.KeepAlive(this);
			}
		}
		protected void raise_OnColorChanged(ViewerObject value0)
		{
			var temp = alit;

			if (temp != null)
				temp(value0);
		}

		/// <summary>
		/// Event that informs that the object has been added to the viewer
		/// </summary>
		public event OnAddObjectToViewerEvent OnAddObjectToViewer
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				aliu = (OnAddObjectToViewerEvent)Delegate.Combine(aliu, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				aliu = (OnAddObjectToViewerEvent)Delegate.Remove(aliu, value);
				GC.KeepAlive(this);
			}
		}
		protected void raise_OnAddObjectToViewer(ViewerObject value0)
		{
			var temp = aliu;

			if (temp != null)
				temp(value0);
		}

		/// <summary>
		/// Event that informs that the object has been removed from the viewer
		/// </summary>
		public event OnRemoveObjectFromViewerEvent OnRemoveObjectFromViewer
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				aliv = (OnRemoveObjectFromViewerEvent)Delegate.Combine(aliv, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				aliv = (OnRemoveObjectFromViewerEvent)Delegate.Remove(aliv, value);
				GC.KeepAlive(this);
			}
		}
		protected void raise_OnRemoveObjectFromViewer(ViewerObject value0)
		{
			var temp = aliv;

			if (temp != null)
				temp(value0);
		}

		public event OnTruSmileUpdateNeededEventHandler OnTruSmileUpdateNeeded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				aliw = (OnTruSmileUpdateNeededEventHandler)Delegate.Combine(aliw, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				aliw = (OnTruSmileUpdateNeededEventHandler)Delegate.Remove(aliw, value);
				GC.KeepAlive(this);
			}
		}
		protected void raise_OnTruSmileUpdateNeeded(ViewerObject value0)
		{
			var temp = aliw;

			if (temp != null)
				temp(value0);
		}
		/// <summary>
		/// This is the public way to raise OnTruSmileUpdateNeeded with this object as the sender.
		/// </summary>
		public void InvokeOnTruSmileUpdateNeeded()
		{
			var temp = aliw;

			if (temp != null)
				temp(this);
		}

		public event OnTextureChannelConfigurationChangedEventHandler OnTextureChannelConfigurationChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				alix = (OnTextureChannelConfigurationChangedEventHandler)Delegate.Combine(alix, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				alix = (OnTextureChannelConfigurationChangedEventHandler)Delegate.Remove(alix, value);
				GC.KeepAlive(this);
			}
		}
		protected void raise_OnTextureChannelConfigurationChanged(ViewerObject value0, int value1, int value2, bool value3, bool value4)
		{
			var temp = alix;

			if (temp != null)
				temp(value0, value1, value2, value3, value4);
		}
		/// <summary>
		/// Called from the topview when its usevertexcoloring changes
		/// </summary>
		public virtual void InvokeOnUseVertexColoringChanged()
		{
			var temp = aliq;

			if (temp != null)
				temp(this);

		}

		/// <summary>
		/// The values are passed on to the handlers unchanged.
		/// </summary>
		public virtual void InvokeOnTextureChannelConfigurationChanged(int textureChannelId, int textureDimensionIfKnown, bool validTextureAvailable, bool onOff)
		{
			var temp = alix;

			if (temp != null)
				temp(this, textureChannelId, textureDimensionIfKnown, validTextureAvailable, onOff);
		}

		/// <summary>
		/// This event is only raised if updates to the mesh are sent with ViewerObject.ProcessMeshChangedEvents
		/// </summary>
		public event OnMeshChangedEvent OnMeshChanged
		{
			add
			{
				if (value == null)
					GC.KeepAlive(this);
				else
				{
					if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
						return;

					// The list is created lazily on first subscription, and never after disposal
					// has completed; a later null check covers disposal finishing in between.
					if ((m_OnMeshChangedEventHandlerInformation == null) && !m_ViewerObjectDisposed)
						m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();

					if (m_OnMeshChangedEventHandlerInformation == null)
						return;

					lock (m_OnMeshChangedEventHandlerInformation)
					{
						// A new handler starts with no pending notice and no custom delay, so it
						// does not receive changes that happened before it subscribed.
						OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = new OnMeshChangedEventHandlerInformation();
						VTypedEventHandlerInformation.h = value;
						VTypedEventHandlerInformation.sendAgainLaterCustomDelay = 0;
						VTypedEventHandlerInformation.ResetByThisViewerObject(this);
						m_OnMeshChangedEventHandlerInformation.Add(VTypedEventHandlerInformation);
					}
					GC.KeepAlive(this);
				}
			}
			remove
			{
				if (value == null)
					GC.KeepAlive(this);
				else
				{
					if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
						return;

					if (m_OnMeshChangedEventHandlerInformation != null && m_OnMeshChangedEventHandlerInformation.Count > 0)
					{
						lock (m_OnMeshChangedEventHandlerInformation)
						{
							for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
							{
								OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = m_OnMeshChangedEventHandlerInformation[i];
								// Only the first matching entry is removed, like a normal event
								// removal; a handler added twice through this event stays
								// registered once.
								if (VTypedEventHandlerInformation.h.Equals(value))
								{
									m_OnMeshChangedEventHandlerInformation.RemoveAt(i);
									break;
								}
							}
						}
						GC.KeepAlive(this);
					}
					else
						GC.KeepAlive(this);
				}
			}
		}
		/// <summary>
		/// This call goes on through InvokeOnOnMeshChangedEventNow, and sendLaterAgainPlease
		/// reports whether handling was left for later.
		/// </summary>
		public void raise_OnMeshChanged(ViewerObject objThatChanged, bool MeshCoordinateSystemTransformationChanged, bool VertexPositionDataChanged, bool TriangleIndexDataChanged, int MeshChangeIdentifier, ref bool sendLaterAgainPlease)
		{
			if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
				return;
			if (m_OnMeshChangedEventHandlerInformation != null && m_OnMeshChangedEventHandlerInformation.Count > 0)
			{
				// The notice must come from this object itself; any other sender is rejected
				// instead of being forwarded to this object's handlers.
				if (objThatChanged == null)
					throw new NullReferenceException("OnMeshChanged::raised objThatChanged==nullptr");
				if (!object.ReferenceEquals(objThatChanged, this))
					throw new ArgumentException("objThatChanged!=this");
				objThatChanged.InvokeOnOnMeshChangedEventNow(MeshCoordinateSystemTransformationChanged, VertexPositionDataChanged, TriangleIndexDataChanged, MeshChangeIdentifier, ref sendLaterAgainPlease);
				GC.KeepAlive(this);
			}
			else
				GC.KeepAlive(this);

		}
		/// <summary>
		/// Adds an OnMeshChanged event handler unless it is already registered.
		/// </summary>
		/// <param name="e"></param>
		/// <returns>True if the handler was added, false otherwise.</returns>
		public bool OnMeshChangedAddEventHandlerIfNotExists(OnMeshChangedEvent e)
		{		
			if (e == null)
			{
				GC.KeepAlive(this);
				// A null handler is rejected without being stored.
				return false; //null OnMeshChangedEvent not invoked
			}

			if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
				return false;

			// The list is created lazily, the same way as in the event add accessor.
			if ((m_OnMeshChangedEventHandlerInformation == null) && !m_ViewerObjectDisposed)
				m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();

			if (m_OnMeshChangedEventHandlerInformation == null)
				return false; //Above it was expected and tested, this instance can be NULL when it was deconstructed in the meantime, then do not add event handler. This would only cause new trouble.

			lock (m_OnMeshChangedEventHandlerInformation)
			{
				//Test if event already handled
				for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
				{
					OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = m_OnMeshChangedEventHandlerInformation[i];
					if (VTypedEventHandlerInformation.h.Equals(e))
					{
						GC.KeepAlive(this);
						return false; //OnMeshChangedEvent already invoke-able via this ViewerObject
					}
				}
				//We are still here and not had brakeexit now, so add the event invokable via the ViewerObject
					OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation2 = new OnMeshChangedEventHandlerInformation();
					VTypedEventHandlerInformation2.h = e;
					VTypedEventHandlerInformation2.sendAgainLaterCustomDelay = 0;
					VTypedEventHandlerInformation2.ResetByThisViewerObject(this);
					m_OnMeshChangedEventHandlerInformation.Add(VTypedEventHandlerInformation2);
			}
			GC.KeepAlive(this);
			return true; //OnMeshChangedEvent added now
		}
		/// <summary>
		/// Sets the send-again-later delay of all OnMeshChanged event handlers whose target equals the given object.
		/// </summary>
		/// <param name="targetObject"></param>
		/// <param name="delayInMS"></param>
		public void OnMeshChangedHandlerSetSendAgainLaterDelay(object targetObject, int delayInMS)
		{
			if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
				return;

			// With no handlers nothing can match, so a null target is only rejected when handlers
			// exist.
			if (m_OnMeshChangedEventHandlerInformation == null || m_OnMeshChangedEventHandlerInformation.Count == 0)
			{
				GC.KeepAlive(this);
				return;
			}

			if (targetObject == null)
				throw(new ArgumentException("targetObject"));

			lock (m_OnMeshChangedEventHandlerInformation)
			{
				for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
				{
					OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = m_OnMeshChangedEventHandlerInformation[i];
					// Entries are matched by the handler's target object, so every handler of that
					// object gets the delay. A static handler has a null target and never
					// matches.
					if (object.Equals(VTypedEventHandlerInformation.h.Target, targetObject))
					{
						// The entry is read again, changed and stored back in the list; changing
						// only the copy taken above would not stay in the list.
						OnMeshChangedEventHandlerInformation x = m_OnMeshChangedEventHandlerInformation[i];
						x.sendAgainLaterCustomDelay = delayInMS;
						m_OnMeshChangedEventHandlerInformation[i] = x;
					}
				}
			}
			GC.KeepAlive(this);
		}

		public void OnMeshChangedHandlerSetSendAgainLaterDelay(System.Delegate myEventHandler, int delayInMS)
		{
			if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
				return;

			if (myEventHandler == null)
				throw(new ArgumentException("myEventHandler"));

			if (m_OnMeshChangedEventHandlerInformation == null || m_OnMeshChangedEventHandlerInformation.Count == 0)
			{
				GC.KeepAlive(this);
				return;
			}

			lock (m_OnMeshChangedEventHandlerInformation)
			{
				for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
				{
					OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = m_OnMeshChangedEventHandlerInformation[i];
					// Unlike the removal through the event, every matching entry gets the new
					// delay, not only the first.
					if (VTypedEventHandlerInformation.h.Equals(myEventHandler))
					{
						OnMeshChangedEventHandlerInformation x = m_OnMeshChangedEventHandlerInformation[i];
						x.sendAgainLaterCustomDelay = delayInMS;
						m_OnMeshChangedEventHandlerInformation[i] = x;
					}
				}
			}
			GC.KeepAlive(this);
		}
		public void RemoveOnMeshChangedHandlerByDelegate(Delegate myEventHandler)
		{
			if (myEventHandler == null)
			{
				GC.KeepAlive(this);
				return;
			}

			if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
				return;

			if (m_OnMeshChangedEventHandlerInformation == null || m_OnMeshChangedEventHandlerInformation.Count == 0)
			{
				GC.KeepAlive(this);
				return;
			}

			lock (m_OnMeshChangedEventHandlerInformation)
			{
				for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
				{
					OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = m_OnMeshChangedEventHandlerInformation[i];
					if (VTypedEventHandlerInformation.h.Equals(myEventHandler))
					{
						m_OnMeshChangedEventHandlerInformation.RemoveAt(i);
						// The index steps back after RemoveAt so that the element moved into this
						// slot is still checked; every duplicate is removed.
						--i;
					}
				}
			}
			GC.KeepAlive(this);
		}
		public void RemoveOnMeshChangedHandlerByDelegateTargetObject(Object targetObject)
		{
			if (targetObject == null)
				return;

			if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
				return;

			if (m_OnMeshChangedEventHandlerInformation == null || m_OnMeshChangedEventHandlerInformation.Count == 0)
			{
				GC.KeepAlive(this);
				return;
			}

			lock (m_OnMeshChangedEventHandlerInformation)
			{
				for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
				{
					OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = m_OnMeshChangedEventHandlerInformation[i];
					// Removal goes by reference identity of the target, so an object that
					// overrides Equals only matches itself.
					if (Object.ReferenceEquals(VTypedEventHandlerInformation.h.Target,targetObject))
					{
						m_OnMeshChangedEventHandlerInformation.RemoveAt(i);
						--i;
					}
				}
			}
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Processes the OnMeshChanged events not yet sent.
		/// </summary>
		public void ProcessMeshChangedEvents(bool forceProcessingOfDelayedEvents, bool doNotRaiseEvents)
		{
			// This overload ignores whether any notice was left for later.
			bool out_sendLaterAgainPleaseHappened = false;//not used in this member function
			this.ProcessMeshChangedEvents(forceProcessingOfDelayedEvents, doNotRaiseEvents, ref out_sendLaterAgainPleaseHappened);
		}
		public void ProcessMeshChangedEvents(bool forceProcessingOfDelayedEvents)
		{
			bool out_sendLaterAgainPleaseHappened = false;//not used in this member function
			this.ProcessMeshChangedEvents(forceProcessingOfDelayedEvents, false, ref out_sendLaterAgainPleaseHappened);
		}
		public void DiscardPendingMeshChangeEvents(object targetObjectOfDelegate)
		{
			if (targetObjectOfDelegate == null)
				return;

			if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
				return;

			if (m_OnMeshChangedEventHandlerInformation == null || m_OnMeshChangedEventHandlerInformation.Count == 0)
			{
				GC.KeepAlive(this);
				return;
			}

			lock (m_OnMeshChangedEventHandlerInformation)
			{
				for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
				{
					OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = m_OnMeshChangedEventHandlerInformation[i];
					if (Object.ReferenceEquals(VTypedEventHandlerInformation.h.Target, targetObjectOfDelegate))
					{
						OnMeshChangedEventHandlerInformation x = m_OnMeshChangedEventHandlerInformation[i];
						// Resetting clears the pending notice of the entry but keeps it
						// subscribed, so later changes still reach it.
						x.ResetByThisViewerObject(this);
						m_OnMeshChangedEventHandlerInformation[i] = x;
					}
				}
			}
			GC.KeepAlive(this);
		}
		public void DiscardPendingMeshChangeEvents(System.Delegate forThisEventHandler)
		{
			if (forThisEventHandler == null)
			{
				GC.KeepAlive(this);
				return;
			}

			if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
				return;

			if (m_OnMeshChangedEventHandlerInformation == null || m_OnMeshChangedEventHandlerInformation.Count == 0)
			{
				GC.KeepAlive(this);
				return;
			}

			lock (m_OnMeshChangedEventHandlerInformation)
			{
				for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
				{
					OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = m_OnMeshChangedEventHandlerInformation[i];
					// Matched by delegate equality, so an equal delegate that is a different
					// instance finds the same entries.
					if (VTypedEventHandlerInformation.h.Equals(forThisEventHandler))
					{
						OnMeshChangedEventHandlerInformation x = m_OnMeshChangedEventHandlerInformation[i];
						x.ResetByThisViewerObject(this);
						m_OnMeshChangedEventHandlerInformation[i] = x;
					}
				}
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Look for pending ViewerObject.OnMeshChanged Events, that were flagged as sendAgainLater, but for some reason and this were undone.
		/// For example if something was ctrl-Zed to get it back to normal.
		/// Then the pending change messages are reset by this method.
		/// </summary>
		public void DiscardPendingMeshChangeEvents()
		{
			if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
				return;
			if (m_OnMeshChangedEventHandlerInformation == null || m_OnMeshChangedEventHandlerInformation.Count == 0)
			{
				GC.KeepAlive(this);
				return;
			}

			// While ProcessMeshChangedEvents is raising handlers, the list must not be reset under
			// it; the request is recorded as a flag and the reset is left to that running call.
			if (this.m_ProcessMeshChangedEventsReentrantCount > 0)
			{
				//We are inside the ProcessMeshChangedEvents Method and raising the eventhandlers
				this.m_ProcessMeshChangedEventsReentrantDiscardPendingMeshChangeEvents = true;
				return;
			}
			lock (m_OnMeshChangedEventHandlerInformation)
			{
				for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
				{
					OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = m_OnMeshChangedEventHandlerInformation[i];
					// Every subscriber's pending notice is cleared, for example after an undo has
					// restored the mesh.
					VTypedEventHandlerInformation.ResetByThisViewerObject(this);
					m_OnMeshChangedEventHandlerInformation[i] = VTypedEventHandlerInformation;
				}
			}
			GC.KeepAlive(this);
		}




		public virtual void InvokeOnOnMeshChangedEventNow(bool MeshCoordinateSystemTransformationChanged, bool VertexPositionDataChanged, bool TriangleIndexDataChanged, int MeshChangeIdentifier, ref bool out_sendLaterAgainPleaseHappened)
		{
			if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
				return;
			if (m_OnMeshChangedEventHandlerInformation == null || m_OnMeshChangedEventHandlerInformation.Count == 0)
			{
				GC.KeepAlive(this);
				return;
			}

			bool invokeNotAllowedFocusOnOtherThread = false;
			if (this.m_ViewerRef != null)
			{
				try
				{
					// Off the GUI thread the handlers are not called; the pending flags are still
					// set below, and the caller is told through the ref flag to process them later
					// on the GUI thread.
					if (m_ViewerRef.InvokeRequired)
					{
						// Disposal can start between the first check and this one; in that case
						// nothing is recorded and the caller is not asked to send again.
						if (this.IsDisposedViewerObjectOrIsDisposalInProgress)
							return;// NOT PROCESSED, OLD POINTER to probably destructed event handler object.

						out_sendLaterAgainPleaseHappened = true;//mesh event handling will follow later
						invokeNotAllowedFocusOnOtherThread = true;
					}
				}
				catch (Exception) { }
			}

			// Every handler gets the notice marked as pending, so handlers that are still waiting
			// on a delay also see the new change.
			lock (m_OnMeshChangedEventHandlerInformation)
			{
				for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
				{
					OnMeshChangedEventHandlerInformation VTypedEventHandlerInformation = m_OnMeshChangedEventHandlerInformation[i];
					VTypedEventHandlerInformation.sendAgainLater = true;
					// A last invocation time of 1 marks the notice as pending.
					VTypedEventHandlerInformation.sendAgainLaterLastInvocationTime = 1;
					// The change flags are OR-ed in, so notices that pile up before delivery
					// merge. For example, a transform change followed by a vertex change is
					// delivered once with both flags true.
					VTypedEventHandlerInformation.MeshCoordinateSystemTransformationChanged |= MeshCoordinateSystemTransformationChanged;
					VTypedEventHandlerInformation.VertexPositionDataChanged |= VertexPositionDataChanged;
					VTypedEventHandlerInformation.TriangleIndexDataChanged |= TriangleIndexDataChanged;
					// Each entry is copied out, changed and written back, so the change only lasts
					// if the changed copy is stored in the list again.
					m_OnMeshChangedEventHandlerInformation[i] = VTypedEventHandlerInformation;//we need to modify the original from the container
				}
			}
			// On the GUI thread the pending notices are sent at once, with delays forced; the ref
			// flag is cleared first so that it only reports what this processing run asks for.
			if (invokeNotAllowedFocusOnOtherThread == false)
			{
				//We were on the correct thread the first time so
				out_sendLaterAgainPleaseHappened = false;
				this.ProcessMeshChangedEvents(true, false, ref out_sendLaterAgainPleaseHappened);
			}
		}

		public bool IsProcessMeshChangedEventsRunningRightNow
		{
			get
			{
				return (this.m_ProcessMeshChangedEventsReentrantCount > 0);
			}
		}
		public bool HasMeshChangedEventHandlers
		{
			get
			{
				if (this.m_ViewerObjectDisposed)
					return false;
				// This is false once disposal has completed, even if entries are still in the
				// list.
				byte toUserReturn = (byte)(m_OnMeshChangedEventHandlerInformation != null && m_OnMeshChangedEventHandlerInformation.Count > 0 ? 1 : 0);
				GC.KeepAlive(this);
				return toUserReturn != 0;
			}
		}

		#region Calls to base class object methods, which should trigger the base class virtual method invocations

		/// <summary>
		/// Informs about the removal from the viewer, raising the visibility change first and then the removal.
		/// </summary>
		public void InvokeOnRemoveObjectFromViewerEvent()
		{
			// Visibility is raised before removal, so listeners still see the object as present
			// while they handle the visibility change.
			RaiseOnVisibilityChanged();
			RaiseOnRemoveObjectFromViewer();
		}

		/// <summary>
		/// Informs about a visibility change.
		/// </summary>
		public void InvokeOnVisibilityChangedEvent()
		{
			RaiseOnVisibilityChanged();
		}

		/// <summary>
		/// Informing about a opacity change with the OnOpacityChanged event
		/// </summary>
		public void InvokeOnOpacityChangedEvent()
		{
			var x = alis;
			if (x != null)
				x(this);
		}

		/// <summary>
		/// Informing about a color change with the OnColorChanged event
		/// </summary>
		public void InvokeOnColorChangedEvent()
		{
			var x = alit;
			if (x != null)
				x(this);
		}

		#endregion
	}
}
