/*
 * Wraps a native benchmark. The constructor allocates a 40-byte native block, builds the benchmark
 * in it with create_or_null and calls benchmark_begin at once, so the benchmark starts at
 * construction.
 */
using System;
using System.Runtime.InteropServices;

namespace VelneBex
{
    public partial class PrecisionBenchmark : IDisposable
    {
        public unsafe PrecisionBenchmark(string _name)
        {
            this.name = _name;
            MelsaRen.PrecisionBenchmark* new_bench
                = (MelsaRen.PrecisionBenchmark*)NativeMemory.Alloc(40);
            bool constructed = false;
            try {
                bench = MelsaRen.PrecisionBenchmark.create_or_null(new_bench);
                constructed = true;
            } finally {
                // If create_or_null throws, the block is freed here so the failed construction
                // leaks nothing.
                if (!constructed) {
                    NativeMemory.Free(new_bench);
                }
            }
            MelsaRen.PrecisionBenchmark.benchmark_begin(bench);
            GC.KeepAlive(this);
        }

        private void Dispose_()
        {
            Finalize_();
        }

        /// <summary>
        /// Both paths end in Finalize_. An explicit Dispose adds SuppressFinalize, so the finalizer
        /// does not run it again.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            if( disposing ) {
                Dispose_();
            } else {
                Finalize_();
            }
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        string name;

        unsafe MelsaRen.PrecisionBenchmark* bench;
    }
}
