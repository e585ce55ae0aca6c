using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VelneBex
{
    /// <summary>
    /// Describes a light type.
    /// </summary>
    public enum LightType
    {
        /// <summary>
        /// each ray on direction
        /// </summary>
        Directional = 0,
        /// <summary>
        /// omnidirectional positional light
        /// </summary>
        PointLight = 1,
        /// <summary>
        /// directional light restricted using a cone
        /// </summary>
        SpotLight = 2
    }

    /// <summary>
    /// Describes the file format of a 3d mesh.
    /// </summary>
    public enum MeshFileFormat
    {
        /// <summary>
        /// Indicates that the file format is to be deduced from the file name extension
        /// </summary>
        DeduceFromFile = 0,
        /// <summary>
        /// A list of world space coordinates that describe a point cloud; can be used to describe vertex positions only, positions combined with normal vectors or positions combined with normal vectors and weights
        /// </summary>
        PointList = 6,
        /// <summary>
        /// Wavefront Object format ASCII (.obj)
        /// </summary>
        OBJ_ASCII = 8, 
        /// <summary>
        /// Stereolithography triangle mesh format ASCII (.stl)
        /// </summary>
        STL_ASCII = 2,
        /// <summary>
        /// Stereolithography triangle mesh format BINARY (.stl)
        /// </summary>
        STL_BINARY = 1,
        /// <summary>
        /// Object format ASCII (.off)
        /// </summary>
        OFF_ASCII = 4,
        /// <summary>
        /// Object format BINARY (.off)
        /// </summary>
        OFF_BINARY = 3,
        /// <summary>
        /// Our own object format BINARY (.off); this loader loads up to 1024 additional vertex data that allow storing geometry weights and texture coordinates as well (since since OFF does not support additional data, we use a special coding)
        /// <param name="useInMultiChannelIfPossible">(Only for save) uses a header block to encode meta-data about the object type (type of object in channel 0 and also whether channels 2 and 3 should be treated as ORIGINAL NORMAL and ORIGINAL FEATURE_LABELS instead of as FEATURE_LABELS already in their ORIGINAL channel)</param> 
        /// </summary>
        OFF_BINARY_EXTENDED = 5,
        /// <summary>
        /// VRML format ASCII (.WRL) - can be used to save triangle meshes including colors only
        /// </summary>
        WRL_ASCII = 10,
        /// <summary>
        /// Geometry Data Mesh format ASCII (.gdm) - a first attempt at a multichennel file format that is basically a binary stl with additional chennels for texture coordinates and vertex colors; this will be extended to provide all of MelsaRen mesh fields!
        /// </summary>
        GDM_ASCII = 14,
        /// <summary>
        /// Geometry Data Mesh format BINARY (.gdm) - a first attempt at a multichennel file format that is basically a binary stl with additional chennels for texture coordinates and vertex colors; this will be extended to provide all of MelsaRen mesh fields!
        /// </summary>
        GDM_BINARY = 7,
        /// <summary>
        /// Geometry Data Mesh format ASCII (.gdm) - a first attempt at a multichennel file format that is basically a binary stl with additional chennels for texture coordinates and vertex colors.
        /// It also stores MetaData (161) and Vertex Data (163) of the Mesh.
        /// </summary>
        GDM_MR_ASCII = 16,
        /// <summary>
        /// Geometry Data Mesh format BINARY (.gdm) - a first attempt at a multichennel file format that is basically a binary stl with additional chennels for texture coordinates and vertex colors.
        /// It also stores MetaData (161) and Vertex Data (163) of the Mesh.
        /// </summary>
        GDM_MR_BINARY = 9,
        /// <summary>
        /// Point Cloud format ASCII (.xyz) - can be used to save point clouds only
        /// </summary>
        XYZ_ASCII = 12,
        /// <summary>
        /// Point Cloud with normals format ASCII (.xyz) - can be used to store point clouds with normal ASCII
        /// </summary>
        XYZ_WITH_NORMALS_ASCII = 26,
        /// <summary>
        /// Point Cloud with normals format Binary (.xyz) - can be used to store point clouds with normal Binary
        /// </summary>
        XYZ_WITH_NORMALS_BINARY = 39,
        /// <summary>
        /// Point Cloud with normals and camera vector format ASCII (.xyz) - can be used to store point clouds with normal ASCII
        /// </summary>
        XYZ_WITH_CAMERA_VECTOR_ASCII = 34,
        /// <summary>
        /// Zebris ASC format - a whitespace seperated format that holds points in ascii form, one point for each line
        /// </summary>
        ASC_ASCII = 18,
        /// <summary>
        /// Curve format - a simple whitespace seperated format that holds points in ascii form, one point for each line
        /// </summary>
        CURVE_ASCII = 20,
        /// <summary>
        /// Polygon file format.
        /// </summary>
        PLY_ASCII = 28,
        /// <summary>
        /// CNC file format.
        /// </summary>
        CNC_ASCII = 30,
        /// <summary>
        /// Polygon file format.
        /// </summary>
        PLY_BINARY = 13,
        /// <summary>
        /// Draco file format.
        /// </summary>
        DRACO_BINARY = 51,
        /// <summary>
        /// Direct byte array containing the draco binary compressed date without any other data as is written to disk in the chunks of a gdp.
        /// In difference to the gdp support for storing the draco binary compressed data directly, there is no Object as header, nor feature information etc.
        /// It is just the pure draco binary compressed data.
        /// </summary>
        DRACO_TREAT_BINARY = 53,

        // NOTE: these formats should not be used for data exchange, its only used for intern serialization through the complete .dlx
        /// <summary>
        /// Generic Lcsdf file format.
        /// </summary>
        LCSDFA = 15,
        /// <summary>
        /// Object format BINARY (.off); this loader loads up to 1024 additional vertex data that allow storing geometry weights and texture coordinates as well (since since OFF does not support additional data, we use a special coding)
        /// This is the same file format as OFF_BINARY_EXTENDED, but also stores meta-data.
        /// </summary>
        OFF_BINARY_EXTENDED_WITH_META_DATA = 35,
        /// <summary>
        /// Open mesh file format.
        /// Melsaren will soon ignore this file format.
        /// </summary>
        SDFA_BINARY = 97,
        /// <summary>
        /// Obselete.
        /// </summary>
        ObjZiZa_BINARY = 99,
        /// <summary>
        /// SpatialXporter file format.
        /// Melsaren will soon ignore this file format.
        /// </summary>
        SNX = 101,
        /// <summary>
        /// Encrypted 3D mesh file format.
        /// </summary>
        CryptoMeshLoad = 103,
        /// <summary>
        /// Encrypted 3D mesh file format.
        /// </summary>
        CryptoMeshSave = 105,
        /// <summary>
        /// Open mesh file format.
        /// Melsaren will soon ignore this file format.
        /// </summary>
        DRMSDFA = 107,
        /// <summary>
        /// Open mesh file format.
        /// Melsaren will soon ignore this file format.
        /// </summary>
        CSDFA = 109,
        /// <summary>
        /// Every member has an explicit value, and declaration order does not follow them;
        /// OBJ_ASCII (8) is declared before STL_BINARY (1). Check each new number against the whole
        /// list, because a duplicate value would compile silently as an alias. The values from 97
        /// to 111 are all odd, and so are 41 and 43.
        /// </summary>
        CryptoPointCloud = 111, 
        /// <summary>
        /// Nesting encryption format
        /// </summary>
        NestingEncryption = 41,
        /// <summary>
        /// Nesting interop encryption format
        /// </summary>
        NestingInteropEncryption = 43

    };

    /// <summary>
    /// Describes possible ways to use the mouse collider. Can be never used, will
    /// only be used when no other part that is visible is under the mouse, or always
    /// when in vertex mode.
    /// </summary>
    [Serializable]
    public enum MouseColliderState
    {
        /// <summary>
        /// Zero is the default of an uninitialized field, so an unset state means the collider is
        /// never used.
        /// </summary>
        Never = 0, // invisible and never used
        Always = 1, // visible and always used.
        IfNothingElseIsUnderMouse = 2 // mouse collider will not be used nor drawn if any other visible object is under the mouse cursor
    };

    /// <summary>
    /// Marked Serializable, so keep numeric values stable once they have been stored.
    /// </summary>
    [Serializable]
    public enum MouseColliderVisibilityHotkeyBehavior
    {
        /// <summary>
        /// Zero, so this is the behavior of an uninitialized field.
        /// </summary>
        Default = 0, // on off button shows all meshes (visible and non visible)
        ShowHideObjectsWithMouseButtonClicksDoNotConsiderDisabledMouseCollider = 1, // on off button shows only currently visible meshes. No disabled objects (due to mouse collider missing) will be considered
    };

    /// <summary>
    /// Describes a texturemapping type.
    /// </summary>
    public enum DrawingModeOnWaxupMarginlessArea
    {
        /// <summary>
        /// Use shading of waxup with different opacity
        /// </summary>
        Shading = 0,
        /// <summary>
        /// Use classic textured mapping (currently obselete)
        /// </summary>
        TextureSpace = 1
    }

    /// <summary>
    /// Describes how a normal vector calculation shall happen.
    /// </summary>
    public enum NeihgborWeightType
    {
        /// <summary>
        /// Default and Simple have different values (0 and 1). Code that treats them alike must
        /// test for both.
        /// </summary>
        Default = 0, /// same as Simple. However changing the default behaviour might let enforce changing of this enum
        Simple = 1, /// simple averaged normal vectors of vertex-to-neighbor-vertices
        Cotangent = 2, /// the simple average is weighted by the cotangent as defined in [../MelsaRen/papers/Fast_and_Simple_Feature-Preserving_Processing_for_Translucent_Objects.pdf]
        CotangentVoronoi = 3, /// the voronoi area between original vertices and designated frontier
        MeanValueTangent = 4, /// similar to presentation on n-surface interpolations
        MeanValueTangentVoroni = 5, /// same as above, but afterwards divided by voroni area
    }
}
