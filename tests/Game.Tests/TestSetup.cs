using Xunit;

// The game keeps static state (the behaviour, the stage, the preferences), so tests run one at a time,
// each starting with Player.Boot().
[assembly: CollectionBehavior(DisableTestParallelization = true)]
