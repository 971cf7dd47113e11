/*
 * Command carrying a string dictionary of arguments, which stays null until assigned after
 * construction.
 */
using CYDAVIK.Core.Synapse.V1;

using System.Collections.Generic;

public class KeyValuePairSC : SynapseCommand
{
    public KeyValuePairSC() { }

    public Dictionary<string, string> commandArguments { get; set; }
}
