/*
 * Holds the tuning values for a 3D registration between a moving and a static model as public
 * fields, with three constructors that fill them. The full constructor takes most values from the
 * caller. The four-argument one takes only the iteration count, stop error, maximum distance and
 * overlap factor. The parameterless one uses fixed defaults. All three give the sampling flags,
 * edge lengths, pivot point and the two radius fields the same starting values, so code that reads
 * a new settings object can rely on those.
 */
using System;
using System.Collections.Generic;


namespace VelneBex
{
    /// <summary>
    /// With the Serializable attribute, every field below is written out when a settings object is
    /// serialized.
    /// </summary>
    [Serializable]
    public class Registration3DSettings
    {
        /// <summary>
        /// Point pairs; both constructors that do not take this list leave it null, so readers must
        /// handle null as well as an empty list.
        /// </summary>
        public List<KeyValuePair<Vec3, Vec3>> fromPointToPointInGlobalSpaceManually;
        /// <summary>
        /// Every constructor sets this to positive infinity rather than leaving the field default
        /// of 0.
        /// </summary>
        public double fromPointToPointInGlobalSpaceManuallyGraceRadius;
        public double useOnlySurfaceInDistanceToClickPoints;
        public int nIterations;
        public double stopError;
        /// <summary>
        /// The two simpler constructors give this box an all-zero matrix and set nJiggleTries to 0.
        /// </summary>
        public OBox3 jiggleBox;
        public int nJiggleTries;
        public Vec3 rotationAxis;
        /// <summary>
        /// Starts as Vec3.NaN in every constructor and none of them takes it as an argument, so
        /// only a direct assignment gives it a real point.
        /// </summary>
        public Vec3 rotationAxisPivotPoint;
        public bool flipRotationAxisInSecondRun;
        public int phiSteps;
        public int thetaSteps;
        public int visualizationType;
        /// <summary>
        /// Set to 0 by every constructor and taken as an argument by none.
        /// </summary>
        public int visualizationModelVisibilityRestriction;
        public FeatureLabel ignore_these_feature_labels_in_moving_model;
        public FeatureLabel ignore_these_feature_labels_in_static_model;
        public FeatureLabel restrict_to_these_feature_labels_in_moving_model;
        public FeatureLabel restrict_to_these_feature_labels_in_static_model;
        /// <summary>
        /// The parameterless constructor uses float.MaxValue, which widens to about 3.4e38 as a
        /// double, well below double.MaxValue.
        /// </summary>
        public double maxDistance;
        public double overlapFactor;
        public bool disable_model_sampling_moving;
        public bool disable_model_sampling_static;
        /// <summary>
        /// Both edge lengths start at 1.0 in each constructor, and no constructor takes them as
        /// arguments.
        /// </summary>
        public double model_sampling_moving_edge_length;
        public double model_sampling_static_edge_length;
        public bool only_nearest_model_sampling_moving;
        public bool only_nearest_model_sampling_static;
        /// <summary>
        /// The full constructor never assigns this, so there it keeps the bool default false, the
        /// same value the other two constructors set explicitly.
        /// </summary>
        public bool surfaceNormalsMayBeInverted;

        /// <summary>
        /// Stores the caller's list reference itself, not a copy, so later edits to that list show
        /// up in these settings, and a null list stays null. The visibility restriction, sampling
        /// flags, edge lengths, pivot point and both radii are not parameters and get fixed
        /// starting values.
        /// </summary>
        public Registration3DSettings(List<KeyValuePair<Vec3, Vec3>> fromPointToPointInGlobalSpaceManually,
            int nIterations, double stopError, OBox3 jiggleBox, int nJiggleTries,
            Vec3 rotationAxis, bool flipRotationAxisInSecondRun,
            int phiSteps, int thetaSteps, int visualizationType,
            FeatureLabel ignore_these_feature_labels_in_moving_model,
            FeatureLabel ignore_these_feature_labels_in_static_model,
            FeatureLabel restrict_to_these_feature_labels_in_moving_model,
            FeatureLabel restrict_to_these_feature_labels_in_static_model,
            double maxDistance, double overlapFactor)
        {
            this.fromPointToPointInGlobalSpaceManually = fromPointToPointInGlobalSpaceManually;
            this.nIterations = nIterations;
            this.stopError = stopError;
            this.jiggleBox = jiggleBox;
            this.nJiggleTries = nJiggleTries;
            this.rotationAxis = rotationAxis;
            this.flipRotationAxisInSecondRun = flipRotationAxisInSecondRun;
            this.phiSteps = phiSteps;
            this.thetaSteps = thetaSteps;
            this.visualizationType = visualizationType;
            this.visualizationModelVisibilityRestriction = 0;
            this.ignore_these_feature_labels_in_moving_model = ignore_these_feature_labels_in_moving_model;
            this.ignore_these_feature_labels_in_static_model = ignore_these_feature_labels_in_static_model;
            this.restrict_to_these_feature_labels_in_moving_model = restrict_to_these_feature_labels_in_moving_model;
            this.restrict_to_these_feature_labels_in_static_model = restrict_to_these_feature_labels_in_static_model;
            this.maxDistance = maxDistance;
            this.overlapFactor = overlapFactor;
            this.disable_model_sampling_moving = false;
            this.disable_model_sampling_static = false;
            this.only_nearest_model_sampling_moving = true;
            this.only_nearest_model_sampling_static = true;
            this.model_sampling_moving_edge_length = 1.0;
            this.model_sampling_static_edge_length = 1.0;
            this.rotationAxisPivotPoint = Vec3.NaN;
            this.fromPointToPointInGlobalSpaceManuallyGraceRadius = Double.PositiveInfinity;
            this.useOnlySurfaceInDistanceToClickPoints = Double.PositiveInfinity;
        }

