// The engine keeps its state in statics (the program, the log, the asset manager), so the test
// classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
