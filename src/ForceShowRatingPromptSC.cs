/*
 * An empty SynapseCommand subclass that carries no data; only its type distinguishes it.
 */
using UnityEngine;
using CYDAVIK.WebServices.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.Synapse.V1;

public class ForceShowRatingPromptSC : SynapseCommand
{
    public ForceShowRatingPromptSC()
        : base()
    {
    }
}     
