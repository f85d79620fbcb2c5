/*
 * Abstract base that gives each derived object fields referencing the static Instance values of
 * three helper types.
 */
using UniDataIntegrationHub.ReflexHelp;

namespace UniDataIntegrationHub.AbstractClass;

public abstract class InstanceHelp
{
    /// <summary>
    /// These fields are set when each object is constructed, and being public and writable, they
    /// can be reassigned.
    /// </summary>
    public MethodHelp methodHelp = MethodHelp.Instance;
    public AttributeHelp attributeHelp = AttributeHelp.Instance;
    public JObjectConverterHelp jObjectConverterHelp = JObjectConverterHelp.Instance;
}
