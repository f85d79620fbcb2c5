/*
 * Declares an empty data point type with only a parameterless constructor.
 */
namespace UniDataIntegrationHub.Shared.DataAcquisitionPool
{
    public class DataPoint
    {
        public DataPoint()
        {

        }
    }
}
