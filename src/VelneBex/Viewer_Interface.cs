using System.Collections.Generic;
using System.Windows.Forms;

namespace VelneBex
{
    /// <summary>
    /// Service interface on top of ViewerObject for processing write-out of abutment-bottoms
    /// </summary>
    public interface IAbutmentBottomService
    {
        /// <summary>
        /// Checks if the screwchannel of the abutment bottom cross the support tibase. If yes, then the support is cut by the screchannel
        /// </summary>
        RetVal CutScrewChannelOutOfTiBaseSupport(ViewerObject tiBaseSupportMesh,
            Vec3 screwChannelDirection, Vec3 screwChannelCenter, float screwChannelRadius);

        /// <summary>
        /// Segments the tibase-Abutment into 4 parts and stores them in meta-data. 
        /// Finds first the center of a connectoline between all pairs of neighbor teeth. 
        /// Then it calculates a plane--with a given normal vector--through these points.
        /// This plane segments the to-be abutment into 4 parts. This is needed for preprocessing
        /// the abutement for a second pass of screwchannel drilling.
        /// </summary>
        RetVal AbutmentSupportSegmentBorders(ViewerObject support, Vec3 AxisOcclusal);
    };


    /// <summary>
    /// Service interface on ViewerObject for attachment information kept in meta data.
    /// </summary>
    public interface IAttachmentDotNet
    {
        RetVal StoreMergedAttachmentInformationIntoMetaData(ViewerObject viewerObject, ViewerObject viewerObjectThatMightAlreadyContainMergedAttachments, bool includeNonMergedInformation, bool includeNonMergedInformationWasSubtract);

        /// <summary>
        /// Returns a plain int instead of a RetVal, so a failure cannot be reported through a
        /// RetVal code here.
        /// </summary>
        int RemoveMergedAttachmentInformationFromMetaDataThatAreTooFarAway(ViewerObject bridgePart);
        Dictionary<int, int> UpdateSubObjectMetaDataAfterRemoval(ViewerObject meshObject);
    };

    /// <summary>
    /// Service interface on ViewerObject for splitting one bridge into two parts with a splitter
    /// object.
    /// </summary>
    public interface IBridgeSplitDotNet
    {

        /// <summary>
        /// The output parts are passed by value, not as ref or out. The caller must create both
        /// objects before the call, because the method cannot hand back new instances.
        /// </summary>
        RetVal SplitBridge(ViewerObject bridge, ViewerObject splitter, Vec3 splitterAxis, ViewerObject out_splitpart1, ViewerObject out_splitpart2, global::VelneBex.AsyncOperationWatchDog puppy);
        /// <summary>
        /// Call this and IsValidSplitter before SplitBridge to reject unsuitable input early.
        /// </summary>
        bool IsValidForSplitBridge(ViewerObject bridge);
        bool IsValidSplitter(ViewerObject splitter);

            /** Attempt to determine how to treat meta data. 
                      * Currently this just copies over everything from original bridge into the 2 parts.
                      *       */
            int WasBottomCut(ViewerObject bridge, ViewerObject bridgePart1, ViewerObject bridgePart2, Dictionary<int, Vec3> teethCenters);
            /// <summary>
            /// Has the same inputs as WasBottomCut plus the splitter object.
            /// </summary>
            int WasPreparationCut(ViewerObject bridge, ViewerObject splitter, ViewerObject bridgePart1, ViewerObject bridgePart2, Dictionary<int, Vec3> teethCenters);
    };

    public interface IMeshFactoryDotNetService
    {
        /**
        * Topologically connects edges by using only unique vertex positions.
        * assigns vertex indices such that every edge (pair of faces sharing the same 2 vertices)
        * is unyfyed such that an edge is definitely shared as soon as it exists twice. By this the eges become maybe topological connections
        * that tell that vertices lying on the same place might be regarded as one and the same fertex from a meshTraversing point of view.
        * This might lead to even more connections than originally existent, since two different vertices might existed at the same place
        * in the platonic model. For example such degenerate mesh, that might represent a thicker boundary region is thinned down to a open face manifold.
        * This results in vertices that are located at the same position in the platonic model are now shared as the same vertex, but not explicitly
        * indicated as so to be the same vertex of the platonic model.
        *
        * This code is only necessary since we rely completely on the connection of the edges!
        */
        void enforce_manifold_topology(ViewerObject meshObject);

        /**
        * Removes all parts of a triangle mesh that are not connected to the largest portion of the mesh.
        * Connection is that of vertices that are used in several triangles.
        * One part is defined by such connection.
        * @param[in/out] meshObject triangle mesh whose components shall be removed
        * @param[in] componentMustContainLessThenThisNumberOfVertices parts (!=connection of triangle mesh indicated by number of occurences of vertices) are removed if the contain less than the number of vertices specified by this parameter
        * @return -1 if something nasty happened, number of removed components if successful
        */
        int removeSmallComponents(ViewerObject meshObject, int componentMustContainLessThenThisNumberOfVertices, bool forceTopologycalEdgeConnections);
    }

    /// <summary>
    /// Disposable handle. HasRef reports whether it currently holds a mesh reference.
    /// </summary>
    public interface IMeshReferenceDotNet : System.IDisposable
    {
        /// <summary>
        /// Checks if the handle has a meshreference.
        /// </summary>
        bool HasRef();
    }

    /// <summary>
    /// Service interface on ViewerObject for model building. It takes two objects and returns one
    /// plane.
    /// </summary>
    public interface IModelBuilderNativeService
    {
        /// <summary>
        /// The regularization factor is a double passed straight through. This signature sets no
        /// range for it.
        /// </summary>
        CPlane FindLogisticRegressionPlane(
            ViewerObject obj1,
            ViewerObject obj2,
            double regularizationFactor);
    }
}
