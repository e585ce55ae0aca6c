/*
 * Edits a production blank in the viewer. Most setters cast ___GetObject3DPointer to the native
 * ProductionBlankEditObject, forward the value and call GC.KeepAlive afterwards. A managed part
 * decides the visibility of the invalid-placement outline from outline_enabled and from the blank
 * and reconstruction objects. It also toggles a list of auto-hide parts with a stored opacity.
 * Disposal runs its own cleanup and then the base class's.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
    [Serializable]
    public partial class ProductionBlankEditInterface : BasicEditInterface
    {
        /// <summary>
        /// The blank; its visibility, together with the reconstructions', decides whether the
        /// outline can show.
        /// </summary>
        ViewerObject _blank;

        List<ViewerObject> _reconstructions;

        /// <summary>
        /// Highlight shown for invalid placement; its colors come from
        /// InvalidPlacementHighlightColor and its visibility from UpdateOutlineVisibility.
        /// </summary>
        ViewerObject _outline;

        List<ViewerObject> auto_hide_parts;

        /// <summary>
        /// Opacity given to the auto-hide parts each time ChangeAutoHidePartVisibility shows them.
        /// </summary>
        double auto_hide_blank_opacity;

        bool is_under_mouse;

        /// <summary>
        /// Set through IsPlacementInvalid; the outline can only be visible while this is true.
        /// </summary>
        bool outline_enabled;

        public ViewerObject Blank
        {
            get {
                return _blank;
            }
        }

        public unsafe bool ShowControls
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())->set_show_controls(value);
                GC.KeepAlive(this);
            }
        }

        public unsafe int ShowControlMode
        {
            set {
                ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())->set_show_control_mode(value);
                GC.KeepAlive(this);
            }
        }

        public unsafe int ShowNestingDirMode
        {
            set {
                ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())->set_show_nesting_dir_mode(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The angles are narrowed from double to float before they reach the native object.
        /// </summary>
        public unsafe void SetMachineLimits(double machineLimitXAngRad, double machineLimitYAngRad)
        {
            ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())->SetMachineLimits((float)machineLimitXAngRad, (float)machineLimitYAngRad);
            GC.KeepAlive(this);
        }

        public unsafe double SnapBackAngleRad
        {
            set
            {
                ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())
                    ->set_snap_back_angle_rad((float)(value));
                GC.KeepAlive(this);
            }
        }

        public unsafe int DisplayAngleDecimals
        {
            set {
                ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())->set_display_angle_sexagesimal_decimals(value);
                GC.KeepAlive(this);
            }
        }

        public unsafe int DisplayAngleVisualizationMode
        {
            set {
                ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())->set_display_angle_visualization_mode(value);
                GC.KeepAlive(this);
            }
        }

        public Color InvalidPlacementHighlightColor
        {
            set {
                // With no outline the color is dropped, not stored, so a color set before the
                // outline exists is lost.
                if(null != _outline)
                {
                    _outline.ColorDiffuse    = value;
                    _outline.ColorAmbient    = value;
                    _outline.ColorEmissive   = value;
                    _outline.ColorSpecular   = value;

                    GC.KeepAlive(this);
                }
            }
        }

        public double AutoHideBlankOpacity
        {
            set {
                // Only stored; parts already shown keep their old opacity until the next
                // ChangeAutoHidePartVisibility(true).
                auto_hide_blank_opacity = value;
            }
        }

        public unsafe bool AppActivated
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())->set_app_activated(value);
                // After the native update a redraw is requested, and skipped when there is no
                // viewer.
                var viewer = GetViewer();
                if(null != viewer) {
                    viewer.EnforceDrawLater();
                }
                GC.KeepAlive(this);
            }
        }

        public bool IsUnderMouse
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                // Only stored; no native call is made.
                is_under_mouse = value;
            }
        }

        public unsafe bool ShowRestrictedZRotationControl
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())->set_show_restricted_z_rotation_control(value);
                GC.KeepAlive(this);
            }
        }

        public unsafe bool ReconstructionContrainsCrowns
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())->set_reconstruction_contains_crowns(value);
                GC.KeepAlive(this);
            }
        }

        public bool IsPlacementInvalid
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                // The outline is recomputed at once, so setting this needs no separate
                // UpdateOutlineVisibility call.
                outline_enabled = value;
                UpdateOutlineVisibility();
            }
        }

        public unsafe void UpdateRotationCenter()
        {
            ((DentalConstruction.ProductionBlankEditObject*)___GetObject3DPointer())->UpdateRotationCenter();
            GC.KeepAlive(this);
        }

        public void AddAutoHidePart(ViewerObject obj)
        {
            // Duplicates are kept, so a part added twice is toggled twice.
            auto_hide_parts.Add(obj);

            GC.KeepAlive(this);
        }

        public void ChangeAutoHidePartVisibility([MarshalAs(UnmanagedType.U1)]bool on)
        {
            ViewerObject obj;
            
            var enumerator = auto_hide_parts.GetEnumerator();
            if(enumerator.MoveNext()) do {
                obj = enumerator.Current;
                obj.Visible = on;
                // Hiding leaves opacity untouched; only showing reapplies auto_hide_blank_opacity.
                if(on) {
                    obj.Opacity = auto_hide_blank_opacity;
                }
            } while(enumerator.MoveNext());

            GC.KeepAlive(this);
        }

        public void UpdateOutlineVisibility()
        {
            if(_outline == null) {
                return;
            }

            // With no reconstruction list the outline keeps whatever visibility it had. _blank is
            // read only in this branch, so it must be set whenever _reconstructions is.
            if(_reconstructions != null) {
                bool reconstruction_visible = false;
                foreach(var reconstruction in _reconstructions) {
                    if(reconstruction.Visible) {
                        reconstruction_visible = true;
                        break;
                    }
                }
                // Example: with outline_enabled true, the blank hidden and one of two
                // reconstructions visible, the outline is visible. With outline_enabled false it
                // is hidden regardless.
                _outline.Visible = (outline_enabled
                                       && (_blank.Visible || reconstruction_visible));
                GC.KeepAlive(this);
            }
        }

        private void Dispose_()
        {
            Finalize_(); 
        }

        /// <summary>
        /// Each base.Dispose sits in finally so the base class is released even when this class's
        /// cleanup throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            if(disposing) {
                try {
                    Dispose_();
                } finally {
                    base.Dispose(true);
                }
            } else {
                try {
                    Finalize_();
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }
}
