/*
 * Describes a protocol using only the inherited entity fields and adds no members.
 */
using UniDataIntegrationHub.Shared.Base;

namespace UniDataIntegrationHub.Shared.DataConnector
{
    public class ProtocolInfo : EntityBase
    {
        public ProtocolInfo()
        {
            
        }
    }
}
