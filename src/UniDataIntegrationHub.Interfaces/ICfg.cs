/*
 * Contract for initialising a part from configuration and describing its settings.
 */
using System.Reflection;

namespace UniDataIntegrationHub.Interfaces;

public interface ICfg
{
    void Init(object cfg);

    void Init(object syscfg, object usrcfg);

    IEnumerable<PropertyInfo> GetSysCfg();

    object GetUsrCfg();
}
