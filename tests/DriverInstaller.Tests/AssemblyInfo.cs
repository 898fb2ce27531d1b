// The product and window tests share the registry, the disk and Windows Forms: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
