/*
 * Empty subclass that adds no members to the V1 BundlePackage base.
 */
using CYDAVIK.Core.V1.Bundles;
using UnityEngine;

namespace CYDAVIK.Core.V1.Bundles
{
    public class VideoBundlePackage : BundlePackage
    {

    }
}
