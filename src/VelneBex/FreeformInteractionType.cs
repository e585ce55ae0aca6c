namespace VelneBex;

/// <summary>
/// Global_Plane has no explicit value and becomes 1.
/// </summary>
public enum FreeformInteractionType
{
	/// <summary> First mouse down will never create a plane. User must click on polygon. </summary> 
	Default = 0,
	/// <summary> Regardless if mouse hit polygon or not we always use a global plane. </summary>
	Global_Plane
};
