// The engine stand-in is static state: tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
