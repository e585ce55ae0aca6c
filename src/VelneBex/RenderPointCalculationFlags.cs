/*
 * Combinable flags; Default is 0, meaning neither option is set.
 */
using System;

namespace VelneBex;

[Flags]
public enum RenderPointCalculationFlags 
{ 
    Default = 0x0 ,
    AsFewAsPossible = 0x1,
    ForceStraightLineRendering = 0x2
};
