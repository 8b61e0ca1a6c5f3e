using Xunit;

// Windows Forms under Mono is not safe with several UI threads at once, and many tests share
// process-wide state (security system, settings folder, static base addresses): run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
