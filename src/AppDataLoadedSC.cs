/*
 * A SynapseCommand subclass with no fields, so listeners get meaning from its type alone.
 */
using CYDAVIK.Core.Synapse.V1;

public class AppDataLoadedSC : SynapseCommand
{
}
