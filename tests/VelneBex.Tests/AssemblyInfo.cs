using Xunit;

// The screens share one X display and the WinForms message loop: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
