/*
 * Abstract base that FactoryProducer requires every factory to derive from directly.
 */
namespace UniDataIntegrationHub.AbstractFactory
{
    public abstract class IUniFactory<T>
    {
        public abstract T GetObject(string key);
    }
}
