/*
 * Serializable ToothObject subclass built on another ViewerObject. The constructor takes its
 * viewer from basementObject, so that argument must not be null.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace VelneBex;

[Serializable]
public class PreparationMargin : ToothObject
{
	/// <summary>
	/// The new keyword hides ToothObject.OnToothNumberChanged, so code holding a ToothObject
	/// reference reads the base field, not this one.
	/// </summary>
	[NonSerialized]
	public new OnToothNumberChangedEvent OnToothNumberChanged;

	public PreparationMargin(ViewerObject basementObject, [MarshalAs(UnmanagedType.U1)] bool isclosed)
		: base(basementObject.Viewer)
	{
	}

	private void Destruct()
	{
	}

	private void ReleaseNative()
	{
	}

	[OnDeserialized]
	public void OnPreparationMarginDeserialized(StreamingContext context)
	{
		if (this != null)
		{
			((IDisposable)(object)this).Dispose();
		}
		GC.KeepAlive(this);
	}

	public void PreparationMarginAddedToViewer(ViewerObject obj)
	{
	}

	public void CatchCurveObjectReferenceChanged()
	{
	}

	public void CatchOnToothNumberChangedEvent()
	{
	}

	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		base.Dispose(disposing);
	}
}
