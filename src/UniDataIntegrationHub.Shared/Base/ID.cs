/*
 * Declares an empty ID class in the shared Base namespace.
 */
namespace UniDataIntegrationHub.Shared.Base
{
    public class ID
    {
    }
}
