/*
 * Holds the display state and native buffers for an auto-registration debug view of a scan object
 * and a DICOM object in a Viewer. The constructors set every flag and allocate three native
 * blocks: two 64-byte MelsaRen.mk blocks prepared through Module1.ylc, and one 12-byte
 * MelsaRen.aai block. Dispose frees those same blocks using the sizes they were allocated with.
 * Callers read and write the public bool fields directly. The scan and DICOM objects are assigned
 * only through the four-argument constructor.
 */
using System;

namespace VelneBex;

public class AutoRegistrationDebugHelper : IDisposable
{
	/// <summary>
	/// Display flags all start false, except extra_visualisation_shown and trafo_space_shown, which
	/// the constructor sets to true.
	/// </summary>
	public bool analysis_mode_on;

	public bool show_cluster_tris_only;

	public bool show_cluster_trafo_pts_only;

	public bool scan_transformed = false;

	public bool run_lean_called = false;

	public bool highlighted_transformation_applied;

	public bool cluster_coloring_shown;

	public bool extra_visualisation_shown;

	public bool trafo_space_shown;

	public bool meshes_shown;

	private Viewer viewer;

	private ViewerObject scan_object;

	private ViewerObject dicom_object;

	private unsafe MelsaRen.mk* current_transformation;

	private unsafe MelsaRen.mk* M_scan_reposition;

	private unsafe MelsaRen.mk* M_dicom_reposition;

	private float fit_quality_abs;

	private float fit_quality_relative;

	private DebugInfoObject debug;

	private DebugInfoObject debug_trafo_space;

	private ViewerObject tris;

	private ViewerObject highlighted_tris;

	private unsafe MelsaRen.aai* triplet_search;

	private int triplet_search_type;

	private int triplet_search_size;

	private int scan_slider_value;

	private int dicom_slider_value;

	/// <summary>
	/// Chains to the one-argument constructor first, so every default and native block is in place
	/// before scan_object and dicom_object are overwritten.
	/// </summary>
	public AutoRegistrationDebugHelper(Viewer viewer, ViewerObject scan_data, ViewerObject dicom_data, string region_classificator)
		: this(viewer)
	{
		scan_object = scan_data;
		dicom_object = dicom_data;
	}

	public unsafe AutoRegistrationDebugHelper(Viewer viewer)
	{
		analysis_mode_on = false;
		show_cluster_tris_only = false;
		show_cluster_trafo_pts_only = false;
		scan_transformed = false;
		run_lean_called = false;
		highlighted_transformation_applied = false;
		cluster_coloring_shown = false;
		extra_visualisation_shown = true;
		trafo_space_shown = true;
		meshes_shown = false;
		this.viewer = viewer;
		scan_object = null;
		dicom_object = null;
		current_transformation = null;
		// Allocates 64 bytes and hands them to Module1.ylc, keeping the pointer it returns. If the
		// allocation yields null, the field stays null. If ylc throws, the raw block is deleted
		// before rethrowing so it does not leak.
		MelsaRen.mk* scan_reposition = (MelsaRen.mk*)Module1.@new(64uL);
		try
		{
			M_scan_reposition = ((scan_reposition != null) ? Module1.ylc(scan_reposition) : null);
		}
		catch
		{
			Module1.delete(scan_reposition, 64uL);
			throw;
		}
		MelsaRen.mk* dicom_reposition = (MelsaRen.mk*)Module1.@new(64uL);
		try
		{
			M_dicom_reposition = ((dicom_reposition != null) ? Module1.ylc(dicom_reposition) : null);
		}
		catch
		{
			Module1.delete(dicom_reposition, 64uL);
			throw;
		}
		debug = null;
		debug_trafo_space = null;
		tris = null;
		highlighted_tris = null;
		// Unlike the two 64-byte blocks above, this 12-byte block gets no Module1 call after
		// allocation.
		triplet_search = (MelsaRen.aai*)Module1.@new(12uL);
		triplet_search_type = -1;
		triplet_search_size = 0;
		scan_slider_value = -1;
		dicom_slider_value = -1;
	}

	private void Destruct()
	{
	}

	private void ReleaseNative()
	{
	}

	public void change_scan_data(ViewerObject scan_data)
	{
	}

	public void set_case_name(string case_name)
	{
	}

	public void run_match()
	{
	}

	public void run_match_lean()
	{
	}

	public void transform_scan_optimal(int scan_set_option)
	{
	}

	public bool transform_scan_highlight()
	{
		return false;
	}

	public void reset_scan_position()
	{
	}

	public void reposition_meshes()
	{
	}

	public void reset_repositioning()
	{
	}

	public int get_n_scan_tris()
	{
		return 0;
	}

	public int get_n_correspondences(int where)
	{
		return 0;
	}

	public int get_n_cluster_only_tris()
	{
		return 0;
	}

	public void toggle_analysis_mode(float ball_size)
	{
	}

	public void plot_feature_tris(int dicom_slider_value, int scan_slider_value, float ball_size, ref string out_msg)
	{
	}

	public int get_number_of_trafos()
	{
		return 0;
	}

	public void toggle_trafo_space_cluster_only()
	{
	}

	public void trafo_space_color_change()
	{
	}

	public void plot_extra_visualisations()
	{
	}

	public bool toggle_extra_visualisation_on_off()
	{
		return false;
	}

	public bool extra_visualisation_on()
	{
		return false;
	}

	public void toggle_trafo_space_visibility()
	{
	}

	public void paint_curvatures()
	{
	}

	public void paint_feature_clusters()
	{
	}

	public void paint_fit_quality()
	{
	}

	public float get_fit_quality_abs()
	{
		return 0f;
	}

	public float get_fit_quality_relative()
	{
		return 0f;
	}

	public string get_info_msg_overview()
	{
		return "";
	}

	public string get_info_msg_pt(int tri_no)
	{
		return "";
	}

	public Tuple<int, int> handle_trafo_space_click(ViewerMouseEventArgs args)
	{
		return new Tuple<int, int>(-1, -1);
	}

	public Tuple<int, int> handle_feature_click(ViewerMouseEventArgs args, ref string out_msg)
	{
		return new Tuple<int, int>(-1, -1);
	}

	public void add_highlighted_pt()
	{
	}

	public void remove_highlighted_pt()
	{
	}

	public void clear_highlighted_pts()
	{
	}

	public void plot_highlighted_tris()
	{
	}

	public void plot_relevant_pts()
	{
	}

	public void plot_normals()
	{
	}

	/// <summary>
	/// Returns null when the object was built with the one-argument constructor.
	/// </summary>
	public ViewerObject get_scan_object()
	{
		return scan_object;
	}

	public ViewerObject get_dicom_object()
	{
		return dicom_object;
	}

	private void update_scan_obj_colors()
	{
	}

	/// <summary>
	/// Frees each native block with the size it was allocated with and then nulls its pointer, so a
	/// second call finds null fields and does nothing. The disposing flag does not change what is
	/// freed.
	/// </summary>
	protected unsafe virtual void Dispose(bool disposing)
	{
		if (M_scan_reposition != null)
		{
			Module1.delete(M_scan_reposition, 64uL);
			M_scan_reposition = null;
		}
		if (M_dicom_reposition != null)
		{
			Module1.delete(M_dicom_reposition, 64uL);
			M_dicom_reposition = null;
		}
		if (triplet_search != null)
		{
			Module1.delete(triplet_search, 12uL);
			triplet_search = null;
		}
	}

	/// <summary>
	/// KeepAlive keeps this object reachable until the native frees in Dispose(bool) have finished.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
