/*
 * Serializable ViewerObject subclass that carries two event delegates and virtual viewer add and
 * remove handlers for subclasses to override. Its Dispose forwards to ViewerObject.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace VelneBex;

[Serializable]
public class ToothObject : ViewerObject
{
	/// <summary>
	/// Both delegates are NonSerialized, so after deserialization they are null until handlers are
	/// attached again.
	/// </summary>
	[NonSerialized]
	public OnToothNumberChangedEvent OnToothNumberChanged;

	[NonSerialized]
	public OnRemoveToothObjectByUserEvent OnRemoveToothObjectByUser;

	/// <summary>
	/// Passes the viewer straight to the ViewerObject constructor and sets nothing else.
	/// </summary>
	public ToothObject(Viewer v)
		: base(v)
	{
	}

	public virtual void OnAddToothObjectToViewerEventCatch(ViewerObject obj)
	{
	}

	public virtual void OnRemoveToothObjectFromViewerCatch(ViewerObject obj)
	{
	}

	public void OnToothObjectLocationChanged(ViewerObject obj, Vec3 oldLocation)
	{
	}

	public void CatchOnMeshChangedEventForToothObjectAxes(ViewerObject objThatChanged, [MarshalAs(UnmanagedType.U1)] bool MeshCoordinateSystemTransformationChanged, [MarshalAs(UnmanagedType.U1)] bool VertexPositionDataChanged, [MarshalAs(UnmanagedType.U1)] bool TriangleIndexDataChanged, int MeshChangeIdentifier, ref bool sendLaterAgainPlease)
	{
	}

	[OnDeserialized]
	public void OnToothObjectDeserialized(StreamingContext context)
	{
		if (this != null)
		{
			((IDisposable)(object)this).Dispose();
		}
		GC.KeepAlive(this);
	}

	private void Destruct()
	{
	}

	private void ReleaseNative()
	{
	}

	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		base.Dispose(disposing);
	}
}
