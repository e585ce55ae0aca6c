/*
 * Wraps a native DentalConstruction.AutoRegistration.LabelingTool for a mesh shown in a Viewer,
 * creating, removing and counting regions through Module1 calls. Each native call is followed by
 * GC.KeepAlive(this), so the wrapper stays reachable until that call returns. ReleaseNative,
 * reached through Dispose, removes the mesh from the viewer and frees both the native tool and the
 * debug object.
 */
using System;

namespace VelneBex;

public class LabelingTool : IDisposable
{
	/// <summary>
	/// Backed by sbyte, with label_regions as 0 and draw_regions as 1.
	/// </summary>
	public enum LabelingMode : sbyte
	{
		label_regions,
		draw_regions
	}

	public bool use_classificator_toggle;

	public LabelingMode mode;

	private Viewer viewer;

	private ViewerObject mesh;

	private unsafe DentalConstruction.AutoRegistration.LabelingTool* native_tool;

	private unsafe MelsaRen.DebugInfoObject* debug;

	private void Destruct()
	{
		ReleaseNative();
	}

	private unsafe void ReleaseNative()
	{
		// Returns early only when both pointers are already null, which makes a second Dispose do
		// nothing.
		if (native_tool == null && debug == null)
		{
			return;
		}
		viewer.RemoveObject(mesh, true);
		Module1.akty(native_tool);
		DentalConstruction.AutoRegistration.LabelingTool* ptr = native_tool;
		if (ptr != null)
		{
			Module1.aksr(ptr);
			Module1.delete(ptr, 256uL);
		}
		native_tool = null;
		Module1.aksq(debug);
		debug = null;
		GC.KeepAlive(this);
	}

	public unsafe int create_new_region()
	{
		// The number returned by akti is passed to akth and then returned to the caller.
		int num = Module1.akti(native_tool);
		Module1.akth(native_tool, num);
		GC.KeepAlive(this);
		return num;
	}

	public unsafe void remove_region()
	{
		Module1.aktg(native_tool);
		GC.KeepAlive(this);
	}

	public unsafe string get_basic_region_info()
	{
		string n_vertices = Module1.aktf(native_tool).ToString();
		string separator = " has ";
		string region = Module1.akst(native_tool).ToString();
		// For example, akst giving 3 and aktf giving 120 produce "Region 3 has 120 verteces."
		string text = "Region " + region + separator + n_vertices + " verteces.";
		GC.KeepAlive(this);
		return text;
	}

	public unsafe void set_region_type(int type)
	{
		Module1.akte(native_tool, type);
		GC.KeepAlive(this);
	}

	public unsafe int get_n_positive_labels()
	{
		int result = Module1.aktd(native_tool);
		GC.KeepAlive(this);
		return result;
	}

	public unsafe int get_n_positive_classified()
	{
		int result = Module1.aktc(native_tool);
		GC.KeepAlive(this);
		return result;
	}

	public unsafe int get_n_of_regions()
	{
		int result = Module1.aksu(native_tool);
		GC.KeepAlive(this);
		return result;
	}

	public unsafe void use_classificator()
	{
		// Same toggle pattern as the flag flip: the new value is stored, then passed to aktb.
		int num = (!use_classificator_toggle ? 1 : 0);
		use_classificator_toggle = num != 0;
		Module1.aktb(native_tool, num != 0);
		GC.KeepAlive(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		ReleaseNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
