/*
 * Bit flags that label mesh features, one bit per label, combined with bitwise OR.
 */
using System;

namespace VelneBex;

/// <summary>
/// Describes the FeatureLabel to classify the 3d model.
/// </summary>
[Flags]
public enum FeatureLabel
{
    /// <summary>
    /// NONE and UNDEFINED share 0, so formatting zero may print either name.
    /// </summary>
    NONE = 0,
    UNDEFINED = 0,

    CUSP_TIP = 1,
    CUSP_1 = 2,
    CUSP_2 = 4,
    CUSP_3 = 8,
    CUSP_4 = 16,
    CUSP_5 = 32,
    /// <summary>
    /// Sums CUSP_1 to CUSP_5 as 2+4+8+16+32 = 62; CUSP_TIP (1) is left out.
    /// </summary>
    CUSP = CUSP_1 | CUSP_2 | CUSP_3 | CUSP_4 | CUSP_5,

    CHEWING_SURFACE = 64,
    CHEWING_SURFACE_BORDER = 128,

    FISSURE = 256,
    DESIRED_OCCLUSION = 512,
    EQUATOR = 1024,
    CERV_BORDER = 2048,
    APPROX_CONTACT = 4096,
    PREPARATION_MARGIN = 8192,
    ON_PREPARATION = 16384,
    CONNECTOR_BORDER1 = 32768,
    CONNECTOR_BORDER2 = 65536,
    ON_PREPARATION_EXACT = 131072,
    CROWN_BORDER = 262144,
    INCISAL_EDGE = 524288,
    RIDGE = 1048576,
    BOTTOM = 2097152,
    GINGIVA = 4194304,
    DEFORMABLE_MARKER = 8388608,
    TEMPORARY_REMOVE_MARKER = 16777216,
    TEMPORARY_ADD_MARKER = 33554432,
	TEMPORARY_PROCESS_FLAG = 67108864,
	TEMPORARY_PROCESS_FLAG2 = 134217728,
    TEMPORARY_PROCESS_FLAG3 = 268435456,
    TEMPORARY_PROCESS_FLAG4 = 536870912,
    TEMPORARY_PROCESS_FLAG5 = 1073741824,
    /// <summary>
    /// The sign bit, which is negative because the enum is int-based.
    /// </summary>
    TEMPORARY_PROCESS_FLAG6 = -2147483648,
    /// <summary>
    /// Equals 0xFF800000, bits 23 to 31: DEFORMABLE_MARKER and every label above it.
    /// </summary>
    ALL_TEMPORARY_FEATURE_LABELS = -8388608,

    /// <summary>
    /// All 32 bits are set, so it contains every label.
    /// </summary>
    ALL_TOGETHER = -1
};
