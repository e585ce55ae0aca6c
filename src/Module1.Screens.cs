using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MelsaRen;
using VelneBex;

/// <summary>
/// The Module1 functions of the library's screens: number parsing for their text boxes and the
/// settings of the native point and direction edit objects (src/MelsaRen/EditObjects.cs).
/// </summary>
internal partial class Module1
{
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryParseDouble(string str, ref double d)
	{
		try
		{
			d = Convert.ToDouble(str);
			return true;
		}
		catch (FormatException)
		{
			MessageBox.Show("String is no number.", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			return false;
		}
		catch (OverflowException)
		{
			MessageBox.Show("Number too large (overflow).", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			return false;
		}
	}

	/// <summary>
	/// Like TryParseDouble for a float: d is written only on success; a failure shows a warning
	/// box and returns false. Parsing follows the current culture.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryParseFloat(string str, ref float d)
	{
		try
		{
			d = Convert.ToSingle(str);
			return true;
		}
		catch (FormatException)
		{
			MessageBox.Show("String is no number.", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			return false;
		}
		catch (OverflowException)
		{
			MessageBox.Show("Number too large (overflow).", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			return false;
		}
	}

	/// <summary>
	/// Gives the points first..last of the point set the radius (first -1: all points, last -1:
	/// first alone). A null object does nothing.
	/// </summary>
	internal static unsafe void SetPointRadius(CanvasObject* canvas, float radius, int first, int last)
	{
		if (canvas != null)
		{
			canvas->SetPointRadius(radius, first, last);
		}
	}

	internal static unsafe void SetDragOnMeshOnly(PointEditObject* pointEdit, [MarshalAs(UnmanagedType.U1)] bool value)
	{
		if (pointEdit != null)
		{
			pointEdit->SetDragOnMeshOnly(value);
		}
	}

	internal static unsafe void ConeAperture(DirectionEditObject* directionEdit, float value)
	{
		if (directionEdit != null)
		{
			directionEdit->m_ConeAperture = value;
		}
	}

	internal static unsafe void ArrowLength(DirectionEditObject* directionEdit, float value)
	{
		if (directionEdit != null)
		{
			directionEdit->m_ArrowLength = value;
		}
	}

	internal static unsafe void ArrowThickness(DirectionEditObject* directionEdit, float value)
	{
		if (directionEdit != null)
		{
			directionEdit->m_ArrowThickness = value;
		}
	}

	/// <summary>
	/// The arrow's direction; null object: the zero vector.
	/// </summary>
	internal static unsafe Vec3 Direction(DirectionEditObject* directionEdit)
	{
		return (directionEdit != null) ? directionEdit->m_Direction : new Vec3(0, 0, 0);
	}

	internal static unsafe void Direction(DirectionEditObject* directionEdit, Vec3 value)
	{
		if (directionEdit != null)
		{
			directionEdit->m_Direction = value;
		}
	}
}