        /// <summary>
        /// Leaves the manual point list null and sets every other field exactly as the
        /// parameterless constructor does, apart from the four supplied values.
        /// </summary>
        public Registration3DSettings(int nIterations,
            double stopError, double maxDistance, double overlapFactor)
        {
            this.nIterations = nIterations;
            this.stopError = stopError;
            this.jiggleBox = new OBox3 { MatrixFromStandardBox = Matrix4.Zero };
            this.nJiggleTries = 0;
            this.flipRotationAxisInSecondRun = false;
            this.phiSteps = 0;
            this.thetaSteps = 0;
            this.visualizationType = 0;
            this.visualizationModelVisibilityRestriction = 0;
            this.ignore_these_feature_labels_in_moving_model = FeatureLabel.NONE;
            this.ignore_these_feature_labels_in_static_model = FeatureLabel.NONE;
            this.restrict_to_these_feature_labels_in_moving_model = FeatureLabel.NONE;
            this.restrict_to_these_feature_labels_in_static_model = FeatureLabel.NONE;
            this.maxDistance = maxDistance;
            this.overlapFactor = overlapFactor;
            this.disable_model_sampling_moving = false;
            this.disable_model_sampling_static = false;
            this.only_nearest_model_sampling_moving = true;
            this.only_nearest_model_sampling_static = true;
            this.model_sampling_moving_edge_length = 1.0;
            this.model_sampling_static_edge_length = 1.0;
            this.surfaceNormalsMayBeInverted = false;
            this.rotationAxisPivotPoint = Vec3.NaN;
            // The axis is the zero vector here, whereas the full constructor takes it from the
            // caller.
            this.rotationAxis = Vec3.Zero;
            this.fromPointToPointInGlobalSpaceManuallyGraceRadius = Double.PositiveInfinity;
            this.useOnlySurfaceInDistanceToClickPoints = Double.PositiveInfinity;
        }

        /// <summary>
        /// Gives the defaults used when nothing is supplied; like the four-argument constructor it
        /// leaves the manual point list null, so a settings object made with new
        /// Registration3DSettings() has no point pairs to read.
        /// </summary>
        public Registration3DSettings()
        {
            this.nIterations = 400;
            this.stopError = 0.001;
            this.jiggleBox = new OBox3 { MatrixFromStandardBox = Matrix4.Zero };
            this.nJiggleTries = 0;
            this.flipRotationAxisInSecondRun = false;
            this.phiSteps = 0;
            this.thetaSteps = 0;
            this.visualizationType = 0;
            this.visualizationModelVisibilityRestriction = 0;
            this.ignore_these_feature_labels_in_moving_model = FeatureLabel.NONE;
            this.ignore_these_feature_labels_in_static_model = FeatureLabel.NONE;
            this.restrict_to_these_feature_labels_in_moving_model = FeatureLabel.NONE;
            this.restrict_to_these_feature_labels_in_static_model = FeatureLabel.NONE;
            this.maxDistance = float.MaxValue;
            this.overlapFactor = 0.3;
            this.disable_model_sampling_moving = false;
            this.disable_model_sampling_static = false;
            this.only_nearest_model_sampling_moving = true;
            this.only_nearest_model_sampling_static = true;
            this.surfaceNormalsMayBeInverted = false;
            this.model_sampling_moving_edge_length = 1.0;
            this.model_sampling_static_edge_length = 1.0;
            this.rotationAxisPivotPoint = Vec3.NaN;
            this.rotationAxis = Vec3.Zero;
            this.fromPointToPointInGlobalSpaceManuallyGraceRadius = Double.PositiveInfinity;
            this.useOnlySurfaceInDistanceToClickPoints = Double.PositiveInfinity;
        }
    }
}
