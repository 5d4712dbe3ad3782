// The Unity stand-in is global state (one scene, one clock): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
