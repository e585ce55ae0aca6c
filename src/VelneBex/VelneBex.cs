/*
 * Wraps a native mesh engine for managed callers. MelsaRenNatives forwards settings, per-mesh
 * confidentiality flags and extension strings to NativeModule, and answers dongle and soft-license
 * queries with fixed values. WeightFunction, ABox3 and OBox3 are value types that copy themselves
 * into and out of native structs through pointers. WeightFunction evaluates a radial falloff
 * weight and its derivative from seven parameters; ABox3 is an axis-aligned box kept as a min and
 * a max corner; OBox3 is an oriented box kept as a matrix that maps the cube from -1 to 1 onto it,
 * with the zero matrix as its empty value, and it builds on ABox3 for conversion, corner numbering
 * and clamping. The static constructor of MelsaRenNatives runs its debugger and trace check before
 * any member of that class can be used, and LogToSessionEventOrTraceHandler is process-wide state
 * that redirects session-event logging.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace VelneBex
{
    // ================================================================
    //  BackgroundGradient
    // ================================================================
    public struct BackgroundGradient
    {
        /// <summary>
        /// ColorStart and ColorEnd are the two ends of the gradient; both constructors set
        /// m_Enabled to true, so only a default-initialised value starts with it false.
        /// </summary>
        public System.Drawing.Color ColorStart;
        public System.Drawing.Color ColorEnd;
        public double angle;
        public bool m_Enabled;
        public double startOffset;
        public double endOffset;
        public BackgroundGradient(System.Drawing.Color ColorStart, System.Drawing.Color ColorEnd, double angle, double startOffset, double endOffset)
        {
            this.ColorStart = ColorStart; this.ColorEnd = ColorEnd; this.angle = angle;
            this.startOffset = startOffset; this.endOffset = endOffset;
            m_Enabled = true;
        }
        /// <summary>
        /// Leaves startOffset and endOffset at their default of 0.
        /// </summary>
        public BackgroundGradient(System.Drawing.Color ColorStart, System.Drawing.Color ColorEnd, double angle)
        {
            this.ColorStart = ColorStart; this.ColorEnd = ColorEnd; this.angle = angle;
            m_Enabled = true;
        }
    }

    // ================================================================
    //  MelsaRenNatives
    // ================================================================
    public static partial class MelsaRenNatives
    {
        // --- static ---

        static MelsaRenNatives()
        {
            // Runs once, on first use of any member of MelsaRenNatives in any part of this partial
            // class. The returned flag is discarded, so only the change to Trace.AutoFlush and a
            // possible throw take effect.
            RedirectStandardOutToTraceListenerIfRequired();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool RedirectStandardOutToTraceListenerIfRequired()
        {
            // Either switch counts wherever it appears in the raw command line, even inside
            // another argument, because the test is a plain substring search.
            string commandLine = Environment.CommandLine;
            bool flag = commandLine.Contains("/DebugRedirectOutputToTrace") || commandLine.Contains("/DebugShowConsole");
            // Only without a managed debugger and without a reported native debugger does the
            // method return normally.
            if (!Debugger.IsAttached && !VelneBexInfo.IsDebuggerNativePresent)
            {
                if (flag && Trace.Listeners is not null)
                {
                    // An already registered ConsoleTraceListener turns the flag off, so AutoFlush
                    // is left as it is and the method reports false.
                    foreach (TraceListener listener in Trace.Listeners)
                    {
                        if (listener is ConsoleTraceListener) { flag = false; break; }
                    }
                    // AutoFlush makes every Trace write flush its listeners at once.
                    if (flag) Trace.AutoFlush = true;
                }
                // Example: a command line holding /DebugShowConsole with only the default listener
                // registered sets AutoFlush and returns true; the same command line with a
                // ConsoleTraceListener registered returns false, and without either switch the
                // result is false.
                return flag;
            }
            // Reached whenever a managed debugger is attached or a native debugger is reported.
            // Because the static constructor calls this method, MelsaRenNatives then fails type
            // initialization, and every member access throws TypeInitializationException.
            throw new InvalidOperationException();
        }

        public static ulong GetFirstTimeValue() => NativeModule.GetFirstTimeValue();
        public static void SetExternalApplicationVersionNumber(ulong vn) => NativeModule.SetExternalApplicationVersionNumber(vn);

        /// <summary>
        /// Engine logging, printed through the viewers' printf handlers (Error in
        /// MelsaRenNatives.Viewer.cs also queues the message).
        /// </summary>
        public static void LogPrintf(string str) => NativeModule.LogPrintf(str);

        /// <summary>
        /// Per-mesh confidentiality flags: false for a null mesh and until enforced; enforcing
        /// cannot be undone.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsOutputAsForgedMeshOnly(MelsaRen.IMesh* mesh) => NativeModule.IsOutputAsForgedMeshOnly(mesh);
        public static unsafe void EnforceOutputAsForgedMeshOnly(MelsaRen.IMesh* mesh) => NativeModule.EnforceOutputAsForgedMeshOnly(mesh);
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsSaveMeshToFileAllowCryptoOnly(MelsaRen.IMesh* mesh) => NativeModule.IsSaveMeshToFileAllowCryptoOnly(mesh);
        public static unsafe void EnforceSaveMeshToFileAllowCryptoOnly(MelsaRen.IMesh* mesh) => NativeModule.EnforceSaveMeshToFileAllowCryptoOnly(mesh);
        public static unsafe int CopyIsConfidentialActivatedFlags(MelsaRen.IMesh* target, MelsaRen.IMesh* source) => NativeModule.CopyIsConfidentialActivatedFlags(target, source);

        /// <summary>
        /// The id, version and customer of the dongle the engine reads. This engine has no dongle
        /// reader, so all three are 0, the values of "no dongle".
        /// </summary>
        public static ulong YieDiD => 0;
        public static int YieDiDVersion => 0;
        public static int YieDiDCustomer => 0;

        /// <summary>
        /// Reports false, in line with the NotImplementedException thrown by the serial-number
        /// properties and SoftLicenseSetData below.
        /// </summary>
        public static bool SoftLicenseSupported
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => false;
        }
        public static string SoftLicenseSerialNumber => throw new NotImplementedException("SoftLicenseSerialNumber not supported");
        public static string SoftLicenseSerialNumberGuid => throw new NotImplementedException("SoftLicenseSerialNumberGuid not supported");
        public static string? SoftLicenseMachineGuidN => null;
        /// <summary>
        /// Sets out_SerialNumberGuid to an empty string and then throws, so the caller's variable
        /// is overwritten even though the call fails; in_out_SerialNumber is not touched.
        /// </summary>
        public static int SoftLicenseSetData(string LicenseData, ref string? in_out_SerialNumber, ref string? out_SerialNumberGuid, string? in_MachineGuidLOrNull)
        {
            out_SerialNumberGuid = "";
            throw new NotImplementedException("SoftLicenseSetData not supported");
        }

        /// <summary>
        /// Each read of these properties calls into NativeModule again and converts the result to a
        /// new managed string; nothing is cached here.
        /// </summary>
        public static unsafe string CryptoMeshExtension_NestingInterop => NativeModule.ToManagedString(NativeModule.CryptoMeshExtensionNestingInterop());
        public static unsafe string CryptoMeshExtension_Nesting => NativeModule.ToManagedString(NativeModule.CryptoMeshExtensionNesting());
        public static unsafe string CryptoMeshLoadExtension => NativeModule.ToManagedString(NativeModule.CryptoMeshLoadExtension());
        public static unsafe string CryptoMeshSaveExtension => NativeModule.ToManagedString(NativeModule.CryptoMeshSaveExtension());
        public static unsafe string CryptoPointCloudWithNormalsExtension => NativeModule.ToManagedString(NativeModule.CryptoPointCloudWithNormalsExtension());

        public static void SetAllowForeignDataType(int id, [MarshalAs(UnmanagedType.U1)] bool onOff) => NativeModule.SetAllowForeignDataType(id, onOff);
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetAllowForeignDataType(int id) => NativeModule.GetAllowForeignDataType(id);
        /// <summary>
        /// The setter and getter go through the same NativeModule property, so the flags are held
        /// there and shared by every caller in the process.
        /// </summary>
        public static void SetMeshPlyLoaderReadFlags(ulong flag) => NativeModule.MeshPlyLoaderReadFlags = flag;
        public static ulong GetMeshPlyLoaderReadFlags() => NativeModule.MeshPlyLoaderReadFlags;

        /// <summary>
        /// Returns true on every call, whatever the native call did; read GetAllowLCSDFADataType to
        /// see the setting.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool SetAllowLCSDFADataType([MarshalAs(UnmanagedType.U1)] bool onOff)
        {
            NativeModule.SetAllowLCSDFADataType(onOff);
            return true;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetAllowLCSDFADataType() => NativeModule.GetAllowLCSDFADataType();

        public static byte[]? LoadCryptoBlob(string fname) => null;

        public static void SaveCryptoBlob(string fname, byte[] blob)
        {
            // An empty name is rejected like a null one, and an empty blob like a null blob; both
            // raise ArgumentNullException.
            if (string.IsNullOrEmpty(fname)) throw new ArgumentNullException(nameof(fname));
            if (blob == null || blob.Length == 0) throw new ArgumentNullException(nameof(blob));
            if (File.Exists(fname)) File.Delete(fname);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsMeshForbiddenToBeUsedForLibraryPurposesBecauseOfLicenseIssues(MelsaRen.IMesh* pMesh)
        {
            // A null mesh answers false without reaching the native module.
            if (pMesh == null) return false;
            return NativeModule.IsMeshForbiddenForLibraryUse(default(MelsaRen.mesh.io.MeshFileFormat), pMesh);
        }

        public static void LogToSessionEventOrTrace(string sessionEvent, [MarshalAs(UnmanagedType.U1)] bool IsGlobalStaticErrorThatMightAffectAllSesssions)
        {
            // The handler is read into a local once, so another thread clearing the field between
            // the null test and the call cannot make this path throw NullReferenceException.
            Action<string, bool>? logHandler = LogToSessionEventOrTraceHandler;
            if (logHandler is not null)
                logHandler(sessionEvent, IsGlobalStaticErrorThatMightAffectAllSesssions);
            else
            {
                // Example: the event "abc" is written as "VelneBex::SessionEvent(abc)".
                // The global-error flag is not used on this path.
                string message = "VelneBex::SessionEvent(" + sessionEvent;
                Trace.WriteLine(message + ")");
            }
        }

        public static int MSC_VER => 1944;
        public static bool IsCompiledByVisualStudio2019OrNewer
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => true;
        }
        public static bool IsCompiledByVisualStudio2022OrNewer
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => true;
        }

        /// <summary>
        /// A public static field shared by the whole process: once assigned, every
        /// LogToSessionEventOrTrace call goes to it with both arguments instead of to Trace;
        /// assigning null brings back the Trace path.
        /// </summary>
        public static Action<string, bool>? LogToSessionEventOrTraceHandler;
    }

    // ================================================================
    //  Conversions
    // ================================================================
    public static class Conversions
    {
        /// <summary>
        /// Example: 90 degrees gives 90 / 180 * pi = pi / 2, about 1.5708; RadToDeg maps it back to
        /// 90, apart from rounding.
        /// </summary>
        public static double DegToRad(double degree) => degree / 180.0 * Math.PI;
        public static double RadToDeg(double radians) => radians * 180.0 / Math.PI;
    }

    // ================================================================
    //  WeightFunction
    // ================================================================
    [Serializable]
    public partial struct WeightFunction
    {
        /// <summary>
        /// The seven parameters are private; they are set through Create, the CreateManipulated
        /// copies or setByNativeWeightFunction. exponentionFalloffLambda and
        /// exponentionFalloffRatio appear outside as ExponentionFalloffLower and
        /// ExponentionFalloffUpper.
        /// </summary>
        private double radiusOfInfluence, strength;
        private double linFalloff, squaredFalloff, cubicFalloff;
        private double exponentionFalloffLambda, exponentionFalloffRatio;

        /// <summary>
        /// Takes an untyped pointer so callers need not name the native type; a null pointer leaves
        /// nothing written.
        /// </summary>
        public unsafe void getNativeWeightFunctionDoublePointer(void* pWfncDouble)
        {
            if (pWfncDouble != null)
                getNativeWeightFunction((MelsaRen.WeightFunctionDouble*)pWfncDouble);
        }
        /// <summary>
        /// Same as above for the single-precision native struct.
        /// </summary>
        public unsafe void getNativeWeightFunctionFloatPointer(void* pWfncFloat)
        {
            if (pWfncFloat != null)
                getNativeWeightFunction((MelsaRen.WeightFunctionFloat*)pWfncFloat);
        }

        /// <summary>
        /// Writes these parameters into the native weight function.
        /// </summary>
        public unsafe void getNativeWeightFunction(MelsaRen.WeightFunctionDouble* wfnc)
        {
            wfnc->RadiusOfInfluence = radiusOfInfluence; wfnc->Strength = strength;
            wfnc->LinFalloff = linFalloff; wfnc->SquaredFalloff = squaredFalloff; wfnc->CubicFalloff = cubicFalloff;
            wfnc->ExponentionFalloffLambda = exponentionFalloffLambda; wfnc->ExponentionFalloffRatio = exponentionFalloffRatio;
        }
        /// <summary>
        /// Rounds each parameter to single precision.
        /// </summary>
        public unsafe void getNativeWeightFunction(MelsaRen.WeightFunctionFloat* wfnc)
        {
            wfnc->RadiusOfInfluence = (float)radiusOfInfluence; wfnc->Strength = (float)strength;
            wfnc->LinFalloff = (float)linFalloff; wfnc->SquaredFalloff = (float)squaredFalloff; wfnc->CubicFalloff = (float)cubicFalloff;
            wfnc->ExponentionFalloffLambda = (float)exponentionFalloffLambda; wfnc->ExponentionFalloffRatio = (float)exponentionFalloffRatio;
        }
        /// <summary>
        /// Takes all seven parameters from the native weight function.
        /// </summary>
        public unsafe void setByNativeWeightFunction(MelsaRen.WeightFunctionDouble* wfnc)
        {
            radiusOfInfluence = wfnc->RadiusOfInfluence; strength = wfnc->Strength;
            linFalloff = wfnc->LinFalloff; squaredFalloff = wfnc->SquaredFalloff; cubicFalloff = wfnc->CubicFalloff;
            exponentionFalloffLambda = wfnc->ExponentionFalloffLambda; exponentionFalloffRatio = wfnc->ExponentionFalloffRatio;
        }
        /// <summary>
        /// Each float widens to double exactly, so values written through the float overload of
        /// getNativeWeightFunction and read back keep only single precision.
        /// </summary>
        public unsafe void setByNativeWeightFunction(MelsaRen.WeightFunctionFloat* wfnc)
        {
            radiusOfInfluence = wfnc->RadiusOfInfluence; strength = wfnc->Strength;
            linFalloff = wfnc->LinFalloff; squaredFalloff = wfnc->SquaredFalloff; cubicFalloff = wfnc->CubicFalloff;
            exponentionFalloffLambda = wfnc->ExponentionFalloffLambda; exponentionFalloffRatio = wfnc->ExponentionFalloffRatio;
        }

        public double Strength => strength;
        public double RadiusOfInfluence => radiusOfInfluence;
        public double LinFalloff => linFalloff;
        public double SquaredFalloff => squaredFalloff;
        public double CubicFalloff => cubicFalloff;
        /// <summary>
        /// Lower is the lambda and Upper the exponent of the exponential part, as Evaluate uses
        /// them, not a lower and an upper bound.
        /// </summary>
        public double ExponentionFalloffLower => exponentionFalloffLambda;
        public double ExponentionFalloffUpper => exponentionFalloffRatio;

        /// <summary>
        /// No parameter is checked: negative, zero or NaN values are stored as given and show up in
        /// Evaluate; for instance a radius of 0 or less makes every weight 0.
        /// </summary>
        public static WeightFunction Create(double RadiusOfInfluence, double Strength,
            double LinFalloff, double SquaredFalloff, double CubeFalloff,
            double ExponentionFalloffLower, double ExponentionFalloffUpper)
        {
            WeightFunction r = default;
            r.radiusOfInfluence = RadiusOfInfluence; r.strength = Strength;
            r.linFalloff = LinFalloff; r.squaredFalloff = SquaredFalloff;
            r.cubicFalloff = CubeFalloff;
            r.exponentionFalloffLambda = ExponentionFalloffLower;
            r.exponentionFalloffRatio = ExponentionFalloffUpper;
            return r;
        }

        /// <summary>
        /// WeightFunction is a struct, so var r = this is a full copy; each of these returns a
        /// changed copy and leaves the value it is called on as it was.
        /// </summary>
        public WeightFunction CreateManipulatedRadiusOfInfluence(double newValue) { var r = this; r.radiusOfInfluence = newValue; return r; }
        public WeightFunction CreateManipulatedStrength(double newValue)          { var r = this; r.strength = newValue; return r; }
        public WeightFunction CreateManipulatedLinFalloff(double newValue)        { var r = this; r.linFalloff = newValue; return r; }
        public WeightFunction CreateManipulatedSquaredFalloff(double newValue)    { var r = this; r.squaredFalloff = newValue; return r; }
        public WeightFunction CreateManipulatedCubeFalloff(double newValue)       { var r = this; r.cubicFalloff = newValue; return r; }
        public WeightFunction CreateManipulatedExponentionFalloffLower(double newValue) { var r = this; r.exponentionFalloffLambda = newValue; return r; }
        public WeightFunction CreateManipulatedExponentionFalloffUpper(double newValue) { var r = this; r.exponentionFalloffRatio = newValue; return r; }

        public static unsafe WeightFunction CreateFromNativeWeightFunction(MelsaRen.WeightFunctionFloat* wfnc)
        { WeightFunction r = default; r.setByNativeWeightFunction(wfnc); return r; }
        public static unsafe WeightFunction CreateFromNativeWeightFunction(MelsaRen.WeightFunctionDouble* wfnc)
        { WeightFunction r = default; r.setByNativeWeightFunction(wfnc); return r; }
        /// <summary>
        /// For a null pointer these two return the default value, whose radius of 0 makes Evaluate
        /// return 0 for every distance.
        /// </summary>
        public static unsafe WeightFunction CreateFromNativeWeightFunctionFloatPointer(void* pWfncFloat)
        { WeightFunction r = default; if (pWfncFloat != null) r.setByNativeWeightFunction((MelsaRen.WeightFunctionFloat*)pWfncFloat); return r; }
        public static unsafe WeightFunction CreateFromNativeWeightFunctionDoublePointer(void* pWfncDouble)
        { WeightFunction r = default; if (pWfncDouble != null) r.setByNativeWeightFunction((MelsaRen.WeightFunctionDouble*)pWfncDouble); return r; }

        /// <summary>
        /// A smooth bell of the given radius and strength: the exponential part alone (no
        /// polynomial falloff), lambda = ExponentionFalloffLower, ratio = ExponentionFalloffUpper.
        /// </summary>
        public static WeightFunction smoothDistribution(double RadiusOfInfluence, double Strength,
            double ExponentionFalloffLower, double ExponentionFalloffUpper)
            => Create(RadiusOfInfluence, Strength, 0, 0, 0, ExponentionFalloffLower, ExponentionFalloffUpper);

        /// <summary>
        /// The cubic falloff weighted by CubeFalloff, times the exponential part.
        /// </summary>
        public static WeightFunction cubicDistributionExp(double RadiusOfInfluence, double Strength,
            double CubeFalloff, double ExponentionFalloffLower, double ExponentionFalloffUpper)
            => Create(RadiusOfInfluence, Strength, 0, 0, CubeFalloff, ExponentionFalloffLower, ExponentionFalloffUpper);

        /// <summary>
        /// The weight at distance dist (its sign is ignored): with t = |dist| / RadiusOfInfluence,
        /// Strength * P(t) * E(t) inside the radius and 0 from the radius on (and for a radius of
        /// 0 or less). P(t) = 1 - (lin t + squared t^2 + cubic t^3) / (lin + squared + cubic), or 1
        /// when the three falloffs add up to 0. E(t) = (exp(-lambda t^ratio) - exp(-lambda)) /
        /// (1 - exp(-lambda)) with lambda = ExponentionFalloffLower and ratio =
        /// ExponentionFalloffUpper, and its limit 1 - t^ratio for lambda 0. Both parts are 1 at
        /// the centre and 0 at the radius.
        /// </summary>
        public double Evaluate(double dist)
        {
            // Example: radius 10, strength 2, linear falloff 1, squared and cubic 0, lambda 0,
            // ratio 2, dist 5: t = 0.5, P = 1 - 0.5 = 0.5, E = 1 - 0.25 = 0.75, weight 2 * 0.5 *
            // 0.75 = 0.75.
            double t = relativeDistance(dist);
            // t is 1 for a radius of 0 or less, which lands in the zero branch. A NaN dist gives a
            // NaN t, which fails the test and yields NaN. A ratio of 0 makes t^ratio 1 for every
            // t, even t = 0, so E and the weight are 0 everywhere.
            return t >= 1.0 ? 0.0 : strength * polynomialPart(t) * exponentialPart(t);
        }

        /// <summary>
        /// The derivative of Evaluate with respect to dist: negative inside the radius for a
        /// positive dist (mirrored for a negative one), 0 outside.
        /// </summary>
        public double EvaluateDeviation(double dist)
        {
            double t = relativeDistance(dist);
            // From the radius on, and for a radius of 0 or less, the weight is the constant 0, so
            // its slope is 0.
            if (t >= 1.0)
            {
                return 0.0;
            }
            // dP is the derivative of P with respect to t; when the falloffs add up to 0, P is the
            // constant 1 and dP is 0.
            double sum = linFalloff + squaredFalloff + cubicFalloff;
            double dP = (sum == 0.0) ? 0.0 : -(linFalloff + 2.0 * squaredFalloff * t + 3.0 * cubicFalloff * t * t) / sum;
            // Derivative of t^ratio with respect to t.
            double dTr = exponentionFalloffRatio * Math.Pow(t, exponentionFalloffRatio - 1.0);
            // Derivative of E with respect to t, with the same lambda 0 case as exponentialPart.
            double dE = (exponentionFalloffLambda == 0.0)
                ? -dTr
                : -exponentionFalloffLambda * dTr * Math.Exp(-exponentionFalloffLambda * Math.Pow(t, exponentionFalloffRatio)) / (1.0 - Math.Exp(-exponentionFalloffLambda));
            // Product rule for strength * P * E.
            double dWdt = strength * (dP * exponentialPart(t) + polynomialPart(t) * dE);
            // dt/d dist is sign(dist) / radius, and the radius is above 0 here because t < 1. At
            // dist 0 Math.Sign gives 0, so the slope there is 0 whenever the other factor is
            // finite. Example with the values traced in Evaluate at dist 5: dP = -1, dTr = 2 * 0.5
            // = 1, dE = -1, dW/dt = 2 * (-1 * 0.75 + 0.5 * -1) = -2.5, result -2.5 / 10 = -0.25.
            return Math.Sign(dist) * dWdt / radiusOfInfluence;
        }

        /// <summary>
        /// A radius of 0, below 0 or NaN maps every distance to t = 1, the border, so Evaluate
        /// returns 0. Example: radius 4, dist -3 gives t = 0.75.
        /// </summary>
        private double relativeDistance(double dist)
            => radiusOfInfluence > 0.0 ? Math.Abs(dist) / radiusOfInfluence : 1.0;

        /// <summary>
        /// The falloff weights are divided by their sum, so only their ratios matter and at t = 1
        /// the fraction is 1 and P is 0. Example: linear 1, cubic 3, t = 0.5 gives 1 - (0.5 +
        /// 0.375) / 4 = 0.78125.
        /// </summary>
        private double polynomialPart(double t)
        {
            double sum = linFalloff + squaredFalloff + cubicFalloff;
            return (sum == 0.0) ? 1.0 : 1.0 - (linFalloff * t + squaredFalloff * t * t + cubicFalloff * t * t * t) / sum;
        }

        private double exponentialPart(double t)
        {
            double tr = Math.Pow(t, exponentionFalloffRatio);
            // Lambda 0 would make the denominator 1 - exp(0) = 0, so the limit 1 - t^ratio is used
            // instead.
            if (exponentionFalloffLambda == 0.0)
            {
                return 1.0 - tr;
            }
            // border is the raw exponential at t = 1; subtracting it and dividing by 1 - border
            // makes E exactly 0 at the radius and 1 at the centre for a positive ratio. Example:
            // lambda 2, ratio 2, t = 0.5: tr = 0.25, exp(-0.5) = 0.6065, border = 0.1353, E =
            // 0.4712 / 0.8647 = 0.545.
            double border = Math.Exp(-exponentionFalloffLambda);
            return (Math.Exp(-exponentionFalloffLambda * tr) - border) / (1.0 - border);
        }

        /// <summary>
        /// The seven parameters in the order of Create: radius, strength, linear, squared and
        /// cubic falloff, lower and upper exponential falloff.
        /// </summary>
        public List<double> AbstractParameters
            => new List<double> { radiusOfInfluence, strength, linFalloff, squaredFalloff, cubicFalloff, exponentionFalloffLambda, exponentionFalloffRatio };

        /// <summary>
        /// The inverse of AbstractParameters; throws ArgumentException unless there are seven.
        /// </summary>
        public static WeightFunction CreateFromAbstractParameters(List<double> parameters)
        {
            // A null list throws ArgumentException too, not ArgumentNullException.
            if (parameters == null || parameters.Count != 7)
            {
                throw new ArgumentException("A weight function has 7 abstract parameters");
            }
            return Create(parameters[0], parameters[1], parameters[2], parameters[3], parameters[4], parameters[5], parameters[6]);
        }

        /// <summary>
        /// Equal when all seven parameters are equal.
        /// </summary>
        public static bool operator ==(WeightFunction a, WeightFunction b)
            => a.radiusOfInfluence == b.radiusOfInfluence && a.strength == b.strength
            && a.linFalloff == b.linFalloff && a.squaredFalloff == b.squaredFalloff && a.cubicFalloff == b.cubicFalloff
            && a.exponentionFalloffLambda == b.exponentionFalloffLambda && a.exponentionFalloffRatio == b.exponentionFalloffRatio;

        /// <summary>
        /// Both operators compare doubles exactly, so a value with a NaN parameter is unequal to
        /// itself, and 0.0 equals -0.0.
        /// </summary>
        public static bool operator !=(WeightFunction a, WeightFunction b) => !(a == b);

        /// <summary>
        /// The seven parameters by name, as WeightFunctionShapeView2D shows them.
        /// </summary>
        public override string ToString()
            => "RadiusOfInfluence=" + radiusOfInfluence + " Strength=" + strength + " LinFalloff=" + linFalloff
             + " SquaredFalloff=" + squaredFalloff + " CubicFalloff=" + cubicFalloff
             + " ExponentionFalloffLower=" + exponentionFalloffLambda + " ExponentionFalloffUpper=" + exponentionFalloffRatio;
    }

    // ================================================================
    //  ViewerTouchScreenEventArgs
    // ================================================================
    public class ViewerTouchScreenEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no data beyond EventArgs.
        /// </summary>
        public ViewerTouchScreenEventArgs() { }
    }

    // ================================================================
    //  ViewerDotNetSerializableInfo
    // ================================================================
    [Serializable]
    public class ViewerDotNetSerializableInfo
    {
        public InterlockedInteger m_NextViewerObjectID;
        public ViewerObjectType m_PickableObjectTypes;
        public bool m_IlluminatePickableState;
        public string? m_Description;
        public List<ViewerObject> m_PickableObjects;
        public ViewerDotNetSerializableInfo()
        {
            // Starts with Undefined as the pickable types, an empty pickable list, illumination
            // on, a placeholder description and the counter at 1.
            m_PickableObjectTypes = ViewerObjectType.Undefined;
            m_PickableObjects = new List<ViewerObject>();
            m_IlluminatePickableState = true;
            m_Description = "ViewerDotNetInfo Uninitialized!";
            m_NextViewerObjectID.Value = 1;
            GC.KeepAlive(this);
        }
    }

    // ================================================================
    //  MelsaRenLogging
    // ================================================================
    public class MelsaRenLogging
    {
        /// <summary>
        /// Reads the queue through the pointer GetLastErrorMessageQueue returns and hands that
        /// value to ClearLastErrorMessageQueue.
        /// </summary>
        public static unsafe void ClearLastErrorMessageQueueInformation()
            => NativeModule.ClearLastErrorMessageQueue(*NativeModule.GetLastErrorMessageQueue());
        public static void Error(string str) => MelsaRenNatives.Error(str);
        /// <summary>
        /// MelsaRenNatives.Error takes the level first, so the arguments swap order here.
        /// </summary>
        public static void Error(string str, int Level) => MelsaRenNatives.Error(Level, str);

        public static void LogPrintf(string str)
        {
            MelsaRenNatives.LogPrintf(str);
        }
    }

    // ================================================================
    //  ABox3
    // ================================================================
    [Serializable]
    public partial struct ABox3
    {
        /// <summary>
        /// The box is empty when m_Min exceeds m_Max on any axis; equal min and max on an axis
        /// still make a valid flat box or point.
        /// </summary>
        private Vec3 m_Min;
        private Vec3 m_Max;
        /// <summary>
        /// Starts empty; a null or empty list, or one holding only empty boxes, leaves it empty.
        /// Example: [empty, (0,0,0)-(1,1,1), (2,0,0)-(3,1,1)] gives (0,0,0)-(3,1,1).
        /// </summary>
        public ABox3(List<ABox3>? boxes)
        {
            MakeEmpty();
            if (boxes is not null && boxes.Count > 0)
            {
                // The loop copies the first non-empty box and stops with i at its index, or with i
                // equal to Count when all are empty.
                int i = 0;
                if (i < boxes.Count)
                {
                    while (true)
                    {
                        if (!boxes[i].IsEmpty) { this = boxes[i]; break; }
                        i++;
                        if (i >= boxes.Count) break;
                    }
                }
                // The first non-empty box is extended by once more, which changes nothing; empty
                // entries are skipped.
                if (i < boxes.Count)
                {
                    for (; i < boxes.Count; i++)
                    {
                        if (!boxes[i].IsEmpty) { ExtendBy(boxes[i]); }
                    }
                }
            }
        }
        /// <summary>
        /// The corners are stored as given; a Min above Max on some axis makes an empty box.
        /// </summary>
        public ABox3(Vec3 Min, Vec3 Max) { m_Min = Min; m_Max = Max; }
        public Vec3 Center { get { Vec3 m = m_Min; return (m_Max + m) / 2.0; } }
        /// <summary>
        /// Scales each half-extent about the center by the matching component. Example: x from 0 to
        /// 4 with s.x = 0.5: center 2, max 2 + 2 * 0.5 = 3, min 2 - 1 = 1. A negative component
        /// puts min above max, so the box becomes empty.
        /// </summary>
        public ABox3 GetScaled(Vec3 s)
        {
            Vec3 c = Center;
            Vec3 newMax = (m_Max - c).MultiplyComponents(s) + c;
            Vec3 c2 = Center;
            Vec3 newMin = (m_Min - c2).MultiplyComponents(s) + c2;
            var box = default(ABox3); box.m_Min = newMin; box.m_Max = newMax; return box;
        }
        /// <summary>
        /// Same with one factor for all axes; 0 collapses the box to its center point, which is not
        /// empty.
        /// </summary>
        public ABox3 GetScaled(double d)
        {
            Vec3 c = Center;
            Vec3 newMax = (m_Max - c) * d + c;
            Vec3 c2 = Center;
            Vec3 newMin = (m_Min - c2) * d + c2;
            var box = default(ABox3); box.m_Min = newMin; box.m_Max = newMax; return box;
        }
        public Vec3 Min { get => m_Min; set => m_Min = value; }
        public Vec3 Max { get => m_Max; set => m_Max = value; }
        /// <summary>
        /// A new value per read with min at positive infinity and max at negative infinity, so
        /// IsEmpty holds and the first ExtendBy(Vec3) replaces both corners.
        /// </summary>
        public static ABox3 EmptyBox
        {
            get { var box = default(ABox3); box.m_Min = Vec3.PositiveInfinity; box.m_Max = Vec3.NegativeInfinity; return box; }
        }
        public void MakeEmpty()
        {
            m_Min = Vec3.PositiveInfinity;
            m_Max = Vec3.NegativeInfinity;
        }
        /// <summary>
        /// Boxes that only touch give a flat, non-empty intersection and count as intersecting; an
        /// empty box intersects nothing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Intersect(ABox3 box)
        {
            if (!IsEmpty && !box.IsEmpty) { ABox3 isect = GetIntersection(box); if (!isect.IsEmpty) return true; }
            return false;
        }
        /// <summary>
        /// Bounds inclusive; a NaN coordinate fails every comparison and gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Intersect(Vec3 p)
        {
            if (IsEmpty) return false;
            double x = p.x, y = p.y, z = p.z;
            return x >= m_Min.x && y >= m_Min.y && z >= m_Min.z &&
                   x <= m_Max.x && y <= m_Max.y && z <= m_Max.z;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(Vec3 p) => Intersect(p);
        /// <summary>
        /// A NaN in a corner fails the &gt; tests, so such a box does not count as empty.
        /// </summary>
        public bool IsEmpty
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => m_Min.x > m_Max.x || m_Min.y > m_Max.y || m_Min.z > m_Max.z;
        }
        /// <summary>
        /// An empty box becomes the single point v, with min and max equal; otherwise each axis
        /// widens only where v lies outside.
        /// </summary>
        public void ExtendBy(Vec3 v)
        {
            if (IsEmpty)
            {
                m_Min = v;
                m_Max = v;
            }
            else
            {
                double x = v.x, y = v.y, z = v.z;
                if (m_Min.x > x) m_Min.x = x;
                if (m_Max.x < x) m_Max.x = x;
                if (m_Min.y > y) m_Min.y = y;
                if (m_Max.y < y) m_Max.y = y;
                if (m_Min.z > z) m_Min.z = z;
                if (m_Max.z < z) m_Max.z = z;
            }
        }
        /// <summary>
        /// For an axis-aligned box the two opposite corners bound all eight, so extending by them
        /// is enough.
        /// </summary>
        public void ExtendBy(ABox3 box) { ExtendBy(box.m_Min); ExtendBy(box.m_Max); }
        public ABox3 GetExtendedAxisLengthOffset(double x, double y, double z) { var r = this; r.ExtendAxisLengthOffset(x, y, z); return r; }
        public ABox3 GetExtendedAxisLengthOffset(Vec3 v) { var r = this; r.ExtendAxisLengthOffset(v); return r; }
        public ABox3 GetExtendedAxisLengthOffset(double v) { var r = this; r.ExtendAxisLengthOffset(v, v, v); return r; }
        public void ExtendAxisLengthOffset(Vec3 v) => ExtendAxisLengthOffset(v.x, v.y, v.z);
        /// <summary>
        /// Each side moves out by the offset, so each axis length grows by twice it. Example: x
        /// from 0 to 4 with offset 1 gives -1 to 5; an offset of -3 gives 3 to 1, min above max, an
        /// empty box.
        /// </summary>
        public void ExtendAxisLengthOffset(double x, double y, double z)
        {
            Vec3 v = new Vec3(x, y, z);
            m_Min = m_Min - v;
            m_Max += v;
        }
        public void ExtendAxisLengthOffset(double v) => ExtendAxisLengthOffset(v, v, v);

        /// <summary>
        /// Untyped pointer forms of the typed overloads further down.
        /// </summary>
        public unsafe void __fromNative(void* pAbox3) => __fromNative((MelsaRen.NativeABox3*)pAbox3);
        public unsafe void __toNative(void* pAbox3) => __toNative((MelsaRen.NativeABox3*)pAbox3);
        public Vec3 GetNearestPoint(Vec3 point, [MarshalAs(UnmanagedType.U1)] bool onSurfaceOnly)
            => GetNearestPoint(point, onSurfaceOnly, out _);
        /// <summary>
        /// Half the box's extent along the world axis most parallel to the direction. Example: box
        /// (0,0,0)-(4,2,6) and direction (0.1, -3, 1): absY is largest, so id 1 and the result is
        /// (0, 1, 0).
        /// </summary>
        public Vec3 GetAxis(Vec3 axisThatCorrespondsToThis)
            => Vec3.Axis(GetAxisId(axisThatCorrespondsToThis)).MultiplyComponents(Extends * 0.5);
        public Vec3 GetAxis(int axisID)
            => Vec3.Axis(axisID).MultiplyComponents(Extends * 0.5);
        /// <summary>
        /// Compares absolute components, so the sign of the direction does not matter; ties go to
        /// the lower id (x before y before z), and a zero vector gives 0.
        /// </summary>
        public int GetAxisId(Vec3 axisThatCorrespondsToThisDirection)
        {
            double absZ = Math.Abs(axisThatCorrespondsToThisDirection.z);
            double absY = Math.Abs(axisThatCorrespondsToThisDirection.y);
            double absX = Math.Abs(axisThatCorrespondsToThisDirection.x);
            if (absX >= absY) return absX < absZ ? 2 : 0;
            else return absY < absZ ? 2 : 1;
        }
        public double DiagonalLength { get { Vec3 e = Extends; return e.GetLength(); } }
        public Vec3 Extends => m_Max - m_Min;

        /// <summary>
        /// The 12 edges as pairs of corner ids. Corner id bit 0 picks max x (else min x), bit 1
        /// max y, bit 2 max z, so corner 0 is Min and corner 7 is Max; an edge joins two ids that
        /// differ in one bit. A new list on every call.
        /// </summary>
        public static List<KeyValuePair<int, int>> EdgeIDs
        {
            get
            {
                var edges = new List<KeyValuePair<int, int>>(12);
                // Each corner adds an edge for every bit it lacks, so each of the 12 edges appears
                // once, from its lower id; the list starts (0,1), (0,2), (0,4), (1,3), (1,5).
                for (int corner = 0; corner < 8; corner++)
                {
                    for (int bit = 1; bit < 8; bit <<= 1)
                    {
                        if ((corner & bit) == 0) edges.Add(new KeyValuePair<int, int>(corner, corner | bit));
                    }
                }
                return edges;
            }
        }
        /// <summary>
        /// The overlap of both boxes: EmptyBox when either is empty, otherwise the larger minimum
        /// and smaller maximum per axis, which is empty (inverted) when they do not overlap. Boxes
        /// that only touch give a flat, non-empty box.
        /// </summary>
        public ABox3 GetIntersection(ABox3 box)
        {
            if (IsEmpty || box.IsEmpty) return EmptyBox;
            var r = default(ABox3);
            // Example: x from 0 to 2 and x from 1 to 3 overlap in 1 to 2; x from 0 to 1 and x from
            // 2 to 3 give min 2 and max 1, an empty box.
            r.m_Min = new Vec3(Math.Max(m_Min.x, box.m_Min.x), Math.Max(m_Min.y, box.m_Min.y), Math.Max(m_Min.z, box.m_Min.z));
            r.m_Max = new Vec3(Math.Min(m_Max.x, box.m_Max.x), Math.Min(m_Max.y, box.m_Max.y), Math.Min(m_Max.z, box.m_Max.z));
            return r;
        }
        /// <summary>
        /// The point of the box nearest to the given one, each coordinate clamped to the bounds;
        /// pointIsInside tells whether the point lay in the box (bounds inclusive). With
        /// onSurfaceOnly an inside point goes instead to the nearest face (on ties the x faces,
        /// then the min faces). An empty box gives Vec3.NaN.
        /// </summary>
        public Vec3 GetNearestPoint(Vec3 point, [MarshalAs(UnmanagedType.U1)] bool onSurfaceOnly, out bool pointIsInside)
        {
            // pointIsInside is set before the empty test, so an empty box reports false.
            pointIsInside = Intersect(point);
            if (IsEmpty) return Vec3.NaN;
            // Clamping each coordinate gives the nearest point for an axis-aligned box. Example:
            // box (0,0,0)-(4,4,4) and point (5, 2, -1) give (4, 2, 0).
            var r = new Vec3(Math.Min(Math.Max(point.x, m_Min.x), m_Max.x),
                             Math.Min(Math.Max(point.y, m_Min.y), m_Max.y),
                             Math.Min(Math.Max(point.z, m_Min.z), m_Max.z));
            if (pointIsInside && onSurfaceOnly)
            {
                // Only an inside point reaches here, so every face distance is 0 or more, and
                // strict < keeps the first minimum found. Example: point (1, 2, 3) in
                // (0,0,0)-(4,4,4): the x min face at 1 and the z max face at 1 tie, x comes first,
                // giving (0, 2, 3).
                int nearestAxis = 0; bool toMax = false; double nearest = double.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    double toMinFace = point[axis] - m_Min[axis], toMaxFace = m_Max[axis] - point[axis];
                    if (toMinFace < nearest) { nearest = toMinFace; nearestAxis = axis; toMax = false; }
                    if (toMaxFace < nearest) { nearest = toMaxFace; nearestAxis = axis; toMax = true; }
                }
                r[nearestAxis] = toMax ? m_Max[nearestAxis] : m_Min[nearestAxis];
            }
            return r;
        }
        public unsafe void __fromNative(MelsaRen.NativeABox3* pAbox3) { m_Min = pAbox3->Min; m_Max = pAbox3->Max; }
        public unsafe void __toNative(MelsaRen.NativeABox3* pAbox3) { pAbox3->Min = m_Min; pAbox3->Max = m_Max; }
    }

    // ================================================================
    //  OBox3
    // ================================================================
    [Serializable]
    public partial struct OBox3
    {
        /// <summary>
        /// Maps the standard cube from -1 to 1 onto the box, with the half-axes as rows 0 to 2 and
        /// the center as row 3; Matrix4.Zero stands for the empty box.
        /// </summary>
        private Matrix4 _MatrixFromStandardBox;
        /// <summary>
        /// Same scan as the ABox3 list constructor: the first non-empty box is converted, then
        /// every box from there on is added keeping the current world-aligned axes, so for boxes
        /// with some extent on every axis the result is the world-aligned box around all of them.
        /// </summary>
        public OBox3(List<ABox3>? boxes)
        {
            OBox3 empty = EmptyBox;
            this = empty;
            if (boxes is not null && boxes.Count > 0)
            {
                int i = 0;
                if (i < boxes.Count)
                {
                    while (true)
                    {
                        if (!boxes[i].IsEmpty) { this = (OBox3)boxes[i]; break; }
                        i++;
                        if (i >= boxes.Count) break;
                    }
                }
                if (i < boxes.Count)
                {
                    for (; i < boxes.Count; i++)
                    {
                        if (!boxes[i].IsEmpty) { ExtendBy(boxes[i], false); }
                    }
                }
            }
        }
        /// <summary>
        /// The matrix is taken as is; Matrix4.Zero gives an empty box.
        /// </summary>
        public OBox3(Matrix4 MatrixFromStandardBox) { _MatrixFromStandardBox = MatrixFromStandardBox; }
        /// <summary>
        /// Same corner numbering as ABox3.
        /// </summary>
        public static System.Collections.Generic.List<KeyValuePair<int, int>> EdgeIDs => ABox3.EdgeIDs;
        public Matrix4 MatrixFromStandardBox { get => _MatrixFromStandardBox; set => _MatrixFromStandardBox = value; }
        public Vec3 GetNearestPoint(Vec3 point, [MarshalAs(UnmanagedType.U1)] bool onSurfaceOnly)
        {
            bool dummyBool = false;
            return GetNearestPoint(point, onSurfaceOnly, ref dummyBool);
        }
        public OBox3 GetScaled(double s)
        {
            Vec3 sv = new Vec3(s, s, s);
            return GetScaled(sv);
        }
        /// <summary>
        /// The inverse is computed anew on each read; the setter stores the inverse of the given
        /// matrix.
        /// </summary>
        public Matrix4 MatrixToStandardBox { get => _MatrixFromStandardBox.Inverse(); set => _MatrixFromStandardBox = value.Inverse(); }
        /// <summary>
        /// isZero on this matrix is how ExtendAxisLengthOffset and ExtendBy recognise an empty box.
        /// </summary>
        public static OBox3 EmptyBox { get { var box = default(OBox3); box._MatrixFromStandardBox = Matrix4.Zero; return box; } }
        public void MakeEmpty() => this = EmptyBox;
        /// <summary>
        /// Each returns a grown copy and leaves this unchanged.
        /// </summary>
        public OBox3 GetExtendedAxisLengthOffset(double x, double y, double z) { var r = this; r.ExtendAxisLengthOffset(x, y, z); return r; }
        public OBox3 GetExtendedAxisLengthOffset(Vec3 v) { var r = this; r.ExtendAxisLengthOffset(v); return r; }
        public OBox3 GetExtendedAxisLengthOffset(double v) { var r = this; r.ExtendAxisLengthOffset(v, v, v); return r; }
        public void ExtendAxisLengthOffset(Vec3 v) => ExtendAxisLengthOffset(v.x, v.y, v.z);
        public void ExtendAxisLengthOffset(double v) => ExtendAxisLengthOffset(v, v, v);
        public Vec3 GetAxis(Vec3 axisThatCorrespondsToThis) => GetAxis(GetAxisId(axisThatCorrespondsToThis));
        /// <summary>
        /// Example: half-axes (1,0,0), (0,2,0) and (0,0,2) give Diagonal (2, 4, 4) and length 6.
        /// </summary>
        public double DiagonalLength { get { Vec3 d = Diagonal; return d.GetLength(); } }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(Vec3 p) => Intersect(p);
        /// <summary>
        /// The lengths of the three half-axes, half the box's size on each axis: a box converted
        /// from an ABox3 4 wide in x reports 2 for x.
        /// </summary>
        public Vec3 AxisLengths
        {
            get
            {
                Vec3 axis2 = GetAxis(2);
                double dz = axis2.GetLength();
                Vec3 axis1 = GetAxis(1);
                double dy = axis1.GetLength();
                Vec3 axis0 = GetAxis(0);
                double dx = axis0.GetLength();
                return new Vec3(dx, dy, dz);
            }
        }

        /// <summary>
        /// The box around center whose half-axes are the given vectors: the standard box is the
        /// cube from -1 to 1, mapped by the axes as rows 0 to 2 and center as row 3.
        /// </summary>
        public OBox3(Vec3 center, Vec3 axisX, Vec3 axisY, Vec3 axisZ)
        {
            _MatrixFromStandardBox = Matrix4.TransformationToCoordinateSystem(axisX, axisY, axisZ, center);
        }
        /// <summary>
        /// The same box with world-aligned axes; an empty ABox3 gives EmptyBox.
        /// </summary>
        public static explicit operator OBox3(ABox3 box)
        {
            if (box.IsEmpty) return EmptyBox;
            // Example: (0,0,0)-(4,2,6) gives center (2, 1, 3) and half-axes (2,0,0), (0,1,0),
            // (0,0,3); a flat ABox3 gives a zero half-axis.
            Vec3 half = box.Extends * 0.5;
            return new OBox3(box.Center, Vec3.AxisX * half.x, Vec3.AxisY * half.y, Vec3.AxisZ * half.z);
        }
        /// <summary>
        /// The half-axis of the box along its local axis 0, 1 or 2 (zero vectors for EmptyBox).
        /// </summary>
        public Vec3 GetAxis(int axisID) => _MatrixFromStandardBox.MultDirMatrix(Vec3.Axis(axisID));
        /// <summary>
        /// The local axis (0, 1 or 2) most parallel to the direction, either way round; ties
        /// favour the lower id, as in ABox3.
        /// </summary>
        public int GetAxisId(Vec3 axisThatCorrespondsToThisDirection)
        {
            // Starting below any possible absolute cosine makes the first axis the initial pick;
            // strict > keeps the lower id on ties.
            int best = 0; double bestCos = -1.0;
            for (int id = 0; id < 3; id++)
            {
                double cos = Math.Abs(GetAxis(id).GetNormalized().Dot(axisThatCorrespondsToThisDirection.GetNormalized()));
                if (cos > bestCos) { bestCos = cos; best = id; }
            }
            return best;
        }
        /// <summary>
        /// From the corner at -1,-1,-1 of the standard box to the opposite one: twice the sum of
        /// the half-axes.
        /// </summary>
        public Vec3 Diagonal => (GetAxis(0) + GetAxis(1) + GetAxis(2)) * 2.0;
        /// <summary>
        /// Bounds inclusive; an empty or flat box (no inverse) contains nothing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Intersect(Vec3 p)
        {
            // Maps p into the frame of the standard cube, where the box is the cube from -1 to 1.
            Vec3 q = MatrixToStandardBox.Mult(p);
            return Math.Abs(q.x) <= 1.0 && Math.Abs(q.y) <= 1.0 && Math.Abs(q.z) <= 1.0;
        }
        /// <summary>
        /// Scales each half-axis by the matching component, about the center.
        /// </summary>
        public OBox3 GetScaled(Vec3 s)
        {
            var r = this;
            for (int axis = 0; axis < 3; axis++)
            {
                // Entries 4 * axis to 4 * axis + 2 are the components of that half-axis; row 3,
                // the center, is not touched. Example: s = (2, 1, 1) doubles half-axis 0. A
                // negative factor reverses an axis, and as the standard cube is symmetric the box
                // then covers what a factor of the same size would; 0 flattens the box.
                for (int c = 0; c < 3; c++) r._MatrixFromStandardBox[4 * axis + c] *= s[axis];
            }
            return r;
        }
        /// <summary>
        /// Moves each face outward by the offset of its axis in world units, so each axis length
        /// grows by twice the offset and the center stays. An axis that would get a negative
        /// length empties the box, as for ABox3; a zero-length axis has no direction to grow in and
        /// stays.
        /// </summary>
        public void ExtendAxisLengthOffset(double x, double y, double z)
        {
            // The empty box stays empty.
            if (_MatrixFromStandardBox.isZero) return;
            var offsets = new Vec3(x, y, z);
            var scale = new Vec3(1.0, 1.0, 1.0);
            for (int axis = 0; axis < 3; axis++)
            {
                double halfLength = GetAxis(axis).GetLength();
                // Example: half-axis length 2 with offset 1 gives scale 3 / 2 = 1.5 and length 3;
                // offset -3 would give -1 and empties the box.
                if (halfLength + offsets[axis] < 0.0) { MakeEmpty(); return; }
                if (halfLength > 0.0) scale[axis] = (halfLength + offsets[axis]) / halfLength;
            }
            // All three factors are applied in one GetScaled call after every axis has been
            // checked, so an emptying axis leaves no partial change behind.
            this = GetScaled(scale);
        }
        /// <summary>
        /// Grows the box to hold box as well (an empty box is skipped; an empty this becomes box).
        /// The axes keep their directions and the box grows along them just enough; with
        /// worldAxisAligned the result is instead the world-aligned box around both.
        /// </summary>
        public void ExtendBy(ABox3 box, [MarshalAs(UnmanagedType.U1)] bool worldAxisAligned)
        {
            if (box.IsEmpty) return;
            // An empty this takes over the world-aligned form of box.
            if (_MatrixFromStandardBox.isZero) { this = (OBox3)box; return; }
            // The axes are read before worldAxisAligned can replace them; the corners of this box
            // below still use its own GetAxis.
            Vec3[] axes = { GetAxis(0), GetAxis(1), GetAxis(2) };
            Vec3 center = MatrixFromStandardBox.Mult(Vec3.Zero);
            if (worldAxisAligned) axes = new[] { Vec3.AxisX, Vec3.AxisY, Vec3.AxisZ };
            Vec3 min = Vec3.PositiveInfinity, max = Vec3.NegativeInfinity;
            for (int corner = 0; corner < 16; corner++)
            {
                // Corners 0 to 7 are this box's, 8 to 15 those of box (id bits as in ABox3.EdgeIDs).
                Vec3 p = corner < 8
                    ? center + GetAxis(0) * ((corner & 1) != 0 ? 1.0 : -1.0) + GetAxis(1) * ((corner & 2) != 0 ? 1.0 : -1.0) + GetAxis(2) * ((corner & 4) != 0 ? 1.0 : -1.0)
                    : new Vec3((corner & 1) != 0 ? box.Max.x : box.Min.x, (corner & 2) != 0 ? box.Max.y : box.Min.y, (corner & 4) != 0 ? box.Max.z : box.Min.z);
                for (int axis = 0; axis < 3; axis++)
                {
                    // Coordinate of the corner along each unit direction, measured from the old
                    // center; min and max collect the extent of all 16 corners.
                    double along = axes[axis].GetNormalized().Dot(p - center);
                    min[axis] = Math.Min(min[axis], along);
                    max[axis] = Math.Max(max[axis], along);
                }
            }
            // The new center moves from the old one to the midpoint of each range, and each
            // half-axis is half the range. Example: world-aligned x from -1 to 1 extended by a box
            // with x from 2 to 3: the range is -1 to 3, the center moves by 1 and the half-axis is
            // 2, so x runs from -1 to 3.
            Vec3 newCenter = center;
            var halfAxes = new Vec3[3];
            for (int axis = 0; axis < 3; axis++)
            {
                Vec3 direction = axes[axis].GetNormalized();
                newCenter += direction * ((min[axis] + max[axis]) * 0.5);
                halfAxes[axis] = direction * ((max[axis] - min[axis]) * 0.5);
            }
            this = new OBox3(newCenter, halfAxes[0], halfAxes[1], halfAxes[2]);
        }
        /// <summary>
        /// Like ABox3.GetNearestPoint, in the box's own frame: clamped to the standard box and
        /// mapped back, which is the nearest point for boxes with perpendicular axes; with
        /// onSurfaceOnly an inside point goes to the face nearest in world units. An empty or flat
        /// box gives Vec3.NaN and reports the point as outside.
        /// </summary>
        public Vec3 GetNearestPoint(Vec3 point, [MarshalAs(UnmanagedType.U1)] bool onSurfaceOnly, ref bool pointIsInside)
        {
            Vec3 q = MatrixToStandardBox.Mult(point);
            pointIsInside = false;
            if (q.isNaN_Or_Infinity) return Vec3.NaN;
            // The standard cube as an ABox3, whose clamping does the work in local coordinates;
            // onSurfaceOnly is handled here instead, in world units.
            var standardBox = new ABox3(new Vec3(-1.0, -1.0, -1.0), new Vec3(1.0, 1.0, 1.0));
            Vec3 nearest = standardBox.GetNearestPoint(q, false, out pointIsInside);
            if (pointIsInside && onSurfaceOnly)
            {
                int nearestAxis = 0; double nearestDistance = double.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    // Distance to the nearer face along this axis, scaled to world units by the
                    // half-axis length. Example: half-axis lengths 1 and 5 with q.x = 0.5 and q.y
                    // = 0.8: x gives 0.5 and y 1.0, so the x face wins though q.y is nearer its
                    // face in local terms.
                    double distance = (1.0 - Math.Abs(q[axis])) * GetAxis(axis).GetLength();
                    if (distance < nearestDistance) { nearestDistance = distance; nearestAxis = axis; }
                }
                // The side follows the sign of q; a q of exactly 0 goes to the +1 face.
                nearest[nearestAxis] = q[nearestAxis] < 0.0 ? -1.0 : 1.0;
            }
            return MatrixFromStandardBox.Mult(nearest);
        }
    }

    // ================================================================
    //  OBox3CenterAndAxisRepresentation
    // ================================================================
    [Serializable]
    public struct OBox3CenterAndAxisRepresentation
    {
        public Vec3 AxisX, AxisY, AxisZ;
        private Vec3 _center;
        /// <summary>
        /// Tracks whether _center holds a finite value; CenterSpecified reports it.
        /// </summary>
        private bool _centerIsSpecified;

        public OBox3CenterAndAxisRepresentation(Vec3 center, Vec3 axisX, Vec3 axisY, Vec3 axisZ)
        {
            AxisX = axisX; AxisY = axisY; AxisZ = axisZ;
            // A NaN or infinite center is stored but marked unspecified.
            _center = center; _centerIsSpecified = !center.isNaN_Or_Infinity;
        }

        /// <summary>
        /// XmlSerializer writes a member X only when a public XSpecified property is true, and
        /// XmlIgnore keeps these flags themselves out of the output; an axis counts as given when
        /// finite and not zero.
        /// </summary>
        [XmlIgnore]
        public bool AxisXSpecified => !AxisX.isNaN_Or_Infinity && !AxisX.isZeroVector;
        [XmlIgnore]
        public bool AxisYSpecified => !AxisY.isNaN_Or_Infinity && !AxisY.isZeroVector;
        [XmlIgnore]
        public bool AxisZSpecified => !AxisZ.isNaN_Or_Infinity && !AxisZ.isZeroVector;

        public Vec3 Center
        {
            get => _center;
            // An invalid value leaves the old _center in place but marks it unspecified, so the
            // getter still returns the previous value while CenterSpecified is false.
            set { if (!value.isNaN_Or_Infinity) { _center = value; _centerIsSpecified = true; } else _centerIsSpecified = false; }
        }
        [XmlIgnore]
        public bool CenterSpecified => _centerIsSpecified;

        /// <summary>
        /// Returns a box with the zero matrix, the same as OBox3.EmptyBox, unless the center and
        /// all three axes are finite and the axes are non-zero.
        /// </summary>
        public OBox3 GetOBox3()
        {
            OBox3 invalid = default;
            if (_centerIsSpecified && !AxisX.isNaN_Or_Infinity && !AxisX.isZeroVector
                && !AxisY.isNaN_Or_Infinity && !AxisY.isZeroVector
                && !AxisZ.isNaN_Or_Infinity && !AxisZ.isZeroVector)
            {
                Vec3 c = _center;
                return new OBox3(c, AxisX, AxisY, AxisZ);
            }
            invalid.MatrixFromStandardBox = Matrix4.Zero;
            return invalid;
        }

        public OBox3CenterAndAxisRepresentation GetTransformed(Matrix4 mat)
        {
            Vec3 z = mat.MultDirMatrix(AxisZ);
            Vec3 y = mat.MultDirMatrix(AxisY);
            Vec3 x = mat.MultDirMatrix(AxisX);
            Vec3 pos;
            // An unspecified center is passed on as NaN, so the new value is unspecified too; the
            // axes are transformed either way.
            if (_centerIsSpecified)
            {
                Vec3 c = _center;
                Matrix4 m = mat;
                pos = m.Mult(c);
            }
            else
            {
                pos = Vec3.NaN;
            }
            return new OBox3CenterAndAxisRepresentation(pos, x, y, z);
        }
    }

    // ================================================================
    //  MeshFileIOExceptionDotNet
    // ================================================================
    public class MeshFileIOExceptionDotNet : Exception
    {
        public MeshFileIOExceptionDotNet(string Reason) : base(Reason) { }
        public override string ToString()
        {
            // base.ToString() holds the runtime type name, message and stack trace, and subclasses
            // inherit this prefix. Example: the reason "bad header" prints as
            // MeshFileIOExceptionDotNet_VelneBex.MeshFileIOExceptionDotNet: bad header, followed
            // by the stack trace.
            string baseStr = base.ToString();
            string result = "MeshFileIOExceptionDotNet_" + baseStr;
            GC.KeepAlive(this);
            return result;
        }
        /// <summary>
        /// Without a reason the message is the default text of Exception.
        /// </summary>
        public MeshFileIOExceptionDotNet() { }
    }

    // ================================================================
    //  MeshFileIOInvalidEncryptionExceptionDotNet
    // ================================================================
    public class MeshFileIOInvalidEncryptionExceptionDotNet : MeshFileIOExceptionDotNet
    {
        public MeshFileIOInvalidEncryptionExceptionDotNet(string Reason) : base(Reason) { }
        public MeshFileIOInvalidEncryptionExceptionDotNet() { }
    }

    // ================================================================
    //  MeshFileIOInvalidEncryptionExceptionInvalidCertificateFileDotNet
    // ================================================================
    public class MeshFileIOInvalidEncryptionExceptionInvalidCertificateFileDotNet : MeshFileIOInvalidEncryptionExceptionDotNet
    {
        /// <summary>
        /// Takes no reason, so the message is the default text of Exception; it still prints with
        /// the prefix of MeshFileIOExceptionDotNet.
        /// </summary>
        public MeshFileIOInvalidEncryptionExceptionInvalidCertificateFileDotNet() { }
    }

    // ================================================================
    //  MeshFileIO
    // ================================================================
    public class MeshFileIO
    {
        public class SaveOptions
        {
            /// <summary>
            /// Static and forwarded to NativeModule, so SaveOptions holds no state for it: one
            /// setting for every caller in the process, not one per save.
            /// </summary>
            public static bool Default_SaveTextureForcePNGFormat {
                [return: MarshalAs(UnmanagedType.U1)] get => NativeModule.GetSaveTextureForcePNGFormat();
                [param: MarshalAs(UnmanagedType.U1)] set => NativeModule.SetSaveTextureForcePNGFormat(value);
            }
        }
    }
}
