namespace Ixdalin.DialogManager.Api.Tests
{
    using Xunit;

    /// <summary>
    /// The tests that share one running stand-in program and service.
    /// </summary>
    [CollectionDefinition(nameof(ServiceCollection))]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
