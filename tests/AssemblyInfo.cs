using Xunit;

// The performers share the core's static hooks (clsAppGlobals) and Windows Forms, which Mono runs
// on one thread at a time: test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
