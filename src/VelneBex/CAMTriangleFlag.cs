/*
 * Names the byte codes that tag triangles with a surface category, in bands: 1–34 crown, abutment,
 * pontic, implant and related surfaces; 50–69 prosthetic teeth and bases; 100–126 connectors,
 * waxups, bars and attachments; 201–226 chewing surface, fissures and model surfaces. 0 and 255
 * mark undefined and unknown. The codes are sparse, so a byte read from data may match no member.
 */
namespace VelneBex;

/// <summary>
/// The byte base caps every code at 255. A cast from any byte succeeds, even for unnamed gaps such
/// as 6, 7 or 9, and yields an unnamed value.
/// </summary>
public enum CAMTriangleFlag : byte
{
  /// <summary>
  /// Zero, so a default-initialized flag holds this value.
  /// </summary>
  UNDEFINED                                               = 0,
  CROWN_INNER_SURFACE                                     = 1,
  CROWN_BOUNDARY_AT_PREPARATION_MARGIN                    = 2,
  CROWN_BOUNDARY_MIDDLE                                   = 3,
  CROWN_BOUNDARY_OUTER                                    = 4,
  /// <summary>
  /// Numbered 5; the next named code is 8, which leaves 6 and 7 unnamed.
  /// </summary>
  RESERVED5                                               = 5,
  COPING_OR_REDUCED_CROWN                                 = 8,
  ABUTMENT_TOP                                            = 10,
  ABUTMENT_TOP_FRICTION                                   = 11,
  PRIMARY_TELESCOPE                                       = 12,
  PRIMARY_TELESCOPE_FRICTION                              = 13,
  PONTIC_BOTTOM                                           = 15,
  PONTIC                                                  = 18,
  WAXUP                                                   = 19,
  EMERGENCE_PROFILE                                       = 20,
  IMPLANT_GEOMETRY                                        = 21,
  IMPLANT_SCREWCHANNEL                                    = 22,
  IMPLANT_SCREWCHANNEL_TOP_SAFETY_AREA                    = 23,
  IMPLANT_SCREWCHANNELEDIT_OUTSIDE                        = 24,
  IMPLANT_SCREWCHANNEL_ANGULATED_BEND                     = 25,
  IMPLANT_SCREWCHANNELEDIT_INNER_EXTENSION_SHAPE          = 27,
  ANATOMIC_CROWN                                          = 28,
  GINGIVA                                                 = 29,
  IMPLANT_MERGE_BOTTOM_GEOMETRY                           = 31,
  IMPLANT_MERGE_BOTTOM_EMERGENCE_PROFILE                  = 32,
  IMPLANT_MERGE_BOTTOM_SCREWCHANNEL                       = 33,
  IMPLANT_SCREWCHANNELEDIT_OUTSIDE_TOP                    = 34,
  PROSTHETIC_TOOTH                                        = 50,
  PROSTHETIC_TOOTH_POCKET_OR_TOOTH_BOTTOM                 = 51,
  PROSTHETIC_TOOTH_CHEWING_SURFACE                        = 52,
  PROSTHETIC_TOOTH_FISSURES                               = 53,
  /// <summary>
  /// Each adjusted prosthetic tooth code is its base code plus 5: 50 becomes 55, 51 becomes 56, 52
  /// becomes 57 and 53 becomes 58.
  /// </summary>
  PROSTHETIC_TOOTH_ADJUSTED                               = 55,
  PROSTHETIC_TOOTH_POCKET_OR_TOOTH_BOTTOM_ADJUSTED        = 56,
  PROSTHETIC_TOOTH_CHEWING_SURFACE_ADJUSTED               = 57,
  PROSTHETIC_TOOTH_FISSURES_ADJUSTED                      = 58,
  PROSTHETIC_BASE                                         = 60,
  PROSTHETIC_BASE_TOOTHPOCKET                             = 61,
  PROSTHETIC_BASE_BOTTOM                                  = 62,
  /// <summary>
  /// Highest code in the 50–69 band; 63 to 68 have no names.
  /// </summary>
  FULL_DENTURE_END                                        = 69,
  /// <summary>
  /// Starts the 100-range band, whose members are sparse: 100, 108, 118, 120 to 122 and 126.
  /// </summary>
  CONNECTOR                                               = 100,
  WAXUP_REDUCED                                           = 108,
  WAXUP_ANATOMIC                                          = 118,
  BAR                                                     = 120,
  BAR_PILLAR                                              = 121,
  BAR_WAXUP_BOTTOM_UPPER_CONTACT_SURFACE                  = 122,
  ATTACHMENT_GEOMETRY_ADDED_OR_SUBTRACTED                 = 126,
  /// <summary>
  /// After 201 and 202 the codes jump to 210; from there, 210 through 226 are consecutive.
  /// </summary>
  CHEWING_SURFACE                                         = 201,
  FISSURES                                                = 202,
  MODEL_ANATOMIC                                          = 210,
  MODEL_BOTTOM                                            = 211,
  MODEL_SIDE                                              = 212,
  MODEL_SIDE_HIGHLIGHTED                                  = 213,
  MODEL_CUT_SURFACE                                       = 214,
  MODEL_PLATE_PIN                                         = 215,
  MODEL_CONCAVITY                                         = 216,
  MODEL_DITCH                                             = 217,
  MODEL_DIE_SHAFT                                         = 218,
  MODEL_IMPLANT_RETENTION                                 = 219,
  MODEL_GINGIVA_MASK_SEAT                                 = 220,
  MODEL_ATTACHMENT                                        = 221,
  MODEL_WAXUP                                             = 222,
  MODEL_HOLLOW_BOTTOM_CAVITY                              = 223,
  MODEL_IMPLANT_SUPPORT                                   = 224,
  MODEL_CUTAWAY                                           = 225,
  MODEL_TEXT_ATTACHMENT                                   = 226,
  /// <summary>
  /// 255 is the largest byte value, so no code can lie above it.
  /// </summary>
  UNKNOWN                                                 = 255,
};
