using Xunit;

// The API roots (ApiBase.ApiRootUrlProvider) and the add-in's caches are process-wide statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
