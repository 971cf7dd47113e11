/*
 * Keyed container for a document's DotInfo dots, read by id, count and maximum id.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;


namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotInfoContainer : SerializableContainer<DotInfo>
    {
    }

}
