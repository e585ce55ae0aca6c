/*
 * Numbers the center-point choices 0 to 4, with 0 named Ignore.
 */
namespace VelneBex;

public enum FreeformCenterPointType
{
	Ignore = 0,
	Local = 1,
	Global = 2,
	CenterOfAllFreeformingElement = 3,
	CenterOfAllElements = 4
};
