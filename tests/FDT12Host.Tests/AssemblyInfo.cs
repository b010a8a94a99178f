using Xunit;

// Mono's WinForms keeps one window system per process: the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
